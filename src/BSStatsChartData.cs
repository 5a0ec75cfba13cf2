/*
 * Data holders that chart widgets read when drawing statistics. The abstract base stores a color
 * style, and each subclass reports its ChartType. Subclasses can override getObjectNamesNeeded to
 * list "user:" names to resolve before drawing. The radar class collects one value series per user
 * with axis labels and offers several normalizations, and getValues returns the latest normalized
 * result. The rival, multi-rival, shot, table and value classes are plain containers filled by
 * constructors or setters.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BSStatsChartData
{
    public enum ChartType { value, pourcentage_circle, pie, radar, line,
                            rivalry, rivalry_multi, table, shotchart}

    protected BSStatUIChartMaterialConfiguration.Style __style = BSStatUIChartMaterialConfiguration.Style.green;

    public BSStatsChartData(BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.green)
    {
        __style = _style;
    }

    public BSStatUIChartMaterialConfiguration.Style getStyle()
    {
        return __style;
    }

    public abstract ChartType getType();

    /// <summary>
    /// Default is an empty list; subclasses that show users override it.
    /// </summary>
    public virtual List<string> getObjectNamesNeeded()
    {
        return new List<string>();
    }

}


/// <summary>
/// Radar data: __values holds one list per series, indexed by axis. It is parallel with __userIds
/// and __styles, and all three grow together in addValues. __labels names the axes, and its count
/// bounds every normalization loop.
/// </summary>
[System.Serializable]
public class BSStatsChartData_radar : BSStatsChartData
{
    protected List<List<float>> __values = new List<List<float>>();
    /// <summary>
    /// Null until a normalize method runs; after that getValues(true) returns this instead of the
    /// raw values.
    /// </summary>
    protected List<List<float>> __valuesNormalized;
    protected List<List<string>> __valuesLbl = new List<List<string>>();
    protected List<string> __labels = new List<string>();
    protected List<string> __userIds = new List<string>();
    protected List<BSStatUIChartMaterialConfiguration.Style> __styles;
    /// <summary>
    /// Stays -1 until normalize(float[]) or normalize(float) sets it to 1.
    /// </summary>
    protected float __max = -1;

    //-----------------------------------------------
    #region INSTANCE

    public BSStatsChartData_radar(BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.green)
        : base(_style)
    {
        __styles = new List<BSStatUIChartMaterialConfiguration.Style>();
    }

    /// <summary>
    /// Casts each int to float, so the -100 defaults meet the same absent-value checks in the float
    /// overload.
    /// </summary>
    public void addValues(string _userId, BSStatUIChartMaterialConfiguration.Style _style, int _value1, int _value2 = -100, int _value3 = -100, int _value4 = -100, int _value5 = -100, int _value6 = -100, int _value7 = -100, int _value8 = -100)
    {
        addValues(_userId, _style, (float)_value1, (float)_value2, (float)_value3, (float)_value4, (float)_value5, (float)_value6, (float)_value7, (float)_value8);
    }

    /// <summary>
    /// Stores the given list object itself and appends the style and user id at the same index.
    /// </summary>
    public void addValues(string _userId, BSStatUIChartMaterialConfiguration.Style _style, List<float> _values)
    {
        __values.Add(_values);
        __styles.Add(_style);
        __userIds.Add(_userId);
    }

    /// <summary>
    /// -100 marks an absent value, and any argument equal to -100 is dropped, not only trailing
    /// ones. For example, (5, 3, -100, 7) stores [5, 3, 7]. The first value is always kept.
    /// </summary>
    public void addValues(string _userId, BSStatUIChartMaterialConfiguration.Style _style, float _value1, float _value2 = -100, float _value3 = -100, float _value4 = -100, float _value5 = -100, float _value6 = -100, float _value7 = -100, float _value8 = -100)
    {
        List<float> local_values = new List<float>();
        local_values.Add(_value1);
        if (_value2 != -100)
        {
            local_values.Add(_value2);
        }
        if (_value3 != -100)
        {
            local_values.Add(_value3);
        }
        if (_value4 != -100)
        {
            local_values.Add(_value4);
        }
        if (_value5 != -100)
        {
            local_values.Add(_value5);
        }
        if (_value6 != -100)
        {
            local_values.Add(_value6);
        }
        if (_value7 != -100)
        {
            local_values.Add(_value7);
        }
        if (_value8 != -100)
        {
            local_values.Add(_value8);
        }
        addValues(_userId, _style, local_values);
    }

    /// <summary>
    /// Always stores eight entries, empty strings included, so getValueLbl returns "" for unused
    /// slots.
    /// </summary>
    public void addValuesLbl(string _lbl1, string _lbl2 = "", string _lbl3 = "", string _lbl4 = "", string _lbl5 = "", string _lbl6 = "", string _lbl7 = "", string _lbl8 = "")
    {
        List<string> local_labels = new List<string>();
        local_labels.Add(_lbl1);
        local_labels.Add(_lbl2);
        local_labels.Add(_lbl3);
        local_labels.Add(_lbl4);
        local_labels.Add(_lbl5);
        local_labels.Add(_lbl6);
        local_labels.Add(_lbl7);
        local_labels.Add(_lbl8);
        addValuesLbl(local_labels);
    }

    /// <summary>
    /// Label lists are kept per series in call order; list n is read back by getValueLbl(n, ...).
    /// </summary>
    public void addValuesLbl(List<string> _labels)
    {
        __valuesLbl.Add(_labels);
    }

    /// <summary>
    /// Every entry is localized, empty ones included, unlike the parameter overload below.
    /// </summary>
    public void setLabels(string[] _labels)
    {
        __labels.Clear();
        for (int i = 0; i < _labels.Length; i++)
        {
            __labels.Add(ISLocalization.Localize(_labels[i]));
        }
    }

    /// <summary>
    /// The first label is always added; later ones are skipped when null or empty. An empty label
    /// in the middle therefore shifts the ones after it one axis earlier.
    /// </summary>
    public void setLabels(string _lbl1, string _lbl2 = "", string _lbl3 = "", string _lbl4 = "", string _lbl5 = "", string _lbl6 = "", string _lbl7 = "", string _lbl8 = "")
    {
        __labels.Clear();
        __labels.Add(ISLocalization.Localize(_lbl1));
        if (!string.IsNullOrEmpty(_lbl2))
        {
            __labels.Add(ISLocalization.Localize(_lbl2));
        }
        if (!string.IsNullOrEmpty(_lbl3))
        {
            __labels.Add(ISLocalization.Localize(_lbl3));
        }
        if (!string.IsNullOrEmpty(_lbl4))
        {
            __labels.Add(ISLocalization.Localize(_lbl4));
        }
        if (!string.IsNullOrEmpty(_lbl5))
        {
            __labels.Add(ISLocalization.Localize(_lbl5));
        }
        if (!string.IsNullOrEmpty(_lbl6))
        {
            __labels.Add(ISLocalization.Localize(_lbl6));
        }
        if (!string.IsNullOrEmpty(_lbl7))
        {
            __labels.Add(ISLocalization.Localize(_lbl7));
        }
        if (!string.IsNullOrEmpty(_lbl8))
        {
            __labels.Add(ISLocalization.Localize(_lbl8));
        }
    }

    /// <summary>
    /// Returns "" when either index is past the end.
    /// </summary>
    public string getValueLbl(int _index, int _value)
    {
        if (_index < __valuesLbl.Count)
        {
            if (_value < __valuesLbl[_index].Count)
            {
                return __valuesLbl[_index][_value];
            }
        }
        return "";
    }

    public int getNbValues()
    {
        return __values.Count;
    }

    public void addValue(int _index, int _value)
    {
        addValue(_index, (float)_value);
    }

    /// <summary>
    /// Appends to the end of series _index. An _index at or past the series count is ignored.
    /// </summary>
    public void addValue(int _index, float _value)
    {
        if (_index < __values.Count)
        {
            __values[_index].Add(_value);
        }
    }

    public void addLabel(string _lbl)
    {
        __labels.Add(ISLocalization.Localize(_lbl));
    }

    /// <summary>
    /// Returns the highest value on axis _index across all series, skipping series too short to
    /// have it. Example: series [2, 5], [4] and [1, 7] give 4 for axis 0 and 7 for axis 1. A
    /// negative index or no series gives 0.
    /// </summary>
    protected float getMaxForLabel(int _index)
    {
        if (_index < 0)
        {
            return 0;
        }
        if (__values.Count == 0)
        {
            return 0;
        }
        float local_max = 0;
        // If the first series lacks the axis, the search starts from 0, so an axis whose values
        // are all negative then reports 0.
        if (_index < __values[0].Count)
        {
            local_max = __values[0][_index];
        }
        for (int i = 1; i < __values.Count; i++)
        {
            if (_index < __values[i].Count)
            {
                if (__values[i][_index] > local_max)
                {
                    local_max = __values[i][_index];
                }
            }
        }
        return local_max;
    }

    /// <summary>
    /// Sum of axis _index over the series that have it. With the series above, axis 0 sums to 7 and
    /// axis 1 to 12.
    /// </summary>
    protected float getSumForLabel(int _index)
    {
        if (_index < 0)
        {
            return 0;
        }
        if (__values.Count == 0)
        {
            return 0;
        }
        float local_sum = 0;
        for (int i = 0; i < __values.Count; i++)
        {
            if (_index < __values[i].Count)
            {
                local_sum += __values[i][_index];
            }
        }
        return local_sum;
    }

    public float getMax()
    {
        return __max;
    }

    /// <summary>
    /// Per-axis divisors. Any negative entry is replaced in the caller's array by the axis maximum
    /// from getMaxForLabel, so the array is changed in place. Example: _max [10, -1] with series
    /// [5, 20] and [2, 4] becomes [10, 20] and gives [0.5, 1] and [0.2, 0.2].
    /// </summary>
    public void normalize(float[] _max)
    {
        for (int i = 0; i < _max.Length; i++)
        {
            if (_max[i] < 0)
            {
                _max[i] = getMaxForLabel(i);
            }
        }

        __valuesNormalized = initEmptyValues();

        for (int i = 0; i < __labels.Count; i++)
        {
            for (int j = 0; j < __values.Count; j++)
            {
                float local_value = 0;
                // Axes beyond the length of _max, or beyond a series' own length, stay 0.
                if ((j < __values.Count) && (i < _max.Length) && (i < __values[j].Count))
                {
                    // Clamp01 keeps results in 0..1 when a value exceeds the given max or is
                    // negative. A max of 0 leaves the value at 0.
                    if (_max[i] != 0)
                    {
                        local_value = Mathf.Clamp01(__values[j][i] / _max[i]);
                    }
                    __valuesNormalized[j][i] = local_value;
                }
            }
        }

        // getMax now reports 1, the top of the normalized scale.
        __max = 1;
    }

    /// <summary>
    /// One divisor for every axis, with results clamped to 0..1. With _max 10, a raw 15 becomes 1
    /// and 4 becomes 0.4.
    /// </summary>
    public void normalize(float _max)
    {
        __valuesNormalized = initEmptyValues();

        for (int i = 0; i < __labels.Count; i++)
        {
            for (int j = 0; j < __values.Count; j++)
            {
                float local_value = 0;
                if ((j < __values.Count) && (i < __values[j].Count))
                {
                    local_value = Mathf.Clamp01(__values[j][i] / _max);
                    __valuesNormalized[j][i] = local_value;
                }
            }
        }

        __max = 1;
    }

    /// <summary>
    /// Divides every value by the largest value over all labeled axes, so the axes keep their
    /// relative sizes. Results are not clamped, and __max is left unchanged.
    /// </summary>
    public void normalize()
    {
        // global
        __valuesNormalized = initEmptyValues();

        // The search starts from the first value of the first series, so __values needs at least
        // one series holding one value.
        float local_max = __values[0][0];
        for (int i = 0; i < __labels.Count; i++)
        {
            float local_maxLabel = getMaxForLabel(i);
            if (local_maxLabel > local_max)
            {
                local_max = local_maxLabel;
            }
        }

        // All-zero data returns early, leaving every normalized value at 0.
        if (local_max == 0)
        {
            return;
        }

        for (int i = 0; i < __labels.Count; i++)
        {
            for (int j = 0; j < __values.Count; j++)
            {
                // A series with fewer values than labels keeps 0 on the axes it lacks.
                if (i < __values[j].Count)
                {
                    float local_normalized = __values[j][i] / local_max;
                    __valuesNormalized[j][i] = local_normalized;
                }
            }
        }
    }

    /// <summary>
    /// Divides each value by the total of its axis, so one axis's shares across the series add up
    /// to 1: axis values 1 and 3 become 0.25 and 0.75. A zero total gives 0. Each series must have
    /// a value for every label, because values are read here without a length check.
    /// </summary>
    public void normalizeFromSumPerLabel()
    {
        __valuesNormalized = initEmptyValues();

        for (int i = 0; i < __labels.Count; i++)
        {
            float local_maxLabel = getSumForLabel(i);
            for (int j = 0; j < __values.Count; j++)
            {
                __valuesNormalized[j][i] = local_maxLabel == 0 ? 0 : __values[j][i] / local_maxLabel;
            }
        }
    }

    /*
        * Use the max for each label
        */
    public void normalizePerLabel()
    {
        // Scales each axis by its own maximum, so the top value on every axis maps to 1. The
        // factor is the global max divided by the axis max, and the product is then divided by the
        // global max, which reduces to value / axis max. With global max 20, axis max 5 and value
        // 4, the result is 4 × 4 / 20 = 0.8.
        __valuesNormalized = initEmptyValues();

        List<float> local_maxbylabel = new List<float>();

        float local_max = __values[0][0];
        for (int i = 0; i < __labels.Count; i++)
        {
            float local_maxLabel = getMaxForLabel(i);
            if (local_maxLabel > local_max)
            {
                local_max = local_maxLabel;
            }
            local_maxbylabel.Add(local_maxLabel);
        }

        // Same early return as normalize(): all-zero data keeps the zero-filled result.
        if (local_max == 0)
        {
            return;
        }

        List<float> local_proportioninbypix = new List<float>();
        for (int i = 0; i < __labels.Count; i++)
        {
            // A zero axis max uses factor 1, so that axis is divided by the global max instead.
            if (local_maxbylabel[i] == 0)
            {
                local_proportioninbypix.Add(1);
            }
            else
            {
                local_proportioninbypix.Add(local_max / local_maxbylabel[i]);
            }
        }

        for (int i = 0; i < __labels.Count; i++)
        {
            for (int j = 0; j < __values.Count; j++)
            {
                float local_normalized = (__values[j][i] * local_proportioninbypix[i]) / local_max;
                __valuesNormalized[j][i] = local_normalized;
            }
        }
    }

    /// <summary>
    /// Falls back to the raw values until some normalize method has run. Either way the stored list
    /// itself is returned.
    /// </summary>
    public List<List<float>> getValues(bool _normalized = false)
    {
        if (_normalized && __valuesNormalized != null)
        {
            return __valuesNormalized;
        }
        return __values;
    }

    public List<string> getUserIds()
    {
        return __userIds;
    }

    public List<List<string>> getValuesToString()
    {
        List<List<string>> local_values = new List<List<string>>();
        for (int j = 0; j < __values.Count; j++)
        {
            List<string> local_valuesr = new List<string>();
            for (int i = 0; i < __values[j].Count; i++)
            {
                // "0.##" keeps up to two decimals and drops trailing zeros: 3.456 gives "3.46" and
                // 2 gives "2".
                local_valuesr.Add(__values[j][i].ToString("0.##"));
            }
            local_values.Add(local_valuesr);
        }
        return local_values;
    }

    /// <summary>
    /// Builds zero-filled lists with the same shape as __values, so the normalizers can write by
    /// index.
    /// </summary>
    protected List<List<float>> initEmptyValues()
    {
        List<List<float>> local_values = new List<List<float>>();
        for (int i = 0; i < __values.Count; i++)
        {
            List<float> local_valuesGraphProgresses = new List<float>();
            for (int j = 0; j < __values[i].Count; j++)
            {
                local_valuesGraphProgresses.Add(0);
            }
            local_values.Add(local_valuesGraphProgresses);
        }
        return local_values;
    }

    /// <summary>
    /// For each labeled axis, marks the series with the highest value as best; all other cells stay
    /// false.
    /// </summary>
    public List<List<bool>> getIsBest()
    {
        List<List<bool>> local_values = new List<List<bool>>();
        for (int i = 0; i < __values.Count; i++)
        {
            List<bool> local_valuesGraphProgresses = new List<bool>();
            for (int j = 0; j < __values[i].Count; j++)
            {
                local_valuesGraphProgresses.Add(false);
            }
            local_values.Add(local_valuesGraphProgresses);
        }

        if (__values.Count > 0)
        {
            for (int i = 0; i < __labels.Count; i++)
            {
                float local_maxLabel = __values[0][i];
                int local_indexBest = 0;
                // The strict comparison keeps the earliest series on ties: axis values [3, 5, 5]
                // mark series 1.
                for (int j = 1; j < __values.Count; j++)
                {
                    // better => more
                    if (__values[j][i] > local_maxLabel)
                    {
                        local_maxLabel = __values[j][i];
                        local_indexBest = j;
                    }
                }
                local_values[local_indexBest][i] = true;
            }
        }

        return local_values;
    }

    public List<string> getLabels()
    {
        return __labels;
    }

    /// <summary>
    /// Out-of-range indexes fall back to green instead of throwing.
    /// </summary>
    public BSStatUIChartMaterialConfiguration.Style getStyleAt(int _index)
    {
        if (_index < 0 || _index >= __styles.Count)
        {
            return BSStatUIChartMaterialConfiguration.Style.green;
        }
        else
        {
            return __styles[_index];
        }
    }

    public List<BSStatUIChartMaterialConfiguration.Style> getStyles()
    {
        return __styles;
    }

    #endregion

    public override BSStatsChartData.ChartType getType()
    {
        return ChartType.radar;
    }

    /// <summary>
    /// Ids containing "lbl:" are skipped and the rest become "user:" names. For example, "abc"
    /// gives "user:abc" and a null id gives "user:".
    /// </summary>
    public override List<string> getObjectNamesNeeded()
    {
        List<string> result = new List<string>();
        for (int i = 0; i < __userIds.Count; i++)
        {
            if (__userIds[i] == null || !__userIds[i].Contains("lbl:"))
            {
                result.Add("user:" + __userIds[i]);
            }
        }
        return result;
    }
}

