/*
 * Unity-side UI controller for the priority app. It builds the app, attaches itself, runs init and
 * then injects the inspector-assigned network manager. Besides the base screens it registers the
 * LED controller, and it routes every judging-page request to the LED page whatever the type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSPriorityAppUI : BSAdminAppUI
{
	////////////////////	CONSTS

	public const string SCREEN_NAME_PAGE_JUDGE_PRIORITY_LED = "page_judge_priority_led";

	////////////////////	PUBLIC MEMBERS

	public BSJudgingNetworkMgr m_networkMgr;

	////////////////////	FUNCTIONS

	protected override string getAppType()
		{ return APP_TYPE_PRIORITY; }

	protected override ISApplication createApplication()
	{
		BSPriorityApp app = new BSPriorityApp();
		app.setUIController(this);
		app.init();

		// The manager is injected only after init, so it is unset while init runs.
		app.initJudgingMgr(m_networkMgr);

		return app;
	}

	protected override void createScreenControllers()
	{
		base.createScreenControllers();

		addScreenController(new BSJudgePriorityLEDController(getApp(), this));
	}

	public BSPriorityApp getApp()
		{ return __app as BSPriorityApp; }

	public void showPage_judgePriorityLED(Dictionary<string, object> _params = null) { showScreen(SCREEN_NAME_PAGE_JUDGE_PRIORITY_LED, _params, true, false, false, false, true); }

	public override void showPageJudging(int _type, Dictionary<string, object> _params)
	{
		showPage_judgePriorityLED(_params);
	}
}
