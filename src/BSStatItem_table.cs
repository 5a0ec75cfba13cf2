/*
 * Lays out a table from the first chart entry when it is table data: a column of row headers on
 * the left and one stat line per named column. Header and column widgets are kept in lists and
 * reused across loads. A layout is rebuilt only when the new data has fewer entries than it
 * already holds; otherwise widgets are updated in place and extras are appended. The item resizes
 * itself to the header column's height each time that layout reports a size change.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSStatItem_table : BSStatItem 
{
    public const string PREFAB_NAME = "stat_table";
    public ISUIVerticalLayout m_rowHeaders;
    public ISUIVerticalLayout m_stats;

    protected List<BSStatItem_tableRowHeader> __rowHeaders = new List<BSStatItem_tableRowHeader>();
    protected List<BSHeatLapSheet_line> __stats = new List<BSHeatLapSheet_line>();
    /// <summary>
    /// Guards the one-time event subscription below, since initContent runs on every data load.
    /// </summary>
    protected bool __isInit;

    //===============================================================================================
    protected override void initContent()
    {
        if(!__isInit)
        {
            // Without the flag, each reload would add another handler and the resize would run
            // several times per change.
            m_rowHeaders.onSizeChanged += onLayoutSizeChanged;

            __isInit = true;
        }

        BSStatsChartData_table table = __data.getChartDataAt(0) as BSStatsChartData_table;
        if(table == null)
        {
            return;
        }

        //Analyze first column as Row Header
        List<string> rowHeaderNames = table.getRowHeaders();
        initRowHeaders(rowHeaderNames);

        //Analyze other as player name
        List<string> columnNames = table.getColumnNames();
        List<List<string>> columnValues = table.getColumnValues();
        List<List<bool>> columnIsBest = table.getColumnIsBest();
        initData(columnNames, columnValues, columnIsBest);
        
    }

    //===============================================================================================
    public void onLayoutSizeChanged(float _newHeight)
    {
        //Let children be bigger than parent
        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _newHeight);
    }

    //===============================================================================================
    #region top left corner header
    protected void initRowHeaders(List<string> _names)
    {
        // Slot 0 is the empty corner cell, so the existing name rows number __rowHeaders.Count-1.
        // Example: 5 widgets (corner plus 4) and 3 names gives 3 < 4, so all are destroyed and
        // rebuilt. With 4 or more names the widgets are reused.
        if(_names.Count < (__rowHeaders.Count-1))
        {
            m_rowHeaders.emptyLayout(false);
            __rowHeaders.Clear();
        }

        // After a rebuild, or on the first load, the corner slot has to be created before any
        // name, so that names land at index i+1.
        if(__rowHeaders.Count == 0)
        {
            //Empty corner
            setRowHeader(0, "");
        }

        for(int i=0;i< _names.Count;i++)
        {
            setRowHeader(i+1, _names[i]);
        }
    }

    //=============================================================
    protected void setRowHeader(int _index, string _name)
    {
        BSStatItem_tableRowHeader header = null;
        // New widgets are appended, so callers must fill indices in order without gaps. Index
        // Count is the next slot to be created.
        if (_index >= __rowHeaders.Count)
        {
            header = addRowHeader();
        }
        else
        {
            header = __rowHeaders[_index];
        }

        header.updateContent(_name);
    }

    //=============================================================
    protected BSStatItem_tableRowHeader addRowHeader()
    {
        //create widget from prefab
        GameObject o = ISUIController.Instance.createGameObject("stat_table_row_header", ISUIController.PrefabType.StatItem, m_rowHeaders.gameObject, -1, true, false);

        if (o != null)
        {
            BSStatItem_tableRowHeader rowInstance = o.GetComponent<BSStatItem_tableRowHeader>();
            if (rowInstance != null)
            {
                //Add new line to vertical layout
                m_rowHeaders.addItem(o, true, ISUIListItem.Type.item);

                //Update
                __rowHeaders.Add(rowInstance);

                return rowInstance;
            }
        }

        return null;
    }

    #endregion

    //===============================================================================================
    #region stats columns
    protected void initData(List<string> _names, List<List<string>> _values, List<List<bool>> _isBest)
    {
        // No corner column here, so the column count compares directly with the widget count. For
        // example, 3 names with 5 lines rebuilds the layout, and 6 names reuses 5 lines and
        // appends 1.
        if (_names.Count < __stats.Count)
        {
            m_stats.emptyLayout(true);
            __stats.Clear();
        }
        for (int i = 0; i < _names.Count; i++)
        {
            // _values and _isBest are indexed in step with _names, one list per column.
            initStatColumnAt(i, _names[i], _values[i], _isBest[i]);
        }
    }

    //=============================================================
    protected void initStatColumnAt(int _index, string _lbl, List<string> _scores, List<bool> _isBest)
    {
        BSHeatLapSheet_line line = null;
        if (_index >= __stats.Count)
        {
            line = addStatsColumn();
        }
        else
        {
            line = __stats[_index];
        }
        line.updateContent(_lbl, _scores, _isBest, true);
    }

    //=============================================================
    protected BSHeatLapSheet_line addStatsColumn()
    {
        //create widget from prefab
        GameObject o = ISUIController.Instance.createGameObject("heat_lapsheet_line", ISUIController.PrefabType.Widget, m_stats.gameObject, -1, true, false);

        if (o != null)
        {
            BSHeatLapSheet_line line = o.GetComponent<BSHeatLapSheet_line>();
            if (line != null)
            {
                //Add new line to vertical layout
                m_stats.addItem(o, true, ISUIListItem.Type.item);

                //Update
                __stats.Add(line);

                return line;
            }
        }

        return null;
    }
    #endregion
}