/// <summary>
/// Rivalry chart holding a single rival, whose user is the one object requested.
/// </summary>
[System.Serializable]
public class BSStatsChartData_rival : BSStatsChartData
{
    protected BSStatsDataHeatRival __rival;

    //-----------------------------------------------
    #region INSTANCE

    public BSStatsChartData_rival(BSStatsDataHeatRival _rival, BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.green)
        : base(_style)
    {
        __rival = _rival;
    }

    public BSStatsDataHeatRival getRival()
    {
        return __rival;
    }

    #endregion

    public override BSStatsChartData.ChartType getType()
    {
        return ChartType.rivalry;
    }

    public override List<string> getObjectNamesNeeded()
    {
        List<string> result = new List<string>();
        // A null rival requests nothing.
        if (__rival != null)
        {
            result.Add("user:" + __rival.getUserId());
        }
        return result;
    }
}

/// <summary>
/// Multi-rivalry chart that keeps rivals in insertion order. It does not override
/// getObjectNamesNeeded, so it requests no objects.
/// </summary>
[System.Serializable]
public class BSStatsChartData_rivalMulti : BSStatsChartData
{
    protected List<BSStatsDataHeatRival> __rivals = new List<BSStatsDataHeatRival>();

    //-----------------------------------------------
    #region INSTANCE

