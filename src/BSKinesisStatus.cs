/*
 * Shows the size of the pending ISAWSKinesisQueueMgr upload queue, or OFF when offline, and colors
 * the background by whether the queue is draining. refreshStatus runs on Start, then reschedules
 * itself every half second with Invoke. A popup is raised once when the queue reaches
 * NB_EVENTS_FOR_ALERT and is re-armed only after the queue empties.
 */
using UnityEngine;
using UnityEngine.UI;

/**
* Displays the state of the pending event upload queue.
**/
public class BSKinesisStatus : MonoBehaviour
{
    protected const int NB_EVENTS_FOR_ALERT = 20;
    public static bool SHOW_ALERT = true;
    public Image m_background;
    public BSText m_count;
    protected int __previousCount;
    protected bool __alertDisplayed;
    public void Start()
    {
        this.refreshStatus();
    }
    protected void refreshStatus()
    {
        if (ISAWSKinesisQueueMgr.BE_OFFLINE)
        {
            m_count.setText("OFF", false);
            m_background.color = ISStylesheet.GetColor("jersey_orange");
        }
        else
        {
            int count = ISAWSKinesisQueueMgr.GetQueueSize("");
            m_count.setText(count.ToString(), false);
            string bgColor = "status_running";
            // Waiting color when the queue is non-empty and not smaller than at the last check,
            // e.g. 5 after 5; 4 after 5 keeps the running color.
            if (count > 0 && count >= this.__previousCount)
            {
                bgColor = "status_waiting";
            }
            m_background.color = ISStylesheet.GetColor(bgColor);
            // An empty queue re-arms the alert, e.g. 25 pops it up once, a later 30 does not, and
            // a new popup needs the count to reach 0 first.
            if (count == 0)
            {
                this.__alertDisplayed = false;
            }
            else if (BSKinesisStatus.SHOW_ALERT && count >= BSKinesisStatus.NB_EVENTS_FOR_ALERT && !this.__alertDisplayed)
            {
                BSAdminAppUI.GetInstance().popupInformation("headjudge_scoring_error_saving_title", "headjudge_scoring_error_saving_content");
                this.__alertDisplayed = true;
            }
            this.__previousCount = count;
        }
        // Rescheduled in both branches, so polling continues while offline.
        this.Invoke("refreshStatus", 0.5f);
    }
}
