/*
 * Feeds live competition events into one division's model and reads state back from it.
 * processEvent decodes each BSEventMgtFeedEvent by its type code and its numbered parameter slots,
 * then calls a protected handler. It stores the event in the model's feed after the handler
 * returns. A handler looks up the heat by round id and heat index and picks the scoring part that
 * fits the sport: judging, timing, workout or bvaldador. Heat status changes go through
 * changeHeatStatus, which applies per-sport rule overrides, sets the status and asks the model
 * whether the round is finished. The public accessors below mostly forward to the same model,
 * which init resets and fills.
 */
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.Events;



/// <summary>
/// Holds no state of its own apart from the model instance. Every lookup, status change and feed
/// entry made here is read from or written to that model.
/// </summary>
public class BSEventMgrDivision
{
	//================== CONSTANTS
	// Names under which the division reads the feed: the event types are the TYPE_ codes of
	// BSEventMgtFeedEvent, the params are the index (1 to 3) of the value in the event, and the
	// heat statuses are the STATUS_ codes of BSEventMgtHeat.

	public static class eFeedEvent
	{
		/// <summary>
		/// The names on the left do not always read like the code they hold: heat_start carries
		/// TYPE_HEAT_RESUME, heatforce_running carries TYPE_HEAT_REOPEN, and round_success carries
		/// TYPE_HEAT_SKIPPED. The switch in processEvent matches on the value, so read the
		/// right-hand constant when working out which feed event a case handles.
		/// </summary>
		public const int round_addHeat = BSEventMgtFeedEvent.TYPE_HEAT_START;
		public const int heat_start = BSEventMgtFeedEvent.TYPE_HEAT_RESUME;
		public const int heat_pause = BSEventMgtFeedEvent.TYPE_HEAT_PAUSE;
		public const int heat_finished = BSEventMgtFeedEvent.TYPE_HEAT_OVER;
		public const int heat_results = BSEventMgtFeedEvent.TYPE_HEAT_FINISHED;
		public const int heat_done = BSEventMgtFeedEvent.TYPE_HEAT_FINISHED_PENDING;
		public const int heatforce_running = BSEventMgtFeedEvent.TYPE_HEAT_REOPEN;
		public const int round_finished = BSEventMgtFeedEvent.TYPE_HEAT_FORCE_FINISHED;
		public const int round_success = BSEventMgtFeedEvent.TYPE_HEAT_SKIPPED;
		public const int heat_reset = BSEventMgtFeedEvent.TYPE_HEAT_RESET;
		public const int heat_addTimes = BSEventMgtFeedEvent.TYPE_HEAT_ADD_TIME;
		public const int heat_forceduration = BSEventMgtFeedEvent.TYPE_HEAT_SET_TIME;
		public const int round_ranking = BSEventMgtFeedEvent.TYPE_HEAT_SET_RESULTS;
		public const int heat_setPrioChanged = BSEventMgtFeedEvent.TYPE_PRIORITY_CHANGED;
		public const int interference_add = BSEventMgtFeedEvent.TYPE_INTERFERENCE_ADD;
		public const int interference_set = BSEventMgtFeedEvent.TYPE_INTERFERENCE_SET;
		public const int interference_delete = BSEventMgtFeedEvent.TYPE_INTERFERENCE_DEL;
		public const int interference_final = BSEventMgtFeedEvent.TYPE_INTERFERENCE_FINAL;
		public const int interference_reopen = BSEventMgtFeedEvent.TYPE_INTERFERENCE_REOPEN;
		public const int judging_addDeduction = BSEventMgtFeedEvent.TYPE_DEDUCTION_ADD;
		public const int judging_delDeduction = BSEventMgtFeedEvent.TYPE_DEDUCTION_DEL;
		public const int judging_score = BSEventMgtFeedEvent.TYPE_SCORE_JUDGE;
		public const int runOver_finalScore = BSEventMgtFeedEvent.TYPE_SCORE_FINAL;
		public const int runOver_cancel = BSEventMgtFeedEvent.TYPE_SCORE_REMOVE;
		public const int judging_interference = BSEventMgtFeedEvent.TYPE_SCORE_INTERFERENCE;
		public const int runOver_reopen = BSEventMgtFeedEvent.TYPE_SCORE_REOPEN;
		public const int judging_trickOverall = BSEventMgtFeedEvent.TYPE_SCORE_JUDGE_TRICK_OVERALL;
		public const int judging_trickScores = BSEventMgtFeedEvent.TYPE_SCORE_JUDGE_TRICK_SCORES;
		public const int runOver_setTime = BSEventMgtFeedEvent.TYPE_SCORE_RUN_TIME;
		public const int runOver_setPenalties = BSEventMgtFeedEvent.TYPE_SCORE_RUN_PENALTIES;
		public const int judging_start = BSEventMgtFeedEvent.TYPE_RUN_START;
		public const int judging_trick = BSEventMgtFeedEvent.TYPE_RUN_TRICK;
		public const int judging_editTrick = BSEventMgtFeedEvent.TYPE_RUN_EDIT_TRICK;
		public const int judging_removeTrick = BSEventMgtFeedEvent.TYPE_RUN_REMOVE_TRICK;
		public const int judging_addWhammy = BSEventMgtFeedEvent.TYPE_RUN_WHAMMY_ADD;
		public const int judging_delWhammy = BSEventMgtFeedEvent.TYPE_RUN_WHAMMY_DEL;
		public const int judging_stop = BSEventMgtFeedEvent.TYPE_RUN_STOP;
		public const int override_rider = BSEventMgtFeedEvent.TYPE_OVERRIDE_RIDER;
		public const int override_colors = BSEventMgtFeedEvent.TYPE_OVERRIDE_COLORS;
		public const int override_lineup = BSEventMgtFeedEvent.TYPE_OVERRIDE_LINEUP;
		public const int override_riderNoShow = BSEventMgtFeedEvent.TYPE_RIDER_NO_SHOW;
		public const int timing_flag = BSEventMgtFeedEvent.TYPE_RACE_FLAG;
		public const int timing_addLap = BSEventMgtFeedEvent.TYPE_RACE_LAP;
		public const int timing_addLapSplit = BSEventMgtFeedEvent.TYPE_RACE_LAP_SPLIT;
		public const int timing_forceTotal = BSEventMgtFeedEvent.TYPE_RACE_FORCE_TOTAL;
		public const int timing_forceBest = BSEventMgtFeedEvent.TYPE_RACE_FORCE_BEST;
		public const int timing_forceStatus = BSEventMgtFeedEvent.TYPE_RACE_FORCE_STATUS;
		public const int judging_crowdStart = BSEventMgtFeedEvent.TYPE_CROWD_START;
		public const int judging_crowdStop = BSEventMgtFeedEvent.TYPE_CROWD_STOP;
		public const int judging_crowdClose = BSEventMgtFeedEvent.TYPE_CROWD_CLOSING;
		public const int worlkout_next = BSEventMgtFeedEvent.TYPE_WORKOUT_NEXT;
		public const int worlkout_previous = BSEventMgtFeedEvent.TYPE_WORKOUT_PREVIOUS;
		public const int worlkout_addTimePenalty = BSEventMgtFeedEvent.TYPE_WORKOUT_PENALTY_TIME_ADD;
		public const int worlkout_delTimePenalty = BSEventMgtFeedEvent.TYPE_WORKOUT_PENALTY_TIME_DEL;
		public const int worlkout_eliminate = BSEventMgtFeedEvent.TYPE_WORKOUT_ELIMINATE;
		public const int worlkout_restore = BSEventMgtFeedEvent.TYPE_WORKOUT_RESTORE;
		public const int worlkout_finish = BSEventMgtFeedEvent.TYPE_WORKOUT_FINISH;
		public const int bvaldador_addPts = BSEventMgtFeedEvent.TYPE_BVALDADOR_ADD_PTS;
		public const int bvaldador_addPlay = BSEventMgtFeedEvent.TYPE_BVALDADOR_ADD_PLAY;
		public const int bvaldador_editPlay = BSEventMgtFeedEvent.TYPE_BVALDADOR_EDIT_PLAY;
		public const int bvaldador_removePlay = BSEventMgtFeedEvent.TYPE_BVALDADOR_DEL_PLAY;
		public const int bvaldador_setPossession = BSEventMgtFeedEvent.TYPE_BVALDADOR_SET_POSSESSION;
		public const int bvaldador_resetPossession = BSEventMgtFeedEvent.TYPE_BVALDADOR_RESET_POSSESSION;
	}

