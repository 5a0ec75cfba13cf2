using System.Collections.Generic;
using System;

public class BSAdminAppScoringCtrlOperator : BSAdminAppScoringCtrlJudge
{
	/// <summary>
	/// Menu states, not heat states: onBtnManage maps the heat status to one of these, and openMenu
	/// uses it to choose which actions to offer. For example a running heat maps to STATUS_PAUSE,
	/// so the menu offers pause, reset, force finish and time controls.
	/// </summary>
	public const int STATUS_START       = 0;
	public const int STATUS_PAUSE       = 1;
	public const int STATUS_RESUME      = 2;
	public const int STATUS_FINISH      = 3;
	public const int STATUS_DONE        = 4;

	/// <summary>
	/// Keys of the heat management dropdown built in openMenu and dispatched by its switch.
	/// ACTION_START has the same value as RUN_ACTION_START, so the run popup can add it and still
	/// match the RUN_ACTION_START case.
	/// </summary>
	public const string ACTION_START            = "start";
	public const string ACTION_SKIP             = "skip";
	public const string ACTION_PAUSE            = "pause";
	public const string ACTION_RESUME           = "resume";
	public const string ACTION_RESET            = "reset";
	public const string ACTION_FORCE_FINISH     = "force_finish";
	public const string ACTION_FINISH_PENDING   = "finish_pending";
	public const string ACTION_FINISH           = "finish";
	public const string ACTION_CHANGE_RIDER     = "change_rider";
	public const string ACTION_CHANGE_RIDER_FUTURE = "change_rider_future";
	public const string ACTION_CHANGE_COLOR     = "change_color";
	public const string ACTION_TABULATION       = "tabulation";
	public const string ACTION_IMPORT_RESULTS   = "import_results";
	public const string ACTION_SET_DURATION     = "set_duration";
	public const string ACTION_SET_TIME         = "set_time";
	public const string ACTION_ADD_TIME         = "add_time";
	public const string ACTION_CHANGE_HEAT      = "change_heat";
	public const string ACTION_CHANGE_HEAT_FINISHED = "change_heat_finished";
	public const string ACTION_PRINT_CURRENT    = "print_current";
	public const string ACTION_PRINT_PREVIOUS   = "print_previous";
    public const string ACTION_PRINT_MENU       = "print_menu";
	public const string ACTION_OPEN_LOG         = "open_log";
	public const string ACTION_CLOSE            = "close";

    /// <summary>
    /// Both keys are dispatched from openMenu. ACTION_REOPEN has the same value as
    /// RUN_ACTION_REOPEN, so the run popup adds it and its switch routes the choice to reopenRun.
    /// </summary>
    public const string ACTION_MANAGE_LINEUP    = "manage_lineup";
    public const string ACTION_REOPEN           = "reopen";

    /// <summary>
    /// Keys of the per-run action popup built in openPopupRunAction. They serve as dictionary keys
    /// there, so within one popup each key may be added only once, or Add throws.
    /// </summary>
    protected const string RUN_ACTION_VALIDATE  = "validate";
    protected const string RUN_ACTION_START     = "start";
    protected const string RUN_ACTION_STOP      = "stop";
    protected const string RUN_ACTION_RESET     = "reset";
    protected const string RUN_ACTION_EDIT      = "edit";
    protected const string RUN_ACTION_EDIT_TRICKS = "edit_tricks";
    protected const string RUN_ACTION_REOPEN    = "reopen";
    protected const string RUN_ACTION_WHAMMY_ADD= "whammy_add";
    protected const string RUN_ACTION_WHAMMY_DEL= "whammy_del";
    protected const string RUN_ACTION_MARK_CRASH= "mark_crash";

	/// <summary>
	/// Keys of the parameter dictionary that carries a pending "new rider" request through the user
	/// search page and back into changeUser. Only the seed, destination heat and destination slot
	/// are read back.
	/// </summary>
	public const string PARAM_CHANGERIDER_ACTIVE_HEAT      = "active_heat";
	public const string PARAM_CHANGERIDER_SEED             = "seed";
	public const string PARAM_CHANGERIDER_DESTINATION_HEAT = "destination_heat";
	public const string PARAM_CHANGERIDER_DESTINATION_SLOT = "destination_slot";


    /// <summary>
    /// When set, loadNextHeat fetches heats to review instead of heats to score, newHeatSet sends
    /// nothing, and actionChangeHeat lists heats finished as pending.
    /// </summary>
    protected bool                  __reviewMode;
    /// <summary>
    /// Set after a finished heat prints successfully, or after a pending finish. It is passed to
    /// heat_getNextToScore and enables the "print previous" menu entry.
    /// </summary>
    protected BSEventMgtHeat        __heatPrevious = null;
    protected BSUser                __changeRiderUser = null;
    /// <summary>
    /// Last ball-sport play event created by actionBvaldadorAddPlay; the next play sent with the
    /// link flag takes its id as its linked id.
    /// </summary>
    protected BSEventMgtFeedEvent   __previousFeedEventCreated = null; //=> for same play to set link accross possession changes 

    // tabulation
    protected bool __tabulationActive = false;
    /// <summary>
    /// Tabulation cursor: the judge is the outer loop, the rider the inner loop, and the run is the
    /// one currently prompted for that pair.
    /// </summary>
    protected int __tabulationJudgeIndex = 0;
    protected int __tabulationRiderIndex = 0;
    protected int __tabulationRunIndex = 0;

    // message if run to validate
    protected bool __msgRunToValidateShowed = false;

	/////////////////////////////////////////////////////////////////
	// INIT PART
	/////////////////////////////////////////////////////////////////
	public BSAdminAppScoringCtrlOperator(BSAdminAppScoringWidget_operator _widget, BSAdminApp _app, BSAdminAppUI _uiCtrl) : base(_widget, _app, _uiCtrl) {}

	//////////////////////
	// GETTERS
	//////////////////////
	protected BSAdminAppScoringWidget_operator getWidget() { return __widget as BSAdminAppScoringWidget_operator; }

    /// <summary>
    /// Judge count placed in the start event when the next heat starts automatically in
    /// sendTimerOverEvent; it is 0 here, and subclasses may return another value.
    /// </summary>
    protected virtual int getNbJudgesOverride() { return 0; }
    /// <summary>
    /// Read by callers outside the class; setReviewMode writes the same flag with no side effect,
    /// so a change takes effect on the next heat load or menu action.
    /// </summary>
    public bool getReviewMode() { return __reviewMode; }

    //////////////////////
    // SETTERS
    //////////////////////
    public void setReviewMode(bool _reviewMode) { __reviewMode = _reviewMode; }


	//////////////////////
	// EVENTS FEED POST-PROCESSING
	//////////////////////
	public void processEventAndRefresh(BSEventMgtFeedEvent _event)
	{
		// receive the event to process on local data
		
		// admin part -->
		getApp().processNewFeedEvent(_event.getIdDivision(), _event);

		// network part -->
		getApp().network_processNewEventWithClients(_event);

        // rebuild params and refresh screens
		getWidget().refreshView(false);

        // extra stuff
        checkForNewRunWaitingForScores(_event);
	}

    /// <summary>
    /// Runs after each processed event. When crowd judging is on and the event starts a run, it
    /// opens a crowd session for that run unless a crowd score already exists. The crowd-start
    /// event goes back through processEventAndRefresh, so it also reaches local data, clients and
    /// the screen.
    /// </summary>
    protected void checkForNewRunWaitingForScores(BSEventMgtFeedEvent _event)
    {
        // Every gate returns quietly: no judging heat, crowd judging off, or an event that does
        // not start a run means there is nothing to open.
        if (__heatJudging == null) return;
        if (!__heatJudging.getRules().isCrowdJudgingEnabled()) return;
        if (!_event.isEventStartingRun()) return;

        // check if not crowd score already entered
        BSEventMgtHeatParticipant participant = __heat.getParticipant(_event.getRiderIndex());
        // The rider slot must hold a user with judging data; an empty slot cannot have a run
        // waiting for a crowd score.
        if (participant == null) return;
        if (participant.isUserEmpty()) return;
        if (participant.isJudgingEmpty()) return;
        // The event's wave index serves as the run index here.
        BSEventMgtHeatRun run = participant.getJudging().getRunAt(_event.getWaveIndex(), false);
        if (run == null) return;

        // Only a run with no crowd score yet gets a session, so a run restarted after crowd
        // scoring does not open a second session.
        if (run.isCrowdScoreEmpty())
        {
            // Timing window, score range and key come from the heat's rules and are copied into
            // the crowd-start event.
            int crowdJudgingDT = __heatJudging.getRules().crowdJudgingDT();
            int crowdJudgingRange = __heatJudging.getRules().crowdJudgingRange();
            string crowdJudgingKey = __heatJudging.getRules().crowdJudgingKey();

            // The heat index, rider, wave and heat-relative time come from the triggering event,
            // so the session matches the run that just started.
            BSEventMgtFeedEvent crowdEvent = BSEventMgtFeedEvent.CreateCrowdStart(__idDivision, __roundId, _event.getHeatIndex(),
                                                                                   _event.getRiderIndex(), _event.getWaveIndex(), _event.getDtFromHeat(),
                                                                                   crowdJudgingDT, crowdJudgingRange, crowdJudgingKey);
            processEventAndRefresh(crowdEvent);
        }
    }

	/// <summary>
	/// Fetches the next heat and hands it to the callback. In scoring mode the callback can receive
	/// null, which loadCurrentHeat_callback handles. When __reviewMode is set, null results are
	/// dropped, so the callback only ever receives a heat, and _index is not used.
	/// </summary>
	protected void loadNextHeat(bool _force, Action<BSEventMgtHeat> _callback, int _index = 0)
	{
        if (!__reviewMode)
        {
		    // __heatPrevious goes with the request so the app knows which heat was just finished;
		    // _index is 0 for openNextHeat and 1 from sendTimerOverEvent.
		    getApp().heat_getNextToScore(__idEvent, _force, false, _callback, _index, __heatPrevious, false);
        }
        else
        {
            // No callback fires when no heat to review is found, so the screen keeps its current
            // heat.
            getApp().heat_getNextToReview(__idEvent, _force, false, (BSEventMgtHeat _heat) =>
            {
                if (_heat != null)
                {
                    _callback(_heat);
                }
            });
        }
	}

	/// <summary>
	/// Asks the open head-judge screen to rebuild its scoring widget for the given heat, replacing
	/// the widget tied to the current heat id; with no such screen open nothing happens.
	/// </summary>
	protected void redirectPageToHeat(BSEventMgtHeat _heat)
	{
		// The screen can be absent, for example when this controller outlives its page.
		BSHeadJudgeScoringController scoringController = getUICtrl().getCurrentHeadJudgeScreen();
        if (scoringController != null)
        {
			scoringController.rebuildScoringWidget(getIdHeat(), _heat);
        }
	}

	/// <summary>
	/// Common landing point for any heat load: it validates the heat against the widget kind and
	/// either installs it, rebuilds the widget, or shows the empty-manage button.
	/// </summary>
	protected void loadCurrentHeat_callback(BSEventMgtHeat _heat)
	{
		// Stopped first so the loading indicator ends on every path, including the early returns
		// below.
		stopLoading(); //<= stop the loading at the page level

		// Becomes false only when no heat came back; a heat with a missing scoring part takes the
		// rebuild path instead.
		bool proceed = true;

		if (_heat == null)
		{
			proceed = false;

			UnityEngine.Debug.LogError("Heat is empty!!");
		}
		else
		{
			// check that object related to heat are ok 
			// in any case, if KO, we change heat (to refresh everything, event in FATAL ERROR cases)
			bool heatScoringEmpty = false;
			// Only the first matching widget kind is checked, so a judging widget never inspects
			// timing, workout or Bvaldador data.
			if (getWidget().isJudging())
			{
				if (_heat.getJudging() == null) 
				{
					heatScoringEmpty = true;
					UnityEngine.Debug.LogError("Heat JUDGING is empty!!");
				}
			}
			else if (getWidget().isTiming())
			{
				if (_heat.getTiming() == null)
				{
					heatScoringEmpty = true;
					UnityEngine.Debug.LogError("Heat TIMING is empty!!");
				}
			}
			else if (getWidget().isWorkout())
			{
				if (_heat.getWorkout() == null)
				{
					heatScoringEmpty = true;
					UnityEngine.Debug.LogError("Heat WORKOUT is empty!!");
				}
			}
            else if (getWidget().isBvaldador())
            {
                if (_heat.getBvaldador() == null)
                {
                    heatScoringEmpty = true;
                    UnityEngine.Debug.LogError("Heat BVALDADOR is empty!!");
                }
            }

			// A heat without the scoring part this widget needs cannot be shown here, so the
			// screen rebuilds a widget for it and setHeat is not called.
			if (heatScoringEmpty)
			{
				redirectPageToHeat(_heat);
				return;
			}
		}

		// This branch is reached only when the heat was null.
		if (!proceed)
		{
			UnityEngine.Debug.LogError("Heat is not ok, not sure why...");
			UnityEngine.Debug.LogError("Put the button so we can at least change the heat");
			// The empty-manage button leads to onBtnManageEmpty, which opens actionChangeHeat so
			// the operator can still pick a heat.
			getWidget().showBtnManageEmpty(true);
			return;
		}

        // The division is taken from the loaded heat, which may belong to another division than
        // the current one, for example after a change from the active heat list.
        setIdDivision(_heat.getDivisionId());
        setHeat(__divisionName, _heat.getRound().getId(), _heat.getRound().getRoundName(), _heat);
	}

	/// <summary>
	/// Hook run when a heat is installed. While __reviewMode is off it announces this operator on
	/// the heat with a judging event and tells network clients a new heat was set; while it is on,
	/// nothing is sent.
	/// </summary>
	protected override void newHeatSet()
	{
		// Heats opened with __reviewMode set stay silent towards clients.
		if (!__reviewMode)
		{
			sendJudgingEvent();
            getApp().network_sendMessageHeatSet(null);
		}
	}
	
    /// <summary>
    /// Builds a judging event carrying the active operator id and the app's competition area, then
    /// processes it like any other event.
    /// </summary>
    protected void sendJudgingEvent()
    {
		// The active operator id is turned into a string because the event stores user ids as
		// strings.
		string userId = __uiCtrl.getActiveOperating().ToString();
        BSEventMgtFeedEvent eventJudging = BSEventMgtFeedEvent.CreateEventJudging(__idDivision, __idEvent, userId, getApp().getCompetitionArea());
		processEventAndRefresh(eventJudging);
    }

	/// <summary>
	/// Entry point back from the user search page after a new rider was chosen. Missing keys fall
	/// back to "" or -1, and any of those, or a null user, ends in the error log with nothing
	/// changed.
	/// </summary>
	public void changeUser(BSUser _user, Dictionary<string, object> _params)
	{
		// The casts unbox values stored by changeRiderInHeat, which are a string and ints.
		string destinationHeat = _params.ContainsKey(PARAM_CHANGERIDER_DESTINATION_HEAT) ? (_params[PARAM_CHANGERIDER_DESTINATION_HEAT] as string) : "";
		int destinationSlot    = _params.ContainsKey(PARAM_CHANGERIDER_DESTINATION_SLOT) ? ((int)_params[PARAM_CHANGERIDER_DESTINATION_SLOT]) : -1;
		int seed               = _params.ContainsKey(PARAM_CHANGERIDER_SEED) ? ((int)_params[PARAM_CHANGERIDER_SEED]) : -1;

		// A slot of 0 and a seed of 0 are valid; only negative values mean missing.
		if (_user != null && !ISString.IsEmpty(destinationHeat) && destinationSlot >= 0 && seed >= 0)
		{
			changeRiderFinalize(_user, destinationHeat, destinationSlot, seed);
		}
		else
		{
			UnityEngine.Debug.LogError("Change Rider: error with parameters!");
		}
	}


