/*
 * Bar view of radar-type data: one bar group per label, each showing that label's value from every
 * series. Groups beyond the label count or the array size stay hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSStatUIChart_bar : BSStatUIChart 
{
    public const string VIEW_TYPE = "bar";

    public BSStatWidget_barGroup[] m_groups;

    //===============================================================================================
    public override string getType()
    {
        return VIEW_TYPE;
    }

    //===============================================================================================
    protected void hideAll()
    {
        for (int i = 0; i < m_groups.Length; i++)
        {
            m_groups[i].gameObject.SetActive(false);
        }
    }

    //===============================================================================================
    protected override void initContent()
    {
        // Hiding everything first means groups used by a longer earlier label list do not stay
        // visible.
        hideAll();

        BSStatsChartData_radar radar = __data as BSStatsChartData_radar;

        List<string> lbls = radar.getLabels();
        List<List<float>> values = radar.getValues(true);
        List<BSStatUIChartMaterialConfiguration.Style> styles = radar.getStyles();

        for (int i = 0; i < lbls.Count; i++)
        {
            if (i < m_groups.Length && m_groups[i] != null)
            {
                // Turns series-major data into per-label data. Labels [A,B] with series
                // [[1,2],[3,4]] give group A the values [1,3] and group B [2,4].
                List<float> vs = new List<float>();
                for(int j=0; j < values.Count; j++)
                {
                    vs.Add(values[j][i]);
                }


                m_groups[i].setContent(lbls[i], vs , styles, true);
                m_groups[i].gameObject.SetActive(true);
            }
        }
    }


}
