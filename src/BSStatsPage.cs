/*
 * Describes one page of a statistics view: a page kind, a display title with its untranslated
 * source, a subscription level and an ordered list of chart data entries. The static Build methods
 * each create a page of one kind and pass their data through addChartData, which drops null
 * entries, so a page can hold fewer entries than arguments given. BuildRadarOrVS picks the vsbar
 * or radar kind from the data's value count. getObjectNamesNeeded gathers names from every stored
 * entry in order.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BSStatsPage
{
    /// <summary>
    /// shortchart is the kind that BuildShotChart assigns.
    /// </summary>
    public enum PageType { summary, pie, radar, rivalry, vsbar, bar, table, shortchart }

    protected PageType __type;
    protected string __title;
    protected string __titleTr;
    /// <summary>
    /// Entries keep insertion order. getChartData returns this same list, so a caller who changes
    /// it changes the page.
    /// </summary>
    protected List<BSStatsChartData> __data = new List<BSStatsChartData>();
    protected int __subscriptionLevel = 1;

    //-----------------------------------------------
    #region INSTANCE

    public BSStatsPage(PageType _type, string _title, bool _translate = true, int _subscriptionLevel = 1)
    {
        __type = _type;
        // The title is kept exactly as passed, before localization, so getTitleTr returns it
        // unchanged even when _translate is true.
        __titleTr = _title;
        // When _translate is false, the display title and the stored raw title are the same
        // string.
        __title = _translate ? ISLocalization.Localize(_title) : _title;
        __subscriptionLevel = _subscriptionLevel;
    }

    public int getSubscriptionLevel()
    {
        return __subscriptionLevel;
    }

    public string getTitle()
    {
        return __title;
    }

    public string getTitleTr()
    {
        return __titleTr;
    }

    public PageType getType()
    {
        return __type;
    }

    public void addChartData(BSStatsChartData _data)
    {
        // Null entries are skipped, so BuildSummary called with only _data1 yields a page with one
        // entry, not three.
        if (_data != null)
        {
            __data.Add(_data);
        }
    }

    public List<BSStatsChartData> getChartData()
    {
        return __data;
    }

    public BSStatsChartData getChartDataAt(int _index)
    {
        // Any negative index, any index past the end, and any index on an empty page all return
        // null instead of throwing.
        if (_index < 0 || _index >= __data.Count)
        {
            return null;
        }
        return __data[_index];
    }

    public static BSStatsPage BuildTable(string _title, BSStatsChartData _data, bool _translate = true, int _subscriptionLevel = 1)
    {
        BSStatsPage result = new BSStatsPage(PageType.table, _title, _translate, _subscriptionLevel);
        result.addChartData(_data);
        return result;
    }

    public static BSStatsPage BuildShotChart(string _title, BSStatsChartData _data, bool _translate = true, int _subscriptionLevel = 1)
    {
        BSStatsPage result = new BSStatsPage(PageType.shortchart, _title, _translate, _subscriptionLevel);
        result.addChartData(_data);
        return result;
    }

    public static BSStatsPage BuildSummary(string _title, BSStatsChartData _data1, BSStatsChartData _data2 = null, BSStatsChartData _data3 = null, bool _translate = true, int _subscriptionLevel = 1)
    {
        BSStatsPage result = new BSStatsPage(PageType.summary, _title, _translate, _subscriptionLevel);
        result.addChartData(_data1);
        result.addChartData(_data2);
        result.addChartData(_data3);
        return result;
    }

    public static BSStatsPage BuildPie(string _title, BSStatsChartData _data, bool _translate = true, int _subscriptionLevel = 1)
    {
        BSStatsPage result = new BSStatsPage(PageType.pie, _title, _translate, _subscriptionLevel);
        result.addChartData(_data);
        return result;
    }

    public static BSStatsPage BuildRadar(string _title, BSStatsChartData _data, bool _translate = true, int _subscriptionLevel = 1)
    {
        BSStatsPage result = new BSStatsPage(PageType.radar, _title, _translate, _subscriptionLevel);
        result.addChartData(_data);
        return result;
    }

    public static BSStatsPage BuildVSBar(string _title, BSStatsChartData _data, bool _translate = true, int _subscriptionLevel = 1)
    {
        BSStatsPage result = new BSStatsPage(PageType.vsbar, _title, _translate, _subscriptionLevel);
        result.addChartData(_data);
        return result;
    }

    public static BSStatsPage BuildRadarOrVS(string _title, BSStatsChartData _data, bool _translate = true, int _subscriptionLevel = 1)
    {
        // The as-cast gives null for any other chart data type and for null input, and both of
        // those cases fall through to a radar page.
        BSStatsChartData_radar local_data = _data as BSStatsChartData_radar;
        if (local_data != null)
        {
            // For example, radar data with exactly 2 values becomes a vsbar page, while 3 values,
            // or 1, stays a radar page.
            if (local_data.getNbValues() == 2)
            {
                return BuildVSBar(_title, _data, _translate, _subscriptionLevel);
            }
            return BuildRadar(_title, _data, _translate, _subscriptionLevel);
        }
        return BuildRadar(_title, _data, _translate, _subscriptionLevel);
    }

    public static BSStatsPage BuildBar(string _title, BSStatsChartData _data, bool _translate = true, int _subscriptionLevel = 1)
    {
        BSStatsPage result = new BSStatsPage(PageType.bar, _title, _translate, _subscriptionLevel);
        result.addChartData(_data);
        return result;
    }

    public static BSStatsPage BuildRivalry(string _title, List<BSStatsDataHeatRival> _rivals, bool _translate = true, int _subscriptionLevel = 1)
    {
        BSStatsPage result = new BSStatsPage(PageType.rivalry, _title, _translate, _subscriptionLevel);
        // Each rival is wrapped in its own chart entry, so 4 rivals give 4 entries and an empty
        // list gives a page with none. A null list throws here.
        for (int i = 0; i < _rivals.Count; i++)
        {
            result.addChartData(new BSStatsChartData_rival(_rivals[i]));
        }
        return result;
    }

    public List<string> getObjectNamesNeeded()
    {
        List<string> result = new List<string>();
        for (int j = 0; j < __data.Count; j++)
        {
            // Names are appended in entry order, and duplicates across entries are kept.
            result.AddRange(__data[j].getObjectNamesNeeded());
        }
        return result;
    }

    #endregion
}
