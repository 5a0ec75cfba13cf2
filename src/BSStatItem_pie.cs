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

        // With no pie chart, both labels read "n/a" and the pie is hidden.
        if(!(chart is BSStatsChartData_pie))
        {
            m_average.setText("n/a", false);
            m_averageTitle.setText("n/a", false);
            m_pie.gameObject.SetActive(false);
            return;
        }
        // Only pie data reaches this point.
        BSStatsChartData_pie dataPie = chart as BSStatsChartData_pie;
        m_average.setText(dataPie.getAverageToStr(), false);
        m_averageTitle.setText(dataPie.getAverageTitle(), false);

        m_pie.setData(dataPie);
        m_pie.gameObject.SetActive(true);
    }
}
