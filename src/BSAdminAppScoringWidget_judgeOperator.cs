/*
 * Gives the operator control of a judged heat through a BSAdminAppScoringCtrlOperator_judge. Each
 * refresh fills a dropdown with the judging's number of judges, editable only while the heat is
 * running. The heat status timer's end is forwarded to the controller, and every frame the
 * controller is asked to check whether crowd judging should end. getNbJudges returns the dropdown
 * value and the app's connected judge count through ref parameters.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/*
* Widget to display heat detail and give control for operator.
*
* The prefab name for this widget is "scoringwidget_judge_operator".
*/
public class BSAdminAppScoringWidget_judgeOperator : BSAdminAppScoringWidget_operator
{
	public const string PREFAB_NAME = "scoringwidget_judge_operator";

	// ui
	public ISDropdown m_nbJudges;


	// ********************************************************** //
	// SCORING
	// ********************************************************** //
	public override BSAdminAppScoringWidget.Type getWidgetType()
	{
		return BSAdminAppScoringWidget.Type.judgeOperator;
	}
	protected override BSAdminAppScoringCtrl createScoring()
	{
		return new BSAdminAppScoringCtrlOperator_judge(this, BSAdminApp.Instance, BSAdminAppUI.GetInstance());
	}

	public override bool isJudging()
	{
		return true;
	}
	public override void Awake()
	{
		base.Awake();

		// The timer callback is registered only when a status component is assigned.
		if(m_heatStatus != null)
		{
			m_heatStatus.setTimerOverCallback(onTimerOver);
		}
	}

	/*
	* Refresh only the data, with the current heat chosen.
	*/
	public override void refreshView(bool _newHeat)
	{
		base.refreshView(_newHeat);
		
		if (!isViewInit())
		{
			// view not ready
			return;
		}

		if (getScoring().isJudging())
		{
			// When the controller reports judging, getHeat is dereferenced without a null check.
			bool isRunning = getScoring().getHeat().getStatus() == BSEventMgtHeat.STATUS_RUNNING;
			int nbJudges = getScoring().getJudging().getNbJudges();

			initJudgesDropdown(nbJudges, isRunning);
		}
	}
	protected override void Update()
	{
		base.Update();
		// Runs every frame, so the crowd-judging check is polled continuously.
		getScoring().checkToEndCrowdJudging();
	}

	// ********************************************************** //
	// CONTROLS
	// ********************************************************** //

	/*
	* Set nb judges.
	*/
	public void initJudgesDropdown(int _selection, bool _enabled, int _min = 1, int _max = 8)
	{
		// By default the options run from 1 to 8; the selection is set through its string form to
		// match an option.
		m_nbJudges.initOptionsForInterval(_min, _max);
		m_nbJudges.setValue(_selection.ToString());
		m_nbJudges.interactable = _enabled;
	}

	public void getNbJudges(ref int _nbJudges, ref int _nbJudgesConnected)
	{
		// The first value is read from the dropdown and the second from the app's network count,
		// so the two can differ.
		_nbJudges = m_nbJudges.getValueToInt();
		_nbJudgesConnected = BSAdminApp.Instance.network_getNbJudgesConnected();
	}

	// ********************************************************** //
	// Timer
	// ********************************************************** //
	public void onTimerOver()
	{
		getScoring().onTimerOver();
	}
}
