/*
 * Lists the heat draw templates of one organization, using the root organization when no id is
 * passed. Each reload clears the selection and disables the menu before the app fetches the list.
 * With template-edit rights, a click selects a template and enables its buttons. Besides editing
 * and deleting the template, the user can open the draws stored in it through the shared heat draw
 * list screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSOrgTplHeatDrawListController : BSAdminAppScreenPageListCtrl
{

	public const string PARAM_ID = "id";

	protected BSOrganizationTplHeatDraw __selectedItem;

	//****************************************************//
	// CONSTRUCTOR & UPDATE
	//****************************************************//
	public BSOrgTplHeatDrawListController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	//****************************************************//
	// INIT & RELOAD
	//****************************************************//
	public override string getScreenCode()
	{
		return "page_org_tpl_heatdraw_list";
	}

	protected BSOrgTplHeatDrawListView getView()
	{
		return __view as BSOrgTplHeatDrawListView;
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

		// Without template-edit rights neither the add button nor item selection is offered.
		if (BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.CanEditTemplates))
		{
			getUICtrl().initTopBarActionBtn(BSTopBarController.BtnAction.Add, "page_org_tpl_heatdraw_add");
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
		// The selection is reset before fetching so that the buttons do not act on a template from
		// the previous list.
		__selectedItem = null;
		getView().activateMenu(false);

		getApp().org_getListTplHeatDraw(__id, reloadContent_back);
	}

	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		if (!BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.CanEditTemplates)) return;

		__selectedItem = _item as BSOrganizationTplHeatDraw;

		getView().setSelected(__selectedItem, true);
		getView().activateMenu(true);
	}

	//****************************************************//
	// FORM METHODS
	//****************************************************//
	public void onBtnEdit()
	{
		if (__selectedItem == null) return;

		getUICtrl().showPage_org_tplHeatDraw_edit(__selectedItem);
	}

	public void onBtnEditDraw()
	{
		if (__selectedItem == null) return;

		// The draws are addressed by prefixing the template id, so template "42" opens
		// "template_42"; the template's scoring type is passed along with -1 and true.
		getUICtrl().showPage_heatDraw_list("template_" + __selectedItem.getId(), __selectedItem.getScoringType(), -1, true);
	}

	public void onBtnDelete()
	{
		if (__selectedItem == null) return;

		getUICtrl().popupQuestion("org_tpl_heatdraw_list_popup_delete_title", "org_tpl_heatdraw_list_popup_delete_content", (bool _ok) => {
			if (_ok)
			{
				// The list reloads whatever error code the delete returns.
				getApp().org_deleteTplHeatDraw(__selectedItem.getId(), (int _error) => {
					reloadContent(true);
				});
			}
		});
	}
}
