/*
 * Stores app settings in Unity PlayerPrefs under fixed string keys: login details, the selected
 * sport, table data types, judge tool options, an image folder path, stats filter values and a
 * serialized map of form inputs. Typed getters and setters wrap the generic getString/setString,
 * getInt/setInt and getFloat/setFloat helpers at the bottom, and every setter saves PlayerPrefs
 * straight away. reset writes a default for each of these keys except the per-filter entries.
 * initFilter moves stats filter values between the cache and a BSStatsFilter in both directions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class BSCacheMgr
{
    // AUTH KEYS
    public const string CACHE_KEY_AUTHTYPE = "authtype";
    public const string CACHE_KEY_AUTHEMAIL = "authemail";
    public const string CACHE_KEY_AUTHPASSWORD = "authpassword";
    public const string CACHE_KEY_AUTHREMEMBER = "authremember";

    // APP CURRENT FILTER
    public const string CACHE_KEY_SELECTED_SPORT = "filter_sport";

    // DATA TYPE (TABLE SWITCH)
    public const string CACHE_KEY_RACE_DATA_TYPE = "race_data_type";
    public const string CACHE_KEY_WORKOUT_DATA_TYPE = "workout_data_type";

    // JUDGE TOOL
    public const string CACHE_KEY_JUDGE_CONFIG_SPREAD = "judge_spread";
    public const string CACHE_KEY_JUDGE_CONFIG_DISPLAY_NAME = "judge_display_name";
    public const string CACHE_KEY_JUDGE_CONFIG_HIDE_NAME = "judge_hide_name";

    public const string CACHE_KEY_FILE_IMG_PATH = "file_img_path";

    // FORM INPUT
    public const string CACHE_KEY_FORM_INPUT = "form_input";


    public void save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes a default for each fixed key; each setter already saves, so reset's own save call is
    /// only a final flush. setAuthRemember(false) runs after setAuthPassword, so the password write
    /// checks the remember flag still stored at that moment, which does not matter here because the
    /// value written is empty either way.
    /// </summary>
    protected virtual void resetValues()
    {
        setAuthMethod("");
        setAuthEmail("");
        setAuthPassword("");
        setAuthRemember(false);
        
        setSelectedSport(BSApp.Sport.surf.ToString());

        setRaceDataType( "total_time" );
        setWorkoutDataType( "reps" );

        setFileImgPath( Application.dataPath );

        setJudgeSpread( 1.5f );
        setJudgeDisplayName( BSAppUIConfig.DISPLAY_NAME_ABBR );
        setJudgeHideName( true );

        // RESET FORM
        setString(CACHE_KEY_FORM_INPUT, "");
    }

    public void reset()
    {
        resetValues();

        save();
    }

    /// <summary>
    /// Deserializes the whole stored form map on every call, passing ']' and '[' as separators, and
    /// returns _default when the key is absent.
    /// </summary>
    public string getFormInputValue( string _key, string _default="" )
    {
        Dictionary<string, string> form = ISString.DeserializeDictionary( getString(CACHE_KEY_FORM_INPUT), ']', '[' );

        if ( form.ContainsKey(_key) )
        {
            return form[_key];
        }

        return _default;
    }

    /// <summary>
    /// Read-modify-write: the full map is loaded, the key is updated or added, then the entire map
    /// is serialized again and stored, so each call rewrites every saved form value.
    /// </summary>
    public void setFormInputValue( string _key, string _value )
    {
        string _serialForm = getString(CACHE_KEY_FORM_INPUT);
        Dictionary<string, string> form = ISString.DeserializeDictionary( _serialForm, ']', '[' );
        if ( form.ContainsKey(_key) )
        {
            form[_key] = _value;
        }
        else
        {
            form.Add(_key, _value);
        }
        _serialForm = ISString.Serialize(form, ']', '[');

        setString( CACHE_KEY_FORM_INPUT, _serialForm );
    }


    /*
     * Judge
     * */

    public bool getJudgeHideName()
    {
        // An unset key reads as 1, so the name is hidden by default; any stored value other than 1
        // reads as false.
        return getInt(CACHE_KEY_JUDGE_CONFIG_HIDE_NAME, 1) == 1;
    }

    public void setJudgeHideName( bool _value )
    {
        setInt(CACHE_KEY_JUDGE_CONFIG_HIDE_NAME, _value ? 1 : 0);
    }

    public int getJudgeDisplayName()
    {
        return getInt(CACHE_KEY_JUDGE_CONFIG_DISPLAY_NAME);
    }

    public void setJudgeDisplayName( int _value )
    {
        setInt(CACHE_KEY_JUDGE_CONFIG_DISPLAY_NAME, _value);
    }

    public float getJudgeSpread()
    {
        return getFloat(CACHE_KEY_JUDGE_CONFIG_SPREAD, 1.5f);
    }

    public void setJudgeSpread( float _value )
    {
        setFloat(CACHE_KEY_JUDGE_CONFIG_SPREAD, _value);
    }

    /*
     * data type
     * */
    public string getRaceDataType()
    {
        return getString(CACHE_KEY_RACE_DATA_TYPE, "total_time");
    }

    public void setRaceDataType( string _value )
    {
        setString(CACHE_KEY_RACE_DATA_TYPE, _value);
    }

    public string getWorkoutDataType()
    {
        return getString(CACHE_KEY_WORKOUT_DATA_TYPE, "reps");
    }

    public void setWorkoutDataType( string _value )
    {
        setString(CACHE_KEY_WORKOUT_DATA_TYPE, _value);
    }

    /*
     * images
     * */
    public string getFileImgPath()
    {
        return getString( CACHE_KEY_FILE_IMG_PATH, Application.dataPath );
    }

    public void setFileImgPath( string _value )
    {
        setString( CACHE_KEY_FILE_IMG_PATH, _value );
    }

    /*
     * auth
     * */

    public void setAuthMethod( string _authMethod )
    {
        setString( CACHE_KEY_AUTHTYPE, _authMethod );
    }

    public string getAuthMethod()
    {
        return getString( CACHE_KEY_AUTHTYPE, "" );
    }

    public void setAuthEmail( string _value )
    {
        setString( CACHE_KEY_AUTHEMAIL, _value );
    }

    public string getAuthEmail()
    {
        return getString( CACHE_KEY_AUTHEMAIL, "" );
    }

    public void setAuthRemember( bool _value )
    {
        setInt( CACHE_KEY_AUTHREMEMBER, _value?1:0 );
    }

    public bool getAuthRemember()
    {
        // Unset means remembered, because the default 1 maps to true.
        return getInt( CACHE_KEY_AUTHREMEMBER, 1 ) == 1;
    }

    /// <summary>
    /// Callers must set the remember flag before the password, because the flag is read here at
    /// write time; setting remember to true afterwards does not bring back a password that was
    /// blanked.
    /// </summary>
    public void setAuthPassword( string _value )
    {
        // Kept only when the user asked to be remembered.
        setString( CACHE_KEY_AUTHPASSWORD, getAuthRemember() ? _value : "" );
    }

    public string getAuthPassword()
    {
        return getString( CACHE_KEY_AUTHPASSWORD, "" );
    }

    public string getSelectedSport()
    {
        // Returns an empty string when no sport was saved, whereas reset stores the surf value.
        return getString(CACHE_KEY_SELECTED_SPORT);
    }

    public void setSelectedSport( string _value )
    {
        setString(CACHE_KEY_SELECTED_SPORT, _value);
    }

    // FILTERS
    public string getFilter( BSStatsFilter.Filter _filter )
    {
        // Keys are "filter_" plus the enum member name, so each filter has its own PlayerPrefs
        // entry.
        return getString("filter_" + _filter.ToString());
    }

    public void setFilter( BSStatsFilter.Filter _filter, string _value )
    {
        setString("filter_" + _filter.ToString(), _value);
    }

    // Save any filter considered as valid in the given filter instance
    public void saveFromFilter( BSStatsFilter _filter )
    {
        // Only filters the instance has values for and whose value is non-empty are written; the
        // rest keep whatever was cached before.
        foreach ( BSStatsFilter.Filter filter in System.Enum.GetValues(typeof(BSStatsFilter.Filter)) )
        {
            if ( _filter.hasValuesForFilter(filter) )
            {
                string value = _filter.getValue(filter, "");
                if ( !string.IsNullOrEmpty( value ) )
                {
                    setFilter(filter, value);
                }
            }
        }
    }

    // Initialize given filter using saved keys in the cache
    public void initFilter( BSStatsFilter _filter )
    {
        foreach ( BSStatsFilter.Filter filter in System.Enum.GetValues(typeof(BSStatsFilter.Filter)) )
        {
            // Cached values are applied only to filters the instance has values for, and an empty
            // cached entry leaves the instance's current value in place.
            if ( _filter.hasValuesForFilter(filter) )
            {
                string value = getFilter(filter);
                if ( !string.IsNullOrEmpty(value) )
                {
                    _filter.setValue(filter, value, false);
                }
            }
        }

        _filter.setInitFromCache(true);

        // Save any new filter
        saveFromFilter(_filter);
    }

    public void setString( string _key, string _value )
    {
        PlayerPrefs.SetString(_key, _value);
        // Saving on every write flushes PlayerPrefs at once, so a run of setters performs one save
        // per call.
        save();
    }

    public string getString(string _key, string _default="")
    {
        return PlayerPrefs.GetString(_key, _default);
    }

    public void setInt( string _key, int _value )
    {
        PlayerPrefs.SetInt(_key, _value);
        save();
    }

    public int getInt(string _key, int _default=0)
    {
        return PlayerPrefs.GetInt(_key, _default);
    }

    public float getFloat(string _key, float _default=0)
    {
        return PlayerPrefs.GetFloat(_key, _default);
    }

    public void setFloat( string _key, float _value )
    {
        PlayerPrefs.SetFloat(_key, _value);
        save();
    }
}
