/*
 * Screen controller for editing one roster member together with its linked user record. openRaw
 * reads the member and sport from the navigation params, stores them and writes them back into the
 * history entry, then shows a form whose fields and values combine those of the roster member and
 * the user. When changes are applied, the roster member is saved first, the user is saved only if
 * that succeeds, and the screen goes back only if both succeed. A top-bar delete button asks for
 * confirmation, then removes the member from its team.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BSUserRosterEditController : BSAdminAppScreenPageFormCtrl
{
	//--------------------------------------------------
	// Declarations
	//--------------------------------------------------
    public const string PARAM_USER_EDIT = "user_edit"; //BSUserRoster instance
    /// <summary>
    /// Both keys are also written back by updateHistoryParams, so the history entry reopens the
    /// screen with the same member and sport.
    /// </summary>
    public const string PARAM_SPORT = "sport"; //current sport (BSApp.Sport)

    //--------------------------------------------------
    // Properties
    //--------------------------------------------------
    protected BSUserRoster __user;
    protected BSApp.Sport __sport;
    
    
    //--------------------------------------------------
	// Init
	//--------------------------------------------------    
    public BSUserRosterEditController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {

    }
    
    public override string getScreenCode()
    { 
        return "page_user_roster_edit";
    }

    protected void initFromParams(Dictionary<string, object> _params)
    {
        // A missing key or a value of another type leaves the member null, and both save steps
        // then report -1000.
        BSUserRoster user = _params.ContainsKey(PARAM_USER_EDIT) ? _params[PARAM_USER_EDIT] as BSUserRoster : null;
        // A missing sport falls back to none; a value of another type under this key throws
        // on the cast.
        BSApp.Sport sport = _params.ContainsKey(PARAM_SPORT) ? (BSApp.Sport)_params[PARAM_SPORT] : BSApp.Sport.none;

        updateParams(user, sport);
    }

    
	//--------------------------------------------------
	// Params
	//--------------------------------------------------	
    protected void updateHistoryParams()
    {
        // Writes the current member and sport into this screen's history params.
        getUICtrl().updateCurrentScreenParamsValue(PARAM_USER_EDIT, __user);
        getUICtrl().updateCurrentScreenParamsValue(PARAM_SPORT, __sport);
    }

    protected void updateParams(BSUserRoster _userToEdit, BSApp.Sport _sport)
	{
		__item = null;
		
		//Override global vars
		__user = _userToEdit;
		__sport = _sport;
		
		//Update navigation history
		updateHistoryParams();
	}
	
    
	//--------------------------------------------------
	// Open
	//--------------------------------------------------	
    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        // Params are read first so that __user and __sport are set before the view is built for
        // them.
        initFromParams(_params);
        initHeaders();

        //Show view
        getView().showScreen();

        //Buttons
        initAdditionalTopBarActions();

        //Add view to view list
        Dictionary<string, object> objectData = new Dictionary<string, object>();
        // The sport reaches the form view as extra data under "user_roster_sport".
        objectData.Add("user_roster_sport", __sport);
        getView().initForObject(__user, false, objectData);

        //Trigger event
        __app.onScreenOpened(getScreenCode());
    }

    public override void initAdditionalTopBarActions()
    {
        //Delete button
        getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.Delete, onBtnDelete, "right");
    }

    public void onBtnDelete()
    {
        // Deletion runs only after confirmation; error 0 goes back to the previous screen, and any
        // other code shows an error popup and stays on this screen.
        getUICtrl().popupQuestion("roster_list_action_remove_popup_title", "roster_list_action_remove_popup_content", 
        delegate(bool _ok)
        {
            if(_ok)
            {
                getApp().roster_delete(__user.getIdTeam(), __user.getIdUser(), 
                delegate(int _error)
                {
                    if(_error == 0)
                    {
                        gotoPreviousScreen();
                    }
                    else
                    {
                        getUICtrl().popupInformation("roster_list_action_error_title", "roster_list_action_error_delete");
                    }
                });
            }
        });
    }

    /// <summary>
    /// Collects the roster member's field descriptors, then the linked user's. Each group is added
    /// only if it has more than one descriptor, so a list of 0 or 1 descriptors adds nothing.
    /// </summary>
    public override List<BSDataFieldDescriptor> getFieldsForObject(BSObject _object, bool _isNew = false, string _page = "", Dictionary<string, object> _moreData = null)
	{
		List<BSDataFieldDescriptor> fields = new List<BSDataFieldDescriptor>();

		BSUserRoster userRoster = _object as BSUserRoster;
		if(userRoster != null)
		{
			List<BSDataFieldDescriptor> fieldsRoster = getApp().getFieldsForObject(userRoster, _isNew, _page, _moreData);
			if(fieldsRoster.Count > 1)
			{
				fields.AddRange(fieldsRoster);
			}
			
			BSUser user = userRoster.getUser();
			if(user != null)
			{
				List<BSDataFieldDescriptor> fieldsUser = getApp().getFieldsForObject(user, _isNew, _page, _moreData);
				if(fieldsUser.Count > 1)
				{
					fields.AddRange(fieldsUser);
				}
			} 
		}
		
        return fields;
	}
	
	/// <summary>
	/// Starts with the roster member's editable values and then appends the linked user's values;
	/// with no roster member the result is empty.
	/// </summary>
	public override Dictionary<string, string> getValuesForObject(BSObject _object)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();

		BSUserRoster userRoster = _object as BSUserRoster;
		if(userRoster != null)
		{
			Dictionary<string, string> valuesRoster = userRoster.getValuesToEdit();
			values = ISUtils.AppendDictionnary(values, valuesRoster);
			
			BSUser user = userRoster.getUser();
			if(user != null)
			{
				Dictionary<string, string> valuesUser = user.getValues();
				values = ISUtils.AppendDictionnary(values, valuesUser);
			}    
		}
		
        return values;
	}

    /// <summary>
    /// Saves in sequence: saveUser starts only when the roster save returns 0, and navigation
    /// happens only when both return 0. Either failure logs its code and shows the same popup. If
    /// the user save fails, the roster changes already sent are not undone.
    /// </summary>
    protected override void applyChanges(Dictionary<string, string> _values)
    {
        saveUserRoster(_values, 
        delegate(int _error)
        {
            if(_error == 0)
            {
                saveUser(_values, 
                delegate(int _errorUser)
                {
                    if(_errorUser == 0)
                    {
                        gotoPreviousScreen();
                    }
                    else
                    {
                        Debug.LogError("Error while saving the user: " + _errorUser);
                        getUICtrl().popupInformation("user_roster_edit_popup_error_title", "user_roster_edit_popup_error_content_edit");
                    }
                });
            }
            else
            {
                Debug.LogError("Error while saving the participant: " + _error);
                getUICtrl().popupInformation("user_roster_edit_popup_error_title", "user_roster_edit_popup_error_content_edit");
            }

        });
    }

    protected void saveUserRoster(Dictionary<string, string> _values, System.Action<int> _callback)
    {
        if(__user != null)
        {
            // Only the entries returned by FindChanges are sent; when it returns none, no request
            // is made and the callback gets 0, so the chain continues to the user save.
            Dictionary<string, string> changes = ISUtils.FindChanges(__user.getValuesToEdit(), _values);            
            if(changes.Count > 0)
            {
                Dictionary<string, string> newChanges = new Dictionary<string, string>();
                foreach(KeyValuePair<string, string> pair in changes)
                {
                    // Each key loses its "participant_" text before being sent, e.g.
                    // "participant_number" becomes "number".
                    newChanges.Add(pair.Key.Replace("participant_", ""), pair.Value);
                }

                getApp().roster_edit(__user.getIdTeam(), __user.getIdUser(), newChanges, _callback);
            }
            else
            {
                Debug.Log("No changes on the participant");
                _callback(0);
            }
        }
        else
        {
            // -1000 means no roster member is set; saveUser also reports -2000 when the member has
            // no linked user. These codes appear in the logged error message.
            _callback(-1000);
        }
    } 

    protected void saveUser(Dictionary<string, string> _values, System.Action<int> _callback)
    {
        if(__user != null)
        {
            BSUser userToEdit = __user.getUser();
            if(userToEdit != null)
            {
                // The whole form is compared with the user's values, and only the returned changes
                // are sent with the user's id.
                Dictionary<string, string> changes = ISUtils.FindChanges(userToEdit.getValues(), _values);  
                if(changes.Count > 0)
                {
                    getApp().user_edit(userToEdit.getId(), changes, _callback);
                }
                else
                {
                    Debug.Log("No changes on the user");
                    _callback(0);
                }
            }
            else
            {
                 _callback(-2000);
            }
        }
        else
        {
            _callback(-1000);
        } 
    } 
}
