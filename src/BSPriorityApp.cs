/*
 * Application for the priority-LED client. It uses the priority cache manager and the organizer
 * config, ignores deep links, and on start goes straight to the LED judging page and hides the
 * splash screen. The judging network manager is injected by the UI controller after init. When an
 * event stops running while the head judge is active, it stops head judging and forwards the
 * event's status, sub-status and content.
 */
using UnityEngine;

public class BSPriorityApp : BSAdminApp
{
	////////////////////	PROTECTED MEMBERS

	protected BSJudgingNetworkMgr __judgingMgr;

	////////////////////	FUNCTIONS
	
	public BSPriorityApp() : base()
	{
	}

	protected override BSCacheMgr createCacheMgr()
		{ return new BSPriorityCacheMgr(); }

	public BSPriorityCacheMgr getCacheMgr()
		{ return __cacheMgr as BSPriorityCacheMgr; }

	protected BSPriorityAppUI getUICtrl()
		{ return __uiCtrl as BSPriorityAppUI; }

	protected override ISAppConfigMgr createConfigMgr()
		{ return new BSOrganizerAppConfig(); }

	public override void executeDeepLinkAction()
	{
	}

	public override void start()
	{
		Debug.Log("[BSPriorityApp] START");

		showHomeAfterLogin();
	}

	protected override void showHomeAfterLogin()
	{
		getUICtrl().stopLoading();

		getUICtrl().showPage_judgePriorityLED();
		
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

		// Needs initJudgingMgr to have run; __judgingMgr is dereferenced here without a check.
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
}
