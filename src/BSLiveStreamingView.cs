/*
 * Live streaming page view. It holds the buttons, labels and render texture, forwards clicks to
 * the controller and runs the controller's per-frame work from its own Update. The status methods
 * set button visibility from the connection and recording flags. The assets label picks among
 * localized messages based on the missing and total counts.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSLiveStreamingView : BSOrganizerAppJudgingActionPageView
{
    public BSGfxScreenCtrl m_gfxScreens;

    /// <summary>
    /// Source of every captured frame; the controller copies it into its frame buffer.
    /// </summary>
    public RenderTexture m_renderTexture;

    public GameObject m_tools;
    public BSText m_timer;
    public BSText m_fps;
    public BSText m_srcStatus;

    public GameObject m_btnSrc;

    public GameObject m_btnStart;
    public GameObject m_btnStop;

    public ISInputText m_eventInput;
    public GameObject m_btnConnect;
    public GameObject m_btnDisconnect;

    public BSText m_assetsStatus;
    public GameObject m_btnDownloadAssets;
    public BSText m_graphicsStatus;

    public BSGfxMgr getGfxMgr()
    {
        return BSLiveStreamingGFXMgr.Instance.m_gfxMgr;
    }

    protected BSLiveStreamingController getCtrl()
    {
        return __ctrl as BSLiveStreamingController;
    }

    public void init()
    {
        m_gfxScreens.setGfxMgr(getGfxMgr());
    }

    public void refreshStatus(bool _connectedToEvent, bool _isRecording)
    {
        // The source, connect and disconnect buttons are hidden while recording. Start appears
        // only with a connection and no recording in progress.
        m_btnSrc.SetActive(!_isRecording);

        m_btnConnect.SetActive(!_connectedToEvent);
        m_btnDisconnect.SetActive(_connectedToEvent && !_isRecording);

        m_btnDownloadAssets.SetActive(_connectedToEvent);
        m_assetsStatus.gameObject.SetActive(_connectedToEvent);

        m_btnStart.SetActive(!_isRecording && _connectedToEvent);
        m_btnStop.SetActive(_isRecording);

        m_timer.gameObject.SetActive(_isRecording);
        m_fps.gameObject.SetActive(_isRecording);

        // Without a connection, the graphics label and the screen list are cleared.
        if(!_connectedToEvent)
        {
            m_graphicsStatus.empty();
            m_gfxScreens.clearList();
        }
    }

    public void showScreensList()
    {
        m_gfxScreens.templateHasChanged();
    }

    public void onBtnStart()
    {
        getCtrl().onBtnStart();
    }

    public void onBtnStop()
    {
        getCtrl().onBtnStop();
    }

    public void onBtnChooseVideoSrc()
    {
        getCtrl().onBtnChooseVideoSrc();
    }

    /// <summary>
    /// Replaces the base Update. Each frame is handed to the controller, which in turn refreshes
    /// this view.
    /// </summary>
    protected override void Update()
    {
        getCtrl().onRenderFrame();
    }

    public void refreshTimer(float _liveDuration, int _nbFrames)
    {
        m_timer.setText(ISString.FormatTime(_liveDuration, false), false);

        // Guards the division: at zero duration the fps label shows n/a.
        if(_liveDuration > 0)
        {
            float _fps = _nbFrames / _liveDuration;			
			m_fps.setText(_fps.ToString("0.0")+" fps", false);
        }
        else m_fps.setText("n/a", true);
    }

    public void setVideoSrcLbl(string _txt, bool _translate = true)
    {
        m_srcStatus.setText(_txt, _translate);
    }

    public void onBtnConnect()
    {
        getCtrl().onBtnConnect(m_eventInput.getValue());
    }

    public void onBtnDisconnect()
    {
        getCtrl().onBtnDisconnect();
    }

    public void onBtnDownloadAssets()
    {
        getCtrl().onBtnDownloadAssets();
    }

    public void refreshEventId(string _id)
    {
        m_eventInput.setValue(_id);
    }

    public void refreshEventConnectionStatus(bool _connected)
    {
        m_btnConnect.SetActive(!_connected);
        m_btnDisconnect.SetActive(_connected);
    }

    public void setAssetsStatus(bool _isDownloading, int _nbAssetsMissing, int _nbAssetsTotal)
    {
        // While downloading, the prep message shows until the total is known, then the status
        // message with the total filled in and %m replaced by the missing count. The download
        // button stays hidden meanwhile.
        if(_isDownloading)
        {
            string _txt = ISLocalization.LocalizeAndReplace(_nbAssetsTotal > 0 ? "judge_gfx_assets_download_status" : "judge_gfx_assets_download_prep", _nbAssetsTotal);
            _txt = _txt.Replace("%m", _nbAssetsMissing.ToString());
            m_assetsStatus.setText(_txt, false);

            m_btnDownloadAssets.SetActive(false);
        }
        else
        {
            //if no event id was specified (offline demo), we consider 0 assets needed
            if(_nbAssetsMissing < 0) _nbAssetsMissing = 0;
            if(_nbAssetsTotal < 0) _nbAssetsTotal = 0;

            string _locCode = "";
            // Picks singular or plural. Missing 0 of 5 gives the multi good message, missing 1 the
            // single missing message, and missing 3 the multi missing message.
            if(_nbAssetsMissing == 0) _locCode = _nbAssetsTotal > 1 ? "judge_gfx_assets_good_multi" : "judge_gfx_assets_good";
            else _locCode = _nbAssetsMissing > 1 ? "judge_gfx_assets_missing_multi" : "judge_gfx_assets_missing";

            string _txt = ISLocalization.LocalizeAndReplace(_locCode, _nbAssetsTotal);
            _txt = _txt.Replace("%m", _nbAssetsMissing.ToString());
            m_assetsStatus.setText(_txt, false);

            // The download button shows whenever any asset exists, even when none is missing.
            m_btnDownloadAssets.SetActive(_nbAssetsTotal > 0);
        }
    }

    public void setGraphicsStatus(string _txt, bool _localize = false)
    {
        m_graphicsStatus.setText(_txt, _localize);
    }
}
