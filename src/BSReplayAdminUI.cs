/*
 * UI controller for the replay app. Its app type is "replay_admin_" plus the scene camera index
 * plus one, e.g. 1 gives "replay_admin_2". It builds the app, attaches itself, runs init and then
 * injects the network manager. It registers the replay controller and sends every judging-page
 * request to the replay page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSReplayAdminUI : BSAdminAppUI
{
    ////////////////////	CONSTS
    public const string SCREEN_NAME_PAGE_JUDGE_REPLAY = "page_judge_replay";

    ////////////////////	PUBLIC MEMBERS

    public BSJudgingNetworkMgr m_networkMgr;

    ////////////////////	FUNCTIONS

    protected override string getAppType()
    { return "replay_admin_" + (getApp().getCameraIndexFromParams() + 1).ToString(); }

    protected override ISApplication createApplication()
    {
        BSReplayAdminApp app = new BSReplayAdminApp();
        app.setUIController(this);
        app.init();

        // The manager is injected only after init, so it is unset while init runs.
        app.initJudgingMgr(m_networkMgr);

        return app;
    }

    protected override void createScreenControllers()
    {
        base.createScreenControllers();

        addScreenController(new BSJudgeReplayController(getApp(), this));
    }

    public BSReplayAdminApp getApp()
    { return __app as BSReplayAdminApp; }

    public void showPage_judgeReplay(Dictionary<string, object> _params = null) { showScreen(SCREEN_NAME_PAGE_JUDGE_REPLAY, _params, true, false, false, false, true); }

    public override void showPageJudging(int _type, Dictionary<string, object> _params)
    {
        showPage_judgeReplay(_params);
    }
}
