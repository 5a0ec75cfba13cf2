/*
 * Holds the result of one data request: stats items in entry order, plus user records keyed by id.
 * The warehouse fills it as it processes each entry. The getData methods scan the stats items in
 * order and return the first item that has content of the requested kind.
 */
using System.Collections.Generic;

public class BSDataRequestResponse
{
    /// <summary>
    /// May hold null items, one for each stats entry that returned no data. The lookups below skip
    /// them.
    /// </summary>
    protected List<BSStatsData> __statsData = new List<BSStatsData>();

    protected Dictionary<string, BSUser> __users = new Dictionary<string, BSUser>();

    public BSDataRequestResponse()
    {
        
    }

    /// <summary>
    /// Replaces the whole user map. Two users with the same id make Dictionary.Add throw.
    /// </summary>
    public void setUsers(List<BSUser> _users)
    {
        __users.Clear();
        for (int i = 0; i < _users.Count; i++)
        {
            __users.Add(_users[i].getId(), _users[i]);
        }
    }
    
    public void addStatsData(BSStatsData _data)
    {
        __statsData.Add(_data);
    }
    
    public List<BSStatsData> getStatsData()
    {
        return __statsData;
    }
    
    public BSUser findUserInfo(string _id)
    {
        if (__users.ContainsKey(_id))
        {
            return __users[_id];
        }

        return null;
    }

    /// <summary>
    /// Falls back to the id itself when no user with that id was loaded.
    /// </summary>
    public string getUserName(string _id)
    {
        BSUser _user = findUserInfo(_id);
        if (_user != null)
        {
            return _user.getName();
        }

        return _id;
    }

    /// <summary>
    /// Returns null for an index out of range, and also for an item that was stored as null.
    /// </summary>
    public BSStatsData getStatsDataAt(int _index)
    {
        if (_index >= 0 && _index < __statsData.Count)
        {
            return __statsData[_index];
        }
        return null;
    }

    /// <summary>
    /// Returns the first non-null heat-result content found, and ignores any later match. The three
    /// methods below follow the same pattern for their own content kind.
    /// </summary>
    public BSStatsData_heatResult getDataHeatResult()
    {
        for (int i = 0; i < __statsData.Count; i++)
        {
            if (__statsData[i] != null)
            {
                BSStatsData_heatResult _data = __statsData[i].getContentHeatResult();
                if (_data != null)
                {
                    return _data;
                }
            }
        }

        return null;
    }
    
    public BSStatsData_eventResult getDataEventResult()
    {
        for (int i = 0; i < __statsData.Count; i++)
        {
            if (__statsData[i] != null)
            {
                BSStatsData_eventResult _data = __statsData[i].getContentEventResult();
                if (_data != null)
                {
                    return _data;
                }
            }
        }

        return null;
    }
    
    public BSStatsData_tourResult getDataTourResult()
    {
        for (int i = 0; i < __statsData.Count; i++)
        {
            if (__statsData[i] != null)
            {
                BSStatsData_tourResult _data = __statsData[i].getContentTourResult();
                if (_data != null)
                {
                    return _data;
                }
            }
        }

        return null;
    }
    
    public BSStatsData_waveResult getDataWaveResult()
    {
        for (int i = 0; i < __statsData.Count; i++)
        {
            if (__statsData[i] != null)
            {
                BSStatsData_waveResult _data = __statsData[i].getContentWaveResult();
                if (_data != null)
                {
                    return _data;
                }
            }
        }

        return null;
    }
}
