using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Translations of the selected language. The file is a JSON object of key to text, loaded from
/// config/tr/&lt;lang&gt; by ISApplication.loadLocalization. The static helpers use the last
/// loaded instance. A context (sport and its family, see BSAppUI.RefreshUIContext) lets a key have
/// a variant per sport or family: "&lt;key&gt;_&lt;sport&gt;", then "&lt;key&gt;_&lt;context&gt;",
/// then "&lt;key&gt;" are looked up in that order.
/// </summary>
public class ISLocalization
{
    public static ISLocalization Instance;

    protected static string __contextSport = "";
    protected static string __contextFamily = "";

    protected Dictionary<string, string> __texts = new Dictionary<string, string>();
    protected string __lang = "";

    public ISLocalization()
    {
        // The newest instance replaces the static one.
        Instance = this;
    }

    /// <summary>
    /// Reloading replaces every text; on a read failure the table is left empty and keys are shown
    /// as they are.
    /// </summary>
    public void load(string _path, bool _fromResources)
    {
        Debug.Log("[ISLocalization] Loading translations: " + _path);
        __texts.Clear();
        // The language code is the file name, e.g. "config/tr/en-us" gives "en-us".
        __lang = _path.Substring(_path.LastIndexOf('/') + 1);

        string json = "";
        if (ISUnityUtils.ReadText(ref json, _path, _fromResources) == -1)
        {
            Debug.LogError("[ISLocalization] Can't load translation file: " + _path);
            return;
        }
        foreach (KeyValuePair<string, string> pair in new JSONObject(json).ToDictionary())
        {
            __texts[pair.Key] = pair.Value;
        }
        Debug.Log("[ISLocalization] " + __texts.Count + " texts loaded for " + __lang);
    }

    public bool hasKey(string _key)
    {
        return findKey(_key) != null;
    }

    /// <summary>
    /// Returns the context variant of the key that exists, or null when none does.
    /// </summary>
    protected string findKey(string _key)
    {
        if (string.IsNullOrEmpty(_key))
        {
            return null;
        }
        if (__contextSport != "" && __texts.ContainsKey(_key + "_" + __contextSport))
        {
            return _key + "_" + __contextSport;
        }
        if (__contextFamily != "" && __texts.ContainsKey(_key + "_" + __contextFamily))
        {
            return _key + "_" + __contextFamily;
        }
        if (__texts.ContainsKey(_key))
        {
            return _key;
        }
        return null;
    }

    //  STATIC HELPERS

    public static string Localize(string _key, string _default = null)
    {
        string key = (Instance != null) ? Instance.findKey(_key) : null;
        // A missing key gives the default when one is passed, else the key itself.
        return (key != null) ? Instance.__texts[key] : (_default ?? _key);
    }

    /// <summary>
    /// Translates the key, then replaces the pattern by the value, e.g. ("lap", 3) on
    /// "Lap %v" gives "Lap 3".
    /// </summary>
    public static string LocalizeAndReplace(string _key, object _value, string _pattern = "%v")
    {
        string value = (_value == null) ? "" : _value.ToString();
        return Localize(_key).Replace(_pattern, value);
    }

    public static bool HasKey(string _key)
    {
        return Instance != null && Instance.hasKey(_key);
    }

    /// <summary>
    /// Sets the sport and its family (standard, racing, bvaldador) used for key variants.
    /// </summary>
    public static void SetContext(string _sport, string _family)
    {
        __contextSport = _sport ?? "";
        // The standard family has no variants of its own.
        __contextFamily = (_family == "standard") ? "" : (_family ?? "");
    }

    /// <summary>
    /// The language of the loaded translations, e.g. "en-us"; before any load, the device's
    /// language in the same form, or "en-us" when the device gives none.
    /// </summary>
    public static string GetLocale()
    {
        if (Instance != null && Instance.__lang != "")
        {
            return Instance.__lang;
        }
        string name = CultureInfo.InstalledUICulture.Name.ToLower();
        return name == "" ? "en-us" : name;
    }

    /// <summary>
    /// English ordinal of a rank: 1st, 2nd, 3rd, 4th, 11th, 12th, 13th, 21st...
    /// </summary>
    public static string FormatNumberWithOrdinalSuffix(int _number)
    {
        int lastTwo = _number % 100;
        string suffix = "th";
        if (lastTwo < 11 || lastTwo > 13)
        {
            switch (_number % 10)
            {
                case 1: suffix = "st"; break;
                case 2: suffix = "nd"; break;
                case 3: suffix = "rd"; break;
            }
        }
        return _number + suffix;
    }

    /// <summary>
    /// Amount with at most two decimals and the currency code, e.g. (12.5, "eur") gives
    /// "12.50 EUR" and (10, "usd") gives "10 USD".
    /// </summary>
    public static string FormatPrice(float _price, string _currency)
    {
        string amount = (_price == Mathf.Floor(_price)) ? _price.ToString("0", CultureInfo.InvariantCulture) : _price.ToString("0.00", CultureInfo.InvariantCulture);
        return (amount + " " + (_currency ?? "").ToUpper()).Trim();
    }

    /// <summary>
    /// Time of day written as an hhmm number, e.g. 930 gives "09:30" and 1405 gives "14:05".
    /// </summary>
    public static string FormatTimeFromInt(int _time)
    {
        return (_time / 100).ToString("00") + ":" + (_time % 100).ToString("00");
    }
}
