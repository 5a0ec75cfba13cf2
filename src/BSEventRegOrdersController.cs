/*
 * Shows the orders of an event id and an order type, sorted, with an export action on Windows, Mac
 * and in the editor. Opening reads id and type from the screen parameters, stores them and writes
 * them back into the current screen parameters. It then opens the view, reports the screen and
 * starts a load. Each reload requests the orders with reloadContent_back as the callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSEventRegOrdersController : BSAdminAppScreenPageListCtrl 
{
	public const string PARAM_ID = "id";
	public const string PARAM_TYPE = "type";

	/// <summary>
	/// Order type sent with every order request; 0 when the parameters carry none.
	/// </summary>
	protected int __type;

	/// <summary>
	/// Initializes a new instance of the <see cref="BSEventRegOrdersController"/> class.
	/// </summary>
	public BSEventRegOrdersController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	/// <summary>
	/// Gets the screen code.
	/// </summary>
	/// <returns>The screen code.</returns>
	public override string getScreenCode()
	{
		return "page_event_reg_orders";
	}

	/// <summary>
	/// Gets the view.
	/// </summary>
	/// <returns>The view.</returns>
	protected BSEventRegOrdersView getView()
	{
		return __view as BSEventRegOrdersView;
	}

	/// <summary>
	/// Expects a non-null dictionary: a missing id becomes an empty string and a missing type
	/// becomes 0.
	/// </summary>
	protected void initFromParams(Dictionary<string, object> _params)
	{
		string id = (_params.ContainsKey(BSEventRegOrdersController.PARAM_ID)) ? _params[BSEventRegOrdersController.PARAM_ID] as string : "";
		int type = (_params.ContainsKey(BSEventRegOrdersController.PARAM_TYPE)) ? (int) _params[BSEventRegOrdersController.PARAM_TYPE] : 0;
		
		updateParams(id, type);
	}
	
	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(BSEventRegOrdersController.PARAM_ID, __id);
		getUICtrl().updateCurrentScreenParamsValue(BSEventRegOrdersController.PARAM_TYPE, __type);
	}

	/// <summary>
	/// Both fields are set before being recorded, so the recorded values always match them.
	/// </summary>
	protected void updateParams(string _id, int _type)
	{
		__id = _id;
		__type = _type;
		updateHistoryParams();
	}

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);

		initHeaders("");
		
		// The settings button is added only when canExport is true.
		if(canExport())
		{
			getUICtrl().initTopBarActionBtn(BSTopBarController.BtnAction.SettingsRight, "popup_event_reg_orders", "right");
		}

		getView().open();

		__app.onScreenOpened(getScreenCode(), "");

		// The load starts only after the view is open and the screen has been reported.
		reloadContent(false);
	}
	
	protected override void reloadContentRaw(bool _manualReload = false)
	{
		getApp().event_getOrders(__id, reloadContent_back, true, __type);
	}

	/// <summary>
	/// Processes the items.
	/// </summary>
	/// <returns>The items.</returns>
	/// <param name="_items">Items.</param>
	protected override List<T> processItems<T>(List<T> _items)
	{
		// Each item is cast to BSUserOrder and ordered by its CompareTo; the list is sorted in
		// place and returned.
		_items.Sort((a,b) => ((object) a as BSUserOrder).CompareTo((object) b as BSUserOrder));
		return _items;
	}

    protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
    {
    }

	protected bool canExport()
	{
		return ISUnityUtils.IsWindows() || ISUnityUtils.IsMac() || ISUnityUtils.IsEditor();
	}

	//
	// CALLBACKS
	//
	public void onBtnMenu()
	{
		openExportMenu();
	}

	protected void openExportMenu()
	{
		// Exports the current __id, so it follows the values last set by updateParams.
		getApp().exportData("event_reg_orders_popup_export_title", "event_orders", __id, "");
	}
}
