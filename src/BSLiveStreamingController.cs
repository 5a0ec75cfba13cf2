/*
 * Drives the live streaming page. It restores the cached video source and event id, connects the
 * graphics manager to an event and pushes rendered frames to an outgoing stream. Starting asks the
 * server to create a live video, whose stream key builds the destination of a new FFmpeg session.
 * The view's Update calls onRenderFrame each frame; while recording, that frame's render texture
 * is copied into a reused texture and queued on the session. Stopping is deferred: onBtnStop only
 * raises a flag that a later frame acts on.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BSLiveStreamingController : BSOrganizerAppJudgingActionPageController
{
    /// <summary>
    /// __askToStop is set by the stop button and consumed in onRenderFrame, so the session is
    /// closed on the render path, not in the button handler.
    /// </summary>
    protected bool __isRecording, __askToStop;
    protected float __recordingStart;
    protected int __nbframes;
    protected Texture2D __frameBuffer;

    protected Rect __camRect;
    protected BSFFMpegSession __recordingSession;

    public BSLiveStreamingController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) { }

    protected BSLiveStreamingView getView()
    {
        return __view as BSLiveStreamingView;
    }

    protected BSLiveStreamingAppUI getUICtrl()
    {
        return __uiCtrl as BSLiveStreamingAppUI;
    }

    protected BSLiveStreamingApp getApp()
    {
        return __app as BSLiveStreamingApp;
    }

    public override string getScreenCode()
    {
        return BSLiveStreamingAppUI.SCREEN_NAME_PAGE_LIVE_STREAMING;
    }

    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        initHeaders("");

        getView().open();
        getView().init();

        // A value of -1 leaves the frame rate at the platform default instead of a fixed cap.
        Application.targetFrameRate = -1;
        __isRecording = false;

        //----------------------------------------//
        // EVENT SELECTED
        //----------------------------------------//
        string _videoSrcPath = getApp().cache_getVideoFile();
        // Applies the cached path to the player and writes it back to the cache. An empty path
        // shows the empty-source label.
        setVideoSrc(_videoSrcPath);

        string _eventId = getApp().cache_getEventId();
        setEventId(_eventId);

        __app.onScreenOpened(getScreenCode());
    }

    protected void setVideoSrc(string _path)
    {
        BSLiveStreamingGFXMgr.Instance.setVideoFile(_path);

        if (ISString.IsEmpty(_path)) getView().setVideoSrcLbl("live_streaming_section_src_status_empty");
        else
        {
            // Only the extracted file name is shown, untranslated. The full path still goes to the
            // player and the cache.
            string _file = ISUtils.ExtractFilename(_path);
            getView().setVideoSrcLbl(_file, false);
        }

        //cache
        getApp().cache_setVideoFile(_path);
    }

    public void onBtnStart()
    {
        string _eventId = getApp().cache_getEventId();
        int _ordinal = 0;
        string _title = "new live";

        // Creation is asynchronous. Streaming starts only in the callback, when the error code is
        // 0 and a live video came back; otherwise a log line is the only effect.
        getApp().liveVideo_create(_eventId,
            delegate (int _error, BSEventLiveVideo _liveVideo) 
            {                
                if(_error == 0 && _liveVideo != null)
                {
                    Debug.LogError("Live video is created!");
                    startStreamingRaw(_liveVideo.getStreamKey());
                }
                else
                {
                    Debug.LogError("Error while creating the live for event id="+_eventId+", error="+_error);
                }
            }, 
        _ordinal, _title);
    }

    protected void startStreamingRaw(string _streamKey)
    {
        int _width = 1280;
        int _height = 720;
        bool _transparency = true;

        // Frames go through a temporary JPEG under the persistent data folder, and its directory
        // is created before the session starts.
        var _dir = "RecordingCash";
        string _dirPath = Path.Combine(Application.persistentDataPath, _dir);
        string _cacheFile = Path.Combine(_dirPath, "tmpcapture.jpg");
        Debug.LogError(_cacheFile);
        string _destination = "rtmp://live.mux.com/app/" + _streamKey;
        ISUtils.EnsureFilePathExists(_cacheFile);

        // The 1280x720 buffer and its capture rectangle are created on the first start only and
        // reused afterwards. ReadPixels copies this rectangle from the view's render texture.
        if (__frameBuffer == null)
        {
            TextureFormat _tf = TextureFormat.RGB24;
            bool _mipmap = false;
            bool _linear = true;

            __frameBuffer = new Texture2D(_width, _height, _tf, _mipmap, _linear);
            __camRect = new Rect(0, 0, _width, _height);
        }

        // Flags and counters are reset before the session is created, so the timer and fps start
        // from zero for each stream.
        __askToStop = false;
        __isRecording = true;
        __nbframes = 0;
        __recordingStart = Time.time;

        // A session left from an earlier start is closed and disposed before it is replaced.
        if (__recordingSession != null)
        {
            __recordingSession.close();
            __recordingSession.Dispose();
        }

        // Targets 30 fps. The last argument is _transparency == false, which is false here because
        // _transparency is true.
        __recordingSession = BSFFMpegSession.CreateStreaming(_destination, _width, _height, 30f, _cacheFile, _transparency == false);
    }

    public void onBtnStop()
    {
        __askToStop = true;
    }

    /// <summary>
    /// Both flags are cleared before closing, so canUpdateFrame stays false from here on.
    /// </summary>
    protected void stopForReal()
    {
        __askToStop = false;
        __isRecording = false;

        __recordingSession.close();
        __recordingSession.Dispose();
        __recordingSession = null;
    }

    public void onRenderFrame()
    {
        bool _connectedToEvent = BSLiveStreamingGFXMgr.Instance.isConnectedToEvent();

        // Both refresh calls set the disconnect button. refreshStatus runs last, so the button
        // stays hidden while recording.
        getView().refreshEventConnectionStatus(_connectedToEvent);
        getView().refreshStatus(_connectedToEvent, __isRecording);

        // Status updates, frame capture and the deferred stop all run only on frames where an
        // event is connected.
        if(_connectedToEvent)
        {
            //DOWNLOAD ASSETS STATUS
            bool _downloading = BSLiveStreamingGFXMgr.Instance.m_gfxMgr.isDownloadingAssets();
            int _nbAssetsMissing = BSLiveStreamingGFXMgr.Instance.m_gfxMgr.getNbAssetsMissing();
            int _nbAssets = BSLiveStreamingGFXMgr.Instance.m_gfxMgr.getNbAssetsToDownload();
            getView().setAssetsStatus(_downloading, _nbAssetsMissing, _nbAssets);

            //GRAPHICS STATUS
            string _heatName = BSLiveStreamingGFXMgr.Instance.m_gfxMgr.getActiveHeatName();
            getView().setGraphicsStatus(_heatName);

            // Capture is skipped when not recording, when a stop is pending or when there is no
            // session. A pending stop is then handled by the else branch.
            if(canUpdateFrame())
            {
                // ReadPixels reads from the active render texture, so the view's texture is made
                // active for the copy and the previous one is restored afterwards.
                RenderTexture _rt = RenderTexture.active;
                RenderTexture.active = getView().m_renderTexture;
                __frameBuffer.ReadPixels(__camRect, 0, 0);
                __frameBuffer.Apply();
                RenderTexture.active = _rt;

                if(__recordingSession != null)
                {
                    __recordingSession.queueFrame(__frameBuffer);
                }
                __nbframes++;

                // Elapsed seconds since start. For example, 300 frames after 10 s shows 30.0 fps.
                float _lapse = Time.time - __recordingStart;
                getView().refreshTimer(_lapse, __nbframes);
            }
            else if(__askToStop)
            {
                stopForReal();
            }
        }
    }

    protected bool canUpdateFrame()
    {
        if(__isRecording == false) return false;
        if(__askToStop) return false;
        if(__recordingSession == null) return false;

        return true;
    }

    public void onBtnChooseVideoSrc()
    {
        // The dialog opens at the cached path and lists mp4 files only. The source changes only
        // when the dialog reports success.
        BSFileExplorer.OpenFileWindow(getApp().cache_getVideoFile(),
        delegate (bool _ok, string _finalPath) {

            if(_ok) setVideoSrc(_finalPath);

        }, new string[] { "mp4" });
    }

    protected void setEventId(string _id)
    {
        getView().refreshEventId(_id);
        getApp().cache_setEventId(_id);
    }

    public void onBtnConnect(string _eventId)
    {
        setEventId(_eventId);
        // The event id is shown and cached before connecting. Later template changes refresh the
        // screen list through onGFXTemplateChanged.
        BSLiveStreamingGFXMgr.Instance.connect(_eventId, onGFXTemplateChanged);
    }

    public void onBtnDownloadAssets()
    {
        // Sends -1 counts with downloading false, which the view clamps to zero, before the
        // download begins.
        getView().setAssetsStatus(false, -1, -1);
        BSLiveStreamingGFXMgr.Instance.m_gfxMgr.downloadAllAssets();
    }

    public void onBtnDisconnect()
    {
        BSLiveStreamingGFXMgr.Instance.disconnect();
    }

    public void onGFXTemplateChanged()
    {
        getView().showScreensList();
    }
}
