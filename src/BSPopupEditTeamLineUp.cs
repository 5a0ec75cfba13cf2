/*
 * Lets the user move team roster members into and out of a heat participant's lineup, edit each
 * lineup entry's number, position and game status, and then hand the lineup back through a
 * callback. init copies the roster, the lineup map (user id to exported override data) and the
 * sport from the heat participant, then refreshLists builds both lists from that state. Every
 * change updates __lineup and then calls refreshLists, so the lineup dictionary is the state both
 * lists are redrawn from. Each edit hides this popup while a second input popup is shown, and
 * shows it again in that popup's callback. Closing or confirming hides the popup and queues the
 * callback with the lineup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSPopupEditTeamLineUp : ISPopupModule
{
	//--------------------------------------------------
	// Constants
	//--------------------------------------------------
	public const string PARAM_CALLBACK = "callback";
	/// <summary>
	/// Both keys are read with the dictionary indexer in init, so a call that leaves either key out
	/// throws KeyNotFoundException.
	/// </summary>
	public const string PARAM_HEAT_PARTICIPANT = "heat_participant";

	/// <summary>
	/// Keys of the options in the action dropdown built by onLineupClick; its callback compares the
	/// chosen key against them.
	/// </summary>
	protected const string ACTION_REMOVE = "remove";
	protected const string ACTION_EDIT_NUMBER = "edit_number";
	protected const string ACTION_EDIT_POSITION = "edit_position";
	protected const string ACTION_EDIT_STATUS = "edit_status";
    
    //--------------------------------------------------
    // Declarations
    //--------------------------------------------------
	public GameObject m_btnRemove;
    public GameObject m_btnEdit;

	public ISUIVerticalLayout m_listRoster;
	public ISUIVerticalLayout m_listLineup;

	public BSText m_lblLineup;

	protected BSApp.Sport __sport;
	protected System.Action<bool, Dictionary<string, string>> __callback;

	protected List<BSUserRoster> __roster = new List<BSUserRoster>();
	/// <summary>
	/// Keyed by user id, with each value being the string returned by exportOverrideData for that
	/// member at the time it was added or last edited.
	/// </summary>
	protected Dictionary<string, string> __lineup = new Dictionary<string, string>();
	
    //--------------------------------------------------
    // ISPopupModule implementation
    //--------------------------------------------------
    public override string getName()
    {
        return "";
    }
    
    //--------------------------------------------------
    // Init
    //--------------------------------------------------
    protected override void init(Dictionary<string, object> _params)
    {
		// The as cast yields null for a value of another type; callCallback checks for null before
		// queueing.
		__callback = _params[PARAM_CALLBACK] as System.Action<bool, Dictionary<string, string>>;
		BSEventMgtHeatParticipant heatParticipant = _params[PARAM_HEAT_PARTICIPANT] as BSEventMgtHeatParticipant;
		// With no heat participant there is nothing to edit, so the popup closes at once through
		// onBtnClose, which also reports false to the callback.
		if(heatParticipant == null)
		{
			onBtnClose();
			return;
		}

		__roster = heatParticipant.getRoster(true);
		__lineup = heatParticipant.getLineup(true);
		__sport = heatParticipant.getSport();

        refreshLists();
    }

    protected void refreshLists()
    {
		// Both layouts are emptied first; without this every refresh would add a second copy of
		// each row.
		m_listRoster.emptyLayout(true);
		m_listLineup.emptyLayout(true);

		//Process roster
		for(int i = 0;i<__roster.Count;i++)
		{
			string userId = __roster[i].getIdUser();
			// Members already keyed in __lineup are skipped here, so a member added to the lineup
			// leaves the roster list on the next refresh.
			if(!__lineup.ContainsKey(userId))
			{
				__roster[i].clearOverride();
				addRosterToList(__roster[i], m_listRoster, true);
			}
		}

		// The lineup rows come from BuildFinalLineup with "all", and the size of that result
		// drives the status label and its style.
		List<BSUserRoster> finalLineup = BSPlayConfiguration.BuildFinalLineup(__roster, __lineup, "all");
		for(int i = 0;i<finalLineup.Count;i++)
		{
			addRosterToList(finalLineup[i], m_listLineup, false);
		}

		string lineupStatus = "";
		// Error style while the lineup is short of the sport's on-court count, e.g. 4 entries when
		// that count is 5 give txt_error, and 5 or more give txt_info.
		string lineupStatus_style = ((finalLineup.Count < BSSports.GetNbPlayersOnCourtForSport(__sport)) ? "txt_error" : "txt_info");
		// 0 entries show the empty text, 1 the single text, and anything larger the multi text
		// with %v replaced by the count, e.g. 7.
		if(finalLineup.Count == 0)
		{
			lineupStatus = ISLocalization.Localize("headjudge_scoring_popup_editlineup_lineup_status_empty");
		}
		else if(finalLineup.Count == 1)
		{
			lineupStatus = ISLocalization.Localize("headjudge_scoring_popup_editlineup_lineup_status_single");
		}
		else
		{
			lineupStatus = ISLocalization.LocalizeAndReplace("headjudge_scoring_popup_editlineup_lineup_status_multi", finalLineup.Count, "%v");
		}
		m_lblLineup.setText(lineupStatus, false);
		m_lblLineup.setStyle(lineupStatus_style);
    }

	/// <summary>
	/// Builds one row from the list-item prefab and wires its click to onRosterClick or
	/// onLineupClick, depending on _isRoster. If creation returns null or the object lacks
	/// BSListItem_roster, the row is not added to the list.
	/// </summary>
	protected void addRosterToList(BSUserRoster _item, ISUIVerticalLayout _list, bool _isRoster)
	{
        //Create instance
        GameObject obj = ISUIController.Instance.createGameObject("list_item_roster_light", ISUIController.PrefabType.ListItem, _list.gameObject);
		if(obj != null)
		{
			BSListItem_roster item = obj.GetComponent<BSListItem_roster>();
			if(item != null)
			{
                //Init default attributs
				_list.addItem(obj);
				if(_isRoster)
				{
					// The anonymous delegate captures _item, so each row reports its own member
					// when clicked.
					item.onClick.AddListener(delegate() { onRosterClick(_item); });
				}
				else
				{
					item.onClick.AddListener(delegate() { onLineupClick(_item); });
				}
				
				//Init object
				item.setItem(_item);
			}
		}
	}

	public void onRosterClick(BSUserRoster _item)
	{
		// The first nbMin members added get game status 0 and later ones get 1, e.g. with nbMin 5
		// and 4 entries already present the new member gets 0, and with 5 present it gets 1.
		int nbMin = BSSports.GetNbPlayersOnCourtForSport(__sport);
		int current = __lineup.Count;

		int gameStatus = (current < nbMin) ? 0 : 1;
		_item.setGameStatus(gameStatus);

		// Dictionary.Add throws on a duplicate key, but refreshLists only puts members that are
		// missing from __lineup in the roster list.
		__lineup.Add(_item.getIdUser(), _item.exportOverrideData());

		refreshLists();
	}

	public void onLineupClick(BSUserRoster _item)
	{
		// Maps option keys to localized labels for the dropdown; the chosen key comes back as
		// _action.
		Dictionary<string, string> actions = new Dictionary<string, string>();
		actions.Add(ACTION_REMOVE, ISLocalization.Localize("headjudge_scoring_popup_editlineup_action_remove"));
		actions.Add(ACTION_EDIT_NUMBER, ISLocalization.Localize("headjudge_scoring_popup_editlineup_action_edit_number"));
		actions.Add(ACTION_EDIT_POSITION, ISLocalization.Localize("headjudge_scoring_popup_editlineup_action_edit_position"));
		actions.Add(ACTION_EDIT_STATUS, ISLocalization.Localize("headjudge_scoring_popup_editlineup_action_edit_status"));

        // Hidden while the dropdown is open; the callback shows it again first, whether the user
        // confirms or cancels.
        gameObject.SetActive(false);
		BSAdminAppUI.GetInstance().popupInputDropDown("headjudge_scoring_popup_editlineup_action_popup_title", "headjudge_scoring_popup_editlineup_action_popup_content", 
		actions, "", delegate(bool _ok, string _action)
		{
            gameObject.SetActive(true);

			if(_ok)
			{
				// A key that matches none of the four actions does nothing.
				if(_action == ACTION_REMOVE) removeItemFromLineup(_item);
				else if(_action == ACTION_EDIT_NUMBER) editItemNumber(_item);
				else if(_action == ACTION_EDIT_POSITION) editItemPosition(_item);
				else if(_action == ACTION_EDIT_STATUS) editItemStatus(_item);

			}
		});
	}

	protected void removeItemFromLineup(BSUserRoster _item)
	{
		// Removing an absent key does nothing; after the refresh, a removed member shows up in the
		// roster list again.
		__lineup.Remove(_item.getIdUser());
		
		refreshLists();
	}

	protected void editItemNumber(BSUserRoster _item)
	{
		int currentValue = _item.getNumber();
		// A negative number is offered as 0 in the input.
		if(currentValue < 0) currentValue = 0;

        gameObject.SetActive(false);
        
		BSAdminAppUI.GetInstance().popupInputInt("headjudge_scoring_popup_editlineup_edit_number_title", "headjudge_scoring_popup_editlineup_edit_number_content", "", currentValue, false,
		delegate(bool _ok, int _newNumber)
		{
            gameObject.SetActive(true);

			// An unchanged value leaves the lineup alone; otherwise the override is set and the
			// member is exported again, so the stored entry carries the new number.
			if(_ok && _item.getNumber() != _newNumber)
			{
				_item.setNumberOverride(_newNumber);
				// The indexer overwrites the member's existing entry instead of throwing as Add
				// would.
				__lineup[_item.getIdUser()] = _item.exportOverrideData();
				refreshLists();
			}
		});
	}

	protected void editItemPosition(BSUserRoster _item)
	{
		// Captured before the popup opens, so the change check in the callback compares against
		// the position shown to the user.
		string currentPosition = _item.getPosition();
        
		Dictionary<string, string> values = BSApp.Instance.getOptionsForSportPositions(__sport);

		gameObject.SetActive(false);

		BSAdminAppUI.GetInstance().popupInputDropDown("headjudge_scoring_popup_editlineup_edit_position_title", "headjudge_scoring_popup_editlineup_edit_position_content", 
		values, currentPosition, delegate(bool _ok, string _newPosition)
		{
            gameObject.SetActive(true);

			if(_ok && currentPosition != _newPosition)
			{
				_item.setPositionOverride(_newPosition);
				__lineup[_item.getIdUser()] = _item.exportOverrideData();
				refreshLists();
			}
		});
	}

	protected void editItemStatus(BSUserRoster _item)
	{
		int currentValue = _item.getGameStatus();

		Dictionary<string, string> actions = new Dictionary<string, string>();
		// Status keys are the strings "0" to "2" so they can serve as dropdown keys; the callback
		// parses the chosen key back to an int.
		actions.Add("0", ISLocalization.Localize("common_roster_game_status_0"));
		actions.Add("1", ISLocalization.Localize("common_roster_game_status_1"));
		actions.Add("2", ISLocalization.Localize("common_roster_game_status_2"));

		gameObject.SetActive(false);

		BSAdminAppUI.GetInstance().popupInputDropDown("headjudge_scoring_popup_editlineup_edit_gamestatus_title", "headjudge_scoring_popup_editlineup_edit_gamestatus_content", 
		actions, currentValue.ToString(), delegate(bool _ok, string _newValue)
		{
            gameObject.SetActive(true);

			// Parsing runs even on cancel, but the result is applied only when _ok is true and it
			// differs from the current status.
			int status = ISString.ParseInt(_newValue);
			if(_ok && currentValue != status)
			{
				_item.setGameStatus(status);
				__lineup[_item.getIdUser()] = _item.exportOverrideData();
				refreshLists();
			}
		});
	}

	//Callbacks
	public override void onBtnClose()
	{
		callCallback(false);
	}

	public void onBtnOk()
	{
		callCallback(true);
	}

	/// <summary>
	/// The popup is hidden before the callback is queued. The callback receives the __lineup
	/// dictionary itself, with the same edits on OK and on close.
	/// </summary>
	protected void callCallback(bool _ok)
	{
		closePopup();
		
		if(__callback != null)
		{
			ISEventProcessor.QueueEvent<Dictionary<string, string>>(__callback, _ok, __lineup);
		}
    }

    //Hide popup
	protected override void closePopup()
	{
		hide();
    }

	//Update methods
	public void onBtnAddAll()
	{
		// Uses the same status rule as onRosterClick, member by member in roster order, re-reading
		// the count after each add; e.g. with nbMin 5, an empty lineup and 7 members not yet in
		// it, the first 5 get 0 and the last 2 get 1.
		int nbMin = BSSports.GetNbPlayersOnCourtForSport(__sport);

		int current = 0;
		for(int i = 0;i<__roster.Count;i++)
		{
			string userId = __roster[i].getIdUser();
			if(!__lineup.ContainsKey(userId))
			{
				current = __lineup.Count;
				int gameStatus = (current < nbMin) ? 0 : 1;
				__roster[i].setGameStatus(gameStatus);

				__lineup.Add(__roster[i].getIdUser(), __roster[i].exportOverrideData());
			}
		}

		refreshLists();
	}

	public void onBtnRemoveAll()
	{
		// After clearing, every roster member is listed on the roster side again.
		__lineup.Clear();
		refreshLists();
	}

}
