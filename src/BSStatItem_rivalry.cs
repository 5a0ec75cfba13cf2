/*
 * Builds a vertical list with one rival-bar widget per rivalry entry in the item's chart data.
 * Entries of other chart types are skipped, and rows appear in the order of the data list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSStatItem_rivalry : BSStatItem 
{
    public const string PREFAB_NAME = "stat_rivalry";
    public ISUIVerticalLayout m_list;

    //===============================================================================================
    protected override void initContent()
    {
        List<BSStatsChartData> cs = __data.getChartData();

        // The layout is emptied first, so loading the data again replaces the rows instead of
        // adding to them.
        m_list.emptyLayout(true);

        for(int i=0;i< cs.Count;i++)
        {
            if(cs[i].getType() == BSStatsChartData.ChartType.rivalry)
            {
                addRivalry(cs[i]);
            }
        }
    }

    //===============================================================================================
    protected void addRivalry(BSStatsChartData _data)
    {
        //Add line to layout
        GameObject o = ISUIController.Instance.createGameObject("widget_stat_rival_bar", ISUIController.PrefabType.Widget, m_list.gameObject, -1, true, false);

        if (o != null)
        {
            BSStatUIChart_rivalBar rival = o.GetComponent<BSStatUIChart_rivalBar>();
            // Only a created object that carries the rival-bar component gets the data and click
            // callback and is added to the list.
            if (rival != null)
            {
                rival.setData(_data);
                rival.setCallback(onRivalClicked);
                m_list.addItem(o, true, ISUIListItem.Type.item);
            }
        }
    }
}
