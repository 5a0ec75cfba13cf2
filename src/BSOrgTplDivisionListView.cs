/*
 * View for the division template list: it names the row prefab and forwards the edit, copy and
 * delete buttons to BSOrgTplDivisionListController.
 */
using UnityEngine;

public class BSOrgTplDivisionListView : BSAppScreenPageListView
{

	public BSTextButton m_btnEdit;
	public BSTextButton m_btnCopy;
	public BSTextButton m_btnDelete;

	protected override string getPrefabName()
	{
		return "list_item_organization_tpl_division";
	}

	protected BSOrgTplDivisionListController getCtrl()
	{
		return __ctrl as BSOrgTplDivisionListController;
	}

	//****************************************************//
	// STATE METHODS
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
