/*
 * Drives a form for adding or editing a membership type under a parent membership. Screen params
 * give the parent id, the edit flag, an existing item and the form page, and these are copied into
 * fields and written back into the history params. After opening, loadItem creates an empty type
 * for the parent when no item was passed and then initializes the form. applyChanges sends the
 * submitted values to the add or edit call. Those replies, like the delete reply, go back on error
 * code 0 and show a popup otherwise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class BSMembershipTypeAddController : BSAdminAppScreenPageFormCtrl
{
	public const string PARAM_ID_PARENT = "id_parent";
	public const string PARAM_IS_EDIT = "is_edit";
	public const string PARAM_ITEM = "item";
	public const string PARAM_PAGE = "page";

	protected bool __isEdit;
	protected string __idParent = "";
	protected string __page = "";

	public BSMembershipTypeAddController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{}

	public override string getScreenCode()
	{
		return "page_membership_type_add";
	}

	protected void initFromParams(Dictionary<string, object> _params)
	{
		string idParent = _params.ContainsKey(PARAM_ID_PARENT) ? _params[PARAM_ID_PARENT] as string : "";
		// The edit flag is unboxed with a direct cast, so a present value must be a bool; an
		// absent key means add mode.
		bool isEdit = _params.ContainsKey(PARAM_IS_EDIT) ? (bool)_params[PARAM_IS_EDIT] : false;
		BSMembershipType item = _params.ContainsKey(PARAM_ITEM) ? _params[PARAM_ITEM] as BSMembershipType : null;
		string page = _params.ContainsKey(PARAM_PAGE) ? _params[PARAM_PAGE] as string : "";
		updateParams(idParent, isEdit, item, page);
	}

	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_PARENT, __idParent);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_IS_EDIT, __isEdit);
		// The item object itself is stored in the history params alongside the plain values.
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ITEM, __item);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_PAGE, __page);
	}

	protected void updateParams(string _idParent, bool _isEdit, BSMembershipType _item, string _page)
	{
		__idParent = _idParent;
		__isEdit = _isEdit;
		__item = _item;
		__page = _page;
		updateHistoryParams();
	}

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);

		initHeaders("");
		getUICtrl().setTopBarTitle(__isEdit ? "membership_type_add_topbar_title_edit" : "membership_type_add_topbar_title_add", true);

		getView().showScreen();
		__app.onScreenOpened(getScreenCode(), "");

		loadItem();
	}

	protected void loadItem()
	{
		loadAdditionalData(
			(Dictionary<string, object> _moreData) =>
				{
					// When no item was passed in, a new type is created for the parent id, so add
					// mode still has an object to fill.
					if (__item == null)
					{
						__item = new BSMembershipType(__idParent);
					}
				
					// The flag passed here is true only in add mode.
					getView().initForObject(__item, !__isEdit, "", false, __page, _moreData);
					if (__isEdit)
						getView().addButton("membership_type_add_btn_delete", onBtnDelete);
				}
		);
	}

	protected void loadAdditionalData(Action<Dictionary<string, object>> _callback)
	{
		// Nothing extra is loaded. The callback runs synchronously with an empty dictionary, so
		// the form is built before loadItem returns.
		Dictionary<string, object> moreData = new Dictionary<string, object>();
		_callback(moreData);
	}

	protected override void applyChanges(Dictionary<string, string> _values)
	{
		// Add mode sends only the form values, while edit mode also needs the existing item's id.
		if (!__isEdit)
		{
			getApp().registration_addMembershipType(_values, manageApplyReturn);
			return;
		}

		getApp().registration_editMembershipType(__item.getId(), _values, manageApplyReturn);
	}

	protected void manageApplyReturn(int _error)
	{
		if (_error == 0)
		{
			gotoPreviousScreen();
		}
		else
		{
			getUICtrl().popupInformation("membership_type_add_popup_error_title", "membership_type_add_popup_error_content");
		}
	}	

	public void onBtnDelete()
	{
		BSMembershipType obj = __item as BSMembershipType;
		// If no membership type is held, the method returns without asking for confirmation.
		if (obj == null) return;

		getUICtrl().popupQuestion("membership_type_add_delete_confirm_title", "membership_type_add_delete_confirm_content",
			(bool ok) =>
				{
					if (ok)
					{
						// The delete call passes the type's own membership id along with its id.
						// Code 0 goes back, -3 shows the 'used' message, and any other code shows
						// the generic one.
						getApp().registration_deleteMembershipType(obj.getId(), obj.getIdMembership(),
							(int _error) =>
								{
									if (_error == 0)
									{
										gotoPreviousScreen();
									}
									else if (_error == -3)
									{
										getUICtrl().popupInformation("membership_type_add_popup_error_title", "membership_type_add_delete_popup_error_content_used");
									}
									else
									{
										getUICtrl().popupInformation("membership_type_add_popup_error_title", "membership_type_add_delete_popup_error_content_other");
									}
								}
						);
					}
				}
		);
	}
}
