/*
 * List view for age classes, with an inline name field and edit and delete buttons that forward to
 * the controller.
 */
using UnityEngine;

public class BSOrgAgeClassListView : BSAppScreenPageListView
{
	public BSTextButton m_btnEdit;
	public BSTextButton m_btnDelete;
	public ISInputText m_inputName;

	protected override string getPrefabName() { return "list_item_organization_division"; }

	protected new BSOrgAgeClassListController getCtrl() { return __ctrl as BSOrgAgeClassListController; }

	public void activateMenu(bool _activate, string _name = "")
	{
		// When this is called with false and no name, the field is hidden and its text is reset to
		// empty.
		m_inputName.gameObject.SetActive(_activate);
		m_btnEdit.setEnabled(_activate);
		m_btnDelete.setEnabled(_activate);
		m_inputName.setValue(_name, false);
	}

	public void onBtnEdit()
	{
		getCtrl().onBtnEdit(m_inputName.getValue());
	}

	public void onBtnDelete()
	{
		getCtrl().onBtnDelete();
	}
}
