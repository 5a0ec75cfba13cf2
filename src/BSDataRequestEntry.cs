/*
 * Describes one item of a data request as a type tag plus a map of named string fields. setStats
 * and setUserInfo set the tag and fill the fields, and the static Create methods wrap them.
 * generateKeyFromFields turns a path template into a key by replacing each segment that names a
 * field with that field's value.
 */
using System.Collections.Generic;

public class BSDataRequestEntry
{
    /// <summary>
    /// The kinds of request the warehouse knows how to process. Any other value is logged as an
    /// error and skipped.
    /// </summary>
    public enum Type
    {
        stats,
        
        user_info
    }
    
    protected Type __type;
    
    /// <summary>
    /// Field values keyed by field name. Each key appears at most once.
    /// </summary>
    protected Dictionary<string, string> __fields = new Dictionary<string, string>();

    public BSDataRequestEntry()
    {
        
    }

    /// <summary>
    /// Writing an existing key replaces its value instead of throwing, so a later setStats call
    /// overwrites the earlier filters.
    /// </summary>
    protected void setField(string _key, string _value)
    {
        if (__fields.ContainsKey(_key))
        {
            __fields[_key] = _value;
        }
        else
        {
            __fields.Add(_key, _value);
        }
    }
    
    public Type getType()
    {
        return __type;
    }
    
    public Dictionary<string, string> getFields()
    {
        return __fields;
    }

    /// <summary>
    /// A missing key gives _default, which is "" unless the caller passes another value.
    /// </summary>
    public string getField(string _key, string _default = "")
    {
        if (__fields.ContainsKey(_key))
        {
            return __fields[_key];
        }
        return _default;
    }

    /// <summary>
    /// Segments that are not field names stay as they are. For example, "stats/user_id/sport" with
    /// user_id "u1" and sport "surf" gives "stats", "u1" and "surf", joined with '/' as
    /// "stats/u1/surf".
    /// </summary>
    public string generateKeyFromFields(string _template, char _separator = '/')
    {
        string[] _splits = _template.Split(_separator);
        string[] _fields = new string[_splits.Length];
        for (int i = 0; i < _splits.Length; i++)
        {
            _fields[i] = getField(_splits[i], _splits[i]);
        }
        return _fields.Serialize(_separator);
    }
    
    /// <summary>
    /// Sets the type to stats and writes all seven filter fields. Callers usually get here through
    /// CreateStats.
    /// </summary>
    public void setStats(string _userId, string _filterSport, string _filterDataType, string _filterTime, string _filterOrganizer, string _filterDivision, string _filterLocation)
    {
        __type = Type.stats;
        setField("user_id", _userId);
        setField("sport", _filterSport);
        setField("data_type", _filterDataType);
        setField("time", _filterTime);
        setField("organizer", _filterOrganizer);
        setField("division", _filterDivision);
        setField("location", _filterLocation);
    }

    /// <summary>
    /// The ids are stored as one comma-separated string in the "ids" field. The warehouse passes
    /// that string to the repository unchanged.
    /// </summary>
    public void setUserInfo(List<string> _ids)
    {
        __type = Type.user_info;
        setField("ids", _ids.Serialize(","));
    }

    public static BSDataRequestEntry CreateStats(string _userId, string _filterSport, string _filterDataType, string _filterTime, string _filterOrganizer, string _filterDivision, string _filterLocation)
    {
        BSDataRequestEntry _entry = new BSDataRequestEntry();
        _entry.setStats(_userId, _filterSport, _filterDataType, _filterTime, _filterOrganizer, _filterDivision, _filterLocation);
        return _entry;
    }

    public static BSDataRequestEntry CreateUserInfo(List<string> _ids)
    {
        BSDataRequestEntry _entry = new BSDataRequestEntry();
        _entry.setUserInfo(_ids);
        return _entry;
    }
}
