/*
 * Runs the edit screen for one event participant and its linked user. It takes the participant
 * from the screen parameters, builds one form from the participant's fields followed by the
 * user's, and on submit saves the two records one after the other. Opening runs initFromParams,
 * which stores the participant in __participant and writes it back into the current screen
 * parameters, then passes it to the view with the selected division's number, transponder and
 * team-group flags. applyChanges saves the participant first and the user only after that
 * succeeds, and returns to the previous screen only when both report 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSParticipantEditController : BSAdminAppScreenPageFormCtrl
{
	public const string PARAM_USER_EDIT = "user_edit";
	
	/// <summary>
	/// The participant being edited. It is set only through updateParams and is read by openRaw and
	/// both save methods, which report -1000 when it is null.
	/// </summary>
	protected BSOrganizationEventParticipant __participant;
	
	public BSParticipantEditController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl){}
	
	public override string getScreenCode() { return "page_participant_edit"; }
	
	protected void initFromParams(Dictionary<string, object> _params)
	{
		// A missing key and a value of another type both leave participantParam null. updateParams
		// still runs, so the form then opens with no participant.
		BSOrganizationEventParticipant participantParam = _params.ContainsKey(PARAM_USER_EDIT) ? _params[PARAM_USER_EDIT] as BSOrganizationEventParticipant : null;
		if(_params.ContainsKey("override_roster_size") && participantParam != null) { 
			BSUser user = participantParam.getUser();
			if(user != null) { 
				// The value must be a boxed int or this cast throws. It is applied only when a
				// participant with a linked user was passed.
				int newRosterSize = (int)_params["override_roster_size"];
				user.setTeamSize(newRosterSize);
			}
		}
		updateParams(participantParam);
	}
	
	protected void updateHistoryParams()
	{
		// Keeps the current screen's stored parameters pointing at the participant now being
		// edited.
		getUICtrl().updateCurrentScreenParamsValue(PARAM_USER_EDIT, __participant);
	}
	
	protected void updateParams(BSOrganizationEventParticipant _userToEdit)
	{
		// Clears the base form's item so that __participant is the only object this screen works
		// on.
		__item				= null;
		__participant		= _userToEdit;
		updateHistoryParams();
	}

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		// Must run before initForObject below so that __participant is already set when the view
		// builds the form.
		initFromParams(_params);
		initHeaders();
		getView().showScreen();
		Dictionary<string, object> moreData = new Dictionary<string, object>();
		BSEventDivision division = getUICtrl().getSelectedEventDivisionObject();
		// With no selected division, moreData stays empty and none of the three flags reach the
		// field builder.
		if(division != null) { 
			moreData.Add("participant_use_number", division.bibNumberRequired());
			moreData.Add("participant_use_transponder", division.useTransponder());
			moreData.Add("participant_use_teamgroup", division.useTeamGroup());
		} 
		getView().initForObject(__participant, false, moreData);
		__app.onScreenOpened(getScreenCode());
	}
	
	public override List<BSDataFieldDescriptor> getFieldsForObject(BSObject _object, bool _isNew = false, string _page = "", Dictionary<string, object> _moreData = null)
	{
		List<BSDataFieldDescriptor> fields = new List<BSDataFieldDescriptor>();
		BSOrganizationEventParticipant participant = _object as BSOrganizationEventParticipant;
		if(participant != null) { 
			List<BSDataFieldDescriptor> participantFields = getApp().getFieldsForObject(participant, _isNew, _page, _moreData);
			// A list is added only when it holds more than one descriptor, so a single-entry list
			// is left out. The user's fields always follow the participant's.
			if(participantFields.Count > 1) {  
				fields.AddRange(participantFields); 
			}
			BSUser user = participant.getUser();
			if(user != null) {
				List<BSDataFieldDescriptor> userFields = getApp().getFieldsForObject(user, _isNew, _page, _moreData);
				if(userFields.Count > 1) {  
					fields.AddRange(userFields);
				}
			}
		}
		return fields;
	}
	
	public override Dictionary<string, string> getValuesForObject(BSObject _object)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		BSOrganizationEventParticipant participant = _object as BSOrganizationEventParticipant;
		if(participant != null) { 
			Dictionary<string, string> participantValues = participant.getValuesToEdit();
			// The user's values are merged after the participant's, so the form gets one flat
			// dictionary covering both records.
			values = ISUtils.AppendDictionnary(values, participantValues, true);
			BSUser user = participant.getUser();
			if(user != null) { 
				Dictionary<string, string> userValues = user.getValues();
				values = ISUtils.AppendDictionnary(values, userValues, true);
			}
		}
		return values;
	} 
	
	protected override void applyChanges(Dictionary<string, string> _values)
	{
		// The user save starts only inside the participant callback with code 0, so a failed
		// participant save leaves the user untouched. Both failures show the same popup.
		saveParticipant(_values, delegate(int _error) { 
			if(_error == 0) { 
				saveUser(_values, delegate(int _errorUser) { 
					if(_errorUser == 0) {
						gotoPreviousScreen();
					} else { 
						Debug.LogError("Error while saving the user: "+_errorUser);
						getUICtrl().popupInformation("participant_edit_popup_error_title", "participant_edit_popup_error_content_edit", null, "", true);
					} 
				});
			} else { 
				Debug.LogError("Error while saving the participant: "+_error);
				getUICtrl().popupInformation("participant_edit_popup_error_title", "participant_edit_popup_error_content_edit", null, "", true);
			}
		});
	}
	
	protected void saveParticipant(Dictionary<string, string> _values, Action<int> _callback)
	{
		if(__participant != null) {
            Dictionary<string, string> participantValues = __participant.getValuesToEdit();
            // Only keys whose values differ from the participant's current ones are sent. When
            // there are none, the callback gets 0 at once with no server call.
            Dictionary<string, string> valuesToUpdate = ISUtils.FindChanges(participantValues, _values);
            if (valuesToUpdate.Count > 0) {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("id_event", __participant.getIdDivision());
                foreach(KeyValuePair<string, string> pair in valuesToUpdate) { 
                    // Every occurrence of "participant_" is removed from the key, so
                    // "participant_bib" becomes "bib". These stripped names are sent together with
                    // the division id under "id_event".
                    data.Add(pair.Key.Replace("participant_", ""), pair.Value);
                }
                getApp().admin_editEventParticipant(__participant.getId(), data, _callback);
            }
            else
            {
                Debug.Log("No changes on the participant");
                _callback(0);
            }
        }
        else {
            _callback(-1000);
        }
    }

    protected void saveUser(Dictionary<string, string> _values, Action<int> _callback) {
        if(__participant != null) {
            BSUser user = __participant.getUser();
            if(user != null) { 
                Dictionary<string, string> values = user.getValues();
                // The whole form dictionary is compared with the user's current values. As for the
                // participant, no differences means callback 0 without a request.
                Dictionary<string, string> valuesToUpdate = ISUtils.FindChanges(values, _values);
                if(valuesToUpdate.Count > 0) { 
                    getApp().user_edit(user.getId(), valuesToUpdate, _callback);
                }
                else {
                    Debug.Log("No changes on the user");
                    _callback(0);
                }
            }
            else {
                // -2000 marks a participant with no linked user, which keeps it distinct from
                // -1000 for no participant.
                _callback(-2000);
            }
        }
        else {
            _callback(-1000);
        }
    }
}
