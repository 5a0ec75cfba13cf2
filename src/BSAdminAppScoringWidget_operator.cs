/*
 * Abstract base for operator scoring widgets. It exposes the controller as the operator type,
 * offers feature queries that default to false for subclasses to override, and forwards the manage
 * buttons to that controller.
 */
using UnityEngine;

public abstract class BSAdminAppScoringWidget_operator : BSAdminAppScoringWidget_input
{
	//-------------------------------------------------
	// Member data
	//-------------------------------------------------
	public BSButton m_btnManageEmpty;
	public GameObject m_buttons;

	/// <summary>
	/// The as cast yields null when the shared controller is not an operator controller.
	/// </summary>
	public BSAdminAppScoringCtrlOperator getScoring() { return __scoring as BSAdminAppScoringCtrlOperator; }

	//-------------------------------------------------
	// Querries
	//-------------------------------------------------
	public virtual bool isJudging() { return false; }
	public virtual bool isTiming() { return false; }
	public virtual bool isWorkout() { return false; }
	public virtual bool isBvaldador() { return false; }

	//-------------------------------------------------
	// Content
	//-------------------------------------------------
	protected override void showContent(bool _show)
	{
		base.showContent(_show);

		if(m_buttons != null)
		{
			m_buttons.SetActive(_show);
		}
		// The manage-empty button is hidden whether content is shown or hidden; only
		// showBtnManageEmpty turns it back on.
		showBtnManageEmpty(false);
	}
	public void showBtnManageEmpty(bool _show) { if(m_btnManageEmpty != null) m_btnManageEmpty.gameObject.SetActive(_show); }

	//-------------------------------------------------
	// Callbacks
	//-------------------------------------------------
	public void onBtnManage()
	{
		getScoring().onBtnManage();
	}
	public void onBtnManageEmpty()
	{
		getScoring().onBtnManageEmpty();
	}
}
