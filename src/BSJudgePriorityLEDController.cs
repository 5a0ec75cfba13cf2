/*
 * Drives the priority-LED judging screen. Opening shows and resets the view, reapplies the stored
 * status, tries to reload the heat and registers network callbacks. The connect button picks a
 * judge name, starts head-judge discovery and sets status 1. While that status is shown, the view
 * polls refreshConnectingStatus every frame, and once the manager reports 3 the status becomes 2.
 * Heat-set messages pick one scoring entry and hand it to scoring operator slot 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSJudgePriorityLEDController : BSOrganizerAppJudgingActionPageController
{
	////////////////////	PROTECTED MEMBERS

	protected int __status;

	////////////////////	FUNCTIONS
	
	public BSJudgePriorityLEDController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	////////////////////	PROTECTED GETTERS

	protected BSJudgePriorityLEDView getView()
		{ return __view as BSJudgePriorityLEDView; }

	protected BSPriorityAppUI getUICtrl()
		{ return __uiCtrl as BSPriorityAppUI; }

	protected BSPriorityApp getApp()
		{ return __app as BSPriorityApp; }

	public override string getScreenCode()
		{ return BSPriorityAppUI.SCREEN_NAME_PAGE_JUDGE_PRIORITY_LED; }

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		openView();

		getView().reset();

		// __status survives between opens, so reopening shows the last connection state; it starts
		// at 0.
		setStatus(__status);

		tryReloadHeat(_params);

		setUpNetworkCallbacks();
	}

	protected void setStatus(int _status)
	{
		__status = _status;
		getView().changeStatus(__status);
	}

	public void refreshConnectingStatus()
	{
		int s = getMgr().getStatusAsJudge();

		getView().updateConnectingStatus(s);

		// Manager code 3 is the only one that moves the screen on to the connected panel.
		if(s == 3)
		{
			setStatus(2);
		}
	}

	public void onBtnConnect()
	{
		// The name comes from the scene parameter first, then the cached judge name, then the
		// literal "PLED". The chosen name is cached again so the next connect reuses it.
		string name = BSLauncherApp.GetSceneParam("judging_name", "");
		if(string.IsNullOrEmpty(name))
		{
			name = getApp().cache_getJudgeName();
		}
		if(string.IsNullOrEmpty(name))
		{
			name = "PLED";
		}
		getApp().cache_setJudgeName(name);
		getMgr().discoverHeadJudge(name, 9, -1);
		setStatus(1);
	}

	public override void onMsgHeatSet(Dictionary<string, object> _params)
	{
		if(_params == null) { return; }
		if(!_params.ContainsKey("scoring")) { return; }

		__lastParams = _params;
		
		getApp().refreshUIConfigFromParams(_params, isJudge());

		// The first entry is kept until a later one wins. A later entry wins when the current heat
		// is null and the compared one is not, or when CompareActive on the current heat returns >
		// 0. Example: heats [null, A, B] with A.CompareActive(B) > 0 give index 0, then 1, then 2.
		// An empty list leaves -1, so nothing is set.
		int index = -1;
		List<Dictionary<string, object>> lst = _params["scoring"] as List<Dictionary<string, object>>;
		for(int i=0; i<lst.Count; i++)
		{
			if(index == -1)
			{
				index = i;
			}
			else
			{
				BSEventMgtHeat h_current = lst[index]["heat"] as BSEventMgtHeat;
				BSEventMgtHeat h_compare = lst[i]["heat"] as BSEventMgtHeat;
				if(h_current == null)
				{
					if(h_compare != null)
					{
						index = i;
					}
				}
				else if(h_compare != null)
				{
					if(h_current.CompareActive(h_compare) > 0)
					{
						index = i;
					}
				}
			}
		}
		if(index >= 0)
		{
			setScoringOperator(0, lst[index]);
		}
	}
}
