using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Drop-down list of options, each a value (the key) and its label. It holds the options and the
/// selected one; selecting another option raises onValueChanged with its index.
/// </summary>
public class ISDropdown : MonoBehaviour
{
    public bool interactable = true;

    public event Action<int> onValueChanged;

    protected List<string> __values = new List<string>();
    protected List<string> __labels = new List<string>();
    protected int __selection = -1;

    #region Options
    /// <summary>
    /// Replaces the options, in the dictionary's order, and selects the first one without raising
    /// onValueChanged.
    /// </summary>
    public void initOptions(Dictionary<string, string> _options, bool _translate = true)
    {
        __values.Clear();
        __labels.Clear();
        if (_options != null)
        {
            foreach (KeyValuePair<string, string> pair in _options)
            {
                __values.Add(pair.Key);
                __labels.Add(_translate ? ISLocalization.Localize(pair.Value) : pair.Value);
            }
        }
        __selection = (__values.Count > 0) ? 0 : -1;
    }

    /// <summary>
    /// Options whose value is also their label.
    /// </summary>
    public void initOptions(List<string> _values, bool _translate)
    {
        Dictionary<string, string> options = new Dictionary<string, string>();
        foreach (string value in _values) options[value] = value;
        initOptions(options, _translate);
    }

    /// <summary>
    /// Options _min to _max (included), valued by the number; a label pattern puts the number in
    /// place of %v, e.g. "%v copies".
    /// </summary>
    public void initOptionsForInterval(int _min, int _max, string _labelPattern = "", bool _translate = true)
    {
        Dictionary<string, string> options = new Dictionary<string, string>();
        for (int i = _min; i <= _max; i++)
        {
            string label = i.ToString();
            if (!string.IsNullOrEmpty(_labelPattern))
            {
                label = (_translate ? ISLocalization.Localize(_labelPattern) : _labelPattern).Replace("%v", label);
            }
            options.Add(i.ToString(), label);
        }
        initOptions(options, false);
    }

    /// <summary>
    /// _nbYears + 1 years from _startYear, valued "yyyy"; _reverse lists the latest first. The
    /// empty choice ("0000", shown "-") comes first when asked for, so a date can be left unset.
    /// </summary>
    public void initOptionsForDateYears(int _nbYears, int _startYear, bool _reverse, bool _translate, bool _addEmpty)
    {
        Dictionary<string, string> options = new Dictionary<string, string>();
        if (_addEmpty)
        {
            options.Add("0000", "-");
        }
        for (int i = 0; i <= _nbYears; i++)
        {
            int year = _reverse ? _startYear + _nbYears - i : _startYear + i;
            options.Add(year.ToString("0000"), year.ToString());
        }
        initOptions(options, _translate);
    }

    /// <summary>
    /// Months valued "01" to "12" and labelled by name, after the empty choice "00" when asked for.
    /// </summary>
    public void initOptionsForDateMonths(bool _addEmpty)
    {
        Dictionary<string, string> options = new Dictionary<string, string>();
        if (_addEmpty)
        {
            options.Add("00", "-");
        }
        for (int i = 1; i <= 12; i++)
        {
            options.Add(i.ToString("00"), CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(i));
        }
        initOptions(options, false);
    }

    /// <summary>
    /// Days valued "01" to "31", after the empty choice "00" when asked for.
    /// </summary>
    public void initOptionsForDateDays(bool _addEmpty)
    {
        Dictionary<string, string> options = new Dictionary<string, string>();
        if (_addEmpty)
        {
            options.Add("00", "-");
        }
        for (int i = 1; i <= 31; i++)
        {
            options.Add(i.ToString("00"), i.ToString());
        }
        initOptions(options, false);
    }

    public bool hasOptions()
    {
        return __values.Count > 0;
    }
    #endregion

    #region Value
    /// <summary>
    /// Selects the option with this value; an unknown value leaves the selection as it is.
    /// </summary>
    public void setValue(string _value)
    {
        int index = __values.IndexOf(_value);
        if (index < 0 || index == __selection)
        {
            return;
        }
        __selection = index;
        if (onValueChanged != null)
        {
            onValueChanged(index);
        }
    }

    public void setValue(int _value)
    {
        setValue(_value.ToString());
    }

    /// <summary>
    /// The value of the selected option, or "" when there are no options.
    /// </summary>
    public string getValue()
    {
        return (__selection >= 0) ? __values[__selection] : "";
    }

    public int getValueToInt()
    {
        return ISString.ParseInt(getValue());
    }
    #endregion
}
