/*
 * View for the reward list screen: it names the prefab used for each list row and forwards the
 * edit, copy and delete buttons to BSOrgRewardListController.
 */
using UnityEngine;

public class BSOrgRewardListView : BSAppScreenPageListView
{

	public BSTextButton m_btnEdit;
	public BSTextButton m_btnCopy;
	public BSTextButton m_btnDelete;

	protected override string getPrefabName()
	{
		return "list_item_organization_reward";
	}
	
	protected BSOrgRewardListController getCtrl()
	{
		return __ctrl as BSOrgRewardListController;
	}

	//****************************************************//
	// STATE METHODS
	//****************************************************//
	public void activateMenu(bool _activate, string _name = "")
	{
		m_btnEdit.setEnabled(_activate);
	}

	//****************************************************//
	// MENU METHODS
	//****************************************************//
	public void activateMenu(bool _activate)
	{
		m_btnEdit.setEnabled(_activate);
		m_btnCopy.setEnabled(_activate);
		m_btnDelete.setEnabled(_activate);
	}
	public void onBtnEdit()
	{
		getCtrl().onBtnEdit();
	}

	public void onBtnCopy()
	{
		getCtrl().onBtnCopy();
	}

	public void onBtnDelete()
	{
		getCtrl().onBtnDelete();
	}
}
