/*
 * Runs the head-judge scoring screen. On open it reads a pending rider change and the review mode
 * from the screen parameters. Unless it is reviewing, it starts the head-judge server. It then
 * rebuilds one operator widget for each heat remembered in __currentHeats, one request at a time,
 * and asks for the next heat to score or review when none loads. Judge network messages carry a
 * heat id, which is matched to that heat's operator scoring controller to apply scores,
 * interferences, priorities and feed events. Review mode and the remembered heat list are shared
 * state, and switching mode clears the list.
 */
using System;
using System.Collections.Generic;

public class BSHeadJudgeScoringController : BSOrganizerAppJudgingActionPageController
{
	/// <summary>
	/// Key read from the open parameters in initFromParams and written back to the screen history
	/// in updateHistoryParams.
	/// </summary>
	public const string PARAM_REVIEW_MODE = "review_mode";
	
	/// <summary>
	/// Entries have the form "divisionId;heatId". They are refreshed by getScoringOperators(true),
	/// replayed in order by loadOperatorWidgetForHeatMulti and emptied by clearLoadedHeats.
	/// </summary>
	protected List<string> __currentHeats = new List<string>();

	/// <summary>
	/// True while loadOperatorWidgetForHeatMulti walks __currentHeats. It blocks tryReloadHeat and
	/// stops getScoringOperators from overwriting the stored list with a partly rebuilt one.
	/// </summary>
	protected bool __loadingHeats = false;
	protected bool __reviewMode = false;
	
	/// <summary>
	/// Snapshots exported by getActiveOperating; they are replaced only when the active heat id
	/// changes.
	/// </summary>
	protected BSDelegationHeatInfo __previousHeatInfo = null;
	protected BSDelegationHeatInfo __currentHeatInfo = null;
	
	/// <summary>
	/// Pending rider change, set by updateParams and consumed then reset by processChangeRider once
	/// heats are loaded.
	/// </summary>
	protected BSUser __changeUser = null;
	protected Dictionary<string, object> __changeUserParams = null;
	
	public BSHeadJudgeScoringController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {}

	public override string getScreenCode() => "page_headjudge_scoring";
	protected BSHeadJudgeScoringView getView() => __view as BSHeadJudgeScoringView;
	
	//------------------------------------
	// Getter.
	//------------------------------------
	//Return the heat for each operator.
	public List<string> getOperatingHeatsIds(bool _addDivisionId=true)
	{
		// With _addDivisionId, division "d1" and heat "h7" give "d1;h7", the form
		// loadOperatorWidgetForHeatMulti splits; without it only "h7" is added.
		List<string> retVal = new List<string>();
		List<BSEventMgtHeat> operatingHeats = getOperatingHeats();
		for (int i = 0; i < operatingHeats.Count; ++i)
		{
			string headId = operatingHeats[i].getId();
			if (_addDivisionId)
				headId = operatingHeats[i].getDivisionId()+";"+headId;
			retVal.Add(headId);
		}
		return retVal;
	}
	public List<BSEventMgtHeat> getOperatingHeats()
	{
		// Follows the widget order from getScoringOperators and skips operators with no heat, so
		// the count can be lower than getNbScoringOperators.
		List<BSEventMgtHeat> retVal = new List<BSEventMgtHeat>();
		List<BSAdminAppScoringCtrl> scorings = getScoringOperators();
		for (int i = 0; i < scorings.Count; ++i)
		{
			BSEventMgtHeat heat = scorings[i].getHeat();
			if (heat != null)
				retVal.Add(heat);
		}
		return retVal;
	}
	
