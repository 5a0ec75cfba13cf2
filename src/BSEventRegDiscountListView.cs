/*
 * Shows the discount list with the "list_item_event_reg_discount" prefab and holds the edit and
 * delete buttons. The controller enables or disables them through activateMenu, and the button
 * handlers pass clicks to the controller.
 */
using UnityEngine;
using UnityEngine.UI;

//----------------------------------------------------------------
public class BSEventRegDiscountListView : BSAppScreenPageListView
{
	public BSTextButton m_btnEdit;
	public BSTextButton m_btnDelete;

	//----------------------------------------------------------------
	protected override string getPrefabName()
	{
		return "list_item_event_reg_discount";
	} // getPrefabName

	//----------------------------------------------------------------
	protected BSEventRegDiscountListController getCtrl()
	{
		return __ctrl as BSEventRegDiscountListController;
	} // getCtrl

	//----------------------------------------------------------------
	public void activateMenu(bool _activate, string _name = "")
	{
		m_btnEdit.setEnabled(_activate);
	} // activateMenu

	//----------------------------------------------------------------
	public void activateMenu(bool _activate)
	{
		m_btnEdit.setEnabled(_activate);
		m_btnDelete.setEnabled(_activate);
	} // activateMenu

	//----------------------------------------------------------------
	public void onBtnEdit()
	{
		// The controller does nothing when no item is selected.
		getCtrl().onBtnEdit();
	} // onBtnEdit

	//----------------------------------------------------------------
	public void onBtnDelete()
	{
		getCtrl().onBtnDelete();
	} // onBtnDelete
} // BSEventRegDiscountListView
