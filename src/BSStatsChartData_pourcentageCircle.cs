/*
 * Value tile that also shows a percentage of a divider. getPourcentage computes value / divider ×
 * 100, and the text form follows the int or float constructor through the inherited cast flag.
 */
using UnityEngine;

public class BSStatsChartData_pourcentageCircle : BSStatsChartData_value
{
    protected float __divider;

    public BSStatsChartData_pourcentageCircle(string _title, float _value, float _divider, BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.green, bool _translate = true, string _prefix = "", string _suffix = "")
        : base(_title, _value, _style, _translate, _prefix, _suffix)
    {
        __divider = _divider;
    }

    public BSStatsChartData_pourcentageCircle(string _title, int _value, int _divider, BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.green, bool _translate = true, string _prefix = "", string _suffix = "")
        : base(_title, _value, _style, _translate, _prefix, _suffix)
    {
        __divider = _divider;
    }

    public override ChartType getType()
    {
        return ChartType.pourcentage_circle;
    }

    public string getDividerToStr()
    {
        return __divider.ToString("0");
    }

    public string getPourcentageToStr()
    {
        float _percent = getPourcentage();
        if (__castToInt)
        {
            // The int constructor path rounds to a whole number: 1 of 3 is 33.33, shown as "33".
            return Mathf.RoundToInt(_percent).ToString();
        }

        return BSAppConfig.FormatScore(_percent, false);
    }

    /// <summary>
    /// A zero divider yields 0 instead of dividing. Example: value 3 and divider 4 give 75.
    /// </summary>
    public float getPourcentage()
    {
        if(__divider == 0)
        {
            return 0f;
        }

        return (__value / __divider) * 100;
    }
}
