/*
 * Holds name-display and spread settings in one object that registers itself as a shared instance;
 * the static wrappers use that instance, or fixed defaults when none exists yet. refresh sets the
 * judge flag and applies a parameter dictionary, and formatName combines the judge flag, hide
 * setting and display mode to decide how a name is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSAppUIConfig
{
    public const int DISPLAY_NAME_ABBR = 0;
    public const int DISPLAY_NAME_FULL = 1;

    // Configuration keys
    public const string CONFIG_SPREAD = "spread";
    public const string CONFIG_HIDE_NAME = "hide_name";
    public const string CONFIG_DISPLAY_NAME = "display_name";

    /// <summary>
    /// Every constructor call overwrites this, so the static methods use the most recently created
    /// config.
    /// </summary>
    public static BSAppUIConfig Instance;
    protected bool __isJudge;
    protected int __displayName;
    protected float __spread = 1.5f;
    protected bool __hideName = true;

    public BSAppUIConfig()
    {
        Instance = this;
    }

    public float getSpread()
    {
        return __spread;
    }

    public int getDisplayName()
    {
        return __displayName;
    }

    public bool getHideName()
    {
        return __hideName;
    }

    /// <summary>
    /// Judge mode with hiding on returns an empty string before anything else is checked. Otherwise
    /// mode 0 abbreviates the name, and 0 is also the field's default; any other mode returns the
    /// name unchanged.
    /// </summary>
    public string formatName(string _name)
    {
        if ( __isJudge && __hideName )
        {
            return "";
        }

        if ( __displayName == DISPLAY_NAME_ABBR )
        {
            return ISString.AbbreviateName(_name);
        }

        return _name;
    }

    public bool isJudge()
    {
        return __isJudge;
    }

    /*
     * STATIC INTERFACE
     * */
    public static float GetSpread()
    {
        if ( Instance != null )
        {
            return Instance.getSpread();
        }
        return 1.5f;    // default value
    }

    public static string FormatName(string _name)
    {
        if ( Instance != null )
        {
            return Instance.formatName(_name);
        }
        return _name;
    }

    public static bool IsJudge()
    {
        return Instance != null && Instance.isJudge();
    }

    public void setSpread(float _spread)
    {
        __spread = _spread;
    }

    public void setHideName(bool _hide)
    {
        __hideName = _hide;
    }

    public void setDisplayName(int _displayName)
    {
        __displayName = _displayName;
    }

    public void refresh( Dictionary<string, object> _params, bool _isJudge = false )
    {
        // The judge flag is reset on every call, so leaving out the argument turns judge mode off.
        // The other settings keep their current values when their key is absent.
        __isJudge = _isJudge;

        if ( _params.ContainsKey(CONFIG_SPREAD) )
        {
            // Unboxing needs the exact type. A boxed double, long or string here throws
            // InvalidCastException, so callers must store float, bool and int values.
            __spread = (float) _params[CONFIG_SPREAD];
        }

        if ( _params.ContainsKey(CONFIG_HIDE_NAME) )
        {
            __hideName = (bool)_params[CONFIG_HIDE_NAME];
        }

        if ( _params.ContainsKey(CONFIG_DISPLAY_NAME) )
        {
            __displayName = (int)_params[CONFIG_DISPLAY_NAME];
        }
    }
}
