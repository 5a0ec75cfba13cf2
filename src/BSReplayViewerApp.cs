/*
 * Application object of the replay viewer. On start it reads the replay config for the videos root
 * folder and the load-first flag, then calls showHomeAfterLogin directly to open the replay page.
 * The page controller then browses a three-level folder tree under the root through getEvents,
 * getHeatsForEvent and getRunsForHeat. getPathToRunVideo joins the same three names back into a
 * file path.
 */
using System.Collections.Generic;
using UnityEngine;


public class BSReplayViewerApp : BSApp
{
    /// <summary>
    /// Set by start from the replay config. The controller reads it each time a run is opened.
    /// </summary>
    protected bool __loadFirst = false;
    protected BSReplayConfig __replayConfig = new BSReplayConfig();
    /// <summary>
    /// Root of the event folders. Every path below is built by plain string concatenation, so this
    /// value needs a trailing separator.
    /// </summary>
    protected string __pathToVideos = "";

    public BSReplayViewerApp()
        : base()
    {

    }

    protected override ISAppConfigMgr createConfigMgr()
    {
        return new BSOrganizerAppConfig();
    }

    protected override BSCacheMgr createCacheMgr()
    {
        return new BSReplayViewerCacheMgr();
    }

    public BSReplayViewerCacheMgr getCacheMgr()
    {
        return __cacheMgr as BSReplayViewerCacheMgr;
    }

    protected BSReplayViewerAppUI getUICtrl()
    {
        return __uiCtrl as BSReplayViewerAppUI;
    }

    public override void executeDeepLinkAction()
    {
    }

    public override void start()
    {
        Debug.Log("[BSReplayViewerApp] START");

        // The config is read before the page is shown, because the page lists folders under
        // __pathToVideos as soon as it opens.
        __replayConfig.readConfig(true);
        __pathToVideos = __replayConfig.getPathOut();
        __loadFirst = __replayConfig.getLoadFirst();

        showHomeAfterLogin();
    }

    public bool getLoadFirst()
    {
        return __loadFirst;
    }

    /// <summary>
    /// Stops the loading indicator, opens the replay-viewer page, then hides the splash screen.
    /// </summary>
    protected override void showHomeAfterLogin()
    {
        getUICtrl().stopLoading();
        getUICtrl().showPage_replayViewer();

        hideSplashscreen(true);
    }

    public List<string> getEvents()
    {
        return ISUtils.FolderListDirectories(__pathToVideos, false);
    }

    /// <summary>
    /// Maps each heat folder entry, kept as the key for later path building, to a display name.
    /// Text after the last "__" is kept, then "_" becomes " #", so "x__Heat_3" becomes "Heat #3". A
    /// name with no "__", or with "__" only at index 0, is kept whole before the replace.
    /// </summary>
    public Dictionary<string, string> getHeatsForEvent(string _event)
    {
        Dictionary<string, string> _d = new Dictionary<string, string>();

        List<string> _list = ISUtils.FolderListDirectories(__pathToVideos + _event + "/", true);
        
        for(int _i = 0; _i<_list.Count; _i++)
        {
            string _str = _list[_i];

            int _lastHeatI = _str.LastIndexOf("__");
            if (_lastHeatI > 0)
            {
                _str = _str.Substring(_lastHeatI + 2);   
            }

            _str = _str.Replace("_", " #");
            _d.Add(_list[_i], _str);
        }

        return _d;
    }

    /// <summary>
    /// Lists only .mp4 files in the event/heat folder. The returned names are the run ids later
    /// passed to getPathToRunVideo.
    /// </summary>
    public List<string> getRunsForHeat(string _event, string _heat)
    {
        return ISUtils.FolderListFiles(__pathToVideos + _event + "/" + _heat + "/", "*.mp4", true);
    }

    public string getPathToRunVideo(string _event, string _heat, string _run)
    {
        return __pathToVideos + _event + "/" + _heat + "/" + _run;
    }

}