	//Return the all the operators ctrl.
	public List<BSAdminAppScoringCtrl> getScoringOperators(bool _saveStatus = false)
	{
		List<BSAdminAppScoringCtrl> retVal = new List<BSAdminAppScoringCtrl>();
		// Only widgets flagged as operators that also have a scoring controller are returned.
		List<BSAdminAppScoringWidget> widgets = getView().getScoringWidgets();
		for (int i = 0; i < widgets.Count; ++i)
			if (widgets[i].isOperator())
			{
				BSAdminAppScoringCtrl scoring = widgets[i].getScoring();
				if (scoring != null)
					retVal.Add(scoring);
			}
		
		// The snapshot is taken only on request and never mid-load, so a partial rebuild cannot
		// shrink the stored heat list.
		if (_saveStatus && !__loadingHeats)
			__currentHeats = getOperatingHeatsIds();
		
		return retVal;
	}
	public int getNbScoringOperators()
	{
		return getScoringOperators().Count;
	}
	
	public BSEventMgtHeat getActiveHeat(int _atIndex = 0)
	{
		List<BSEventMgtHeat> heats = getOperatingHeats();
		// An out-of-range index, including any index when no heat is loaded, returns null before
		// sorting.
		if (_atIndex < 0 || _atIndex >= heats.Count)
			return null;
		
		// Index 0 is the first heat in the order CompareActive defines on the heat type.
		heats.Sort((BSEventMgtHeat a, BSEventMgtHeat b) =>
		{
			return a.CompareActive(b);
		});
		
		return heats[_atIndex];
	}
	
	public JSONObject getActiveOperating()
	{
		BSEventMgtHeat heat = getActiveHeat();
		// A missing heat and missing info both map to "", so when both are absent nothing changes.
		string currentHeatId = heat == null ? "" : heat.getId();
		string refHeatId = __currentHeatInfo == null ? "" : __currentHeatInfo.getHeatId();
		// If the active heat moves from "h1" to "h2", h1's info becomes previous and new info is
		// built from h2. If the active heat disappears, current becomes null but previous keeps
		// the last one.
		if (currentHeatId != refHeatId)
		{
			if (__currentHeatInfo != null)
				__previousHeatInfo = __currentHeatInfo;
			if (heat != null)
			{
				__currentHeatInfo = new BSDelegationHeatInfo();
				__currentHeatInfo.initFromHeat(heat);
			}
			else
				__currentHeatInfo = null;
		}

		// Each field is added only when set, so with no history the result is an empty object.
		JSONObject data = new JSONObject();
		if (__previousHeatInfo != null)
			data.AddField("previous", __previousHeatInfo.exportToJSON());
		if (__currentHeatInfo != null)
			data.AddField("current", __currentHeatInfo.exportToJSON());
		return data;
	}
	
	//------------------------------------
	// Init.
	//------------------------------------
	protected void initFromParams(Dictionary<string, object> _params)
	{
		BSUser user = null;
		Dictionary<string, object> userParams = null;
		// A rider change needs exactly one selected user. With none or several, user and params
		// stay null and hasRiderToChange is false.
		List<BSUser> selected = (_params.ContainsKey("user_selected") ? _params["user_selected"] : null) as List<BSUser>;
		if (selected != null && selected.Count == 1)
		{
			user = selected[0];
			userParams = (_params.ContainsKey("user_selected_params") ? _params["user_selected_params"] : null) as Dictionary<string, object>;
		}

		// A missing key means scoring mode. The value must be a boxed bool or the cast throws.
		bool reviewMode = _params.ContainsKey(PARAM_REVIEW_MODE) ? (bool)_params[PARAM_REVIEW_MODE] : false;
		
		updateParams(user, userParams, reviewMode);
	}
	
	protected void updateHistoryParams()
	{
		// Stores the mode in the screen's history parameters, so returning to this screen reopens
		// it in the same mode.
		getUICtrl().updateCurrentScreenParamsValue(PARAM_REVIEW_MODE, __reviewMode);
	}

	protected void updateParams(BSUser _changeUser, Dictionary<string, object> _changeUserParams, bool _reviewMode)
	{
		__changeUser = _changeUser;
		__changeUserParams = _changeUserParams;
		
		// While a rider change is pending, the mode and loaded heats are left alone, so the same
		// heats are rebuilt before the change is applied.
		if (!hasRiderToChange())
		{
			//Reset stored values if updating mode.
			if (_reviewMode != __reviewMode)
				clearLoadedHeats();
			
			__reviewMode = _reviewMode;
		}

		updateHistoryParams();
	}
	
