/*
 * Loads a JSON configuration file, answers typed lookups with defaults, and settles the UI
 * language. readConfig parses the text and then runs initSelectedLanguage even when the file is
 * missing, so a language is set either way. Every getter goes through getObject, which returns
 * null when nothing is loaded or the key is absent, and in that case the caller's default is
 * returned.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ISAppConfigMgr  {

    /// <summary>
    /// When TR_TEST is true, the language is forced to TR_TEST_LANGUAGE and the config's lang key
    /// is ignored.
    /// </summary>
    protected static bool TR_TEST = false;
    protected static string TR_TEST_LANGUAGE = "fr-fr";

    protected JSONObject __json;

    protected const string CONFIG_KEY_LANG = "lang";
    protected const string CONFIG_KEY_LANG_AVAILABLE = "lang_available";

    protected string __selectedLanguage = "";


    //  INIT
    
    public virtual int readConfig(string _path, bool _fromResources = true )
    {
        string configStr = "";
        // Any nonzero result from ReadText is logged as a missing file and returned to the caller
        // as -1.
        int ret = ISUnityUtils.ReadText(ref configStr, _path, _fromResources);

        if( ret == 0 )
        {
			__json = new JSONObject(configStr, -2, false, false);

            Debug.Log(__json.ToString());
		}
		else
		{
            Debug.LogError("[ISAppConfigMgr] configuration file '"+_path+"' doesn't exist!");
            ret = -1;
		}

        // This runs even after a failed read; with no JSON loaded, the language becomes "en-us"
        // unless the available list changes it.
        initSelectedLanguage();

        return ret;
    }

    protected void initSelectedLanguage()
    {
        if( TR_TEST )
        {
            __selectedLanguage = TR_TEST_LANGUAGE;
        }
        else
        {
            // The value "locale" is a special setting that asks ISLocalization for the device
            // locale instead of naming a language.
            __selectedLanguage = getValue(CONFIG_KEY_LANG, "en-us");

            if( __selectedLanguage == "locale" )
            {
                __selectedLanguage = ISLocalization.GetLocale();

                Debug.Log("[ConfigMgr] Choose language from locale: "+__selectedLanguage);
            }
        }
		
        List<string> al = getAvailableLanguages();
        // An absent or empty lang_available list keeps any selection. Otherwise a language not in
        // the list (exact string match) is replaced by the first entry, e.g. "de-de" with
        // ["en-us","fr-fr"] becomes "en-us".
        if( al.Count > 0 )
        {
            if( !al.Contains( __selectedLanguage ) )
            {
                Debug.Log("[ConfigMgr] Selected language '"+__selectedLanguage+"' is not available, choosing the first one => "+al[0] );
                __selectedLanguage = al[0];
            }
        }
    }


    //  GETTERS

    protected JSONObject getObject( string _key )
    {
        if( __json == null )
            return null;

        if( !__json.HasField(_key) )
            return null;

        return __json.GetField(_key);
    }

    public int getValue( string _key, int _default = 0 )
    {
        if( getObject( _key ) != null )
        {
            // o is seeded with the default before GetField fills it by reference.
            Int32 o = _default;
            __json.GetField(ref o, _key);
            return o;
        }

        return _default;
    }

    public float getValue( string _key, float _default = 0 )
    {
        if( getObject( _key ) != null )
        {
            float o = (float)_default;
            __json.GetField(ref o, _key);
            return (float)o;
        }

        return _default;
    }

    public bool getValue( string _key, bool _default = false )
    {
        if( getObject( _key ) != null )
        {
            bool o = _default;
            __json.GetField(ref o, _key);
            return o;
        }

        return _default;
    }

    public string getValue( string _key, string _default = "" )
    {
        if( getObject( _key ) != null )
        {
            string o = _default;
            __json.GetField(ref o, _key);
            return o;
        }

        return _default;
    }

    public List<JSONObject> getList( string _key )
    {
        JSONObject obj = getObject( _key );
        if( obj != null )
        {
            // A key holding something other than an array is treated the same as a missing key.
            if( !obj.IsArray )
                return null;

            return obj.list;
        }

        return null;
    }

    public List<string> getValueToList( string _key )
    {
        List<string> strList = new List<string>();

        List<JSONObject> objs = getList(_key);
        if( objs != null )
        {
            for( int i = 0; i < objs.Count; ++i )
            {
                // The array order is kept, so the first listed language is the one
                // initSelectedLanguage falls back to.
                strList.Add(objs[i].str);
            }
        }

        return strList;
    }

    public List<string> getAvailableLanguages()
    {
        return getValueToList(CONFIG_KEY_LANG_AVAILABLE);
    }

    public string getLang()
    {
        return __selectedLanguage;
    }

    public void setLang(string _lang)
    {
        // The code is stored without checking it against the available languages.
        __selectedLanguage = _lang;
    }
}