	/// <summary>
	/// Loads the destination heat, then the participant list for the current division. A user not
	/// yet registered is added with the given seed and placed through
	/// reloadCurrentHeatThenChangeRider; a user already registered goes through changeRiderSwap. If
	/// the destination heat is not found nothing happens.
	/// </summary>
	protected void changeRiderFinalize(BSUser _user, string _destinationHeatId, int _slot, int _seed)
	{
		// search for the destionation heat
		getApp().heat_getFromId(__idEvent, __idDivision, _destinationHeatId, false, (BSEventMgtHeat _heat) =>
		{
			if (_heat != null)
			{
				// The slot and user id are logged before the participant lookup so a failed change
				// can be traced.
				UnityEngine.Debug.Log("Return from search at index => " + _slot + " with " + _user.getId());
				string userId = _user.getId();

				// check if user is already in the participant list, if yes, there is a swap 
				getApp().participant_getListForEvent(__idEvent, __idDivision, true, false, (List<BSOrganizationEventParticipant> _participantList) =>
				{
					// A linear scan by user id; null entries in the list are skipped.
					bool participantExistsAlready = false;
					for(int i=0; i<_participantList.Count; i++)
					{
						if (_participantList[i] != null)
						{
							if (_participantList[i].getIdUser() == userId)
							{
								participantExistsAlready = true;
								break;
							}
						}
					}

					// Not registered yet: the user must become an event participant before an
					// override can place them in a heat.
					if (participantExistsAlready == false)
					{
						// The seed comes from changeRiderInHeat, which uses the participant count,
						// so a division with 12 riders gives seed 12 and puts the newcomer after
						// them.
						BSOrganizationEventParticipant newParticipant = new BSOrganizationEventParticipant(userId, __idDivision, _user, true, 0);
                        newParticipant.setSeed(_seed);
                        Dictionary<string, string> participantValue = newParticipant.getValues();

						// The participant is saved with its value dictionary; only
						// BSConfig.ERROR_CODE_OK continues, any other code shows an error popup.
						getApp().admin_addEventParticipant(participantValue, (int _error) =>
						{
                            if (_error == BSConfig.ERROR_CODE_OK)
							{
								// The current heat is reloaded before the override so local data
								// includes the newly registered participant.
								reloadCurrentHeatThenChangeRider(_destinationHeatId, _slot, userId);
							}
							else
							{
								// On failure no override is sent and the heat stays unchanged.
								getUICtrl().popupInformation("participant_add_popup_error_title", "participant_add_popup_error_content");
							}
						});
					}
					else
					{
						// so the participant DOES exist in the participant list
						// but maybe not in the current heat (because he/she can be at the top of the waiting list)

						// case SWAP

						changeRiderSwap(_heat, _slot, userId, _participantList);
					}

				}, false);



			}	
		});
	}

	/// <summary>
	/// Reloads the current heat, installs it through loadCurrentHeat_callback, then loads the
	/// destination heat and asks for a plain override at the given slot with no swap.
	/// </summary>
	protected void reloadCurrentHeatThenChangeRider(string _destinationHeatId, int _slot, string _userId)
	{
		// The true flag here differs from the false used for the destination heat below; the
		// current heat is always the one refreshed first.
		getApp().heat_getFromId(__idEvent, __idDivision, getIdHeat(), true, (BSEventMgtHeat _currentHeat) => 
		{
			loadCurrentHeat_callback(_currentHeat);

			// The destination heat is fetched only after the current one is installed, so both are
			// read after the participant was added.
			getApp().heat_getFromId(__idEvent, __idDivision, _destinationHeatId, false, (BSEventMgtHeat _heat) =>
			{
				if (_heat != null)
				{
					changeRiderRaw(_heat, _slot, _userId);
				}
			});
		});
	}

	/// <summary>
	/// Decides between a plain replacement and a swap when the chosen user is already registered. A
	/// swap needs an active participant whose last heat is found; the user who held the target slot
	/// then moves to the chosen user's old slot. Example: slot 2 holds A, and B is active in heat
	/// H3 at index 1, so B goes into slot 2 and A into H3 index 1.
	/// </summary>
	protected void changeRiderSwap(BSEventMgtHeat _heat, int _riderIndex, string _userId, List<BSOrganizationEventParticipant> _participantList)
	{
		UnityEngine.Debug.LogError("Replacing rider from heat : "+_heat.getFullName() + " at index="+_riderIndex+" to athlete = "+_userId);

		// Defaults describe a plain replacement: no swap, empty swap target, and an override that
		// is still sent.
		bool isSwap              = false;
		string swapRound         = "";
		int swapHeatIndex        = 0;
		int swapRiderIndex       = 0;
		string swapUserId        = "";
        bool needOverrideRider   = true;    

		// ok, user already exists in participant list, so we have to find him/her in the current rider
		// check if the rider is at the end of the non-waiting list
		// if not it IS a swap
		// browse all participants to find his/her user ID
		for(int i=0; i<_participantList.Count; i++)
		{
			// Only the first matching entry is considered, because every path inside the match
			// breaks out of the loop.
			if (_participantList[i].getIdUser() == _userId)
			{
				// An inactive participant, for example one still on the waiting list, holds no
				// slot to give back, so the change is a plain replacement.
				isSwap = _participantList[i].isStillActive();

				if (!isSwap)
				{
					// the rider in the waiting list doesn't swap with an active rider
					// => so make the simple replacement, no swap
					break;
				}

				UnityEngine.Debug.LogError("- we found the athlete at participant index = "+i+", his name is "+_participantList[i].getName());

				// defines the heat we need to swap with
				BSEventMgtHeat heatToSwapWith = null;
				// Session heats look for the user's last heat inside the same round; other heats
				// look for the user's last fully scored heat.
				if (_heat.isPartOfSession())
				{
					heatToSwapWith = _participantList[i].getLastHeatInRound(_heat.getRoundId()); 
				}
				else
				{
					// BSEventMgt.STATUS_HEAT_FULLY_SCORED limits the search to heats that reached
					// that status.
					heatToSwapWith = _participantList[i].getLastHeat(BSEventMgt.STATUS_HEAT_FULLY_SCORED);
				}

				// with no heat to swap with, make the simple replacement, no swap
				if (heatToSwapWith == null)
				{
					// Without a heat to swap with, the change falls back to a plain replacement.
					isSwap = false;
					break;
				}

				// get the rider index
				swapRound = heatToSwapWith.getRoundId();
				// The swap target is described by round id, heat index in round and rider index,
				// the same triple the override event uses.
				swapHeatIndex = heatToSwapWith.getIndexInRound();
				// The rider index is looked up by the chosen user's id inside the heat found
				// above.
				swapRiderIndex = heatToSwapWith.getParticipantIndex(_userId);

                UnityEngine.Debug.LogError("- his last heat is "+heatToSwapWith.getFullName()+", round="+swapRound+", index="+swapHeatIndex+", rider index="+swapRiderIndex);


				// This only logs; the values found so far are still used for the swap.
				if (swapRiderIndex == -1)
				{
					UnityEngine.Debug.LogError("Error: can't find user with id=" + _userId + " in this heat => " + heatToSwapWith.getFullName());
				}


                // IF RESET case, new user is the same
                BSEventMgtHeatParticipant riderCurrentSwap = _heat.getParticipant(_riderIndex);
                // An empty target slot stops the search with the override still enabled and
                // swapUserId left empty.
                if (riderCurrentSwap == null) break;
                swapUserId = riderCurrentSwap.getUserId();

                // Choosing the user who already sits in the slot sends nothing, so reselecting the
                // same rider leaves the heat as it is.
                if (swapUserId == _userId)
                {
                    // did not do anything as the user stays the same
                    needOverrideRider = false;
                }

				break;
			}
		}

        // The override is skipped only in the same-user case above.
        if (needOverrideRider)
        {
            changeRiderRaw(_heat, _riderIndex, _userId, isSwap, swapRound, swapHeatIndex, swapRiderIndex, swapUserId);
        }
	}

    /// <summary>
    /// Asks for confirmation, then sends an override placing the user in the slot. On a swap a
    /// second override places the displaced user in the swap target. Both events use the first
    /// heat's division, so the swap target is taken to be in the same division.
    /// </summary>
    protected void changeRiderRaw(BSEventMgtHeat _heat, int _riderIndex, string _userId, bool _isSwap = false, string _swapRound="", int _swapHeatIndex=0, int _swapRiderIndex=0, string _swapUserId = "")
    {
		// Declining the question sends no event at all.
		getUICtrl().popupQuestion("headjudge_scoring_ask_change_rider_title", "headjudge_scoring_ask_change_rider_content",(bool _answer) => 
		{      
            if (_answer)
			{
                UnityEngine.Debug.LogError("Changing rider from round = "+_heat.getRoundId() + " to round = "+_swapRound);

				// The swap flag goes into both events, so each side of the exchange is marked as
				// part of a swap.
				BSEventMgtFeedEvent eventFeed   = BSEventMgtFeedEvent.CreateOverrideRider(_heat.getDivisionId(), _heat.getRoundId(), _heat.getIndexInRound(), _riderIndex, _userId, _isSwap);
				processEventAndRefresh(eventFeed);

				// The second event is built only for a swap; a plain replacement leaves the
				// displaced user without a slot.
				if (_isSwap)
				{
					eventFeed = BSEventMgtFeedEvent.CreateOverrideRider(_heat.getDivisionId(), _swapRound, _swapHeatIndex, _swapRiderIndex, _swapUserId, _isSwap);
					processEventAndRefresh(eventFeed);
				}
			}
		});     
    }


    /// <summary>
    /// Lets the operator choose a slot in the given heat and a rider for it. Session heats offer
    /// only the round's participants; other heats offer every participant in the division plus a
    /// "**NEW**" entry that leads to the user search page.
    /// </summary>
    protected void changeRiderInHeat(BSEventMgtHeat _heat)
    {
        // The first empty slot, or -1 when none is empty, becomes the preselected slot in the
        // popup.
        int firstIndexEmpty = -1;
        Dictionary<string, string> heatSlots = getParticipantSlotsForHeat(_heat, ref firstIndexEmpty);

        // Session heats use the round-level list, so riders from other divisions or rounds are not
        // offered.
        if (_heat.isPartOfSession())
        {
            // The slot dictionary is built synchronously above, while the rider list arrives
            // asynchronously, so the popup opens inside this callback.
            getParticipantSlotsForSession(_heat, (Dictionary<string, string> _divisionSlots, List<BSOrganizationEventParticipant> _participantList) =>
            {
                getUICtrl().popupInputDropDown2("headjudge_scoring_change_rider_title", "headjudge_scoring_change_rider_field_slot_title",
                                                heatSlots, firstIndexEmpty.ToString(),
                                               "headjudge_scoring_change_rider_field_rider_title", _divisionSlots, "", 
                (bool _ok, string _riderIndex, string _userId) =>
                {
                    if (_ok)
                    {
                        // The slot key is the index string produced by getParticipantSlotsForHeat,
                        // so parsing yields the heat slot index.
                        int index = ISString.ParseInt(_riderIndex);

                        // Session heats have no "**NEW**" entry, so every choice goes straight to
                        // changeRiderSwap.
                        changeRiderSwap(_heat, index, _userId, _participantList);
                    }
                });
            });
        }
        else
        {
            // Division heats list all event participants of the heat's division, including riders
            // on the waiting list and eliminated riders.
            getParticipantSlotsForDivision(_heat, (Dictionary<string, string> _divisionSlots, List<BSOrganizationEventParticipant> _participantList) =>
            {
                getUICtrl().popupInputDropDown2("headjudge_scoring_change_rider_title", "headjudge_scoring_change_rider_field_slot_title",
                                                heatSlots, firstIndexEmpty.ToString(),
                                               "headjudge_scoring_change_rider_field_rider_title", _divisionSlots, "", 
                (bool _ok, string _riderIndex, string _userId) =>
                {
                    if (_ok)
                    {
                        int index = ISString.ParseInt(_riderIndex);

                        // "**NEW**" is the key added first by getParticipantSlotsForDivision;
                        // choosing it registers a user instead of picking an existing one.
                        if (_userId == "**NEW**")
                        {
                            // These parameters come back through changeUser once a user is chosen
                            // on the search page.
                            Dictionary<string, object> paramsDico = new Dictionary<string, object>();
                            paramsDico.Add(PARAM_CHANGERIDER_ACTIVE_HEAT, __heat.getId());
                            // The seed equals the current number of participants, so a list of 12
                            // gives seed 12, right after the existing seeds 0 to 11 if seeds start
                            // at 0.
                            paramsDico.Add(PARAM_CHANGERIDER_SEED, _participantList.Count);
					        paramsDico.Add(PARAM_CHANGERIDER_DESTINATION_HEAT, _heat.getId());
					        paramsDico.Add(PARAM_CHANGERIDER_DESTINATION_SLOT, index);

                            // Ids of every registered user are passed as a filter to the search
                            // page, keeping existing participants out of the new-rider search.
                            List<string> filter = new List<string>();
                            for(int i=0; i<_participantList.Count; i++)
                            {
                                if (_participantList[i] != null && !_participantList[i].isUserEmpty())
                                {
                                    filter.Add(_participantList[i].getIdUser());
                                }
                            }

                            // The division is selected first so the search page adds the user to
                            // this heat's division.
                            getUICtrl().setSelectedDivision(__idDivision, false);
                            // Control leaves this controller here; the change only completes if
                            // the page later calls changeUser.
                            getUICtrl().showPage_user_searchOrAdd(false, filter, false, paramsDico);
                            
                        }
                        else
                        {
                            // An existing participant was chosen, so swap rules apply.
                            changeRiderSwap(_heat, index, _userId, _participantList);
                        }
                    }
                });
            });
        }
    }


    /// <summary>
    /// Builds the slot list of a heat: keys are slot indexes as strings, labels are the 1-based
    /// position and the rider name, or "n/a" for empty slots. Example: slot 0 holds Ana and slot 1
    /// is empty, giving {"0": "#1 - Ana", "1": "#2 - n/a"} and _firstEmpty = 1.
    /// </summary>
    protected Dictionary<string, string> getParticipantSlotsForHeat(BSEventMgtHeat _heat, ref int _firstEmpty)
    {
        // Keys are slot indexes as strings so the popup returns a value that changeRiderInHeat can
        // parse back to an index.
        Dictionary<string, string> heatSlots = new Dictionary<string, string>();

        // The false argument is passed to getParticipants here as in the two slot builders below,
        // so all three work on the same slot list.
        List<BSEventMgtHeatParticipant> heatList = _heat.getParticipants(false);
        int firstEmptyTmp = -1;
        for(int i=0; i<heatList.Count; i++)
        {
            string username = "n/a";
            if (heatList[i] != null && !heatList[i].isUserEmpty()) username = heatList[i].getName(false, true);
            // Only the first empty slot is kept; a heat with no empty slot leaves _firstEmpty at
            // -1.
            if (username == "n/a" && firstEmptyTmp == -1) firstEmptyTmp = i;

            // The label numbers slots from 1 while the key keeps the 0-based index.
            heatSlots.Add(""+i, "#"+((i+1).ToString())+" - "+username);
        }

        // The result goes out through the ref parameter so the method can also return the
        // dictionary.
        _firstEmpty = firstEmptyTmp;

        return heatSlots;
    }

    /// <summary>
    /// Builds the rider list for a session heat. Riders already in the heat come first, keyed by
    /// user id; the rest of the round follows, each labelled with the last heat they rode in this
    /// round when there is one. The callback receives both the dictionary and the sorted list.
    /// </summary>
    protected void getParticipantSlotsForSession(BSEventMgtHeat _heat, Action<Dictionary<string, string>, List<BSOrganizationEventParticipant>> _callback)
    {
        // Participants are fetched for the heat's own division and round, not the controller's
        // current ones.
        getApp().participant_getListForRound(__idEvent, _heat.getDivisionId(), _heat.getRoundId(), false, (List<BSOrganizationEventParticipant> _participantList) =>
        {
            // Sorting by name makes later riders appear alphabetically in the dropdown, since the
            // dictionary keeps insertion order when nothing is removed.
            _participantList.Sort(delegate(BSOrganizationEventParticipant a, BSOrganizationEventParticipant b)
            {
                return a.getName().CompareTo(b.getName());
            });

            // Keys are user ids, so the popup returns the chosen user id directly.
            Dictionary<string, string> divisionSlots = new Dictionary<string, string>();

            // Heat riders are listed first so the ones already in this heat appear at the top.
            List<BSEventMgtHeatParticipant> heatList = _heat.getParticipants(false);
            for(int i=0; i<heatList.Count; i++)
            {
                if (heatList[i] != null && !heatList[i].isUserEmpty())
                {
                    // The check keeps a user listed once even if they hold two slots.
                    if (!divisionSlots.ContainsKey(heatList[i].getUserId()))
                    {
                        divisionSlots.Add(heatList[i].getUserId(), heatList[i].getName(false, true));
                    }
                }
            }

            // Round participants not already in the heat follow, in sorted order.
            for(int i=0; i<_participantList.Count; i++)
            {
                if (_participantList[i] != null && !_participantList[i].isUserEmpty())
                {
                    bool foundInHeatList = false;
                    for(int j=0; j<heatList.Count; j++)
                    {
                        if (heatList[j].getUserId() == _participantList[i].getIdUser())
                        {
                            foundInHeatList = true;
                            break;
                        }
                    }

                    // Riders already in the heat were added above, so they are skipped here.
                    if (!foundInHeatList)
                    {
                        string status = "";
                        // A rider with no heat in this round gets no suffix.
                        BSEventMgtHeat heatParticipant = _participantList[i].getLastHeatInRound(_heat.getRoundId()); 
                        if (heatParticipant != null)
                        {
                            status = " - "+heatParticipant.getFullName();
                        }

                        divisionSlots.Add(_participantList[i].getIdUser(), _participantList[i].getName() + status);
                    }
                }
            }

            _callback(divisionSlots, _participantList);
        }, true);
    }

