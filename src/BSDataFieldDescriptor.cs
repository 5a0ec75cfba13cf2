/*
 * Describes one form field: which prefab shows it, the data code it edits, its title, default
 * value, bounds, options and extra parameters. The static Create* factories fill a new descriptor
 * for each kind of editor, and several of them reuse m_maxValue and m_minValue for non-numeric
 * settings. Separately, a descriptor can carry display conditions: addCondition records expected
 * values per key, checkConditions compares them against the current form values, and
 * checkConditionValue applies the per-key equal, not-equal and multi-value rules. Linked values
 * are a second key/value store that updateLinkedValues refreshes from the same kind of value
 * dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// =========================================================================
/// Utility class to easily generate a descriptor of a piece of data to display it in a form with a label and a suitable editor.
/// =========================================================================
public class BSDataFieldDescriptor
{
    /// <summary>
    /// Prefab name that selects the editor widget; each factory sets its own.
    /// </summary>
    public string m_prefab = "";
    /// <summary>
    /// Key of the data value this field edits; separators leave it empty.
    /// </summary>
    public string m_code = "";
    public string m_trTitle = "";
    public bool m_isEditable = true;
    /// <summary>
    /// Set by factories from their _isOption argument; profile and banner pictures always set it to
    /// true.
    /// </summary>
    public bool m_isOption = false;

    public string m_trTodo = "";
    public BSFormField.Type m_validationType = BSFormField.Type.StandardText;
    public UnityEngine.UI.InputField.ContentType m_contentType = UnityEngine.UI.InputField.ContentType.Standard;
    /// <summary>
    /// Every value is kept as a string: ints and floats via ToString, toggles as "1" or "0", dates
    /// as "yyyy-MM-dd", color lists joined with ','.
    /// </summary>
    public string m_value = "";
    /// <summary>
    /// -1 is the default for both bounds; factories such as CreateDate, CreateRoundOutputRange and
    /// CreateMultiSelection store other kinds of setting here.
    /// </summary>
    public int m_maxValue = -1;
    public int m_minValue = -1;
    public BSImg.S3Entity m_imgEntity = BSImg.S3Entity.organizer;
    /// <summary>
    /// Null unless a factory supplies or builds it; dropdown factories keep the caller's dictionary
    /// reference.
    /// </summary>
    public Dictionary<string, string> m_options = null;
    /// <summary>
    /// Created with the descriptor, so factories can Add to it right away; CreateToggleLabels
    /// replaces it with a new one.
    /// </summary>
    public Dictionary<string, string> m_params = new Dictionary<string, string>();
    protected Dictionary<string, string> __conditions = null;
    /// <summary>
    /// A key in this list inverts its test: the field passes when the form value differs from the
    /// stored value.
    /// </summary>
    protected List<string> __conditionsNOT = null;	// Same keys as conditions, but test for 'not equal' instead
    /// <summary>
    /// Keys whose stored value is several candidates joined with '!' and tested as alternatives.
    /// </summary>
    protected List<string> __conditionsMulti = null;
    protected Dictionary<string, string> __linkedValues = null;    // Values that are also contained in __conditions

    /// <summary>
    /// Stores the candidates as one string joined with '!', the separator checkConditionValue
    /// splits on, so a candidate containing '!' becomes two candidates.
    /// </summary>
    public void addCondition(string _key, string[] _values, bool _notEqual = false)
    {
        // Create and add a serialized value
        string valuesStr = ISString.Serialize(_values, '!');
        // Must run before the Add below, because the single-value overload creates
        // __conditionsMulti on first use.
        addCondition(_key, valuesStr, _notEqual);

        // Toggle multi-value test for this key
        __conditionsMulti.Add(_key);
    }

    /// <summary>
    /// Calling again with the same key replaces its value and its not-equal setting, but a key
    /// already in __conditionsMulti stays there and its new value is still split on '!'.
    /// </summary>
    public void addCondition(string _key, string _value, bool _notEqual = false)
    {
        // Create dictionary if needed
        if (__conditions == null)
        {
            // All three containers are created together, so checkConditionValue can rely on the
            // two lists being present whenever __conditions is.
            __conditions = new Dictionary<string, string>();
            __conditionsNOT = new List<string>();
            __conditionsMulti = new List<string>();
        }

        // Add value
        if (__conditions.ContainsKey(_key))
        {
            __conditions[_key] = _value;
        }
        else
        {
            __conditions.Add(_key, _value);
        }

        // Add or remove NOT test
        if (_notEqual)
        {
            // Add runs without a Contains check, so repeated not-equal calls can leave duplicates;
            // Contains-based tests are unaffected.
            __conditionsNOT.Add(_key);
        }
        else
        {
            if (__conditionsNOT.Contains(_key))
            {
                __conditionsNOT.Remove(_key);
            }
        }
    }

    /// <summary>
    /// Every condition must pass. Example: conditions {"type": "a!b" as multi} and values {"type":
    /// "b"} give true, while values without "type" give false.
    /// </summary>
    public bool checkConditions(Dictionary<string, string> _values)
    {
        // Quick checks
        if (__conditions == null)
            return true;    // No conditions to check
        // A descriptor with conditions fails against a null dictionary rather than throwing.
        if (_values == null)
            return false;   // Has conditions but no values to check...

        // For each condition, check if dependant value is present and is valid
        foreach (KeyValuePair<string, string> kvp in __conditions)
        {
            bool oneConditionOk = false;
            if (_values.ContainsKey(kvp.Key))
            {
                // A key missing from _values leaves the flag false, so the method returns false.
                if (checkConditionValue(kvp.Key, _values[kvp.Key], kvp.Value))
                {
                    oneConditionOk = true;
                }
            }
            // Exit early if at least one condition failed
            if (!oneConditionOk)
                return false;
        }
        return true;
    }

	/// <summary>
	/// Only called from checkConditions after __conditions has been created, so both lists are
	/// non-null here.
	/// </summary>
	protected bool checkConditionValue(string _key, string _value, string _conditionToTest)
    {
        // Multi-value condition?
        if (__conditionsMulti.Contains(_key))
        {
            // Extract all possible values from _conditionToTest and test if at least one of them match to _value
            string[] possibleValues = _conditionToTest.Split('!');

            // Using a toggle NOT condition?
            if (__conditionsNOT.Contains(_key))
            {
                // Test if value doesn't match to any of them
                for (int i = 0; i < possibleValues.Length; ++i)
                {
                    // Not-equal multi test: any exact match fails, e.g. value "a" against "a!b"
                    // returns false and "c" returns true.
                    if (_value == possibleValues[i])
                        return false;
                }
                return true;   // No match found
            }
            // Standard condition
            else
            {
                // Standard multi test: the first exact match passes, e.g. "b" against "a!b" is
                // true.
                for (int i = 0; i < possibleValues.Length; ++i)
                {
                    if (_value == possibleValues[i])
                        return true;
                }
                return false;
            }
        }
        // Standard condition test
        else
        {
            if (__conditionsNOT.Contains(_key))
            {
                // Comparisons are ordinal and case-sensitive: "A" against "a" passes a not-equal
                // test.
                return _value != _conditionToTest;
            }
            else
            {
                return _value == _conditionToTest;
            }
        }
    }

    /// <summary>
    /// A second call with the same key overwrites the value; the default "" only registers the key.
    /// </summary>
    public void addLinkedValue(string _key, string _value = "")
    {
        // Create dictionary if needed
        if (__linkedValues == null)
        {
            __linkedValues = new Dictionary<string, string>();
        }

        // Add value
        if (__linkedValues.ContainsKey(_key))
        {
            __linkedValues[_key] = _value;
        }
        else
        {
            __linkedValues.Add(_key, _value);
        }
    }

    /// <summary>
    /// Use this to tell a missing key from one stored as "", since getLinkedValue returns "" for
    /// both.
    /// </summary>
    public bool hasLinkedValue(string _key)
    {
        if (__linkedValues == null)
            return false;
        return __linkedValues.ContainsKey(_key);
    }

    public string getLinkedValue(string _key)
    {
        if (__linkedValues == null)
            return "";
        if (__linkedValues.ContainsKey(_key))
            return __linkedValues[_key];
        return "";
    }

    /// <summary>
    /// Only keys that were registered through addLinkedValue are updated; other keys in _values are
    /// ignored, and nothing happens if either side is null.
    /// </summary>
    public void updateLinkedValues(Dictionary<string, string> _values)
    {
        if (__linkedValues != null && _values != null)
        {
            foreach (KeyValuePair<string, string> kvp in _values)
            {
                if (__linkedValues.ContainsKey(kvp.Key))
                {
                    __linkedValues[kvp.Key] = _values[kvp.Key];
                }
            }
        }
    }
    
    /// <summary>
    /// Shares the "form_colorlist" prefab with CreateColorList but holds one default value and
    /// keeps the StandardText validation.
    /// </summary>
    static public BSDataFieldDescriptor CreateColorPicker(string _code, string _trTitle, string _palette, string _colorNamePrefix = "", string _default = "", bool _isOption = false, bool _isEditable = true)
    {
        BSDataFieldDescriptor fieldDesc = new BSDataFieldDescriptor();
        fieldDesc.m_prefab = "form_colorlist";
        fieldDesc.m_code = _code;
        fieldDesc.m_trTitle = _trTitle;
        fieldDesc.m_isOption = _isOption;
        fieldDesc.m_isEditable = _isEditable;
        fieldDesc.m_value = _default;
        fieldDesc.m_options = new Dictionary<string, string>();
        fieldDesc.m_options.Add("palette", _palette);
        fieldDesc.m_options.Add("prefix", _colorNamePrefix);
        return fieldDesc;
    }

    static public BSDataFieldDescriptor CreateColorList(string _code, string _trTitle, string[] _colors, string _palette, string _colorNamePrefix = "", bool _isOption = false, bool _isEditable = true)
    {
        BSDataFieldDescriptor fieldDesc = new BSDataFieldDescriptor();
        fieldDesc.m_prefab = "form_colorlist";
        fieldDesc.m_code = _code;
        fieldDesc.m_trTitle = _trTitle;
        fieldDesc.m_isOption = _isOption;
        fieldDesc.m_isEditable = _isEditable;
        // Colors are joined with ',' into the single value, and UniqueColors validation is applied
        // below.
        fieldDesc.m_value = ISString.Serialize(_colors, ',');
        fieldDesc.m_options = new Dictionary<string, string>();
        fieldDesc.m_options.Add("palette", _palette);
        fieldDesc.m_options.Add("prefix", _colorNamePrefix);
        fieldDesc.m_validationType = BSFormField.Type.UniqueColors;
        return fieldDesc;
    }

    static public BSDataFieldDescriptor CreateColorListMulti(string _code, string _trTitle, List<string> _colorTitles, int _min, int _max, string[] _defaultColors, string _palette, string _colorNamePrefix = "", bool _isOption = false, bool _isEditable = true)
    {
        BSDataFieldDescriptor fieldDesc = new BSDataFieldDescriptor();
        fieldDesc.m_prefab = "form_colorlist_multi";
        fieldDesc.m_code = _code;
        fieldDesc.m_trTitle = _trTitle;
        fieldDesc.m_isOption = _isOption;
        fieldDesc.m_isEditable = _isEditable;
        fieldDesc.m_value = ISString.Serialize(_defaultColors, ',');
        fieldDesc.m_options = new Dictionary<string, string>();
        fieldDesc.m_options.Add("nb_colors_min", _min.ToString());
        fieldDesc.m_options.Add("nb_colors_max", _max.ToString());
        fieldDesc.m_options.Add("palette", _palette);
        fieldDesc.m_options.Add("prefix", _colorNamePrefix);
        // Color titles are joined with ","; the third argument to Serialize is false here, unlike
        // the address join in the payment card class.
        fieldDesc.m_options.Add("titles", ISString.Serialize(_colorTitles, ",", false));
        fieldDesc.m_validationType = BSFormField.Type.UniqueColorsMulti;
        return fieldDesc;
    }
    
    static public BSDataFieldDescriptor CreateTextAndDropdown(string _code, string _trTitle, string _trTodo, Dictionary<string, string> _options,
		BSFormField.Type _textValidationType = BSFormField.Type.StandardText, UnityEngine.UI.InputField.ContentType _contentType = UnityEngine.UI.InputField.ContentType.Standard, 
		bool _isOption = false, string _default = "", bool _isEditable = true)
    {
        // m_options is the caller's dictionary, not a copy, so later changes to it show through
        // this descriptor.
        return new BSDataFieldDescriptor()
        {
            m_prefab = "form_text_dropdown",
            m_code = _code,
            m_trTitle = _trTitle,
            m_trTodo = _trTodo,
            m_validationType = _textValidationType,
            m_contentType = _contentType,
            m_isOption = _isOption,
            m_isEditable = _isEditable,
            m_value = _default,
            m_options = _options
        };
    }

    static public BSDataFieldDescriptor CreateDropdown(string _code, string _trTitle, Dictionary<string, string> _options, bool _isOption = false, string _default = "",
		bool _isEditable = true, BSFormField.Type _type = BSFormField.Type.none, bool _canSearch = true)
    {
        // _canSearch only selects between two prefab names; the validation type defaults to none.
        return new BSDataFieldDescriptor()
        {
            m_prefab = _canSearch ? "form_dropdown" : "form_dropdown_nosearch",
            m_code = _code,
            m_trTitle = _trTitle,
            m_isOption = _isOption,
            m_isEditable = _isEditable,
            m_value = _default,
            m_options = _options,
            m_validationType = _type
        };
    }

    // Simplified version
    static public BSDataFieldDescriptor CreateDropdown(string _code, string _trTitle, Dictionary<string, string> _options, BSFormField.Type _type, bool _canSearch = true, string _default = "")
    {
        // If no default is given, the entry at index 0 from ISUtils.GetAt becomes the default, or
        // "" as its fallback.
        string validDefault = ISString.IsEmpty(_default) ? ISUtils.GetAt(_options, 0, "") : _default;
        return CreateDropdown(_code, _trTitle, _options, false, validDefault, true, _type, _canSearch);
    }

	static public BSDataFieldDescriptor CreateMultiSelection(string _code, string _trTitle, Dictionary<string, string> _options, BSFormField.Type _type, bool _canSearch = true)
	{
		// Uses the same prefab names as CreateDropdown; it differs by storing -9999 in m_maxValue
		// instead of -1 and always taking index 0 as the value.
		return new BSDataFieldDescriptor()
		{
			m_prefab = _canSearch ? "form_dropdown" : "form_dropdown_nosearch",
			m_code = _code,
			m_trTitle = _trTitle,
			m_isOption = false,
			m_isEditable = true,
			m_value = ISUtils.GetAt(_options, 0, ""),
			m_options = _options,
			m_validationType = _type,
            m_maxValue = -9999
		};
	}

    /// <summary>
    /// m_maxValue holds the rider count here rather than a numeric bound.
    /// </summary>
    static public BSDataFieldDescriptor CreateRoundOutputRank(string _code, string _trTitle, Dictionary<string, string> _options, int _nbRiders)
    {
        return new BSDataFieldDescriptor()
        {
            m_prefab = "form_roundoutput_rank",
            m_code = _code,
            m_trTitle = _trTitle,
            m_options = _options,
            m_maxValue = _nbRiders
        };
    }

    /// <summary>
    /// Both bounds are reused: m_maxValue is 1 when seeding and 0 otherwise, and m_minValue carries
    /// _nbRiders, -1 if not given.
    /// </summary>
    static public BSDataFieldDescriptor CreateRoundOutputRange(string _code, string _trTitle, Dictionary<string, string> _options, bool _seeding, int _nbRiders = -1)
    {
        return new BSDataFieldDescriptor()
        {
            m_prefab = "form_roundoutput_range",
            m_code = _code,
            m_trTitle = _trTitle,
            m_options = _options,
            m_maxValue = _seeding ? 1 : 0,
            m_minValue = _nbRiders,
            m_validationType = BSFormField.Type.RoundOutputRange,
        };
    }

    static public BSDataFieldDescriptor CreateText(string _code, string _trTitle, string _trTodo,
		BSFormField.Type _textValidationType = BSFormField.Type.StandardText, UnityEngine.UI.InputField.ContentType _contentType = UnityEngine.UI.InputField.ContentType.Standard,
		bool _isOption = false, string _default = "", bool _isEditable = true)
    {
        return new BSDataFieldDescriptor()
        {
            m_prefab = "form_text",
            m_code = _code,
            m_trTitle = _trTitle,
            m_trTodo = _trTodo,
            m_validationType = _textValidationType,
            m_contentType = _contentType,
            m_isOption = _isOption,
            m_isEditable = _isEditable,
            m_value = _default,
        };
    }

    /// <summary>
    /// The team id is stored in m_params under "id", not in m_value.
    /// </summary>
    static public BSDataFieldDescriptor CreateRoster(string _code, string _trTitle, string _idTeam)
    {
        BSDataFieldDescriptor fieldDesc = new BSDataFieldDescriptor()
        {
            m_prefab = "form_roster",
            m_code = _code,
            m_trTitle = _trTitle
        };
        fieldDesc.m_params.Add("id", _idTeam);
        return fieldDesc;
    }

    static public BSDataFieldDescriptor CreateSeparator(string _trTitle)
    {
        return new BSDataFieldDescriptor()
        {
            m_prefab = "form_separator",
            m_trTitle = _trTitle // Title will serve as... title :p
        };
    }

	static public BSDataFieldDescriptor CreateAddress(string _code, string _trTitle, bool _isOption = true, string _default = "")
	{
		return new BSDataFieldDescriptor()
		{
			m_prefab = "form_address",
			m_code = _code,
			m_trTitle = _trTitle,
			m_isOption = _isOption,
			m_value = _default					
		};
	}
    
	/// <summary>
	/// m_minValue and m_maxValue keep -1 unless bounds are passed; the default is stored as text,
	/// e.g. 5 becomes "5".
	/// </summary>
	static public BSDataFieldDescriptor CreateInt(string _code, string _trTitle, string _trTodo, 
		bool _isOption = false, int _default = 0, bool _isEditable = true, int _max = -1, int _min = -1)
	{
		return new BSDataFieldDescriptor()
		{
			m_prefab = "form_text",
			m_code = _code,
			m_trTitle = _trTitle,
			m_trTodo = _trTodo,
			m_validationType = BSFormField.Type.Int,
			m_contentType = UnityEngine.UI.InputField.ContentType.IntegerNumber,
			m_isOption = _isOption,
			m_isEditable = _isEditable,
			m_value = _default.ToString(),
			m_maxValue = _max,
			m_minValue = _min				
		};
	}

	/// <summary>
	/// Bounds are rounded to integers, so _max 2.6 is stored as 3 and -1 stays -1. The default uses
	/// float.ToString, which follows the current culture.
	/// </summary>
	static public BSDataFieldDescriptor CreateFloat(string _code, string _trTitle, string _trTodo, 
		bool _isOption = false, float _default = 0, bool _isEditable = true, float _max = -1, float _min = -1)
	{
		return new BSDataFieldDescriptor()
		{
			m_prefab = "form_text",
			m_code = _code,
			m_trTitle = _trTitle,
			m_trTodo = _trTodo,
			m_validationType = BSFormField.Type.Float,
			m_contentType = UnityEngine.UI.InputField.ContentType.DecimalNumber,
			m_isOption = _isOption,
			m_isEditable = _isEditable,
			m_value = _default.ToString(),
			m_maxValue = Mathf.RoundToInt(_max),
			m_minValue = Mathf.RoundToInt(_min)					
		};
	}
    
	static public BSDataFieldDescriptor CreateToggle(string _code, string _trTitle, bool _default = false, bool _isEditable = true)
	{
		return new BSDataFieldDescriptor()
		{
			m_prefab = "form_toggle",
			m_code = _code,
			m_trTitle = _trTitle,
			m_isEditable = _isEditable,
			m_value = _default ? "1" : "0",
		};
	}

	/// <summary>
	/// Yes and No label texts go into a fresh m_params dictionary under "txt_yes" and "txt_no".
	/// </summary>
	static public BSDataFieldDescriptor CreateToggleLabels(string _code, string _trTitle, string _trYes, string _trNo, bool _default = false, bool _isEditable = true)
	{
		BSDataFieldDescriptor fieldDesc = new BSDataFieldDescriptor()
		{
			m_prefab = "form_toggle_labels",
			m_code = _code,
			m_trTitle = _trTitle,
			m_isEditable = _isEditable
		};
		fieldDesc.m_value = _default ? "1" : "0";
		fieldDesc.m_params = new Dictionary<string, string>();
		fieldDesc.m_params.Add("txt_yes", _trYes);
		fieldDesc.m_params.Add("txt_no", _trNo);
		return fieldDesc;
	}

    /// <summary>
    /// Shortcut that only takes the option flag and uses standard text validation and content type.
    /// </summary>
    static public BSDataFieldDescriptor CreateLongText(string _code, string _trTitle, string _trTodo,
		bool _isOption)
    {
		return CreateLongText(_code, _trTitle, _trTodo, BSFormField.Type.StandardText, UnityEngine.UI.InputField.ContentType.Standard, _isOption);
    }

    static public BSDataFieldDescriptor CreateLongText(string _code, string _trTitle, string _trTodo,
		BSFormField.Type _textValidationType = BSFormField.Type.StandardText, UnityEngine.UI.InputField.ContentType _contentType = UnityEngine.UI.InputField.ContentType.Standard,
		bool _isOption = false)
    {
        return new BSDataFieldDescriptor()
        {
            m_prefab = "form_longtext",
            m_code = _code,
            m_trTitle = _trTitle,
            m_trTodo = _trTodo,
            m_validationType = _textValidationType,
            m_contentType = _contentType,
            m_isOption = _isOption,
        };
    }

    /// <summary>
    /// _type, one of the DATE_* constants below, is stored in m_maxValue. Without a default,
    /// m_value is the formatted default(DateTime), not an empty string.
    /// </summary>
    static public BSDataFieldDescriptor CreateDate(string _code, string _trTitle, BSFormField.Type _textValidationType = BSFormField.Type.Date, DateTime _default = default(DateTime), bool _isOption = false, int _type = DATE_NORMAL)
    {
		return new BSDataFieldDescriptor()
		{
			m_prefab = "form_date",
			m_code = _code,
			m_trTitle = _trTitle,
			m_validationType = _textValidationType,
			m_isOption = _isOption,
			m_value = _default.ToString("yyyy-MM-dd"),
            m_maxValue = _type
		};
    }
    
	/// <summary>
	/// Code is fixed to "id" and the image owner kind goes in m_imgEntity.
	/// </summary>
	static public BSDataFieldDescriptor CreateProfilePicture(string _trTitle, BSImg.S3Entity _entityType)
	{
		return new BSDataFieldDescriptor()
		{
			m_prefab = "form_pic_profile",
			m_code = "id",
			m_isOption = true,
			m_trTitle = _trTitle,
			m_imgEntity = _entityType
		};
	}

	static public BSDataFieldDescriptor CreateBannerPicture(string _trTitle, BSImg.S3Entity _entityType)
	{
		return new BSDataFieldDescriptor()
		{
			m_prefab = "form_pic_banner",
			m_code = "id",	// Regular images don't send their id, but a toggle informing if they where updated
			m_isOption = true,
			m_trTitle = _trTitle,
			m_imgEntity = _entityType
		};
	}

	/// <summary>
	/// The default is stored as given, "#FFFFFF" unless replaced.
	/// </summary>
	static public BSDataFieldDescriptor CreateColorFree(string _code, string _trTitle, string _default = "#FFFFFF")
	{
		return new BSDataFieldDescriptor()
		{
			m_prefab = "form_color_free",
			m_code = _code,
			m_trTitle = _trTitle,
			m_value = _default				
		};
	}

    // Constants
    public const int DATE_NORMAL = 0;
    /// <summary>
    /// Values passed to CreateDate as _type; DATE_NORMAL is the default.
    /// </summary>
    public const int DATE_PAST_ONLY = -1;
    public const int DATE_FUTURE_ONLY = 1;
    public const int DATE_BIRTHDATE = 2;
}
