/*
 * Draws one rival's row in a stats chart: an abbreviated name, the total, wins and losses, and a
 * color swatch for the balance. A click on the row reports that rival's user id through a callback
 * set with setCallback.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSStatUIChart_rivalBar : BSStatUIChart
{
    public const string VIEW_TYPE = "rival_bar";
    public const string PREFAB_NAME = "widget_stat_rival_bar";

    public BSImg m_color;
    public BSText m_name;
    public BSText m_total;
    public BSText m_wins;
    public BSText m_losses;

    protected System.Action<string> __callback;
    protected string __userId;

    public override string getType()
    {
        return VIEW_TYPE;
    }

    protected override void initContent()
    {
        // __data must hold a rival chart record. The user id is kept here so that onBtnClick can
        // report it later.
        BSStatsDataHeatRival data = (__data as BSStatsChartData_rival).getRival();
        __userId = data.getUserId();

        int wins = data.getWins();
        int losses = data.getLosses();

        m_name.setText(ISString.AbbreviateName(BSApp.GetObjectName("user:" + data.getUserId())));
        m_total.setText(data.getTotal().ToString());
        m_wins.setText(wins.ToString() + " W");
        m_losses.setText(losses.ToString() + " L");

        if (m_color != null)
        {
            // Green means more wins than losses, orange an even record, and red fewer wins than
            // losses. The swatch is only set if one is assigned.
            string colorName = "jersey_green";
            if (wins == losses)
            {
                colorName = "jersey_orange";
            }
            else if (wins < losses)
            {
                colorName = "jersey_red";
            }

            m_color.setColor(colorName);
        }

        // The listener is removed before it is added, so that running initContent again on the
        // same object keeps a single listener.
        BSButton btn = GetComponent<BSButton>();
        if (btn != null)
        {
            btn.onClick.RemoveListener(onBtnClick);
            btn.onClick.AddListener(onBtnClick);
        }
    }

    public void setCallback(System.Action<string> _callback)
    {
        __callback = _callback;
    }

    /// <summary>
    /// Clicks before a callback has been set do nothing.
    /// </summary>
    public void onBtnClick()
    {
        if(__callback != null)
        {
            __callback(__userId);
        }
    }
        
}
