/*
 * Lists the top users by heat wins. It fills the win-rate widgets in the order the stats entries
 * arrive and hides the widgets it does not need.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BSSocialMediaScreen_stats_multi_heatWin : BSSocialMediaScreen
{
    public BSStatWidget_userWinRate[] m_riders;

    protected override BSSocialMediaGenerator.Type getType()
    {
        return BSSocialMediaGenerator.Type.stats_multi_heatwin;
    }

    protected override void initContent(BSDataRequest _request, BSDataRequestResponse _data)
    {
        // Null entries are skipped without using up a widget, so the filled widgets stay together
        // at the front. Entries beyond the number of widgets are dropped.
        List<BSStatsData> datas = _data.getStatsData();
        int index = 0;
        for (int i = 0; i < datas.Count; i++)
        {
            if(index >= m_riders.Length)
            {
                break;
            }

            BSStatsData data = datas[i];
            if (data != null)
            {
                string id = data.getUserId();
                BSUser user = _data.findUserInfo(id);

                m_riders[index].gameObject.SetActive(true);
                // "sum" is passed as the total and "sum_rank_1" as the wins, with 0 when a field
                // is missing.
                m_riders[index].initContent(id, user, data.toInt("sum", 0), data.toInt("sum_rank_1", 0));
                index++;
            }
        }

        for (int i = index; i < m_riders.Length; i++)
        {
            m_riders[i].gameObject.SetActive(false);
        }
    }
}
