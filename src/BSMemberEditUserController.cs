/*
 * Screen controller for editing one user membership passed in through the screen params. Opening
 * stores the membership, shows the form, then requests the registration info for that membership.
 * The form is filled only when that info contains an entry for the membership's type. Saving sends
 * the edited values to the app and goes back on success.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSMemberEditUserController : BSAdminAppScreenPageFormCtrl
{
	public const string PARAM_ITEM = "item";

	public BSMemberEditUserController(BSApp _app, BSAppUI _uiCtrl) 
		: base(_app, _uiCtrl)
	{
	}

	public override string getScreenCode()
	{
		return "page_member_edit_user";
	}

	protected void initFromParams(Dictionary<string, object> _params)
	{
		// A missing key, or a value that is not a BSUserMembership, leaves the item null.
		BSUserMembership _item = _params.ContainsKey(PARAM_ITEM) ? _params[PARAM_ITEM] as BSUserMembership : null;
		updateParams(_item);
	}
	protected void updateParams(BSUserMembership _item)
	{
		__item = _item;
	}

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);
		initHeaders("");

		getView().showScreen();

		__app.onScreenOpened(getScreenCode(), "");

		loadItem();
	}

	protected void loadItem()
	{
		loadAdditionalData((Dictionary<string, object> _moreData) => 
		{
			getView().initForObject(__item, false, _moreData);
		});
	}
	/// <summary>
	/// Asks for the membership's registration info, then looks up the entry matching the membership
	/// type. If the info or the entry is missing, only an error is logged, so the callback never
	/// runs and the form stays empty.
	/// </summary>
	protected void loadAdditionalData(System.Action<Dictionary<string, object>> _callback)
	{
		Dictionary<string, object> _moreParams = new Dictionary<string, object>();

		string _idMembership = (__item as BSUserMembership).getIdMembership();
		string _idMembershipType = (__item as BSUserMembership).getIdMembershipType();
		getApp().registration_getObjectInfo(_idMembership, "1", "usd", (_membershipInfo) => 
		{
			if (_membershipInfo != null)
			{
				BSRegistrationItem _item = _membershipInfo.findItem(_idMembershipType);
				if (_item != null)
				{
					_moreParams.Add("user_membership_info", _item);
					// The callback is queued through the event processor rather than called
					// directly from inside the request callback.
					ISEventProcessor.QueueEvent(_callback, _moreParams);
					return;
				}
			}

			Debug.LogError("Error while getting the informations");
		}, true);
	}

	protected override void applyChanges(Dictionary<string, string> _values)
	{
		// An error code of 0 means success and returns to the previous screen; any other code
		// keeps the user on the form and shows the error popup.
		getApp().registration_editMembershipUser(__item.getId(), _values, (int _error) => 
		{
			if (_error == 0)
			{
				gotoPreviousScreen();
			}
			else
			{
				getUICtrl().popupInformation("member_edit_user_popup_error_title", "member_edit_user_popup_error_content");
			}
		});
	}
}