    public BSStatsChartData_rivalMulti(BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.green)
        : base(_style)
    {
    }

    public void addRival(BSStatsDataHeatRival _rival)
    {
        __rivals.Add(_rival);
    }

    public List<BSStatsDataHeatRival> getRivals()
    {
        return __rivals;
    }

    #endregion

    public override BSStatsChartData.ChartType getType()
    {
        return ChartType.rivalry_multi;
    }
}

/// <summary>
/// Shot chart data. addShots appends to __participants and __shots together, so index n of each
/// belongs to the same participant, who has one or two shot-location lists.
/// </summary>
[System.Serializable]
public class BSStatsChartData_shortchart : BSStatsChartData
{
    protected BSApp.Sport __sport;
    protected List<string> __participants = new List<string>();
    protected List<List<List<string>>> __shots = new List<List<List<string>>>();

    //-----------------------------------------------
    #region INSTANCE

    public BSStatsChartData_shortchart(BSApp.Sport _sport) : base(BSStatUIChartMaterialConfiguration.Style.green)
    {
        __sport = _sport;
    }

    #endregion

    public override BSStatsChartData.ChartType getType()
    {
        return ChartType.shotchart;
    }

    public BSApp.Sport getSport()
    {
        return __sport;
    }

    public void addShots(string _name, List<string> _shotsLocation1, List<string> _shotsLocation2 = null)
    {
        __participants.Add(_name);
        List<List<string>> local_shots = new List<List<string>>();
        local_shots.Add(_shotsLocation1);
        if (_shotsLocation2 != null)
        {
            local_shots.Add(_shotsLocation2);
        }
        __shots.Add(local_shots);
    }

