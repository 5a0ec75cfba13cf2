/*
 * Builds a menu screen for one membership. The id comes from the screen params and is written back
 * into the current screen's history params. reloadContentRaw asks the app for the membership, and
 * its callback reloadContent_back fills the view. The entries shown depend on the membership's
 * state: one that isOver gets no add-type, registration discount or link entries and no delete
 * button, and a test membership gets no lock or unlock entry. Menu handlers either open other
 * pages with the stored id or call the app's registration_* methods, whose asynchronous replies
 * reload this screen or go back.
 */
using UnityEngine;
using System.Collections.Generic;


public class BSMembershipMenuController : BSAdminAppScreenPageListCtrl
{
	/// <summary>
	/// Key under which the membership id is read from the screen params and written back to them.
	/// </summary>
	public const string PARAM_ID = "id";

	/// <summary>
	/// Set only by reloadContent_back when a non-null membership arrives, so the handlers that read
	/// it (edit, lock, link, delete) rely on a load having completed.
	/// </summary>
	protected BSMembership __membership;

	public BSMembershipMenuController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{}

	protected BSMembershipMenuView getView()
	{
		return __view as BSMembershipMenuView;
	}

	public override string getScreenCode()
	{
		return "page_membership_menu";
	}

	protected void initFromParams(Dictionary<string, object> _params)
	{
		// A missing key gives an empty id, and a value that is not a string gives null because of
		// the 'as' cast.
		string id = _params.ContainsKey(PARAM_ID) ? _params[PARAM_ID] as string : "";
		updateParams(id);
	}

	protected void updateHistoryParams()
	{
		// Writes the id into the current screen's params, so reopening the screen from history
		// targets the same membership.
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID, __id);
	}

	protected void updateParams(string _id)
	{
		__id = _id;
		updateHistoryParams();
	}

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		// Params must be read first, because onScreenOpened and reloadContent both use __id.
		initFromParams(_params);

		initHeaders("");

		getView().showScreen();
		__app.onScreenOpened(getScreenCode(), __id);

		reloadContent(_fromReload);
	}

	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		// Items in this list are the membership types added by addType, so a click opens the type
		// edit page with an empty page argument.
		getUICtrl().showPage_membershipType_edit(_item as BSMembershipType, "");
	}
		
	protected override void reloadContentRaw(bool _manualReload = false)
	{
		// get membership
		getApp().registration_getMembership(__id, reloadContent_back);
	}

	protected void reloadContent_back(BSMembership _membership)
	{
		// reloadDone runs before the early returns, so the reload is marked finished even when
		// nothing is shown.
		reloadDone();

		if (!isViewInit()) return;

		// A null reply shows an error popup and leaves __membership and the view untouched.
		if (_membership == null)
		{
			getUICtrl().popupInformation("membership_menu_popup_error_title", "membership_menu_popup_error_no_content");
			return;
		}

		__membership = _membership;

		// A membership that isOver is treated as read-only: the add-type entry, the registration
		// discount and link entries, and the delete button below are all skipped.
		bool readOnly = __membership.isOver();

		// get title
		getUICtrl().setTopBarTitle(__membership.getName(), false);

		getView().addMenu("membership_menu_btn_edit", BSListItem_menu.MenuIcon.edit, onMenuEdit);

		// A private membership shows an unlock entry, and any other shows a lock entry; test
		// memberships show neither.
		if (!__membership.getIsTest())
		{
			if (__membership.getIsPrivate())
				getView().addMenu("membership_menu_btn_unlock", BSListItem_menu.MenuIcon.locked, onMenuUnlock);
			else
				getView().addMenu("membership_menu_btn_lock", BSListItem_menu.MenuIcon.unlocked, onMenuLock);
		}

		// ====== TYPES =====
		getView().addSeparator("membership_menu_separator_types", true, true, "list_separator_label");
		List<BSMembershipType> types = __membership.getTypes();
		int nb = types.Count;
		for (int i=0; i<nb; i++)
			getView().addType(types[i]);

		if (!readOnly)
			getView().addMenu("membership_menu_btn_add_type", BSListItem_menu.MenuIcon.heats, onMenuAddType);

		if (getApp().currentOrganizationUseRegistration())
		{
			BSDelegationRegistrationRules.RegistrationStatus regStatus = __membership.getRegistrationStatus();
			// The separator key is built from the status name, so status externe gives
			// "membership_menu_separator_registration_externe".
			string separatorReg = "membership_menu_separator_registration_" + regStatus.ToString();
			getView().addSeparator(separatorReg, true, true, "list_separator_label");

			// The discount and link entries need a writable membership whose status is not
			// externe, while the orders entry below is added in every case.
			if (!readOnly && regStatus != BSDelegationRegistrationRules.RegistrationStatus.externe)
			{
				getView().addMenu("membership_menu_btn_reg_discounts", BSListItem_menu.MenuIcon.none, onMenuRegDiscounts);

				getView().addMenu("membership_menu_btn_reg_link", BSListItem_menu.MenuIcon.none, onMenuRegFormUrl);
			}

			getView().addMenu("membership_menu_btn_reg_orders", BSListItem_menu.MenuIcon.none, onMenuRegOrders);
		}

		if (!readOnly)
			getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.Delete, onMenuDelete, "right");
	}

	public void onMenuRegDiscounts()
	{
		getUICtrl().showPage_eventReg_discounts(__id, 1);
	}

	public void onMenuRegFormUrl()
	{
		getUICtrl().popupInformation("membership_type_add_registration_link_title", "membership_type_add_registration_link_content");
		// The link is built from the loaded membership's id and then copied to the clipboard.
		string url = BSAdminAppConfig.GetURL_iFrameRegistration(__membership.getId(), false);
		BSAdminApp.Instance.copyToClipboard(url);
	}

	public void onMenuRegOrders()
	{
		getUICtrl().showPage_eventReg_orders(__id, 1);
	}

	public void onMenuUnlock()
	{
		setMembershipActive(true);
	}

	public void onMenuLock()
	{
		setMembershipActive(false);
	}

	protected void setMembershipActive(bool _isPublic)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		// Unlock sends is_open "1" and lock sends "0".
		values.Add("is_open", _isPublic ? "1" : "0");
		getApp().registration_editMembership(__membership.getId(), values,
			(int _error) =>
				{
					// The screen reloads whatever error code comes back, so the menu reflects the
					// server's current lock state.
					reloadContent(true);
				}
		);
	}

	public void onMenuEdit()
	{
		getUICtrl().showPage_membership_edit(__membership, "");
	}

	public void onMenuAddType()
	{
		getUICtrl().showPage_membershipType_add(__id);
	}

	public void onMenuDelete()
	{
		getUICtrl().popupQuestion("membership_menu_delete_confirm_title", "membership_menu_delete_confirm_content",
			(bool _ok) =>
				{
					if (_ok)
					{
						getApp().registration_deleteMembership(__id, __membership.getOrganizationId(),
							(int _error) =>
								{
									// Code 0 returns to the previous screen, -3 shows the 'used'
									// error text, and any other code shows the generic one.
									if (_error == 0)
									{
										getUICtrl().gotoPreviousScreen();
									}
									else if (_error == -3)
									{
										getUICtrl().popupInformation("membership_menu_popup_error_title", "membership_menu_delete_popup_error_content_used");
									}
									else
									{
										getUICtrl().popupInformation("membership_menu_popup_error_title", "membership_menu_delete_popup_error_content_other");
									}
								}
						);
					}
				}
		);
	}
}