    /// <summary>
    /// Builds the rider list for a division heat: "**NEW**" first, then riders already in the heat,
    /// then every other participant of the division with a status label. Riders with no fully
    /// scored heat are marked as waiting list, riders with a rank above 0 as eliminated, and the
    /// rest show their last heat.
    /// </summary>
    protected void getParticipantSlotsForDivision(BSEventMgtHeat _heat, Action<Dictionary<string, string>, List<BSOrganizationEventParticipant>> _callback)
    {
        // The event-wide list for the heat's division is used, so every registered rider can be
        // chosen, not only those of one round.
        getApp().participant_getListForEvent(__idEvent, _heat.getDivisionId(), true, false, (List<BSOrganizationEventParticipant> _participantList) =>
        {
            _participantList.Sort(delegate(BSOrganizationEventParticipant a, BSOrganizationEventParticipant b)
            {
                return a.getName().CompareTo(b.getName());
            });

            Dictionary<string, string> divisionSlots = new Dictionary<string, string>();
            // The "**NEW**" key is the value changeRiderInHeat compares against to start the
            // new-user flow.
            divisionSlots.Add("**NEW**", ISLocalization.Localize("headjudge_scoring_change_rider_new"));

            // Heat riders come before the others, as in the session variant.
            List<BSEventMgtHeatParticipant> heatList = _heat.getParticipants(false);
            for(int i=0; i<heatList.Count; i++)
            {
                if (heatList[i] != null && !heatList[i].isUserEmpty())
                {
                    if (!divisionSlots.ContainsKey(heatList[i].getUserId()))
                    {
                        divisionSlots.Add(heatList[i].getUserId(), heatList[i].getName(false, true));
                    }
                }
            }

            // Other participants follow in name order.
            for(int i=0; i<_participantList.Count; i++)
            {
                if (_participantList[i] != null && !_participantList[i].isUserEmpty())
                {
                    bool foundInHeatList = false;
                    for(int j=0; j<heatList.Count; j++)
                    {
                        if (heatList[j].getUserId() == _participantList[i].getIdUser())
                        {
                            foundInHeatList = true;
                            break;
                        }
                    }

                    // A rider already in the heat has been listed above and is skipped.
                    if (!foundInHeatList)
                    {
                        string status = "";
                        BSEventMgtHeat heatParticipant = _participantList[i].getLastHeat(BSEventMgt.STATUS_HEAT_FULLY_SCORED);
                        // No fully scored heat means the rider has not ridden yet, hence the
                        // waiting-list label; a positive rank means a final rank was given, hence
                        // eliminated; otherwise the label names the last heat.
                        if (heatParticipant == null)
                        {
                            status = " [" + ISLocalization.Localize("headjudge_scoring_change_rider_status_waitinglist") + "]";
                        }
                        else if (_participantList[i].getRank() > 0)
                        {
                            // The rank test only runs when a fully scored heat exists, so a rider
                            // on the waiting list is never labelled eliminated.
                            status = " [" + ISLocalization.Localize("headjudge_scoring_change_rider_status_eliminated") + "]";
                        }
                        else
                        {
                            status = " - "+heatParticipant.getFullName();
                        }

                        divisionSlots.Add(_participantList[i].getIdUser(), _participantList[i].getName() + status);
                    }
                }
            }

            _callback(divisionSlots, _participantList);
        }, false);
    }

    /// <summary>
    /// Lets the operator pick any active heat of the event and change a rider there, leaving the
    /// heat on screen untouched.
    /// </summary>
    protected void changeRiderInFutureHeat()
    {
        // The final true is passed to the active-heat popup as in actionChangeHeat.
        getUICtrl().popupInputEventActiveHeats("headjudge_scoring_change_rider_future_title", "headjudge_scoring_change_rider_future_content", (bool _ok, string _idDivision, string _idHeat) =>
        {
            if (_ok)
            {
                // Loading covers the heat fetch and ends in its callback whether or not a heat
                // came back.
                startLoading();
                getApp().heat_getFromId(__idEvent, _idDivision, _idHeat, false, (BSEventMgtHeat _heat) =>
                {
                    stopLoading();

                    if (_heat != null)
                    {
                        changeRiderInHeat(_heat);
                    }
                });
            }
        }, true);
    }

	/// <summary>
	/// Changing a rider in the heat on screen uses the same flow as in a chosen future heat.
	/// </summary>
	protected void changeRider()
	{     
        changeRiderInHeat(__heat);
	}

	/// <summary>
	/// Starts the current heat after the start checks pass, using the heat's duration in minutes.
	/// _param reaches startHeatRaw as the judge count; the menu calls this with the default 0.
	/// </summary>
	public virtual void startHeat(int _param=0)
	{
        // The heat starts only when the check callback reports true.
        verifyHeatCanStart((bool _ok) =>
        {
            if (_ok)
            {
                // The duration is read at start time, so a change made through
                // setHeatDurationBeforeStart is used here.
                int duration = __heat.getDuration();
                startHeatRaw(duration, _param);
            }
        });
	}

    /// <summary>
    /// Only Bvaldador heats are checked, by walking every lineup; other heats pass immediately.
    /// </summary>
    protected void verifyHeatCanStart(Action<bool> _callback)
    {
        // The lineup walk starts at slot 0.
        if (__heat.isBvaldador())
        {
            verifyHeatCanStart_lineupAt(0, _callback);
        }
        else
        {
            _callback(true);
        }
    }

    /// <summary>
    /// Walks slots from _index up to BSEventMgtHeatMgrScoring_bvaldador.MAX_PARTICIPANT, one
    /// callback at a time. Each empty lineup asks for confirmation; declining, or finding no
    /// participant in a slot, reports false. Example with a limit of 2: slot 0 filled and slot 1
    /// empty gives one question, and "yes" moves on to index 2, which reports true.
    /// </summary>
    protected void verifyHeatCanStart_lineupAt(int _index, Action<bool> _callback)
    {
        // Passing the last slot means every lineup was filled or accepted.
        if (_index >= BSEventMgtHeatMgrScoring_bvaldador.MAX_PARTICIPANT)
        {
            _callback(true);
            return;
        }

        // A missing participant in any slot below the limit reports false without a popup.
        BSEventMgtHeatParticipant participant = __heat.getParticipant(_index);
        if (participant != null)
        {
            // Only empty lineups ask; the question names the team through the %v placeholder.
            if (participant.isLineupEmpty())
            {
                // LocalizeAndReplace puts the participant name in place of %v in the localized
                // question.
                string msg = ISLocalization.LocalizeAndReplace("headjudge_bvaldador_lineup_popup_empty_question", participant.getName(false, true), "%v");
                getUICtrl().popupQuestion("headjudge_bvaldador_lineup_popup_empty_title", msg, (bool _ok) => 
                {
                    if (_ok)
                    {
                        verifyHeatCanStart_lineupAt(_index+1, _callback);
                    }
                    else
                    {
                        _callback(false);
                    }
                });
            }
            else
            {
                verifyHeatCanStart_lineupAt(_index+1, _callback);
            }
        }
        else
        {
            // A missing slot blocks the start, so a Bvaldador heat must have every slot up to the
            // limit filled.
            _callback(false);
        }
    }

	/// <summary>
	/// Plays the start horn if enabled, sends the start event with the duration converted from
	/// minutes to seconds, then announces the operator. Example: 20 minutes becomes 1200 seconds.
	/// </summary>
	protected void startHeatRaw(int _duration, int _nbJudges=0)
	{
        // The horn depends on a cached app setting; the event is sent either way.
        if (getApp().cache_getPlayHorn())
        {
		    ISSoundMgr.Play(BSEventMgt.SOUND_DEF_START);
        }


		// _duration * 60 converts minutes to the seconds the event carries.
		BSEventMgtFeedEvent eventStart = BSEventMgtFeedEvent.CreateHeatStart(__idDivision, __roundId, __heat.getIndexInRound(), _duration * 60, _nbJudges);
		processEventAndRefresh(eventStart);

		// The judging event follows the start event, so clients see the heat running with this
		// operator on it.
		sendJudgingEvent();
	}

	/// <summary>
	/// Ends the heat without scoring. Bvaldador heats ask for two final scores and derive ranks;
	/// other heats ask for ranks directly through the force-rank popup.
	/// </summary>
	protected void skipHeat()
	{
        // Only the first two participants are named, so this path handles two-sided games.
        if (isBvaldador())
        {
            string name1 = __heat.getParticipantName(0);
            string name2 = __heat.getParticipantName(1);

            getUICtrl().popupInputInt2("headjudge_scoring_ask_skip_title", name1, name2, (bool _ok, int _score1, int _score2) =>
            {
                if (_ok)
                {
                    // Each side gets the score from its own view: participant 0 receives "score1,
                    // separator, score2" and participant 1 the reverse.
                    string scores = _score1.ToString() + BSEventMgtHeatMgrScoring_bvaldador.SCORES_SEP + _score2.ToString();
                    // Example: scores 3 and 5 give participant 0 the pair 3 then 5, and
                    // participant 1 the pair 5 then 3.
                    string scoresReversed = _score2.ToString() + BSEventMgtHeatMgrScoring_bvaldador.SCORES_SEP + _score1.ToString();

                    // Index 0 of both arrays belongs to participant 0 and index 1 to participant
                    // 1.
                    string[] scoresSet = new string[2] { scores, scoresReversed };
                    // Default ranks cover score1 greater than score2: participant 0 first,
                    // participant 1 second.
                    int[] ranks = new int[2]{BSEventMgt.RANK_1, BSEventMgt.RANK_2};
                    // A draw gives both sides rank 1.
                    if (_score1 == _score2)
                    {
                        ranks[0] = BSEventMgt.RANK_1;
                        ranks[1] = BSEventMgt.RANK_1;
                    }
                    else if (_score1 < _score2)
                    {
                        // With 3 against 5, participant 0 gets RANK_2 and participant 1 gets
                        // RANK_1.
                        ranks[0] = BSEventMgt.RANK_2;
                        ranks[1] = BSEventMgt.RANK_1;
                    }

                    // Ranks and score strings go to the shared confirmation step.
                    skipHeat(ranks, scoresSet);
                }
            });
        }
        else
        {
            // Other heat types have no score input; the popup returns one rank per participant.
            getUICtrl().popupHeadJudgeForceRank(__heat, (bool _ok, int[] _ranks) =>
            {
                if (_ok)
                {
                    skipHeat(_ranks);
                }
            });
        }
	}

    /// <summary>
    /// Confirms, then sends a results event with the given ranks and, for Bvaldador, score strings;
    /// _scores stays null for other heat types. Afterwards it checks whether the event is finished,
    /// which may open the next heat.
    /// </summary>
    protected void skipHeat(int[] _ranks, string[] _scores = null)
    {
		// Declining leaves the heat untouched.
		getUICtrl().popupQuestion("headjudge_scoring_ask_skip_title", "headjudge_scoring_ask_skip_content", (bool _answer) => 
		{
			if (_answer)
			{
				// Ranks and scores are indexed by participant position in the heat.
				BSEventMgtFeedEvent eventSkip = BSEventMgtFeedEvent.CreateHeatSetResults(__idDivision, __roundId, __heat.getIndexInRound(), _ranks, _scores);
				processEventAndRefresh(eventSkip);

                // The skipped heat counts as finished, so the next heat or the end-of-event popup
                // follows.
                testForEventFinished();
			}
		});     
    }

	/// <summary>
	/// Confirms, then records a pause with the remaining time so clients can freeze the timer at
	/// the same value.
	/// </summary>
	protected void pauseHeat()
	{
		getUICtrl().popupQuestion("headjudge_scoring_ask_pause_title", "headjudge_scoring_ask_pause_content", (bool _answer) => 
		{
			if (_answer)
			{
				// The remaining time is read when the answer arrives, not when the menu opened.
				BSEventMgtFeedEvent eventPause = BSEventMgtFeedEvent.CreateHeatPause(__idDivision, __roundId, __heat.getIndexInRound(), __heat.getTimeRemaining());
				processEventAndRefresh(eventPause);
			}
		});
	}

	/// <summary>
	/// Confirms, then resumes with the remaining time recorded at that moment.
	/// </summary>
	protected void resumeHeat()
	{
		getUICtrl().popupQuestion("headjudge_scoring_ask_resume_title", "headjudge_scoring_ask_resume_content", (bool _answer) => 
		{
			if (_answer)
			{
				// Sends the same remaining-time value the pause stored, as read now from the heat.
				BSEventMgtFeedEvent eventResume = BSEventMgtFeedEvent.CreateHeatResume(__idDivision, __roundId, __heat.getIndexInRound(), __heat.getTimeRemaining());
				processEventAndRefresh(eventResume);
			}
		});
	}

	/// <summary>
	/// Confirms, then sends a reset, forces a full widget refresh and announces the operator again,
	/// as after a start.
	/// </summary>
	protected void resetHeat()
	{
		getUICtrl().popupQuestion("headjudge_scoring_ask_reset_title", "headjudge_scoring_ask_reset_content", (bool _answer) => 
		{
			if (_answer)
			{
				// The reset event goes first so the refresh below reads the reset state.
				BSEventMgtFeedEvent eventReset = BSEventMgtFeedEvent.CreateHeatReset(__idDivision, __roundId, __heat.getIndexInRound());
				processEventAndRefresh(eventReset);

				// refreshView(true) differs from the refreshView(false) run for every event, and
				// is used only after a reset here.
				getWidget().refreshView(true);

				// The reset heat is announced again so clients see this operator on it.
				sendJudgingEvent();
			}

		});
	}

	/// <summary>
	/// Asks how much time to add, pre-filled with 10, and sends it with the current remaining time.
	/// Reading input is turned off while the popup is open and back on whatever the answer.
	/// </summary>
	protected void addHeatTimer()
	{
        // Disabled so keystrokes typed in the popup do not reach the scoring widget.
        getWidget().activateReadInput(false, false);

		// 10 is the default shown in the field; the unit is not converted here.
		getUICtrl().popupInputInt("headjudge_scoring_ask_add_duration_title", "headjudge_scoring_ask_add_duration_field_title", "", 10, true, (bool _ok, int _timeToAdd) => 
		{
			// Turned back on first, before the cancel check, so a canceled popup also restores
			// input.
			getWidget().activateReadInput(true, false);

			if (_ok)
			{
				// The event carries both the current remaining time and the amount to add.
				BSEventMgtFeedEvent eventAdd = BSEventMgtFeedEvent.CreateHeatAddTime(__idDivision, __roundId, __heat.getIndexInRound(), __heat.getTimeRemaining(), _timeToAdd);
				processEventAndRefresh(eventAdd);
			}
		});
	}

	/// <summary>
	/// Like addHeatTimer, but the entered value sets the timer instead of adding to it; the default
	/// is 10.
	/// </summary>
	protected void setHeatTimer()
	{
        getWidget().activateReadInput(false, false);

		getUICtrl().popupInputInt("headjudge_scoring_ask_set_duration_title", "headjudge_scoring_ask_set_duration_field_title", "", 10, true, (bool _ok, int _timeToSet) => 
		{
			getWidget().activateReadInput(true, false);

			if (_ok)
			{
				BSEventMgtFeedEvent eventSet = BSEventMgtFeedEvent.CreateHeatSetTime(__idDivision, __roundId, __heat.getIndexInRound(), __heat.getTimeRemaining(), _timeToSet);
				processEventAndRefresh(eventSet);
			}
		});
	}

	/// <summary>
	/// Changes the planned duration on the local heat only; no event is sent, and startHeat reads
	/// the new value when the heat starts.
	/// </summary>
	protected void setHeatDurationBeforeStart()
	{
        // The current duration pre-fills the field.
        int duration = __heat.getDuration();
        getWidget().activateReadInput(false, false);

        getUICtrl().popupInputInt("headjudge_scoring_ask_duration_title", "headjudge_scoring_ask_duration_field_title", "", duration, true, (bool _ok, int _newDuration) => 
		{
			getWidget().activateReadInput(true, false);

			if (_ok)
			{
                // Only the local heat object changes, so clients learn the duration through the
                // start event.
                __heat.setDuration(_newDuration);
			}
		});
	}

	/// <summary>
	/// Lets the operator edit rashguard colors on a judging heat and broadcasts them as an override
	/// event.
	/// </summary>
	protected void changeColors()
	{
		// Non-judging heats have no colors, so the action does nothing.
		if (__heatJudging == null)
		{
			return;
		}

		// The current colors pre-fill the popup.
		string[] rashguardColors = __heatJudging.getRashguardColors();

		getUICtrl().popupInputRashguardColors("headjudge_scoring_ask_colors_title", "headjudge_scoring_ask_colors_field_title", rashguardColors, (bool _ok, string[] _newColors) =>		
		{
			if (_ok)
			{
				BSEventMgtFeedEvent eventColors = BSEventMgtFeedEvent.CreateOverrideColors(__idDivision, __roundId, __heat.getIndexInRound(), _newColors);
				processEventAndRefresh(eventColors);
			}
		});     
	}

    /// <summary>
    /// Opens score entry for a run, starting at the first judge without a score, or judge 0 when
    /// the run does not exist yet.
    /// </summary>
    protected void askToEditRun(int _riderIndex, int _runIndex, BSEventMgtHeatRun _run)
    {
        // Only judging heats have judge scores.
        if (__heatJudging == null) return;

        int nbJudges = __heatJudging.getNbJudges();
        int judgeIndex = 0;
        if (_run != null)
        {
            // Starting at the first missing judge saves the operator from stepping over scores
            // already entered.
            judgeIndex = _run.getFirstJudgeMissingScore();
        }

        // inputJudgeScore is inherited; the judge count lets it step through judges.
        inputJudgeScore(_riderIndex, _runIndex, judgeIndex, _run, nbJudges);
    }

