/*
 * Draws radar data with one axis group per label and one category per series. The groups are
 * rebuilt only on the first call or when the labels change, and the categories are reused
 * otherwise. A positive maximum from the data fixes the scale; anything else lets the chart scale
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ChartAndGraph;

public class BSStatUIChart_radar : BSStatUIChart 
{
    public const string VIEW_TYPE = "radar";

    public CanvasRadarChart m_radar;


    protected bool __isInit;
    private List<string> __lastLabels;

	//===============================================================================================
    public override string getType()
    {
        return VIEW_TYPE; 
    }

    //===============================================================================================
    protected override void initContent()
    {
        BSStatsChartData_radar data = __data as BSStatsChartData_radar;

        List<string> lbls = data.getLabels();
        // Groups are rebuilt whenever the labels differ from those used last time.
        if (!__isInit || !__lastLabels.SequenceEqual(lbls))
        {
            __lastLabels = new List<string>(lbls);
            m_radar.DataSource.ClearCategories();
            m_radar.DataSource.ClearGroups();

            //Set axis information: more we have axis, more our graph will be curved
            for (int i = 0; i < lbls.Count; i++)
            {
                m_radar.DataSource.AddGroup(lbls[i]);
            }
            // One axis division per label, so the web has as many rings as spokes.
            m_radar.TotalAxisDevisions = lbls.Count;
        }

        List<List<float>> values = data.getValues(true);
        for (int i = 0; i < values.Count; i++)
        {
            BSStatUIChartMaterialConfiguration config = BSStatUIChartMaterials.Find(data.getStyleAt(i));
            // Categories survive a reload with unchanged labels, so SetValue simply overwrites
            // each point. Because ClearCategories runs whenever the labels change, the categories
            // are then re-added with their current materials.
            if (!m_radar.DataSource.HasCategory("line " + i))
            {
                m_radar.DataSource.AddCategory("line " + i, null, config.m_graphLine, 4, null, config.m_graphPoint, 5, null);
            }

            for(int j=0; j < values[i].Count; j++)
            {
                // Values are addressed by label, so entry j of each series goes to group lbls[j].
                m_radar.DataSource.SetValue("line " + i, lbls[j], values[i][j]);
            }
        }

        for (int i = values.Count; m_radar.DataSource.HasCategory("line " + i); i++)
        {
            m_radar.DataSource.RemoveCategory("line " + i);
        }

        float max = data.getMax();
        // A maximum of 0 or below counts as "not set", for example when no maximum was given.
        if(max > 0)
        {
            m_radar.DataSource.AutomaticMaxValue = false;
            m_radar.DataSource.MaxValue = max;
        }
        else
        {
            m_radar.DataSource.AutomaticMaxValue = true;
        }

        __isInit = true;
    }
}
