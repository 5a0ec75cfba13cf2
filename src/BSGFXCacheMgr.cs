/*
 * Stores the selected event id in the cache under one key, reading back "demo" when none is
 * stored.
 */
using UnityEngine;

public class BSGFXCacheMgr : BSAdminCacheMgr {
    public const string CACHE_KEY_EVENT = "event";



    public string getEventId() {
        return getString(CACHE_KEY_EVENT, "demo");
    }

    public void setEventId(string _value) {
        setString(CACHE_KEY_EVENT, _value);
    }
}
