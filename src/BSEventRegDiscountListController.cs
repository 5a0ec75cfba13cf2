/*
 * Drives the admin list of registration discounts for one event. On open it resolves the event id
 * and discount type from the screen params, falling back to the UI's selected event and type 0,
 * and writes both back into the current screen's params. It then points the top-bar Add button at
 * the add page with those values, opens the view and reloads. Each reload clears the selection and
 * disables the edit and delete menu before fetching discounts. A click stores the item, highlights
 * it and re-enables the menu, and the edit and delete buttons act on that stored selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//----------------------------------------------------------------
public class BSEventRegDiscountListController : BSAdminAppScreenPageListCtrl
{
	/// <summary>
	/// Key for the event id in screen params; the Add button's params use "id_event" instead.
	/// </summary>
	public const string PARAM_ID = "id";
	public const string PARAM_TYPE = "type";

	/// <summary>
	/// Discount type passed to the discount fetch and to the add page; 0 when the params give none.
	/// </summary>
	protected int __type;

	/// <summary>
	/// Set on item click and cleared at the start of every reload; while null, edit and delete
	/// return without acting.
	/// </summary>
	protected BSEventRegDiscount __selectedItem;

	//----------------------------------------------------------------
	public BSEventRegDiscountListController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	} // BSEventRegDiscountListController

	//----------------------------------------------------------------
	public override string getScreenCode()
	{
		return "page_event_reg_discount_list";
	} // getScreenCode

	//----------------------------------------------------------------
	protected BSEventRegDiscountListView getView()
	{
		return __view as BSEventRegDiscountListView;
	} // getView

	//----------------------------------------------------------------
	protected void initFromParams(Dictionary<string, object> _params)
	{
		string id_event = _params.ContainsKey(PARAM_ID) ? (_params[PARAM_ID] as string) : getUICtrl().getSelectedEvent();
		int type = _params.ContainsKey(PARAM_TYPE) ? (int)_params[PARAM_TYPE] : 0;

		updateParams(type, id_event);
	} // initFromParams

	//----------------------------------------------------------------
	protected void updateHistoryParams()
	{
		// Saving both values into the current screen's params lets reopening this screen from
		// history restore the same event and type.
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID, __id);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_TYPE, __type);
	} // updateHistoryParams

	//----------------------------------------------------------------
	protected void updateParams(int _type, string _id)
	{
		__type = _type;
		__id = _id;
		updateHistoryParams();
	} // updateParams

	//----------------------------------------------------------------
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);
		initHeaders("");

		var param = new Dictionary<string, object>();
		param.Add(PARAM_TYPE, __type);
		param.Add("id_event", __id);
		getUICtrl().initTopBarActionBtn(BSTopBarController.BtnAction.Add, "page_event_reg_discount_add", "right", param);

		getView().open();

		__app.onScreenOpened(getScreenCode(), "");

		// Always reload content
		reloadContent(false);
	} // openRaw
	
	//----------------------------------------------------------------
	protected override void reloadContentRaw(bool _manualReload = false)
	{
		// Clearing the selection before fetching keeps edit and delete from acting on an item the
		// new list may no longer contain.
		__selectedItem = null;
		getView().activateMenu(false);

		// Results go to the generic reload callback, which then calls afterReload below.
		getApp().registration_getDiscounts(__type, __id, reloadContent_back<BSEventRegDiscount>);
	} // reloadContentRaw

	//----------------------------------------------------------------
	protected override void afterReload<T>(List<T> _items)
	{
		getView().setSelected(__selectedItem, true);
	} // afterReload

	//----------------------------------------------------------------
	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		__selectedItem = _item as BSEventRegDiscount;
		
		getView().setSelected(__selectedItem, true);
		getView().activateMenu(true);
	} // onItemClickedRaw

	//----------------------------------------------------------------
	public void onBtnEdit()
	{
		if(__selectedItem == null)
		{
			return;
		}

		getUICtrl().showPage_eventReg_editDiscount(__selectedItem);
	} // onBtnEdit

	//----------------------------------------------------------------
	public void onBtnDelete()
	{
		if(__selectedItem == null)
		{
			return;
		}

		getUICtrl().popupQuestion("event_reg_discount_list_popup_delete_title", "event_reg_discount_list_popup_delete_content", (_ok) =>
		{
			if(_ok)
			{
				// The selected item is read when the user confirms, not when the popup opens.
				getApp().eventReg_deleteDiscount(__selectedItem.getId(), __selectedItem.getIdEvent(), (_error) =>
				{
					// An error code of 0 means success; the list reloads with the manual flag set,
					// otherwise an error popup is shown.
					if (_error == 0)
					{
						reloadContent(true);
					}
					else
					{
						getUICtrl().popupInformation("event_reg_discount_list_popup_delete_title", "event_reg_discount_list_popup_delete_error", null, "", true);
					}
				});
			}
		}, "", false);
	} // onBtnDelete
} // BSEventRegDiscountListController
