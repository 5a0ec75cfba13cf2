/*
 * Application for a replay-recorder client, one per camera. start reads the replay config,
 * creating a default if needed, and takes the camera index from a scene parameter. It prefixes
 * cache keys with that camera so several recorders keep separate cached sources, then shows the
 * replay page. It exposes config paths and the delete flag, saves a chosen source at once, and
 * stops head judging when the event leaves the running state.
 */
using UnityEngine;

public class BSReplayAdminApp : BSAdminApp
{
    ////////////////////	CONSTS
    public const string SCENE_PARAM_REPLAY_RECORDER_INDEX = "replayrecorder_index";

    ////////////////////	STATIC MEMBERS

    public static BSReplayAdminApp Instance;

    ////////////////////	PROTECTED MEMBERS

    protected BSJudgingNetworkMgr __judgingMgr;

    protected int __camera = 1;
    
    protected BSReplayConfig __replayConfig = new BSReplayConfig();

    ////////////////////	FUNCTIONS

    public BSReplayAdminApp() : base()
    {
        // Each new instance replaces the static Instance, so the last one constructed wins.
        Instance = this;
    }

    public static BSReplayAdminApp GetInstance() { return Instance; }

    protected override BSCacheMgr createCacheMgr()
    { return new BSReplayAdminCacheMgr(); }

    public BSReplayAdminCacheMgr getCacheMgr()
    { return __cacheMgr as BSReplayAdminCacheMgr; }

    protected BSReplayAdminUI getUICtrl()
    { return __uiCtrl as BSReplayAdminUI; }

    protected override ISAppConfigMgr createConfigMgr()
    { return new BSOrganizerAppConfig(); }

    public override void executeDeepLinkAction()
    {
    }

    public override void start()
    {
        Debug.Log("[BSReplayAdmin] START");

        // The config is read first so its output and temp folders exist before the page opens.
        __replayConfig.readConfig();
        initCamera();

        // Example: camera 2 gives "cam_recorder_2_", so the cached source key is
        // "cam_recorder_2_source". The prefix must be set before any source is read or written.
        string prefix = "cam_recorder_" + getCamera().ToString() + "_";
        getCacheMgr().setPrefix(prefix);

        showHomeAfterLogin();
    }

    protected void initCamera()
    {
        __camera = getCameraIndexFromParams();
    }

    public int getCameraIndexFromParams()
    {
        if(BSLauncherApp.SceneHasParam(SCENE_PARAM_REPLAY_RECORDER_INDEX))
        {
            // A present parameter is read as int with 1 passed as the fallback; an absent one also
            // gives 1.
            return BSLauncherApp.GetSceneParamToInt(SCENE_PARAM_REPLAY_RECORDER_INDEX, 1);
        }
        return 1;
    }

    public int getCamera()
      { return __camera; }

    protected override void showHomeAfterLogin()
    {
        getUICtrl().stopLoading();

        getUICtrl().showPage_judgeReplay();
        
        hideSplashscreen(true);
    }

    public void initJudgingMgr(BSJudgingNetworkMgr _mgr)
    {
        __judgingMgr = _mgr;
    }

    public override BSJudgingNetworkMgr getJudgingMgr()
    { return __judgingMgr; }

    protected override void eventStatusChanged(BSEvent _event)
    {
        if(_event == null) { return; }

        // Requires initJudgingMgr to have run, since __judgingMgr is used unchecked.
        if(__judgingMgr.isHeadJudgeActive())
        {
            if(!_event.isRunning())
            {
                int status = _event.getStatus();
                int subStatus = _event.getSubStatus();
                string content = _event.getStatusContent();

                __judgingMgr.stopHeadJudge(status, subStatus, content);
            }
        }
    }

    public string getPathOut()
    { return __replayConfig.getPathOut(); }

    public string getPathTmp()
    { return __replayConfig.getPathTmp(); }

    public bool getDeleteOriginal()
    { return __replayConfig.getDeleteOriginal(); }

    ////////
    // CACHE
    ////////

    public int cache_getSource()
    {
        return getCacheMgr().getSource();
    }

    public void cache_setSource(int _index)
    {
        getCacheMgr().setSource(_index);
        // Saved straight away so the chosen source is persisted along with the cache.
        getCacheMgr().save();
    }
}