	public static class eFeedEventParam
	{
		/// <summary>
		/// These are slot numbers, not values, and several names share a slot. int1 and bool0 are
		/// both 2, and str0 and score are both 3. The same slot is read as an int, a bool, a float,
		/// a date or a string depending on the event type.
		/// </summary>
		public const int int0 = 1, int1 = 2, bool0 = 2, str0 = 3, score = 3;
		/// <summary>
		/// heat_duration, heat_addMin, heat_ranks and heat_idEventRider all point at slot 1.
		/// heat_dateStart and heat_ranksScores point at slot 2. Which meaning applies depends only
		/// on the case that reads it.
		/// </summary>
		public const int heat_duration = 1, heat_dateStart = 2, heat_addMin = 1, heat_ranks = 1, heat_ranksScores = 2, heat_idEventRider = 1;
		/// <summary>
		/// judging_score and judging_score_j1 are both slot 2. judging_nbJudges is slot 3, which
		/// round_addHeat reads to override the judge count when a heat starts.
		/// </summary>
		public const int judging_idJudge = 1, judging_score = 2, judging_score_j1 = 2, judging_nbJudges = 3, judging_trickOverall = 2, judging_trickScores = 2;
		public const int judging_interference = 1, judging_resetFlag = 1, judging_time = 1, judging_pioriCur = 2, judging_pioriLast = 3;
		/// <summary>
		/// judging_index (slot 3) is passed as the points value of a trick by the trick and
		/// edit-trick cases, not as a run index.
		/// </summary>
		public const int judging_trickIndex = 1, judging_trick = 2, judging_index = 3, judging_crowd_dt = 2, judging_crowd_score = 1, judging_crowd_size = 2;
		public const int runOver_time = 1, runOver_penalties = 1, round_lineup = 1;
		public const int race_flag = 1, race_time = 1, race_laps = 2, race_lap = 2, race_status = 1;
		/// <summary>
		/// For workouts, slot 1 holds the rep count, slot 2 the time and slot 3 the tiebreaker
		/// time.
		/// </summary>
		public const int wods_reps = 1, wods_time = 2, wods_tiebreaker = 3;
		/// <summary>
		/// bs_pts and bs_playId share slot 1; addPlay and editPlay read the play's score string
		/// from slot 3 through the shared score name.
		/// </summary>
		public const int bs_pts = 1, bs_playId = 1, bs_playParams = 2;
	}

	public static class eHeatStatus
	{
		/// <summary>
		/// The status handed to changeHeatStatus: FINISHED is the heat's timer-over status, DONE is
		/// finished-pending and RESULT is the fully finished status.
		/// </summary>
		public const int RUNNING = BSEventMgtHeat.STATUS_RUNNING;
		public const int PAUSED = BSEventMgtHeat.STATUS_PAUSED;
		public const int FINISHED = BSEventMgtHeat.STATUS_TIMER_OVER;
		public const int DONE = BSEventMgtHeat.STATUS_FINISHED_PENDING;
		public const int RESULT = BSEventMgtHeat.STATUS_FINISHED;
	}

	public static class eStatus
	{
		/// <summary>
		/// Default status used by updateStatus when the caller passes none.
		/// </summary>
		public const int WAIT = BSDelegationStatus.STATUS_WAITINGPERIOD;
	}

	public static class eFeedEventFilters
	{
		/// <summary>
		/// Default filter for getFeedEvents. Passing it asks the model for events without a type
		/// filter.
		/// </summary>
		public const int eventMgr_ALL = BSEventMgr.FEED_FILTER_NONE;
	}


	//================== PROTECTED
	protected BSEventMgrModel __model = new BSEventMgrModel();
	


	//================== CONSTRUCTOR/DESTRUCTOR
	public BSEventMgrDivision()
	{
	}

	/// <summary>
	/// Clears the model through its own reset. init calls this before loading new data into the
	/// same model instance.
	/// </summary>
	protected void reset()
    {
		__model.reset();
    }


	//================== ACCESSOR




	public BSEventMgrModel getModel()
    {
		// Hands out the model field itself, so callers work on the same object this division
		// updates.
		return __model;
    }

	public BSEventDivision getDivision()
    {
		return __model.getDivision();
    }

	public string getDivisionName()
    {
		return __model.getDivisionName();
    }



	public bool isRunning()
    {
		return __model.isRunning();
    }
	public bool isFinished()
    {
		return __model.isFinished();
    }

	/// <summary>
	/// With no arguments this sends the WAIT status, an empty status text and sub-status 0 to the
	/// model.
	/// </summary>
	public void updateStatus(int _status = eStatus.WAIT, string _statusContent = "", int _subStatus = 0)
	{
		__model.updateStatus(_status,_statusContent, _subStatus);

	}





	public List<BSDataLog> getDataLog()
    {
		return __model.getDataLog();
    }
	/// <summary>
	/// Forwards a playback time to the model. How that time affects later queries is decided inside
	/// the model.
	/// </summary>
	public void setPlayback(DateTime _time)
    {
		__model.setPlayback(_time);
    }
	/// <summary>
	/// Asks the model about the whole event. isFinished above asks about this division's model
	/// status.
	/// </summary>
	public bool isEventFinished()
    {
		return __model.isEventFinished();
    }




	//================== PUBLIC

	public void init(BSEvent _event,
							BSEventDivision _division,
							BSHeatDrawData _data,
							List<BSOrganizationEventParticipant> _participants)
	{

		// Runs before the model is initialized, so the model is reset before the new event,
		// division, draw data and participants go in.
		reset();


		// Loads all inputs into the model. Every later heat, round and participant lookup in this
		// class reads what is stored here.
		__model.init(_event, _division, _data, _participants);

	}


	/// <summary>
	/// Forwards to the model. Which heats exist afterwards is decided there from the data given to
	/// init.
	/// </summary>
	public void generateHeats()
    {
		__model.generateHeats();

	}



	// Returns the index of the latest event processed
	public int processEvents(List<BSEventMgtFeedEvent> _events)
    {
		// Keeps the largest index returned by processEvent, not the index of the last list entry.
		// Example: events with indexes 5, 9 and 7 return 9. An empty list, or a list of nulls,
		// returns 0.
		int result = 0;
		int tmp = 0;

		for (int i = 0; i < _events.Count; i++)
		{
			// Each event is handled and stored before the next one starts, so the list order is
			// the order applied to the heats.
			tmp = processEvent(_events[i]);
			if(tmp > result)
            {
				result = tmp;
            }
		}


		return result;
    }

