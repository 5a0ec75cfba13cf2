/*
 * Edits or deletes one event division. Opening first fetches the reward list. It then looks up the
 * division currently selected in the UI and fills the form with it, passing the rewards as extra
 * data. Applying changes and deleting both go to the server and return to the previous screen on
 * success, or show an error popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSDivisionEditController : BSAdminAppScreenPageFormCtrl
{
	//----------------------------------------------------------------------
	public BSDivisionEditController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	//----------------------------------------------------------------------
	public override string getScreenCode()
	{
		return ("page_division_edit");
	}

	//----------------------------------------------------------------------
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initHeaders("");
		getView().showScreen();
		__app.onScreenOpened(getScreenCode(), "");
		initAdditionalTopBarActions();
		loadItem();
	}

	public override void initAdditionalTopBarActions()
	{
		getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.Delete, onBtnDelete, "right");
	}

	//----------------------------------------------------------------------
	protected void loadItem()
	{
		// The form is initialized only after the rewards request completes, so the extra data is
		// available at init time.
		loadAdditionalData((Dictionary<string, object> _moreData) =>
		{
			// The division id is read from the UI selection when the callback runs, not when the
			// screen opens.
			string id = getUICtrl().getSelectedEventDivision();
			__item = getApp().getDivision(id);
			getView().initForObject(__item, false, _moreData);
		});
	}

	//----------------------------------------------------------------------
	protected void loadAdditionalData(System.Action<Dictionary<string, object>> _callback)
	{
		Dictionary<string, object> moreParams = new Dictionary<string, object>();
		getApp().admin_getListOfRewards((Dictionary<string, string> _rewards) => 
		{
			// The prize-money entry is added only when rewards exist, so the form otherwise gets
			// an empty extra-data dictionary.
			if (_rewards.Count > 0)
			{
				moreParams.Add ("eventdivision_prizemoney", _rewards);
			}
			ISEventProcessor.QueueEvent(_callback, moreParams);
		}, 0);
	}

	//----------------------------------------------------------------------
	protected override void applyChanges(Dictionary<string, string> _values)
	{
		// This uses __item set in loadItem, so it relies on that load having completed.
		getApp().admin_editEventDivision(__item.getId(), _values, (int _error) =>
		{
			if (_error == 0)
			{
				gotoPreviousScreen("", null);
			}
			else
			{
				getUICtrl().popupInformation("division_edit_popup_error_title", "division_edit_popup_error_content", null, "", true);
			}
		});
	}

	//----------------------------------------------------------------------
	public void onBtnDelete()
	{
		getUICtrl().popupQuestion("division_menu_delete_confirm_title", "division_menu_delete_confirm_content", (bool _ok) =>
		{
			if (_ok)
			{
				getApp().admin_deleteEventDivision(__item.getId(), (int _error) =>
				{
					if (_error == 0)
					{
						gotoPreviousScreen("", null);
					}
					else
					{
						// Error -3 gets its own message about participants; every other non-zero
						// code shares a generic one.
						if (_error == -3)
						{
							getUICtrl().popupInformation("division_menu_delete_popup_error_title", "division_menu_delete_popup_error_content_participants", null, "", true);
						}
						else
						{
							getUICtrl().popupInformation("division_menu_delete_popup_error_title", "division_menu_delete_popup_error_content_other", null, "", true);
						}
					}
				});
			}
		}, "", false);
	}
}
