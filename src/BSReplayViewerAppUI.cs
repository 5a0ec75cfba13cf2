/*
 * UI root of the replay viewer. It creates and initializes BSReplayViewerApp, registers one extra
 * screen controller for the replay page, and opens that page by its screen code. The sign-in and
 * user-home pages are overridden with empty bodies, so requests for them show nothing.
 */
using UnityEngine;

public class BSReplayViewerAppUI : BSAppUI
{
    public const string SCREEN_NAME_PAGE_REPLAY_VIEWER = "page_replay_viewer";

    protected override ISApplication createApplication()
    {
        BSReplayViewerApp _ctrl = new BSReplayViewerApp();
        _ctrl.setUIController(this);
        _ctrl.init();
        return _ctrl;
    }

    protected override void finishAwake()
    {
        base.finishAwake();

        initLog("replay_viewer");
    }

    protected override void createScreenControllers()
    {
        base.createScreenControllers();

        // Registers the controller whose getScreenCode returns SCREEN_NAME_PAGE_REPLAY_VIEWER, the
        // same code showPage_replayViewer opens.
        addScreenController(new BSReplayViewerController(getApp(), this));
    }

    public BSReplayViewerApp getApp()
    {
        return __app as BSReplayViewerApp;
    }

    public void showPage_replayViewer()
    {
        showScreen(SCREEN_NAME_PAGE_REPLAY_VIEWER, null, true, false, false, false, true);
    }

    public override void showPage_signIn(bool _autoSubmit = true, int _error = 0, bool _saveCallback = false)
    {

    }

    public override void showPage_user_home(BSUser _user)
    {
    }
}
