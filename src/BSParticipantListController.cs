/*
 * Runs the admin list of participants in the selected event division, where seeds are reordered,
 * saved or undone and single participants are edited, moved, confirmed or removed. Loading fetches
 * the participants and then the heat-draw data, after which saveOriginalSeeding records every seed
 * in __originalSeeding. undo restores from that record, and saveSeedingRaw compares against it to
 * send only changed seeds. refreshList re-sorts by seed, flags errors, renumbers through fixSeeds
 * and lays rows out under each seeding round, with waiting-list and overflow participants after a
 * separator. Seed edits set __hasChanged, which drives the undo button and the save prompt in
 * canClose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSParticipantListController : BSAdminAppScreenEventPageController
{
	protected const string MENU_ACTION_EXPORT 			= "export";
	protected const string MENU_ACTION_SEED_FROM_TOUR 	= "seed_tour";
	public const string PARTICIPANT_ACTION_EDIT_INFO = "edit_info";
	public const string PARTICIPANT_ACTION_REMOVE_FROM_MANUAL = "remove_manual";
	public const string PARTICIPANT_ACTION_REMOVE_FROM_REG = "remove_reg";
	public const string PARTICIPANT_ACTION_CHANGE_DIVISION = "change_division";
	public const string PARTICIPANT_ACTION_REG_CONFIRM = "reg_confirm";
	public const string PARTICIPANT_ACTION_REG_CANCEL = "reg_cancel";
	public const string PARTICIPANT_ACTION_CHANGE = "change";

	protected List<BSOrganizationEventParticipant> __participants;
	/// <summary>
	/// Heat-draw data of the division. fixSeeds reads its seeding rider count and refreshList its
	/// seeding action, so both need it loaded first.
	/// </summary>
	protected BSHeatDrawData __heatDraw;
	/// <summary>
	/// The row chosen in the list. Every per-participant action returns early while it is null.
	/// </summary>
	protected BSOrganizationEventParticipant __selectedParticipant;
	/// <summary>
	/// The list index of the first waiting-list participant, alongside that participant's seed and
	/// the waiting-list count. All three are recomputed by fixSeeds, and seedMove uses them to turn
	/// waiting-list seeds into list indexes.
	/// </summary>
	protected int __indexFirstWaitingList;
	protected int __seedFirstWaitingList;
	protected int __nbWaitingList;
	protected bool __hasChanged;
	/// <summary>
	/// The highest seed plus one. addParticipant computes it, and openRaw passes it along when the
	/// users picked on the next screen are added.
	/// </summary>
	protected int __maxSeed;

	/// <summary>
	/// Seeds as they stood after the last load, keyed by participant object.
	/// </summary>
	protected Dictionary<BSOrganizationEventParticipant, int> __originalSeeding = new Dictionary<BSOrganizationEventParticipant, int>();
	
	public BSParticipantListController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl){}
	
	//================================================================
	
	protected BSParticipantListView getView()
	{
		return (BSParticipantListView)__view;
	}
	
	public override string getScreenCode() { return "page_participant_list"; }
	
	//================================================================
	// OPEN / RELOAD
	//================================================================

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
        // The division id is read first because the reload, the screen-opened event and the
        // participant creation below all use __id.
        __id = getUICtrl().getSelectedEventDivision();
		__hasChanged = false;
		initHeaders();
		getUICtrl().initTopBarActionBtn(BSTopBarController.BtnAction.SettingsRight, "popup_participant_list_menu", "right");
		getUICtrl().showTopBarTitleBtn(onTopBarChangeDivision);

		getView().open();
		
		setSelectedParticipant(null);

        __app.onScreenOpened(getScreenCode(), __id);

        List<BSUser> usersToCreate = null;
        // When the screen is opened with "user_selected" holding a list of BSUser, those users are
        // added to the division before the list loads.
        if (_params != null && _params.ContainsKey("user_selected")) {
            usersToCreate = _params["user_selected"] as List<BSUser>;
        }

        if(usersToCreate != null) {
            getApp().admin_addEventParticipantMultiToCurrentDivision(usersToCreate, (int _nbCreated) => {
                // Success is judged by comparing the returned count with the number requested. The
                // list loads either way.
                if(_nbCreated == usersToCreate.Count) {
                    Debug.Log("We created " + _nbCreated + " new participants!");
                } 
                else {
                    Debug.LogError("Error while creating participants: " + _nbCreated + " / " + usersToCreate.Count);
                }
                checkIfEmptyThenLoad(_fromReload);
            }, __maxSeed);
        }
        else { 
            checkIfEmptyThenLoad(_fromReload);
        }
    }
	
	protected override void reloadContentRaw(bool _manualReload = false)
	{
		getApp().participant_getListForEvent(getUICtrl().getSelectedEvent(), __id, false, _manualReload, reloadContent_back);
	}
	
	protected override void reloadContent_back<T>(List<T> _items)
	{
        // If the view is not initialised, the reload is closed out without touching any state.
        if (!isViewInit()) {
            reloadDone();
            return;
        }
        List<T> newItems = processItems(_items);
        __participants = newItems as List<BSOrganizationEventParticipant>;
        // The heat draw must arrive before saveOriginalSeeding runs, because fixSeeds reads the
        // seeding rider count from __heatDraw.
        getApp().heatMgr_getDataForEvent(getUICtrl().getSelectedEventDivision(), (BSHeatDrawData _heatDrawData) => {
            reloadDone();
            __heatDraw = _heatDrawData;
            saveOriginalSeeding();
            getView().setStatus(newItems.Count, __heatDraw.getSeedingNbRiders());
            refreshList();
        });
	}

	protected void saveOriginalSeeding() { 
		__participants.Sort((BSOrganizationEventParticipant a, BSOrganizationEventParticipant b) => {
			return a.SeedCompareTo(b, false);
		});
		__originalSeeding.Clear();
		// Seeds are recorded before fixSeeds renumbers them, so undo and save compare against the
		// seeds as loaded. For example, loaded seeds 1, 3, 4 with no waiting list become 1, 2, 3.
		// Two seeds change, so the list starts out marked as changed.
		for(int i = 0; i < __participants.Count; i++) { 
			__originalSeeding.Add(__participants[i], __participants[i].getSeed());
		}
        // Make sure seeding is fixed here
        int nbFixed = fixSeeds();
        setHasChanged(nbFixed > 0);
    }

    protected void setHasChanged(bool _hasChanged)
    {
        __hasChanged = _hasChanged;
        // The undo button is shown exactly when there are unsaved seed changes.
        getView().setCanUndo(_hasChanged);
    }

	//================================================================
	// ITEM CLICK
	//================================================================
	
	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		setSelectedParticipant(_item as BSOrganizationEventParticipant);
	}
	
	protected void setSelectedParticipant(BSOrganizationEventParticipant _item)
	{
		__selectedParticipant									= _item;
		getView().setSelected(__selectedParticipant, true);
		// Clearing the selection also hides the participant tools.
		getView().showParticipantTools(__selectedParticipant != null);
	}
	
	//================================================================
	// METHODS
	//================================================================
	
	protected int fixSeeds()
    {
        // Renumbers in current list order: non-waiting-list participants get 1, 2, 3..., and
        // waiting-list ones continue from the seeding rider count plus one. For example, with 8
        // riders seeded and the order A, B, W1, C, W2, the seeds become 1, 2, 9, 3, 10, with first
        // waiting index 2, seed 9 and count 2. With no waiting list, the index and seed stay 0.
        __nbWaitingList = 0;
        __indexFirstWaitingList = 0;
        __seedFirstWaitingList = 0;
        int seedRr = 1;
        int seedWl = __heatDraw.getSeedingNbRiders()+1;
        // compute the number of fixed seed, so we don't count the correct seed
        bool changedSeed = false;
        int nbFixedSeed = 0;
        for (int i = 0; i < __participants.Count; i++)
        {
            if (__participants[i].getLabel() == BSOrganizationEventParticipant.Label.waitinglist)
            {
                if (__nbWaitingList == 0)
                {
                    __indexFirstWaitingList = i; 
                    __seedFirstWaitingList = seedWl; 
                }
                __nbWaitingList++;
                changedSeed = __participants[i].setSeed(seedWl++);
                
            }
            else
            {
                changedSeed = __participants[i].setSeed(seedRr++);
            }
            if (changedSeed)
            {
                // Counts the participants whose setSeed call reported true, and that count is
                // returned.
                nbFixedSeed++;
            }
        }
        return nbFixedSeed;
    }
	
	protected void initParticipantErrors()
	{
		// Each participant ends up with one code, and later checks replace earlier ones. Priority
		// therefore runs from bib problems, through not_verified and not_claimed, down to "ok".
		bool bibNumberRequired = false;
		BSEventDivision division = getApp().getDivision(__id);
		if(division != null) {
			bibNumberRequired = division.bibNumberRequired();
		}
		List<string> bibUsed = new List<string>(); 
		for(int i = 0; i < __participants.Count; i++) {
			string error = "ok";
			if(__participants[i].isClaimed() == false) {
				error = "not_claimed";
			}
			if(__participants[i].mustVerify()) {
				error = "not_verified";
			}
			if(bibNumberRequired) { 
				string bibId = __participants[i].get3rdPartyId();
				if(ISString.IsEmpty(bibId)) {
					error = "bib_empty";
				}
				else if(bibUsed.Contains(bibId)) {
					error = "bib_duplicate";
					for(int j = 0; j < i; j++) {
						if(__participants[j].get3rdPartyId() == bibId) { 
							__participants[j].setError(error);
						}
					}
				}
				else {
					bibUsed.Add(bibId);
				}
			}
			__participants[i].setError(error);
		}
	}
	
	protected void refreshList()
	{ 
		getView().emptyList();
		// Sorting by seed first lets the rows below be taken from consecutive slices of the list.
		__participants.Sort((BSOrganizationEventParticipant a, BSOrganizationEventParticipant b) => {
			return a.SeedCompareTo(b, false);
		});
		initParticipantErrors();
		// This renumbering does not touch __hasChanged.
		fixSeeds();

		// Get the heat actions
		List<BSEventMgtAthleteSource> destinations = new List<BSEventMgtAthleteSource>();
		BSEventMgtAction_seeding seedAction = __heatDraw.findSeedingAction();
		if(seedAction != null) { 
			destinations = seedAction.getDestinations();
		}
		
		// Add the seeding actions
		int indexParticipant = 0;
		List<BSOrganizationEventParticipant> waitingList = new List<BSOrganizationEventParticipant>();
		// Each seeding destination takes the next getNbPlayers(true) participants in seed order.
		// Those outside the waiting list are shown under that round, and waiting-list ones are
		// held back. With two rounds of 4 and 10 participants, none on the waiting list, seeds 1-4
		// go under the first round, 5-8 under the second, and 9 and 10 after the separator.
		for(int i = 0; i < destinations.Count; i++) {
			getView().addRound(destinations[i].getDestinationActionObject() as BSEventMgtAction_round); 
			int nbPlayersRr = destinations[i].getNbPlayers(true);
			for(int j = 0; j < nbPlayersRr; j++) {
				if(indexParticipant + j < __participants.Count) {
					if(__participants[indexParticipant + j].getLabel() == BSOrganizationEventParticipant.Label.waitinglist) { 
						waitingList.Add(__participants[indexParticipant + j]);
					} 
					else {
						getView().addParticipant(__participants[indexParticipant + j]);
					}
				}
			}
			indexParticipant += nbPlayersRr;
		}
		// Add the remaining participants
		for(int i = indexParticipant; i < __participants.Count; i++) {
			waitingList.Add(__participants[i]);
		}
		
		// Add the waiting list
		getView().addSeparator("participant_list_round_waiting_list", true, true, "list_separator_label");
		for(int i = 0; i < waitingList.Count; i++) {
			getView().addParticipant(waitingList[i]);
		}
        // Scroll position and selection are restored after the rows are rebuilt.
        restoreScrollPosition();
        getView().setSelected(__selectedParticipant, true);
	}

	public void addParticipant()
	{
        // Collects the user ids already in the division for the search page. It also sets
        // __maxSeed to the highest seed plus one: seeds up to 12 give 13, and an empty list gives
        // 1.
        List<string> selectedUsers = new List<string>();
        __maxSeed = 0;
        for (int i = 0; i < __participants.Count; i++) { 
            if(__participants[i].getSeed() > __maxSeed) { 
                __maxSeed = __participants[i].getSeed();
            }
            selectedUsers.Add(__participants[i].getIdUser());
        }
        __maxSeed++;
        getUICtrl().showPage_user_searchOrAdd(true, selectedUsers);
    }

	public void seedMove(int _delta)
	{
		if(__selectedParticipant == null) { return; }
		int seedSource = __selectedParticipant.getSeed();
		// The upper bound is the last waiting-list seed for a waiting-list participant. For anyone
		// else it is the count of participants outside the waiting list.
		int maxSeed = __selectedParticipant.isWaitingList() ? __seedFirstWaitingList + __nbWaitingList - 1 : __participants.Count - __nbWaitingList;
		int seedDest = seedSource + _delta;
		// The target is clamped into range, and a move that lands back on the same seed does
		// nothing.
		if(seedDest < 1) { seedDest = 1; }
		else if(seedDest > maxSeed) { seedDest = maxSeed; }
		if(seedSource == seedDest) { return; }
		__selectedParticipant.setSeed(seedDest);
		int delta = _delta > 0 ? -1 : 1;
		// Seeds become list indexes (seed minus one), which holds because refreshList leaves the
		// list sorted with consecutive seeds. indexSource is the participant now holding the
		// target seed, and indexDest is the selected participant's slot.
		int indexSource = seedDest - 1;
		int indexDest = seedSource - 1;
		if(__selectedParticipant.isWaitingList()) { 
			// Waiting-list seeds start at __seedFirstWaitingList while their indexes start at
			// __indexFirstWaitingList, so the offset between them is removed. For example, with
			// first waiting seed 9 at index 2, seed 10 becomes index 3.
			indexSource -= __seedFirstWaitingList - (__indexFirstWaitingList + 1);
			indexDest -= __seedFirstWaitingList - (__indexFirstWaitingList + 1);
		}
		int tmpSeed = seedDest;
		// Walks from the target slot toward the vacated slot, shifting each participant one seed
		// toward it. Moving seed 5 up by 2 gives it seed 3, and the former holders of 3 and 4
		// become 4 and 5.
		while(indexSource != indexDest) 
		{
			__participants[indexSource].setSeed(tmpSeed + delta);
			indexSource += delta;
			tmpSeed += delta;
		}
		// Re-sorts so that the list order matches the new seeds before the move is marked as a
		// change.
		refreshList();
        setHasChanged(true);
    }

	public void seedMoveTop()
	{
		if(__selectedParticipant == null) { return; }
		// For the waiting list, the delta lands exactly on its first seed. Otherwise, minus the
		// participant count is clamped to seed 1.
		if(__selectedParticipant.isWaitingList()) { 
			seedMove(__seedFirstWaitingList - __selectedParticipant.getSeed());
		}
		else { 
			seedMove(-__participants.Count); 
		}
	}

	public void seedMoveBottom()
	{
		if(__selectedParticipant == null) { return; }
		// The waiting-list delta overshoots the last waiting seed, so seedMove clamps it there.
		// The last branch passes the participant count, which seedMove also clamps to its upper
		// bound.
		if(__selectedParticipant.isWaitingList()) { 
			seedMove(__seedFirstWaitingList + __nbWaitingList - 1);
		}
		else if(__indexFirstWaitingList > 0) {
			seedMove(__indexFirstWaitingList + 1);
		}
		else { 
			seedMove(__participants.Count); 
		}
	}
	
	public void onBtnSeedSwap() { 
		if(__selectedParticipant == null) {	return; }
		Dictionary<string, string> options = new Dictionary<string, string>();
		for(int i = 0; i < __participants.Count; i++) { 
			bool process = true;
			// Only participants on the same side of the waiting list as the selected one are
			// offered, excluding the selected one itself, so swaps stay within one group.
			if(__participants[i] == __selectedParticipant) { process = false; }
			else if(__participants[i].isWaitingList() && !__selectedParticipant.isWaitingList()) { process = false; }
			else if(!__participants[i].isWaitingList() && __selectedParticipant.isWaitingList()) { process = false; }
			
			if(process) {
				string key = __participants[i].getId();
				// Options are keyed by participant id and labelled "seed - name", so seed 3 reads
				// as "3 - " followed by the name.
				string label = __participants[i].getSeed() + " - " + __participants[i].getName();
				options.Add(key, label);
			}
		}
		getUICtrl().popupInputDropDown("participant_list_seed_swap_popup_title", "participant_list_seed_swap_popup_field", options, "", delegate(bool _ok, string _id) {
			if(_ok) {
				BSOrganizationEventParticipant partner = find(_id);
				if(partner != null) { 
					// The two seeds are exchanged, then the list is re-sorted and marked changed.
					int newSeed = partner.getSeed();
					partner.setSeed(__selectedParticipant.getSeed());
					__selectedParticipant.setSeed(newSeed);
					refreshList();
                    setHasChanged(true);
				}
			}
		});
	}
	
	protected BSOrganizationEventParticipant find(string _id)
	{
		// Linear search by id, returning null when no participant matches.
		for(int i = 0; i < __participants.Count; i++) { 
			if(__participants[i].getId() == _id) { 
				return __participants[i];
			}
		}
		return null;
	}
	
	public void undo()
	{
		// Puts back every seed recorded by saveOriginalSeeding, and refreshList then re-sorts by
		// those seeds.
		foreach(KeyValuePair<BSOrganizationEventParticipant, int> pair in __originalSeeding) { 
			pair.Key.setSeed(pair.Value);
		}
        setHasChanged(false);
        refreshList();
	}
	
	public void saveSeeding()
	{
		saveSeedingRaw((int _error) => { 
			// A failed save keeps the edited seeds on screen and says so.
			if (_error != 0) {
				getUICtrl().popupInformation("participant_edit_popup_error_title", "participant_list_popup_seeding_error");
				return;
			}
			setSelectedParticipant(null);
			reloadContent(true);
		});
	}
	
	protected void saveSeedingRaw(Action<int> _callback)
	{
		List<BSOrganizationEventParticipant> participantsChanged = new List<BSOrganizationEventParticipant>();
		// Only participants whose seed differs from the recorded one are collected. The list is
		// sent even when it is empty.
		foreach(KeyValuePair<BSOrganizationEventParticipant, int> pair in __originalSeeding) { 
			if(pair.Key.getSeed() != pair.Value) { 
				participantsChanged.Add(pair.Key);
			}
		}
		getApp().admin_updateSeeding(participantsChanged, _callback);
    }

	// ACTIONS
	public void onBtnParticipantEdit()
	{
		if(__selectedParticipant == null) { return; }
		Dictionary<string, string> options = new Dictionary<string, string>();
		options.Add(PARTICIPANT_ACTION_EDIT_INFO,			ISLocalization.Localize("participant_list_participant_action_edit_info"));
		options.Add(PARTICIPANT_ACTION_CHANGE_DIVISION, ISLocalization.Localize("participant_list_participant_action_change_division"));
        // Edit and change-division are always offered. A participant not tied to an order can be
        // removed directly, and one tied to an unconfirmed registration can be confirmed or
        // cancelled. Any other order-linked participant is removed through the refund question.
        if(__selectedParticipant.isLinkedToOrder() == false) {
            options.Add(PARTICIPANT_ACTION_REMOVE_FROM_MANUAL,	ISLocalization.Localize("participant_list_participant_action_remove_manual"));
        } else {
            if (__selectedParticipant.getRegistrationStatus() == BSOrganizationEventParticipant.Registration.notconfirmed) {
                options.Add(PARTICIPANT_ACTION_REG_CONFIRM,     ISLocalization.Localize("participant_list_participant_action_reg_confirm"));
                options.Add(PARTICIPANT_ACTION_REG_CANCEL,      ISLocalization.Localize("participant_list_participant_action_reg_cancel"));
            } else {
                options.Add(PARTICIPANT_ACTION_REMOVE_FROM_REG, ISLocalization.Localize("participant_list_participant_action_remove_reg"));
            }
        }
		getUICtrl().popupInputDropDown("participant_list_participant_action_title", "participant_list_participant_action_label", options, "", delegate(bool _ok, string _action) {
			// Dispatches on the option key, and a cancelled dropdown does nothing.
			if(_ok) { 
				if(_action == PARTICIPANT_ACTION_EDIT_INFO) { 
					participant_edit();
				}
				else if(_action == PARTICIPANT_ACTION_REMOVE_FROM_MANUAL) { 
					removeParticipant();
				}
				else if(_action == PARTICIPANT_ACTION_REMOVE_FROM_REG) { 
					removeParticipantFromReg();
				}
				else if(_action == PARTICIPANT_ACTION_CHANGE_DIVISION) { 
					changeParticipantDivision();
				}
				else if(_action == PARTICIPANT_ACTION_REG_CONFIRM) { 
					confirmParticipantRegistration();
				}
				else if(_action == PARTICIPANT_ACTION_REG_CANCEL) { 
					cancelParticipantRegistration();
				}
			}
		}, false, true);
	}
	
	protected void participant_edit()
	{
		if(__selectedParticipant == null) { return; }
		getUICtrl().showPage_participant_edit(__selectedParticipant);
	}
	
	protected void changeParticipantDivision()
	{
		if(__selectedParticipant == null) { return; }
        getApp().event_getDivisions(getUICtrl().getSelectedEvent(), true, false, (List<BSEventDivision> _divisions) => {
            Dictionary<string, string> options = new Dictionary<string, string>();
            for(int i = 0; i < _divisions.Count; i++) {
                // The current division is left out of the destinations. When no other division
                // exists, the user is told so and nothing moves.
                if(_divisions[i].getId() != __id) {
                    options.Add(_divisions[i].getId(), _divisions[i].getDivisionName());
                }
            }
            if(options.Count > 0) { 
                getUICtrl().popupInputDropDown("participant_list_popup_change_division_title", "participant_list_popup_change_division_lbl_choose_destination", options, "", delegate(bool _ok, string _destinationId) {
                    if(_ok) { 
                        getApp().admin_moveEventParticipant(__selectedParticipant.getId(), _destinationId, __id, (BSOrganizationEventParticipant _newParticipant) => {
                            // A null result counts as failure. On success, the selection is
                            // cleared and the list is reloaded from the server.
                            if(_newParticipant != null) {
                                setSelectedParticipant(null);
                                reloadContent(true);
                            }
                            else { 
                                getUICtrl().popupInformation("participant_list_popup_change_division_title", "participant_list_popup_change_division_error");
                            }
                        });
                    }
                });
            }
            else { 
                getUICtrl().popupInformation("participant_list_popup_change_division_title", "participant_list_popup_change_division_no_division");
            }
        });
	}

    protected void confirmParticipantRegistration()
    { 
        if(__selectedParticipant == null) { return; }
        getUICtrl().popupQuestion("participant_edit_ask_delayed_confirm_title", "participant_edit_ask_delayed_confirm_content", delegate(bool _ok) {
            if(_ok) { 
                getApp().admin_confirmEventParticipant(__selectedParticipant.getId(), __selectedParticipant.getIdDivision(), delegate(int _error) {
                    if(_error == 0) { 
                        // The status is updated locally and the list refreshed, without a server
                        // reload.
                        __selectedParticipant.setRegistrationStatus(BSOrganizationEventParticipant.Registration.confirmed);
                        refreshList();
                    }
                    else {
                        string errorLabel = "participant_edit_popup_error_content_confirm_other";
                        // Codes -4 and -5 select the payment message, and every other failure gets
                        // the generic one.
                        if(_error == -4 || _error == -5) { 
                            errorLabel = "participant_edit_popup_error_content_confirm_payment";
                        }
                        getUICtrl().popupInformation("participant_edit_popup_error_title", errorLabel);
                    }
                });
            }
        });
    }

    protected void cancelParticipantRegistration()
    { 
        if(__selectedParticipant == null) { return; }
        getUICtrl().popupQuestion("participant_edit_ask_delayed_cancel_title", "participant_edit_ask_delayed_cancel_content", delegate(bool _ok) {
            if(_ok) { 
                // Cancelling goes through removeParticipant, which asks once more, with the refund
                // flag false.
                removeParticipant(false);
            }
        
        });
    }

    protected void removeParticipantFromReg()
    { 
        if(__selectedParticipant == null) { return; }
        getUICtrl().popupQuestion("participant_edit_ask_delete_title", "participant_edit_ask_delete_content_refund", delegate(bool _ok) {
            // The answer to the refund question becomes the refund flag. Either answer continues
            // to the delete confirmation, and only "yes" requests a full refund.
            removeParticipant(_ok);
        });
    }

    protected void removeParticipant(bool _refundAll = false)
    { 
        getUICtrl().popupQuestion("participant_edit_ask_delete_title", "participant_edit_ask_delete_content", delegate(bool _ok) {
            if(_ok) { 
                getApp().admin_deleteEventParticipant(__selectedParticipant.getId(), __selectedParticipant.getIdDivision(), delegate(int _error) {
                    if(_error == 0) { 
                        // The participant is dropped from __originalSeeding and the list before
                        // the selection is cleared, since both removals use __selectedParticipant.
                        // fixSeeds then closes the gap in the seeds.
                        __originalSeeding.Remove(__selectedParticipant);
                        __participants.Remove(__selectedParticipant);
                        setSelectedParticipant(null);
                        fixSeeds();
                        getView().setStatus(__participants.Count, __heatDraw.getSeedingNbRiders());
                        refreshList();
                    }
                    else {
                        getUICtrl().popupInformation("participant_edit_popup_error_title", "participant_edit_popup_error_content_delete");
                    }
                }, _refundAll);
            }
        });
    }
	
	
	/// <summary>
	/// Unsaved seeds are offered for saving first; the close goes ahead only when that save
	/// succeeds or is declined.
	/// </summary>
	public override void canClose(Action<bool> _callback)
	{
		// if data has been updated, prompt the question, otherwise simply do the callback
		if(__hasChanged) {
			// On "yes" the seeds are saved, and closing is allowed only if the save returned 0. On
			// "no" the close goes ahead without saving. Every branch delivers its answer through
			// ISEventProcessor.QueueEvent rather than calling the callback directly.
			getUICtrl().popupQuestion("participant_edit_ask_save_before_close_title", "participant_edit_ask_save_before_close_content", delegate(bool _ok) {
				if(_ok) {
					saveSeedingRaw((int _error) => { 
						setSelectedParticipant(null);
						ISEventProcessor.QueueEvent(_callback, _error == 0);
					});
				} else { 
					ISEventProcessor.QueueEvent(_callback, true);
				}
			});
		}
		else { 
			ISEventProcessor.QueueEvent(_callback, true);
		}
	}
	
    protected bool canExport()
    {
        // Export is allowed only on Windows, on macOS or in the Unity editor.
        return ISUnityUtils.IsWindows() || ISUnityUtils.IsMac() || ISUnityUtils.IsEditor(); 
    }

	public void onBtnMenu()
	{
		Dictionary<string, string> options = new Dictionary<string, string>();
		// Reseeding from a tour is always offered, while export appears only when canExport allows
		// it.
		options.Add(MENU_ACTION_SEED_FROM_TOUR, ISLocalization.Localize("participant_list_popup_menu_action_reseed_tour"));
		if(canExport()) { 
            options.Add(MENU_ACTION_EXPORT, ISLocalization.Localize("participant_list_popup_menu_action_export"));
        }
		getUICtrl().popupInputDropDown("participant_list_popup_menu_title", "participant_list_popup_menu_label", options, "", delegate(bool _ok, string _action) {
			if(_ok) { 
				if(_action == MENU_ACTION_SEED_FROM_TOUR) { 
					reseedFromTour();
				} 
                else if(_action == MENU_ACTION_EXPORT) { 
                    openExportMenu();
                }
			} 
		});
	}
	
	protected void reseedFromTour()
	{
        BSEventDivision division = getApp().getDivision(__id);
        if(division != null) { 
           // Tour divisions are listed by organization, the division's own division id, its sport
           // name and its team flag. An empty result shows a message instead of the picker.
           getApp().tour_getDivisionList(getUICtrl().getSelectedOrganization(), division.getDivisionId(), division.getSport().ToString(), division.isTeam(),delegate(Dictionary<string, string> _options) {
                if(_options.Count > 0) { 
                    getUICtrl().popupInputDropDown("participant_list_popup_reseed_title", "participant_list_popup_reseed_label", _options, "", delegate(bool _ok, string _tourDivisionId) {
                        if(_ok) { 
                            reseedFromTourDivision(_tourDivisionId);
                        }
                    });
                }
                else { 
                    getUICtrl().popupInformation("participant_list_popup_reseed_title", "participant_list_popup_reseed_list_empty");
                }
            });
        }
        else { 
            Debug.LogError("Error while getting the division???");
        }
	}
	
	protected void reseedFromTourDivision(string _id)
	{
		// The loading indicator is stopped only inside the ranking callback.
		getApp().startLoading();
		getApp().tour_getRanking(_id, false, (List<BSTourDivisionParticipant> _ranking) => { 
			for(int i = 0; i < __participants.Count; i++) { 
				// -1 marks participants not yet placed by the ranking.
				__participants[i].setSeed(-1);
			}
			int newSeed = 1;
			// Ranking order hands out seeds from 1, and every participant whose user id matches a
			// ranked user takes the next seed. Unranked participants then follow in their current
			// list order. With participants A-E where only C and A are ranked, in that order, the
			// result is C=1, A=2, B=3, D=4, E=5.
			for(int i = 0; i < _ranking.Count; i++) { 
				string idUser = _ranking[i].getIdUser();
				for(int j = 0; j < __participants.Count; j++) {
					if(__participants[j].getIdUser() == idUser) {
						__participants[j].setSeed(newSeed);
						newSeed++;
					}
				}
			}
			for(int i = 0; i < __participants.Count; i++) {
				if(__participants[i].getSeed() == -1) {
					__participants[i].setSeed(newSeed);
                    newSeed++;
					
				}
			}
			// refreshList then renumbers through fixSeeds, so waiting-list participants move to
			// seeds after the seeding rider count.
			refreshList();
            setHasChanged(true);
            getApp().stopLoading();
		});
	}
	
	protected void openExportMenu()
	{
		// Exports the participants of the current division, identified by __id, under the
		// "division_participant" kind.
		getApp().exportData("participant_list_popup_export_title", "division_participant", __id, "");
	}
}