    /// <summary>
    /// Edits a run's trick list. The old and new lists are padded to the same length with markers,
    /// then compared slot by slot to emit add, edit and remove events, wrapped in run start and
    /// stop events when needed. On the overall-points judging type the run's final score is
    /// recalculated and saved afterwards.
    /// </summary>
    protected void openPopupEditTricks(int _riderIndex, int _runIndex, BSEventMgtHeatRun _run)
    {
        Dictionary<string, int> tricksAndPts = null;
        // Every trick of the rules with its points; the names are the keys used below to look up
        // points.
        tricksAndPts = __heat.getJudging().getRules().getAllTrickPoints();

        Dictionary<string, string> selectableTricks = new Dictionary<string, string>();
		foreach (KeyValuePair<string, int> trickAndPoints in tricksAndPts)
        {
            // The label shows the points, for example "Backflip (5pts)", while the key stays the
            // plain trick name.
            selectableTricks.Add(trickAndPoints.Key, trickAndPoints.Key + " (" + trickAndPoints.Value.ToString() + "pts)");
        }

        // finalTricks holds the run's current tricks; it stays empty when the run does not exist.
        List<string> finalTricks = new List<string>();
        if (_run != null)
        {
            finalTricks = _run.getTricksName();
        }

        // The popup returns the whole new list, not a set of changes, so the diff below works out
        // which events to send.
        getUICtrl().popupInputTricks(selectableTricks, finalTricks, (bool _ok, List<string> _finalTricksNew) =>
        {
            if (_ok)
            {
                BSEventMgtFeedEvent eventScorePre = null;

                // An empty list resets the run instead of removing tricks one by one.
                if (_finalTricksNew.Count == 0)
                {
                    resetRun(_riderIndex, _runIndex, true);
                    return;
                }

                // A missing or unstarted run gets a start event first, since trick events go to a
                // started run.
                bool needToStart = true;
                if (_run != null)
                {
                    needToStart = !_run.isStarted();
                }

                if (needToStart)
                {
                    eventScorePre = BSEventMgtFeedEvent.CreateRunStart(__heat.getDivisionId(), __heat.getRoundId(), __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), "", "");
                    processEventAndRefresh(eventScorePre);
                }

                
                // Both lists are padded to the same length: extra new tricks mark old slots with
                // "****NEW****", and removed tricks add "****DEL****" to the new list. Example:
                // old [A, B, C] and new [A, D] give new [A, D, DEL], so slot 1 becomes an edit and
                // slot 2 a removal.
                int deltaTrick = _finalTricksNew.Count - finalTricks.Count;
                if (deltaTrick > 0) // so we added tricks
                {
                    // Example: old [A] and new [A, B, C] pad old to [A, NEW, NEW], so slots 1 and
                    // 2 become added tricks.
                    for (int i = 0; i < deltaTrick; i++)
                    {
                        finalTricks.Add("****NEW****");
                    }
                }
                else if (deltaTrick < 0) // so we deleted tricks
                {
                    // deltaTrick is negative here, so its opposite is the number of removals.
                    int tmpVal = -deltaTrick;
                    for (int i = 0; i < tmpVal; i++)
                    {
                        _finalTricksNew.Add("****DEL****");
                    }
                }

                // Each removal shifts later tricks down by one, so every removal index subtracts
                // the removals already sent. Example: 4 old tricks and 2 new ones give removals at
                // slot 2 (index 2) and slot 3 (index 3 - 1 = 2).
                int deleteIndexDecr = 0;
                for (int i = 0; i < _finalTricksNew.Count; i++)
                {
                    eventScorePre = null;
                    string trickName = _finalTricksNew[i];

                    // Removal markers come only from padding, so they always sit at the end of the
                    // new list.
                    if (trickName == "****DEL****")
                    {
                        // The remove event uses the shifted index, not the loop index.
                        eventScorePre = BSEventMgtFeedEvent.CreateRunRemoveTrick(__heat.getDivisionId(), __heat.getRoundId(), __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), i - deleteIndexDecr);
                        // Counted after the event is built, so the first removal uses the plain
                        // index.
                        deleteIndexDecr++;
                    }
                    else if (finalTricks[i] == "****NEW****")
                    {
                        // A padded old slot means a trick that did not exist before, so an add
                        // event with its points is sent.
                        eventScorePre = BSEventMgtFeedEvent.CreateRunTrick(__heat.getDivisionId(), __heat.getRoundId(), __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), trickName, tricksAndPts[trickName]);
                    }
                    else if (finalTricks[i] != _finalTricksNew[i])
                    {
                         // A different name in an existing slot is an edit, keeping the slot index
                         // and taking the new trick's points.
                         eventScorePre = BSEventMgtFeedEvent.CreateRunEditTrick(__heat.getDivisionId(), __heat.getRoundId(), __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), i, trickName, tricksAndPts[trickName]);
                    }

                    // Unchanged slots leave the event null and send nothing.
                    if (eventScorePre != null)
                    {
                        processEventAndRefresh(eventScorePre);
                    }
                }

                // A missing or unfinished run is stopped after editing, so the edited run ends
                // finished either way.
                bool needToStop = true;
                if (_run != null)
                {
                    needToStop = !_run.isFinished();
                }

