/*
 * Drives a replay recording panel through three states. STATUS_INIT lasts until riders are set;
 * the panel then alternates between waiting for start and waiting for stop, with the start and
 * stop groups shown to match. onBtnStart asks the replay operator widget to start recording; each
 * save, discard or misc button stops it with an index and returns to waiting for start. init must
 * run first, since the buttons call the stored controller.
 */
using UnityEngine;
using UnityEngine.UI;

/**
* Controls replay recording and saving per rider.
**/
public class BSReplayController : MonoBehaviour
{
    protected const int STATUS_INIT = 0;
    protected const int STATUS_WAIT_FOR_START = 1;
    protected const int STATUS_WAIT_FOR_STOP = 2;
    public BSText m_title;
    public GameObject m_start;
    public GameObject m_stop;
    public BSTextButton[] m_riderBtns;
    protected int __status;
    protected BSAdminAppScoringWidget_replayOperator __ctrl;
    public void init(BSAdminAppScoringWidget_replayOperator _ctrl)
    {
        this.__ctrl = _ctrl;
        // The title stays empty until setCamera is called.
        this.m_title.empty();
        this.setStatus(STATUS_INIT);
    }
    public void setCamera(int _camera)
    {
        this.m_title.setTextAndReplace("judge_replay_ctrl_title_camera", _camera);
    }
    protected void setStatus(int _status)
    {
        this.__status = _status;
        // In STATUS_INIT both the start and stop groups are hidden.
        this.m_start.SetActive(_status == STATUS_WAIT_FOR_START);
        this.m_stop.SetActive(_status == STATUS_WAIT_FOR_STOP);
    }
    public void setRiders(int _nbRiders, string[] _colors)
    {
        for (int i = 0; i < _nbRiders; ++i)
        {
            // Riders beyond the number of buttons get no button.
            if (i < this.m_riderBtns.Length && this.m_riderBtns[i] != null)
            {
                string color = "jersey_white";
                string label = "";
                // With a color, the label names the localized color; without one, the button stays
                // white and the label uses the 1-based number, e.g. the third rider shows 3.
                if (i < _colors.Length)
                {
                    color = _colors[i];
                    label = ISLocalization.LocalizeAndReplace("judge_replay_ctrl_btn_save_color", ISLocalization.Localize("common_color_" + color, ""));
                }
                else
                {
                    label = ISLocalization.LocalizeAndReplace("judge_replay_ctrl_btn_save_color", i + 1);
                }
                this.m_riderBtns[i].changeBackgroundColor(color);
                this.m_riderBtns[i].setTextColor(BSHeatStatus.GetTextColorForHeatRiderColor(color, "txt_title", "white"));
                this.m_riderBtns[i].setText(label, false);
                this.m_riderBtns[i].gameObject.SetActive(true);
            }
        }
        // Hides the unused buttons, e.g. 4 riders with 10 buttons hide indices 4 to 9.
        for (int i = _nbRiders; i < this.m_riderBtns.Length; ++i)
        {
            if (this.m_riderBtns[i] != null)
            {
                this.m_riderBtns[i].gameObject.SetActive(false);
            }
        }
        // Only the initial state advances, so later calls do not interrupt a recording in
        // progress.
        if (this.__status == STATUS_INIT)
        {
            this.setStatus(STATUS_WAIT_FOR_START);
        }
    }
    public void onBtnStart()
    {
        this.__ctrl.startRecording();
        this.setStatus(STATUS_WAIT_FOR_STOP);
    }
    protected void stopRecording(int _riderIndex)
    {
        this.__ctrl.stopRecording(_riderIndex);
        this.setStatus(STATUS_WAIT_FOR_START);
    }
    public void onBtnDiscard()
    {
        // Discard passes -1 and misc passes -2, while the rider buttons pass 0-based indices 0 to
        // 9.
        this.stopRecording(-1);
    }
    public void onBtnSaveMisc()
    {
        this.stopRecording(-2);
    }
    public void onBtnSaveRider1()
    {
        this.stopRecording(0);
    }
    public void onBtnSaveRider2()
    {
        this.stopRecording(1);
    }
    public void onBtnSaveRider3()
    {
        this.stopRecording(2);
    }
    public void onBtnSaveRider4()
    {
        this.stopRecording(3);
    }
    public void onBtnSaveRider5()
    {
        this.stopRecording(4);
    }
    public void onBtnSaveRider6()
    {
        this.stopRecording(5);
    }
    public void onBtnSaveRider7()
    {
        this.stopRecording(6);
    }
    public void onBtnSaveRider8()
    {
        this.stopRecording(7);
    }
    public void onBtnSaveRider9()
    {
        this.stopRecording(8);
    }
    public void onBtnSaveRider10()
    {
        this.stopRecording(9);
    }
}
