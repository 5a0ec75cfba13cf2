/*
 * Shows the three search steps for a judging device and polls the controller every frame, so the
 * steps follow the manager's status.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class describing the page that search server
/// </summary>
public class BSJudgeClientView : BSAppScreenPageView {

    public BSLoadingStepStatus m_stepSearchServer;
    public BSLoadingStepStatus m_stepIdentification;
    public BSLoadingStepStatus m_stepWaitStart;
    public BSText m_info;
    public GameObject m_wrongVersionArea;

    protected BSJudgeClientController getCtrl() {
        return __ctrl as BSJudgeClientController;
    }

    public void open() {
        showScreen();
    }

    public void updateStatus(int _status, bool _versionOk) {
        bool wrongVersion = false;
        // Status 0, 1 and 2 each advance one step: earlier steps get 2, the current step gets 1
        // and later ones get 0. Any other value sets all three to 2.
        if (_status == 0) {
            m_stepSearchServer.setStatus(1);
            m_stepIdentification.setStatus(0);
            m_stepWaitStart.setStatus(0);
        } else if (_status == 1) {
            m_stepSearchServer.setStatus(2);
            m_stepIdentification.setStatus(1);
            m_stepWaitStart.setStatus(0);
        } else if (_status == 2) {
            m_stepSearchServer.setStatus(2);
            m_stepIdentification.setStatus(2);
            m_stepWaitStart.setStatus(1);
            // The wrong-version area appears only at status 2 when the version check fails; every
            // other status hides it.
            if (!_versionOk) {
                wrongVersion = true;
            }
        } else {
            m_stepSearchServer.setStatus(2);
            m_stepIdentification.setStatus(2);
            m_stepWaitStart.setStatus(2);
        }
        m_wrongVersionArea.SetActive(wrongVersion);
    }

    void Update() {
        getCtrl().refreshStatus();
    }

    public void onBtnRetry() {
        getCtrl().onBtnRetry();
    }

    public void setInfo(string _version, string _build) {
        // The localizer replaces %v with the version, then %b is replaced with the build number.
        string str = ISLocalization.LocalizeAndReplace("judge_client_bottom_area_info", _version, "%v");
        str = str.Replace("%b", _build);
        m_info.setText(str, false);
    }

    public void onBtnUpdate() {
        getCtrl().onBtnUpdate();
    }
}
