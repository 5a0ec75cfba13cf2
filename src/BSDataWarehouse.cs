/*
 * Serves data requests one at a time through asynchronous repository calls, and queues any request
 * that arrives while one is running. processRequest_raw resets the shared state for the current
 * request. Each entry's callback moves the index on, until processCurrentRequestEntry sends the
 * response through ISEventProcessor and starts the next queued request. The busy flag stays set
 * from the first request until the queue is empty. Three caches hold stats, names and filter
 * values. Their error marks stop a failed lookup from being repeated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSDataWarehouse
{
    /// <summary>
    /// Path templates for stats keys. Segments that match a field name are replaced with that
    /// field's value. The light template is used when DATA_STATS_USE_CACHE is set.
    /// </summary>
    protected const string STAT_KEY_TEMPLATE = "stats/user_id/sport/data_type/time/organizer/division/location/data.json";
    protected const string STAT_KEY_TEMPLATE_LIGHT = "sport/data_type/time/organizer/division/location";

    protected BSEventsRepository __repository;
    
    /// <summary>
    /// Guarded by __lockQueue, the same lock that guards __queue.
    /// </summary>
    protected bool __isBusy = false;

    /// <summary>
    /// The state of the request in progress: its entries, the response being built, the caller's
    /// callback and the position in the entries. processRequest_raw overwrites all of it each time
    /// it runs.
    /// </summary>
    protected List<BSDataRequestEntry> __requestsTodo;

    protected int __currentRequestIndex;

    protected BSDataRequestResponse __currentResponse;

    protected Action<BSDataRequestResponse, bool> __callback;

    protected object __lockQueue = new object();
    
    protected List<BSDataWarehouseQuery> __queue = new List<BSDataWarehouseQuery>();

    protected BSDataWarehouseCache<BSStatsData> __cacheStatsData = new BSDataWarehouseCache<BSStatsData>();
    
    protected BSDataWarehouseCache<string> __cacheNames = new BSDataWarehouseCache<string>();

    protected BSDataWarehouseCache<BSStatsFilterValues> __cacheFilters = new BSDataWarehouseCache<BSStatsFilterValues>();

    public BSDataWarehouse(BSEventsRepository _repository)
    {
        __repository = _repository;
    }

    /// <summary>
    /// Returns null for an id marked as an error. Otherwise it returns the cached object, or the
    /// default value when the id is not cached.
    /// </summary>
    public BSStatsFilterValues getObjectFilters(string _id)
    {
        bool _isError = false;
        BSStatsFilterValues _object = __cacheFilters.getObject(_id, ref _isError);
        if (_isError)
        {
            _object = null;
        }
        return _object;
    }
    
    /// <summary>
    /// Storing a value also clears any error mark for that id.
    /// </summary>
    public void setObjectFilters(string _id, BSStatsFilterValues _filters)
    {
        __cacheFilters.setObject(_id, _filters);
        __cacheFilters.removeError(_id);
    }
    
    /// <summary>
    /// Returns the id itself when the name is marked as an error, missing or empty.
    /// </summary>
    public string getObjectName(string _id)
    {
       bool _isError = false;
       string _name = __cacheNames.getObject(_id, ref _isError);
       if (_isError || string.IsNullOrEmpty(_name))
       {
           _name = _id;
       }
       return _name;
    }

    public void setObjectName(string _id, string _name)
    {
       __cacheNames.setObject(_id, _name);
       __cacheNames.removeError(_id);
    }

    /// <summary>
    /// Looks at each distinct id in the cache once. Cached names are used directly, ids marked as
    /// errors get "n/a", and the remaining ids are fetched together in one repository call. On a
    /// full cache hit the callback goes through ISEventProcessor; otherwise it is invoked inside
    /// the repository callback.
    /// </summary>
    public void getObjectNames(List<string> _ids, System.Action<Dictionary<string, string>> _callback)
    {
        string _nameBuf;
        
        // final results
        Dictionary<string, string> _names = new Dictionary<string, string>();
        
        // avoid duplicates
        List<string> _searchedIds = new List<string>();
        
        // search in cache first
        List<string> _ids_toProcess = new List<string>();
        bool _isError = false;
        for (int i = 0; i < _ids.Count; i++)
        {
            if (!_searchedIds.Contains(_ids[i]))
            {
                // getObject resets _isError on every call, so the flag reflects only this id.
                _nameBuf = __cacheNames.getObject(_ids[i], ref _isError);
                // An empty cached name counts as not cached. Only an error mark turns it into
                // "n/a".
                if (ISString.IsEmpty(_nameBuf))
                {
                    // not in cache!
                    if (_isError)
                    {
                        // ... and we don't want to search for it
                        _names.Add(_ids[i], "n/a");
                    }
                    else
                    {
                        // ... and we want to search for it
                        _ids_toProcess.Add(_ids[i]);
                    }
                }
                else
                {
                    // in cache!
                    _names.Add(_ids[i], _nameBuf);
                }

                _searchedIds.Add(_ids[i]);
            }
        }
        
        // if there was nothing to process, return from here
        if (_ids_toProcess.Count == 0)
        {
            ISEventProcessor.QueueEvent(_callback, _names);
            return;
        }
        
        __repository.user_getNames(_ids_toProcess, (Dictionary<string, string> _ret) =>
        {
            foreach (var _entry in _ret)
            {
                if (!ISString.IsEmpty(_entry.Value))
                {
                    _nameBuf = _entry.Value;
                    // A name with a sport suffix is rewritten. "Ann|sport=surf" becomes "Ann ("
                    // plus the localised "common_sport_name_surf" plus ")", and that rewritten
                    // form is what gets cached.
                    if (_nameBuf.Contains("|sport="))
                    {
                        int _sportStart = _nameBuf.IndexOf("|sport=");
                        string _sport = _nameBuf.Substring(_sportStart).Replace("|sport=", "");
                        _nameBuf = _nameBuf.Remove(_sportStart) + " (" + ISLocalization.Localize("common_sport_name_" + _sport) + ")";
                    }
                    _names.Add(_entry.Key, _nameBuf);
                    __cacheNames.setObject(_entry.Key, _nameBuf);
                }
                else
                {
                    _names.Add(_entry.Key, "n/a");
                    // An empty name is marked as an error, so later calls answer "n/a" for this id
                    // without asking the repository.
                    __cacheNames.setError(_entry.Key);
                }
            }
            _callback.Invoke(_names);
        });
    }
    
    protected bool isBusy()
    {
        bool _busy = false;
        lock (__lockQueue)
        {
            _busy = __isBusy;
        }
        return _busy;
    }

    protected void setBusy(bool _busy)
    {
        lock (__lockQueue)
        {
            __isBusy = _busy;
        }
    }

    protected void queueRequest(BSDataRequest _request, Action<BSDataRequestResponse, bool> _callback)
    {
        lock (__lockQueue)
        {
            __queue.Add(new BSDataWarehouseQuery(_request, _callback));
        }
    }

    protected BSDataWarehouseQuery queuePop()
    {
        BSDataWarehouseQuery _query = null;
        lock (__lockQueue)
        {
            if (__queue.Count > 0)
            {
                _query = __queue[0];
                __queue.RemoveAt(0);
            }
        }
        return _query;
    }
    
    /// <summary>
    /// While a request is running, this one is queued. Its callback then runs after every request
    /// queued ahead of it.
    /// </summary>
    public void processRequest(BSDataRequest _request, Action<BSDataRequestResponse, bool> _callback)
    {
        if (isBusy())
        {
            queueRequest(_request, _callback);
            return;
        }

        processRequest_raw(_request, _callback);
    }

    protected void processRequest_raw(BSDataRequest _request, Action<BSDataRequestResponse, bool> _callback)
    {
        setBusy(true);
        __currentResponse = new BSDataRequestResponse();
        __requestsTodo = _request.getEntries();
        __callback = _callback;
        __currentRequestIndex = 0;
        processCurrentRequestEntry();
    }

    /// <summary>
    /// Once every entry is done, the next query is popped before the callback is queued. The
    /// callback's bool is true only when nothing is waiting. The busy flag is cleared only when the
    /// queue is empty.
    /// </summary>
    protected void processCurrentRequestEntry()
    {
        if (__currentRequestIndex >= __requestsTodo.Count)
        {
            BSDataWarehouseQuery _query = queuePop();
            if (__callback != null)
            {
                ISEventProcessor.QueueEvent(__callback, __currentResponse, _query == null);
            }

            if (_query != null)
            {
                processRequest_raw(_query.m_request, _query.m_callback);
            }
            else
            {
                setBusy(false);
            }
        }
        else
        {
            processRequestEntry(__requestsTodo[__currentRequestIndex]);
        }
    }

    protected void processNextRequestEntry()
    {
        __currentRequestIndex++;
        processCurrentRequestEntry();
    }
    
    /// <summary>
    /// A null entry, or an entry of unknown type, is skipped and moves on to the next entry, so the
    /// chain always reaches processCurrentRequestEntry.
    /// </summary>
    protected void processRequestEntry(BSDataRequestEntry _entry)
    {
        if (_entry == null)
        {
            processNextRequestEntry();
            return;
        }
        BSDataRequestEntry.Type _type = _entry.getType();
        if (_type == BSDataRequestEntry.Type.stats)
        {
            processRequestEntry_stats(_entry);
        }
        else if (_type == BSDataRequestEntry.Type.user_info)
        {
            processRequestEntry_userInfo(_entry);
        }
        else
        {
            Debug.LogError("Error: data request type '" + _type.ToString() + "' is not managed!!");
            processNextRequestEntry();
        }
    }

    /// <summary>
    /// The comma-joined ids go to the repository unchanged. The returned users replace any users
    /// already in the response.
    /// </summary>
    protected void processRequestEntry_userInfo(BSDataRequestEntry _entry)
    {
        string _ids = _entry.getField("ids", "");
        __repository.user_getMulti(_ids, (List<BSUser> _users) =>
        {
            __currentResponse.setUsers(_users);

            processNextRequestEntry();
        });
    }
    
    protected void processRequestEntry_stats(BSDataRequestEntry _entry)
    {
        string _userId = _entry.getField("user_id", "");
        // The cache flag chooses both the key template and the first argument of getStatsForUser.
        string _fields = _entry.generateKeyFromFields(BSAppConfig.DATA_STATS_USE_CACHE ? STAT_KEY_TEMPLATE_LIGHT : STAT_KEY_TEMPLATE);

        // The user id is prefixed so users with the same filters get different cache keys, for
        // example "u1:surf/heat_result/...".
        string cacheId = _userId + ":" + _fields;
        
        bool _isError = false;
        BSStatsData _cacheData = __cacheStatsData.getObject(cacheId, ref _isError);
        // A cache hit adds its data. A cached error adds null. Either way the response keeps one
        // item per stats entry, and the repository is not called.
        if (_cacheData != null || _isError)
        {
            __currentResponse.addStatsData(_cacheData);
            processNextRequestEntry();
            return;
        }
        
        __repository.getStatsForUser(BSAppConfig.DATA_STATS_USE_CACHE,_userId, _fields, (int _error, BSStatsData _data) =>
        {
            // A non-zero error or null data adds null and marks the key, so later requests with
            // the same key get null without a repository call.
            if (_error == 0 && _data != null)
            {
                __currentResponse.addStatsData(_data);
                __cacheStatsData.setObject(cacheId, _data);
            }
            else
            {
                // add a null answer, so we know there are no data for this user
                __currentResponse.addStatsData(null);
                __cacheStatsData.setError(cacheId);
            }
            
            processNextRequestEntry();
        });
    }
}
