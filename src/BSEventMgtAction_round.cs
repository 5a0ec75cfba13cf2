/*
 * Represents one competition round: its heat count, participants per heat, sub-event, seeding
 * settings, optional sessions, schedule slot, prize money and tour points. It is loaded from and
 * saved to JSON through initFromJSON, exportToJSON and exportToJSON_status, and edited through
 * string dictionaries with getValues and setValues. Seeding is held as int arrays where slot
 * heat*perHeat+position holds a seed index; getSeedingOrder builds the entry order lazily through
 * buildSeeding, and getSeedingOutOrder derives the finishing order from it, both cached until
 * resetSeedingArrays clears them. A round with sessions owns an array of child rounds that
 * register themselves through setSessionParent, after which the children take the parent's sources
 * and defer depth queries to it. Round names are built as pipe-separated localization keys by
 * BuildName and turned into display text by LocalizeName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

/// <summary>
/// A round action that, unlike its base, knows how participants are split into heats, how seeds are
/// placed into those heats and how finishers are ordered on the way out to destination rounds or
/// the ranking.
/// </summary>
public class BSEventMgtAction_round : BSEventMgtAction
{
	/////
	// Declarations
	/////
	public enum SeedingOrder
	{
		/// <summary>
		/// start_top keeps the built seeding, start_last reverses the seeds inside each heat
		/// through reverseSeeds, and previous_order reorders each heat by the previous rounds'
		/// output order through sortSeedingFromPreviousRounds.
		/// </summary>
		start_top, start_last, previous_order
	}
	public enum SeedingType
	{
		/// <summary>
		/// top_first and top_last pick a table from GetSeedingForType, sequence keeps seeds in
		/// plain order, custom reads one top seed per heat from __seedingCustom, and custom_full
		/// reads the whole array from it.
		/// </summary>
		top_last, top_first, sequence, custom, custom_full
	}
	/// <summary>
	/// Values for __sessionCalc; getSessionCalcDoubleHigh and getSessionScoreMax compare the field
	/// against the same literal numbers 0 to 3 rather than these names.
	/// </summary>
	public const int CALC_TYPE_SCORE = 0;
	public const int CALC_TYPE_RANK = 1;
	public const int CALC_TYPE_SCORE_AVG = 2;
	public const int CALC_TYPE_ROUND_RANK = 3;

	/// <summary>
	/// Returned by getObjectType so serialized actions can be told apart by type.
	/// </summary>
	public const string OBJECT_TYPE = "EventMgtActionRound";

	/// <summary>
	/// Sub-events are kept as these strings in memory but written to JSON as 1, 2 and 3 by
	/// exportToJSON and read back the same way by initFromJSON.
	/// </summary>
	public const string SUBEVENT_MAIN_EVENT = "main";
	public const string SUBEVENT_TRIAL = "trial";
	public const string SUBEVENT_REPECHAGE = "repechage";

	public const string ROUND_NAME_FINAL = "final";
	public const string ROUND_NAME_SEMI = "semifinal";
	public const string ROUND_NAME_QUARTER = "quarterfinal";
	public const string ROUND_NAME_ROUND = "round_";



	/////
	// Definitios
	/////

	protected BSEventMgtScoringRules __scoringRules;
	/// <summary>
	/// Lazy cache filled by getPrizeMoney from __resultPrizeMoney; null means it must be rebuilt,
	/// which initFromJSON and setValues force.
	/// </summary>
	protected List<int> __prizeMoney;
	/// <summary>
	/// Lazy cache filled by getTourPoints, one dictionary per position in a heat; null means
	/// rebuild on next access.
	/// </summary>
	protected List<Dictionary<string, int>> __tourPoints;
	/// <summary>
	/// Raw status code; getRealStatus maps 0, 1, 2 and 5 to organization statuses, and
	/// isSessionsFinished treats 5 as done.
	/// </summary>
	protected int __status;

	/// <summary>
	/// fixErrors keeps this at 1 or more and the participant count below at 2 or more.
	/// </summary>
	protected int __nbHeats = 1;
	protected int __nbAthletesPerHeat = 2;

	protected string __subEvent = SUBEVENT_MAIN_EVENT;
	/// <summary>
	/// Comma-separated list of names: entry 0 names this round and entry i+1 names session i, as
	/// read by getRoundNameOverrideAt.
	/// </summary>
	protected string __roundNameOverride = "";
	/// <summary>
	/// Localized display name produced by initRoundName or loaded from a status export;
	/// getRoundName prefers a non-empty override entry 0.
	/// </summary>
	protected string __roundName = "";

	/// <summary>
	/// Comma-separated prize amounts per heat position, parsed on demand by getPrizeMoney.
	/// </summary>
	protected string __resultPrizeMoney = "";
	/// <summary>
	/// Comma-separated tour point entries per heat position, parsed on demand by getTourPoints.
	/// </summary>
	protected string __resultTourPoints = "";

	/// <summary>
	/// When set, getSeeds ignores sources and numbers seeds 1..N directly, and mustReseed returns
	/// true.
	/// </summary>
	protected bool __reseed = false;
	protected bool __reseedUseTrialRank = false;
	protected SeedingType __seedingType = SeedingType.top_last;
	protected SeedingOrder __seedingOrder = SeedingOrder.start_top;
	protected string __seedingCustom = "";
	/// <summary>
	/// Passed as the swap flag to GetCompleteSeedingFromTopSeed, which then spreads seeds heat by
	/// heat instead of pairing them from both ends.
	/// </summary>
	protected bool __seedingSwapSeed = false;

	/// <summary>
	/// -2 means not yet computed; getRankToAdvance replaces it with -3, -1 or a rank index and
	/// setValues sets it back to -2 when the output changes.
	/// </summary>
	protected int __rankToAdvance = -2;
	/// <summary>
	/// Same -2 sentinel as __rankToAdvance, resolved by getRankToBestRound.
	/// </summary>
	protected int __rankToBestRound = -2;
	/// <summary>
	/// When set, finishers of this round are looked up in the main ranking instead of by heat and
	/// position (see getHeatAndRankForOutputSeed).
	/// </summary>
	protected bool __seedingOutUsePts = false;
	protected bool __seedingOutUsePtsCompareAll = false;

	/// <summary>
	/// Empty means not yet computed; getUniversalRoundId fills it once and keeps it.
	/// </summary>
	protected string __universalRoundId = "";

	/// <summary>
	/// A value above 0 makes this round a parent of sessions; __sessions is then allocated with
	/// this length.
	/// </summary>
	protected int __nbSessions = 0;
	protected bool __sessionSeparateRules = false;
	/// <summary>
	/// A non-empty id marks this round as a session of another round; isSession, getSessionIndex
	/// and reseedFromRanking all test it.
	/// </summary>
	protected string __sessionParentId = "";
	protected int __sessionIndex = 0;
	protected int __sessionCalc = 0;
	protected string __sessionCalcParam = "";
	protected bool __sessionCalcDoubleHigh = false;
	protected bool __sessionReseedFromRanking = false;
	protected BSEventMgtAction_round __sessionParent = null;
	/// <summary>
	/// Slots stay null until each session calls setSessionParent, so every reader of this array
	/// checks for null entries.
	/// </summary>
	protected BSEventMgtAction_round[] __sessions = null;

	protected int __scheduleOrder = 0;
	/// <summary>
	/// Schedule areas start at 1; initFromJSON raises lower values to 1.
	/// </summary>
	protected int __scheduleArea = 1;
	protected int __scheduleDay = 0;
	protected string __scheduleAlternating = "";
	protected int __scheduleDuration = 0;

	/// <summary>
	/// Cached entry seeding from getSeedingOrder; __seedingOut caches the finishing order from
	/// getSeedingOutOrder. Both are cleared by resetSeedingArrays.
	/// </summary>
	protected int[] __seeding = null;
	protected int[] __seedingOut = null;



	/////
	// Constructors
	/////
	public BSEventMgtAction_round(): base()
	{
		// Without a scoring type, the round starts with judging rules.
		__scoringRules = new BSEventMgtScoringRules_judging();
	}

	public BSEventMgtAction_round(string _eventId, BSEventMgtScoringRules.ScoringType _scoringType, string _internalName = ""): base(_eventId, _internalName)
	{
		// The rules object is created from the requested scoring type; all other settings keep
		// their field defaults.
		__scoringRules = BSEventMgtScoringRules.CreateFromType(_scoringType);
	}

	public BSEventMgtAction_round(string _eventId, string _internalName, int _nbHeats, int _nbRidersPerHeat, int _heatDuration, string _subEvent, string _resultPrizeMoney, string _resultTourPoints, BSEventMgtScoringRules.ScoringType _scoringType, string _roundNameOverride = ""): base(_eventId, _internalName)
	{
		__scoringRules = BSEventMgtScoringRules.CreateFromType(_scoringType);
		// Heat duration lives on the rules object, so it must be set after the rules are created.
		__scoringRules.setHeatDuration(_heatDuration);
		__roundNameOverride = _roundNameOverride;

		__nbHeats = _nbHeats;
		__nbAthletesPerHeat = _nbRidersPerHeat;
		__subEvent = _subEvent;

		__resultPrizeMoney = _resultPrizeMoney;
		__resultTourPoints = _resultTourPoints;
	}


	public BSEventMgtAction_round(JSONObject _json): base(_json)
	{
	}

	//////
	/// Session
	//////
	public static BSEventMgtAction_round CreateSession(BSEventMgtAction_round _parent, int _index)
	{
		// Index 0 of the override list names the parent itself, so session i takes entry i+1.
		string roundNameWithOverride = _parent.getRoundNameOverrideAt(_index + 1);
		// A session copies the parent's heat layout, duration, sub-event and scoring type, gets a
		// 1-based "| #n" suffix on its internal name, and is given empty prize money and tour
		// points.
		BSEventMgtAction_round session = new BSEventMgtAction_round(_parent.getEventId(), _parent.getInternalName() + " | #" + (_index + 1).ToString(), _parent.getNbHeats(), _parent.getNbParticipantsPerHeat(), _parent.getHeatDuration(), _parent.getSubEvent(), "", "", _parent.getScoringType(), roundNameWithOverride);
		// Recording the parent id makes isSession true for the new round; the link to the parent
		// object itself is made later by setSessionParent.
		session.setSessionInfo(_parent.getId(), _index);

		return session;
	}

	/// <summary>
	/// Reads the configuration keys written by exportToJSON, plus the runtime keys written by
	/// exportToJSON_status when they are present.
	/// </summary>
	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		__roundNameOverride = ISAWS.GetValueFromJSON(_json, "round_name", "");
		// The rules are rebuilt from the same JSON object, so the scoring rule keys sit at the
		// same level as the round keys.
		__scoringRules = BSEventMgtScoringRules.CreateFromJSON(_json);

		__nbHeats = ISAWS.GetValueFromJSONToInt(_json, "round_nb_heats", 1);
		__nbAthletesPerHeat = ISAWS.GetValueFromJSONToInt(_json, "round_nb_riders_per_heat", 2);

		// Any value other than 2 or 3, including a missing key, gives the main event.
		int tmpInt_subEvent = ISAWS.GetValueFromJSONToInt(_json, "round_sub_event", 1);
		__subEvent = SUBEVENT_MAIN_EVENT;
		if(tmpInt_subEvent == 2) __subEvent = SUBEVENT_TRIAL;
		else if(tmpInt_subEvent == 3) __subEvent = SUBEVENT_REPECHAGE;

		__reseed = ISAWS.GetValueFromJSONToInt(_json, "round_reseed", 0) == 1;
		__reseedUseTrialRank = ISAWS.GetValueFromJSONToInt(_json, "round_reseed_use_trial_rank", 0) == 1;
		__seedingType = StringToSeedingType(ISAWS.GetValueFromJSON(_json, "round_seeding_type", ""));
		__seedingOrder = StringToSeedingOrder(ISAWS.GetValueFromJSON(_json, "round_seeding_order", ""));
		__seedingCustom = ISAWS.GetValueFromJSON(_json, "round_seeding_custom", "");
		__seedingSwapSeed = ISAWS.GetValueFromJSONToInt(_json, "round_seeding_swap", 0) == 1;

		__seedingOutUsePts = ISAWS.GetValueFromJSONToInt(_json, "round_seedingout_pts", 0) == 1;
		__seedingOutUsePtsCompareAll = ISAWS.GetValueFromJSONToInt(_json, "round_seedingout_pts_compareall", 0) == 1;

		__nbSessions = ISAWS.GetValueFromJSONToInt(_json, "round_session_nb", 0);
		// Only the array is sized here; its slots are filled when each session calls
		// setSessionParent.
		if(__nbSessions > 0)
		{
			__sessions = new BSEventMgtAction_round[__nbSessions];
		}

		__sessionSeparateRules = ISAWS.GetValueFromJSONToInt(_json, "round_session_separate_rules", 0) == 1;
		__sessionParentId = ISAWS.GetValueFromJSON(_json, "round_session_parent", "");
		__sessionIndex = ISAWS.GetValueFromJSONToInt(_json, "round_session_index", 0);
		__sessionCalc = ISAWS.GetValueFromJSONToInt(_json, "round_session_calc", 0);
		__sessionCalcParam = ISAWS.GetValueFromJSON(_json, "round_session_calc_param", "");
		__sessionCalcDoubleHigh = ISAWS.GetValueFromJSONToInt(_json, "round_session_calc_doublehigh", 0) == 1;
		__sessionReseedFromRanking = ISAWS.GetValueFromJSONToInt(_json, "round_session_reseed_ranking", 0) == 1;

		__resultPrizeMoney = ISAWS.GetValueFromJSON(_json, "result_prizemoney", "");
		__resultTourPoints = ISAWS.GetValueFromJSON(_json, "result_tourpoints", "");

		__scheduleOrder = ISAWS.GetValueFromJSONToInt(_json, "round_schedule_order", 0);
		__scheduleArea = ISAWS.GetValueFromJSONToInt(_json, "round_schedule_area", 1);
		// Area 0 or below is raised to 1 so schedule comparisons always see a valid area.
		if(__scheduleArea < 1) __scheduleArea = 1;
		__scheduleDay = ISAWS.GetValueFromJSONToInt(_json, "round_schedule_day", 0);
		__scheduleDuration = ISAWS.GetValueFromJSONToInt(_json, "round_schedule_duration", 0);
		__scheduleAlternating = ISAWS.GetValueFromJSON(_json, "round_schedule_alternating", "");

		// These fields only appear in exports from exportToJSON_status, so a plain configuration
		// load leaves them untouched.
		if(_json.HasField("__status"))
			__status = ISAWS.GetValueFromJSONToInt(_json, "__status", 0);

		if(_json.HasField("__realDepth"))
			__realDepth = ISAWS.GetValueFromJSONToInt(_json, "__realDepth", 0);

		if(_json.HasField("__roundName"))
		{
			__roundName = ISAWS.GetValueFromJSON(_json, "__roundName", "");
			// The stored name is passed through LocalizeName so key lists become display text.
			__roundName = LocalizeName(__roundName);
		}

		// Cached values derived from the old settings are dropped so they rebuild from what was
		// just loaded.
		__tourPoints = null;
		__prizeMoney = null;
		resetSeedingArrays();
	}


	/// <summary>
	/// Writes the same keys initFromJSON reads; booleans go out as "1"/"0" strings and the
	/// sub-event as 1, 2 or 3.
	/// </summary>
	public override JSONObject exportToJSON()
	{
		JSONObject ret = base.exportToJSON();
		// Written as a constant 0 with every export.
		ret.AddField("seeding_nb_riders", 0);
		ret.AddField("round_name", __roundNameOverride);
		ret.AddField("round_nb_heats", __nbHeats);
		ret.AddField("round_nb_riders_per_heat", __nbAthletesPerHeat);
		int tmpInt_subEvent = 1;
		if(__subEvent == SUBEVENT_TRIAL) tmpInt_subEvent = 2;
		else if(__subEvent == SUBEVENT_REPECHAGE) tmpInt_subEvent = 3;
		ret.AddField("round_sub_event", tmpInt_subEvent);

		ret.AddField("round_reseed", __reseed ? "1" : "0");
		ret.AddField("round_reseed_use_trial_rank", __reseedUseTrialRank ? "1" : "0");
		ret.AddField("round_seeding_type", __seedingType.ToString());
		ret.AddField("round_seeding_order", __seedingOrder.ToString());
		ret.AddField("round_seeding_custom", __seedingCustom);
		ret.AddField("round_seeding_swap", __seedingSwapSeed ? "1" : "0");
		ret.AddField("round_seedingout_pts", __seedingOutUsePts ? "1" : "0");
		ret.AddField("round_seedingout_pts_compareall", __seedingOutUsePtsCompareAll ? "1" : "0");

		ret.AddField("round_session_nb", __nbSessions.ToString());
		ret.AddField("round_session_separate_rules", __sessionSeparateRules ? "1" : "0");
		ret.AddField("round_session_parent", __sessionParentId);
		ret.AddField("round_session_index", __sessionIndex.ToString());
		ret.AddField("round_session_calc", __sessionCalc.ToString());
		ret.AddField("round_session_calc_param", __sessionCalcParam);
		ret.AddField("round_session_calc_doublehigh", __sessionCalcDoubleHigh ? "1" : "0");
		ret.AddField("round_session_reseed_ranking", __sessionReseedFromRanking ? "1" : "0");

		ret.AddField("result_prizemoney", __resultPrizeMoney);
		ret.AddField("result_tourpoints", __resultTourPoints);
		ret.AddField("round_schedule_order", __scheduleOrder);
		ret.AddField("round_schedule_area", __scheduleArea);
		ret.AddField("round_schedule_day", __scheduleDay);
		ret.AddField("round_schedule_duration", __scheduleDuration);
		ret.AddField("round_schedule_alternating", __scheduleAlternating);

		// The rules add their own fields to the same object and return it, so their keys sit
		// beside the round keys.
		ret = __scoringRules.exportToJSON(ret);

		return ret;
	}


	/// <summary>
	/// Adds runtime state for display: status, universal id, advancement rank, prize money, both
	/// seeding arrays, names and session flags.
	/// </summary>
	public override JSONObject exportToJSON_status()
	{
		JSONObject ret = base.exportToJSON_status();

		ret.AddField("__status", __status);
		// Calling getUniversalRoundId here also fills its cache if it was still empty.
		ret.AddField("__universalRoundId", getUniversalRoundId());

		ret.AddField("rankToAdvance", __rankToAdvance);
		ret.AddField("status_prizeMoney", ISString.Serialize(__prizeMoney, ','));

		
		ret.AddField("__seeding", ISString.Serialize(__seeding, ','));
		ret.AddField("__seedingOut", ISString.Serialize(__seedingOut, ','));

		ret.AddField("__roundName", __roundName);
		ret.AddField("round_name_override", __roundNameOverride);

		ret.AddField("nb_sessions", __nbSessions);
		// 1 when this round is a session of another round, 0 otherwise.
		ret.AddField("is_session", ISString.IsEmpty(__sessionParentId) ? 0 : 1);

		string catNames = "";
		// Category names are only written for judging rules; other rule types get an empty string.
		if(isJudging())
			catNames = __scoringRules.getCategoryNamesToString();
		ret.AddField("category_names", catNames);

		return ret;
	}

	/// <summary>
	/// Restores the same defaults that initFromJSON uses when the schedule keys are absent.
	/// </summary>
	public void resetSchedule()
	{
		__scheduleOrder = 0;
		__scheduleArea = 1;
		__scheduleDay = 0;
		__scheduleDuration = 0;
		__scheduleAlternating = "";
	}


	/////
	/// Overrides
	/////
	public override int getRealCreationStatus()
	{
		// A session still in INIT reports LINK_OK once its parent has reached LINK_OK, so sessions
		// follow their parent's linking.
		if(isSession())
		{
			if(__creationStatus == BSEventMgtAction.CREATION_STATUS_INIT)
			{
				BSEventMgtAction_round parentRound = getSessionParent();
				if(parentRound != null)
				{
					if(parentRound.getCreationStatus() == BSEventMgtAction.CREATION_STATUS_LINK_OK)
					{
						return BSEventMgtAction.CREATION_STATUS_LINK_OK;
					}
				}
			}
		}
		else if(isRoundWithSessions())
		{
			// A parent reports ADVANCEMENT_OK only when every session slot holds a session at
			// ADVANCEMENT_OK; empty slots are not counted, so they keep the parent at its own
			// status.
			int nbReady = 0;
			for(int i = 0; i < getNbSessions(); i++)
			{
				BSEventMgtAction_round session = getSessionAtIndex(i);
				if(session != null)
				{
					if(session.getCreationStatus() == BSEventMgtAction.CREATION_STATUS_ADVANCEMENT_OK)
					{
						nbReady ++;
					}
				}
			}
			if(nbReady == getNbSessions())
			{
				return BSEventMgtAction.CREATION_STATUS_ADVANCEMENT_OK;
			}
		}
		return __creationStatus;
	}


	/// <summary>
	/// Lets serialized actions be recognized as rounds.
	/// </summary>
	public override string getObjectType()
	{
		return	OBJECT_TYPE;
	}

	public void setRoundNameOverride(string _name)
	{
		__roundNameOverride = _name;
	}

	/// <summary>
	/// Picks one entry from the comma list, e.g. "Heat A,Heat B" with index 1 gives "Heat B"; an
	/// empty list or an index outside it gives "".
	/// </summary>
	public string getRoundNameOverrideAt(int _index = 0)
	{
		if(ISString.IsEmpty(__roundNameOverride))
		{
			return "";
		}
		else
		{
			List<string> list = ISString.DeserializeList(__roundNameOverride, ',');
			if(_index >= 0 && _index < list.Count)
			{
				return list[_index];
			}
			return "";
		}
	}


	/////
	// Scoring Rules
	/////
	public BSEventMgtScoringRules.ScoringType getScoringType()
	{
		return __scoringRules.getType();
	}

	public BSEventMgtScoringRules getRules()
	{
		return __scoringRules;
	}

	/// <summary>
	/// This accessor and the three below return null when the rules are of another type.
	/// </summary>
	public BSEventMgtScoringRules_judging getRules_judging()
	{
		return __scoringRules as BSEventMgtScoringRules_judging;
	}
	
	public BSEventMgtScoringRules_timing getRules_timing()
	{
		return __scoringRules as BSEventMgtScoringRules_timing;
	}

	public BSEventMgtScoringRules_workout getRules_workout()
	{
		return __scoringRules as BSEventMgtScoringRules_workout;
	}

	public BSEventMgtScoringRules_bvaldador getRules_bvaldador()
	{
		return __scoringRules as BSEventMgtScoringRules_bvaldador;
	}

	/// <summary>
	/// Only stores the id and index; setSessionParent must still be called to link the parent
	/// object.
	/// </summary>
	public void setSessionInfo(string _parentId, int _index)
	{
		__sessionParentId = _parentId;
		__sessionIndex = _index;
	}

	/////
	/// Rules
	/////
	public bool isJudging()
	{
		return __scoringRules.isJudging();
	}

	public bool isTiming()
	{
		return __scoringRules.isTiming();
	}

	public bool isWorkout()
	{
		return __scoringRules.isWorkout();
	}

	public bool isBvaldador()
	{
		return __scoringRules.isBvaldador();
	}

	/// <summary>
	/// Results can come from heat rank only for a plain round with at most 6 per heat that does not
	/// compare total scores across rounds.
	/// </summary>
	public override bool resultOutputFromHeatRank()
	{
		if(isRoundWithSessions())
		{
			return false;
		}

		if(useTotalScoreAsSeedingOutCompareAll())
		{
			return false;
		}

		if(__nbAthletesPerHeat > 6)
		{
			return false;
		}
		return true;
	}

	/////
	/// seeding
	/////
	public List<BSEventMgtActionSeed> getSeeds()
	{
		// With reseeding, seeds 1..N are created with no source; otherwise the seeds come from the
		// source actions and are sorted.
		List<BSEventMgtActionSeed> list = new List<BSEventMgtActionSeed>();
		if(__reseed)
		{
			for(int i = 0; i < getNbPlayers(); i++)
			{
				list.Add(new BSEventMgtActionSeed(i + 1, null, i + 1, -1, false));
			}
		}
		else
		{
			for(int i = 0; i < __sources.Count; i++)
			{
				list.AddRange(__sources[i].getSeeds());
			}
			list.Sort(delegate(BSEventMgtActionSeed a, BSEventMgtActionSeed b) {
				return a.CompareTo(b);
			});
			// If sources supply fewer seeds than getNbPlayers, the list is padded with seeds whose
			// last constructor flag is true, and an error is logged.
			int missingSeeds = getNbPlayers() - list.Count;

			if(missingSeeds > 0)
			{
				// The seeding matches only 1 source, there must be errors!
				Debug.LogError("We have " + missingSeeds + " seeds missing!");

				int startAt = list.Count + 1;
				for(int i = 0; i < missingSeeds; i++)
				{
					list.Add(new BSEventMgtActionSeed(startAt++, null, startAt, -1, true));
				}
			}
			
		}

		return list;
	}

	/// <summary>
	/// Gives each heat its list of seeds in slot order, using the entry seeding to map slots to
	/// seed indexes.
	/// </summary>
	public void initParticipantSeeds(List<BSEventMgtHeat> _heats)
	{
		// When the heat list does not match getNbHeats, nothing is assigned; getNbHeats returns -1
		// for parents of sessions with separate rules, so those always return here.
		if(_heats.Count != getNbHeats())
		{
			return;
		}
		List<BSEventMgtActionSeed> seeds = getSeeds();
		int[] seedingOrder = getSeedingOrder();
		int nbPerHeat = getNbParticipantsPerHeat();
		int index = 0;
		for(int heatIndex = 0; heatIndex < _heats.Count; heatIndex++)
		{
			List<BSEventMgtActionSeed> heatSeeds = new List<BSEventMgtActionSeed>();
			for	(int participantIndex = 0; participantIndex < nbPerHeat; participantIndex++)
			{
				// Example: 2 heats of 2 with top_last seeding gives the order [0,3,1,2], so heat 1
				// gets seeds[0] and seeds[3] and heat 2 gets seeds[1] and seeds[2].
				int orderSeed = seedingOrder[index];
				BSEventMgtActionSeed seed = null;
				// A seed index past the end of the seed list leaves that slot null.
				if(orderSeed < seeds.Count)
				{
					seed = seeds[orderSeed];
				}
				heatSeeds.Add(seed);
				index++;
			}
			_heats[heatIndex].setParticipantSeeds(heatSeeds);
		}
	}


	/////
	// Session
	/////
	public override int getSessionIndex()
	{
		// Non-sessions report -1, which BuildName reads as "no session suffix".
		if(string.IsNullOrEmpty(__sessionParentId))
			return -1;
		return __sessionIndex;
	}

	/// <summary>
	/// Links a session to its parent: the session takes the parent's sources and stores itself in
	/// the parent's slot at __sessionIndex.
	/// </summary>
	public void setSessionParent(BSEventMgtAction_round _parent)
	{
		// A null parent is ignored and the session stays unlinked.
		if(_parent == null)
			return;

		__sessionParent = _parent;
		__sources = _parent.getSources();
		// The parent must already have its session array sized, or setSessionAtIndex logs an error
		// and the slot stays empty.
		_parent.setSessionAtIndex(this, __sessionIndex);
	}

	/// <summary>
	/// True when any linked session has a player count different from this parent's; empty slots
	/// are skipped.
	/// </summary>
	public bool isErrorWithSessions()
	{
		if(__sessions != null)
		{
			int nbPlayers = getNbPlayers();
			for(int i = 0; i < __sessions.Length; i++)
			{
				if(__sessions[i] != null)
				{
					if(nbPlayers != __sessions[i].getNbPlayers())
					{
						return true;
					}
				}
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// True when this session's player count differs from its parent's; unlinked rounds report
	/// false.
	/// </summary>
	public bool isErrorWithSessionParticipants()
	{
		if(__sessionParent != null)
		{
			int nbPlayers = getNbPlayers();
			int nbPlayersParent = __sessionParent.getNbPlayers();
			return nbPlayers != nbPlayersParent;
		}
		return false;
	}

	public void refreshSessions()
	{
		if(__sessions == null)
			return;

		// With separate rules each session keeps its own layout and rules, so nothing is pushed
		// down.
		if(!__sessionSeparateRules)
		{
			for(int i = 0; i < __sessions.Length; i++)
			{
				if(__sessions[i] != null)
				{
					// Each session gets its own override entry, heat layout and a rebuilt copy of
					// the parent's rules.
					__sessions[i].setRoundNameOverride(getRoundNameOverrideAt(i + 1));
					__sessions[i].setNbHeats(__nbHeats);
					__sessions[i].setNbParticipantsPerHeat(__nbAthletesPerHeat);
					__sessions[i].setRules(__scoringRules);
				}
			}
		}
	}

	public void setRules(BSEventMgtScoringRules _rules)
	{
		// The rules are exported and recreated rather than stored as given, so the new object is
		// built from the exported JSON.
		__scoringRules = BSEventMgtScoringRules.CreateFromJSON(_rules.exportRulesToJSON());
	}

	public void setNbHeats(int _nbHeats)
	{
		__nbHeats = _nbHeats;
	}

	/////
	// Session Calc
	/////
	public int getSessionCalc()
	{
		return __sessionCalc;
	}

	/////
	// Schedule
	/////
	public int getScheduleOrder()
	{
		return __scheduleOrder;
	}

	public int getScheduleArea()
	{
		return __scheduleArea;
	}

	public int getScheduleDay()
	{
		return __scheduleDay;
	}

	public string getScheduleAlternating()
	{
		return __scheduleAlternating;
	}

	public int getScheduleDuration()
	{
		return __scheduleDuration;
	}

	public void setScheduleOrder(int _order)
	{
		__scheduleOrder = _order;
	}

	public void setScheduleArea(int _area)
	{
		__scheduleArea = _area;
	}

	public void setScheduleDay(int _day)
	{
		__scheduleDay = _day;
	}

	public void setScheduleDuration(int _duration)
	{
		__scheduleDuration = _duration;
	}

	/////
	// Session Calc
	/////
	public string getSessionCalcParam()
	{
		return __sessionCalcParam;
	}

	/// <summary>
	/// Double-high only applies to judging rounds with session calc 0 or 2; otherwise it reads
	/// false whatever is stored.
	/// </summary>
	public bool getSessionCalcDoubleHigh()
	{
		if(isJudging() && (__sessionCalc == 0 || __sessionCalc == 2))
		{
			return __sessionCalcDoubleHigh;
		}
		return false;
	}

	public float getSessionScoreMax()
	{
		// Calc types 1 and 3 give 0 here, and only judging rules supply a maximum score.
		if(isJudging() && __sessionCalc != 1 && __sessionCalc != 3)
		{
			return getRules_judging().getScoreMax();
		}
		return 0;
	}

	/// <summary>
	/// Only sessions can reseed from the ranking; a round without a parent id reports false.
	/// </summary>
	public bool reseedFromRanking()
	{
		if(string.IsNullOrEmpty(__sessionParentId))
			return false;
		return __sessionReseedFromRanking;
	}

	/// <summary>
	/// Out-of-range indexes and a missing session array log an error and store nothing.
	/// </summary>
	public void setSessionAtIndex(BSEventMgtAction_round _session, int _index)
	{
		if(__sessions != null)
		{
			if(_index < __sessions.Length)
			{
				__sessions[_index] = _session;
			}
			else
			{
				Debug.LogError("We can't set the session at index " + _index + " because we only have " + __nbSessions + " sessions!");
			}
		}
		else
		{
			Debug.LogError("Trying to set a session but we're not suppose to have it!");
		}
	}

	/// <summary>
	/// Asks the parent for the next slot; past the last session, or before linking, this gives
	/// null.
	/// </summary>
	public BSEventMgtAction_round getNextSession()
	{
		if(__sessionParent != null)
		{
			return __sessionParent.getSessionAtIndex(__sessionIndex + 1);
		}
		return null;
	}

	/// <summary>
	/// A missing array or an index at or past its length gives null.
	/// </summary>
	public BSEventMgtAction_round getSessionAtIndex(int _index)
	{
		if(__sessions == null)
			return null;
		if(_index >= __sessions.Length)
			return null;
		return __sessions[_index];
	}

	/// <summary>
	/// Sessions report their parent's depth so they sit at the same level as it.
	/// </summary>
	public override int getRealDepth()
	{
		if(__sessionParent != null)
			return __sessionParent.getRealDepth();
		return base.getRealDepth();
	}



	/////
	// Heats
	/////
	public List<BSEventMgtActionHeat> getHeats(string[] _colors)
	{
		// Heat numbers start at 1 and every heat gets the same participant count and colors.
		List<BSEventMgtActionHeat> list = new List<BSEventMgtActionHeat>();
		for(int i = 0; i < __nbHeats; i ++)
		{
			list.Add(new BSEventMgtActionHeat(i + 1, __nbAthletesPerHeat, _colors));
		}
		return list;
	}

	/// <summary>
	/// Raises a heat count below 1 to 1 and a participant count below 2 to 2.
	/// </summary>
	public override void fixErrors()
	{
		if(__nbHeats < 1)
		{
			__nbHeats = 1;
		}

		if(__nbAthletesPerHeat < 2)
		{
			__nbAthletesPerHeat = 2;
		}
	}

	/// <summary>
	/// Expands __resultOutput into one destination per rank; "n|dest" repeats dest n times, e.g.
	/// "2|ranking,roundB" gives [ranking, ranking, roundB].
	/// </summary>
	protected List<string> getDestinationsPerRank()
	{
		List<string> list = new List<string>();
		List<string> byRank = ISString.DeserializeList(__resultOutput, ',');
		for(int i = 0; i < byRank.Count; i++)
		{
			if(byRank[i].Contains("|"))
			{
				// An entry with a pipe but not exactly two parts adds nothing.
				List<string> sub = ISString.DeserializeList(byRank[i], '|');
				if(sub.Count == 2)
				{
					int repeat = ISString.ParseInt(sub[0], 0);
					string str = sub[1];
					for(int j = 0; j < repeat; j++)
					{
						list.Add(str);
					}
				}
			}
			else
			{
				list.Add(byRank[i]);
			}
		}

		return list;
	}

	/// <summary>
	/// Falls back to the best-round rank when no advancement rank exists, and to 0 when that is
	/// negative too.
	/// </summary>
	public int getRankForNeed2()
	{
		int rank = getRankToAdvance();
		if(rank < 0)
		{
			int bestRank = getRankToBestRound();
			rank = bestRank >= 0 ? bestRank : 0;
		}
		return rank;
	}

	/// <summary>
	/// Computes the advancement rank from the destination list once and caches it until setValues
	/// changes the output.
	/// </summary>
	public int getRankToAdvance()
	{
		// Try to find some betters of this round
		if(__rankToAdvance == -2)
		{
			List<string> list = getDestinationsPerRank();
			int nbDest2 = 0;
			int nbDest1 = 0;
			// Is it the last heat?
			int lastHeatIndex = -1;
			for(int i = 0; i < list.Count; i++)
			{
				// "ranking" entries count toward nbDest1, and the index of the first one is kept;
				// any other destination counts toward nbDest2.
				if(list[i] == "ranking")
				{
					nbDest1 ++;
					if(lastHeatIndex == -1)
					{
						lastHeatIndex = i;
					}
				}
				else
				{
					nbDest2 ++;
				}
			}

			// Example: [roundB, roundB, ranking, ranking] has both kinds with the first ranking at
			// index 2, giving 1; all non-ranking gives -3; all ranking or an empty list gives -1.
			if(nbDest2 > 0 && nbDest1 == 0)
			{
				// no one goes to ranking
				__rankToAdvance = -3;
			}
			else if(nbDest1 > 0 && nbDest2 > 0)
			{
				// someone finishes 1st and somone goes to another round
				__rankToAdvance = lastHeatIndex - 1;
			}
			else
			{
				// Everyone goes to ranking, maybe another round will need to know the ranking
				__rankToAdvance = -1;
			}
		}
		return __rankToAdvance;
	}

	/// <summary>
	/// Counts how many entries after the first share its destination, cached like getRankToAdvance.
	/// </summary>
	public int getRankToBestRound()
	{
		// Try to find some betters of this round
		if(__rankToBestRound == -2)
		{
			List<string> list = getDestinationsPerRank();
			int rankToBestRound = -1;
			if(list.Count > 0)
			{
				// Example: [roundB, roundB, ranking] gives 1; a single entry gives 0; an empty
				// list gives -1.
				rankToBestRound = 0;
				string first = list[0];
				for(int i = 1; i < list.Count; i++)
				{
					if(list[i] == first)
					{
						rankToBestRound ++;
					}
					else
					{
						break;
					}
				}
			}
			__rankToBestRound = rankToBestRound;
		}
		return __rankToBestRound;
	}

	/// <summary>
	/// Parents of sessions with separate rules take the largest session player count; any other
	/// round has heats × participants, e.g. 4 × 3 = 12.
	/// </summary>
	public override int getNbPlayers()
	{
		if(isRoundWithSessions() && getSessionSeparateRules())
		{
			int max = 0;
			for(int i = 0; i < __sessions.Length; i++)
			{
				if(__sessions[i] != null)
				{
					int nbPlayers = __sessions[i].getNbPlayers();
					if(nbPlayers > max)
					{
						max = nbPlayers;
					}
				}
			}
			return max;
		}
		else
		{
			return __nbHeats * __nbAthletesPerHeat;
		}
	}

	/// <summary>
	/// Starts the recursive count with an empty visited list.
	/// </summary>
	public int getLastRank()
	{
		List<BSEventMgtAction_round> roundsDone = new List<BSEventMgtAction_round>();
		return getLastRank(ref roundsDone);
	}

	/// <summary>
	/// Parses the prize string once and pads it with zeros up to the heat size, e.g. "1000,500"
	/// with 4 per heat gives [1000,500,0,0]; longer lists keep all their entries.
	/// </summary>
	public List<int> getPrizeMoney()
	{
		if(__prizeMoney == null)
		{
			__prizeMoney = ISString.DeserializeListToInt(__resultPrizeMoney, ',');
			int nbPrizeMoney = __nbAthletesPerHeat - __prizeMoney.Count;
			for(int i = 0; i < nbPrizeMoney; i++)
			{
				__prizeMoney.Add(0);
			}
		}
		return __prizeMoney;
	}
	/// <summary>
	/// Builds one dictionary per heat position; positions beyond the parsed list, or with an empty
	/// entry, get an empty dictionary.
	/// </summary>
	public List<Dictionary<string, int>> getTourPoints()
	{
		if(__tourPoints == null)
		{
			__tourPoints = new List<Dictionary<string, int>>();
			List<string> byRank = ISString.DeserializeList(__resultTourPoints, ',');
			for(int i = 0; i < __nbAthletesPerHeat; i++)
			{
				Dictionary<string, int> dic = new Dictionary<string, int>();
				if(i < byRank.Count && !string.IsNullOrEmpty(byRank[i]))
				{
					// Each entry is split with ']' and '[' into type and value pairs; empty keys
					// are skipped and values that fail to parse become 0.
					Dictionary<string, string> valuesByType = ISString.DeserializeDictionary(byRank[i], ']', '[');
					foreach(KeyValuePair<string, string> pair in valuesByType)
					{
						if(!string.IsNullOrEmpty(pair.Key))
						{
							dic.Add(pair.Key, ISString.ParseInt(pair.Value, 0));
						}
					}
				}
				__tourPoints.Add(dic);
			}
		}
		return __tourPoints;
	}

	/// <summary>
	/// Adds the places this round finishes directly to those of every destination; the visited list
	/// stops a round from being counted twice.
	/// </summary>
	public override int getLastRank(ref List<BSEventMgtAction_round> _roundsDone)
	{
		if(_roundsDone.Contains(this))
		{
			return 0;
		}

		_roundsDone.Add(this);
		int ret = 0;

		int advanceTo = getRankToAdvance();
		// With no ranking destination (-3) this round adds nothing itself. Otherwise, e.g.
		// advancement rank 1, 4 per heat and 2 heats gives 2 × (4 − 2) = 4.
		if(advanceTo != -3)
		{
			advanceTo++;
			int rankToAdvance = __nbAthletesPerHeat - advanceTo;
			ret = __nbHeats * rankToAdvance;
		}
		for(int i = 0; i < __destinations.Count; i++)
		{
			int ret2 = __destinations[i].getLastRank(ref _roundsDone);
			ret += ret2;
		}

		return ret;
	}

	public override bool isRoundWithSessions()
	{
		return __nbSessions > 0;
	}

	public override bool isSession()
	{
		return !string.IsNullOrEmpty(__sessionParentId);
	}

	public bool getSessionSeparateRules()
	{
		return __sessionSeparateRules;
	}

	public override string getSessionParentId()
	{
		return __sessionParentId;
	}

	public override void setSessionParentId(string _id)
	{
		__sessionParentId = _id;
	}

	public BSEventMgtAction_round getSessionParent()
	{
		return __sessionParent;
	}

	/// <summary>
	/// Builds the key list from the current layout and ids, then stores its localized form.
	/// </summary>
	public void initRoundName(int _depth)
	{
		__roundName = BuildName(__nbHeats, _depth, __subEvent, getUniversalRoundId(), getSessionIndex());
		__roundName = LocalizeName(__roundName);
	}

	/// <summary>
	/// Returns an override when given; otherwise "subEventKey|roundKey", plus "|sessionKey" for
	/// sessions, made only of localization keys.
	/// </summary>
	public static string BuildName(int _nbHeats, int _depth, string _subEvent, string _universalRoundId = "", int _sessionIndex = -1, string _overrideName = "")
	{
		if(!ISString.IsEmpty(_overrideName))
		{
			return _overrideName;
		}

		// Only trials get their own sub-event key; repechage uses the main key.
		string str = _subEvent == SUBEVENT_TRIAL ? "common_sub_event_trial" : "common_sub_event_main";
		string roundName = "";
		if(_nbHeats == 1)
		{
			if(_subEvent == SUBEVENT_REPECHAGE)
			{
				roundName = "common_round_name_podium_final";
			}
			else
			{
				// Universal ids start with "m1" for the last main round, so a single-heat last
				// round that is not a session becomes the final; other single-heat rounds are
				// numbered by depth.
				if(_universalRoundId.StartsWith("m1") && _sessionIndex == -1)
				{
					roundName = "common_round_name_final";
				}
				else
				{
					roundName = "common_round_name_round_" + _depth.ToString();
				}
			}
		}
		else if(_nbHeats == 2)
		{
			if(_subEvent == SUBEVENT_REPECHAGE)
			{
				roundName = "common_round_name_round_" + _depth.ToString();
			}
			else
			{
				if(_universalRoundId.StartsWith("m2") && _sessionIndex == -1)
				{
					roundName = "common_round_name_semifinal";
				}
				else
				{
					roundName = "common_round_name_round_" + _depth.ToString();
				}
			}
		}
		else if(_nbHeats == 4 && _universalRoundId.StartsWith("m3"))
		{
			if(_universalRoundId.StartsWith("m3") && _sessionIndex == -1)
			{
				roundName = "common_round_name_quarterfinal";
			}
			else
			{
				roundName = "common_round_name_round_" + _depth.ToString();
			}
		}
		else
		{
			roundName = "common_round_name_round_" + _depth.ToString();
		}


		string list = str + "|" + roundName;
		// Example: session index 0 of a last-round final gives
		// "common_sub_event_main|common_round_name_final|common_round_name_session_1".
		if(_sessionIndex >= 0)
		{
			list += "|common_round_name_session_" + (_sessionIndex + 1).ToString();
		}
		return list;
	}

	/// <summary>
	/// Turns a key list from BuildName into display text; a string without pipes is localized as a
	/// single key.
	/// </summary>
	public static string LocalizeName(string _roundName)
	{
		string ret = "";
		string[] roundSplit = _roundName.Split('|');
		if(roundSplit.Length == 1)
		{
			ret = ISLocalization.Localize(_roundName);
		}
		else if(roundSplit.Length >= 2)
		{
			// The main sub-event is left out of the display, so only trial names carry a prefix.
			if(roundSplit[0] != "common_sub_event_main")
			{
				ret = ISLocalization.Localize(roundSplit[0]) + " | ";
			}
			// Numbered round keys are localized through the base key with the number replaced in,
			// e.g. "...round_2" becomes the round key with 2.
			if(roundSplit[1].StartsWith("common_round_name_round_"))
			{
				ret += ISLocalization.LocalizeAndReplace("common_round_name_round_",ISString.ParseInt(roundSplit[1].Replace("common_round_name_round_", ""), 0));
			}
			else
			{
				ret += ISLocalization.Localize(roundSplit[1]);
			}

			// Only a third part is read; any further parts are ignored.
			if(roundSplit.Length == 3)
			{
				if(roundSplit[2].StartsWith("common_round_name_session_"))
				{
					ret += " | " + ISLocalization.LocalizeAndReplace("common_round_name_session_", ISString.ParseInt(roundSplit[2].Replace("common_round_name_session_", ""), 0));
				}
				else
				{
					ret += " | " + ISLocalization.Localize(roundSplit[2]);
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Entry 0 of the override list wins over the built name.
	/// </summary>
	public string getRoundName()
	{
		string str = getRoundNameOverrideAt(0);
		if(ISString.IsEmpty(str))
			return __roundName;
		return str;
	}

	public bool isTrial()
	{
		return __subEvent == SUBEVENT_TRIAL;
	}

	public string getSubEvent()
	{
		return __subEvent;
	}

	/// <summary>
	/// A round reseeds when its own flag is set, or when it is a session set to reseed from the
	/// ranking.
	/// </summary>
	public bool mustReseed()
	{
		if(__reseed)
		{
			return true;
		}
		else if(isSession() && __sessionReseedFromRanking)
		{
			return true;
		}
		return false;
	}

	public bool getReseedFromTrialRank()
	{
		return __reseedUseTrialRank;
	}

	/// <summary>
	/// Computes the id once: "m" plus the reverse depth for main rounds within 4 rounds of the end,
	/// otherwise "o_" + sub-event + "_" + depth, with "s" + index appended for sessions.
	/// </summary>
	public string getUniversalRoundId()
	{
		if(__universalRoundId == "")
		{
			if(__subEvent == SUBEVENT_MAIN_EVENT)
			{
				int rdr = getRoundDepthReverse(BSEventMgtAction_round.SUBEVENT_MAIN_EVENT);
				if(rdr <= 4)
				{
					__universalRoundId = "m" + rdr.ToString();
				}
			}

			if(__universalRoundId == "")
			{
				__universalRoundId = "o_" + __subEvent + "_" + getRoundDepth("");
			}

			// Example: the second session (index 1) of the last main round gets "m1s1".
			if(!string.IsNullOrEmpty(__sessionParentId))
			{
				__universalRoundId += "s" + __sessionIndex.ToString();
			}
		}
		return __universalRoundId;
	}

	/// <summary>
	/// Counts rounds of the given sub-event from the start of the tree to here, taking the deepest
	/// source; repechage counts as main, and sessions use their parent's depth.
	/// </summary>
	public override int getRoundDepth(string _subEvent = "")
	{
		if(__sessionParent != null)
		{
			return __sessionParent.getRoundDepth(_subEvent);
		}

		string subEvent = __subEvent == SUBEVENT_REPECHAGE ? SUBEVENT_MAIN_EVENT : __subEvent;
		// An empty argument means this round's own sub-event.
		if(_subEvent == "")
		{
			return getRoundDepth(subEvent);
		}

		int include = 0;
		if(_subEvent == subEvent)
		{
			include = 1;
		}
		int maxDepth = 0;
		for(int i = 0; i < __sources.Count; i++)
		{
			int depth = __sources[i].getRoundDepth(_subEvent);
			if(depth > maxDepth)
			{
				maxDepth = depth;
			}
		}

		// Example: a main round whose deepest main source has depth 1 reports 2.
		include += maxDepth;
		return include;
	}

	/// <summary>
	/// Mirror of getRoundDepth toward the destinations: counts matching rounds from here to the
	/// deepest end, including this one when it matches.
	/// </summary>
	public override int getRoundDepthReverse(string _subEvent)
	{
		if(__sessionParent != null)
		{
			return __sessionParent.getRoundDepthReverse(_subEvent);
		}

		int maxDepth = 0;
		for(int i = 0; i < __destinations.Count; i++)
		{
			int depth = __destinations[i].getRoundDepthReverse(_subEvent);
			if(depth > maxDepth)
			{
				maxDepth = depth;
			}
		}
		if(__subEvent == _subEvent)
		{
			return maxDepth + 1;
		}
		return maxDepth;
	}

	public void setNbParticipantsPerHeat(int _nb)
	{
		__nbAthletesPerHeat = _nb;
	}

	/// <summary>
	/// -1 marks that a parent with separate session rules has no single value; this and the two
	/// methods below share that rule.
	/// </summary>
	public override int getNbParticipantsPerHeat()
	{
		if(isRoundWithSessions() && getSessionSeparateRules())
		{
			return -1;
		}
		return __nbAthletesPerHeat;
	}

	public override int getNbHeats()
	{
		if(isRoundWithSessions() && getSessionSeparateRules())
		{
			return -1;
		}
		return __nbHeats;
	}

	public int getHeatDuration()
	{
		if(isRoundWithSessions() && getSessionSeparateRules())
		{
			return -1;
		}
		return __scoringRules.getHeatDuration();
	}

	/// <summary>
	/// A parent with separate rules sums its sessions; otherwise heats × heat duration × sessions,
	/// e.g. 3 × 20 × 2 = 120.
	/// </summary>
	public override int getTotalDuration()
	{
		if(isRoundWithSessions() && getSessionSeparateRules())
		{
			int sum = 0;
			for(int i = 0; i < __sessions.Length; i++)
			{
				if(__sessions[i] != null)
				{
					sum += __sessions[i].getTotalDuration();
				}
			}
			return sum;
		}
		int heatDuration = getHeatDuration();
		// A zero heat duration falls back to the manually entered schedule duration.
		if(heatDuration == 0)
		{
			return getScheduleDuration();
		}
		else
		{
			int sum = heatDuration * __nbHeats;
			if(__nbSessions > 0)
			{
				sum *= __nbSessions;
			}
			return sum;
		}
	}

	public int getNbSessions()
	{
		return __nbSessions;
	}

	public int getStatus()
	{
		return __status;
	}

	public void setStatus(int _status)
	{
		__status = _status;
	}

	/// <summary>
	/// Status 5 is over, 2 live, 1 upcoming, and 0 or any other value on hold.
	/// </summary>
	public BSOrganizationEvent.Status getRealStatus()
	{
		if(__status == 5)
		{
			return BSOrganizationEvent.Status.over;
		}
		if(__status == 2)
		{
			return BSOrganizationEvent.Status.live;
		}
		if(__status == 0)
		{
			return BSOrganizationEvent.Status.onhold;
		}
		if(__status == 1)
		{
			return BSOrganizationEvent.Status.upcoming;
		}
		return BSOrganizationEvent.Status.onhold;
	}


	/////
	// forms
	/////
	public override Dictionary<string, string> getValues()
	{
		// Form keys differ from the JSON keys; setValues reads these same names back.
		Dictionary<string, string> ret = base.getValues();

		ret.Add("sub_event", __subEvent);
		ret.Add("round_name", __roundNameOverride);
		ret.Add("nb_heats", __nbHeats.ToString());
		ret.Add("nb_riders_per_heat", __nbAthletesPerHeat.ToString());
		ret.Add("seeding_type", __seedingType.ToString());
		ret.Add("seeding_order", __seedingOrder.ToString());
		ret.Add("seeding_custom", __seedingCustom);
		ret.Add("reseed", __reseed ? "1" : "0");
		ret.Add("reseed_use_trial_rank", __reseedUseTrialRank ? "1" : "0");
		ret.Add("seeding_swap", __seedingSwapSeed ? "1" : "0");
		ret.Add("seeding_out_pts", __seedingOutUsePts ? "1" : "0");
		ret.Add("seeding_out_pts_compareall", __seedingOutUsePtsCompareAll ? "1" : "0");

		ret.Add("schedule_order", __scheduleOrder.ToString());
		ret.Add("schedule_area", __scheduleArea.ToString());
		ret.Add("schedule_day", __scheduleDay.ToString());
		ret.Add("schedule_duration", __scheduleDuration.ToString());
		ret.Add("schedule_alternating", __scheduleAlternating);

		ret.Add("session_active", __nbSessions > 0 ? "1" : "0");
		ret.Add("session_nb", __nbSessions.ToString());
		ret.Add("session_separate_rules", __sessionSeparateRules ? "1" : "0");
		ret.Add("session_calc", __sessionCalc.ToString());
		ret.Add("session_param", __sessionCalcParam);
		ret.Add("session_doublehigh", __sessionCalcDoubleHigh ? "1" : "0");
		ret.Add("session_reseed", __sessionReseedFromRanking ? "1" : "0");

		// The rules add their own form values, and the raw output string is written last.
		ret = __scoringRules.getValues(ret);
		ret.Add("output", __resultOutput);

		return ret;
	}


	/// <summary>
	/// Applies form values over the current ones; keys that are absent leave fields as they were,
	/// except the session fields.
	/// </summary>
	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);

		// The old layout is kept so a change in heats or per-heat count can be detected at the
		// end.
		int oldNbHeats = __nbHeats;
		int oldNbAthletes = __nbAthletesPerHeat;

		__scoringRules.setValues(_values);

		if(_values.ContainsKey("sub_event"))
		{
			__subEvent = _values["sub_event"];
		}

		if(_values.ContainsKey("round_name"))
		{
			__roundNameOverride = _values["round_name"];
		}

		if(_values.ContainsKey("nb_heats"))
		{
			__nbHeats = ISString.ParseInt(_values["nb_heats"], 0);
		}

		if(_values.ContainsKey("nb_riders_per_heat"))
		{
			__nbAthletesPerHeat = ISString.ParseInt(_values["nb_riders_per_heat"], 0);
		}
		if(_values.ContainsKey("seeding_type"))
		{
			__seedingType = StringToSeedingType(_values["seeding_type"]);
		}
		if(_values.ContainsKey("seeding_order"))
		{
			__seedingOrder = StringToSeedingOrder(_values["seeding_order"]);
		}
		if(_values.ContainsKey("reseed"))
		{
			__reseed = _values["reseed"] == "1";
		}
		if(_values.ContainsKey("reseed_use_trial_rank"))
		{
			__reseedUseTrialRank = _values["reseed_use_trial_rank"] == "1";
		}
		if(_values.ContainsKey("seeding_swap"))
		{
			__seedingSwapSeed = _values["seeding_swap"] == "1";
		}
		if(_values.ContainsKey("seeding_out_pts"))
		{
			__seedingOutUsePts = _values["seeding_out_pts"] == "1";
		}
		if(_values.ContainsKey("seeding_out_pts_compareall"))
		{
			__seedingOutUsePtsCompareAll = _values["seeding_out_pts_compareall"] == "1";
		}
		if(_values.ContainsKey("seeding_custom"))
		{
			__seedingCustom = _values["seeding_custom"];
		}

		if(_values.ContainsKey("schedule_order"))
		{
			__scheduleOrder = ISString.ParseInt(_values["schedule_order"], 0);
		}

		if(_values.ContainsKey("schedule_area"))
		{
			__scheduleArea = ISString.ParseInt(_values["schedule_area"], 0);
		}
		
		if(_values.ContainsKey("schedule_day"))
		{
			__scheduleDay = ISString.ParseInt(_values["schedule_day"], 0);
		}

		if(_values.ContainsKey("schedule_duration"))
		{
			__scheduleDuration = ISString.ParseInt(_values["schedule_duration"], 0);
		}

		if(_values.ContainsKey("schedule_alternating"))
		{
			__scheduleAlternating = _values["schedule_alternating"];
		}


		// Session settings reset first, so without session_active set to 1 the round ends up with
		// no sessions.
		__nbSessions = 0;
		__sessionSeparateRules = false;
		if(_values.ContainsKey("session_active"))
		{
			if(ISString.ParseInt(_values["session_active"], 0) == 1)
			{
				if(_values.ContainsKey("session_nb"))
				{
					__nbSessions = ISString.ParseInt(_values["session_nb"], 0);
				}

				if(_values.ContainsKey("session_separate_rules"))
				{
					__sessionSeparateRules = ISString.ParseInt(_values["session_separate_rules"], 0) == 1;
				}
			}
		}
		// The session array is reallocated every time, so previously linked sessions must register
		// again through setSessionParent.
		if(__nbSessions > 0)
		{
			__sessions = new BSEventMgtAction_round[__nbSessions];
		}
		else
		{
			__sessions = null;
		}

		if(_values.ContainsKey("session_calc"))
		{
			__sessionCalc = ISString.ParseInt(_values["session_calc"], 0);
		}

		if(_values.ContainsKey("session_param"))
		{
			__sessionCalcParam = _values["session_param"];
		}

		if(_values.ContainsKey("session_doublehigh"))
		{
			__sessionCalcDoubleHigh = _values["session_doublehigh"] == "1";
		}

		if(_values.ContainsKey("session_reseed"))
		{
			__sessionReseedFromRanking = _values["session_reseed"] == "1";
		}
		
		if(_values.ContainsKey("output"))
		{
			__resultOutput = _values["output"];
			// A new output invalidates both cached ranks so they are recomputed from the new
			// destinations.
			__rankToAdvance = -2;
			__rankToBestRound = -2;
		}

		// Cached prize money, tour points and seeding are cleared so they rebuild from the new
		// settings.
		__tourPoints = null;
		__prizeMoney = null;

		resetSeedingArrays();

		// A custom seeding only fits the layout it was made for, so a layout change returns to
		// top_last with no custom string.
		if(oldNbHeats != __nbHeats || oldNbAthletes != __nbAthletesPerHeat)
		{
			__seedingType = SeedingType.top_last;
			__seedingCustom = "";
		}
	}


	//seeding out for standard data
	//Special case is comparing all (cvomparing it to other rounds) AND nb of players <= 6
	public bool getHeatAndRankForOutputSeed(int _seed, ref int _heatIndex, ref int _rank)
	{
		// Finds where a seed ends up: a heat index and position in that heat, or the main-ranking
		// marker when total scores decide the output.
		if(__seedingOutUsePts)
		{
			//-1001 means it's the main ranking we are talking about
			_heatIndex = -1001;
			_rank = _seed;
			return true;
		}

		// Example: with 4 per heat, a seed at position 6 of the output order lands in heat 1 at
		// rank 2; a seed not in the order returns false.
		int[] order = getSeedingOutOrder();
		int tempRank = -1;
		for(int i = 0; i < order.Length; i++)
		{
			if(order[i] == _seed)
			{
				tempRank = i;
				break;
			}
		}
		if(tempRank != -1)
		{
			_heatIndex = Mathf.FloorToInt(tempRank / __nbAthletesPerHeat);
			_rank = tempRank - _heatIndex * __nbAthletesPerHeat;
			return true;
		}
		return false;
	}

	////
	/// Seeding function
	////
	public void setSeedingCustomFull(int[] _seeding)
	{
		// The custom string is stored even when validation reports missing seeds; the errors are
		// only logged.
		__seedingType = BSEventMgtAction_round.SeedingType.custom_full;
		__seedingCustom = ISString.Serialize(_seeding, ',');

		if(BSEventMgtAction_round.ValidateSeeding(_seeding) > 0)
		{
			Debug.LogError(getInternalName() + " seeding errors: " + __seedingCustom);
		}

		resetSeedingArrays();
	}

	/// <summary>
	/// Must be called after any seeding setting changes; the plain seeding setters do not call it.
	/// </summary>
	public void resetSeedingArrays()
	{
		__seeding = null;
		__seedingOut = null;
	}

	/// <summary>
	/// Built on first use from the current seeding settings and kept until resetSeedingArrays.
	/// </summary>
	public int[] getSeedingOrder()
	{
		if(__seeding == null)
		{
			__seeding = buildSeeding(__seedingType, __seedingCustom, __seedingOrder, __seedingSwapSeed);
		}
		return __seeding;
	}

	/// <summary>
	/// Counts how many values in 0..n−1 are absent from the array, e.g. [0,2,2] misses 1 and gives
	/// 1.
	/// </summary>
	public static int ValidateSeeding(int[] _seeding)
	{
		int nbErrors = 0;
		for(int i = 0; i < _seeding.Length; i++)
		{
			bool findIndex = false;
			for(int j = 0; j < _seeding.Length; j++)
			{
				if(_seeding[j] == i)
				{
					findIndex = true;
					break;
				}
			}
			if(!findIndex)
			{
				Debug.LogError("Can't find seed:" + i);
				nbErrors ++;
			}
		}
		return nbErrors;
	}

	/// <summary>
	/// Static form of buildSeeding's table path: sequence gives plain order, any other type expands
	/// its top seeds through GetCompleteSeedingFromTopSeed.
	/// </summary>
	public static int[] GetCompleteSeedingForType(BSEventMgtAction_round.SeedingType _type, int _nbHeats, int _nbAthletesPerHeat, bool _swapSeed = false)
	{
		if(_type == SeedingType.sequence)
		{
			return BuildSequenceSeeding(_nbHeats, _nbAthletesPerHeat);
		}
		else
		{
			int[] seedingTopSeed = GetSeedingForType(_type, _nbHeats);
			return GetCompleteSeedingFromTopSeed(seedingTopSeed, _nbAthletesPerHeat, _swapSeed);
		}		
	}

	/// <summary>
	/// Picks a base seeding in this order: a full custom array of the right length, a custom top
	/// order with one entry per heat, the top_first/top_last table, sequence, and finally
	/// SortParticipantsForSeed.
	/// </summary>
	public int[] buildSeeding(SeedingType _type, string _custom, SeedingOrder _order, bool _swap)
	{
		int[] seeding = null;
		int[] topOrder = null;
		if(!string.IsNullOrEmpty(_custom))
		{
			if(_type == SeedingType.custom_full)
			{
				seeding = ISString.SplitToInt(_custom, ',');
				// A full custom array of the wrong length is logged and the remaining branches are
				// used instead.
				if(seeding.Length == getNbPlayers())
				{
					return CleanSeeding(seeding);
				}
				else
				{
					Debug.LogError("Error: Seeding Custom Full str= " + _custom  + ", => length= " + seeding.Length);
				}
			}
			else if(_type == SeedingType.custom)
			{
				topOrder = ISString.SplitToInt(_custom, ',');
				if(topOrder.Length != __nbHeats)
				{
					// should never happen
					topOrder = null;
				}
			}
		}

		if(topOrder == null)
		{
			if(_type == SeedingType.top_first || _type == SeedingType.top_last)
			{
				// GetSeedingForType returns null for heat counts it has no table for, so such
				// rounds reach SortParticipantsForSeed.
				topOrder = GetSeedingForType(_type, __nbHeats);
			}
		}
		if(topOrder != null)
		{
			seeding = GetCompleteSeedingFromTopSeed(topOrder, __nbAthletesPerHeat, _swap);
		}
		else if(_type == SeedingType.sequence)
		{
			seeding = BuildSequenceSeeding(__nbHeats, __nbAthletesPerHeat);
		}
		else
		{
			seeding = SortParticipantsForSeed(__nbHeats, __nbAthletesPerHeat);
		}
		
		// The order setting is applied after the base seeding, and the result is shifted so its
		// smallest value is 0.
		if(_order == SeedingOrder.previous_order)
		{
			seeding = sortSeedingFromPreviousRounds(seeding);
		}
		else if(_order == SeedingOrder.start_last)
		{
			seeding = reverseSeeds(seeding);
		}

		return CleanSeeding(seeding);
	}

	/// <summary>
	/// Expands one top seed per heat into full heats by pairing seeds from both ends of each block
	/// of 2×heats; e.g. top [0,1] with 2 per heat gives [0,3,1,2].
	/// </summary>
	public static int[] GetCompleteSeedingFromTopSeed(int[] _topSeed, int _nbPlayersPerHeat, bool _swap = false)
	{
		// With 1 per heat the top seeds are the whole seeding and the same array is returned.
		if(_nbPlayersPerHeat == 1)
		{
			return _topSeed;
		}

		int nbHeats = _topSeed.Length;
		int[] seeding = new int[nbHeats * _nbPlayersPerHeat];
		for(int i = 0; i < nbHeats; i++)
		{
			if(!_swap)
			{
				int nbPasses = Mathf.FloorToInt(_nbPlayersPerHeat / 2);
				for(int j = 0; j < nbPasses; j++)
				{
					int seed = j * 2 * nbHeats + _topSeed[i];
					int reverseSeed = j * 2 * nbHeats + 2 * nbHeats - _topSeed[i] - 1;
					seeding[i * _nbPlayersPerHeat + j * 2] = seed;
					seeding[i * _nbPlayersPerHeat + j * 2 + 1] = reverseSeed;
				}
				// Odd heat sizes fill the last slot from the end of the range; e.g. top [0,1] with
				// 3 per heat gives [0,3,5,1,2,4].
				if(nbPasses * 2 < _nbPlayersPerHeat)
				{
					// odd number
					seeding[i * _nbPlayersPerHeat + _nbPlayersPerHeat - 1] = nbHeats * _nbPlayersPerHeat - _topSeed[i] - 1;
				}
			}
			else
			{
				// Swap mode spreads seeds heat by heat, e.g. top [0,1] with 3 per heat gives
				// [0,2,4,1,3,5].
				for(int j = 0; j < _nbPlayersPerHeat; j++)
				{
					seeding[i * _nbPlayersPerHeat + j] = _topSeed[i] + j * nbHeats;			
				}
			}
		}
		return seeding;
	}

	/// <summary>
	/// Reverses the seeds inside each heat, e.g. [0,3,1,2] becomes [3,0,2,1].
	/// </summary>
	protected int[] reverseSeeds(int[] _seeding)
	{
		int[] list = new int[_seeding.Length];
		for(int i = 0; i < __nbHeats; i++)
		{
			int st = i * __nbAthletesPerHeat;
			for(int j = 0; j < __nbAthletesPerHeat; j++)
			{
				list[st + j] = _seeding[st + __nbAthletesPerHeat - 1 - j];
			}
		}

		return list;
	}

	/// <summary>
	/// Keeps each heat's members but orders them as they appear in the previous rounds' output;
	/// with no previous round order the seeding is returned unchanged.
	/// </summary>
	protected int[] sortSeedingFromPreviousRounds(int[] _seeding)
	{
		int[] previousOrder = getPreviousRoundSeedingOrder();
		if(previousOrder == null)
		{
			return _seeding;
		}
		int[] list = new int[_seeding.Length];

		for(int i = 0; i < __nbHeats; i++)
		{
			for(int j = 0; j < __nbAthletesPerHeat; j++)
			{
				for(int k = 0; k < previousOrder.Length; k++)
				{
					bool found = false;
					if(previousOrder[k] != -1)
					{
						for(int l = 0; l < __nbAthletesPerHeat; l++)
						{
							if(previousOrder[k] == _seeding[i * __nbAthletesPerHeat + l])
							{
								list[i * __nbAthletesPerHeat + j] = previousOrder[k];
								// Used entries are marked -1 in the previous order, so a seed is
								// never placed twice.
								previousOrder[k] = -1;
								found = true;
								break;
							}
						}
						if(found)
						{
							break;
						}
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Builds one order of previous finishers: non-round sources reserve the first slots by their
	/// rider count, then each source round adds its clipped output order, and gaps are filled by
	/// AddMissingSeeds.
	/// </summary>
	protected int[] getPreviousRoundSeedingOrder()
	{
		int[] list = ISUtils.CreateArray(getNbPlayers(), -1);
		int missingIndex = 0;
		List<BSEventMgtAction_round> sourcesRounds = new List<BSEventMgtAction_round>();
		Dictionary<string, BSEventMgtAthleteSource> srcDic = new Dictionary<string, BSEventMgtAthleteSource>();
		for(int i = 0; i < __sources.Count; i++)
		{
			BSEventMgtAction action = __sources[i].getSourceActionObject();
			if(action != null)
			{
				if(action.isRound())
				{
					sourcesRounds.Add(action as BSEventMgtAction_round);
					srcDic.Add(action.getId(), __sources[i]);
				}
				else
				{
					missingIndex += __sources[i].getNbRidersSet();
				}
			}
		}
		// Returns null when no source is a round, which keeps the current seeding in
		// sortSeedingFromPreviousRounds.
		if(sourcesRounds.Count == 0)
		{
			return null;
		}

		// We sort the round starting the sorting from the last one
		sourcesRounds.Sort(delegate(BSEventMgtAction_round _a, BSEventMgtAction_round _b) { return _b.CompareTo(_a); });
		for(int i = 0; i < sourcesRounds.Count; i++)
		{
			int[] seedingOutOrder = sourcesRounds[i].getSeedingOutOrder();
			int[] clip = srcDic[sourcesRounds[i].getId()].clipSeeding(seedingOutOrder);
			for(int j = 0; j < clip.Length; j++)
			{
				// Values beyond the player count are dropped so the list never overflows.
				if(missingIndex < list.Length)
					list[missingIndex ++] = clip[j];
			}
		}
		AddMissingSeeds(ref list);
		return list;
	}

	/// <summary>
	/// Orders rounds by day, then area, then schedule order, then event id, and within one event by
	/// CompareTo.
	/// </summary>
	public int CompareToSchedule(BSEventMgtAction_round _bItem)
	{
		if(_bItem == null)
		{
			return 1;
		}
		if(_bItem == this)
		{
			return 0;
		}

		//Day
		int day1 = getScheduleDay();
		int day2 = _bItem.getScheduleDay();
		if(day1 == day2)
		{
			//Area
			int area1 = getScheduleArea();
			int area2 = _bItem.getScheduleArea();
			if(area1 == area2)
			{
				//Order
				int order1 = getScheduleOrder();
				int order2 = _bItem.getScheduleOrder();
				if(order1 == order2)
				{
					//Competition
					string id1 = getEventId();
					string id2 = _bItem.getEventId();
					if(id1 == id2)
					{
						//Round depth
						return CompareTo(_bItem);
					}
					else
					{
						//no order for competition
						return id1.CompareTo(id2);
					}
				}
				else
				{
					// An order of 0 sorts after any set order.
					if(order2 == 0)
						return -1;
					if(order1 == 0)
						return 1;
					return order1.CompareTo(order2);
				}
			}
			else
			{
				return area1.CompareTo(area2);
			}
		}
		else
		{
			// A day of 0 or below sorts after any set day, e.g. day 2 against day 0 gives -1.
			if(day2 <= 0 && day1 > 0)
			{
				return -1;
			}
			if(day1 <= 0 && day2 > 0)
			{
				return 1;
			}
			return day1.CompareTo(day2);
		}
	}

	public bool useTotalScoreAsSeedingOut()
	{
		return __seedingOutUsePts;
	}

	public bool useTotalScoreAsSeedingOutCompareAll()
	{ 
		return __seedingOutUsePtsCompareAll;
	}

	public void setTotalScoreAsSeedingOut(bool _on)
	{
		__seedingOutUsePts = _on;
	}
	public void setTotalScoreAsSeedingOutCompareAll(bool _on)
	{
		__seedingOutUsePtsCompareAll = _on;
	}



	/// <summary>
	/// Built once from the entry seeding and cached; a parent of sessions uses plain order 0..n−1.
	/// </summary>
	public int[] getSeedingOutOrder()
	{
		if(__seedingOut == null)
		{
			if(isRoundWithSessions())
			{
				int nbPlayers = __nbHeats * __nbAthletesPerHeat;
				__seedingOut = new int[nbPlayers];
				for(int i = 0; i < nbPlayers; i++)
				{
					__seedingOut[i] = i;
				}
			}
			else
			{
				int[] topSeedingPerPlayers = getSeedingOrder();
				__seedingOut = GenerateOutputSeeding(topSeedingPerPlayers, __nbHeats, __nbAthletesPerHeat);
			}
		}
		return __seedingOut;
	}


	/// <summary>
	/// Shifts all values in place so the smallest becomes 0, e.g. [1,4,2] becomes [0,3,1].
	/// </summary>
	public static int[] CleanSeeding(int[] _seeding)
	{
		int min = -1;
		for(int i = 0; i < _seeding.Length; i++)
		{
			if(min == -1 || _seeding[i] < min)
			{
				min = _seeding[i];
			}
		}
		if(min != 0)
		{
			for(int i = 0; i < _seeding.Length; i++)
			{
				_seeding[i] -= min;
			}
		}
		return _seeding;
	}

	/// <summary>
	/// Turns an entry seeding into finishing positions: out[heat*perHeat+pos] is the overall index
	/// given to position pos of that heat.
	/// </summary>
	public static int[] GenerateOutputSeeding(int[] _seeding, int _nbHeats, int _nbRidersPerHeat)
	{
		// We sort everything in the heats
		int[] out1 = new int[_nbHeats * _nbRidersPerHeat];
		// After this pass each heat's seeds are in ascending order.
		int[] byHeat = new int[_nbRidersPerHeat];

		for(int i = 0; i < _nbHeats; i++)
		{
			for(int j = 0; j < _nbRidersPerHeat; j++)
			{
				byHeat[j] = _seeding[i * _nbRidersPerHeat + j];
			}
			Array.Sort(byHeat);
			for(int j = 0; j < _nbRidersPerHeat; j++)
			{
				out1[i * _nbRidersPerHeat + j] = byHeat[j];
			}
		}

		// new way to do, it's faster
		int[] byTop = new int[_nbHeats];
		// Each position column is ranked across heats by seed and given consecutive indexes; e.g.
		// heats [0,3] and [1,2] give [0,3,1,2].
		byHeat = new int[_nbHeats];

		int index = 0;
		for(int i = 0; i < _nbRidersPerHeat; i++)
		{
			for(int j = 0; j < _nbHeats; j++)
			{
				byTop[j] = out1[j * _nbRidersPerHeat + i];
				byHeat[j] = out1[j * _nbRidersPerHeat + i];
			}

			Array.Sort(byHeat);
			for(int j = 0; j < _nbHeats; j++)
			{
				for(int k = 0; k < _nbHeats; k++)
				{
					if(byTop[k] == byHeat[j])
					{
						out1[k * _nbRidersPerHeat + i] = index;
						index ++;
					}
				}
			}
		}

		return out1;
	}

	/// <summary>
	/// Replaces values outside 0..n−1 with the missing values in ascending order and returns how
	/// many were missing; e.g. [-1,2,-1] becomes [0,2,1] and gives 2.
	/// </summary>
	public static int AddMissingSeeds(ref int[] _seeding)
	{
		List<int> missedIndex = new List<int>();
		for(int i = 0; i < _seeding.Length; i++)
		{
			bool findIndex = false;
			for(int j = 0; j < _seeding.Length; j++)
			{
				if(_seeding[j] == i)
				{
					findIndex = true;
					break;
				}
			}
			if(!findIndex)
			{
				missedIndex.Add(i);
			}
		}

		// Each out-of-range slot leaves one value unused, so there are always enough missing
		// values to fill them.
		int lastIndex = 0;
		for(int j = 0; j < _seeding.Length; j++)
		{
			if(_seeding[j] < 0 || _seeding[j] >= _seeding.Length)
			{
				_seeding[j] = missedIndex[lastIndex ++];
			}
		}

		return missedIndex.Count;
	}

	/// <summary>
	/// Returns the heat order of top seeds for 1 to 12, 14 or 16 heats; from 4 heats on, top_first
	/// and any other type get different tables.
	/// </summary>
	public static int[] GetSeedingForType(SeedingType _type, int _nbHeats)
	{
		string seeding = "";
		if(_nbHeats == 1)
		{
			seeding = "0";
		}
		else if(_nbHeats == 2)
		{
			seeding = "0,1";
		}
		else if(_nbHeats == 3)
		{
			seeding = "0,2,1";
		}
		else if(_nbHeats == 4)
		{
			//4
			seeding = (_type == SeedingType.top_first) ? "0,3,2,1" : "3,0,1,2";
		}
		else if(_nbHeats == 5)
		{
			//5
			seeding = (_type == SeedingType.top_first) ? "0,4,2,3,1" : "4,0,2,1,3";
		}
		else if(_nbHeats == 6)
		{	
			//6
			seeding = (_type == SeedingType.top_first) ? "0,5,3,2,4,1" : "3,5,0,1,4,2";
		}
		else if(_nbHeats == 7)
		{
			//7
			seeding = (_type == SeedingType.top_first) ? "0,6,4,2,3,5,1" : "4,6,0,2,1,5,3";
		}
		else if(_nbHeats == 8)
		{
			// 8
			seeding = (_type == SeedingType.top_first) ? "0,7,4,3,2,5,6,1" : "4,3,7,0,1,6,2,5";
		}
		else if(_nbHeats == 9)
		{
			//9
			seeding = (_type == SeedingType.top_first) ? "0,8,5,3,2,4,6,7,1" : "5,3,8,0,2,1,7,4,6";
		}
		else if(_nbHeats == 10)
		{
			//10
			seeding = (_type == SeedingType.top_first) ? "0,9,4,5,7,2,3,6,8,1" : "5,4,3,9,0,1,8,2,6,7";
		}
		else if(_nbHeats == 11)
		{
			//11
			seeding = (_type == SeedingType.top_first) ? "0,10,5,6,4,2,7,3,8,9,1" : "6,4,10,0,5,1,9,8,2,7,3";
		}
		else if(_nbHeats == 12)
		{
			//12
			seeding = (_type == SeedingType.top_first) ? "0,11,5,6,8,3,2,9,7,4,10,1" : "3,8,6,5,11,0,1,10,4,7,9,2";
		}
		else if(_nbHeats == 14)
		{
			//14
			seeding = (_type == SeedingType.top_first) ? "0,13,6,7,9,4,2,11,3,10,8,5,12,1" : "4,9,7,6,13,0,2,11,1,12,5,8,10,3";
		}
		else if(_nbHeats == 16)
		{
			//16
			seeding = (_type == SeedingType.top_first) ?"0,15,7,8,11,4,12,3,2,13,5,10,9,6,14,1" : "4,11,12,3,7,8,15,0,1,14,9,6,2,13,10,5";
		}
		else
		{
			// Other heat counts log an error and return null, which buildSeeding handles by
			// falling back to SortParticipantsForSeed.
			Debug.LogError("[Seeding] don't know how to do " + _nbHeats + " heats!");
			return null;
		}
	

		return ISString.SplitToInt(seeding, ',');
	}

	protected static int[] BuildSequenceSeeding(int _nbHeats, int _nbPlayersPerHeat)
	{
		int length = _nbHeats * _nbPlayersPerHeat;
		int[] seeding = new int[length];
		for(int i = 0; i < length; i++)
		{
			seeding[i] = i;
		}

		return seeding;
	}

	/// <summary>
	/// Places seeds by pairing heats from both ends of the top seeds; e.g. 2 heats of 2 gives
	/// [0,3,1,2] and 3 heats of 2 gives [0,5,2,3,1,4].
	/// </summary>
	protected static int[] SortParticipantsForSeed(int _nbHeats, int _nbPlayersPerHeat)
	{
		int length = _nbHeats * _nbPlayersPerHeat;
		int[] seeding = new int[length];
		int index;
		for(index = 0; index < length; index++)
		{
			seeding[index] = index;
		}

		// With 2 or fewer players the plain order is kept.
		if(length <= 2)
		{
			return seeding;
		}

		bool[] seedAssigned = new bool[length];
		for(int i = 0; i < length; i++)
		{
			seeding[i] = -1;
			seedAssigned[i] = false;
		}

		// Integer division makes this heats/2 rounded down, so with an odd heat count one heat is
		// left for the filling pass below.
		int nbOfPassages = Mathf.RoundToInt(_nbHeats / 2);
		int seedingIndex = 0;
		int seedIndex = 0;
		int rankIndex = 0;
		int[] rankedTop = new int[2];
		for(int passIndex = 0; passIndex < nbOfPassages; passIndex++)
		{
			if(passIndex == 0)
			{
				seedIndex = 0;
			}
			else
			{
				seedIndex = nbOfPassages - passIndex;
			}
			rankedTop[0] = seedIndex;
			rankedTop[1] = _nbHeats - seedIndex - 1;
			for(int i = 0; i < 2; i++)
			{
				int srd = rankedTop[i];
				seeding[seedingIndex ++] = srd;
				seedAssigned[srd] = true;

				for(int j = 1; j < _nbPlayersPerHeat; j++)
				{
					rankIndex = (j) * _nbHeats + _nbHeats - srd - 1;
					seeding[seedingIndex ++] = rankIndex;
					seedAssigned[rankIndex] = true;
				}
			}
		}

		// Empty slots take the lowest unassigned seed in turn.
		for(int i = 0; i < length; i++)
		{
			if(seeding[i] == -1)
			{
				for(int j = 0; j < length; j++)
				{
					if(!seedAssigned[j])
					{
						seeding[i] = j;
						seedAssigned[j] = true;
						break;
					}
				}
			}
		}

		return seeding;
	}

	/// <summary>
	/// Unknown or empty strings fall back to top_last; Enum.Parse also accepts numeric strings.
	/// </summary>
	public static SeedingType StringToSeedingType(string _value)
	{
		try
		{
			return (SeedingType)Enum.Parse(typeof(SeedingType), _value);
		}
		catch
		{
			return SeedingType.top_last;
		}
	}

	/// <summary>
	/// Unknown or empty strings fall back to start_top.
	/// </summary>
	public static SeedingOrder StringToSeedingOrder(string _value)
	{
		try
		{
			return (SeedingOrder)Enum.Parse(typeof(SeedingOrder), _value);
		}
		catch
		{
			return SeedingOrder.start_top;
		}
	}

	/// <summary>
	/// Builds form options whose labels use the given localization key prefix.
	/// </summary>
	public static Dictionary<string, string> GetOptionsForSeedingType()
	{
		return ISString.EnumToOptions<SeedingType>("common_form_seeding_type_");
	}

	public static Dictionary<string, string> GetOptionsForSeedingOrder()
	{
		return ISString.EnumToOptions<SeedingOrder>("common_form_seeding_order_");
	}


	public SeedingType getSeedingType()
	{
		return __seedingType;
	}

	public string getSeedingCustom()
	{
		return __seedingCustom;
	}

	public SeedingOrder getSeedingOrderValue()
	{
		return __seedingOrder;
	}

	public bool getSeedingSwap()
	{
		return __seedingSwapSeed;
	}

	public void setSeedingType(SeedingType _value)
	{
		__seedingType = _value;
	}

	public void setSeedingCustom(string _value)
	{
		__seedingCustom = _value;
	}
	
	public void setSeedingOrderValue(SeedingOrder _value)
	{
		__seedingOrder = _value;
	}

	public void setSeedingSwap(bool _value)
	{
		__seedingSwapSeed = _value;
	}
	
	/// <summary>
	/// True when every linked session has status 5; empty slots are ignored, and a round without
	/// sessions reports true.
	/// </summary>
	public bool isSessionsFinished()
	{
		int nbSessions = getNbSessions();
		for(int i = 0; i < nbSessions; i++)
		{
			BSEventMgtAction_round session = getSessionAtIndex(i);
			if(session != null && session.getStatus() != 5)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True for heats of more than 2 participants, or for a round split into more than one session.
	/// </summary>
	public override bool canBeFlawless()
	{
		if(__nbAthletesPerHeat > 2)
		{
			return true;
		}
		if(isRoundWithSessions() && getNbSessions() > 1)
		{
			return true;
		}
		return false;
	}
}
