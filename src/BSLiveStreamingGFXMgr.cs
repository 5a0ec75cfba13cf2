/*
 * Scene singleton that owns the video player and the graphics manager used by the live streaming
 * page. Awake publishes Instance and configures the graphics manager, so it has to run before the
 * controller and view read Instance. The connection state is a local flag set by connect and
 * cleared by disconnect.
 */
using UnityEngine;

public class BSLiveStreamingGFXMgr : MonoBehaviour
{
    public static BSLiveStreamingGFXMgr Instance;

    public UnityEngine.Video.VideoPlayer m_videoPlayer;
    public BSGfxMgr m_gfxMgr;

    protected bool __connectedToEvent;

    public void Awake()
    {
        Instance = this;
        m_gfxMgr.setAWS(BSApp.Instance.getAws());
        // The background colour is white with zero alpha, that is, fully transparent.
        m_gfxMgr.setConfiguration(2, new Color(1, 1, 1, 0), "", null);
    }

    public void setVideoFile(string _file)
    {
        m_videoPlayer.url = _file;
        // Playback starts only for a non-empty path; an empty one just clears the url.
        if (!ISString.IsEmpty(_file)) m_videoPlayer.Play();
    }

    public string getVideoFile()
    {
        return m_videoPlayer.url;
    }

    public bool isConnectedToEvent()
    {
        return __connectedToEvent;
    }

    public void connect(string _eventId, System.Action _onTemplateCallback)
    {
        // The flag flips at once, before the graphics manager has loaded anything for the event.
        __connectedToEvent = true;
        m_gfxMgr.setOnTemplateChangedCallback(_onTemplateCallback);
        m_gfxMgr.setEventId(_eventId);
        m_gfxMgr.setStatus(1);
    }

    public void disconnect()
    {
        __connectedToEvent = false;
        m_gfxMgr.setStatus(0);
    }

    public void Update()
    {
        render();
    }

    public void render()
    {

    }
}
