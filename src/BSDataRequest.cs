/*
 * Groups data-request entries into one unit of work that the warehouse handles in order. The
 * static builders create one stats entry per user or per data type, with the same filters on each.
 * fetchUserInfo adds a single entry that covers a list of user ids. The warehouse adds one stats
 * item to its response for each stats entry, in entry order.
 */
using System.Collections.Generic;

public class BSDataRequest
{
    protected List<BSDataRequestEntry> __entries = new List<BSDataRequestEntry>();

    public BSDataRequest()
    {
        
    }

    public void addEntry(BSDataRequestEntry _entry)
    {
        __entries.Add(_entry);
    }

    /// <summary>
    /// Returns the live list, so entries added afterwards, or by the caller, become part of this
    /// request.
    /// </summary>
    public List<BSDataRequestEntry> getEntries()
    {
        return __entries;
    }

    /// <summary>
    /// Returns null instead of throwing when the index is outside the list.
    /// </summary>
    public BSDataRequestEntry getEntryAt(int _index)
    {
        if (_index >= 0 && _index < __entries.Count)
        {
            return __entries[_index];
        }
        return null;
    }

    /// <summary>
    /// All ids go into one user_info entry, so one repository call fetches them together.
    /// </summary>
    public void fetchUserInfo(List<string> _ids)
    {
        addEntry(BSDataRequestEntry.CreateUserInfo(_ids));
    }

    public static BSDataRequest CreateStats(string _userId, string _filterSport, string _filterDataType, string _filterTime, string _filterOrganizer, string _filterDivision, string _filterLocation)
    {
        BSDataRequest _request = new BSDataRequest();
        BSDataRequestEntry _entry = BSDataRequestEntry.CreateStats(_userId, _filterSport, _filterDataType, _filterTime, _filterOrganizer, _filterDivision, _filterLocation);
        _request.addEntry(_entry);
        return _request;
    }

    /// <summary>
    /// Adds one stats entry per user id, each with the same filters. An empty list gives a request
    /// with no entries.
    /// </summary>
    public static BSDataRequest CreateStatsMulti(List<string> _userIds, string _filterSport, string _filterDataType, string _filterTime, string _filterOrganizer, string _filterDivision, string _filterLocation)
    {
        BSDataRequest _request = new BSDataRequest();
        for (int i = 0; i < _userIds.Count; i++)
        {
            BSDataRequestEntry _req = BSDataRequestEntry.CreateStats(_userIds[i], _filterSport, _filterDataType, _filterTime, _filterOrganizer, _filterDivision, _filterLocation);
            _request.addEntry(_req);
        }

        return _request;
    }
    
    /// <summary>
    /// Adds one stats entry per data type for the same user. For example, two data types give two
    /// entries and therefore two items in the response.
    /// </summary>
    public static BSDataRequest CreateStatsDataType(string _userId, string _filterSport, string[] _filterDataTypes, string _filterTime, string _filterOrganizer, string _filterDivision, string _filterLocation)
    {
        BSDataRequest _request = new BSDataRequest();
        for (int i = 0; i < _filterDataTypes.Length; i++)
        {
            BSDataRequestEntry _entry = BSDataRequestEntry.CreateStats(_userId, _filterSport, _filterDataTypes[i], _filterTime, _filterOrganizer, _filterDivision, _filterLocation);
            _request.addEntry(_entry);
        }
        
        return _request;
    }
    
    public static BSDataRequest CreateUserInfo(List<string> _ids)
    {
        BSDataRequest _request = new BSDataRequest();
        _request.fetchUserInfo(_ids);
        return _request;
    }
}
