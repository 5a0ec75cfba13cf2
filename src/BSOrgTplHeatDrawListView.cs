/*
 * View for the heat draw template list: it names the row prefab and forwards its edit, edit-draw
 * and delete buttons to BSOrgTplHeatDrawListController.
 */
using UnityEngine;

public class BSOrgTplHeatDrawListView : BSAppScreenPageListView
{

	public BSTextButton m_btnEdit;
	public BSTextButton m_btnEditDraw;
	public BSTextButton m_btnDelete;

	protected override string getPrefabName()
	{
		return "list_item_organization_tpl_heatdraw";
	}

	protected BSOrgTplHeatDrawListController getCtrl()
	{
		return __ctrl as BSOrgTplHeatDrawListController;
	}

	//****************************************************//
	// STATE METHODS
	//****************************************************//
	public void activateMenu(bool _activate)
	{
		m_btnEdit.setEnabled(_activate);
		m_btnEditDraw.setEnabled(_activate);
		m_btnDelete.setEnabled(_activate);
	}
	public void onBtnEdit()
	{
		getCtrl().onBtnEdit();
	}

	public void onBtnEditDraw()
	{
		getCtrl().onBtnEditDraw();
	}

	public void onBtnDelete()
	{
		getCtrl().onBtnDelete();
	}
}
