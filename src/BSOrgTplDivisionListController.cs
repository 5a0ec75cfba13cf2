/*
 * Lists the division templates of one organization, using the root organization when no id is
 * passed. Each reload drops the selection and disables the menu before fetching. With
 * template-edit rights, a click selects a template and enables edit, copy and delete. Edit opens
 * the template on the edit screen, copy opens the add screen prefilled from it, and delete asks
 * for confirmation first.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSOrgTplDivisionListController : BSAdminAppScreenPageListCtrl
{

	public const string PARAM_ID = "id";

	protected BSOrganizationTplDivision __selectedItem;

	//****************************************************//
	// CONSTRUCTOR & UPDATE
	//****************************************************//
	public BSOrgTplDivisionListController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	//****************************************************//
	// INIT & RELOAD
	//****************************************************//
	public override string getScreenCode()
	{
		return "page_org_tpl_division_list";
	}


	protected BSOrgTplDivisionListView getView()
	{
		return __view as BSOrgTplDivisionListView;
	}

	//****************************************************//
	// PARAMS METHODS
	//****************************************************//
	protected void initFromParams(Dictionary<string, object> _params)
	{
		string tryId = _params.ContainsKey(PARAM_ID) ? _params[PARAM_ID] as string : getApp().getRootIdOrganization();

		updateParams(tryId);
	}

	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID, __id);
	}

	protected void updateParams(string _id)
	{
		__id = _id;
		updateHistoryParams();
	}

	//****************************************************//
	// NAVIGATION CALLBACKS
	//****************************************************//
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);
		initHeaders("");

		// Without template-edit rights neither the add button nor item selection is available.
		if (BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.CanEditTemplates))
		{
			getUICtrl().initTopBarActionBtn(BSTopBarController.BtnAction.Add, "page_org_tpl_division_add");
		}

		getView().open();
		__app.onScreenOpened(getScreenCode(), "");

		reloadContent();
	}

	//****************************************************//
	// LIST METHODS
	//****************************************************//
	protected override void reloadContentRaw(bool _manualReload = false)
	{
		// The selection is reset on each reload so that the buttons do not act on an item from the
		// previous list.
		__selectedItem = null;
		getView().activateMenu(false);

		getApp().org_getListTplDivision(__id, reloadContent_back);
	}

	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		if (!BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.CanEditTemplates)) return;

		__selectedItem = _item as BSOrganizationTplDivision;

		getView().setSelected(__selectedItem, true);
		getView().activateMenu(true);
	}

	//****************************************************//
	// FORM METHODS
	//****************************************************//
	public void onBtnEdit()
	{
		if (__selectedItem == null) return;

		getUICtrl().showPage_org_tplDivision_edit(__selectedItem);
	}

	public void onBtnCopy()
	{
		if (__selectedItem == null) return;

		// The copy keeps this list's organization id, which the add screen then assigns to the
		// copied template.
		getUICtrl().showPage_org_tplDivision_add(__id, __selectedItem);
	}

	public void onBtnDelete()
	{
		if (__selectedItem == null) return;

		getUICtrl().popupQuestion("org_tpl_division_list_popup_delete_title", "org_tpl_division_list_popup_delete_content", (bool _ok) => {
			if (_ok)
			{
				// The list reloads after the call whatever error code comes back.
				getApp().org_deleteTplDivision(__selectedItem.getId(), (int _error) => {
					reloadContent(true);
				});
			}
		});
	}
}
