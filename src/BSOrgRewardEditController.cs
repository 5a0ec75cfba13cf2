/*
 * Edits one organization reward: its name and an ordered list of rank values. The reward arrives
 * whole as a screen parameter and is not fetched. Opening stores the reward in history, shows its
 * name, snapshots exportValues() and fills the rank list. Tapping a rank or the add button changes
 * the reward in memory and redraws the list. Nothing reaches the server until saveRaw sends the
 * name and values, either from the edit button or from canClose when the user agrees to save
 * unsaved changes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Firebase.Analytics;

public class BSOrgRewardEditController : BSAdminAppScreenPageListCtrl
{

	/// <summary>
	/// Key under which the screen params and the history carry the reward object itself.
	/// </summary>
	public const string PARAM_OBJECT = "object";

	protected BSOrganizationReward __item;
	/// <summary>
	/// Snapshot of exportValues() from the last full content reload; canClose compares against it
	/// to detect unsaved rank changes.
	/// </summary>
	protected string __initValue = "";

	//****************************************************//
	// CONSTRUCTOR & UPDATE
	//****************************************************//
	public BSOrgRewardEditController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	//****************************************************//
	// INIT & RELOAD
	//****************************************************//
	public override string getScreenCode()
	{
		return "page_org_reward_edit";
	}

	protected BSOrgRewardEditView getView()
	{
		return __view as BSOrgRewardEditView;
	}

	//****************************************************//
	// PARAMS METHODS
	//****************************************************//
	protected void initFromParams(Dictionary<string, object> _params)
	{
		// A missing key and an object of another type both leave the reward null.
		BSOrganizationReward tryObject = _params.ContainsKey(PARAM_OBJECT) ? _params[PARAM_OBJECT] as BSOrganizationReward : null;

		updateParams(tryObject);
	}

	protected void updateHistoryParams()
	{
		// Writes the current reward into the navigation history so that returning to this screen
		// reopens the same object.
		getUICtrl().updateCurrentScreenParamsValue(PARAM_OBJECT, __item);
	}

	protected void updateParams(BSOrganizationReward _item)
	{
		__item = _item;
		updateHistoryParams();
	}

	//****************************************************//
	// NAVIGATION CALLBACKS
	//****************************************************//
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);
		initHeaders("");

		getView().open();
		__app.onScreenOpened(getScreenCode(), "");

		reloadContent();
	}

	//****************************************************//
	// LIST METHODS
	//****************************************************//
	protected override void reloadContentRaw(bool _manualReload = false)
	{
		getView().setName(__item.getName());

		// The snapshot is taken only here, and a successful onBtnEdit calls only reloadRewards, so
		// the snapshot keeps the value from the last full reload.
		__initValue = __item.exportValues();

		reloadRewards();
	}
	
	protected void reloadRewards()
	{
		getView().emptyList();

		List<BSOrganizationRewardRank> ranks = __item.getRewards();

		// The next rank is one past the last entry, and its default value repeats the last entry's
		// value; with no entries it is rank 1 with 1000. For example, a last entry of rank 4 worth
		// 250 offers rank 5 prefilled with 250.
		int rank = 1;
		int defaultvalue = 1000;

		if (ranks.Count > 0)
		{
			rank = ranks[ranks.Count - 1].getRank() + 1;
			defaultvalue = ranks[ranks.Count - 1].getValue();
		}

		getView().refreshNextRank(rank, defaultvalue);

		reloadContent_back(__item.getRewards());
	}

	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		BSOrganizationRewardRank rankBuf = _item as BSOrganizationRewardRank;
		if (rankBuf != null)
		{
			// The popup starts at the rank's current value; cancelling changes nothing.
			getUICtrl().popupInputInt("org_reward_edit_popup_edit_title", "org_reward_edit_popup_edit_form_lbl", "org_reward_edit_popup_edit_form_lbl_todo", rankBuf.getValue(), true, (bool _ok, int _newValue) => {
				if (_ok)
				{
					// Subtracting one turns the rank number into a list index, so rank 3 updates
					// index 2.
					__item.setReward(rankBuf.getRank() - 1, _newValue);
					reloadRewards();
				}
			});
		}
	}

	//****************************************************//
	// RANK
	//****************************************************//
	public void onBtnAddRank(int _value)
	{
		__item.addReward(_value);
		reloadRewards();

		// Scrolls after the list is rebuilt so that the newly appended rank is in view.
		getView().scrollToBottom();
	}

	//****************************************************//
	// FORM
	//****************************************************//
	public void onBtnEdit()
	{
		if (__item == null) return;

		saveRaw((bool _ok) => { if (_ok) reloadRewards(); });
	}

	/// <summary>
	/// Checks the name from the view, then sends the reward's id and values. The callback gets true
	/// only when the server returns error 0. In both failure cases it gets false, only after the
	/// information popup is dismissed.
	/// </summary>
	protected void saveRaw(Action<bool> _callback)
	{
		string name = getView().getName();

		if (!ISString.IsEmpty(name))
		{
			__item.setName(name);

			getApp().org_editReward(__item.getId(), __item.getValues()
			, (int _error) => {
				if (_error != 0)
				{
					getUICtrl().popupInformation("org_reward_edit_popup_edit_error_title", "org_reward_edit_popup_edit_error_content", () => {
						_callback(false);
					});
				}
				else
				{
					_callback(true);
				}
			});
		}
		else
		{
			getUICtrl().popupInformation("org_reward_edit_popup_edit_empty_title", "org_reward_edit_popup_edit_empty_content", () => { _callback(false); });
		}
	}

	public override void canClose(Action<bool> _callback)
	{
		// Changes count as unsaved when the exported values differ from the snapshot or the name
		// field differs from the reward's stored name.
		string currentValue = __item.exportValues();
		if (__initValue != currentValue || __item.getName() != getView().getName())
		{
			getUICtrl().popupQuestion("org_reward_edit_popup_edit_title", "org_reward_edit_popup_edit_ask_before_close", (bool _ok) => {
				if (_ok)
				{
					// Choosing to save passes on the save's own result, so a failed save reports
					// false; declining the save reports true.
					saveRaw((bool _okSave) => { ISEventProcessor.QueueEvent<bool>(_callback, _okSave); });
				}
				else
				{
					ISEventProcessor.QueueEvent<bool>(_callback, true);
				}
			});
		}
		else
		{
			ISEventProcessor.QueueEvent<bool>(_callback, true);
		}
	}
}
