/*
 * Turns app actions into named analytics events, logs each one, and forwards it to Unity Analytics
 * only when USE_UNITY is set. The constructor stores the newest instance in the static Instance,
 * which the static SendEvent uses; when no instance exists, SendEvent does nothing. The helpers
 * for session start, page views and social-media clicks each build a string payload and hand it to
 * sendCustomEvent. Every member is virtual, so subclasses can replace how events are delivered.
 */
using System.Collections.Generic;
using UnityEngine;

public class ISAnalyticsMgr {

    public static ISAnalyticsMgr Instance;
    /// <summary>
    /// A static bool starts as false, and while it is false, setUserId and sendEvent_Unity make no
    /// Unity Analytics call.
    /// </summary>
    protected static bool USE_UNITY;

    public ISAnalyticsMgr()
    {
        Instance = this;
    }

    public static void SendEvent(string _eventName, Dictionary<string, string> _parameters = null, Dictionary<string, double> _metrics = null )
    {
        if( Instance != null )
            Instance.sendCustomEvent(_eventName, _parameters, _metrics);
    }


    //  API


    //  USER

    public virtual void setUserId(string _id)
    {
        // Only the empty string is rejected; a null id passes this check.
        if( _id == "" ) return;

        if( USE_UNITY )
            UnityEngine.Analytics.Analytics.SetUserId(_id);
    }

    public virtual void sessionStart( int _version, string _storeName )
    {
        Dictionary<string, string> payload = new Dictionary<string, string>();
        // The version is prefixed with "v", so 12 becomes "v12".
        payload.Add("vers", "v"+_version.ToString());
        payload.Add("store", _storeName);

        sendCustomEvent("session_start", payload);
    }


    //  VIEWS

    public virtual void trackPage( string _page, string _itemId = "" )
    {
        Dictionary<string, string> payload = new Dictionary<string, string>();
        // item_id is added only when non-empty, so a page event without an item has an empty
        // payload.
        if( !string.IsNullOrEmpty(_itemId) )
            payload.Add("item_id", _itemId);

        sendCustomEvent(_page, payload);
    }

    //  SOCIAL MEDIA

    public virtual void entitySocialMediaClicked( string _id, ISUtils.SocialMedia _type )
    {
        Dictionary<string, string> payload = new Dictionary<string, string>();
        payload.Add("entity_id", _id);
        payload.Add("social_media_type", _type.ToString());

        sendCustomEvent("entity_social_media_clicked", payload);
    }

    public virtual void sendCustomEvent(string _eventName, Dictionary<string, string> _parameters = null, Dictionary<string, double> _metrics = null )
    {
        // Only string parameters are logged; metrics are sent but never appear in the log line.
        logEvent(_eventName, _parameters);
        sendEvent_Unity(_eventName, _parameters, _metrics);
    }


    //  IMPLEMENTATION

    protected virtual void sendEvent_Unity(string _eventName, Dictionary<string, string> _parameters = null, Dictionary<string, double> _metrics = null )
    {
        if( !USE_UNITY ) return;

        Dictionary<string, object> params_objects = new Dictionary<string, object>();

        // Metrics are added first, so when a key appears in both dictionaries, the metric value is
        // kept and the string parameter is dropped.
        if( _metrics != null )
        {
            foreach(KeyValuePair<string, double> pair in _metrics)
            {
                params_objects.Add(pair.Key, pair.Value);
            }
        }

        if( _parameters != null )
        {
            foreach(KeyValuePair<string, string> pair in _parameters)
            {
                if( !params_objects.ContainsKey(pair.Key) )
                {
                    params_objects.Add(pair.Key, pair.Value);
                }
            }
        }

        UnityEngine.Analytics.Analytics.CustomEvent(_eventName, params_objects);
    }

    protected virtual void logEvent(string _eventName, Dictionary<string, string> _payload = null )
    {
        string str = "---- ANALYTICS ---- SendEvent: "+_eventName;

        if( _payload != null )
        {
            str += " (";
            // nb puts a separator only between entries. For example, {a=1, b=2} logs "SendEvent: x
            // (a=1, b=2)".
            int nb = 0;
            foreach(KeyValuePair<string, string> pair in _payload)
            {
                if( nb > 0 )
                    str += ", ";

                nb++;
                str = str + pair.Key + "=" + pair.Value;
            }
            str += ")";
        }

        Debug.Log(str);
    }
}