	public int processEvent(BSEventMgtFeedEvent _event)
	{
		// A null event changes nothing and is not stored. It returns 0, which processEvents treats
		// as lower than any real index.
		if(_event == null)
        {
			return 0;
        }

		// -1 is the value passed when the event neither starts a heat nor has a finished heat
		// status. updateLiveStatus is called with it on every non-null event.
		int tmpLiveStatus = -1;
		// Only the TYPE_HEAT_START code marks the heat as LIVE for rankings. The finished check is
		// only made when the event is not a heat start.
		if (_event.getType() == eFeedEvent.round_addHeat)
		{
			tmpLiveStatus = BSEventMgtHeat.eHeatStatusForRankings.LIVE;
		}
		else if (_event.isHeatStatusFinished())
		{
			tmpLiveStatus = BSEventMgtHeat.eHeatStatusForRankings.FINISH;
		}
		__model.updateLiveStatus(tmpLiveStatus);
		

		// Type codes with no case, such as TYPE_INTERFERENCE_ADD's neighbours that are not listed,
		// fall through without a handler. The event is still stored and its index returned below.
		switch (_event.getType())
		{
			// Starting a heat is the only case that passes a judge count from slot 3.
			// changeHeatStatus forwards it to the heat's judging or bvaldador rules.
			case (eFeedEvent.round_addHeat):
				{
					changeHeatStatus(_event.getIdRound(),
									_event.getHeatIndex(),
									eHeatStatus.RUNNING,
									false,
									_event.getParamToFloat(eFeedEventParam.heat_duration),
									_event.getParamToDateTime(eFeedEventParam.heat_dateStart),
									_event.getParamToInt(eFeedEventParam.judging_nbJudges));
					
					break;
				}
			// The reopen code forces the heat to the timer-over status even if canSwitchToStatus
			// would refuse. It uses duration 0 and the default DateTime because no duration or
			// date arguments are passed.
			case (eFeedEvent.heatforce_running):
				{
					changeHeatStatus(_event.getIdRound(), _event.getHeatIndex(), eHeatStatus.FINISHED, true);

					break;
				}
			// Resume sets RUNNING with the duration from slot 1 and the date from slot 2. It is
			// not forced, so the heat must accept the switch. The judge count is left at -1.
			case (eFeedEvent.heat_start):
				{
					changeHeatStatus(_event.getIdRound(),
									_event.getHeatIndex(),
									eHeatStatus.RUNNING,
									false,
									_event.getParamToFloat(eFeedEventParam.heat_duration),
									_event.getParamToDateTime(eFeedEventParam.heat_dateStart));

					break;
				}
			// Pause uses the same slots as resume but asks for PAUSED. It is also not forced.
			case (eFeedEvent.heat_pause):
				{
					changeHeatStatus(_event.getIdRound(),
									_event.getHeatIndex(),
									eHeatStatus.PAUSED,
									false,
									_event.getParamToFloat(eFeedEventParam.heat_duration),
									_event.getParamToDateTime(eFeedEventParam.heat_dateStart));

					break;
				}
			// The three end states below all pass duration 0 and read slot 1 as the update date.
			// They differ only in the target status and are not forced.
			case (eFeedEvent.heat_finished):
				{
					changeHeatStatus(_event.getIdRound(),
									_event.getHeatIndex(),
									eHeatStatus.FINISHED,
									false,
									0f,
									_event.getParamToDateTime(1));

					break;
				}
			case (eFeedEvent.heat_results):
				{
					changeHeatStatus(_event.getIdRound(),
									_event.getHeatIndex(),
									eHeatStatus.RESULT,
									false,
									0f,
									_event.getParamToDateTime(1));

					break;
				}
			case (eFeedEvent.heat_done):
				{
					changeHeatStatus(_event.getIdRound(),
									_event.getHeatIndex(),
									eHeatStatus.DONE,
									false,
									0f,
									_event.getParamToDateTime(1));

					break;
				}
			// Both the force-finished and skipped codes force the heat straight to RESULT,
			// whatever status it is in.
			case (eFeedEvent.round_finished):
			case (eFeedEvent.round_success):
				{
					changeHeatStatus(_event.getIdRound(),
									_event.getHeatIndex(),
									eHeatStatus.RESULT,
									true,
									0f,
									_event.getParamToDateTime(1));

					break;
				}
			// Resets the heat through the heat's own reset. The status is not changed here, but
			// the model still updates the live status above.
			case (eFeedEvent.heat_reset):
				{
					resetHeat(_event.getIdRound(), _event.getHeatIndex());

					break;
				}
			// Slot 1 is read as a whole number of minutes and added through the heat's addTime.
			case (eFeedEvent.heat_addTimes):
				{
					addTimeToHeat(_event.getIdRound(), _event.getHeatIndex(), _event.getParamToInt(eFeedEventParam.heat_addMin));

					break;
				}
			// Sets the heat's time from slot 1 (duration) and slot 2 (update date) without
			// changing its status.
			case (eFeedEvent.heat_forceduration):
				{
					setTimeToHeat(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getParamToFloat(eFeedEventParam.heat_duration),
								_event.getParamToDateTime(eFeedEventParam.heat_dateStart));

					break;
				}
			// Forcing RUNNING first, then writing the ranks, then forcing RESULT means the last
			// status change, and its round-finished check, happens after the forced ranks are
			// stored. Each forced step also runs the per-sport rule overrides in changeHeatStatus.
			case (eFeedEvent.round_ranking):
				{
					changeHeatStatus(_event.getIdRound(),
									_event.getHeatIndex(),
									eHeatStatus.RUNNING,
									true);

					setHeatRanks(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getParam(eFeedEventParam.heat_ranks),
								_event.getParam(eFeedEventParam.heat_ranksScores));


					changeHeatStatus(_event.getIdRound(),
									_event.getHeatIndex(),
									eHeatStatus.RESULT,
									true);

					break;
				}
			// A judge's score for one run: the judge id is in slot 1 and the score in slot 2, read
			// as a float. The event's wave index is used as the run index.
			case (eFeedEvent.judging_score):
				{
					addJudgeScoreToRun(_event.getIdRound(),
									   _event.getHeatIndex(),
									   _event.getRiderIndex(),
									   _event.getWaveIndex(),
									   _event.getParamToInt(eFeedEventParam.judging_idJudge),
									   _event.getParamToFloat(eFeedEventParam.judging_score));


					break;
				}
			// Same slots as a judge score, but slot 2 is read as an int trick-overall value.
			case (eFeedEvent.judging_trickOverall):
				{
					addJudgeTrickOverallToRun(_event.getIdRound(),
									   _event.getHeatIndex(),
									   _event.getRiderIndex(),
									   _event.getWaveIndex(),
									   _event.getParamToInt(eFeedEventParam.judging_idJudge),
									   _event.getParamToInt(eFeedEventParam.judging_trickOverall));


					break;
				}
			// Slot 2 is kept as a raw string. Parsing it is left to the judging scorer.
			case (eFeedEvent.judging_trickScores):
				{
					addJudgeTrickScoresToRun(_event.getIdRound(),
									   _event.getHeatIndex(),
									   _event.getRiderIndex(),
									   _event.getWaveIndex(),
									   _event.getParamToInt(eFeedEventParam.judging_idJudge),
									   _event.getParam(eFeedEventParam.judging_trickScores));


					break;
				}
			// Slot 1 is read as a float run time.
			case (eFeedEvent.runOver_setTime):
				{
					setRunTime(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getWaveIndex(),
								_event.getParamToFloat(eFeedEventParam.runOver_time));
					break;
				}
			// The event's rider index is not passed on; setRunPenalties only takes the wave index
			// as run index and the raw penalty string from slot 1.
			case (eFeedEvent.runOver_setPenalties):
				{
					setRunPenalties(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getWaveIndex(),
								_event.getParam(eFeedEventParam.runOver_penalties));
					break;
				}
			// Slot 1 is the final score as a float, and slot 2 is the string of per-judge scores.
			case (eFeedEvent.runOver_finalScore):
				{
					setRunFinalScore(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getWaveIndex(),
								_event.getParamToFloat(1),
								_event.getParam(eFeedEventParam.judging_score_j1));
					break;
				}
			// The reset flag is true only when slot 1 holds exactly 1. Any other value, including
			// an unreadable one, cancels without reset.
			case (eFeedEvent.runOver_cancel):
				{
					removeRiderRun(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getWaveIndex(),
								(_event.getParamToInt(eFeedEventParam.judging_resetFlag) == 1));
					break;
				}
			case (eFeedEvent.runOver_reopen):
				{
					reopenRiderRun(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getWaveIndex());
					break;
				}
			// Slot 1 is read as a float and stored as the run's interference value.
			case (eFeedEvent.judging_interference):
				{
					setRunAsInterference(_event.getIdRound(),
									   _event.getHeatIndex(),
									   _event.getRiderIndex(),
									   _event.getWaveIndex(),
									   _event.getParamToFloat(eFeedEventParam.judging_interference));
					break;
				}
			// Priorities arrive as a string in slot 1 (read under the heat_ranks name). The time
			// offset comes from getDtFromHeat instead of a slot.
			case (eFeedEvent.heat_setPrioChanged):
				{
					setPriorityChanged(_event.getIdRound(),
									   _event.getHeatIndex(),
									   _event.getDtFromHeat(),
									   _event.getParam(eFeedEventParam.heat_ranks));
					break;
				}
			// Slot 1 is the user id of the rider to place. Slot 2 equal to 1 means swap. The swap
			// changes how the old and new participants' heat lists and ranks are updated in
			// overrideRider.
			case (eFeedEvent.override_rider):
				{
					overrideRider(_event.getIdRound(),
									_event.getHeatIndex(),
									_event.getRiderIndex(),
									_event.getParam(eFeedEventParam.heat_idEventRider),
									(_event.getParamToInt(2) == 1));
					break;
				}
			// Slot 1 holds a comma-separated colour list that overrideColors splits.
			case (eFeedEvent.override_colors):
				{
					overrideColors(_event.getIdRound(),
									_event.getHeatIndex(),
									_event.getParam(1));

					break;
				}

			// Marks the rider at this index as a no-show and gives the participant the round's
			// last rank.
			case (eFeedEvent.override_riderNoShow):
				{
					setRiderAsNoSHow(_event.getIdRound(),
									_event.getHeatIndex(),
									_event.getRiderIndex());
					break;
				}


			// Slot 1 is the interference slot, slot 2 equal to 1 marks priority, and slot 3 is an
			// optional comma-separated participant, rank and overall rank triple.
			case (eFeedEvent.interference_add):
				{
					addInterference(_event.getIdRound(),
									 _event.getHeatIndex(),
									 _event.getRiderIndex(),
									 _event.getWaveIndex(),
									 _event.getParamToInt(eFeedEventParam.int0),
									 (_event.getParamToInt(eFeedEventParam.bool0) == 1),
									 _event.getParam(eFeedEventParam.str0));
					break;
				}
			// Here slot 2 is read as the judge index (int1), and slot 3 equal to 1 confirms.
			case (eFeedEvent.interference_set):
				{
					setInterference(_event.getIdRound(),
									 _event.getHeatIndex(),
									 _event.getRiderIndex(),
									 _event.getWaveIndex(),
									 _event.getParamToInt(eFeedEventParam.int0),
									 _event.getParamToInt(eFeedEventParam.int1),
									 (_event.getParamToInt(3) == 1));

					break;
				}
			// Slot 2 is the final interference score and slot 3 the judges string. Both are passed
			// unchanged to the judging scorer.
			case (eFeedEvent.interference_final):
				{
					setInterferenceFinal(_event.getIdRound(),
									 _event.getHeatIndex(),
									 _event.getRiderIndex(),
									 _event.getWaveIndex(),
									 _event.getParamToInt(eFeedEventParam.int0),
									 _event.getParamToInt(eFeedEventParam.int1),
									 _event.getParam(eFeedEventParam.str0));

					break;
				}
			case (eFeedEvent.interference_reopen):
				{
					setInterferenceReopen(_event.getIdRound(),
									 _event.getHeatIndex(),
									 _event.getRiderIndex(),
									 _event.getWaveIndex(),
									 _event.getParamToInt(eFeedEventParam.int0));

					break;
				}
			case (eFeedEvent.interference_delete):
				{
					setInterferenceDelete(_event.getIdRound(),
									 _event.getHeatIndex(),
									 _event.getRiderIndex(),
									 _event.getWaveIndex(),
									 _event.getParamToInt(eFeedEventParam.int0));

					break;
				}
			// The deduction name is slot 2 as text and its value is slot 3 as an int. Unlike most
			// cases, the wave index is not used.
			case (eFeedEvent.judging_addDeduction):
				{
					addDeduction(_event.getIdRound(),
									_event.getHeatIndex(),
									_event.getRiderIndex(),
									_event.getParamToInt(eFeedEventParam.int0),
									_event.getParam(2),
									_event.getParamToInt(3));


					break;
				}
			case (eFeedEvent.judging_delDeduction):
				{
					deleteDeduction(_event.getIdRound(),
									_event.getHeatIndex(),
									_event.getRiderIndex(),
									_event.getParamToInt(eFeedEventParam.int0));


					break;
				}

			// The flag is passed as the raw string from slot 1.
			case (eFeedEvent.timing_flag):
				{
					race_changeFlag(_event.getIdRound(),
									_event.getHeatIndex(),
									_event.getParam(eFeedEventParam.race_flag));

					break;
				}
			// Slot 1 is the lap time. Slot 2 equal to 1 marks it as the rider's best lap.
			case (eFeedEvent.timing_addLap):
				{
					race_addLap(_event.getIdRound(),
									_event.getHeatIndex(),
									_event.getRiderIndex(),
									_event.getWaveIndex(),
									_event.getParamToFloat(eFeedEventParam.race_time),
									(_event.getParamToInt(eFeedEventParam.bool0) == 1));

					break;
				}
			case (eFeedEvent.timing_addLapSplit):
				{
					race_addLapSplit(_event.getIdRound(),
									_event.getHeatIndex(),
									_event.getRiderIndex(),
									_event.getWaveIndex(),
									_event.getParamToFloat(eFeedEventParam.race_time));

					break;
				}
			// Forced totals and bests are per rider: no run index is passed. Slot 1 is the time
			// and slot 2 the lap count or lap number.
			case (eFeedEvent.timing_forceTotal):
				{
					race_forceTotal(_event.getIdRound(),
									_event.getHeatIndex(),
									_event.getRiderIndex(),
									_event.getParamToFloat(eFeedEventParam.race_time),
									_event.getParamToInt(eFeedEventParam.race_laps));

					break;
				}
			case (eFeedEvent.timing_forceBest):
				{
					race_forceBest(_event.getIdRound(),
									_event.getHeatIndex(),
									_event.getRiderIndex(),
									_event.getParamToFloat(eFeedEventParam.race_time),
									_event.getParamToInt(eFeedEventParam.race_lap));

					break;
				}
			case (eFeedEvent.timing_forceStatus):
				{
					race_forceStatus(_event.getIdRound(),
									_event.getHeatIndex(),
									_event.getRiderIndex(),
									_event.getParamToInt(eFeedEventParam.race_status));

					break;
				}
			// Start and stop of a run share a layout: slot 1 as the time, then slots 2 and 3 as
			// raw strings for the current and last priority.
			case (eFeedEvent.judging_start):
				{
					run_start(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getWaveIndex(),
								_event.getParamToDateTime(eFeedEventParam.judging_time),
								_event.getParam(eFeedEventParam.judging_pioriCur),
								_event.getParam(eFeedEventParam.judging_pioriLast));

					break;
				}
			// The trick text is slot 2. Slot 3 is the points value handed to addTrickDone.
			case (eFeedEvent.judging_trick):
				{
					run_trick(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getWaveIndex(),
								_event.getParamToDateTime(eFeedEventParam.judging_time),
								_event.getParam(eFeedEventParam.judging_trick),
								_event.getParamToInt(eFeedEventParam.judging_index));
					break;
				}
			// Slot 1 is the position of the trick being edited in the run. Slots 2 and 3 are the
			// new trick text and points.
			case (eFeedEvent.judging_editTrick):
				{
					run_editTrick(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getWaveIndex(),
								_event.getParamToInt(eFeedEventParam.judging_trickIndex),
								_event.getParam(eFeedEventParam.judging_trick),
								_event.getParamToInt(eFeedEventParam.judging_index));
					break;
				}
			case (eFeedEvent.judging_removeTrick):
				{
					run_removeTrick(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getWaveIndex(),
								_event.getParamToInt(eFeedEventParam.judging_trickIndex));
					break;
				}
			case (eFeedEvent.judging_addWhammy):
				{
					run_whammyAdd(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getWaveIndex());
					break;
				}
			case (eFeedEvent.judging_delWhammy):
				{
					run_whammyDel(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getWaveIndex());
					break;
				}
			case (eFeedEvent.judging_stop):
				{
					run_stop(_event.getIdRound(),
							_event.getHeatIndex(),
							_event.getRiderIndex(),
							_event.getWaveIndex(),
							_event.getParamToDateTime(eFeedEventParam.judging_time),
							_event.getParam(eFeedEventParam.judging_pioriCur),
							_event.getParam(eFeedEventParam.judging_pioriLast));


					break;
				}
			// Crowd start reads slot 1 as a date and slot 2 as an int duration. Crowd stop reads
			// slot 1 as a float score and slot 2 as the crowd size.
			case (eFeedEvent.judging_crowdStart):
				{
					crowd_start(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getWaveIndex(),
								_event.getParamToDateTime(eFeedEventParam.judging_time),
								_event.getParamToInt(eFeedEventParam.judging_crowd_dt));

					break;
				}
			case (eFeedEvent.judging_crowdStop):
				{
					crowd_stop(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getWaveIndex(),
								_event.getParamToFloat(eFeedEventParam.judging_crowd_score),
								_event.getParamToInt(eFeedEventParam.judging_crowd_size));


					break;
				}
			case (eFeedEvent.judging_crowdClose):
				{
					crowd_closing(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getWaveIndex());

					break;
				}

			// The event's wave index is passed as the workout stage index, followed by the time
			// from slot 2 and the reps from slot 1.
			case (eFeedEvent.worlkout_next):
				{
					workout_next(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getWaveIndex(),
								_event.getParamToFloat(eFeedEventParam.wods_time),
								_event.getParamToInt(eFeedEventParam.wods_reps));

					break;
				}
			case (eFeedEvent.worlkout_previous):
				{
					workout_previous(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex());

					break;
				}
			// Adding and removing a time penalty both read slot 1 as an int amount.
			case (eFeedEvent.worlkout_addTimePenalty):
				{
					workout_addTimePenalty(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getParamToInt(1));

					break;
				}
			case (eFeedEvent.worlkout_delTimePenalty):
				{
					workout_delTimePenalty(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getParamToInt(1));

					break;
				}
			case (eFeedEvent.worlkout_eliminate):
				{
					workout_eliminate(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex());
					break;
				}
			case (eFeedEvent.worlkout_restore):
				{
					workout_restore(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex());
					break;
				}
			// Finishing a workout passes reps (slot 1), time (slot 2) and tiebreaker time (slot 3)
			// in that order.
			case (eFeedEvent.worlkout_finish):
				{
					workout_finish(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getParamToInt(eFeedEventParam.wods_reps),
								_event.getParamToFloat(eFeedEventParam.wods_time),
								_event.getParamToFloat(eFeedEventParam.wods_tiebreaker));
					break;
				}
			case (eFeedEvent.bvaldador_addPts):
				{
					bvaldador_addPts(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getParamToInt(eFeedEventParam.bs_pts));
					break;
				}
			case (eFeedEvent.bvaldador_setPossession):
				{
					bvaldador_setPossession(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex());
					break;
				}
			case (eFeedEvent.bvaldador_resetPossession):
				{
					bvaldador_resetPossession(_event.getIdRound(),
								_event.getHeatIndex());
					break;
				}
			// A new play uses this event's own id as its source id and also passes its linked id.
			// The edit and remove cases below instead use getSrcId, so they act on the play an
			// earlier event created.
			case (eFeedEvent.bvaldador_addPlay):
				{
					bvaldador_addPlay(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getParam(eFeedEventParam.bs_playId),
								_event.getParam(eFeedEventParam.bs_playParams),
								_event.getParam(eFeedEventParam.score),
								_event.getId(),
								_event.getLinkedId()
								);
					break;
				}
			case (eFeedEvent.bvaldador_editPlay):
				{
					bvaldador_editPlay(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getParam(eFeedEventParam.bs_playId),
								_event.getParam(eFeedEventParam.bs_playParams),
								_event.getParam(eFeedEventParam.score),
								_event.getSrcId()
								);
					break;
				}
			case (eFeedEvent.bvaldador_removePlay):
				{
					bvaldador_removePlay(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getSrcId()
								);
					break;
				}

			case (eFeedEvent.override_lineup):
				{
					overrideLineup(_event.getIdRound(),
								_event.getHeatIndex(),
								_event.getRiderIndex(),
								_event.getParam(eFeedEventParam.round_lineup)
								);

					break;
				}
		}

		// Runs after the handler, whether or not a case matched or the heat was found. A handler
		// that reads the model's feed does not yet see the event being processed.
		__model.addFeedEvent(_event);

		// The stored event's index is what processEvents compares to find the latest one.
		return _event.getIndex();
	}