                // A run that was already finished gets no second stop event.
                if (needToStop)
                {
                    // Stop mirrors the start above with empty extra fields.
                    eventScorePre = BSEventMgtFeedEvent.CreateRunStop(__heat.getDivisionId(), __heat.getRoundId(), __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), "", "");
                    processEventAndRefresh(eventScorePre);
                }

                // IF OVERALL
                if (__heatJudging.getJudgingType() == BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL_PTS)
                {
                    // A run that was null before editing has been created by the events above, so
                    // it is read back to compute the score.
                    if (_run == null)
                    {
                        // getRunAt is inherited and returns the run after the events above were
                        // applied.
                        _run = getRunAt(_riderIndex, _runIndex);
                    }

                    if (_run != null)
                    {
                        // With overall trick points a single computed score stands for all judges,
                        // so judge index 0 is used.
                        float runFinalScore = _run.calculateJudgeFinalScore(0, __heatJudging.getRules());
                        // The score is saved straight away, without validation checks or
                        // auto-validation.
                        saveRunFinalScore(_riderIndex, _runIndex, runFinalScore);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Builds the action list for one run from its state and the heat type, then dispatches the
    /// chosen key. A missing run can be started, edited or marked incomplete; a validated run can
    /// only be reopened; other runs can be started or stopped, validated when all scores are in,
    /// edited and reset. Whammy add or remove is offered on top when enabled.
    /// </summary>
    protected void openPopupRunAction(int _riderIndex, int _runIndex, BSEventMgtHeatRun _run)
    {
        // Keys are action constants and values are localized labels.
        Dictionary<string, string> actions = new Dictionary<string, string>();
        // A null run means nothing exists yet for this slot, so reset, validate and reopen make no
        // sense.
        if (_run == null)
        {
            // Turn-by-turn heats start runs by hand; other heat types offer no start here.
            if (isTurnByTurnHeat())
            {
                actions.Add(ACTION_START, ISLocalization.Localize("headjudge_scoring_run_actions_start"));
            }

            // Trick heats edit through the trick list; other heats edit judge scores or mark the
            // run incomplete.
            if (isHeatWithTricks())
            {
                actions.Add(RUN_ACTION_EDIT_TRICKS, ISLocalization.Localize("headjudge_scoring_run_actions_edit_tricks"));
            }
            else
            {
                actions.Add(RUN_ACTION_EDIT, ISLocalization.Localize("headjudge_scoring_run_actions_edit"));
                actions.Add(RUN_ACTION_MARK_CRASH, ISLocalization.Localize("headjudge_scoring_run_actions_mark_incomplete"));
            }
        }
        else if (_run.isValidated())
        {
            // ACTION_REOPEN has the same value as RUN_ACTION_REOPEN, so the switch sends this
            // choice to reopenRun.
            actions.Add(ACTION_REOPEN, ISLocalization.Localize("headjudge_scoring_run_actions_reopen"));
        }
        else
        {
            // Start and stop depend on run state: stop while running, start before starting,
            // nothing once finished.
            if (isTurnByTurnHeat())
            {
                if (_run.isStarted())
                {
                    if (!_run.isFinished())
                    {
                        actions.Add(RUN_ACTION_STOP, ISLocalization.Localize("headjudge_scoring_run_actions_stop"));
                    }
                }
                else
                {
                    actions.Add(ACTION_START, ISLocalization.Localize("headjudge_scoring_run_actions_start"));
                }
            }

            // Manual validation is offered only once every judge has scored.
            if (_run.allScoresEntered())
            {
                actions.Add(RUN_ACTION_VALIDATE, ISLocalization.Localize("headjudge_scoring_run_actions_validate"));   
            }

            // Trick heats always get trick editing; except for the overall-points type they also
            // get judge score editing and mark incomplete.
            if (isHeatWithTricks())
            {
                // With overall trick points the score comes from the tricks, so judge score
                // editing is not offered.
                if (__heatJudging.getJudgingType() != BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL_PTS)
                {
                    actions.Add(RUN_ACTION_EDIT, ISLocalization.Localize("headjudge_scoring_run_actions_edit"));
                    actions.Add(RUN_ACTION_MARK_CRASH, ISLocalization.Localize("headjudge_scoring_run_actions_mark_incomplete"));
                }
                actions.Add(RUN_ACTION_EDIT_TRICKS, ISLocalization.Localize("headjudge_scoring_run_actions_edit_tricks"));
            }
            else
            {
                actions.Add(RUN_ACTION_EDIT, ISLocalization.Localize("headjudge_scoring_run_actions_edit"));
                actions.Add(RUN_ACTION_MARK_CRASH, ISLocalization.Localize("headjudge_scoring_run_actions_mark_incomplete"));
            }

            // Reset is offered for any existing run that is not validated.
            actions.Add(RUN_ACTION_RESET, ISLocalization.Localize("headjudge_scoring_run_actions_reset"));
        }

        // Whammy actions are offered regardless of validation; a run that has one can only lose
        // it, otherwise one can be added.
        if (__heatJudging.isWhammyEnabled())
        {
            bool hasWhammy = false;
            if (_run != null)
            {
                // A null run has no whammy, so only add is offered for it.
                hasWhammy = _run.hasWammy();             
            }

            if (hasWhammy)
            {
                actions.Add(RUN_ACTION_WHAMMY_DEL, ISLocalization.Localize("headjudge_scoring_run_actions_whammy_del"));
            }
            else // don't care if run is validated or not
            {
                actions.Add(RUN_ACTION_WHAMMY_ADD, ISLocalization.Localize("headjudge_scoring_run_actions_whammy_add"));
            }
        }


        // The preselected value "0" is given to the dropdown; dispatch below uses the key of the
        // chosen entry.
        getUICtrl().popupInputDropDown("headjudge_scoring_ask_interference_title", "headjudge_scoring_ask_interference_field_title", actions, "0", (bool _ok, string _value) => 
        {
            if (_ok)
            {
                // ACTION_START matches the RUN_ACTION_START case because both hold the same value.
                switch(_value)
                {
                    case RUN_ACTION_EDIT: askToEditRun(_riderIndex, _runIndex, _run); break;
                    case RUN_ACTION_MARK_CRASH: markRunAsCrash(_riderIndex, _runIndex); break;
                    case RUN_ACTION_EDIT_TRICKS: openPopupEditTricks(_riderIndex, _runIndex, _run); break;
                    case RUN_ACTION_VALIDATE: 
                    {
                        // For the overall-and-time type a run needs its penalty before validation,
                        // so an information popup replaces validation; validateRun has the same
                        // check and would only log.
                        if (__heatJudging.isOverallAndTime() && !_run.isPenaltySet())
                        {
                            getUICtrl().popupInformation("headjudge_scoring_need_penalty_title", "headjudge_scoring_need_penalty_content");
                        }
                        else
                        {
                            // Validate is offered only for existing runs, so _run is not null
                            // here.
                            validateRun(_riderIndex, _runIndex, _run); 
                        }
                    }
                        break;
                    case RUN_ACTION_REOPEN: reopenRun(_riderIndex, _runIndex); break;
                    case RUN_ACTION_WHAMMY_ADD: addWhammy(_riderIndex, _runIndex); break;
                    case RUN_ACTION_WHAMMY_DEL: delWhammy(_riderIndex, _runIndex); break;
                    case RUN_ACTION_START: startRun(_riderIndex, _runIndex); break;
                    case RUN_ACTION_STOP: stopRun(_riderIndex, _runIndex); break;
                    case RUN_ACTION_RESET: resetRun(_riderIndex, _runIndex); break;
                }
            }
        }, true, false);

    }

    /// <summary>
    /// Sends a run start for the given rider and run in the current heat with the current remaining
    /// time.
    /// </summary>
    protected void startRun(int _riderIndex, int _runIndex)
    {
        BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateRunStart(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), "", "");
        processEventAndRefresh(eventScorePre);
    }

    /// <summary>
    /// Sends a run stop; the empty fields mirror startRun.
    /// </summary>
    protected void stopRun(int _riderIndex, int _runIndex)
    {
        BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateRunStop(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), "", "");
        processEventAndRefresh(eventScorePre);
    }

    /// <summary>
    /// Removes the run's scores; the flag defaults to true, and openPopupEditTricks passes true
    /// explicitly when the trick list ends empty.
    /// </summary>
    protected void resetRun(int _riderIndex, int _runIndex, bool _reset=true)
    {
        BSEventMgtFeedEvent eventResetRun = BSEventMgtFeedEvent.CreateScoreRemove(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), _reset);
        processEventAndRefresh(eventResetRun);
    }

    /// <summary>
    /// Marks a run as incomplete by saving a final score of 0 with a 0 for every judge. Example:
    /// with 3 judges the score list holds three zeros joined with '|'.
    /// </summary>
    protected void markRunAsCrash(int _riderIndex, int _runIndex)
    {
        if (__heatJudging == null) return;

        // One zero per judge, so the judge score string has as many entries as validated runs do.
        List<float> scores = new List<float>();
        for (int i = 0; i < __heatJudging.getNbJudges(); i++)
        {
            scores.Add(0);
        }
        
        // Judge scores are joined with '|', the same separator validateRun uses.
        string scoresSer = ISString.Serialize(scores, '|');
        float runFinalScore = 0;

        // Goes through saveRunFinalScore, so rank and total changes are worked out and the
        // finish-by-runs check runs.
        saveRunFinalScore(_riderIndex,_runIndex,runFinalScore,scoresSer);
    }

    /// <summary>
    /// Confirms, then reopens a validated run so its scores can change again.
    /// </summary>
    public void reopenRun(int _riderIndex, int _runIndex)
    {
        getUICtrl().popupQuestion("headjudge_scoring_ask_reopen_title", "headjudge_scoring_ask_reopen_field_title", (bool _okReopen) =>
        {
            if (_okReopen)
            {
                BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateScoreReopen(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining());
                processEventAndRefresh(eventScorePre);
            }
        });
    }

    /// <summary>
    /// Adds a whammy to a run only while the rider has used fewer than the heat's limit. Example: a
    /// limit of 1 with 1 already applied shows an error popup instead.
    /// </summary>
    public void addWhammy(int _riderIndex, int _runIndex)
    {
        BSEventMgtHeatParticipant_judging judging = getParticipant_judging(_riderIndex);
        if (judging == null) return;

        // Whammies are counted per rider across all runs.
        int nbWhammiesApplied = judging.getNbWhammiesApplied();
        int nbWhammiesMax = __heatJudging.getNbWhammies();

        // The limit comes from the heat's judging part.
        if (nbWhammiesApplied < nbWhammiesMax)
        {
            BSEventMgtFeedEvent eventWhammyAdd = BSEventMgtFeedEvent.CreateRunWhammyAdd(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining());
            processEventAndRefresh(eventWhammyAdd);  
        }
        else
        {
            getUICtrl().popupInformation("headjudge_scoring_whammy_add_error", "headjudge_scoring_whammy_add_error_max");
        }
    }

    /// <summary>
    /// Removal sends its event without checking any limit.
    /// </summary>
    public void delWhammy(int _riderIndex, int _runIndex)
    {
        BSEventMgtFeedEvent eventWhammyAdd = BSEventMgtFeedEvent.CreateRunWhammyDel(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining());
        processEventAndRefresh(eventWhammyAdd);  
    }

    ////////////////////////////
    // JUDGE SCORE SET
    public override void setJudgeScore(int _riderIndex, int _runIndex, int _judgeIndex, float _score)
    {
		// Records one judge's score, then checks whether the run can be validated automatically.
		BSEventMgtFeedEvent eventScore = BSEventMgtFeedEvent.CreateScoreJudge(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), _judgeIndex, _score);
		processEventAndRefresh(eventScore);

        // Auto-validation runs after every single judge score, so the last missing score can close
        // the run straight away.
        doAutoValidation(_riderIndex, _runIndex);
    }

    /// <summary>
    /// Sends the new priority order as a string with the current remaining time; no validation
    /// follows.
    /// </summary>
    public void setPriorities(string _priorities)
    {
        BSEventMgtFeedEvent eventScore = BSEventMgtFeedEvent.CreatePriorityChanged(__idDivision, __roundId, __heat.getIndexInRound(), __heat.getTimeRemaining(), _priorities);
		processEventAndRefresh(eventScore);
    }

    /// <summary>
    /// Records a judge's overall trick score, then recomputes that judge's final score from the
    /// rules. Only when that changes the stored score does it send the new judge score, which
    /// auto-validates, and check validation again here.
    /// </summary>
    public override void setJudgeTrickOverallScore(int _riderIndex, int _runIndex, int _judgeIndex, int _score)
    {
        BSEventMgtFeedEvent eventScore = BSEventMgtFeedEvent.CreateScoreJudgeTrickOverall(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), _judgeIndex, _score);
        processEventAndRefresh(eventScore);
        if (tryToSetJudgeFinalScore(_riderIndex, _runIndex, _judgeIndex))
        {
            doAutoValidation(_riderIndex, _runIndex);
        }
    }

    /// <summary>
    /// Same flow as setJudgeTrickOverallScore, but the judge sends per-trick scores as one string.
    /// </summary>
    public override void setJudgeTrickScores(int _riderIndex, int _runIndex, int _judgeIndex, string _scores)
    {
        BSEventMgtFeedEvent eventScore = BSEventMgtFeedEvent.CreateScoreJudgeTrickScores(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), _judgeIndex, _scores);
        processEventAndRefresh(eventScore);
        if (tryToSetJudgeFinalScore(_riderIndex, _runIndex, _judgeIndex))
        {
            doAutoValidation(_riderIndex, _runIndex);
        }
    }

    /// <summary>
    /// Records a rider's run time. Penalties for a run are computed from the heat's state, so a new
    /// time can change them; when the penalty string changes, every rider's run at that index is
    /// checked for validation.
    /// </summary>
    public override void setRunTotalTime(int _riderIndex, int _runIndex, float _time)
    {
        // The time event goes first so the penalty calculation below sees it.
        BSEventMgtFeedEvent eventScore = BSEventMgtFeedEvent.CreateScoreRunTime(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), _time);
        processEventAndRefresh(eventScore);

        // Riders are rechecked only when penalties changed, since unchanged penalties cannot
        // unblock validation.
        if (tryToCalculatePenalties(_runIndex))
        {
            tryRevalidateAllRidersForRun(_runIndex);
        }
    }

    //////////////////////
    // PENALTIES
    protected bool tryToCalculatePenalties(int _runIndex)
    {
        // Timing, workout and Bvaldador heats have no judging part and return false.
        if (__heatJudging == null) return false; //<= only for judging

        // Penalties are compared as strings: the stored one against a freshly calculated one.
        string penaltiesCache = __heatJudging.getPenalties(_runIndex);
        string penaltiesNew = __heatJudging.calculatePenalties(_runIndex);      
        // An event is sent only on change, so repeated times with the same outcome do not flood
        // the feed.
        if (penaltiesCache != penaltiesNew)
        {
            setRunPenalties(_runIndex, penaltiesNew);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sends the penalty string for one run index across the heat; no rider index is given.
    /// </summary>
    protected void setRunPenalties(int _runIndex, string _penalties)
    {
        BSEventMgtFeedEvent eventScore = BSEventMgtFeedEvent.CreateScoreRunPenalties(__idDivision, __roundId, __heat.getIndexInRound(), _runIndex, __heat.getTimeRemaining(), _penalties);
        processEventAndRefresh(eventScore);
    }
    

    /// <summary>
    /// Recomputes one judge's final score for a waiting run and sends it when it differs from the
    /// stored one; returns true only when a score was sent.
    /// </summary>
    protected bool tryToSetJudgeFinalScore(int _riderIndex, int _runIndex, int _judgeIndex)
    {
        // Every missing link returns false, so callers do not auto-validate.
        if (__heatJudging == null) return false;

        BSEventMgtHeatParticipant participant = __heat.getParticipant(_riderIndex);
        if (participant == null) return false;
        if (participant.isUserEmpty()) return false;
        BSEventMgtHeatParticipant_judging judging = participant.getJudging();
        if (judging == null) return false;
        BSEventMgtHeatRun run = judging.getRunAt(_runIndex, false);
        if (run == null) return false;
        // Only waiting runs are updated, so validated runs keep their scores.
        if (!run.isWaiting()) return false;

        // The judge's final score is computed from the run's data and the heat's rules.
        float score = run.calculateJudgeFinalScore(_judgeIndex, __heatJudging.getRules());
        float scoreCurrent = run.getJudgeScore(_judgeIndex);

        // Floats are compared exactly; any difference counts as a change.
        if (score != scoreCurrent)
        {        
            // Zero over zero is not sent. Example: stored 0 and computed 0 sends nothing, while
            // stored 5.5 and computed 0 sends 0.
            if (scoreCurrent > 0 || score > 0)
            {
                setJudgeScore(_riderIndex, _runIndex, _judgeIndex, score);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Tries auto-validation for every rider slot at one run index; doAutoValidation skips slots
    /// with nothing to validate.
    /// </summary>
    protected void tryRevalidateAllRidersForRun(int _runIndex)
    {
        for (int i=0; i<__heat.getNbParticipants(); i++)
        {
            doAutoValidation(i, _runIndex);
        }
    }

    /// <summary>
    /// Validates a run automatically when it is waiting, has every judge score, stays within the
    /// judge spread and has a final score of 0 or more. If the app setting for auto-validation is
    /// off, the operator is told once instead.
    /// </summary>
    protected void doAutoValidation(int _riderIndex, int _runIndex)
    {
        BSEventMgtHeatParticipant participant = __heat.getParticipant(_riderIndex);
        if (participant == null) return;
        BSEventMgtHeatParticipant_judging judging = participant.getJudging();
        if (judging == null) return;
        BSEventMgtHeatRun run = judging.getRunAt(_runIndex, false);
        if (run == null) return;

        // Validated or not-yet-started runs are left alone.
        if (!run.isWaiting()) return;
        if (!run.allScoresEntered()) return;

        // Too large a gap between judges leaves the run for the operator. Example: spread 2 with
        // scores 6 and 8.5 gives a gap of 2.5, so no validation.
        if (run.getMaxDiffBetweenJudges() > BSAppUIConfig.GetSpread()) return;

        // A negative final score blocks validation.
        if (run.calculateFinalScore() < 0) return;

        // With auto-validation off the run waits for the operator through the run popup.
        if (!getApp().cache_getJudgeAutoValidation())
        {
            // The flag is never cleared in this class, so the popup shows once for the whole
            // controller lifetime.
            if (!__msgRunToValidateShowed)
            {
                // %v becomes the rider name and %r the 1-based run number; run index 0 shows as 1.
                string message = ISLocalization.LocalizeAndReplace("headjudge_scoring_validate_score_content", participant.getName(false, true), "%v");
                message = message.Replace("%r", (_runIndex+1).ToString());
                getUICtrl().popupInformation("headjudge_scoring_validate_score_title", message);
                __msgRunToValidateShowed = true;
            }
        }
        else
        {
            validateRun(_riderIndex, _runIndex, run);
        }
    }

    /// <summary>
    /// Validates a run by saving its final score and judge scores, but refuses overall-and-time
    /// runs whose penalty is not set yet.
    /// </summary>
    protected void validateRun(int _riderIndex, int _runIndex, BSEventMgtHeatRun _run)
    {
        if (__heatJudging == null) return;
        
        // This check repeats the one in the run popup because finishHeatRaw and doAutoValidation
        // also call here.
        if (__heatJudging.isOverallAndTime()
            && !_run.isPenaltySet()) 
        {
            UnityEngine.Debug.LogError("We can't validate this run because the penalty is not set!");
            return;
        }

        // The true argument is passed to getScores here, and the scores are joined with '|'.
        string scoresSer = ISString.Serialize(_run.getScores(true), '|');
        float runFinalScore = _run.calculateFinalScore();
         
        saveRunFinalScore(_riderIndex,_runIndex,runFinalScore,scoresSer);     
    }

    /// <summary>
    /// Applies the final score to a duplicate of the heat to see its effect, then sends it with a
    /// rank and total that are only filled in on improvement, and finally checks whether the runs
    /// finish the heat.
    /// </summary>
    protected void saveRunFinalScore(int _riderIndex, int _runIndex, float _finalScore, string _judgesScores="")
    {
        // The score is set on the duplicate so rank and total can be read before the event changes
        // the heat itself.
        BSEventMgtHeat heatBefore = __heat.duplicate();
        heatBefore.getJudging().setRunFinalScore(_riderIndex, _runIndex, _finalScore, _judgesScores);
        

        BSEventMgtHeatParticipant participantBefore = __heat.getParticipant(_riderIndex);
        BSEventMgtHeatParticipant participantAfter = heatBefore.getParticipant(_riderIndex);

        BSEventMgtHeatParticipant_judging judgingBefore = participantBefore.getJudging();
        BSEventMgtHeatParticipant_judging judgingAfter = participantAfter.getJudging();

        // Ranks are read from the participant in the duplicate heat.
        int rankAfter = participantAfter.getRank();

        // The rank is sent only when its number drops. Example: rank 3 before and 2 after sends 2;
        // 2 before and 3 after sends -1.
        int rankToSend = rankAfter < participantBefore.getRank() ? rankAfter : -1;

        // Totals work the other way round: the new total is sent only when it grows, otherwise -1.
        float totalPointsAfter = judgingAfter.getTotalPoints();
        // Example: total 12.5 before and 15 after sends 15; 15 before and 14 after sends -1.
        float totalPoints = totalPointsAfter > judgingBefore.getTotalPoints() ? totalPointsAfter : -1;


        // The event carries the final score, the judge score string and the two improvement
        // values.
        BSEventMgtFeedEvent eventFinal = BSEventMgtFeedEvent.CreateScoreFinal(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), _finalScore, _judgesScores, rankToSend, totalPoints);
        processEventAndRefresh(eventFinal);


        // Saving the last run may end a heat that finishes by runs.
        checkHeatFinishedByRuns();
    }

    /// <summary>
    /// Ends the heat through the timer-over path when its timer is not over yet, the heat finishes
    /// from runs, and every run is done.
    /// </summary>
    protected void checkHeatFinishedByRuns()
    {
        // The timer-over check keeps a heat already over from sending a second over event.
        if (!__heat.isTimerOver() && __heat.isFinishedFromRuns() && __heat.allRunsDone())
        {   
            sendTimerOverEvent();
        }
    }

    ////////////////////////////
    // INTERFERENCE

    public override void addInterference(int _riderIndex, int _waveIndex, int _slot = 0, bool _isPriority = false, int _otherRider = -1, int _otherWave = -1, int _otherSlot = 0, bool _fromPopup = true)
    {
        // Records an interference, optionally with priority and the other rider's wave and slot.
        BSEventMgtFeedEvent eventInterferenceAdd = BSEventMgtFeedEvent.CreateInterferenceAdd(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _waveIndex, __heat.getTimeRemaining(), _slot, _isPriority, _otherRider, _otherWave, _otherSlot);
        processEventAndRefresh(eventInterferenceAdd);

        // in case of POPUP from new UI => set all judges accepted
        if (_fromPopup)
        {
            // From the popup every judge is recorded as confirming; each setInterference call can
            // auto-validate, so after the last judge the interference closes.
            for (int i = 0; i < __heat.getJudging().getNbJudges(); i++)
            {
                setInterference(i, _riderIndex, _waveIndex, _slot, true);
            }
        }

    }

    /// <summary>
    /// Records one judge's confirm or deny on an interference, then checks whether it can be
    /// validated.
    /// </summary>
    public override void setInterference(int _judgeIndex, int _riderIndex, int _waveIndex, int _slot = 0, bool _confirm = true)
    {
        BSEventMgtFeedEvent eventInterferenceSet = BSEventMgtFeedEvent.CreateInterferenceSet(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _waveIndex, __heat.getTimeRemaining(), _slot, _judgeIndex, _confirm);
        processEventAndRefresh(eventInterferenceSet);

        // Checked after every judge, as with run scores.
        doInterferenceAutoValidation(_riderIndex, _waveIndex, _slot);
    }

    /// <summary>
    /// Validates an interference once it is waiting and every judge has answered; unlike runs,
    /// there is no spread check and no app setting.
    /// </summary>
    protected void doInterferenceAutoValidation(int _riderIndex, int _waveIndex, int _slot)
    {
        if (__heatJudging == null) return;

        // Found by rider, wave and slot, the same triple used to create it.
        BSEventMgtHeatInterference inter = __heatJudging.findInterference(_riderIndex, _waveIndex, _slot);
        if (inter == null) return;
        
        // Only a waiting interference with all answers gets validated.
        if (!inter.isWaiting()) return;
        if (!inter.allScoresEntered()) return;

        validateInterference(_riderIndex, _waveIndex, _slot, inter);
    }

    /// <summary>
    /// Sends the final interference result, computed from all judge answers, together with those
    /// answers. The _runIndex parameter receives the wave index.
    /// </summary>
    protected void validateInterference(int _riderIndex, int _runIndex, int _slot, BSEventMgtHeatInterference _run)
    {
        // The true argument is passed to getScores here, as in validateRun.
        List<int> interferenceScores = _run.getScores(true);
        // Interference answers are joined with ',', while run scores use '|'.
        string interferenceScoresSer = ISString.Serialize(interferenceScores, ',');
        int interferenceFinalScore = BSEventMgtHeatInterference.CalculateFinalScore(interferenceScores);

        BSEventMgtFeedEvent eventInterferenceFinal = BSEventMgtFeedEvent.CreateInterferenceFinal(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), _slot, interferenceFinalScore, interferenceScoresSer);
        processEventAndRefresh(eventInterferenceFinal);
    }

    /// <summary>
    /// Reopens an interference so judges can answer again.
    /// </summary>
    public void reopenInterference(int _riderIndex, int _runIndex, int _slot)
    {
        BSEventMgtFeedEvent eventScore = BSEventMgtFeedEvent.CreateInterferenceReopen(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), _slot);
        processEventAndRefresh(eventScore);
    }

    /// <summary>
    /// Deletes an interference identified by rider, wave and slot.
    /// </summary>
    public void deleteInterference(int _riderIndex, int _runIndex, int _slot)
    {
        BSEventMgtFeedEvent eventScore = BSEventMgtFeedEvent.CreateInterferenceDelete(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _runIndex, __heat.getTimeRemaining(), _slot);
        processEventAndRefresh(eventScore);
    }

    ////////////////////////////
    // DEDUCTION
    public void addDeduction(int _riderIndex, string _name, int _value)
    {
        // Adds a deduction for a rider; the index comes from the rider's judging data so each
        // deduction gets its own position.
        BSEventMgtHeatParticipant_judging judging = getParticipant_judging(_riderIndex);
        if (judging == null) return;

        // The next free index is read before the event, so the event creates the deduction at that
        // position.
        int newIndex = judging.getNextDeductionIndex();
        BSEventMgtFeedEvent eventDeductionAdd = BSEventMgtFeedEvent.CreateDeductionAdd(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, __heat.getTimeRemaining(), newIndex, _name, _value);
        processEventAndRefresh(eventDeductionAdd);  
    }

    /// <summary>
    /// Removes a deduction by its index; no bounds check is done here.
    /// </summary>
    public void delDeduction(int _riderIndex, int _index)
    {
        BSEventMgtFeedEvent eventDeductionAdd = BSEventMgtFeedEvent.CreateDeductionDel(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, __heat.getTimeRemaining(), _index);
        processEventAndRefresh(eventDeductionAdd);  
    }

    /// <summary>
    /// Closes the first expired crowd-judging run, if any: it sends a closing event, asks the app
    /// to close the session, and sends a stop event with the crowd score only on success with a
    /// positive score. Only one run is handled per call.
    /// </summary>
    public void checkToEndCrowdJudging()
    {
        // Heats without judging or rules have no crowd judging.
        if (__heatJudging == null) return;
        if (__heatJudging.getRules() == null) return;

        // check for the crowd judging system
        if (__heatJudging.getRules().isCrowdJudgingEnabled())
        {
            // we check if a crowd judging has to be close // DT exceeded
            List<BSEventMgtHeatRun> runs = __heatJudging.getExpiredCrowdJudgingRuns();
            // Only runs[0] is closed; any others stay expired until the next call.
            if (runs.Count > 0)
            {
                // The participant is kept so the callback below can still refer to the same rider.
                BSEventMgtHeatParticipant participantBuf = runs[0].getParticipant();
                // The closing event is sent before the app call, so clients see the run closing
                // even if the remote close fails.
                BSEventMgtFeedEvent eventClosing = BSEventMgtFeedEvent.CreateCrowdClosing(__idDivision, __roundId, __heat.getIndexInRound(), participantBuf.getIndexInHeat(), runs[0].getIndex(), __heat.getTimeRemaining());
                processEventAndRefresh(eventClosing);

                // The session is identified by division, round, heat, rider, run and the rules'
                // crowd key.
                getApp().crowdJudging_close(__idDivision, __roundId, __heat.getIndexInRound(), participantBuf.getIndexInHeat(), 
                                            runs[0].getIndex(), __heatJudging.getRules().crowdJudgingKey(), (int _error, float _score, int _size) => 
                                            {
                                                // Error 0 means success; any other code only logs.
                                                if (_error == 0)
                                                {
                                                    // A score of 0 sends no stop event; the log reports
                                                    // how many crowd judges took part.
                                                    if (_score > 0)
                                                    {
                                                       BSEventMgtFeedEvent eventStop = BSEventMgtFeedEvent.CreateCrowdStop(__idDivision, __roundId, __heat.getIndexInRound(), participantBuf.getIndexInHeat(), runs[0].getIndex(), __heat.getTimeRemaining(), _score, _size);
                                                       processEventAndRefresh(eventStop);
                                                    }
                                                    else
                                                    {
                                                        UnityEngine.Debug.LogError("Score is 0 with "+_size+" crowd judges");
                                                    }
                                                }
                                                else
                                                {
                                                    UnityEngine.Debug.LogError("Error while closing crowd judging run => "+_error);
                                                }
                                            });
            }
        }
    }


	//////////////////////////////////
	// WORKOUT ACTION
	protected void actionWorkoutFinish(BSEventMgtHeatParticipant _rider, BSEventMgtHeatParticipant_workout _riderWorkout)
	{
		// Opens the final workout popup pre-filled with the extra reps, time and tie-break time
		// already stored, then sends a finish event with the total reps.
		int initialNbRepsFinalDiff = _riderWorkout.getNbRepsFinalDifference();
		float initialTime = _riderWorkout.getTime();
		float initialTimeTiebreaker = _riderWorkout.getTimeTieBreaker();
        // The popup returns extra reps beyond the checkpoints, plus a time and a tie-break time.
        getUICtrl().popupInputWorkoutFinal(initialNbRepsFinalDiff, initialTime, initialTimeTiebreaker, (bool _ok, int _nbReps, float _time, float _timeTieBreaker) =>
		{
			if (_ok)
			{
				// make correction is negative
				if (_nbReps < 0) _nbReps = 0;

				// Total reps add the reps of reached checkpoints to the extra ones. Example: 40
				// from checkpoints plus 7 extra gives 47; a negative extra entry counts as 0.
				int nbReps = _riderWorkout.getNbRepsFromCheckpoints() + _nbReps;

				BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateWorkoutFinish(__idDivision, __roundId, __heat.getIndexInRound(), _rider.getIndexInHeat(), __heat.getTimeRemaining(), nbReps, _time, _timeTieBreaker);
				processEventAndRefresh(eventScorePre);
			}
		});
	}

	/// <summary>
	/// Restores an eliminated athlete; otherwise nothing is sent.
	/// </summary>
	protected void actionWorkoutRestore(BSEventMgtHeatParticipant _rider, BSEventMgtHeatParticipant_workout _riderWorkout)
	{
		// The state check keeps restore events from being sent twice.
		if (_riderWorkout.isEliminated())
		{
			BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateWorkoutRestore(__idDivision, __roundId, __heat.getIndexInRound(), _rider.getIndexInHeat(), __heat.getTimeRemaining());
			processEventAndRefresh(eventScorePre);
		}
	}

	/// <summary>
	/// Eliminates an athlete who is not eliminated yet.
	/// </summary>
	protected void actionWorkoutEliminate(BSEventMgtHeatParticipant _rider, BSEventMgtHeatParticipant_workout _riderWorkout)
	{
		// The state check keeps elimination events from being sent twice.
		if (!_riderWorkout.isEliminated())
		{
			BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateWorkoutEliminate(__idDivision, __roundId, __heat.getIndexInRound(), _rider.getIndexInHeat(), __heat.getTimeRemaining());
			processEventAndRefresh(eventScorePre);

			// Removing an athlete may leave every remaining one done, which can end the heat.
			checkHeatFinishedByRuns();
		}
	}

	/// <summary>
	/// Adds the heat's fixed penalty time to an athlete; the amount comes from the heat, not the
	/// athlete.
	/// </summary>
	protected void actionWorkoutAddPenaltyTime(BSEventMgtHeatParticipant _rider, BSEventMgtHeatParticipant_workout _riderWorkout)
	{
		// This is the heat's penalty setting, the same value removal uses.
		int totalPenaltyTime = __heatWorkout.getPenaltyTime();

		// A penalty of 0 or less logs instead of sending.
		if (totalPenaltyTime > 0)
		{
			BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateWorkoutAddPenaltyTime(__idDivision, __roundId, __heat.getIndexInRound(), _rider.getIndexInHeat(), __heat.getTimeRemaining(), totalPenaltyTime);
			processEventAndRefresh(eventScorePre);
		}
		else
		{
			UnityEngine.Debug.LogError("No penalty time available!");
		}
	}

	/// <summary>
	/// Removes the heat's penalty time from an athlete, with the same zero check as adding.
	/// </summary>
	protected void actionWorkoutDelPenaltyTime(BSEventMgtHeatParticipant _rider, BSEventMgtHeatParticipant_workout _riderWorkout)
	{
		int totalPenaltyTime = __heatWorkout.getPenaltyTime();
		if (totalPenaltyTime > 0)
		{
			BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateWorkoutDelPenaltyTime(__idDivision, __roundId, __heat.getIndexInRound(), _rider.getIndexInHeat(), __heat.getTimeRemaining(), totalPenaltyTime);
			processEventAndRefresh(eventScorePre);
		}
		else
		{
			UnityEngine.Debug.LogError("No penalty time available!");
		}
	}

	/// <summary>
	/// Steps an athlete back by one checkpoint.
	/// </summary>
	protected void actionWorkoutPrevious(BSEventMgtHeatParticipant _rider, BSEventMgtHeatParticipant_workout _riderWorkout)
	{
		// The next checkpoint index is the number of checkpoints reached, so 0 means none.
		int curCheckpoint = _riderWorkout.getNextCheckpoint();
		// At 0 there is nothing to undo.
		if (curCheckpoint == 0)
		{
			UnityEngine.Debug.LogError("The participant hasn't started yet!");
			return;
		}

		BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateWorkoutPrevious(__idDivision, __roundId, __heat.getIndexInRound(), _rider.getIndexInHeat(), __heat.getTimeRemaining());
		processEventAndRefresh(eventScorePre);
	}

	/// <summary>
	/// Moves an athlete to the next checkpoint, recording that stage's reps and the elapsed time.
	/// </summary>
	protected void actionWorkoutNext(BSEventMgtHeatParticipant _rider, BSEventMgtHeatParticipant_workout _riderWorkout)
	{
		// -1 means every checkpoint is done.
		int nextCheckpoint = _riderWorkout.getNextCheckpoint();

		if (nextCheckpoint == -1)
		{
			UnityEngine.Debug.LogError("The participant is all done!");
			return;
		}

		// The index is global across stages; an unknown index only logs.
		BSEventMgtWorkoutStageItem stageItem = __heatWorkout.getStageAtIndex(nextCheckpoint);
		if (stageItem != null)
		{
			int nbReps = stageItem.getNbReps();
			// Elapsed heat time goes with the remaining time so a split time can be kept for the
			// checkpoint.
			BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateWorkoutNext(__idDivision, __roundId, __heat.getIndexInRound(), _rider.getIndexInHeat(), nextCheckpoint, __heat.getTimeRemaining(), nbReps, __heat.getElapsedTime());
			processEventAndRefresh(eventScorePre);

			// Reaching the last checkpoint may finish the heat.
			checkHeatFinishedByRuns();
		}
		else
		{
			UnityEngine.Debug.LogError("Error: can't find the stage item at global index = "+nextCheckpoint);
		}
	}

	//////////////////////
	// TIMER 
	//////////////////////
	public void onTimerOver()
	{
		// Timer callback: a heat that finishes by timer gets its over event, with a horn if
		// enabled; heats that finish by runs ignore it.
		if (__heat == null) return;
        // Heats that finish by runs end through checkHeatFinishedByRuns instead.
        if (__heat.isFinishedFromTimer())
        {
            // The sound id is offset by 1 from the start sound.
            if (getApp().cache_getPlayHorn())
            {
                ISSoundMgr.Play(BSEventMgt.SOUND_DEF_START + 1);
            }

            // Shares the path used when runs finish a heat.
            sendTimerOverEvent();
        }
	}

    /// <summary>
    /// Sends the heat-over event and, when auto start is enabled, loads the next heat and starts it
    /// right away if it is ready.
    /// </summary>
    protected void sendTimerOverEvent()
    {
        // The over event is processed first, so the heat ends before the next one is looked up.
        BSEventMgtFeedEvent eventHeatOver = BSEventMgtFeedEvent.CreateHeatOver(__idDivision, __roundId, __heat.getIndexInRound());
        processEventAndRefresh(eventHeatOver);

        // The next heat is only started when the app's auto start setting is on.
        if (getApp().cache_getJudgeAutoStartNext())
        {
                // Index 1 is passed where openNextHeat passes 0.
                loadNextHeat(false, (BSEventMgtHeat _heat) =>
                {
                    if (_heat != null)
                    {
                        if (_heat.isReady())
                        {

                            // getNbJudgesOverride returns 0 here and may differ in subclasses.
                            int nbJudges = getNbJudgesOverride();

                            // The duration in minutes is converted to seconds, as in startHeatRaw.
                            BSEventMgtFeedEvent eventStart = BSEventMgtFeedEvent.CreateHeatStart(_heat.getDivisionId(), _heat.getRoundId(), _heat.getIndexInRound(), _heat.getDuration() * 60, nbJudges);
                            // This start event goes straight to the app, not through
                            // processEventAndRefresh, so it is not forwarded to clients or
                            // followed by a widget refresh from here.
                            getApp().processNewFeedEvent(_heat.getDivisionId(), eventStart);
                        }
                        else
                        {
                            UnityEngine.Debug.LogError("Heat '" + _heat.getFullName() + "' is not ready to start!");
                        }

                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Can't find next heat in schedule to start!");
                    }
                }, 1);
        }
    }
    ////////////////////////////
    // POPUP MGT
    public void testForEventFinished()
    {
        // Loading spans the division check; it ends in the callback before any next step.
        startLoading();

        // refresh data
        getApp().manageEventFinished(__idDivision, (bool _isFinished) =>
        {
            stopLoading();

            if (_isFinished)
            {
                // The division is finished, so the whole event is checked; the error code is not
                // read.
                getApp().allHeatFinishedForEvent(getUICtrl().getSelectedEvent(), false, false, (int _error, bool _allHeatDone) =>
                {
                    // Heats left elsewhere in the event lead to the next heat; only when none are
                    // left does the end popup lead back to the event admin page.
                    if (!_allHeatDone)
                    {
                        openNextHeat();
                    }
                    else
                    {
                        getUICtrl().popupInformation("headjudge_scoring_event_finished_title", "headjudge_scoring_event_finished_content", () =>
                        {
                            getUICtrl().showPage_event_admin(true);
                        });
                    }
                });        
            }
            else
            {
                openNextHeat();
            }
        });
    }

    /// <summary>
    /// Finishes the heat, first warning when waiting runs still lack judge scores; _force picks
    /// between a normal and a forced finish event.
    /// </summary>
    protected void finishHeat(bool _force)
    {
		// The count stays 0 for heats without judging, so they go straight to the confirmation.
		int totalWaitingWithMissingJudges = 0;
		if (__heatJudging != null)
		{
			totalWaitingWithMissingJudges = __heatJudging.getNbWaitingRunsWithMissingJudges();
		}

		// With no waiting runs missing judges, only the finish confirmation in finishHeatRaw is
		// shown.
		if (totalWaitingWithMissingJudges == 0)
		{
			finishHeatRaw(_force);
		}
		else
		{
			getUICtrl().popupQuestion("headjudge_scoring_ask_finish_with_waiting_title", "headjudge_scoring_ask_finish_with_waiting_content", (bool _answer) =>
			{
				if (_answer)
				{
					finishHeatRaw(_force);
				}
			});
		}
    }

	/// <summary>
	/// Confirms, validates every waiting run, sends the finish event with a data log, prints the
	/// heat, then checks whether the event is finished.
	/// </summary>
	protected void finishHeatRaw(bool _force)
	{
		// Declining stops everything, including the validation of waiting runs.
		getUICtrl().popupQuestion("headjudge_scoring_ask_finish_title", "headjudge_scoring_ask_finish_content", (bool _answer) => 
		{
			if (_answer)
			{
				// close the heat

				if (__heatJudging != null)
				{
					// for all waiting runs, show passed out scores
                    Dictionary<int, List<BSEventMgtHeatRun>> waitingRuns = __heatJudging.getWaitingRuns();
                    // Waiting runs are grouped by rider index; each one is validated with whatever
                    // scores it has.
                    foreach(KeyValuePair<int, List<BSEventMgtHeatRun>> pair in waitingRuns)
					{
                        for(int i=0; i<pair.Value.Count; i++)
						{
                            // Each validation sends a final score event and runs the
                            // finish-by-runs check.
                            validateRun(pair.Key, pair.Value[i].getIndex(), pair.Value[i]);
						}
					}
				}

				// see if the rider scores are ok
				BSEventMgtFeedEvent eventFinished = null;

                // rider judges scores
                string dataLog = BSStatsDataLogBuilder.ExportDataLog(__heat);

				// A normal finish and a forced finish differ only in the event type.
				if (!_force)
				{
                    eventFinished = BSEventMgtFeedEvent.CreateHeatFinished(__idDivision, __roundId, __heat.getIndexInRound(), dataLog);
				}
				else
				{
                    eventFinished = BSEventMgtFeedEvent.CreateHeatForceFinished(__idDivision, __roundId, __heat.getIndexInRound(), dataLog);
				}

				// The finish event is sent before printing, so the printout shows the finished
				// heat.
				processEventAndRefresh(eventFinished);

				// The print callback runs whatever the result; copies and auto-print come from
				// cached app settings.
				getUICtrl().print_heat(__heat, (bool _ok) =>
				{
					if (_ok)
					{
						// we keep in memory the heat previous to highlight it on watermarks
						__heatPrevious = __heat;
					}

					// when back to this callback => we test if event is finished or not, we stop imeediatly if YES
					testForEventFinished();

				}, getApp().cache_getJudgePrintCopies(), getApp().cache_getJudgeAutoPrint());
			}
		});     
	}

    /// <summary>
    /// Whether the event is a single game; the menu hides heat changes, pending finish and close in
    /// that case.
    /// </summary>
    public bool isSingleGame()
    {
        return getApp().event_isSingleGame();
    }

 	/// <summary>
 	/// Builds the heat management menu for a status from onBtnManage. STATUS_START offers start,
 	/// skip and duration; running and paused heats offer pause or resume, reset, force finish and
 	/// time controls; STATUS_FINISH offers finish and reset; STATUS_DONE offers reopen. Rider,
 	/// heat, print, log and close entries depend on the heat type and the event.
 	/// </summary>
 	public void openMenu(int _status)
 	{
        // A single-game event has only one heat, so heat switching and closing are hidden.
        bool isUniquePlayer = isSingleGame();
		Dictionary<string, string> actions = new Dictionary<string, string>();
		if (_status == STATUS_DONE)
		{
            actions.Add(BSAdminAppScoringCtrlOperator.ACTION_REOPEN, ISLocalization.Localize("headjudge_scoring_actions_btn_reopen"));
		}
		// Timing and Bvaldador heats are not started from this menu.
		if ((!isTiming() && !isBvaldador()) && _status == STATUS_START)
		{
			actions.Add(BSAdminAppScoringCtrlOperator.ACTION_START, ISLocalization.Localize("headjudge_scoring_actions_btn_start"));
		}
		if (_status == STATUS_FINISH)
		{
			actions.Add(BSAdminAppScoringCtrlOperator.ACTION_FINISH, ISLocalization.Localize("headjudge_scoring_actions_btn_finish"));
		}
        if (_status == STATUS_START)
        {
            actions.Add(BSAdminAppScoringCtrlOperator.ACTION_SKIP, ISLocalization.Localize("headjudge_scoring_actions_btn_skip"));
        }
		// Timing heats have no pause or resume here.
		if (!isTiming() && _status == STATUS_PAUSE)
		{
			actions.Add(BSAdminAppScoringCtrlOperator.ACTION_PAUSE, ISLocalization.Localize("headjudge_scoring_actions_btn_pause"));
		}
        if (!isTiming() && _status == STATUS_RESUME)
        {
            actions.Add(BSAdminAppScoringCtrlOperator.ACTION_RESUME, ISLocalization.Localize("headjudge_scoring_actions_btn_resume"));
        }
		// Reset appears once the heat has started.
		if (_status == STATUS_PAUSE || _status == STATUS_RESUME || _status == STATUS_FINISH)
		{
			actions.Add(BSAdminAppScoringCtrlOperator.ACTION_RESET, ISLocalization.Localize("headjudge_scoring_actions_btn_reset"));
		}
        // Force finish is offered only while the heat runs or is paused.
        if (_status == STATUS_PAUSE || _status == STATUS_RESUME)
        {
            actions.Add(BSAdminAppScoringCtrlOperator.ACTION_FORCE_FINISH, ISLocalization.Localize("headjudge_scoring_actions_btn_force_finish"));
        }
        // A pending finish is offered when the heat is not already pending and the event has more
        // than one heat.
        if (_status == STATUS_PAUSE || _status == STATUS_RESUME || _status == STATUS_FINISH)
        {
            // __heat is read here, so this check needs a heat set.
            if (!__heat.isFinishedPending() && !isUniquePlayer)
            {
			    actions.Add(BSAdminAppScoringCtrlOperator.ACTION_FINISH_PENDING, ISLocalization.Localize("headjudge_scoring_actions_btn_finish_pending"));
            }
        }
        // Bvaldador heats get no rider changes from this menu.
        if (!isBvaldador())
        {
            actions.Add(BSAdminAppScoringCtrlOperator.ACTION_CHANGE_RIDER, ISLocalization.Localize("headjudge_scoring_actions_btn_change_rider"));
        }
        if (!isBvaldador())
        {
            actions.Add(BSAdminAppScoringCtrlOperator.ACTION_CHANGE_RIDER_FUTURE, ISLocalization.Localize("headjudge_scoring_actions_btn_change_rider_future"));
        }

        // Team-based divisions can edit lineups before the start.
        if (getApp().division_isTeamBased(__idDivision) && _status == STATUS_START)
        {
            actions.Add(ACTION_MANAGE_LINEUP, ISLocalization.Localize("headjudge_scoring_actions_btn_manage_lineup"));
        }

        // Colors and tabulation exist only for judging heats.
        if (isJudging())
        {
            if (__heatJudging.isUsingColors())
            {
                actions.Add(BSAdminAppScoringCtrlOperator.ACTION_CHANGE_COLOR, ISLocalization.Localize("headjudge_scoring_actions_btn_colors"));
            }
    
            if (_status == STATUS_PAUSE || _status == STATUS_RESUME || _status == STATUS_FINISH)
            {
                // Tabulation needs the overall judging type and a heat that accepts scores.
                if (__heatJudging.getJudgingType() == BSEventMgtScoringRules_judging.TYPE_OVERALL && __heatJudging.canEnterScore())
                {
                    actions.Add(BSAdminAppScoringCtrlOperator.ACTION_TABULATION, ISLocalization.Localize("headjudge_scoring_actions_btn_tabulation"));
                }
            }
        }

        // Time controls need a judging heat that finishes by timer: duration before the start, set
        // and add time after it.
        if (isJudging() && __heat.isFinishedFromTimer())
        {
            if (_status == STATUS_START)
            {
                actions.Add(BSAdminAppScoringCtrlOperator.ACTION_SET_DURATION, ISLocalization.Localize("headjudge_scoring_actions_btn_set_duration"));
            }
            if (_status == STATUS_PAUSE || _status == STATUS_RESUME || _status == STATUS_FINISH)
            {
                actions.Add(BSAdminAppScoringCtrlOperator.ACTION_SET_TIME, ISLocalization.Localize("headjudge_scoring_actions_btn_settime"));
            }
            if (_status == STATUS_PAUSE || _status == STATUS_RESUME || _status == STATUS_FINISH)
            {
			    actions.Add(BSAdminAppScoringCtrlOperator.ACTION_ADD_TIME, ISLocalization.Localize("headjudge_scoring_actions_btn_addtime"));
            }
        }

        // Both heat-changing entries are hidden in single-game events.
        if (!isUniquePlayer)
        {
		    actions.Add(BSAdminAppScoringCtrlOperator.ACTION_CHANGE_HEAT, ISLocalization.Localize("headjudge_scoring_actions_btn_change"));
        }

        if (!isUniquePlayer)
        {
			actions.Add(BSAdminAppScoringCtrlOperator.ACTION_CHANGE_HEAT_FINISHED, ISLocalization.Localize("headjudge_scoring_actions_btn_change_finished"));
        }

		// Result import is offered only on timing heats.
		if (isTiming())
		{
			actions.Add(BSAdminAppScoringCtrlOperator.ACTION_IMPORT_RESULTS, ISLocalization.Localize("headjudge_scoring_actions_btn_import_results"));
		}

        // Print entries need a judging heat and a printer the UI can use.
        if (isJudging() && getUICtrl().canPrint())
        {
            actions.Add(BSAdminAppScoringCtrlOperator.ACTION_PRINT_MENU, ISLocalization.Localize("headjudge_scoring_actions_btn_print_menu"));
            if (_status == STATUS_PAUSE || _status == STATUS_RESUME || _status == STATUS_FINISH)
            {
                actions.Add(BSAdminAppScoringCtrlOperator.ACTION_PRINT_CURRENT, ISLocalization.Localize("headjudge_scoring_actions_btn_print_current"));
            }

            // Print previous appears only once a previous heat has been kept.
            if (__heatPrevious != null)
            {
                actions.Add(BSAdminAppScoringCtrlOperator.ACTION_PRINT_PREVIOUS, ISLocalization.Localize("headjudge_scoring_actions_btn_print_previous"));
            }
        }

        // The log folder entry is always offered.
        actions.Add(BSAdminAppScoringCtrlOperator.ACTION_OPEN_LOG, ISLocalization.Localize("headjudge_scoring_actions_btn_open_log"));

        if (!isUniquePlayer)
        {
            actions.Add(BSAdminAppScoringCtrlOperator.ACTION_CLOSE, ISLocalization.Localize("headjudge_scoring_actions_btn_close"));
        }


        // No entry is preselected, and the choice is dispatched by its key.
        getUICtrl().popupInputDropDown("headjudge_scoring_ask_manage_title", "headjudge_scoring_ask_manage_field_title", actions, "", (bool _ok, string _value) => 
		{
			if (_ok)
			{
                switch(_value)
                {
                    case BSAdminAppScoringCtrlOperator.ACTION_START: startHeat(); break;
                    case BSAdminAppScoringCtrlOperator.ACTION_SKIP: skipHeat(); break; // put scores to manage game without scoring
                    case BSAdminAppScoringCtrlOperator.ACTION_PAUSE: pauseHeat(); break; // step pauseHeat      
                    case BSAdminAppScoringCtrlOperator.ACTION_RESUME: resumeHeat(); break; //step resumeHeat
                    case BSAdminAppScoringCtrlOperator.ACTION_RESET: resetHeat(); break; // step restart
                    case BSAdminAppScoringCtrlOperator.ACTION_FORCE_FINISH: finishHeat(true); break; // close the scoring without checking everything is scored
                    case BSAdminAppScoringCtrlOperator.ACTION_FINISH: finishHeat(false); break; // close the scoring with a check of scoring integrity
                    case BSAdminAppScoringCtrlOperator.ACTION_FINISH_PENDING: finishHeatNonOfficial(); break; // close the scoring as pending (non official)
                    case BSAdminAppScoringCtrlOperator.ACTION_CHANGE_RIDER: changeRider(); break; // change one rider in the lineup
                    case BSAdminAppScoringCtrlOperator.ACTION_CHANGE_RIDER_FUTURE: changeRiderInFutureHeat(); break; // opens a popup to choose a rider and a heat where to take it
                    case BSAdminAppScoringCtrlOperator.ACTION_CHANGE_COLOR: changeColors(); break; // change the rashguard colors
                    case BSAdminAppScoringCtrlOperator.ACTION_TABULATION: startTabulationMode(); break; // start tabulation process
                    case BSAdminAppScoringCtrlOperator.ACTION_SET_DURATION: setHeatDurationBeforeStart(); break; // reset heat duration before starting it
                    case BSAdminAppScoringCtrlOperator.ACTION_SET_TIME: setHeatTimer(); break; // set the heat timer if timer on
                    case BSAdminAppScoringCtrlOperator.ACTION_ADD_TIME: addHeatTimer(); break; // add time to heat if timer on
                    case BSAdminAppScoringCtrlOperator.ACTION_CHANGE_HEAT: actionChangeHeat(); break; // choose another heat
                    case BSAdminAppScoringCtrlOperator.ACTION_CHANGE_HEAT_FINISHED: actionChangeHeatFinished(); break; // open former heats
                    case BSAdminAppScoringCtrlOperator.ACTION_IMPORT_RESULTS: importResults(); break; // importation des résultats
                    case BSAdminAppScoringCtrlOperator.ACTION_PRINT_CURRENT: printCurrent(); break; // ask printing of current heat
                    case BSAdminAppScoringCtrlOperator.ACTION_PRINT_PREVIOUS: printPrevious(); break; // ask printing of previous heat
                    case BSAdminAppScoringCtrlOperator.ACTION_PRINT_MENU: getUICtrl().print_openMenu(); break; // open the print menu
                    case BSAdminAppScoringCtrlOperator.ACTION_OPEN_LOG: getUICtrl().openLogFolder(); break;// open the log folder on the computer
                    case BSAdminAppScoringCtrlOperator.ACTION_CLOSE: close(); break;// quit the widget and redirect to the heat list
                    case ACTION_MANAGE_LINEUP: chooseTeamToEditLineUp();break;
                    case ACTION_REOPEN: reopenHeat();break;
                }
			}
		}, false, false);
 	}

    /// <summary>
    /// Confirms, reopens the finished heat and announces the operator again.
    /// </summary>
    protected void reopenHeat()
    {
        getUICtrl().popupQuestion("headjudge_scoring_reopen_title", "headjudge_scoring_reopen_content", (bool _ok) =>
        {
            if (_ok)
            {
                // The reopen event goes first so the judging event applies to the reopened heat.
                BSEventMgtFeedEvent eventReopen = BSEventMgtFeedEvent.CreateHeatReopen(__idDivision, __roundId, __heat.getIndexInRound());
                processEventAndRefresh(eventReopen);

                // The operator is announced again, as after a start or reset.
                sendJudgingEvent();
            }
        });
    }

	// closing
    protected void close()
    {
        // Closing goes through the head-judge screen, which removes the widget tied to the current
        // heat id.
        BSHeadJudgeScoringController scoringController = getUICtrl().getCurrentHeadJudgeScreen();
        if (scoringController != null)
        {
		    scoringController.closeScoringWidget(getIdHeat());
        }
    }

	/// <summary>
	/// Lets the operator pick a text or CSV file and imports its rows into the timing race model,
	/// muting the status alert during the import.
	/// </summary>
	protected void importResults()
	{

        // The file window opens at the last import folder, limited to txt, csv and tsv files.
        BSFileExplorer.OpenFileWindow(getApp().getPathImportResults(), (bool _ok, string _finalPath) =>
        {
            if (_ok)
            {
                // The folder of the chosen file is remembered for the next import.
                string newPath = ISUtils.ExtractPath(_finalPath);
                getApp().setPathImportResults(newPath);

                UnityEngine.Debug.Log("Import results: opening file: " + _finalPath);

                // The 1 is passed to ReadCSV as given; an empty result shows an information popup.
                List<List<string>> dataLogLines = ISUtils.ReadCSV(_finalPath, 1);
                UnityEngine.Debug.Log("Import results: we found " + dataLogLines.Count + " rows");

                if (dataLogLines.Count > 0)
                {
                    // Only a timing operator widget has a race model; any other widget only logs.
                    BSAdminAppScoringWidget_timingOperator widget = getWidget() as BSAdminAppScoringWidget_timingOperator;
                    if (widget != null)
                    {
                        BSRaceModelCtrl raceModel = widget.getRaceModelCtrl();
                        if (raceModel != null)
                        {
                            // The alert is turned off before the import and back on five seconds
                            // later, whatever the error code.
                            BSKinesisStatus.SHOW_ALERT = false;
                            int error = raceModel.importResults(dataLogLines);
                            UnityEngine.Debug.Log("Error import: " + error);

                            // The alert is restored after a fixed five-second delay, not when the
                            // import ends.
                            ISUIController.WaitSeconds(5, () =>
                            {
                                BSKinesisStatus.SHOW_ALERT = true;
                            });
                        }
                        else
                        {
                            UnityEngine.Debug.LogError("Import results: race controller is not available!");
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Import results: page timing is not good!");
                    }
                }
                else
                {
                    getUICtrl().popupInformation("headjudge_scoring_import_results_title", "headjudge_scoring_import_results_content_empty");
                }
            }
        }, new string[]{"txt", "csv", "tsv"});
	}

    /// <summary>
    /// Confirms, then finishes the heat as pending, keeps it as the previous heat and opens the
    /// next one, with no printing and no event-finished check.
    /// </summary>
    protected void finishHeatNonOfficial()
    {
        getUICtrl().popupQuestion("headjudge_scoring_ask_finish_title", "headjudge_scoring_ask_finish_pending_content", (bool _answer) =>
        {
            if (_answer)
            {
                // A pending finish sends no data log, unlike finishHeatRaw.
                BSEventMgtFeedEvent eventEnd = BSEventMgtFeedEvent.CreateHeatFinishedPending(__idDivision, __roundId, __heat.getIndexInRound());
                processEventAndRefresh(eventEnd);

                // The heat is kept as previous with no print, so print previous becomes available.
                __heatPrevious = __heat;
                openNextHeat();
            }
        });
    }

    /**
     * bring back all the scored heats
     */
	public void actionChangeHeatFinished()
	{
        // Lists finished heats, loads the chosen one and installs it through
        // loadCurrentHeat_callback, which also handles a null result.
        getUICtrl().popupInputEventHeatsFinished((bool _ok, string _idDivision, string _idHeat) =>
        {
			if (_ok)
			{
				startLoading();

				getApp().heat_getFromId(__idEvent, _idDivision, _idHeat, false, (BSEventMgtHeat _heat) => 
				{
					stopLoading();

					loadCurrentHeat_callback(_heat);
				});
			}
        });
	}

    /// <summary>
    /// Switches to another heat. With __reviewMode set it lists heats finished as pending;
    /// otherwise it lists active heats and, when the chosen heat belongs to another competition
    /// area, asks before switching the app to that area.
    /// </summary>
    public void actionChangeHeat()
    {
        // With __reviewMode set the area check is skipped and the heat is installed directly.
        if (__reviewMode)
        {
            getUICtrl().popupInputEventHeatsFinishedPending((bool _ok, string _idDivision, string _idHeat) =>
            {
                if (_ok)
                {
                    startLoading();

                    getApp().heat_getFromId(__idEvent, _idDivision, _idHeat, false, (BSEventMgtHeat _heat) => 
                    {
                        stopLoading();

                        loadCurrentHeat_callback(_heat);
                    });
                }
            });
        }
        else
        {
            // The final true is passed to the active-heat popup, as in changeRiderInFutureHeat.
            getUICtrl().popupInputEventActiveHeats("headjudge_scoring_change_heat_title", "headjudge_scoring_change_heat_content", (bool _ok, string _idDivision, string _idHeat) =>
            {
                if (_ok)
                {
                    startLoading();

                    getApp().heat_getFromId(__idEvent, _idDivision, _idHeat, false, (BSEventMgtHeat _heat) => 
                    {
                        stopLoading();

                        if (_heat != null)
                        {
                            // Declining the area change leaves the current heat in place.
                            if (getApp().getCompetitionArea() != _heat.getCompetitionArea())
                            {
                                getUICtrl().popupQuestion("event_menu_choose_heat_change_area_title", "event_menu_choose_heat_change_area_content", (bool _changeOk) =>
                                {
                                    if (_changeOk)
                                    {
                                        getApp().setCompetitionArea(_heat.getCompetitionArea());
                                        loadCurrentHeat_callback(_heat);
                                    }
                                }); 
                            }
                            else
                            {
                                loadCurrentHeat_callback(_heat);
                            }
                        }
                    });
                }
            }, true);
        }
    }

    /// <summary>
    /// Loads the next heat to score and installs it through loadCurrentHeat_callback.
    /// </summary>
    public void openNextHeat()
    {
        loadNextHeat(false, loadCurrentHeat_callback);
    }

	/// <summary>
	/// Prints the current heat with the cached number of copies, forcing the print; the result is
	/// ignored.
	/// </summary>
	protected void printCurrent()
	{
		getUICtrl().print_heat(__heat, (bool _ok) => 
		{
		}, getApp().cache_getJudgePrintCopies(), true);	
	}

    /// <summary>
    /// Prints the kept previous heat the same way; nothing happens if none is kept.
    /// </summary>
    protected void printPrevious()
    {
        if (__heatPrevious != null)
        {
            getUICtrl().print_heat(__heatPrevious, (bool _ok) => 
            {
            }, getApp().cache_getJudgePrintCopies(), true);	
        }
    }

	////////////////////////////
	// TABULATION MGT
	protected void startTabulationMode()
	{
		// Tabulation enters paper scores in order: for each judge, each rider in turn, one run at
		// a time. Example: 2 judges and 3 riders prompt judge 0 for riders 0, 1 and 2, then judge
		// 1 for the same riders. It starts only on an active heat.
		if (!__heat.isActive()) return;

		// The flag is set here and cleared by stopTabulationMode.
		__tabulationActive = true;
		startTabulationOnJudge(0);
	}

    /// <summary>
    /// Moves tabulation to a judge and starts again at the first rider; passing the last judge ends
    /// tabulation.
    /// </summary>
    protected void startTabulationOnJudge(int _index)
    {
        if (__heatJudging == null)
        {
            stopTabulationMode();
        }

        // Every judge is done once the index reaches the judge count.
        if (_index >= __heatJudging.getNbJudges())
        {
            stopTabulationMode();
            return;
        }

        // Negative indexes are clamped to 0.
        if (_index < 0) _index = 0;

        __tabulationJudgeIndex = _index;

        // start next with the first rider
        startTabulationOnRider(0);
    }

    /// <summary>
    /// Moves tabulation to a rider, skipping empty slots and riders without judging data; passing
    /// the last rider moves on to the next judge.
    /// </summary>
    protected void startTabulationOnRider(int _index)
    {
        // After the last rider, the next judge starts at rider 0.
        if (_index >= __heat.getNbParticipants())
        {
            startTabulationOnJudge(__tabulationJudgeIndex + 1);
            return;
        }

        if (_index < 0) _index = 0;

        // A slot counts only if it holds a user with judging data.
        bool validParticipant = true;
        BSEventMgtHeatParticipant participant = __heat.getParticipant(_index);
        BSEventMgtHeatParticipant_judging participantScoring = null;

        if (participant == null)
        {
            validParticipant = false;
        }
        else if (participant.isUserEmpty())
        {
            validParticipant = false;
        }
        else
        {
            participantScoring = participant.getJudging();
            if (participantScoring == null)
            {
                validParticipant = false;
            }
        }

        // Invalid slots are skipped by moving straight to the next index.
        if (!validParticipant)
        {
            startTabulationOnRider(_index + 1);
            return;
        }

        __tabulationRiderIndex = _index;

        inputNextTabulationScoreForRider(participantScoring);
    }

    /// <summary>
    /// Prompts the current judge for the next run of the current rider. A positive score is saved
    /// and the same rider is prompted again; 0 or less moves to the next rider; canceling ends
    /// tabulation.
    /// </summary>
    protected void inputNextTabulationScoreForRider(BSEventMgtHeatParticipant_judging _riderScoring)
    {
		if (__heatJudging == null)
		{
			stopTabulationMode();
		}

        // Both values go in by reference; the lookup updates them to the run and judge that need a
        // score.
        int runIndex = 0; 
        int judgIndex = __tabulationJudgeIndex; // we force the judge as the one selected for the tabulation
        // When no run needs a score, judges after the first move to the next rider, while judge 0
        // keeps going with the run index it got.
        if (_riderScoring.getFirstRunWithScoreToEnter(ref runIndex, ref judgIndex) == null) 
        {
            // Judge 0 can open a new run, later judges only fill runs that exist.
            if (__tabulationJudgeIndex > 0)
            {
                startTabulationOnRider(__tabulationRiderIndex + 1);
                return;
            }
        }

        // Reaching the heat's run limit ends this rider.
        if (runIndex >= __heat.getJudging().getNbRunsMax())
        {
            startTabulationOnRider(__tabulationRiderIndex + 1);
            return;
        }

        // set tab run index - state
        __tabulationRunIndex = runIndex;

        // send the popup for tabulation input
        string riderName = formatRiderName(__tabulationRiderIndex);
        // The rider's rashguard color is shown in the popup to help find the right score sheet.
        string color = __heatJudging.getRashguardColorAt(__tabulationRiderIndex);

        // Reading input is turned off while the popup is open and turned back on in its callback.
        getWidget().activateReadInput(false, true);

		// The popup is opened for this run and judge, with the judge count, score range, rider
		// name and rules.
		getUICtrl().popupInputRunScore(runIndex, color, __tabulationJudgeIndex, 0, (bool _ok, int _judge, float _score) =>
        {
            getWidget().activateReadInput(true, false);

			if (_ok)
			{
				// Each saved score goes through setJudgeScore, so auto-validation can close runs
				// during tabulation.
				if (_score > 0)
				{
                    setJudgeScore(__tabulationRiderIndex, runIndex, __tabulationJudgeIndex, _score);
                    inputNextTabulationScoreForRider(_riderScoring);
				}
				else
				{
					// manage the -1 and stop the tabulation
					startTabulationOnRider(__tabulationRiderIndex + 1);
				}
			}
			else
			{
				// end
                stopTabulationMode();
				return;
			}
			
        }, __heatJudging.getNbJudges(), __heatJudging.getOverallRange(), riderName, __heatJudging.getRules());
    }

    /// <summary>
    /// Only clears the flag; a prompt chain stops because no callback continues it after this.
    /// </summary>
    protected void stopTabulationMode()
    {
        __tabulationActive = false;
    }

//////////////////////////////////////////////
// UI CALBACK EVENTS
    public override void onBtnManageEmpty()
    {
        // The empty-manage button opens the heat switcher, the only way out when no valid heat is
        // loaded.
        actionChangeHeat();
    }

	/// <summary>
	/// Maps the heat status to a menu status and opens the management menu. Ready maps to START,
	/// running to PAUSE, paused to RESUME, timer over and pending finish to FINISH, finished to
	/// DONE.
	/// </summary>
	public override void onBtnManage()
	{
		// see if manage is start or stop known
		int status = __heat.getStatus();
		// Any other status keeps 0, which is STATUS_START.
		int manageStatus = 0;
		// Example: a heat whose timer is over gets STATUS_FINISH, so its menu offers finish and
		// reset.
		if (status == BSEventMgtHeat.STATUS_READY) manageStatus = STATUS_START;
		else if (status == BSEventMgtHeat.STATUS_FINISHED_PENDING) manageStatus = STATUS_FINISH;
		else if (status == BSEventMgtHeat.STATUS_TIMER_OVER) manageStatus = STATUS_FINISH;
		else if (status == BSEventMgtHeat.STATUS_RUNNING) manageStatus = STATUS_PAUSE;
		else if (status == BSEventMgtHeat.STATUS_PAUSED) manageStatus = STATUS_RESUME;
        else if (status == BSEventMgtHeat.STATUS_FINISHED) manageStatus = STATUS_DONE;

		openMenu(manageStatus);
	}

    /// <summary>
    /// Opens the action popup for a clicked run. An empty run that has not started is replaced by
    /// the first run that needs a score, so the popup acts on that run instead.
    /// </summary>
    public override void onRunClick(int _riderIndex, int _runIndex)
    {
        BSEventMgtHeatParticipant_judging judging = getParticipant_judging(_riderIndex);
        if (judging == null) return;
        BSEventMgtHeatRun run = judging.getRunAt(_runIndex, false);
        bool skipPopup = false;
        // A missing run is treated like an empty one.
        if (run == null)
        {
            skipPopup = true;
        }
        else
        {
            // A run with content or a start is used as clicked.
            skipPopup = run.isEmpty() && !run.isStarted();
        }

        // Both run index and judge index are updated by reference; only the new run index is used
        // here.
        if (skipPopup)
        {
            // to check the index of the run to highlight on screen
            int judgeIndex = -1;
            // The lookup can also return null, which gives the popup for a missing run.
            run = judging.getFirstRunWithScoreToEnter(ref _runIndex, ref judgeIndex);
        }

        // The popup reads the run's state to choose which actions to offer.
        openPopupRunAction(_riderIndex, _runIndex, run);
    }

	/// <summary>
	/// Checks that the heat is active and the slot holds a user with workout data, then dispatches
	/// a workout action code from the list item to its handler.
	/// </summary>
	public override void onWorkoutAction(int _action, int _riderIndex)
	{
		// Inactive heats accept no workout actions.
		if (!__heat.isActive())
		{
			UnityEngine.Debug.LogError("[BSHeadJudgeScoring] heat is not active");
			return;
		}

		BSEventMgtHeatParticipant rider = __heat.getParticipant(_riderIndex);
		if (rider == null)
		{
			UnityEngine.Debug.LogError("[BSHeadJudgeScoring] Can't find the rider at index: " + _riderIndex);
			return;
		}

		if (rider.isUserEmpty())
		{
			UnityEngine.Debug.LogError("[BSHeadJudgeScoring] user is empty");
			return;
		}

        BSEventMgtHeatParticipant_workout riderWorkout = rider.getWorkout();
		if (riderWorkout == null)
		{
			UnityEngine.Debug.LogError("[BSHeadJudgeScoring] scoring workout is empty");
			return;
		}

		// Unknown action codes only log.
		switch (_action)
		{
            case BSListItem_heat_participant_workout_edit.ACTION_NEXT: actionWorkoutNext(rider, riderWorkout);break;
            case BSListItem_heat_participant_workout_edit.ACTION_UNDO: actionWorkoutPrevious(rider, riderWorkout);break;
            case BSListItem_heat_participant_workout_edit.ACTION_FINISH: actionWorkoutFinish(rider, riderWorkout);break;
            case BSListItem_heat_participant_workout_edit.ACTION_PENALTY_TIME_ADD: actionWorkoutAddPenaltyTime(rider, riderWorkout); break;
            case BSListItem_heat_participant_workout_edit.ACTION_PENALTY_TIME_DEL: actionWorkoutDelPenaltyTime(rider, riderWorkout); break;
            case BSListItem_heat_participant_workout_edit.ACTION_ELIMINATE: actionWorkoutEliminate(rider, riderWorkout); break;
            case BSListItem_heat_participant_workout_edit.ACTION_RESTORE: actionWorkoutRestore(rider, riderWorkout); break;
            default: UnityEngine.Debug.LogError("[BSHeadJudgeScoring] error, can't handle action = " + _action); break;
		}
	}

    /// <summary>
    /// Shared gate for Bvaldador actions: an active heat and a slot holding a user with Bvaldador
    /// data; each failure logs its reason.
    /// </summary>
    protected bool canProcessActionForRider_bvaldador(int _riderIndex)
    {
        if (!__heat.isActive())
		{
			UnityEngine.Debug.LogError("[BSHeadJudgeScoring] heat is not active");
			return false;
		}

		BSEventMgtHeatParticipant rider = __heat.getParticipant(_riderIndex);
		if (rider == null)
		{
			UnityEngine.Debug.LogError("[BSHeadJudgeScoring] Can't find the rider at index: " + _riderIndex);
			return false;
		}

		if (rider.isUserEmpty())
		{
			UnityEngine.Debug.LogError("[BSHeadJudgeScoring] user is empty");
			return false;
		}

        BSEventMgtHeatParticipant_bvaldador riderBvaldador = rider.getBvaldaDor();
		if (riderBvaldador == null)
		{
			UnityEngine.Debug.LogError("[BSHeadJudgeScoring] scoring bvaldador is empty");
			return false;
		}

        return true;
    }

    ////////////////////////////
    // Ball sports ACTIONS
	public void actionBvaldadorAddPts(int _riderIndex, int _pts, DateTime _dateAction)
	{
        // Points are added only after the rider check passes.
        if (canProcessActionForRider_bvaldador(_riderIndex))
        {
            // Remaining time is computed at the action date, not at processing time.
            BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateBvaldaDorAddPts(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, __heat.getTimeRemaining(_dateAction), _pts);
            // The creation date is set to the action date, so the event is dated when the action
            // happened.
            eventScorePre.refreshDateCreation(_dateAction);
            processEventAndRefresh(eventScorePre);
        }
	}

    /// <summary>
    /// Gives possession to a rider, dated at the action time.
    /// </summary>
    public void actionBvaldadorSetPossession(int _riderIndex, DateTime _dateAction)
	{
        if (canProcessActionForRider_bvaldador(_riderIndex))
        {
            BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateBvaldaDorSetPossession(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, __heat.getTimeRemaining(_dateAction));
            eventScorePre.refreshDateCreation(_dateAction);
            processEventAndRefresh(eventScorePre);
        }
	}

    /// <summary>
    /// Clears possession for the whole heat, so no rider check is needed, only an active heat.
    /// </summary>
    public void actionBvaldadorResetPossession(DateTime _dateAction)
	{
        if (__heat.isActive())
        {
            BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateBvaldaDorResetPossession(__idDivision, __roundId, __heat.getIndexInRound(), __heat.getTimeRemaining(_dateAction));
            eventScorePre.refreshDateCreation(_dateAction);
            processEventAndRefresh(eventScorePre);
        }
	}

    /// <summary>
    /// Records a play for a rider with the score snapshot at that moment and the period of the
    /// action date. When asked, it links the play to the previous play sent from here, then keeps
    /// this one for the next link.
    /// </summary>
    public void actionBvaldadorAddPlay(int _riderIndex, string _playId, string _moreParams, DateTime _dateAction, bool _linkWithPrevious)
	{
        if (canProcessActionForRider_bvaldador(_riderIndex))
        {
            // A snapshot of every participant's score is stored with the play.
            List<string> scores = __heat.getParticipantScores();

            int period = 0;
            int periodIndex = 0;
            // Period and period index are read for the action date and written into the play's
            // extra parameters.
            getHeat().getBvaldador().getPeriod(ref period, ref periodIndex, _dateAction);
            // ChangePeriod rewrites the period fields in the play's extra parameters string.
            _moreParams = BSEventMgtHeatPlay.ChangePeriod(_moreParams, period, periodIndex);

            BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateBvaldaDorAddPlay(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, __heat.getTimeRemaining(_dateAction), _playId, _moreParams, ISString.Serialize(scores, "|", false));
            eventScorePre.refreshDateCreation(_dateAction);
            // Linking needs a previous play; the first play after the controller was created
            // cannot be linked.
            if (_linkWithPrevious && __previousFeedEventCreated != null)
            {
                eventScorePre.setLinkedId(__previousFeedEventCreated.getId());
            }
            processEventAndRefresh(eventScorePre);

            // Stored after processing, so the next linked play points at this one.
            __previousFeedEventCreated = eventScorePre;
        }
	}

    public void actionBvaldadorEditPlay(int _riderIndex, string _playId, string _moreParams, string _scores, string _linkedId, string _originalPlay)
	{
        if (canProcessActionForRider_bvaldador(_riderIndex))
        {
            // Edits use a remaining time of 0 and keep the linked id and the id passed as
            // _originalPlay, so the edit points at the play it replaces.
            BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateBvaldaDorEditPlay(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, 0, _playId, _moreParams, _scores);
            eventScorePre.setLinkedId(_linkedId);
            eventScorePre.setSrcId(_originalPlay);
            processEventAndRefresh(eventScorePre);
        }
	}

    public void actionBvaldadorRemovePlay(int _riderIndex, string _originalPlay, int _ptsToRemove)
	{
        if (canProcessActionForRider_bvaldador(_riderIndex))
        {
            // Bonus points tied to the play are taken back first as a negative points event.
            // Example: 6 points become an add of -6.
            if (_ptsToRemove > 0)
            {
                BSEventMgtFeedEvent eventScoreRemoveBonus = BSEventMgtFeedEvent.CreateBvaldaDorAddPts(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, 0, -_ptsToRemove);
                processEventAndRefresh(eventScoreRemoveBonus);
            }

            // The play is removed after its points are taken back.
            BSEventMgtFeedEvent eventScorePre = BSEventMgtFeedEvent.CreateBvaldaDorDelPlay(__idDivision, __roundId, __heat.getIndexInRound(), _riderIndex, _originalPlay);
            processEventAndRefresh(eventScorePre);
        }
	}

    /// <summary>
    /// Lets the operator pick a team from the heat and opens its lineup editor.
    /// </summary>
    public void chooseTeamToEditLineUp()
    {
        // The true argument is passed to getParticipants here; the list index becomes the dropdown
        // key.
        List<BSEventMgtHeatParticipant> participants = __heat.getParticipants(true);
        Dictionary<string, string> selectable = new Dictionary<string, string>();
        for (int i = 0; i < participants.Count; i++)
        {
            selectable.Add(i.ToString(), participants[i].getName(false, true));
        }
        // Team 0 is preselected; the chosen key is parsed back to an index.
        getUICtrl().popupInputDropDown("headjudge_scoring_choose_team_title", "headjudge_scoring_choose_team_content", selectable, "0", (bool _ok, string _indexStr) =>
        {
            if (_ok)
            {
                int teamIndex = ISString.ParseInt(_indexStr);
                manageTeamLineUp(teamIndex);
            }
        }, false, false);
    }

    /// <summary>
    /// Opens the lineup editor for the team at the given slot and sends the new lineup as an
    /// override event; an empty slot does nothing.
    /// </summary>
    public void manageTeamLineUp(int _teamIndex)
    {
        BSEventMgtHeatParticipant currentTeam = __heat.getParticipant(_teamIndex);
        if (currentTeam != null)
        {
            getUICtrl().popupEditTeamLineUp(currentTeam, (bool _ok, Dictionary<string, string> _newLineUp) => 
            {
                 if (_ok)
                 {
                    // The lineup dictionary is serialized with the ']' and '[' characters before
                    // it goes into the event.
                    BSEventMgtFeedEvent eventLineUp = BSEventMgtFeedEvent.CreateOverrideLineUp(__idDivision, __roundId, __heat.getIndexInRound(), _teamIndex, ISString.Serialize(_newLineUp, ']', '['));
                    processEventAndRefresh(eventLineUp);
                 }
            });
        }
    }
}
