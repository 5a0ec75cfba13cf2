/*
 * Shared base of the client and server roles: it keeps the manager reference and a list of
 * callbacks per event name, and delivers events by queuing each callback on ISEventProcessor
 * rather than calling it directly. Subclasses supply disconnect and reset, which stop runs in that
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BSJudgingNetworkInterface
{
    public const string TYPE_CLIENT = "client";
    public const string TYPE_SERVER = "server";

    protected BSJudgingNetworkMgr __mgr;
    protected Dictionary<string, List<System.Action<Dictionary<string, object>>>> __callbacks = new Dictionary<string, List<System.Action<Dictionary<string, object>>>>();

    public BSJudgingNetworkInterface(BSJudgingNetworkMgr _mgr)
    {
        __mgr = _mgr;
    }

    /// <summary>
    /// Creates the list on first use; a callback already registered for the event is not added
    /// twice.
    /// </summary>
    public void addCallback(string _event, System.Action<Dictionary<string, object>> _callback)
    {
        if(!__callbacks.ContainsKey(_event))
        {
            __callbacks.Add(_event, new List<System.Action<Dictionary<string, object>>>());
        }
        if (!__callbacks[_event].Contains(_callback))
        {
            __callbacks[_event].Add(_callback);
        }
    }

    public void removeCallback(string _event, System.Action<Dictionary<string, object>> _callback)
    {
        if(__callbacks.ContainsKey(_event))
        {

            __callbacks[_event].Remove(_callback);
        }
    }

    public void removeCallbacks(Dictionary<string, System.Action<Dictionary<string, object>>> _callbacks)
    {
        foreach (KeyValuePair<string, System.Action<Dictionary<string, object>>> _info in _callbacks)
        {
            removeCallback(_info.Key, _info.Value);
        }
    }

    /// <summary>
    /// Events nobody registered for are ignored. A null params becomes an empty dictionary, and the
    /// same dictionary object is queued for every callback of the event.
    /// </summary>
    protected void callCallbacks(string _event, Dictionary<string, object> _params = null)
    {
        if (__callbacks.ContainsKey(_event))
        {
            if(_params == null)
            {
                _params = new Dictionary<string, object>();
            }
            for(int _i=0; _i< __callbacks[_event].Count; _i++)
            {
                ISEventProcessor.QueueEvent(__callbacks[_event][_i], _params);
            }
        }
    }

    

    public abstract string getType();
    public abstract bool isActive();
    protected abstract void disconnect();
    protected abstract void reset();

    public void stop()
    {
        log("Shutdown...");
        disconnect();
        reset();
    }

    protected void log(string _text)
    {
        Debug.Log("[" + getType() + "] " + _text);
    }
}
