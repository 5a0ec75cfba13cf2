/*
 * Shows the first chart entry in a single versus-bar widget, or hides the widget when the item has
 * no chart data.
 */
using UnityEngine;

public class BSStatItem_vsBar : BSStatItem 
{
    public const string PREFAB_NAME = "stat_vsbar";

    public BSStatUIChart_vsBar m_vsBar;

    //===============================================================================================
    protected override void initContent()
    {
        BSStatsChartData chart = __data.getChartDataAt(0);
        if (chart == null)
        {
            m_vsBar.gameObject.SetActive(false);
            return;
        }

        m_vsBar.setData(chart);
        m_vsBar.gameObject.SetActive(true);
    }

}
