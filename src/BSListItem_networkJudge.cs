/*
 * Network list item for a judge or PBP that adds a status light to the inherited name and type
 * display. updateStatus can be called again to refresh all three.
 */
using UnityEngine;
using UnityEngine.UI;

/**
* A list item displaying a judge or a PBP.
**/
public class BSListItem_networkJudge : BSListItem_networkClient
{
    public new const string PREFAB_NAME = "list_item_network_judge";
    public BSImgStatus m_status;
    //overrided
    public override void setItem<T>(T _object)
    {
        this.__item = _object as BSJudgingNetworkConnection;
        this.updateStatus();
    }
    public void updateStatus()
    {
        string statusCol = "status_timer_over";
        if (this.__item != null && this.__item.isActive())
        {
            // A null or inactive client shows status_timer_over. An active one shows
            // status_running when its version equals BSAppConfig.APP_VERSION and status_paused
            // otherwise.
            statusCol = (this.__item.getVersion() == BSAppConfig.APP_VERSION) ? "status_running" : "status_paused";
        }
        this.m_status.setColor(statusCol);
        this.setType();
        this.setName();
    }
}
