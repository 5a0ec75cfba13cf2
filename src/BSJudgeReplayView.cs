/*
 * View for the replay-camera screen. It creates a single replay-recorder widget once and passes it
 * the controller's camera number. It shows one of three status panels and maps connection codes to
 * an LED colour and a label key. While the connecting panel is active, Update polls the controller
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSJudgeReplayView : BSOrganizerAppJudgingActionPageView
{
    ////////////////////	PUBLIC MEMBERS

    public GameObject m_statusInit;
    public GameObject m_statusConnecting;
    public GameObject m_statusConnected;

    public BSImgStatus m_connectingLed;
    public BSText m_connectingLabel;

    ////////////////////	FUNCTIONS

    public override void createScoringWidgets(bool _inverse = false)
    {
        // Guard so repeated calls don't add a second recorder or re-push the camera.
        if (__scoringWidgets.Count > 0) { return; }
        addScoringWidget("scoringwidget_replay_recorder", false);

        // Only the recorder was just added, so each entry cast in refreshCameraIndex is a
        // recorder.
        refreshCameraIndex();
    }

    protected void refreshCameraIndex()
    {
        int _ind = getCtrl().getCameraIndex();
        for (int i = 0; i < __scoringWidgets.Count; i++)
        {
            (__scoringWidgets[i] as BSAdminAppScoringWidget_replayRecorder).setCamera(_ind);
        }
    }

    ////////////////////	PROTECTED GETTERS

    protected BSJudgeReplayController getCtrl()
    { return __ctrl as BSJudgeReplayController; }

    public void changeStatus(int _status)
    {
        // Statuses 0, 1 and 2 each show one panel; other values hide all three.
        m_statusInit.SetActive(_status == 0);
        m_statusConnecting.SetActive(_status == 1);
        m_statusConnected.SetActive(_status == 2);
    }

    public void onBtnConnect()
    {
        getCtrl().onBtnConnect();
    }

    protected void Update()
    {
        if (m_statusConnecting.activeSelf)
        {
            getCtrl().refreshConnectingStatus();
        }
    }

    public void updateConnectingStatus(int _status)
    {
        // Codes outside 1–3 keep the waiting colour and the search label.
        string color = "status_waiting";
        string text = "judge_client_loading_step_search";

        if (_status == 1)
        {
            color = "status_paused";
            text = "judge_client_loading_step_search";
        }
        else if (_status == 2)
        {
            color = "status_ready";
            text = "judge_client_loading_step_start";
        }
        else if (_status == 3)
        {
            color = "status_running";
            text = "judge_client_loading_step_running";
        }

        m_connectingLed.setColor(color);
        m_connectingLabel.setText(text);
    }
}
