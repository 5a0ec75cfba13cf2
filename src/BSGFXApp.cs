/*
 * Runs the graphics judging app on top of the admin app base. It supplies its own cache and config
 * managers, reads the replay config on start and goes straight to the judge graphics page. It then
 * exposes the config's refresh time and green colour, and the cached event id, to callers.
 */
using UnityEngine;


public class BSGFXApp : BSAdminApp {

    public const string NAV_SCREEN_PAGE_JUDGE_GFX   = "nav_page_judge_priority";

    protected BSReplayConfig __replayConfig = new BSReplayConfig();

    public BSGFXApp() {
    }

    protected override BSCacheMgr createCacheMgr() {
        return new BSGFXCacheMgr();
    }

    public BSGFXCacheMgr getCacheMgr() {
        // The as cast yields null when __cacheMgr is not a BSGFXCacheMgr, so the cache_ methods
        // rely on createCacheMgr having built the manager.
        return __cacheMgr as BSGFXCacheMgr;
    }

    protected BSGFXAppUI getUICtrl() {
        return __uiCtrl as BSGFXAppUI;
    }

    protected override ISAppConfigMgr createConfigMgr() {
        return new BSOrganizerAppConfig();
    }





    public override void executeDeepLinkAction() {
    }

    public override void start() {
        Debug.Log("[BSGFXApp] START");
        
        __replayConfig.readConfig(true);

        showHomeAfterLogin();
    }

    protected override void showHomeAfterLogin() {
        getUICtrl().stopLoading();
        getUICtrl().showPage_judgeGfx();

        hideSplashscreen(true);
    }




    public float getRefreshTime() {
        return __replayConfig.getGFXRefreshTime();
    }

    public Color getGreenColor() {
        return __replayConfig.getGFXGreenColor();
    }


    public void cache_setEventId(string _eventId) {
        getCacheMgr().setEventId(_eventId);
    }

    public string cache_getEventId() {
        return getCacheMgr().getEventId();
    }



}
