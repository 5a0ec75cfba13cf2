/*
 * Shows win-rate widgets for the users in the response, in the same way as the heat-win screen. It
 * also shows a head-to-head record between the first two stats entries, taken from the first
 * user's heat result.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BSSocialMediaScreen_stats_multi_rivalry : BSSocialMediaScreen
{
    public BSStatWidget_userWinRate[] m_riders;
    public BSStatWidget_userRivalry m_rivalry;

    protected override BSSocialMediaGenerator.Type getType()
    {
        return BSSocialMediaGenerator.Type.stats_multi_rivalry;
    }

    protected override void initContent(BSDataRequest _request, BSDataRequestResponse _data)
    {
        List<BSStatsData> datas = _data.getStatsData();

        int index = 0;
        for (int i = 0; i<datas.Count; i++)
        {
            if (index >= m_riders.Length)
            {
                break;
            }

            BSStatsData data = datas[i];
            if (data != null)
            {
                string id = data.getUserId();
                BSUser user = _data.findUserInfo(id);

                m_riders[index].gameObject.SetActive(true);
                m_riders[index].initContent(id, user, data.toInt("sum", 0), data.toInt("sum_rank_1", 0));
                index++;
            }
        }

        for (int i = index; i < m_riders.Length; i++)
        {
            m_riders[i].gameObject.SetActive(false);
        }

        // The rivalry uses the raw positions 0 and 1, not the packed widget order, so a null in
        // either position means no rivalry is shown.
        if (datas.Count < 2 || datas[0] == null || datas[1] == null)
        {
            return;
        }

        BSStatsData_heatResult heatResult = datas[0].getContentHeatResult();
        if(heatResult != null)
        {
            string userIdLeft = datas[0].getUserId();
            string userIdRight = datas[1].getUserId();

            // The first user's record is looked up against the second user's id. When there is no
            // such record, the rivalry widget keeps its previous content.
            BSStatsDataHeatRival info = heatResult.getRivalry(userIdRight);

            if(info != null)
            {
                m_rivalry.initContent(userIdLeft, userIdRight, info.getWins(), info.getLosses(), BSStatUIChartMaterialConfiguration.Style.red, BSStatUIChartMaterialConfiguration.Style.red);
            }
        }
    }
}
