/*
 * Pie chart data: two to eight integer slice values with localized labels, plus an optional
 * average shown with its own title. Both setters clear the previous content and drop unused slots
 * by sentinel, -1 for values and empty strings for labels. The average also uses -1 to mean
 * absent. The constructor chosen by an int or float average decides whether it prints as a whole
 * number or with the score format.
 */
using System.Collections.Generic;


public class BSStatsChartData_pie : BSStatsChartData
{
    /// <summary>
    /// Localized in the constructor when _translate is true; otherwise kept as given.
    /// </summary>
    protected string __averageTitle;  //Optional
    protected float __average;
    protected bool __averageToInt = true;
    protected List<int> __values = new List<int>();
    protected List<string> __labels = new List<string>();

    public BSStatsChartData_pie(string _titleAvg="", float _avg=-1, BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.green, bool _translate=true)
        : base(_style)
    {
        __averageTitle = _translate ? ISLocalization.Localize(_titleAvg, "") : _titleAvg;
        // The default -1 means no average, and getAverageToStr then returns "".
        __average = _avg;

        __averageToInt = false;
    }

    public BSStatsChartData_pie(string _titleAvg, int _avg, BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.green, bool _translate = true)
        : base(_style)
    {
        __averageTitle = _translate ? ISLocalization.Localize(_titleAvg, "") : _titleAvg;
        __average = _avg;

        __averageToInt = true;
    }

    /// <summary>
    /// The first two values are always stored. From the third on, any argument equal to -1 is
    /// skipped wherever it appears: (4, 6, -1, 2) stores [4, 6, 2]. A -1 slice can therefore only
    /// be stored in the first two positions.
    /// </summary>
    public void setValues(int _value1, int _value2, int _value3 = -1, int _value4 = -1, int _value5 = -1, int _value6=-1, int _value7=-1, int _value8=-1)
    {
        __values.Clear();
        __values.Add(_value1);
        __values.Add(_value2);
        if (_value3 != -1)
        {
            __values.Add(_value3);
        }
        if (_value4 != -1)
        {
            __values.Add(_value4);
        }
        if (_value5 != -1)
        {
            __values.Add(_value5);
        }

        if (_value6 != -1)
        {
            __values.Add(_value6);
        }
        if (_value7 != -1)
        {
            __values.Add(_value7);
        }
        if (_value8 != -1)
        {
            __values.Add(_value8);
        }

    }

    /// <summary>
    /// The first two labels are always localized and stored, even when empty; later ones are
    /// skipped when null or empty. Values and labels are filled independently, so the two lists can
    /// differ in length.
    /// </summary>
    public void setLabels(string _lbl1, string _lbl2, string _lbl3 = "", string _lbl4 = "", string _lbl5 = "", string _lbl6 = "", string _lbl7 = "", string _lbl8 = "")
    {
        __labels.Clear();

        __labels.Add(ISLocalization.Localize(_lbl1, ""));
        __labels.Add(ISLocalization.Localize(_lbl2, ""));

        if (!string.IsNullOrEmpty(_lbl3))
        {
            __labels.Add(ISLocalization.Localize(_lbl3, ""));
        }
        if (!string.IsNullOrEmpty(_lbl4))
        {
            __labels.Add(ISLocalization.Localize(_lbl4, ""));
        }
        if (!string.IsNullOrEmpty(_lbl5))
        {
            __labels.Add(ISLocalization.Localize(_lbl5, ""));
        }

        if (!string.IsNullOrEmpty(_lbl6))
        {
            __labels.Add(ISLocalization.Localize(_lbl6, ""));
        }
        if (!string.IsNullOrEmpty(_lbl7))
        {
            __labels.Add(ISLocalization.Localize(_lbl7, ""));
        }
        if (!string.IsNullOrEmpty(_lbl8))
        {
            __labels.Add(ISLocalization.Localize(_lbl8, ""));
        }

    }

    public string getAverageTitle()
    {
        return __averageTitle;
    }

    public string getAverageToStr()
    {
        // Only exactly -1 means absent; any other value, other negatives included, is formatted.
        if (__average == -1)
        {
            return "";
        }

        // The "0" format prints no decimals for an int average.
        string _str = __averageToInt ? "0" : BSAppConfig.FORMAT_SCORE;

        return __average.ToString(_str);
    }

    public List<int> getValues()
    {
        return __values;
    }

    public List<string> getLabels()
    {
        return __labels;
    }

    public override ChartType getType()
    {
        return ChartType.pie;
    }
}
