/*
 * Lists the reward definitions of one organization and lets users with template-edit rights pick
 * one to edit, copy or delete. The organization id comes from the params, or from the root
 * organization when absent, and is saved back into history. Each reload clears the selection and
 * disables the menu before asking the app for the list. A click with edit rights selects the item
 * and enables the menu, and the edit, copy and delete handlers then act on that item.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSOrgRewardListController : BSAdminAppScreenPageListCtrl
{

	public const string PARAM_ID = "id";

	protected BSOrganizationReward __selectedItem;

	//****************************************************//
	// CONSTRUCTOR & UPDATE
	//****************************************************//
	public BSOrgRewardListController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	//****************************************************//
	// INIT & RELOAD
	//****************************************************//
	public override string getScreenCode()
	{
		return "page_org_reward_list";
	}

	protected BSOrgRewardListView getView()
	{
		return __view as BSOrgRewardListView;
	}

	//****************************************************//
	// PARAMS METHODS
	//****************************************************//
	protected void initFromParams(Dictionary<string, object> _params)
	{
		// Without an id parameter the root organization is used.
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

		// The add button is offered only with template-edit rights; item clicks are also ignored
		// without them, so the menu stays disabled.
		if (BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.CanEditTemplates))
		{
			getUICtrl().initTopBarActionBtn(BSTopBarController.BtnAction.Add, "page_org_reward_add");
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
		// The selection is cleared first so that the buttons do not act on an item from the
		// previous list.
		__selectedItem = null;
		getView().activateMenu(false);

		getApp().org_getListReward(__id, reloadContent_back);
	}

	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		if (!BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.CanEditTemplates)) return;

		__selectedItem = _item as BSOrganizationReward;

		getView().setSelected(__selectedItem, true);
		getView().activateMenu(true);
	}

	//****************************************************//
	// FORM METHODS
	//****************************************************//
	public void onBtnEdit()
	{
		if (__selectedItem == null) return;

		getUICtrl().showPage_org_reward_edit(__selectedItem);
	}

	public void onBtnCopy()
	{
		if (__selectedItem == null) return;

		// Copy opens the add screen with the current organization and the selected reward as the
		// item to start from.
		getUICtrl().showPage_org_reward_add(__id, __selectedItem);
	}

	public void onBtnDelete()
	{
		if (__selectedItem == null) return;

		getUICtrl().popupQuestion("org_reward_list_popup_delete_title", "org_reward_list_popup_delete_content", (bool _ok) => {
			if (_ok)
			{
				// On success the list reloads, which also drops the selection; any non-zero error
				// shows the delete error popup and leaves the list as it is.
				getApp().org_deleteReward(__selectedItem.getId(), (int _error) => {
					if (_error == 0)
					{
						reloadContent(true);
					}
					else
					{
						getUICtrl().popupInformation("org_reward_list_popup_delete_title", "org_reward_list_popup_delete_error_used");
					}
				});
			}
		});
	}
}
