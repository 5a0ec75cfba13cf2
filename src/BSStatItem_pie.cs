using UnityEngine;

/// <summary>
/// Panel with one pie plus an average value and its title, all taken from the first chart entry.
/// </summary>
public class BSStatItem_pie : BSStatItem 
{
    public const string PREFAB_NAME = "stat_pie";

    public BSText m_average;
    public BSText m_averageTitle;
    public BSStatUIChart_pie m_pie;

    //===============================================================================================
    protected override void initContent()
    {
        BSStatsChartData chart = __data.getChartDataAt(0);

        // With no chart, both labels read "n/a" and the pie is hidden.
        if(chart == null)
        {
            m_average.setText("n/a", false);
            m_averageTitle.setText("n/a", false);
            m_pie.gameObject.SetActive(false);
            return;
        }
        // A non-null entry is taken to be pie data; any other chart type leaves dataPie null.
        BSStatsChartData_pie dataPie = chart as BSStatsChartData_pie;
        m_average.setText(dataPie.getAverageToStr(), false);
        m_averageTitle.setText(dataPie.getAverageTitle(), false);

        m_pie.setData(dataPie);
        m_pie.gameObject.SetActive(true);
    }
}
