/*
 * Lists one team's roster and adds users to it. On opening, the controller reads the team, event,
 * division, ghost flag and sport from the screen parameters, stores them and writes them back into
 * the current screen's history entry. If the parameters carry a non-empty user list from the user
 * search screen, those users are added one at a time and the list reloads afterwards; otherwise
 * the roster is fetched directly. Each reload records the listed user ids, so the add button can
 * exclude them from the search, and passes the count of active players to the previous screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSRosterListController : BSAdminAppScreenPageListCtrl
{
    public const string PARAM_ID_TEAM = "team_id";
    public const string PARAM_ID_EVENT = "id_event";
    public const string PARAM_ID_DIVISION = "id_division";
    public const string PARAM_IS_GHOST = "is_ghost";
    public const string PARAM_SPORT = "sport";
    /// <summary>
    /// Key written into the previous screen's parameters after each reload, holding the number of
    /// active players.
    /// </summary>
    public const string PARAM_OVERRIDE_ROSTER_SIZE = "override_roster_size";

    protected const string ACTION_EDIT_INFO = "edit_info";
    protected const string ACTION_EDIT_NUMBER = "edit_number";
    protected const string ACTION_EDIT_POSITION = "edit_position";
    protected const string ACTION_SET_ACTIVE = "set_active";
    protected const string ACTION_SET_INACTIVE = "set_inactive";
    protected const string ACTION_REMOVE = "remove";

    protected string __idEvent = "";
    protected string __idDivision = "";
    protected bool __isGhost = false;
    protected BSApp.Sport __sport;

    protected BSUserRoster __selection = null;

    /// <summary>
    /// Ids of the users in the last loaded roster. afterReload rebuilds this list, and it is passed
    /// to the search page.
    /// </summary>
    protected List<string> __userIds = new List<string>();

    public BSRosterListController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    //--------------------------------------------------------------------------
    // VIEW
    protected BSRosterListView getView()
    {
        return __view as BSRosterListView;
    }

    public override string getScreenCode()
    {
        return "page_roster_list";
    }

    //--------------------------------------------------------------------------
    // PARAMS
    protected void initFromParams(Dictionary<string, object> _params)
    {
        // Missing keys fall back to empty strings; a missing "sport" falls back to
        // Sport.none.
        string idTeam = _params.ContainsKey(PARAM_ID_TEAM) ? _params[PARAM_ID_TEAM] as string : "";
        string idEvent = _params.ContainsKey(PARAM_ID_EVENT) ? _params[PARAM_ID_EVENT] as string : "";
        string idDiv = _params.ContainsKey(PARAM_ID_DIVISION) ? _params[PARAM_ID_DIVISION] as string : "";
        // A present is_ghost or sport entry is cast directly, so it must hold a bool or a
        // BSApp.Sport; a missing or non-string id reads as empty or null.
        bool isGhost = _params.ContainsKey(PARAM_IS_GHOST) ? (bool)_params[PARAM_IS_GHOST] : false;
        BSApp.Sport sport = _params.ContainsKey(PARAM_SPORT) ? (BSApp.Sport)_params[PARAM_SPORT] : BSApp.Sport.none;

        updateParams(idTeam, idEvent, idDiv, isGhost, sport);
    }

    protected void updateHistoryParams()
    {
        getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_TEAM, __id);
        getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_EVENT, __idEvent);
        getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_DIVISION, __idDivision);
        getUICtrl().updateCurrentScreenParamsValue(PARAM_IS_GHOST, __isGhost);
        getUICtrl().updateCurrentScreenParamsValue(PARAM_SPORT, __sport);
        // Resets user_selected to null in the stored parameters; openRaw treats a null entry as no
        // selection and reloads instead of adding users.
        getUICtrl().updateCurrentScreenParamsValue("user_selected", null);
    }

    /// <summary>
    /// Stores the values as the screen state, with __id holding the team id, and mirrors them into
    /// the history entry at once so both stay in step.
    /// </summary>
    protected void updateParams(string _idTeam, string _idEvent, string _idDivision, bool _isGhost, BSApp.Sport _sport)
    {
        __id = _idTeam;
        __idEvent = _idEvent;
        __idDivision = _idDivision;
        __isGhost = _isGhost;
        __sport = _sport;

        updateHistoryParams();
    }

    //--------------------------------------------------------------------------
    // OPEN
    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        // Check if came from 'user_search'
        List<BSUser> users = null;
        // users stays null, which means a plain reload, when there is no entry, when the entry is
        // not a List<BSUser>, or when the list is empty.
        if (_params != null && _params.ContainsKey("user_selected"))
        {
            users = _params["user_selected"] as List<BSUser>;       // This can fail here if we don't pass a 'List<BSUser>'!
            if (users != null && users.Count == 0)
            {
                users = null;
            }
        }

        // initFromParams reads _params with ContainsKey, so _params must not be null at this
        // point.
        initFromParams(_params);
        initHeaders();

        // TopBar
        getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.Add, onBtnAdd);

        // Open
        getView().open();
        
        // Reports the opening together with the team id.
        __app.onScreenOpened(getScreenCode(), __id);

        // Reload or use 'user_selected'
        if (users != null)
        {
            // Adding ends with a forced reload, so the roster is refreshed in this branch as well.
            addUsersToTeam(users);
        }
        else
        {
            reloadContent(_fromReload);
        }
    }

    protected override void reloadContentRaw(bool _manualReload = false)
    {
        // Fetches the roster of team __id and hands the result to the base class's
        // reloadContent_back.
        getApp().roster_get(__id, reloadContent_back);
    }

    protected override void afterReload<T>(List<T> _items)
    {
        // Cleared first so ids from an earlier load never linger.
        __userIds.Clear();

        // Update nb players in the list in the previous screen ("Attendance" screen), convert the '_items' back to its original type
        int nbPlayers = 0;
        for (int i = 0; i < _items.Count; ++i)
        {
            // Items that are not BSUserRoster are skipped for both the id list and the count.
            // Example: three roster entries, two of them active, give three ids and nbPlayers 2.
            BSUserRoster item = _items[i] as BSUserRoster;
            if (item != null)
            {
                __userIds.Add(item.getIdUser());

                if (item.isActive())
                {
                    nbPlayers++;
                }
            }
        }

        // Writes the active count into the previous screen's parameters under
        // override_roster_size.
        getUICtrl().updatePreviousScreenParamsValue(BSRosterListController.PARAM_OVERRIDE_ROSTER_SIZE, nbPlayers);
    }

    public void onBtnAdd()
    {
        // __userIds reflects the last completed reload.
        getUICtrl().showPage_user_searchOrAdd(true, __userIds);        // Ignore existing users
    }

    /// <summary>
    /// Adds users sequentially: each roster_add callback recurses with the next index, so only one
    /// request is in flight at a time. A failure is counted and does not stop the loop. Once the
    /// index passes the end, a single popup reports any failures and the roster reloads. Example:
    /// with three users and the second one failing, the calls run at indexes 0, 1 and 2, then
    /// finish at 3 with _nbErrors 1.
    /// </summary>
    protected void addUsersToTeam(List<BSUser> _users, int _index = 0, int _nbErrors = 0)
    {
        // Finished
        if (_index >= _users.Count)
        {
            // Fail
            if (_nbErrors > 0)
            {
                string text = "roster_list_popup_add_error_add";
                getUICtrl().popupInformation("roster_list_popup_add_title", text, null);
            }

            // Reload
            reloadContent(true);
            return;
        }

        // Add another one
        Dictionary<string, string> values = new BSUserRoster(__id, _users[_index].getId(), -1, "").getValues();
        // The roster entry is built for team __id and the current user; -1 and the empty string
        // fill the remaining constructor arguments.
        getApp().roster_add(values, delegate (int _error)
        {
            if (_error != ISError.ERROR_CODE_OK)
            {
                _nbErrors++;
            }
            addUsersToTeam(_users, _index + 1, _nbErrors);
        });
    }

    protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
    {
        // Clicks on anything other than a roster entry are ignored.
        BSUserRoster item = _item as BSUserRoster;
        if (item == null)
        {
            return;
        }

        // The sport is passed to the edit page together with the entry.
        getUICtrl().showPage_userRoster_edit(item, __sport);
    }
}
