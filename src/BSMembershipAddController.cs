/*
 * Runs the screen that adds or edits a membership. Opening reads the navigation params into
 * fields, writes them back to the current screen's params, shows the screen, then passes a
 * membership to the view. Submitting calls the app's add or edit registration, chosen by the edit
 * flag. Both calls report to one handler, which returns to the previous screen on code 0 and shows
 * an error popup otherwise.
 */
using System;
using System.Collections.Generic;

public class BSMembershipAddController : BSAdminAppScreenPageFormCtrl {
	public const string PARAM_ID_PARENT	= "id_parent";
	public const string PARAM_IS_EDIT	= "is_edit";
	public const string PARAM_ITEM		= "item";
	public const string PARAM_PAGE		= "page";

	protected bool __isEdit;

	protected string __idParent	= "";
	protected string __page		= "";

	public BSMembershipAddController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {}


	// Screen //
	override public string getScreenCode() { return "page_membership_add"; }


	// Params //
	protected void initFromParams(Dictionary<string, object> _params) {
		if(_params == null) _params = new Dictionary<string, object>();

		// With no parent key, the currently selected organization is used instead. A value that is
		// not a string becomes null through the as cast.
		string		_idParent	= _params.ContainsKey(BSMembershipAddController.PARAM_ID_PARENT) ? _params[BSMembershipAddController.PARAM_ID_PARENT] as string : getUICtrl().getSelectedOrganization();
		// A present value must be a boxed bool, or this cast throws.
		bool		_isEdit		= _params.ContainsKey(BSMembershipAddController.PARAM_IS_EDIT) ? (bool)_params[BSMembershipAddController.PARAM_IS_EDIT] : false;
		BSMembership	_item	= _params.ContainsKey(BSMembershipAddController.PARAM_ITEM) ? _params[BSMembershipAddController.PARAM_ITEM] as BSMembership : null;
		string		_page		= _params.ContainsKey(BSMembershipAddController.PARAM_PAGE) ? _params[BSMembershipAddController.PARAM_PAGE] as string : "";

		updateParams(_idParent, _isEdit, _item, _page);
	}
	protected void updateHistoryParams() {
		getUICtrl().updateCurrentScreenParamsValue(BSMembershipAddController.PARAM_ID_PARENT, __idParent);
		getUICtrl().updateCurrentScreenParamsValue(BSMembershipAddController.PARAM_IS_EDIT, __isEdit);
		getUICtrl().updateCurrentScreenParamsValue(BSMembershipAddController.PARAM_ITEM, __item);
		getUICtrl().updateCurrentScreenParamsValue(BSMembershipAddController.PARAM_PAGE, __page);
	}
	protected void updateParams(string _idParent, bool _isEdit, BSMembership _item, string _page) {
		__idParent	= _idParent;
		__isEdit	= _isEdit;
		__item		= _item;
		__page		= _page;

		// Only a non-empty parent id changes the selected organization, so an empty one leaves the
		// current selection as it is.
		if(!ISString.IsEmpty(__idParent)) getUICtrl().setSelectedOrganization(__idParent);

		// Writes the resolved values, including any fallback parent id, into the current screen's
		// params.
		updateHistoryParams();
	}


	// Open //
	override protected void openRaw(Dictionary<string, object> _params=null, bool _fromReload=false) {
		initFromParams(_params);

		initHeaders("");

		getUICtrl().setTopBarTitle(__isEdit ? "membership_add_topbar_title_edit" : "membership_add_topbar_title_add", true);

		getView().showScreen();

		__app.onScreenOpened(getScreenCode(), "");

		loadItem();
	}


	// Item //
	protected void loadItem() {
		loadAdditionalData(delegate(Dictionary<string, object> _moreData) {
			// With no item passed, a new membership is built for the parent id, so the form always
			// receives an object.
			if(__item == null) __item = new BSMembership(__idParent);

			getView().initForObject(__item, !__isEdit, "", false, __page, _moreData);
		});
	}
	protected void loadAdditionalData(Action<Dictionary<string, object>> _callback) {
		Dictionary<string, object> _infos = new Dictionary<string, object>();
		// Calls back at once with an empty dictionary.
		_callback(_infos);
	}


	// Apply changes //
	override protected void applyChanges(Dictionary<string, string> _values) {
		if(!__isEdit) {
			getApp().registration_addMembership(_values, manageApplyReturn);
		} else {
			// Editing needs the item's id, which loadItem has already set.
			getApp().registration_editMembership(__item.getId(), _values, manageApplyReturn);
		}
	}
	protected void manageApplyReturn(int _error) {
		if(_error == 0) {
			gotoPreviousScreen("", null);
		} else {
			getUICtrl().popupInformation("membership_add_popup_error_title", "membership_add_popup_error_content", null, "", true);
		}
	}
}
