/*
 * Lists the age classes of one organization and lets users who may edit templates rename or delete
 * the selected one. The organization id comes from the id param, falls back to the app's root
 * organization, and is written back to the history params. Each reload clears the selection and
 * disables the edit menu before it fetches the classes. Clicking an item stores it in
 * __selectedItem, and the edit and delete handlers act on that item.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSOrgAgeClassListController : BSAdminAppScreenPageListCtrl
{
	public const string PARAM_ID = "id";

	protected new BSOrgAgeClassListView getView()
	{
		return __view as BSOrgAgeClassListView;
	}

	/// <summary>
	/// Item picked for editing. It is reset to null on every reload, and while it is null the edit
	/// and delete handlers do nothing.
	/// </summary>
	protected BSOrganizationDivision __selectedItem = null;

	public BSOrgAgeClassListController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) { }
	
	public override string getScreenCode() 
	{
		return "page_org_ageclass_list";
	}
		
	protected void initFromParams(Dictionary<string, object> _params)
	{
		string id = _params.ContainsKey(PARAM_ID) ? _params[PARAM_ID] as string : getApp().getRootIdOrganization();
		
		updateParams(id);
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
	
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);
		
		initHeaders("");

		// The add button, which targets page_org_ageclass_add, is shown only to users who can edit
		// templates.
		if(BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.CanEditTemplates))
		{
			getUICtrl().initTopBarActionBtn(BSTopBarController.BtnAction.Add, "page_org_ageclass_add", "right", null);
		}

		getView().open();
		
		__app.onScreenOpened(getScreenCode(), "");
		
		reloadContent(false);
	}

	protected override void reloadContentRaw(bool _manualReload = false)
	{
		__selectedItem = null;
		getView().activateMenu(false);
		getApp().org_getAgeClasses(__id, reloadContent_back);
	}

	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		if(BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.CanEditTemplates))
		{
			__selectedItem = _item as BSOrganizationDivision;
			getView().activateMenu(true, __selectedItem.getName());
			getView().setSelected(__selectedItem, true);
		}
	}
	
	public void onBtnEdit(string _name)
	{
		if(__selectedItem == null)
		{
			return;
		}

		if(ISString.IsEmpty(_name))
		{
			getUICtrl().popupInformation("org_tpl_division_add_popup_edit_empty_title", "org_tpl_division_add_popup_edit_empty_content");
			return;
		}

		getApp().org_editAgeClassName(__selectedItem.getId(), _name, (int _error) => {
			// On success the local item is renamed and its row refreshed without reloading the
			// list, and the selection is applied again after the refresh.
			if(_error == 0)
			{
				__selectedItem.setName(_name);
				getView().refreshItem(__selectedItem);
				getView().setSelected(__selectedItem, true);
			}
			else
			{
				getUICtrl().popupInformation("org_tpl_division_add_popup_edit_error_title", "org_tpl_division_add_popup_edit_error_content");
			}
		});
	}

	public void onBtnDelete()
	{
		if(__selectedItem == null)
		{
			return;
		}

		getUICtrl().popupQuestion("org_ageclass_list_popup_confirm_delete_title", "org_ageclass_list_popup_confirm_delete_content", (bool _ok) => {
			if(_ok)
			{
				getApp().org_deleteAgeClass(__selectedItem.getId(), (int _error) => {
					if(_error == 0)
					{
						reloadContent(true);
					}
					else
					{
						// An error code of -1 selects the in-use message, and any other nonzero
						// code gets the generic one.
						string errMsg = (_error == -1) ? "org_ageclass_list_popup_confirm_delete_error_inuse" : "org_ageclass_list_popup_confirm_delete_error";
						getUICtrl().popupInformation("org_ageclass_list_popup_confirm_delete_title", errMsg);
					}
				});
			}
		});
	}
}
