/*
 * Shows the head-judge scoring page: one operator scoring widget, a vertical list of judge status
 * widgets rebuilt from the controller, and buttons forwarded to the controller.
 */
using System.Collections.Generic;

using UnityEngine;

public class BSHeadJudgeScoringView : BSOrganizerAppJudgingActionPageView
{
	/// <summary>
	/// Layout whose children are replaced on every addJudges call.
	/// </summary>
	public ISUIVerticalLayout m_judges = null;
	
	protected List<BSJudgeStatus> __judgesStatus = new List<BSJudgeStatus>();

	//------------------------------------
	
	public override void createScoringWidgets(bool _inverse = false)
	{
		addScoringWidget("scoringwidget_judge_operator", _inverse);
	}

	//------------------------------------
	
	protected BSHeadJudgeScoringController getCtrl() => __ctrl as BSHeadJudgeScoringController;
	
	protected override void cleanUp()
	{
		base.cleanUp();
		// Cleanup also empties the judge list and its tracked status widgets.
		resetJudges();
	}

	protected void resetJudges()
	{
		m_judges.emptyLayout(false);
		__judgesStatus.Clear();
	}
	
	public void addJudges(List<BSJudgingNetworkConnection> _list)
	{
		// The list is replaced entirely, and null entries are skipped.
		resetJudges();
		for (int i = 0; i < _list.Count; ++i)
			if (_list[i] != null)
				addJudge(_list[i]);
	}

	protected void addJudge(BSJudgingNetworkConnection _judge)
	{
		
		// The item joins the layout only if it has a RectTransform, and gets status updates only
		// if it has BSJudgeStatus.
		GameObject item = __uiCtrl.createGameObject("widget_judge_status", ISUIController.PrefabType.Widget, m_judges.gameObject);
		if (item != null)
		{
			var trans = item.GetComponent<RectTransform>();
			if (trans != null)
				m_judges.addItem(trans, false);

			var ctrl = item.GetComponent<BSJudgeStatus>();
			if (ctrl != null)
			{
				ctrl.setItem(_judge);
				__judgesStatus.Add(ctrl);
			}
		}
	}
	
	public void updateJudgesStatus()
	{
		for (int i = 0; i < __judgesStatus.Count; ++i)
			__judgesStatus[i].updateStatus();
	}
	
	//Buttons.
	//------------------------------------
	public void onBtnAddHeat()
	{
		getCtrl().onBtnAddHeat();
	}
	
	public void onBtnReload()
	{
		getCtrl().onBtnReload();
	}
	
	public void onBtnDevices()
	{
		getCtrl().onBtnDevices();
	}
}
