using System.Collections.Generic;

/// <summary>
/// A class that contains the UTM params of an origin. It is not a BSObject.
/// </summary>
public class BSUserOrigin
{
    public enum Type
    {
        participant,
        download
    }

    protected Type __type;
    protected string __source;
    protected string __campaign;
    protected string __medium;
    protected string __content;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public BSUserOrigin( Type _type = Type.download, string _source = "", string _campaign = "", string _medium = "", string _content = "")
    {
        __type = _type;
        __source = _source;
        __campaign = _campaign;
        __medium = _medium;
        __content = _content;
    }

    /// <summary>
    /// Adds the utm values to dictionary.
    /// </summary>
    public Dictionary<string, string> addValues(Dictionary<string, string> _values)
    {
        // Dictionary.Add throws if any of these keys is already present, so pass a dictionary
        // without UTM keys.
        _values.Add("origin_type", __type.ToString() );
        _values.Add("source", __source);
        _values.Add("campaign", __campaign);
        _values.Add("medium", __medium);
        _values.Add("content", __content);
        return _values;
    }

    /// <summary>
    /// Create an instance from a newly registered user from an organizaion event.
    /// </summary>
    public static BSUserOrigin CreateFromNewParticipant(string _organizerId, string _eventId, string _divisionId )
    {
        // Organizer, event and division ids are stored in the source, campaign and medium slots;
        // content stays empty.
        return new BSUserOrigin(Type.participant, _organizerId, _eventId, _divisionId);
    }

    /// <summary>
    /// Create an instance from a user doing a generic download.
    /// </summary>
    public static BSUserOrigin CreateFromDownload ( string _userId )
    {
        // The user id goes into the source slot; campaign, medium and content stay empty.
        return new BSUserOrigin(Type.download, _userId);
    }
}
