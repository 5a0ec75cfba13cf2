using System;
using System.Collections.Generic;
using UnityEngine;


/*! \ingroup group_ctrl_pages
 *	@{
 */

/*! \class BSEventMenuController ES_EventMenuController.cs "Assets/_Island/Scripts/Controllers/Event/ES_EventMenuController.cs"
 * \brief Controller for admin event menu page
 */
public class BSEventMenuController : BSAdminAppScreenPageListCtrl
{
	public const string PARAM_ID_EVENT = "id_event";

	protected const string MENU_ACTION_PRINT = "print";
	protected const string MENU_ACTION_EVENT_DATA = "eventdata";
	protected const string MENU_ACTION_DELETE = "delete";
	
	protected BSEvent __event;
	protected BSOrganizationEventParticipant __participantToReplace;
	/// <summary>
	/// Set by findTeamForSeed before leaving for the user search, and read back in openRaw when the
	/// search returns a pick. reloadContentRaw resets it to 0.
	/// </summary>
	protected int __seedToSetUser;                                  /*!< Seed to set user when using search user. Special value 0 equals am. Special value -1 = other situation.*/

	//---------------------------------------------------
	//---------------------------------------------------
	/*! \name Public methods
	 *  \{ */

	/*!
     * \brief Constructor
	 * \param _app a BSApp instance
	 * \param _uiCtrl root BSAppUI
	 */
	public BSEventMenuController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) { }

	//! \}

	//---------------------------------------------------
	//---------------------------------------------------
	/*! \name Protected methods
	 *  \{ */

	/*!
	 * \brief Get typed view
	 * \return A BSEventMenuView
	 */
	protected BSEventMenuView getView() { return __view as BSEventMenuView; }

	//! \see BSAppScreenCtrl.getScreenCode
	public override string getScreenCode() { return "page_event_menu"; }

	/*!
	 * \brief Init from URL _params
	 * \param _params URL params
	 */
	protected void initFromParams(Dictionary<string, object> _params) {
        // Falls back to the selected event only when the key is absent. A key holding a non-string
        // gives a null id.
        string idEvent = (_params != null && _params.ContainsKey(PARAM_ID_EVENT)) ? _params[PARAM_ID_EVENT] as string : getUICtrl().getSelectedEvent();
		updateParams(idEvent);
	}

	//! \brief Save params to history
	protected void updateHistoryParams() {
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_EVENT, __id);
		// Clears the pick in the history params, so going back to this screen or reloading it
		// reloads the content instead of assigning the same user again.
		getUICtrl().updateCurrentScreenParamsValue("user_selected", null);
	}

	/*!
	 * \brief Change params
	 * \param _id Event id
	 */
	protected void updateParams(string _eventId) {
		__id = _eventId;
		getUICtrl().setSelectedEvent(__id);

		updateHistoryParams();
	}

	/*!
	 * Returns the top menu or None if single game
	 */
    protected override BSMenuController.Menu getMenuTop() {

        if (getApp().event_isSingleGame()) {
			return BSMenuController.Menu.None;
        }

		return base.getMenuTop();
    }

	//!\see BSAppScreenCtrl.openRaw
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false) {

		BSUser userSelected = null;
		// Only a single picked user is applied. An empty list or several users fall through to a
		// normal reload.
		if (_params != null && _params.ContainsKey("user_selected")) {
            List<BSUser> users = _params["user_selected"] as List<BSUser>;
            if (users != null && users.Count == 1) {
				userSelected = users[0];
			}
		}

		// Must run before onScreenOpened, which reports __id.
		initFromParams(_params);
		initHeaders("");

		getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.SettingsRight, openSettings, "right");

		getView().showScreen();
        __app.onScreenOpened(getScreenCode(), __id);

		if (userSelected != null) {
			// The pick has to be applied here, before any reload, because reloadContentRaw clears
			// __seedToSetUser and __participantToReplace. This path relies on the __event loaded
			// before the search was opened.
			setUserToTeam(userSelected, __seedToSetUser, __participantToReplace);
		} else {
			reloadContent(_fromReload);
		}
	}

	/*!
	 * \brief Callback for click on item - Standard identification by object type
	 * Override and call base class method if needed
	 * \param _item The object
	 * \param _saveHistory Save in history for back
	 */
	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true) {
        if( _item.getObjectType() == "OrganizationEventParticipant") {
			onTeamParticipantClicked(_item as BSOrganizationEventParticipant);
		}
	}


	//---------------------------------------------------
	//---------------------------------------------------
	/*! \name Callbacks
 	 *  \{ */

	/*!
	 * \brief On team participant clicked
	 * \param _participant
	 */
	protected void onTeamParticipantClicked(BSOrganizationEventParticipant _participant) {

		//No change when event is finsished
		if(__event.getRealStatus() == BSOrganizationEvent.Status.over) {
			return;
		}

		if(_participant.isUserEmpty()) {
			//User not set - Picking a user
			findTeamForSeed(_participant.getSeed());

		} else {
			//User set - Popup settings

            //ISO with labels - This is an action item, not a data item
            Dictionary<string, string> dictIsoNames = new Dictionary<string, string>();
            dictIsoNames.Add("edit_info", ISLocalization.Localize("participant_list_participant_action_edit_info", ""));
            dictIsoNames.Add("change", ISLocalization.Localize("participant_list_participant_action_change", ""));
            dictIsoNames.Add("remove_manual", ISLocalization.Localize("participant_list_participant_action_remove_manual", ""));

			getUICtrl().popupInputDropDown("participant_list_participant_action_title", "participant_list_participant_action_label", dictIsoNames, "", (bool _ok, string _action) => {

				if(_ok) {
					if (_action == "edit_info") {
						participant_editInfo(_participant);
                    } else if (_action == "change") {
						findTeamForSeed(_participant.getSeed());

					} else if (_action == "remove_manual") {
						getUICtrl().popupQuestion("participant_edit_ask_delete_title", "participant_edit_ask_delete_content", (bool _okRemove) => {
							if(_okRemove) {
								removeTeam(_participant, () => {
									reloadContent(true);
								});
							}
						});
					}
				}
			}, false, true);
		}
	}

	/*!
	 * \brief On participant edit info
	 * \param _participant
	 */
	protected void participant_editInfo(BSOrganizationEventParticipant _participant) {
		getUICtrl().showPage_participant_edit(_participant);
	}

	/*!
	 * \brief Remove team
	 * \param _toRemove Participant in team
	 * \param _callback Callback after delete
	 */
	protected void removeTeam(BSOrganizationEventParticipant _toRemove, Action _callback) {

		//Delete participant
		getApp().admin_deleteEventParticipant(_toRemove.getId(), _toRemove.getIdDivision(), (int _error) => {

			// Only 0 counts as success. On any error the callback is skipped, so follow-up steps
			// such as a reload or a replacement add never run.
			if (_error == 0) {
				//Good
				_callback.Invoke();

			} else {
				//Error
				getUICtrl().popupInformation("participant_edit_popup_error_title", "participant_edit_popup_error_content_delete");
			}

		});
	}

	//! \brief On menu event edit
	public void onMenuEventEdit() {
		getUICtrl().showPage_event_adminEdit(false, "");
	}

	//! \brief Remove team at right place
	protected void setUserToTeam(BSUser _user, int _seed, BSOrganizationEventParticipant _toReplace) {

		//Remove existing participant
		bool userExists = false;
		// A slot with no user has nothing to remove, so the new participant is added directly.
		if(_toReplace != null && !_toReplace.isUserEmpty()) {
			userExists = true;
		}

		//Remove existing user
		if(userExists) {
			// The new user is added only after the removal succeeds, so the seed is freed first.
			// If the removal fails, an error popup is shown and nothing is added or reloaded.
			removeTeam(_toReplace, () => {
				 setUserToTeamRaw(_user, _seed);
			});
		} else {
			setUserToTeamRaw(_user, _seed);
		}
	}

	/*!
	 * \brief Set user on team
	 * \param _participant
	 */
	protected void setUserToTeamRaw(BSUser _user, int _seed) {

		//New participant
		BSOrganizationEventParticipant participant = new BSOrganizationEventParticipant(_user.getId(), __event.getDivisionAt(0).getId(), _user, true, _seed);
        Dictionary<string, string> values = participant.getValues();

        //Update event
        getApp().admin_addEventParticipant(values, (int _error) => {

			if (_error != 0) {
				//Error
				string popupContent = "participant_add_popup_error_content";
				// -2 means the user is already a participant and gets its own message. Any other
				// non-zero code gets the generic one.
				if (_error == -2) {
					popupContent = "participant_add_form_error_user_exists";
				}
				getUICtrl().popupInformation("participant_add_popup_error_title", popupContent);
			}

			// Reloads on success and on failure, so the slots show the server state either way.
			reloadContent(true);
		});
	}

	/*!
	 * \brief Find team for
	 * \param _participant
	 */
	protected void findTeamForSeed(int _seed) {
		// Capture the slot and seed before navigating away; openRaw uses them when the search
		// returns.
		__participantToReplace = getView().getTeamParticipantAtSeed(_seed);
		__seedToSetUser = _seed;

		// Passes the ids of the users already in the two slots.
		getUICtrl().showPage_user_searchOrAdd(false, getView().getTeamIds());
		return;
	}

	//! \see BSAppScreenCtrl.reloadContentRaw
	protected override void reloadContentRaw(bool _manualReload = false) {

		//Process history params
		__participantToReplace = null;
		__seedToSetUser = 0;

		getApp().event_getInfo(__id, true, _manualReload, reloadContent_back);
	}

	//! \brief On reload event
	protected void reloadContent_back(BSEvent _event) {
		// Loading is marked done even when the view has closed meanwhile; after that only an open
		// view is filled.
		reloadDone();
		if (!isViewInit()) {
        	return;
        }

		if (_event == null) {
			getUICtrl().popupInformation("event_menu_popup_error_title", "event_menu_popup_error_no_event");
			return;
		}

		__event = _event;
		bool onlyGame = __event.isSingleGame();
		List<BSEventDivision> divisions = _event.getDivisions();
		BSOrganizationEvent.Status statusEvent = __event.getRealStatus();

		//Set first division active by default
		if (divisions.Count > 0) {
			getUICtrl().setSelectedSport(divisions[0].getSport());
			getUICtrl().setSelectedDivision(divisions[0].getId(), false);
		} else {
			getUICtrl().setSelectedDivision("");
		}

		getUICtrl().setTopBarTitle(getApp().getCurrentEventName(), false);

		//Fill-in the menu
		getView().addMenu("event_menu_btn_edit", BSListItem_menu.MenuIcon.edit, onMenuEventEdit);

		// Private events that are not test events get neither the validate nor the summary entry.
		bool validateOk = true;
		if((!__event.getIsTest()) && (__event.getIsPrivate())) {
			validateOk = false;
		}

		if(validateOk) {
			if(_event.isPendingValidation()) {
				getView().addMenu("event_menu_btn_validate", BSListItem_menu.MenuIcon.play, onMenuValidateResults);
			} else if(_event.isFinishedAndValidated()) {
				getView().addMenu("event_menu_btn_summary", BSListItem_menu.MenuIcon.podium, onMenuSummary);
			}
		}

		if (statusEvent == BSOrganizationEvent.Status.over) {
			if (BSAdminApp.CanPerformAction(BSAdminApp.CustoAction.ExportResults)) {
				//Export results
				var idOrg = getApp().getRootIdOrganization();
				// The root organization id is part of the label key, so each organization gets its
				// own export label.
				getView().addMenu("event_menu_btn_export_" + idOrg, BSListItem_menu.MenuIcon.feed, onMenuExportWELRITEC);
			}
		}

		if(_event.hasOverallRankings()) {
			getView().addMenu("event_menu_btn_overall_rankings", BSListItem_menu.MenuIcon.podium, onMenuOverallRankings);
		}

		//Lock/Unlock
		if(!__event.getIsTest()) {
			if (_event.getIsPrivate()) {
				getView().addMenu("event_menu_btn_unlock", BSListItem_menu.MenuIcon.locked, onMenuUnlock);
			} else {
				getView().addMenu("event_menu_btn_lock", BSListItem_menu.MenuIcon.unlocked, onMenuLock);
			}
		}

		//Scoring/status
		if (statusEvent != BSOrganizationEvent.Status.over) {

			if (!onlyGame) {
				// A live event offers going on hold, any other status offers going live. Single
				// games get neither.
				if(statusEvent == BSOrganizationEvent.Status.live) {
					getView().addMenu("event_menu_btn_status_onhold", BSListItem_menu.MenuIcon.pause, onMenuGoOnHold);
				} else {
					getView().addMenu("event_menu_btn_status_live", BSListItem_menu.MenuIcon.play, onMenuGoLive);
				}
			}

			getView().addMenu("event_menu_btn_scoring", BSListItem_menu.MenuIcon.feed, onMenuScoring);

			if (!onlyGame) {
				getView().addMenu("event_menu_btn_finished_pending", BSListItem_menu.MenuIcon.heats, onMenuReviewFinishedPending);
			}
		}

		//Teams
		if(onlyGame) {
			getView().addSeparator("event_menu_separator_teams", true, true);

			// Empty placeholders for the two slots. Seeds 1 and 2 map to view slots 0 and 1, and
			// refreshTeams later fills them by seed.
			BSOrganizationEventParticipant teamA = new BSOrganizationEventParticipant("", divisions[0].getId(), null, true, 0);
			teamA.setSeed(1);

			BSOrganizationEventParticipant teamB = new BSOrganizationEventParticipant("", divisions[0].getId(), null, true, 0);
			teamB.setSeed(2);

			getView().createTeamParticipants(teamA, teamB);
		}

		//Registrations
		if (!onlyGame && getApp().currentOrganizationUseRegistration() && (!__event.getIsTest())) {
			var registrationStatus = _event.getRegistrationStatus();
			// The registration status is part of the separator id, so the header differs per
			// status.
			string idSeparator = "event_menu_separator_registration_" + registrationStatus.ToString();
			getView().addSeparator(idSeparator, true, true);

			// Discounts are offered only while neither the event nor its registration is over.
			// Orders are always listed.
			if (statusEvent != BSOrganizationEvent.Status.over && registrationStatus != BSDelegationRegistrationRules.RegistrationStatus.closed) {
				getView().addMenu("event_menu_btn_reg_discounts", BSListItem_menu.MenuIcon.none, onMenuRegDiscounts);
			}
			getView().addMenu("event_menu_btn_reg_orders", BSListItem_menu.MenuIcon.none, onMenuRegOrders);
		}

		//Loading teams
		if (onlyGame) {
			startLoading();
			// refreshTeams stops the loading once the participants arrive.
			getApp().participant_getListForEvent(__event.getId(), divisions[0].getId(), false, true, refreshTeams);
		}
	}

	/*!
	 * \brief On rankings loaded
	 * \param _participants Rankings
	 */
	public void refreshTeams(List<BSOrganizationEventParticipant> _participants) {
		stopLoading();

		// Each participant is placed by its seed. The view ignores seeds other than 1 and 2.
		for (int i = 0; i < _participants.Count; i++) {
			getView().setTeamParticipant(_participants[i]);
		}
	}

	//! \brief On Menu reg menu
	public void onMenuRegDiscounts() {
		getUICtrl().showPage_eventReg_discounts(__id, 0);
	}
	//! \brief On menu orders menu
	public void onMenuRegOrders() {
		getUICtrl().showPage_eventReg_orders(__id, 0);
	}

	//! \brief On menu go review finished pending
	public void onMenuReviewFinishedPending() {
		startLoading();
		getUICtrl().showPage_scoring(true, true);
	}

	//! \brief On start scoring
	public void onMenuScoring() {

		//Check for incorrect team config
		if (__event.isSingleGame() && getView().getTeamIds().Count != 2) {
			getUICtrl().popupInformation("event_menu_popup_start_scoring_title", "event_menu_popup_start_scoring_no_teams");
			return;
		}

		getApp().startScoring(false);
	}

	//! \brief On menu go live
	public void onMenuGoLive() {
		// Going live and going on hold both set status live. Only the sub-status differs: running
		// for live, next call for on hold.
		changeEventStatus((int)BSOrganizationEvent.Status.live, BSDelegationStatus.STATUS_SUB_WAITINGPERIOD_RUNNING);
	}

	//! \brief On menu go on hold
	public void onMenuGoOnHold() {
		changeEventStatus((int)BSOrganizationEvent.Status.live, BSDelegationStatus.STATUS_SUB_WAITINGPERIOD_NEXTCALL);
	}

	/*!
	 * \brief Change event status
	 * \param _status Status
	 * \param _subStatus Status sub
	 */
	protected void changeEventStatus(int _status, int _subStatus) {
		Dictionary<string, string> values = new Dictionary<string, string>();
		values.Add("status", _status.ToString());
		values.Add("status_sub", _subStatus.ToString());
		values.Add("status_content", "");

		// The error code is ignored and the page always reloads, so the menu reflects the stored
		// status.
		getApp().admin_editEvent(__event.getId(), values, (int _error) => {
			//Done
			reloadContent(true);
		});
	}

	//! \brief On menu unlock
	public void onMenuUnlock() {
        // Unlocking needs a validated organization, then a valid event image, then a valid
        // organizer image. Any failed check stops without changing visibility.
        if (getApp().currentOrganizationIsValidated()) {

            //Check pic
            getUICtrl().checkImgForEvent(__event.getId(), (bool _eventOk) => {
                if (_eventOk) {
                    getUICtrl().checkImgForOrganizer(__event.getOrganizationId(), (bool _orgOk) => {
                        if (_orgOk) {
                            changeEventVisibility(false);
                        }
                    });
                }
            }, BSImg.S3Entity.competition);

        }
        else {
			getUICtrl().popupInformation("event_menu_popup_error_title", "event_menu_popup_error_org_not_validated");
		}
	}

	//! \brief On menu lock
	public void onMenuLock() {
		changeEventVisibility(true);
	}

	/*!
	 * \brief Change event visibility
	 * \param _isPrivate Set to private
	 */
	protected void changeEventVisibility(bool _isPrivate) {
		Dictionary<string, string> values = new Dictionary<string, string>();
		// The flag is sent as "1" or "0".
		values.Add("is_private", _isPrivate ? "1" : "0");

		getApp().admin_editEvent(__event.getId(), values, (int _error) => {
			//Done
			reloadContent(true);
		});
	}

	//! \brief On menu export results for WELRITEC
	public void onMenuExportWELRITEC() {
		getUICtrl().popupQuestion("event_menu_popup_export_title", "event_menu_popup_export_confirmation", (bool _ok) => {
			if (!_ok) {
				return;
			}

			getUICtrl().startLoading();
			// Divisions are exported one after another. Each success calls the next index until
			// all are done.
			onMenuExportWELRITEC_divisionAt(0);
		});
	}

	//! \brief On menu export WELRITEC at div index
	protected void onMenuExportWELRITEC_divisionAt(int _index) {

		//We finished. No more divisions
		if (_index >= __event.getNbDivisions()) {
			getUICtrl().stopLoading();
			getUICtrl().popupInformation("event_menu_popup_export_title", "event_menu_popup_export_success");
			return;
		}

		//Process div at index
		BSEventDivision divisionBuf = __event.getDivisionAt(_index);

		// %v is the division name, %i the 1-based position and %t the count. For example, the
		// third of five divisions gives %i = 3 and %t = 5.
		string loadingContent = ISLocalization.LocalizeAndReplace("event_menu_popup_export_loading_status", divisionBuf.getDivisionName(), "%v").Replace("%i", (_index + 1).ToString()).Replace("%t", __event.getNbDivisions().ToString());

		getUICtrl().setLoadingStatus(loadingContent, () => {
			//Export results of the division
			getApp().events_exportDivisionTo3rdParty(divisionBuf.getId(), (int _errorExport) => {
				if (_errorExport == 0) {
					//Ok - Next division
					onMenuExportWELRITEC_divisionAt(_index + 1);

				} else {
					//Error - Ask for continue or not ?
					Debug.LogError("Error while exporting results for division: " + divisionBuf.getId());
					Debug.LogError("Error: " + _errorExport);
					getUICtrl().stopLoading();
					// On failure the user chooses. Declining ends the export with no success
					// popup. Continuing skips the failed division and goes on with the next one.
					getUICtrl().popupQuestion("event_menu_popup_export_title", "event_menu_popup_export_error", (bool _continue) => {
						if (_continue) {
							//Continue with next division
							startLoading();
							onMenuExportWELRITEC_divisionAt(_index + 1);
						}
					});
				}
			});

		}, false);
	}

	//! \brief On Menu validate results
	public void onMenuValidateResults() {
		getUICtrl().showPage_event_review(__event.getId(), 0);
	}

	//! \brief On menu Summary
	public void onMenuSummary() {
		getUICtrl().showPage_event_summary(false, __event.getId());
	}

	//! \brief On menu overall rankings
	public void onMenuOverallRankings() {
		Debug.LogError("Overall rankigns");

        getApp().buildOverallRanking(__event.getId(), __event.getOverallRankingAt(0), (List<BSEventOverallRankingParticipant> _results) => {
			Debug.LogError("We found " + _results.Count + " results");
			for (int i = 0; i < _results.Count; i++) {
				Debug.LogError("Rank " + _results[i].getRank() + " => " + _results[i].getName() + " / " + _results[i].getTotalScore() + " pts");
			}
		});
	}

	//! \brief On menu schedule
	public void onMenuSchedule() {
		getUICtrl().showPage_event_adminSchedule("");
	}

	//! \brief On menu add division
	public void onMenuAddDivision() {
		getUICtrl().showPage_division_addMulti(__event, null, true);
	}

	//! \brief On menu change location of event
	public void onMenuEventChangeLocation() {

		//Go to search page
		getUICtrl().showPage_spot_search((ISSurfAtlasSpot _spot) => {

			//Change location
			if(_spot != null) {
				//Check spot
				if(_spot.getId() != __event.getSpotId()) {
					//Popup confirmation
					string confirmationMessage = ISLocalization.LocalizeAndReplace("event_menu_popup_location_content", __event.getLocationName(), "%v");
					// %v is the current location name and %n the picked spot's name.
					confirmationMessage = confirmationMessage.Replace("%n", _spot.getName());
					getUICtrl().popupQuestion("event_menu_popup_location_title", confirmationMessage, (bool _ok) => {

						if(_ok) {

                            //Update event infos
                            Dictionary<string, string> values = new Dictionary<string, string>();
							values.Add("id", __id);
							values.Add("spot_id", _spot.getId().ToString());
							getApp().admin_editEvent(__id, values, (int _error) => {
								if (_error == 0) {
									getUICtrl().showPage_event_admin(true);

								} else {
									getUICtrl().popupInformation("event_edit_popup_error_title", "event_edit_popup_error_content");
								}
							});
						}
					});

				} else {
					//Show popup error
					string popupContent = ISLocalization.LocalizeAndReplace("event_menu_popup_location_content_same", __event.getLocationName(), "%v");
					getUICtrl().popupInformation("event_menu_popup_location_title", popupContent);
				}

			} else {
				//Nothing found - Bye
				getUICtrl().showPage_event_admin(false);
			}
		});
	}


	//--------------------------------------------------------------------
	//--------------------------------------------------------------------
	//Menus
	public void openSettings() {

        //ISO with labels - This is an action item, not a data item
        Dictionary<string, string> dictActionsNames = new Dictionary<string, string>();

		// Print is never offered for single games, and delete only while the event is not over.
		if(!__event.isSingleGame() && getUICtrl().canPrint()) {
			dictActionsNames.Add(MENU_ACTION_PRINT, ISLocalization.Localize("event_menu_btn_print", ""));
		}
		dictActionsNames.Add(MENU_ACTION_EVENT_DATA, ISLocalization.Localize("event_menu_btn_info", ""));

		if (__event.getRealStatus() != BSOrganizationEvent.Status.over) {
			dictActionsNames.Add(MENU_ACTION_DELETE, ISLocalization.Localize("event_menu_btn_delete", ""));
		}

		getUICtrl().popupInputDropDown("event_menu_popup_settings_title", "event_menu_popup_settings_label", dictActionsNames, "", (bool _ok, string _action) => {

			if (_ok) {
				if (_action == MENU_ACTION_PRINT) {
					onMenuPrint();

				} else if (_action == MENU_ACTION_EVENT_DATA) {
					onMenuEventShowEventInfo();

				} else if (_action == MENU_ACTION_DELETE) {
					onMenuEventDelete();
				}
			}
		}, false, false);
	}

	//! \brief Open print admin menu
	protected void onMenuPrint() {

		getUICtrl().print_openMenu();
	}

	//! \brief Check event info
	protected void onMenuEventShowEventInfo() {
		getUICtrl().showPage_event_info("");
	}

	//! \brief Ask for confirmation and delete event
	protected void onMenuEventDelete() {
		getUICtrl().popupQuestion("event_menu_delete_confirm_title", "event_menu_delete_confirm_content", (bool _ok) => {

			if (_ok) {
				getApp().admin_deleteEvent(__id, (int _errorDelete) => {

					if (_errorDelete == 0) {
						//Deleted
						getUICtrl().popHistoryIfScreen("page_admin_event_list");
						getUICtrl().showPage_adminEvents(true);

					} else if(_errorDelete == -3) {
						//Error - Has division
						getUICtrl().popupInformation("event_menu_popup_error_title", "event_menu_delete_popup_error_content_divisions");

					} else {
						//Error - Other
						getUICtrl().popupInformation("event_menu_popup_error_title", "event_menu_delete_popup_error_content_other");
					}

				});
			}
		});
	}

	//! \}
}

//! \}
