/*
 * Draws a pie chart from pie data. It clears the chart, then adds one slice per value, named by
 * the matching label and coloured by the matching entry of the style's pie material array.
 */
using UnityEngine;
using System.Collections.Generic;
using ChartAndGraph;

public class BSStatUIChart_pie : BSStatUIChart 
{
    public const string VIEW_TYPE = "pie";

    public CanvasPieChart m_pie;

    //===============================================================================================
    public override string getType()
    {
        return VIEW_TYPE;
    }

    //===============================================================================================
    protected override void initContent()
    {
        BSStatsChartData_pie _data = __data as BSStatsChartData_pie;

        m_pie.DataSource.Clear();

        //Retreive all data
        List<int> values = _data.getValues();
        List<string> lbls = _data.getLabels();

        //Config
        BSStatUIChartMaterialConfiguration config = BSStatUIChartMaterials.Find(_data.getStyle());

        //Analyze
        for (int i = 0; i < values.Count; i++)
        {
            string lbl = lbls[i];
            // The same index i picks the label, the material and the value, so each slice's colour
            // depends on its position. Labels are category names here, so each one has to be
            // unique.
            m_pie.DataSource.AddCategory(lbl, config.m_pie[i]);
            m_pie.DataSource.SetValue(lbl, values[i]);
        }

    }
}
