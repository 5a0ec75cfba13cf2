/*
 * UI root of the launcher. It creates the BSLauncherApp, registers the launcher screen controller
 * and shows that page on request. The app type and the scene code are both the launcher scene
 * name, and the scene constants name the scenes this app can refer to.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class BSLauncherAppUI : BSAdminAppUI
{
    public const string SCREEN_NAME_PAGE_LAUNCHER = "page_launcher";

    public const string SCENE_LAUNCHER = "launcher";
    public const string SCENE_MANAGER = "main";
    public const string SCENE_PRIORITY = "priority";
    public const string SCENE_GFX = "gfx";
    public const string SCENE_LIVE_STREAMING = "livestreaming";
    public const string SCENE_REPLAY_RECORDER = "replay_recorder";
    public const string SCENE_REPLAY_VIEWER = "replay_viewer";
    public const string SCENE_JUDGING = "judging";

    protected override string getAppType()
    {
        return SCENE_LAUNCHER;
    }

    protected override void finishAwake()
    {
        base.finishAwake();

        // Forces a windowed display after the base setup, whatever the player settings chose.
        Screen.fullScreen = false;
        Screen.fullScreenMode = FullScreenMode.Windowed;
    }

    protected override ISApplication createApplication()
    {
        // The UI controller is attached before init, so the app can already reach it when start
        // later calls openLauncher through getUICtrl.
        BSLauncherApp _app = new BSLauncherApp();
        _app.setUIController(this);
        _app.init();
        return _app;
    }

    public BSLauncherApp getApp()
    {
        return __app as BSLauncherApp;
    }

    protected override void createScreenControllers()
    {
        // Base controllers are added first, then the launcher page controller whose screen code
        // matches SCREEN_NAME_PAGE_LAUNCHER, the screen that openLauncher shows.
        base.createScreenControllers();
        addScreenController(new BSLauncherController(getApp(), this));
    }

    public void openLauncher()
    {
        showScreen(SCREEN_NAME_PAGE_LAUNCHER);
    }

    protected override string getSceneCode()
    {
        return SCENE_LAUNCHER;
    }
}
