/*
 * View for the reward edit screen. It holds the name field, the value field for the next rank and
 * the next-rank label, and forwards its two buttons to BSOrgRewardEditController, which owns all
 * reward data.
 */
using UnityEngine;

public class BSOrgRewardEditView : BSAppScreenPageListView
{

	public ISInputText m_inputName;
	public ISInputText m_inputValue;
	public BSText m_lblNextRank;

	protected override string getPrefabName()
	{
		return "list_item_organization_rewardrank";
	}
	
	protected BSOrgRewardEditController getCtrl()
	{
		return __ctrl as BSOrgRewardEditController;
	}

	//****************************************************//
	// INIT METHODS
	//****************************************************//

	public void setName(string _name)
	{
		m_inputName.setValue(_name);
	}

	public void refreshNextRank(int _nextRank, int _defaultValue)
	{
		// Puts the rank number into the %v placeholder of the localized label and presets the
		// value field with the suggested value.
		m_lblNextRank.setTextAndReplace("org_reward_edit_lbl_nextrank", _nextRank, "%v");
		m_inputValue.setValue(_defaultValue);
	}

	//****************************************************//
	// FORM METHODS
	//****************************************************//
	public void onBtnEdit()
	{
		getCtrl().onBtnEdit();
	}

	public string getName()
	{
		return m_inputName.getValue();
	}

	public void onBtnAddRank()
	{
		getCtrl().onBtnAddRank(m_inputValue.getValueToInt());
	}
}