	/// <summary>
	/// Lineup overrides go to the generic heat object, not a sport-specific scorer, so they apply
	/// whatever the heat's sport.
	/// </summary>
	protected void overrideLineup(string _roundId, int _heatIndex, int _riderIndex, string _lineup)
    {
		BSEventMgtHeat tmpHeat = findHeat(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.overrideLineup(_riderIndex, _lineup);
		}
		else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}

	}








	/// <summary>
	/// The bvaldador handlers share one pattern: they get the bvaldador scorer through
	/// findHeat_bvaldador and call the matching method. They log an error and do nothing else when
	/// it comes back null. A heat that exists but returns no bvaldador scorer is logged with the
	/// same "can't find the heat" message.
	/// </summary>
	protected void bvaldador_addPts(string _roundId, int _heatIndex, int _riderIndex, int _pts)
	{
		BSEventMgtHeatMgrScoring_bvaldador tmpHeat = findHeat_bvaldador(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.bvaldador_addPts(_riderIndex, _pts);

		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	protected void bvaldador_setPossession(string _roundId, int _heatIndex, int _riderIndex)
	{
		BSEventMgtHeatMgrScoring_bvaldador tmpHeat = findHeat_bvaldador(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.bvaldador_setPossession(_riderIndex);

		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	protected void bvaldador_resetPossession(string _roundId, int _heatIndex)
	{
		BSEventMgtHeatMgrScoring_bvaldador tmpHeat = findHeat_bvaldador(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.bvaldador_resetPossession();

		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	/// <summary>
	/// Edit and remove identify the play by source id and the rider index, and the play id, params
	/// and scores replace the stored values.
	/// </summary>
	protected void bvaldador_editPlay(string _roundId, int _heatIndex, int _riderIndex, string _playId, string _params, string _scores, string _sourceId)
	{
		BSEventMgtHeatMgrScoring_bvaldador tmpHeat = findHeat_bvaldador(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.bvaldador_editPlay(_riderIndex, _playId, _params, _scores, _sourceId);

		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	protected void bvaldador_removePlay(string _roundId, int _heatIndex, int _riderIndex, string _sourceId)
	{
		BSEventMgtHeatMgrScoring_bvaldador tmpHeat = findHeat_bvaldador(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.bvaldador_removePlay(_riderIndex, _sourceId);

		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	/// <summary>
	/// The scorer gets both this event's id and its linked id, which later edit and remove events
	/// refer to.
	/// </summary>
	protected void bvaldador_addPlay(string _roundId, int _heatIndex, int _riderIndex, string _playId, string _params, string _scores, string _sourceId, string _linkedId)
	{
		BSEventMgtHeatMgrScoring_bvaldador tmpHeat = findHeat_bvaldador(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.bvaldador_addPlay(_riderIndex, _playId, _params, _scores, _sourceId, _linkedId);
		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}

		// A substitution play is also mirrored on the generic heat. It sets the two player ids
		// parsed from the play params, even if the bvaldador lookup above failed.
		if(_playId == "substitution")
        {
			BSEventMgtHeat tmpHeatGlob = findHeat(_roundId, _heatIndex);

			if (tmpHeatGlob != null)
            {
				// The play is rebuilt from the same id, params and scores only to read the two
				// player ids. It is used here and not stored.
				BSEventMgtHeatPlay tmpPlay = BSEventMgtHeatPlay.CreateFromParams(_riderIndex, _playId, _params, _scores);

				tmpHeatGlob.setSubstitution(_riderIndex, tmpPlay.getPlayerId1(true), tmpPlay.getPlayerId2(true));
			}
        }


	}





	/// <summary>
	/// The workout handlers follow the lookup-then-call pattern through findHeat_workout. When no
	/// workout scorer is returned they only log an error.
	/// </summary>
	protected void workout_finish(string _roundId, int _heatIndex, int _riderIndex, int _nbReps, float _time, float _timeTieBreaker)
    {
		BSEventMgtHeatMgrScoring_workout tmpHeat = findHeat_workout(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.workout_finish(_riderIndex, _nbReps, _time, _timeTieBreaker);

		} else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	protected void workout_eliminate(string _roundId, int _heatIndex, int _riderIndex)
	{
		BSEventMgtHeatMgrScoring_workout tmpHeat = findHeat_workout(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.workout_eliminate( _riderIndex);

		} else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	protected void workout_restore(string _roundId, int _heatIndex, int _riderIndex)
	{
		BSEventMgtHeatMgrScoring_workout tmpHeat = findHeat_workout(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.workout_restore(_riderIndex);

		} else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	/// <summary>
	/// _stageIndex comes from the feed event's wave index.
	/// </summary>
	protected void workout_next(string _roundId, int _heatIndex, int _riderIndex, int _stageIndex, float _time, int _nbReps)
    {
		BSEventMgtHeatMgrScoring_workout tmpHeat = findHeat_workout(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.workout_next(_riderIndex, _stageIndex, _time, _nbReps);

		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	protected void workout_previous(string _roundId, int _heatIndex, int _riderIndex)
	{
		BSEventMgtHeatMgrScoring_workout tmpHeat = findHeat_workout(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.workout_previous(_riderIndex);

		} else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	/// <summary>
	/// _value is the penalty amount taken from slot 1. The same amount is expected by the delete
	/// call to remove it.
	/// </summary>
	protected void workout_addTimePenalty(string _roundId, int _heatIndex, int _riderIndex, int _value)
	{
		BSEventMgtHeatMgrScoring_workout tmpHeat = findHeat_workout(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.workout_addTimePenalty(_riderIndex, _value);

		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	protected void workout_delTimePenalty(string _roundId, int _heatIndex, int _riderIndex, int _value)
	{
		BSEventMgtHeatMgrScoring_workout tmpHeat = findHeat_workout(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.workout_delTimePenalty(_riderIndex, _value);
		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}





	/// <summary>
	/// The crowd handlers work on the judging scorer. _dt is the int read from slot 2 of the start
	/// event.
	/// </summary>
	protected void crowd_start(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, DateTime _time, int _dt)
    {
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.startCrowdJudging(_riderIndex, _runIndex, _time, _dt);

		} else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	/// <summary>
	/// _score and _size come from slots 1 and 2 of the stop event.
	/// </summary>
	protected void crowd_stop(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, float _score, int _size)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.stopCrowdJudging(_riderIndex, _runIndex, _score, _size);
		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	protected void crowd_closing(string _roundId, int _heatIndex, int _riderIndex, int _runIndex)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.closingCrowdJudging(_riderIndex, _runIndex);

		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}











	/// <summary>
	/// _p2 and _p3 are the raw strings from slots 2 and 3, passed to startRun unchanged. run_stop
	/// below passes the same pair to stopRun.
	/// </summary>
	protected void run_start(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, DateTime _time, string _p2, string _p3)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.startRun(_riderIndex, _runIndex, _time, _p2, _p3);

		}
		else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	/// <summary>
	/// _pts defaults to 0 for direct callers. processEvent always passes slot 3.
	/// </summary>
	protected void run_trick(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, DateTime _time,
																						string _trick, int _pts = 0)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.addTrickDone(_riderIndex, _runIndex, _time, _trick, _pts);

		}
		else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}

	/// <summary>
	/// _trickIndex selects which recorded trick is replaced. The bounds for it are checked, if
	/// anywhere, in the judging scorer.
	/// </summary>
	protected void run_editTrick(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, int _trickIndex,
																							string _trick, int _pts = 0)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.editTrickDone(_riderIndex, _runIndex, _trickIndex, _trick, _pts);

		}
		else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	protected void run_removeTrick(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, int _trickIndex)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.removeTrickDone(_riderIndex, _runIndex, _trickIndex);

		}
		else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}

	protected void run_whammyAdd(string _roundId, int _heatIndex, int _riderIndex, int _runIndex)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.whammyAdd(_riderIndex, _runIndex);

		}
		else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}

	protected void run_whammyDel(string _roundId, int _heatIndex, int _riderIndex, int _runIndex)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.whammyDel(_riderIndex, _runIndex);

		}
		else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}

	protected void run_stop(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, DateTime _time, string _p2, string _p3)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.stopRun(_riderIndex, _runIndex, _time, _p2, _p3);

		}
		else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}




	/// <summary>
	/// The race handlers use the timing scorer from findHeat_timing. Each logs and returns when
	/// none is found.
	/// </summary>
	protected void race_changeFlag(string _roundId, int _heatIndex, string _flag)
	{
		BSEventMgtHeatMgrScoring_timing tmpHeat = findHeat_timing(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.changeFlag(_flag);

		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	/// <summary>
	/// _isBest is true only when slot 2 of the lap event held 1.
	/// </summary>
	protected void race_addLap(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, float _time, bool _isBest)
	{
		BSEventMgtHeatMgrScoring_timing tmpHeat = findHeat_timing(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.addLap(_riderIndex, _runIndex, _time, _isBest);

		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	protected void race_addLapSplit(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, float _time)
	{
		BSEventMgtHeatMgrScoring_timing tmpHeat = findHeat_timing(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.addLapSplit(_riderIndex, _runIndex, _time);

		} else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	protected void race_forceTotal(string _roundId, int _heatIndex, int _riderIndex, float _time, int _nbLaps)
	{
		BSEventMgtHeatMgrScoring_timing tmpHeat = findHeat_timing(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.forceTotal(_riderIndex, _time, _nbLaps);

		} else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	protected void race_forceBest(string _roundId, int _heatIndex, int _riderIndex, float _time, int _lap)
	{
		BSEventMgtHeatMgrScoring_timing tmpHeat = findHeat_timing(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.forceBest(_riderIndex, _time, _lap);

		} else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	protected void race_forceStatus(string _roundId, int _heatIndex, int _riderIndex, int _status)
	{
		BSEventMgtHeatMgrScoring_timing tmpHeat = findHeat_timing(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.forceStatus(_riderIndex, _status);

		} else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}


















	/// <summary>
	/// _reset is true only when slot 1 was 1. cancelRun receives it and decides what a reset cancel
	/// does beyond a plain cancel.
	/// </summary>
	protected void removeRiderRun(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, bool _reset = false)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.cancelRun(_riderIndex, _runIndex, _reset);

		}
		else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}

	protected void reopenRiderRun(string _roundId, int _heatIndex, int _riderIndex, int _runIndex)
    {
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.reopenRun(_riderIndex, _runIndex);

		}
		else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}

	}
	/// <summary>
	/// Note the argument order: importPriorities takes the priority string first and the time
	/// offset second.
	/// </summary>
	protected void setPriorityChanged(string _roundId, int _heatIndex, float _dtHeat, string _priorities)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.importPriorities(_priorities, _dtHeat);

		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}





	/// <summary>
	/// _otherInfo is only used when it splits into exactly three comma parts. Example: "12,3,7"
	/// gives participant 12, rank 3 and overall rank 7. An empty string, or "12,3", leaves the
	/// defaults -1, -1 and 0.
	/// </summary>
	protected void addInterference(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, int _slot, bool _isPriority, string _otherInfo)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {

			int idEventParticipant = -1;
			int rank = -1;
			int overallRank = 0;
			if (!String.IsNullOrEmpty(_otherInfo))
			{
				string[] tmpArr = _otherInfo.Split(',');
				if (tmpArr.Length == 3)
				{
					// ISString.ParseInt decides what a non-numeric part becomes. Whatever it
					// returns is passed on.
					idEventParticipant = ISString.ParseInt(tmpArr[0]);
					rank = ISString.ParseInt(tmpArr[1]);
					overallRank = ISString.ParseInt(tmpArr[2]);
				}
			}

			tmpHeat.addInterference(_riderIndex, _runIndex, _slot, _isPriority, idEventParticipant, rank, overallRank);

		}
		else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	/// <summary>
	/// _confirm is true only when slot 3 of the event was 1.
	/// </summary>
	protected void setInterference(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, int _slot, int _judgeIndex, bool _confirm)
    {
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.setInterference(_riderIndex, _runIndex, _slot, _judgeIndex, _confirm);

		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}


	protected void setInterferenceFinal(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, int _slot, int _score, string _judges)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.setInterferenceFinal(_riderIndex, _runIndex, _slot, _score, _judges);

		}
		else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}

	protected void setInterferenceReopen(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, int _slot)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.reopenInterference(_riderIndex, _runIndex, _slot);

		}
		else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}
	protected void setInterferenceDelete(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, int _slot)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.deleteInterference(_riderIndex, _runIndex, _slot);
		} else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}



	protected void setRunAsInterference(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, float _interference)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.setRunAsInterference(_riderIndex, _runIndex, _interference);
		} else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}

	/// <summary>
	/// Unlike the other judging handlers, the two deduction handlers log nothing when the heat or
	/// scorer is missing; the event is dropped silently.
	/// </summary>
	protected void addDeduction(string _roundId, int _heatIndex, int _riderIndex, int _index, string _name, int _value)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.addDeduction(_riderIndex, _index, _name, _value);
		}
	}

	protected void deleteDeduction(string _roundId, int _heatIndex, int _riderIndex, int _index)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.deleteDeduction(_riderIndex, _index);
		}
	}

	/// <summary>
	/// The string is split on commas, so "red,blue" becomes two entries in that order. The
	/// missing-heat branch logs the generic start-heat message.
	/// </summary>
	protected void overrideColors(string _roundId, int _heatIndex, string _colors)
    {
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.setRashguardColors(_colors.Split(','));
		} else
        {
			Debug.LogError("Can't start the heat because it is empty");
		}
	}


	/// <summary>
	/// Places the participant with _userId at _riderIndex of a heat and updates rankings. It stops
	/// with an error only if the heat or its round is missing. An unknown user id does not stop it:
	/// the slot is then given a null user.
	/// </summary>
	protected void overrideRider(string _roundId, int _heatIndex, int _riderIndex, string _userId, bool _swap)
    {
		BSEventMgtHeat tmpHeat = findHeat(_roundId, _heatIndex);

		if (tmpHeat == null)
		{
			Debug.LogError("Can't start the heat because it is empty");
			return;
		}
		BSEventMgtAction_round tmpRound = tmpHeat.getRound();
		if (tmpRound == null)
		{
			Debug.LogError("Round " + _roundId + " doesn't exist in event");
			return;
		}

		// May return null. The rest of the method guards every use of it except setUser below.
		BSOrganizationEventParticipant tmpParticipant = findParticipant(_userId);


		BSEventMgtHeatParticipant tmpHeatParticipant = tmpHeat.getParticipant(_riderIndex);

		// An empty slot gets a new heat participant built by the model, with no previous rider to
		// rank or detach.
		if (tmpHeatParticipant == null)
        {
			tmpHeatParticipant = createHeatParticipant(_userId, tmpHeat, _riderIndex);
			tmpHeat.setParticipant(_riderIndex, tmpHeatParticipant);
		} else
        {
			// The rider being replaced. Without a swap, the heat is removed from their list. With
			// a swap it stays, since both riders keep a heat.
			BSOrganizationEventParticipant tmpLastParticipant = tmpHeatParticipant.getParticipant();

			if (tmpLastParticipant != null)
            {
				if (!_swap)
				{
					tmpLastParticipant.removeHeat(tmpHeat);
				}

				if (tmpParticipant != null)
                {
					// Set the score and rank
					if (!_swap && !tmpLastParticipant.isUserEmpty() && tmpLastParticipant.isStillActive())
					{

						// The displaced rider is ranked just after the current last rank of the
						// round. Example: a round whose last rank is 16 ranks them 17.
						string universalRoundId = tmpRound.getUniversalRoundId();
						int tmpRank = tmpRound.getLastRank() + 1;

						// The participant is set as not active (fake)
						if (!tmpParticipant.isStillActive())
                        {
							// This branch is taken when the incoming participant is inactive. The
							// displaced rider inherits that participant's rank, prize money and
							// every tour-point entry in place of the computed last rank + 1.
							Debug.LogError("The other participant is not active with rank = " + tmpParticipant.getRank() + " and $$$ = " + tmpParticipant.getPrizeMoney());

							tmpRank = tmpParticipant.getRank();
							tmpLastParticipant.setPrizeMoney(tmpParticipant.getPrizeMoney());
							foreach (var kvp in tmpParticipant.getTourPoints())
							{
								tmpLastParticipant.setTourPoints(kvp.Key, kvp.Value);
							}

						}

						// The rank is keyed by the round's universal id, and true is passed as the
						// final argument.
						tmpLastParticipant.setRank(tmpRank, universalRoundId, true);
						Debug.LogError("=============> we set the ranking for " + tmpLastParticipant.getIdUser() + " at final round " + universalRoundId + " and at rank=" + tmpRank);
					}

				}
				else
				{
					Debug.LogError("Participant to swap is null!!! UserId = " + _userId);
				}
			}

		}

		// Runs on both paths, including when tmpParticipant is null, which leaves the slot with no
		// user.
		tmpHeatParticipant.setUser(tmpParticipant);


		// The new participant's heat list is updated only after the heat slot points to them. A
		// swap replaces their last heat instead of adding one, and resetRank then clears their
		// rank.
		if (tmpParticipant != null)
        {
			// After heat participant is set, add the heat to the participant
			if (!_swap)
			{
				tmpParticipant.addHeat(tmpHeat);
			}
			else
			{
				tmpParticipant.replaceLastHeat(tmpHeat);
			}
			// reset rank now
			tmpParticipant.resetRank();
		}
	}

	/// <summary>
	/// Each lookup returns early with an error, so nothing is changed unless the heat, the slot's
	/// participant, its event participant and the round all exist.
	/// </summary>
	protected void setRiderAsNoSHow(string _roundId, int _heatIndex, int _riderIndex)
	{
		BSEventMgtHeat tmpHeat = findHeat(_roundId, _heatIndex);

		if (tmpHeat == null)
		{
			Debug.LogError("Can't find the heat because it is empty");
			return;
		}

		BSEventMgtHeatParticipant tmpHeatParticipant = tmpHeat.getParticipant(_riderIndex);

		if(tmpHeatParticipant == null)
        {
			Debug.LogError("Can't find the participant at index = " + _riderIndex);
			return;
		}


		BSOrganizationEventParticipant tmpParticipant = tmpHeatParticipant.getParticipant();

		if (tmpParticipant == null)
		{
			Debug.LogError("Can't find the event participant at index = " + _riderIndex);
			return;
		}


		BSEventMgtAction_round tmpRound = tmpHeat.getRound();
		if (tmpRound == null)
		{
			Debug.LogError("Round " + _roundId + " doesn't exist in event");
			return;
		}

		// The no-show flag is set only after all four lookups succeed.
		tmpHeatParticipant.setIsNoShow(true);

		string universalRoundId = tmpRound.getUniversalRoundId();
		// Uses the round's last rank as it is. overrideRider instead adds 1 for a displaced rider.
		// Example: last rank 16 gives the no-show rank 16.
		int tmpRank = tmpRound.getLastRank();
		tmpParticipant.setRank(tmpRank, universalRoundId, true);
		Debug.LogError("SET PARTICIPANT NO SHOW => rank = " + tmpRank);

	}



	/// <summary>
	/// The judging scoring handlers below all take the judging scorer and log when it is missing.
	/// _runIndex is the feed event's wave index.
	/// </summary>
	protected void addJudgeScoreToRun(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, int _judgeIndex, float _score)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.addJudgeScoreToRun(_riderIndex, _runIndex, _judgeIndex, _score);
		}
		else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}

	protected void addJudgeTrickOverallToRun(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, int _judgeIndex, int _score)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.addJudgeTrickOverallToRun(_riderIndex, _runIndex, _judgeIndex, _score);
		}
		else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}

	protected void addJudgeTrickScoresToRun(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, int _judgeIndex, string _scores)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.addJudgeTrickScoresToRun(_riderIndex, _runIndex, _judgeIndex, _scores);
		}
		else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}

	protected void setRunTime(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, float _time)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.setRunTime(_riderIndex, _runIndex, _time);
		}
		else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}


	/// <summary>
	/// No rider index is taken here. The penalties string is applied by run index alone in the
	/// judging scorer.
	/// </summary>
	protected void setRunPenalties(string _roundId, int _heatIndex, int _runIndex, string _penalties)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
		{
			tmpHeat.setRunPenalties(_runIndex, _penalties);

		}
		else
		{
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}













	/// <summary>
	/// _judgesScores is the slot-2 string. The split into per-judge values happens in
	/// setRunFinalScore.
	/// </summary>
	protected void setRunFinalScore(string _roundId, int _heatIndex, int _riderIndex, int _runIndex, float _score, string _judgesScores)
	{
		BSEventMgtHeatMgrScoring_judging tmpHeat = findHeat_judging(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.setRunFinalScore(_riderIndex, _runIndex, _score, _judgesScores);
		}
		else
        {
			Debug.LogError("Can't find the heat at index " + _heatIndex + " of round " + _roundId);
		}
	}

	/// <summary>
	/// The heat-level handlers below act on BSEventMgtHeat directly, so they work for any sport. On
	/// a missing heat they log the generic start-heat message.
	/// </summary>
	protected void resetHeat(string _roundId, int _heatIndex)
	{
		BSEventMgtHeat tmpHeat = findHeat(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.reset();
		} else
        {
			Debug.LogError("Can't start the heat because it is empty");
		}
	}

	/// <summary>
	/// _addMin is a whole number of minutes from slot 1.
	/// </summary>
	protected void addTimeToHeat(string _roundId, int _heatIndex, int _addMin)
	{
		BSEventMgtHeat tmpHeat = findHeat(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.addTime(_addMin);
		}
		else
        {
			Debug.LogError("Can't start the heat because it is empty");
		}
	}

	/// <summary>
	/// Sets an absolute duration in minutes with its update date, unlike addTimeToHeat which adds
	/// to it.
	/// </summary>
	protected void setTimeToHeat(string _roundId, int _heatIndex, float _durationMin, DateTime _dateUpdate)
	{
		BSEventMgtHeat tmpHeat = findHeat(_roundId, _heatIndex);

		if (tmpHeat != null)
        {
			tmpHeat.setTime(_durationMin, _dateUpdate);
		}
		else
        {
			Debug.LogError("Can't start the heat because it is empty");
		}
	}


	/// <summary>
	/// Both strings are split on commas: "3,1,2" gives ints 3, 1 and 2, and "8.5,7,6.2" gives three
	/// score strings. forceRanks receives both arrays unchanged.
	/// </summary>
	protected void setHeatRanks(string _roundId, int _heatIndex, string _ranks, string _scores)
	{
		BSEventMgtHeat tmpHeat = findHeat(_roundId, _heatIndex);

		if (tmpHeat != null)
        {

			int[] tmpRanks = ISString.SplitToInt(_ranks, ',');
			string[] tmpScores = ISString.Split(_scores, ',');
			tmpHeat.forceRanks(tmpRanks, tmpScores);
		} else
        {
			Debug.LogError("Can't start the heat because it is empty");
		}
	}




	/// <summary>
	/// Returns true only when the status was applied. A missing heat or round, or a refused switch
	/// without _force, returns false and changes nothing. The defaults give duration 0, the default
	/// DateTime and -1 judges.
	/// </summary>
	protected bool changeHeatStatus(string _roundId
						, int _heatIndex
						, int _status
						, bool _force = false
						, float _duration = 0f
						, DateTime _dateUpdate = new DateTime()
						, int _nbJudges = -1)
	{
		BSEventMgtHeat tmpHeat = findHeat(_roundId, _heatIndex);

		if (tmpHeat == null)
		{
			Debug.LogError("Can't start the heat because it is empty");
			return false;
		}
		BSEventMgtAction_round tmpRound = tmpHeat.getRound();
		if (tmpRound == null)
        {
			Debug.LogError("Round " + _roundId + " doesn't exist in event");
			return false;
		}


		// _force skips the heat's own transition check. round_ranking and the force-finished cases
		// depend on this to set a status from any state.
		if (tmpHeat.canSwitchToStatus(_status) || _force)
		{

			// Exactly one per-sport override runs, chosen in the order judging, workout,
			// bvaldador. The judge count, -1 unless a heat start gave slot 3, is passed to both
			// judging and bvaldador. A heat of none of these types gets no override.
			if (tmpHeat.isJudging())
			{
				tmpHeat.getJudging().overrideNbJudges(_nbJudges);
			} else if (tmpHeat.isWorkout())
			{
				tmpHeat.getWorkout().overrideRules();
			} else if(tmpHeat.isBvaldador())
            {
				tmpHeat.getBvaldador().overrideRules(_nbJudges);
			}

			// The status is stored before the round check so the model sees the heat already in
			// its new status.
			tmpHeat.setStatus(_status, _duration, _dateUpdate);
			__model.checkForRoundFinished(_status, tmpRound, tmpHeat);

			return true;
		}

		return false;
	}





	/// <summary>
	/// An unknown round id gives an empty list rather than null. The second argument passed to the
	/// model is null.
	/// </summary>
	public List<BSEventMgtSessionParticipantResult> getRoundWithSessionsRanking(string _roundId)
	{
		BSEventMgtAction_round tmpRound = findRound(_roundId);

		if (tmpRound != null)
        {
			return __model.getRoundWithSessionsRanking(tmpRound, null);

		}

		return new List<BSEventMgtSessionParticipantResult>();
	}


	/// <summary>
	/// _populateUser defaults to true, and the model decides what populating means for the returned
	/// heats.
	/// </summary>
	public List<BSEventMgtHeat> findAllHeatsForRound(string _roundId, bool _populateUser = true)
	{
		return __model.findAllHeatsForRound(_roundId, _populateUser);
	}

	public BSEventMgtAction_round findActiveRound()
    {
		return __model.findActiveRound();
	}


	public void start()
    {
		__model.start();
    }


	//=============================================================


	public List<BSEventStory> detectEventStories()
    {
		return __model.detectEventStories();
    }



	public BSOrganizationEventParticipant findParticipant(string _userId)
	{
		return __model.findParticipant(_userId);
	}

	public BSEventMgtHeatParticipant findHeatParticipant(string _heatId, int _index)
	{
		return __model.findHeatParticipant(_heatId, _index);
	}
	public List<BSEventMgtHeat> findAllHeatsWithEventParticipant(string _participantId)
	{
		return __model.findAllHeatsWithEventParticipant(_participantId);
	}

	public BSEventMgtHeat findActiveHeatInRound(BSEventMgtAction_round _round)
	{
		return __model.findActiveHeatInRound(_round);
	}

	public List<BSEventMgtHeat> findAllHeats()
	{
		return __model.findAllHeats();
	}


	/// <summary>
	/// -1 is passed as the area filter when none is given, and finished-pending heats are left out
	/// unless asked for.
	/// </summary>
	public List<BSEventMgtHeat> findAllActiveHeats(int _areaFilter = -1, bool _addFinishedPending = false)
	{
		return __model.findAllActiveHeats(_areaFilter, _addFinishedPending);
	}

	public List<BSEventMgtHeat> findAllHeatsFinishedPending(int _areaFilter = -1)
	{
		return __model.findAllHeatsFinishedPending(_areaFilter);
	}

	public List<BSEventMgtHeat> findAllHeatsFinished(int _areaFilter = -1)
	{
		return __model.findAllHeatsFinished(_areaFilter);
	}



	/// <summary>
	/// Three findHeat overloads exist: round id with heat id, round id with heat index, and heat id
	/// alone. processEvent's handlers use the index form.
	/// </summary>
	public BSEventMgtHeat findHeat(string _roundId, string _id)
	{
		return __model.findHeat(_roundId, _id);
	}

	public BSEventMgtHeat findHeat(string _roundId, int _index)
	{
		return __model.findHeat(_roundId, _index);
	}


	/// <summary>
	/// Each findHeat_ helper returns null when the heat is not found. Otherwise it returns the
	/// heat's sport-specific scorer, and the caller null-checks the result.
	/// </summary>
	public BSEventMgtHeatMgrScoring_judging findHeat_judging(string _roundId, int _index)
	{
		BSEventMgtHeat tmpHeat = findHeat(_roundId, _index);

		if (tmpHeat != null)
			return tmpHeat.getJudging();

		return null;
	}
	public BSEventMgtHeatMgrScoring_timing findHeat_timing(string _roundId, int _index)
	{
		BSEventMgtHeat tmpHeat = findHeat(_roundId, _index);

		if (tmpHeat != null)
			return tmpHeat.getTiming();

		return null;
	}
	public BSEventMgtHeatMgrScoring_workout findHeat_workout(string _roundId, int _index)
    {
		BSEventMgtHeat tmpHeat = findHeat(_roundId, _index);

		if (tmpHeat != null)
			return tmpHeat.getWorkout();

		return null;
	}
	public BSEventMgtHeatMgrScoring_bvaldador findHeat_bvaldador(string _roundId, int _index)
	{
		BSEventMgtHeat tmpHeat = findHeat(_roundId, _index);

		if (tmpHeat != null)
			return tmpHeat.getBvaldador();

		return null;
	}


	public BSEventMgtHeat findHeat(string _heatId)
	{
		return __model.findHeat(_heatId);
	}



	public List<BSEventMgtAction> getHeatDrawActions()
    {
		return __model.getHeatDrawActions();
    }

	public List<BSEventMgtAction_round> getAllRounds(bool _sortReverse = true)
	{
		return __model.getAllRounds(_sortReverse);
	}

	public List<BSEventMgtAction_round> getRoundsForSchedule(int _day, int _area)
	{
		return __model.getRoundsForSchedule(_day, _area);
	}

	public BSEventMgtAction_round findRound(string _id)
	{
		return __model.findRound(_id);
	}


	/// <summary>
	/// Calling getFeedEvents() with no arguments binds to this overload, not to the one below with
	/// all-default parameters, because C# prefers the candidate that needs no defaults filled in.
	/// </summary>
	public List<BSEventMgtFeedEvent> getFeedEvents()
    {
		return __model.getFeedEvents();
	}

	/// <summary>
	/// Defaults ask for events after index -1, with no type filter, empty round id, zero heat,
	/// rider and wave indexes, in reverse order. The model decides how those values filter.
	/// </summary>
	public List<BSEventMgtFeedEvent> getFeedEvents(int _afterIndex = -1
													, int _filterType = eFeedEventFilters.eventMgr_ALL
													, string _idRound = ""
													, int _heatIndex = 0
													, int _riderIndex = 0
													, int _waveIndex = 0
													, bool _reverseOrder = true)
	{
		return __model.getFeedEvents(_afterIndex, _filterType, _idRound, _heatIndex, _riderIndex, _waveIndex, _reverseOrder);
	}


	public BSEventMgtFeedEvent findFeedEvent(int _type, string _idDivision, string _idRound, int _heatIndex, int _riderIndex, int _runIndex)
	{
		return __model.findFeedEvent(_type, _idDivision, _idRound, _heatIndex, _riderIndex, _runIndex);
	}


	/// <summary>
	/// Feed index of the last stored event, as tracked by the model. It can be compared with the
	/// value processEvents returns.
	/// </summary>
	public int getLastFeedIndex()
	{
		return __model.getLastFeedIndex();
	}


	public List<BSOrganizationEventParticipant> getParticipants(bool _onlyValid = false)
	{
		return __model.getParticipants(_onlyValid);
	}

	public BSOrganizationEventParticipant getWinner()
	{
		return __model.getWinner();
	}



	/// <summary>
	/// The model's createHeatParticipant takes two more strings. This wrapper always passes empty
	/// strings for them.
	/// </summary>
	public BSEventMgtHeatParticipant createHeatParticipant(string _userId, BSEventMgtHeat _heat, int _index)
	{
		return __model.createHeatParticipant(_userId, _heat, _index, "", "");
	}


	/// <summary>
	/// The two values come back through the ref arguments, and the bool reports whether the model
	/// produced them. Callers must initialize both floats before the call, as C# requires for ref.
	/// </summary>
	public bool getParticipantBestAndAvgScores(string _idParticipant, ref float _bestScore, ref float _avgScore)
	{
		return __model.getParticipantBestAndAvgScores(_idParticipant, ref _bestScore, ref _avgScore);
	}


	public bool isFlawless(BSOrganizationEventParticipant _participant)
    {
		return __model.isFlawless(_participant);
    }



}
