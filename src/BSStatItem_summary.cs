/*
 * Fills fixed pools of percentage-circle and value widgets from the item's chart entries, in data
 * order, and hides every widget left unused. Each pool has its own counter, so the two chart types
 * never take each other's slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSStatItem_summary : BSStatItem 
{
    public const string PREFAB_NAME = "stat_summary";

    public BSStatUIChart_pourcentageCircle[] m_circles;
    public BSStatUIChart_value[] m_values;

    //===============================================================================================
    protected override void initContent()
    {
        List<BSStatsChartData> cs = __data.getChartData();

        int circleIndex = 0;
        int valueIndex = 0;

        // Example: entries [circle, value, circle] with one circle widget and two value widgets.
        // Circle 0 gets the first entry and value 0 gets the second. The third is dropped because
        // the circle pool is full, and value 1 is hidden by the cleanup loops.
        for(int i=0;i<cs.Count;i++)
        {
            // An entry whose widgets are all used is skipped; entries of the other type still
            // fill theirs.
            if(cs[i].getType() == BSStatsChartData.ChartType.pourcentage_circle && circleIndex < m_circles.Length)
            {
                m_circles[circleIndex].setData(cs[i]);
                m_circles[circleIndex].gameObject.SetActive(true);
                circleIndex++;
            }
            else if (cs[i].getType() == BSStatsChartData.ChartType.value && valueIndex < m_values.Length)
            {
                m_values[valueIndex].setData(cs[i]);
                m_values[valueIndex].gameObject.SetActive(true);
                valueIndex++;
            }
        }

        //Clean remaining
        for(int i = circleIndex; i< m_circles.Length; i++)
        {
            m_circles[i].gameObject.SetActive(false);
        }
        for (int i = valueIndex; i < m_values.Length; i++)
        {
            m_values[i].gameObject.SetActive(false);
        }
    }

}
