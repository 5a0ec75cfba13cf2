using UnityEngine;
using UnityEngine.UI;

/*
* Base for judge widget.
*
* The prefab name for the derived class is "scoringwidget_judge".
*/
public abstract class BSAdminAppScoringWidget_input : BSAdminAppScoringWidget_heat
{
	// ui
	public BSKeydorreRiaInput m_keyboardInput;
	public BSButton m_btnInterference;

	protected bool __canReadInput = false;

	// ********************************************************** //
	// SCORING
	// ********************************************************** //
	protected override BSAdminAppScoringCtrl createScoring()
	{
		return new BSAdminAppScoringCtrlJudge(this, BSAdminApp.Instance, BSAdminAppUI.GetInstance());
	}

	public BSAdminAppScoringCtrlJudge getScoring()
	{
		return __scoring as BSAdminAppScoringCtrlJudge;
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

		// check penalties
		bool hasPenalty = getScoring().heatHasPenalty();
		showPenaltyBtn(hasPenalty);

		// mode
		if(_newHeat)
		{
			// Input reading is reconfigured only on a new heat. It is enabled only for judging
			// types 0 and 1 and stays off otherwise.
			__canReadInput = false;
			if (getScoring().isJudging())
			{
				int judgingType = getScoring().getJudging().getJudgingType();
				int judingRange = getScoring().getJudging().getOverallRange();
				__canReadInput = (judgingType == BSEventMgtScoringRules_judging.TYPE_OVERALL || judgingType == BSEventMgtScoringRules_judging.TYPE_OVERALL_TIME);
				setReadInputRange(judingRange);
			}
			// This always resets the input status, even when reading stays disabled.
			activateReadInput(true, true);
		}

		getScoring().tryToRefreshPenalties();
	}

	/*
	* return the index of the judge of createScoring
	*/
	protected int getJudgeIndex()
	{
		return getScoring().getJudgeIndex();
	}

	// ********************************************************** //
	// CONTROLS
	// ********************************************************** //
	/*
	* Allow or not to read custom inputs.
	* If reset input should also be set to false.
	*/
	public void activateReadInput(bool _activate, bool _resetInput = false)
	{

		if (!_activate)
		{
			// Deactivation always wins; activation is limited by __canReadInput.
			readInput(false);
		}
		else
		{
			readInput(__canReadInput);
		}

		if (_resetInput)
		{
			resetInputStatus();
		}
	}

	/*
	* Show / hide penalty btn
	*/
	public void showPenaltyBtn(bool _show)
	{
		if (m_btnInterference != null)
			m_btnInterference.gameObject.SetActive(_show);
	}

	/*
	* Reset input status
	*/
	public void resetInputStatus() 
	{
		if (m_keyboardInput != null)
		{
			// The keyboard gets the scoring controller on every call, because __scoring may have
			// been recreated since the last call.
			m_keyboardInput.setScoring(getScoring());
			m_keyboardInput.resetInputStatus();
		}
	}
	public void setReadInputRange(int _range)
	{
		if (m_keyboardInput != null)
		{
			m_keyboardInput.setScoring(getScoring());
			m_keyboardInput.setReadInputRange(_range);
		}
	}
	/*
	* Whether the view should scan inputs
	*/
	public void readInput(bool _read)
	{
		if (m_keyboardInput != null)
		{
			m_keyboardInput.setScoring(getScoring());
			m_keyboardInput.readInput(_read);
		}
	}

	/*
	* call to open a popup with all penalties for that heat.
	*/
	public void onBtnPenalties()
	{
		getScoring().onBtnPenalties();
	}

	// ********************************************************** //
	// ON CLICK
	// ********************************************************** //
	public override void onRunClick(int _riderIndex, int _waveIndex)
	{
		getScoring().onRunClick(_riderIndex, _waveIndex);
	}
	public override void onWorkoutAction(int _action, int _riderIndex)
	{
		getScoring().onWorkoutAction(_action, _riderIndex);
	}

}