	//------------------------------------
	
	public void clearLoadedHeats()
	{
		__currentHeats.Clear();
		__previousHeatInfo = null;
		__currentHeatInfo = null;
	}
	
	//------------------------------------
	// Open.
	//------------------------------------
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initHeaders("");
		getUICtrl().initTopBarActionBtn(BSTopBarController.BtnAction.SettingsRight, "popup_headjudge_config", "right");
		
		// loadHeats at the end adds widgets through getView(), so the view opens first.
		getView().open();
		
		initFromParams(_params);
		
		// Runs after initFromParams, so it uses the mode passed now.
		startServer();

		__app.onScreenOpened(getScreenCode());
		
		loadHeats();
	}
	
	//------------------------------------
	
	//Loading.
	protected void startServer()
	{
		// Review mode runs without the server: no start, no auto-connect and no judge callbacks,
		// so judge messages are not handled.
		if (__reviewMode)
			return;
		
		getMgr().startHeadJudge();
		getHeadJudge().setAutoConnect(true);

		initNetwork();
	}
	
	protected void loadHeats()
	{
		// If the replayed heats give no operator, the next heat is requested, and its callback
		// runs afterLoadingHeats on success. Otherwise the pending rider change is processed now.
		loadOperatorWidgetForHeatMulti(()=>
		{
			if (getNbScoringOperators() == 0)
			{
				loadNextHeat();
				return;
			}
			
			afterLoadingHeats();
		});
	}

	//------------------------------------
	
	//Change rider handling.
	protected void afterLoadingHeats()
	{
		processChangeRider();
	}
	
	protected bool hasRiderToChange()
	{
		return __changeUserParams != null && __changeUser != null;
	}
	
	protected void processChangeRider()
	{
		if (hasRiderToChange())
		{
			// The history is popped twice before the change. The rider goes to the operator whose
			// heat id matches "active_heat", and nothing changes when no operator has that heat.
			getUICtrl().popHistory();
			getUICtrl().popHistory();
			
			string activeHeat = __changeUserParams.ContainsKey("active_heat") ? __changeUserParams["active_heat"] as string : "";
			
			BSAdminAppScoringCtrlOperator ctrl = getScoring(activeHeat) as BSAdminAppScoringCtrlOperator;
			if (ctrl != null)
				ctrl.changeUser(__changeUser, __changeUserParams);
		}
		
		// Cleared whether or not the change applied, so it runs at most once per open.
		__changeUser = null;
		__changeUserParams = null;
	}
	
	//------------------------------------
	// Mgt.
	//------------------------------------
	protected void loadNextHeat()
	{
		// The loading indicator stops in loadNextHeat_callback. Scoring mode asks for the next
		// heat to score, and review mode asks for the next heat to review.
		startLoading();
		if (!__reviewMode)
			getApp().heat_getNextToScore(getUICtrl().getSelectedEvent(), false, false, loadNextHeat_callback);
		else
			getApp().heat_getNextToReview(getUICtrl().getSelectedEvent(), false, false, loadNextHeat_callback);
	}
	protected void loadNextHeat_callback(BSEventMgtHeat _heat)
	{
		stopLoading();
		// A null heat or a refused widget adds nothing and skips afterLoadingHeats, so a pending
		// rider change stays set.
		if (loadOperatorWidgetForHeat(_heat) != null)
			afterLoadingHeats();
	}
	
	//------------------------------------
	
	//Network.
	//------------------------------------
	protected void initNetwork()
	{
		// Identification and judge-change events rebuild the judge list, while connect and
		// disconnect events only refresh statuses. The remaining events are routed by heat id to
		// operator controllers.
		addHeadJudgeCallback("client_identified",
			onJudgeStatusConnected
		);
		addHeadJudgeCallback("client_disconnected",
			onJudgeStatusChanged
		);
		addHeadJudgeCallback("judge_disconnected",
			onJudgeStatusChanged
		);
		addHeadJudgeCallback("judge_connected",
			onJudgeStatusChanged
		);
		addHeadJudgeCallback("judge_changed",
			onJudgeStatusConnected
		);
		addHeadJudgeCallback("judge_score_set",
			onJudgeScoreSet
		);
		addHeadJudgeCallback("judge_trick_overall_set",
			onJudgeTrickOverallSet
		);
		addHeadJudgeCallback("judge_trick_scores_set",
			onJudgeTrickScoresSet
		);
		addHeadJudgeCallback("judge_priority_set",
			onJudgePrioritySet
		);
		addHeadJudgeCallback("judge_interference_add",
			onJudgeInterferenceAdd
		);
		addHeadJudgeCallback("judge_interference_set",
			onJudgeInterferenceSet
		);
		addHeadJudgeCallback("judge_recording_start",
			onJudgeRecordingStart
		);
		addHeadJudgeCallback("judge_recording_stop",
			onJudgeRecordingStop
		);
		addHeadJudgeCallback("judge_feedevent_add",
			onJudgeFeedEventAdd
		);

		addJudgesToView();
	}
	
	//------------------------------------
	
	public override void tryReloadHeat(Dictionary<string, object> _params = null)
	{
		// Ignored while a load chain is running, so a second chain is not started over it.
		if (__loadingHeats)
			return;
		
		loadHeats();
	}
	//------------------------------------
	
	protected void loadOperatorWidgetForHeatMulti(Action _callback, int _index = 0)
	{
		// Each heat request starts only from the previous one's callback, so widgets appear in
		// stored order. For ["d1;h1","d2;h4"], h1 of d1 loads, then h4 of d2, then _callback runs
		// whether or not each heat loaded. An empty list calls back at once.
		__loadingHeats = true;
		if (_index >= __currentHeats.Count)
		{
			__loadingHeats = false;
			_callback();
			return;
		}
		
		var heatPath = __currentHeats[_index].Split(new char[] { ';' });
		loadOperatorWidgetForHeat(heatPath[0], heatPath[1], (_heatOk) =>
		{
			loadOperatorWidgetForHeatMulti(_callback, _index+1);
		});
	}
	
	protected void loadOperatorWidgetForHeat(string _idDivision, string _idHeat, Action<bool> _callback)
	{
		startLoading();
		// The result is reported as true only when the heat exists and the view returned a widget
		// for it.
		getApp().heat_getFromId(getUICtrl().getSelectedEvent(), _idDivision, _idHeat, false, (BSEventMgtHeat _heat) =>
		{
			stopLoading();
			if (loadOperatorWidgetForHeat(_heat) != null)
				_callback(true);
			else
				_callback(false);
		});
	}
	
	protected BSAdminAppScoringWidget_operator loadOperatorWidgetForHeat(BSEventMgtHeat _heat)
	{
		if (_heat != null)
		{
			// Review mode is set on the scoring before setHeat, so the widget receives its heat
			// already in the current mode.
			BSAdminAppScoringWidget_operator widget = getView().addOperatorWidgetForHeat(_heat);
			if (widget != null)
			{
				widget.getScoring().setReviewMode(__reviewMode);
				widget.setHeat(getUICtrl().getSelectedEvent(), _heat);
				return widget;
			}
		}
		
		return null;
	}

	//------------------------------------
	// Events.
	//------------------------------------
	public void uiConfigHasBeenUpdated()
	{
		//This function is called when network config is updated, force a reset on all connected tools.
		getApp().network_sendMessageHeatSet(null);
	}
	
	//Buttons.
	//------------------------------------
	public void onBtnAddHeat()
	{
		// Review mode offers finished or pending heats, and scoring mode offers active heats. The
		// load result is ignored, and the new heat reaches __currentHeats only through a later
		// getScoringOperators(true).
		if (__reviewMode)
		{
			getUICtrl().popupInputEventHeatsFinishedPending((bool _ok, string _idDivision, string _idHeat) =>
			{
				if (_ok)
					loadOperatorWidgetForHeat(_idDivision, _idHeat, (bool _okOperator)=>{});
			});
		}
		else
		{
			getUICtrl().popupInputEventActiveHeats("headjudge_scoring_add_scoring_heat_title", "headjudge_scoring_add_scoring_heat_content", (bool _ok, string _idDivision, string _idHeat) =>
			{
				if (_ok)
					loadOperatorWidgetForHeat(_idDivision, _idHeat, (bool _okOperator)=>{});
			}, true);
		}
	}

	public void onBtnReload()
	{
		// While ISAWSKinesisQueueMgr still reports queued items, reload is refused with an
		// information popup. Otherwise the user must confirm first.
		if (ISAWSKinesisQueueMgr.GetQueueSize() > 0)
		{
			getUICtrl().popupInformation("headjudge_scoring_reload_need_to_save_title", "headjudge_scoring_reload_need_to_save_content");
			return;
		}
		
		getUICtrl().popupQuestion("headjudge_scoring_ask_reload_title", "headjudge_scoring_ask_reload_content", (bool _ok) =>
		{
			if (_ok)
				reloadData();
		});
	}
	
	protected void reloadData()
	{
		startLoading();
		// Event info is fetched again before the widgets are cleared, so they stay until new data
		// arrives. loadHeats then rebuilds them from __currentHeats.
		getApp().event_getInfo(getUICtrl().getSelectedEvent(), true, true, (BSEvent _event) =>
		{
			getView().clearScoringWidgets();
			loadHeats();
		});
	}

	public void onBtnDevices()
	{
		getUICtrl().showPage_headJudgeServer();
	}

	//Judges.
	//------------------------------------
	
	//Live events system.
	
	//Client casts.
	protected void addJudgesToView()
	{
		List<BSJudgingNetworkConnection> data = new List<BSJudgingNetworkConnection>();
		// With no head judge, an empty list is passed, which clears the judges shown.
		if (getHeadJudge() != null)
			data = getHeadJudge().getJudges();
		getView().addJudges(data);
	}
	
	public void onJudgeStatusChanged(Dictionary<string, object> _params)
	{
		if (_params.ContainsKey("client"))
		{
			BSJudgingNetworkConnection client = _params["client"] as BSJudgingNetworkConnection;
			// The heat set is resent only to an active client, while the status refresh always
			// runs.
			if (client != null && client.isActive())
			{
				//Force reset, judge may have missed a packet.
				getApp().network_sendMessageHeatSet(client);
			}
		}
		
		getView().updateJudgesStatus();
	}
	public void onJudgeStatusConnected(Dictionary<string, object> _params)
	{
		addJudgesToView();
		// The judge list is rebuilt first, so the status refresh covers a newly identified judge.
		onJudgeStatusChanged(_params);
	}
	
	//Judge cast.
	public void onJudgeScoreSet(Dictionary<string, object> _params)
	{
		// Every key must be present with its exact boxed type: the score is a float here but an
		// int for trick overall. Messages for a heat with no loaded operator are dropped.
		string heatId = _params["heat_id"] as string;
		int riderIndex = (int)_params["rider_index"];
		int waveIndex = (int)_params["wave_index"];
		int judgeIndex = (int)_params["judge_index"];
		float score = (float)_params["score"];
		
		BSAdminAppScoringCtrlOperator ctrl = getScoring(heatId) as BSAdminAppScoringCtrlOperator;
		if (ctrl != null)
			ctrl.setJudgeScore(riderIndex, waveIndex, judgeIndex, score);
	}
	
	public void onJudgeTrickOverallSet(Dictionary<string, object> _params)
	{
		string heatId = _params["heat_id"] as string;
		int riderIndex = (int)_params["rider_index"];
		int waveIndex = (int)_params["wave_index"];
		int judgeIndex = (int)_params["judge_index"];
		int score = (int)_params["score"];

		BSAdminAppScoringCtrlOperator ctrl = getScoring(heatId) as BSAdminAppScoringCtrlOperator;
		if (ctrl != null)
			ctrl.setJudgeTrickOverallScore(riderIndex, waveIndex, judgeIndex, score);
	}
	
	public void onJudgeTrickScoresSet(Dictionary<string, object> _params)
	{
		string heatId = _params["heat_id"] as string;
		int riderIndex = (int)_params["rider_index"];
		int waveIndex = (int)_params["wave_index"];
		int judgeIndex = (int)_params["judge_index"];
		string scores = _params["scores"] as string;
		
		BSAdminAppScoringCtrlOperator ctrl = getScoring(heatId) as BSAdminAppScoringCtrlOperator;
		if (ctrl != null)
			ctrl.setJudgeTrickScores(riderIndex, waveIndex, judgeIndex, scores);
	}
	
	public void onJudgePrioritySet(Dictionary<string, object> _params)
	{
		string heatId = _params["heat_id"] as string;
		string priorities = _params["priorities"] as string;
		
		BSAdminAppScoringCtrlOperator ctrl = getScoring(heatId) as BSAdminAppScoringCtrlOperator;
		if (ctrl != null)
			ctrl.setPriorities(priorities);
	}
	
	public void onJudgeRecordingStart(Dictionary<string, object> _params)
	{
		// Recording messages are not applied to any scoring controller. They are passed back
		// through the head judge, with start needing only the camera.
		int camera = (int)_params["camera"];
		if (getHeadJudge() != null)
			getHeadJudge().sendMessage_recordingStart(camera);
	}
	public void onJudgeRecordingStop(Dictionary<string, object> _params)
	{
		string heatId = _params["heat_id"] as string;
		int camera = (int)_params["camera"];
		int riderIndex = (int)_params["rider_index"];
		if (getHeadJudge() != null)
			getHeadJudge().sendMessage_recordingStop(camera, heatId, riderIndex);
	}
	
	//Event.
	public void onJudgeFeedEventAdd(Dictionary<string, object> _params)
	{
		if (_params.ContainsKey("event"))
		{
			BSEventMgtFeedEvent eventInfo = _params["event"] as BSEventMgtFeedEvent;
			if (eventInfo != null)
			{
				string heatId = eventInfo.getIdHeat();
				BSAdminAppScoringCtrlOperator ctrl = getScoring(heatId) as BSAdminAppScoringCtrlOperator;
				if (ctrl != null)
				{
					// The creation date is refreshed and the offset is taken from the heat's
					// remaining time. Run start, trick and stop events also get the current UTC
					// time as parameter 1 before processing.
					eventInfo.refreshDateCreation();
					eventInfo.setDTFromHeat(ctrl.getHeat().getTimeRemaining());
					
					if (eventInfo.getType() == BSEventMgtFeedEvent.TYPE_RUN_START || eventInfo.getType() == BSEventMgtFeedEvent.TYPE_RUN_TRICK ||
						eventInfo.getType() == BSEventMgtFeedEvent.TYPE_RUN_STOP)
						eventInfo.setParam(ISString.UtcNowToString(), 1);

					ctrl.processEventAndRefresh(eventInfo);
				}
			}
		}
	}
	
	//Interference.
	public void onJudgeInterferenceAdd(Dictionary<string, object> _params)
	{
		string heatId = _params["heat_id"] as string;
		int riderIndex = (int)_params["rider_index"];
		int waveIndex = (int)_params["wave_index"];
		int judgeIndex = (int)_params["judge_index"];
		int slot = (int)_params["slot"];
		bool isPriority = (bool)_params["is_priority"];
		int otherRider = (int)_params["other_rider"];
		int otherWave = (int)_params["other_wave"];
		int otherSlot = (int)_params["other_slot"];
		
		BSAdminAppScoringCtrlOperator ctrl = getScoring(heatId) as BSAdminAppScoringCtrlOperator;
		if (ctrl != null)
		{
			// The interference is added first, then marked set by the reporting judge, and
			// penalties are recomputed last.
			ctrl.addInterference(riderIndex, waveIndex, slot, isPriority, otherRider, otherWave, otherSlot, false);
			ctrl.setInterference(judgeIndex, riderIndex, waveIndex, slot, true);
			ctrl.tryToRefreshPenalties();
		}
	}
	
	public void onJudgeInterferenceSet(Dictionary<string, object> _params)
	{
		string heatId = _params["heat_id"] as string;
		int riderIndex = (int)_params["rider_index"];
		int waveIndex = (int)_params["wave_index"];
		int judgeIndex = (int)_params["judge_index"];
		int slot = (int)_params["slot"];
		bool confirm = (bool)_params["confirm"];
		
		BSAdminAppScoringCtrlOperator ctrl = getScoring(heatId) as BSAdminAppScoringCtrlOperator;
		if (ctrl != null)
		{
			// confirm is passed through as sent, either true or false, and penalties are
			// recomputed after.
			ctrl.setInterference(judgeIndex, riderIndex, waveIndex, slot, confirm);
			ctrl.tryToRefreshPenalties();
		}
	}
	
	public void reopenInterference(string _heatId, int _riderIndex, int _runIndex, int _slot)
	{
		// Called by heat id; nothing happens when no operator holds that heat, as in the deduction
		// methods below.
		BSAdminAppScoringCtrlOperator ctrl = getScoring(_heatId) as BSAdminAppScoringCtrlOperator;
		if (ctrl != null)
			ctrl.reopenInterference(_riderIndex, _runIndex, _slot);
	}
	
	public void deleteInterference(string _heatId, int _riderIndex, int _runIndex, int _slot)
	{
		BSAdminAppScoringCtrlOperator ctrl = getScoring(_heatId) as BSAdminAppScoringCtrlOperator;
		if (ctrl != null)
			ctrl.deleteInterference(_riderIndex, _runIndex, _slot);
	}
	
	//Deductions.
	public void addDeduction(string _heatId, int _riderIndex, string _name, int _value)
	{
		// _value is passed unchanged to the operator, which owns the deduction list; delDeduction
		// removes by index in that list.
		BSAdminAppScoringCtrlOperator ctrl = getScoring(_heatId) as BSAdminAppScoringCtrlOperator;
		if (ctrl != null)
			ctrl.addDeduction(_riderIndex, _name, _value);
	}
	
	public void delDeduction(string _heatId, int _riderIndex, int _index)
	{
		BSAdminAppScoringCtrlOperator ctrl = getScoring(_heatId) as BSAdminAppScoringCtrlOperator;
		if (ctrl != null)
			ctrl.delDeduction(_riderIndex, _index);
	}
	
	//------------------------------------
	
	public void activateReadInput(bool _activate, bool _resetInput = false)
	{
		UnityEngine.Debug.LogError("TODO: deactivate input on all the scoring widgets");
	}

	public void closeScoringWidget(string _heatId)
	{
		// Nothing happens before the view is initialised. After removal, the heat set is sent with
		// null, the same call documented above as resetting all connected tools.
		if (!isViewInit())
			return;
		
		getView().removeScoreWidget(_heatId);
		getApp().network_sendMessageHeatSet(null);
	}
	
	public void rebuildScoringWidget(string _currentHeatId, BSEventMgtHeat _newHeat)
	{
		if (!isViewInit())
			return;

		// The old widget is removed by its heat id before the new heat's widget is added. If
		// _newHeat is null, no replacement appears.
		getView().removeScoreWidget(_currentHeatId);
		loadOperatorWidgetForHeat(_newHeat);
		
		getApp().network_sendMessageHeatSet(null);
	}
}
