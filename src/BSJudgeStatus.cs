/*
 * Status badge for one judging network connection. updateStatus sets the background to running
 * when the connection is both active and valid, and to waiting otherwise. It then shows only the
 * icon matching the connection type number, so types outside 1 to 9 show no icon. The id label
 * appears only for type 1 and shows the 0-based judge index plus one, so index 0 reads 1. setItem
 * must run before updateStatus, which reads the stored connection.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSJudgeStatus : MonoBehaviour
{
    public const string PREFAB_NAME = "widget_judge_status";

    public Image m_background;
    public BSText m_id;

    public Image m_pbp;
    public Image m_typeJudge;
    public Image m_typeGfx;
    public Image m_typeCommentator;
    public Image m_typeBeachCommentator;
    public Image m_typeVideoRecorder;
    public Image m_typeVideoCtrl;
    public GameObject m_priority;
    public GameObject m_priorityLED;

    protected BSJudgingNetworkConnection __item;
    
    public void setItem(BSJudgingNetworkConnection _item)
    {
        __item = _item;

        updateStatus();
    }

    public void updateStatus()
    {
        string bgStatus = __item.isActive() && __item.isValid() ? "status_running" : "status_waiting";
        m_background.color = ISStylesheet.GetColor(bgStatus);

        int type = __item.getType();
        m_pbp.gameObject.SetActive(type == 2);
        m_typeJudge.gameObject.SetActive(type == 1);
        m_id.gameObject.SetActive(type == 1);

        m_priority.gameObject.SetActive(type == 3);
        m_priorityLED.gameObject.SetActive(type == 9);
        
        m_typeGfx.gameObject.SetActive(type == 4);
        m_typeCommentator.gameObject.SetActive(type == 5);
        m_typeBeachCommentator.gameObject.SetActive(type == 6);
        
        m_typeVideoRecorder.gameObject.SetActive(type == 7);
        m_typeVideoCtrl.gameObject.SetActive(type == 8);

        if (__item.isJudge())
        {
            string judgeNumber = (__item.getJudgeIndex() + 1).ToString();
            m_id.setText(judgeNumber);
        }
    }
}