    /// <summary>
    /// _location is 1-based: 1 reads the first list and 2 the second, which exists only if addShots
    /// received one. A participant or location past the end returns a new empty list.
    /// </summary>
    public List<string> getShots(int _participantIndex = 0, int _location = 1, string _filterId = "")
    {
        if (_participantIndex < __shots.Count)
        {
            _location--;
            if (_location < __shots[_participantIndex].Count)
            {
                return __shots[_participantIndex][_location];
            }
        }
        return new List<string>();
    }
}

/// <summary>
/// Table data. The setters store the given lists themselves, so later changes by the caller show
/// through the getters.
/// </summary>
[System.Serializable]
public class BSStatsChartData_table : BSStatsChartData
{
    protected List<string> __rowsLbl = new List<string>();
    protected List<string> __columnsLbl = new List<string>();
    protected List<List<string>> __columnsValues = new List<List<string>>();
    protected List<List<bool>> __columnsIsBest = new List<List<bool>>();

    //-----------------------------------------------
    #region INSTANCE

    public BSStatsChartData_table() : base(BSStatUIChartMaterialConfiguration.Style.green)
    {
    }

    #endregion

    public override BSStatsChartData.ChartType getType()
    {
        return ChartType.table;
    }

    public void setRowHeaders(List<string> _names)
    {
        __rowsLbl = _names;
    }

