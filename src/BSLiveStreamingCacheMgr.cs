/*
 * Stores the selected video file path and the event id in the cache under two fixed keys.
 */
using UnityEngine;

public class BSLiveStreamingCacheMgr : BSAdminCacheMgr
{
    public const string CACHE_KEY_EVENT = "event";
    public const string CACHE_KEY_VIDEO = "video";

    public string getVideoFile()
    {
        return getString(CACHE_KEY_VIDEO);
    }

    public void setVideoFile(string _value)
    {
        setString(CACHE_KEY_VIDEO, _value);
    }

    public string getEventId()
    {
        // Returns "demo" when no event id has been stored yet.
        return getString(CACHE_KEY_EVENT, "demo");
    }

    public void setEventId(string _value)
    {
        setString(CACHE_KEY_EVENT, _value);
    }
}
