/*
 * Line chart data. addLine opens an empty series with its style and user id, and addValue then
 * appends points to that series by index, so a line must exist before it is filled. Axis labels
 * are kept separately and can be set as a whole or appended one at a time, localized by default.
 * getObjectNamesNeeded asks for a "user:" name for each line id that does not contain "lbl:".
 */
using System.Collections.Generic;
using UnityEngine;


public class BSStatsChartData_line : BSStatsChartData
{
    /// <summary>
    /// One list per line, parallel with __userIds and __styles; addLine grows all three together.
    /// </summary>
    protected List<List<float>> __values = new List<List<float>>();

    protected List<string> __labels = new List<string>();

    protected List<string> __userIds = new List<string>();

    protected List<BSStatUIChartMaterialConfiguration.Style> __styles = new List<BSStatUIChartMaterialConfiguration.Style>();

    public BSStatsChartData_line(BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.green)
        : base(_style)
    {

    }

    public void addLine(string _userId, BSStatUIChartMaterialConfiguration.Style _style)
    {
        __values.Add(new List<float>());
        __styles.Add(_style);
        __userIds.Add(_userId);
    }

    public void setLabels(List<string> _labels)
    {
        // Stores the caller's list itself, so a later addLabel also appends to that list.
        __labels = _labels;
    }

    public void addValue(int _index, int _value)
    {
        addValue(_index, (float)_value);
    }
    

    /// <summary>
    /// Points for an index at or past the line count are dropped.
    /// </summary>
    public void addValue(int _index, float _value)
    {
        if (_index < __values.Count)
        {
            __values[_index].Add(_value);
        }
    }

    /// <summary>
    /// With _translate true, the label is localized before it is appended.
    /// </summary>
    public void addLabel(string _lbl, bool _translate=true)
    {
        if (_translate)
        {
            _lbl = ISLocalization.Localize(_lbl, "");
        }
            __labels.Add(_lbl);
        
    }

    public List<List<float>> getValues()
    {
        return __values;
    }

    public List<string> getUserIds()
    {
        return __userIds;
    }

    public List<List<string>> getValuesToString()
    {
        List<List<string>> _list = new List<List<string>>();

        for (int _j = 0; _j < __values.Count; _j++)
        {
            List<string> _subList = new List<string>();
            for (int _i = 0; _i < __values[_j].Count; _i++)
            {
                // Two decimals at most, with trailing zeros dropped: 1.50 gives "1.5".
                _subList.Add(__values[_j][_i].ToString("0.##"));
            }

            _list.Add(_subList);
        }
        
        return _list;
    }

    /// <summary>
    /// Builds zero-filled lists with the same shape as __values.
    /// </summary>
    protected List<List<float>> initEmptyValues()
    {
        List<List<float>> _list = new List<List<float>>();

        for (int _j = 0; _j < __values.Count; _j++)
        {
            List<float> _subList = new List<float>();
            for (int _i = 0; _i < __values[_j].Count; _i++)
            {
                _subList.Add(0);
            }

            _list.Add(_subList);
        }

        return _list;
    }

    public List<string> getLabels()
    {
        return __labels;
    }

    /// <summary>
    /// Out-of-range indexes return green.
    /// </summary>
    public BSStatUIChartMaterialConfiguration.Style getStyleAt(int _index)
    {
        if (_index < 0 || _index >= __styles.Count)
        {
            return BSStatUIChartMaterialConfiguration.Style.green;
        }

        return __styles[_index];
    }

    public List<BSStatUIChartMaterialConfiguration.Style> getStyles()
    {
        return __styles;
    }

    public override ChartType getType()
    {
        return ChartType.line;
    }

    public override List<string> getObjectNamesNeeded()
    {
        List<string> _list = new List<string>();

        for (int _i = 0; _i < __userIds.Count; _i++)
        {
            // Example: ids "u1" and "lbl:avg" yield only "user:u1".
            if (__userIds[_i] == null || !__userIds[_i].Contains("lbl:"))
            {
                _list.Add("user:" + __userIds[_i]);
            }
            
        }

        return _list;
    }

}
