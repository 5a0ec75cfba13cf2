/*
 * Live streaming application that starts without authentication, straight on the live streaming
 * page. It uses its own cache manager and exposes the cached video file path and event id through
 * thin wrappers called by the streaming controller.
 */
using UnityEngine;

public class BSLiveStreamingApp : BSAdminApp
{
    public BSLiveStreamingApp() : base() { }

    protected override BSCacheMgr createCacheMgr()
    {
        return new BSLiveStreamingCacheMgr();
    }

    /// <summary>
    /// The cast holds because createCacheMgr returns a BSLiveStreamingCacheMgr.
    /// </summary>
    public BSLiveStreamingCacheMgr getCacheMgr()
    {
        return __cacheMgr as BSLiveStreamingCacheMgr;
    }

    protected BSLiveStreamingAppUI getUICtrl()
    {
        return __uiCtrl as BSLiveStreamingAppUI;
    }

    protected override ISAppConfigMgr createConfigMgr()
    {
        return new BSOrganizerAppConfig();
    }

    public override void executeDeepLinkAction() { }

    public override void start()
    {
        Debug.Log("[BSLiveStreamingApp] START");

        showHomeAfterLogin();
    }

    protected override void showHomeAfterLogin()
    {
        // Stops the loading state, shows the page, then hides the splash screen, in that order.
        getUICtrl().stopLoading();
        getUICtrl().showPage_liveStreaming();

        hideSplashscreen(true);
    }

    public void cache_setVideoFile(string _value)
    {
        getCacheMgr().setVideoFile(_value);
    }

    public string cache_getVideoFile()
    {
        return getCacheMgr().getVideoFile();
    }

    public void cache_setEventId(string _eventId)
    {
        getCacheMgr().setEventId(_eventId);
    }

    public string cache_getEventId()
    {
        return getCacheMgr().getEventId();
    }
}