    /// <summary>
    /// Column labels, values and best flags are replaced together in one call.
    /// </summary>
    public void setColumnsData(List<string> _lbl, List<List<string>> _values, List<List<bool>> _isBest)
    {
        __columnsLbl = _lbl;
        __columnsValues = _values;
        __columnsIsBest = _isBest;
    }

    public List<string> getColumnNames()
    {
        return __columnsLbl;
    }

    public List<List<string>> getColumnValues()
    {
        return __columnsValues;
    }

    public List<List<bool>> getColumnIsBest()
    {
        return __columnsIsBest;
    }

    public List<string> getRowHeaders()
    {
        return __rowsLbl;
    }
}

/// <summary>
/// Single-value tile with a title and an optional prefix and suffix around the formatted number.
/// </summary>
[System.Serializable]
public class BSStatsChartData_value : BSStatsChartData
{
    protected string __title;
    protected float __value;
    /// <summary>
    /// Both constructors overwrite this: the float one sets false and the int one sets true. The
    /// argument type the caller passes therefore decides the output format.
    /// </summary>
    protected bool __castToInt = true;
    protected string __prefix = "";
    protected string __suffix = "";

    //-----------------------------------------------
    #region INSTANCE

    public BSStatsChartData_value(string _title, float _value, BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.green, bool _translate = true, string _prefix = "", string _suffix = "")
        : base(_style)
    {
        // With _translate false, the title is kept exactly as given.
        __title = _translate ? ISLocalization.Localize(_title) : _title;
        __value = _value;
        __castToInt = false;
        __prefix = _prefix;
        __suffix = _suffix;
    }

    public BSStatsChartData_value(string _title, int _value, BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.green, bool _translate = true, string _prefix = "", string _suffix = "")
        : base(_style)
    {
        __title = _translate ? ISLocalization.Localize(_title) : _title;
        __value = _value;
        __castToInt = true;
        __prefix = _prefix;
        __suffix = _suffix;
    }

    #endregion

    public override BSStatsChartData.ChartType getType()
    {
        return ChartType.value;
    }

    public string getTitle()
    {
        return __title;
    }

    /// <summary>
    /// Example: prefix "+", int value 12 and suffix " pts" give "+12 pts". Float values use
    /// BSAppConfig.FORMAT_SCORE instead.
    /// </summary>
    public string getValueToStr()
    {
        string local_format = __castToInt ? "0" : BSAppConfig.FORMAT_SCORE;
        return __prefix + __value.ToString(local_format) + __suffix;
    }
}
