/*
 * Shows whether the judging network client is connected, polling its isActive state every frame
 * once setClient has supplied it. A connection shows status_running and the title; otherwise the
 * light shows status_waiting and the reconnect label appears.
 */
using UnityEngine;
using UnityEngine.UI;

/**
* Displays the connection state to the judging server.
**/
public class BSServerStatus : MonoBehaviour
{
    public BSImgStatus m_connectionStatus;
    public GameObject m_lblReconnect;
    public GameObject m_lblTitle;
    protected float __lastPing;
    protected BSJudgingNetworkClient __client;
    public void setClient(BSJudgingNetworkClient _client)
    {
        this.__client = _client;
    }
    private void Update()
    {
        if (this.__client == null)
        {
            // Nothing is updated until a client is set, so the views keep their scene state.
            return;
        }
        bool connected = this.__client.isActive(); 
        this.updateConnectionStatus(connected);
    }
    protected void updateConnectionStatus (bool _connected)
    {
        string color = _connected ? "status_running" : "status_waiting";
        // Each view is optional; missing ones are skipped.
        if (this.m_connectionStatus != null)
        {
            this.m_connectionStatus.setColor(color);
        }
        if (this.m_lblTitle != null)
        {
            this.m_lblTitle.SetActive(_connected);
        }
        if (this.m_lblReconnect != null)
        {
            this.m_lblReconnect.SetActive(!_connected);
        }
    }
}
