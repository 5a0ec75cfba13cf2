/*
 * Fills the one-athlete summary. It shows four win/total progress bars, an average event rank, and
 * an advancing rate given both as text and as a ring chart. It reads the response's heat result
 * and event result, and it needs both.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BSSocialMediaScreen_stats_summary : BSSocialMediaScreen
{
    public BSStatWidget_userProgressBar m_heatWins;
    public BSStatWidget_userProgressBar m_semiWins;
    public BSStatWidget_userProgressBar m_finalWins;
    public BSStatWidget_userProgressBar m_eventWins;

    public BSText m_rankLabel;
    public BSText m_rankValue;

    public BSText m_rateLabel;
    public BSText m_rateValue;
    public BSStatUIChart_progressBarTorus m_rateTorus;

    protected override BSSocialMediaGenerator.Type getType()
    {
        return BSSocialMediaGenerator.Type.stats_summary;
    }

    protected override void initContent(BSDataRequest _request, BSDataRequestResponse _data)
    {
        BSStatsData_heatResult heatResult = _data.getDataHeatResult();
        BSStatsData_eventResult eventResult = _data.getDataEventResult();

        // If either result is missing, the screen logs the problem and leaves every widget as it
        // was.
        if (heatResult == null || eventResult == null)
        {
            Debug.LogError("Error, heat result or event result is null!");
            return;
        }

        m_heatWins.initContent("Heat Wins", heatResult.toInt("sum_rank_1", 0), heatResult.toInt("sum", 0), BSStatUIChartMaterialConfiguration.Style.yellow);
        // The semi-final and final bars read the per-round win and count fields with suffixes m2
        // and m1. A missing field counts as 0.
        m_semiWins.initContent("Semi-Final Wins", heatResult.toInt("round_win_m2", 0), heatResult.toInt("round_count_m2", 0), BSStatUIChartMaterialConfiguration.Style.pink);
        m_finalWins.initContent("Final Wins", heatResult.toInt("round_win_m1", 0), heatResult.toInt("round_count_m1", 0), BSStatUIChartMaterialConfiguration.Style.green);
        m_eventWins.initContent("Event Wins", eventResult.toInt("sum_rank_1", 0), eventResult.toInt("sum", 0), BSStatUIChartMaterialConfiguration.Style.red);

        m_rankLabel.setText("Event Rank Avg.", true);
        // The "0.#" format keeps at most one decimal: 3.0 shows as "3" and 2.4 as "2.4".
        m_rankValue.setText(eventResult.toFloat("rank_avg", 0f).ToString("0.#"));
        m_rateLabel.setText("Advancing Rate", true);
        // The advancing rate is read as a percentage. For example, 62.7 shows as "63%" and fills
        // the ring to 0.627.
        float rate = heatResult.toFloat("advance_rate", 0f);
        m_rateValue.setText(Mathf.RoundToInt(rate).ToString() + "%");
        m_rateTorus.setData(rate / 100f, BSStatUIChartMaterialConfiguration.Style.yellow, BSStatUIChartMaterialConfiguration.Style.blue);
    }
}
