/*
 * Draws a shot chart on a sport court from the first chart entry, which must be shot-chart data
 * for anything to show. __selectedChart picks the chart mode, and the mode's name decides the
 * court variant, whether in-game or target locations are queried, and whether shots are drawn as
 * points, areas or a heat map. onBtnChangeChart opens a drop-down of modes, and confirming a
 * different mode stores it and redraws through updateContent. When the sport has no matching
 * court, the court manager is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSStatItem_shotChart : BSStatItem 
{
    public const string PREFAB_NAME = "stat_shotchart";
    public BSText m_lblChart;
    public BSCourtLocatorMgr m_courtMgr;

    /// <summary>
    /// Starts at the enum's default value until the user picks a mode.
    /// </summary>
    protected BSPlayConfiguration.ShotChart __selectedChart;
    /// <summary>
    /// Read as "participant:filter", for example "3:17"; getAllShots splits it on ':'.
    /// </summary>
    protected string __selectedPlayer = "";

    //===============================================================================================
    protected override void initContent()
    {
        updateContent();
    }

    //===============================================================================================
    protected void updateContent()
    {
        //Chart label
        if (m_lblChart != null)
        {
            // The label key is built the same way as the drop-down labels in onBtnChangeChart.
            m_lblChart.setText("common_shortchart_" + __selectedChart.ToString(), true);
        }

        //Court
        refreshCourt();
    }

    //===============================================================================================
    protected void refreshCourt()
    {
        BSSports.CourtLocation type = getCourtType();
        // Sports without a court mapping leave the type empty, and the whole court is hidden.
        if(type != BSSports.CourtLocation.empty)
        {
            m_courtMgr.gameObject.SetActive(true);
            m_courtMgr.selectCourt(type);

            //Query all shot corresponding to our filter
            List<string> locations = getAllShots();
            //Set them as location on the court
            if(__selectedChart.ToString().Contains("area"))
            {
                m_courtMgr.displayShotAreas(locations);
            }
            else if (__selectedChart.ToString().Contains("heat")){

                m_courtMgr.displayShotAreas(locations, true);
            }
            else
            {
                m_courtMgr.displayShotLocations(locations);
            }
        }
        else
        {
            m_courtMgr.gameObject.SetActive(false);
        }
    }

    //===============================================================================================
    protected List<string> getAllShots()
    {
        //Identify player
        int participant = -1;
        string filter = "";
        // "3:17" gives participant 3 and filter "17". An empty string still splits into one empty
        // element, so infos[0] is always parsed and the filter stays empty.
        string[] infos = __selectedPlayer.Split(':');
        if (infos.Length >= 1)
        {
            participant = ISString.ParseInt(infos[0]);//Sport Division Id
        }
        if (infos.Length >= 2)
        {
            filter = infos[1];//Team(for division) or player(for team) id
        }

        int location = 1;//By default, chart is shot location, so use ingame location
        // Any mode whose name contains "target_" switches the query to location 2, and
        // getCourtType switches the same modes to a goal view.
        if(__selectedChart.ToString().Contains("target_"))
        {
            location = 2;//Chart is target location: use outgame location
        }

        return getShots(participant, location, filter);
    }

    //===============================================================================================
    protected BSSports.CourtLocation getCourtType()
    {
        BSSports.CourtLocation type = BSSports.CourtLocation.empty;

        // Soccer and handball have separate goal courts for target modes. Basketball and rugby use
        // the same court whatever the mode.
        BSApp.Sport sport = getHeatSport();
        if (BSSports.IsSportBasketball(sport))
        {
            type = BSSports.CourtLocation.basketball;
        }
        else if (BSSports.IsSportSoccer(sport))
        {
            type = BSSports.CourtLocation.soccer;
            if (__selectedChart.ToString().Contains("target_"))
            {
                type = BSSports.CourtLocation.soccer_goal_w_out;
            }
        }
        else if (BSSports.IsSportHandball(sport))
        {
            type = BSSports.CourtLocation.handball_half;
            if (__selectedChart.ToString().Contains("target_"))
            {
                type = BSSports.CourtLocation.handball_goal;
            }
        }
        else if (BSSports.IsSportRugby(sport))
        {
            type = BSSports.CourtLocation.rugby_full;
        }

        return type;
    }

    //===============================================================================================
    public void onBtnChangeChart()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add(BSPlayConfiguration.ShotChart.location.ToString(), "common_shortchart_" + BSPlayConfiguration.ShotChart.location.ToString());
        dic.Add(BSPlayConfiguration.ShotChart.area.ToString(), "common_shortchart_" + BSPlayConfiguration.ShotChart.area.ToString());
        dic.Add(BSPlayConfiguration.ShotChart.heat.ToString(), "common_shortchart_" + BSPlayConfiguration.ShotChart.heat.ToString());
        // The three target modes are offered only when the sport has target locations. The keys
        // are enum names so that StringToShotChart can map the choice back.
        if (BSSports.SportHasTargetLocation(getHeatSport()))
        {
            dic.Add(BSPlayConfiguration.ShotChart.target_location.ToString(), "common_shortchart_" + BSPlayConfiguration.ShotChart.target_location.ToString());
            dic.Add(BSPlayConfiguration.ShotChart.target_area.ToString(), "common_shortchart_" + BSPlayConfiguration.ShotChart.target_area.ToString());
            dic.Add(BSPlayConfiguration.ShotChart.target_heat.ToString(), "common_shortchart_" + BSPlayConfiguration.ShotChart.target_heat.ToString());
        }
        BSAppUI.GetInstance().popupInputDropDown("stact_event_stats_shotchart_popup_chart_title", "stact_event_stats_shotchart_popup_chart_field", 
            dic, __selectedChart.ToString(), 
            delegate(bool _ok, string _newChart) 
            {
                if(_ok)
                {
                    BSPlayConfiguration.ShotChart newChart = BSApp.StringToShotChart(_newChart);
                    // Picking the mode already shown does nothing, so no redraw happens.
                    if(newChart != __selectedChart)
                    {
                        __selectedChart = newChart;
                        updateContent();
                    }
                }
            }, false, true);
    }

    //===============================================================================================
    protected BSApp.Sport getHeatSport()
    {
        BSStatsChartData_shortchart data = __data.getChartDataAt(0) as BSStatsChartData_shortchart;
        if(data != null)
        {
            return data.getSport();
        }
        // Without shot-chart data the sport falls back to surf.
        return BSApp.Sport.surf;
    }

    //===============================================================================================
    protected List<string> getShots(int _participantIndex = 0, int _location = 1, string _filterId = "")
    {
        BSStatsChartData_shortchart data = __data.getChartDataAt(0) as BSStatsChartData_shortchart;
        if (data != null)
        {
            return data.getShots(_participantIndex, _location, _filterId);
        }
        return new List<string>();
    }
}
