/*
 * UI controller for the judging app. It creates the app, reports the judge id as its app type, and
 * registers the judging screen controllers after the base ones.
 */
using UnityEngine;
using UnityEngine.UI;


public class BSJudgingAppUI : BSAdminAppUI
{
    public BSJudgingNetworkMgr m_networkMgr;

    protected override string getAppType()
    {
        return getApp().getJudgeId();
    }

    protected override ISApplication createApplication()
	{
        // The UI controller is attached before init, and the inspector-assigned network manager is
        // passed only after init.
        BSJudgingApp app = new BSJudgingApp();
        app.setUIController(this);
        app.init();
        app.initJudgingMgr(m_networkMgr);
        return app;
	}

    public BSJudgingApp getApp()
    {
        return __app as BSJudgingApp;
    }

    protected override void createScreenControllers()
	{
        base.createScreenControllers();

        //event
        addScreenController(new BSJudgePbpController(getApp(), this));
        addScreenController(new BSJudgePriorityController(getApp(), this));
        addScreenController(new BSJudgeReplayOperatorController(getApp(), this));
        addScreenController(new BSJudgeBeachController(getApp(), this));


        addScreenController(new BSJudgeScoringController(getApp(), this));
        addScreenController(new BSJudgeClientController(getApp(), this));
	}
}
