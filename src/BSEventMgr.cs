/*
 * Holds the currently opened event and one BSEventMgrDivision per division id, and routes each
 * per-division query or action to the matching manager by key. Calls that span the event, such as
 * round, heat and data-log searches, concatenate the results of all division managers and
 * optionally sort them by schedule or date. initForEvent has to come first, because it clears all
 * division managers; initForEventDivision then creates or re-initialises one manager per division
 * using the stored event. The export methods turn that state into JSON, while the backup and load
 * hooks are empty here and are left for subclasses to fill in.
 */
using System.Collections.Generic;

using UnityEngine;

public class BSEventMgr
{
	// Warning: these values must be sync with server: organization_event_feed.php, and how they are used inside ISLocalization 
	// /!\ WARNING: There is also a FEED_FILTER_NONE on the server on LIVE MODE PAGE /!\
	public const int FEED_FILTER_NONE = -1;
	/// <summary>
	/// These filter values are passed through getFeedEvents to the division manager;
	/// FEED_FILTER_TYPE_EVENT is that method's default filter.
	/// </summary>
	public const int FEED_FILTER_TYPE_EVENT = 1;
	public const int FEED_FILTER_TYPE_HEAT = 2;
	public const int FEED_FILTER_TYPE_WAVE = 3;
	
	
	protected BSApp								__app;

	/// <summary>
	/// Event currently opened. It is null until initForEvent and again after reset, and while it is
	/// null the event-level getters return an empty string, an empty list or null.
	/// </summary>
	protected BSEvent							__event;
	/// <summary>
	/// Division managers keyed by division id. Only divisions passed to initForEventDivision appear
	/// here, so this can hold fewer entries than the event's own division list.
	/// </summary>
	protected Dictionary<string, BSEventMgrDivision>	__divisions = new Dictionary<string, BSEventMgrDivision>();

	public
	BSEventMgr(BSApp _app)
	{
		__app = _app;
	}
	
	/// <summary>
	/// Returns null when no event is open. Otherwise it returns the event's own JSON with a
	/// "divisions" array appended, holding each managed division in dictionary enumeration order.
	/// </summary>
	public JSONObject exportToJSON()
	{
		if(__event == null)
			return null;
		
		JSONObject obj = __event.exportToJSON();
		
		JSONObject divisionsObj = new JSONObject(JSONObject.Type.ARRAY);
		foreach(var division in __divisions)
		{
			divisionsObj.Add(division.Value.getDivision().exportToJSON());
		}
		
		obj.AddField("divisions", divisionsObj);
		
		
		return obj;
	}
	
	/// <summary>
	/// Builds the results payload for one division, or for all managed divisions when _idDivision
	/// is empty. Returns null with no event, with an unknown division id, or with an empty id and
	/// no managed divisions. Each kept division adds its division record, its valid participants,
	/// their per-tour-stop records, its detected stories and, for non-test events only, its data
	/// log. All of these go into flat arrays next to the event id.
	/// </summary>
	public JSONObject exportResultsToJSON(string _idDivision = "")
	{
		if(__event == null)
			return null;
		
		if(!string.IsNullOrEmpty(_idDivision))
		{
			if(!__divisions.ContainsKey(_idDivision))
				return null;
		}
		else if(__divisions.Count == 0)
			return null;

		JSONObject divisionsObj = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject participantsObj = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject tourStopObj = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject storiesObj = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject dataLogObj = new JSONObject(JSONObject.Type.ARRAY);
		
		// When a division id is given, every other manager is skipped, so exactly one division is
		// exported.
		foreach(var divisionMgr in __divisions)
		{
			bool isValid = true;
			if(!string.IsNullOrEmpty(_idDivision))
			{
				if(_idDivision != divisionMgr.Key)
					isValid = false;
			}
			
			if(isValid)
			{
				// eventDivison
				divisionsObj.Add(divisionMgr.Value.getDivision().exportToJSON());
				
				// true requests only valid participants. The same list feeds the stats, tour-stop
				// and count steps below.
				List<BSOrganizationEventParticipant> participants = divisionMgr.Value.getParticipants(true);
				
				//.. participants
				for(int j = 0; j < participants.Count; j++)
				{
					JSONObject pObj = participants[j].exportToJSON();
					// remove the extra  user & Code
					pObj.RemoveField("user");
					pObj.RemoveField("membership_code");
					
					int isFlawless = divisionMgr.Value.isFlawless(participants[j]) ? 1 : 0;
	
					// Stats receive this division's valid participant count and the flawless flag
					// as 1 or 0. With 8 valid participants, every call in this division gets 8.
					Dictionary<string, string> stats = participants[j].generateEventStats(participants.Count, isFlawless);

					pObj.AddField("datalog", ISString.Serialize(stats, ']', '['));
					participantsObj.Add(pObj);
				}

				// .. tour stop
				List<BSTourDivisionStop> stops = divisionMgr.Value.getDivision().getTourStops();
				// Each stop is paired with each participant, so 3 stops and 8 participants make 24
				// lookups. Only the non-null records are added.
				for(int j = 0; j < stops.Count; j++)
				{
					for(int k = 0; k < participants.Count; k++)
					{
						JSONObject sObj = participants[k].getJSONForTourStop(stops[j].getId(), stops[j].getTourDivisionId());
						if(sObj != null)
							tourStopObj.Add(sObj);
					}
				}
				
				// .. stories
				List<BSEventStory> stories = divisionMgr.Value.detectEventStories();
				
				for(int j = 0; j < stories.Count; j++)
				{
					storiesObj.Add(stories[j].exportToJSON());
				}
				
				// Test events export an empty datalog array.
				if(!__event.getIsTest())
				{
					// .. dataLog
					List<BSDataLog> dataLog = divisionMgr.Value.getDataLog();
					for(int j = 0; j < dataLog.Count; j++)
					{
						dataLogObj.Add(dataLog[j].exportToJSON());
					}
				}
			}
		}

		// Every array is present in the result even when empty, because each one was created
		// before the loop.
		JSONObject resultObj = new JSONObject();
		resultObj.AddField("id", __event.getId());
		resultObj.AddField("divisions", divisionsObj);
		resultObj.AddField("participants", participantsObj);
		resultObj.AddField("tour_stop_participants", tourStopObj);
		resultObj.AddField("event_stories", storiesObj);
		resultObj.AddField("datalog", dataLogObj);
		
		
		
		return resultObj;
	}

	// ----
	//
	// backup
	//
	// ----
	public virtual void backupEvent(BSEvent _event)
	{}

	/// <summary>
	/// These backup hooks do nothing in this class, so processEventsAndBackUp only processes events
	/// unless a subclass overrides backupFeed.
	/// </summary>
	public virtual void backupDivision(string _idEvent, string _idDivision, BSHeatDrawData _heatDraw, List<BSOrganizationEventParticipant> _participants, List<BSEventMgtFeedEvent> _feedEvents)
	{}

	public virtual void backupFeed(string _idEvent, string _idDivision, List<BSEventMgtFeedEvent> _feedEvents)
	{}
	
	public virtual void backupFeed(string _idDivision, BSEventMgtFeedEvent _event)
	{}

	public virtual void setLastEventOpened(string _idEvent)
	{}
	
	// ----
	//
	// load
	//
	// ----
	public virtual BSEvent getLastEventOpened()
	{ return null; }

	/// <summary>
	/// The load hooks return null here, so callers get null as the "no backup" answer unless a
	/// subclass overrides them.
	/// </summary>
	public virtual BSEvent loadEventFromBackUp(string _id)
	{ return null; }

	public virtual BSHeatDrawData loadDivisionHeatDrawFromBackUp(string _idEvent, string _idDivision)
	{ return null; }

	public virtual List<BSOrganizationEventParticipant> loadDivisionParticipantsFromBackUp(string _idEvent, string _idDivision)
	{ return null; }

	public virtual List<BSEventMgtFeedEvent> loadDivisionFeedFromBackUp(string _idEvent, string _idDivision)
	{ return null; }

	/// <summary>
	/// Drops the event and every division manager. initForEvent calls this, so opening an event
	/// always starts with no division managers.
	/// </summary>
	public void reset()
	{
		__event = null;
		__divisions.Clear();
	}

	/// <summary>
	/// Returns an empty string when no event is open.
	/// </summary>
	public string getIdEvent()
	{
		if(__event == null)
			return "";

		return __event.getId();
	}

	public bool hasDivision(string _division)
	{
		return __divisions.ContainsKey(_division);
	}
	
	/// <summary>
	/// Looks the division up on the event itself rather than in __divisions, so it can return a
	/// division that has no manager yet.
	/// </summary>
	public BSEventDivision getDivision(string _divisionId)
	{
		if(__event == null)
			return null;
		
		return __event.findDivision(_divisionId);
	}
	
	/// <summary>
	/// True only when the given event is the open one and the division has a manager.
	/// </summary>
	public bool
	hasEventAndDivision(string _eventId, string _divisionId)
	{
		if(getIdEvent() == _eventId && hasDivision(_divisionId))
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Unknown division ids give false instead of a KeyNotFoundException. The other per-division
	/// methods use the same ContainsKey guard.
	/// </summary>
	public bool isRunning(string _divisionId)
	{
		return (__divisions.ContainsKey(_divisionId) && __divisions[_divisionId].isRunning());
	}
	
	public bool isFinished(string _divisionId)
	{
		return (__divisions.ContainsKey(_divisionId) && __divisions[_divisionId].isFinished());
	}
	
	public BSEventMgrModel getModel(string _divisionId)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].getModel();
		
		return null;
	}
	
	/// <summary>
	/// Does nothing when no event is open.
	/// </summary>
	public void updateStatus(int _status = 0, string _statusContent = "", int _subStatus = 0)
	{
		
		if(__event != null)
			__event.updateStatus(_status, _statusContent, _subStatus);
		
	}



	// startup
	public void initForEvent(BSEvent _event)
	{
		// Clearing first means managers from a previous event cannot carry over into the new one.
		reset();
		__event = _event;
		
	}

	/// <summary>
	/// Must run after initForEvent, because init receives the stored __event. Calling it again for
	/// the same division id reuses the existing manager and re-initialises it instead of adding a
	/// second one.
	/// </summary>
	public void initForEventDivision(BSEventDivision _division, BSHeatDrawData _data, List<BSOrganizationEventParticipant> _participants)
	{
		if(!__divisions.ContainsKey(_division.getId()))
			__divisions.Add(_division.getId(), new BSEventMgrDivision());

		__divisions[_division.getId()].init(__event, _division, _data, _participants);

	}
	
	
	
	/// <summary>
	/// Unknown division ids yield a new empty list, so callers can iterate without a null check.
	/// </summary>
	public List<BSOrganizationEventParticipant> getParticipants(string _divisionId, bool _onlyValid = false)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].getParticipants(_onlyValid);
		
		return new List<BSOrganizationEventParticipant>();
	}
	
	public List<BSEventMgtHeat> findAllHeatsWithParticipant(string _divisionId, string _participantId)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].findAllHeatsWithEventParticipant(_participantId);
		
		return new List<BSEventMgtHeat>();
	}
	
	public BSEvent getEvent()
	{
		return __event;
	}
	
	public List<BSEventDivision> getDivisions()
	{
		if(__event == null)
			return new List<BSEventDivision>();
		
		return __event.getDivisions();
	}
	
	public List<string> getDivisionIds()
	{
		if(__event == null)
			return new List<string>();
		
		return __event.getDivisionIds();
	}
	
	public List<BSEventMgtFeedEvent> getAllFeedEvents(string _divisionId)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].getFeedEvents();
		
		return new List<BSEventMgtFeedEvent>();
		
	}
	
	/// <summary>
	/// By default this asks for event-type feed entries after index -1, with no round filter and in
	/// reverse order. Every argument is passed unchanged to the division manager.
	/// </summary>
	public List<BSEventMgtFeedEvent> getFeedEvents(string _divisionId, int _afterIndex = -1, int _filterType = FEED_FILTER_TYPE_EVENT, string _idRound = "", int _heatIndex = 0, int _riderIndex = 0, int _waveIndex = 0, bool _reverseOrder = true)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].getFeedEvents(_afterIndex, _filterType, _idRound, _heatIndex, _riderIndex, _waveIndex, _reverseOrder);
		
		return new List<BSEventMgtFeedEvent>();
	}
	
	public BSOrganizationEventParticipant getWinner(string _divisionId)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].getWinner();
		
		return null;
	}
	
	public void generateHeats(string _divisionId)
	{
		if(__divisions.ContainsKey(_divisionId))
			__divisions[_divisionId].generateHeats();
	}
	
	public List<BSEventMgtAction_round> getAllRounds(string _divisionId, bool _sortReverse = true)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].getAllRounds(_sortReverse);

		return new List<BSEventMgtAction_round>();
		
	}

	public BSEventMgtAction_round getRound(string _divisionId, string _roundId)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].findRound(_roundId);
		
		return null;
	}
	
	public BSEventMgtFeedEvent findFeedEvent(int _type, string _idDivision, string _idRound, int _heatIndex, int _riderIndex, int _runIndex)
	{
		if(__divisions.ContainsKey(_idDivision))
			return __divisions[_idDivision].findFeedEvent(_type, _idDivision, _idRound, _heatIndex, _riderIndex, _runIndex);
		
		return null;
	}
	
	public void start(string _divisionId)
	{
		if(__divisions.ContainsKey(_divisionId))
			__divisions[_divisionId].start();
	}
	
	public BSEventMgtAction_round findActiveRound(string _divisionId)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].findActiveRound();
		
		return null;
	}
	
	public BSEventMgtHeat findActiveHeatInRound(string _divisionId, BSEventMgtAction_round _round)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].findActiveHeatInRound(_round);
		
		return null;
	}
	
	/// <summary>
	/// getAllRounds(false) is called for each division. Sorting by schedule, when requested,
	/// happens once over the combined list.
	/// </summary>
	public List<BSEventMgtAction_round> findAllRounds(bool _sortBySchedule = false)
	{
		List<BSEventMgtAction_round> found = new List<BSEventMgtAction_round>();
		foreach(var division in __divisions)
		{
			found.AddRange(division.Value.getAllRounds(false));
		}
		
		if(_sortBySchedule)
		{
			found.Sort(delegate(BSEventMgtAction_round _a, BSEventMgtAction_round _b)
				{
				return _a.CompareToSchedule(_b);
				}
			);
		}
		
		return found;
	}

	/// <summary>
	/// Unlike findAllRounds, this always sorts the combined rounds by schedule.
	/// </summary>
	public List<BSEventMgtAction_round> getRoundsForSchedule(int _day, int _area)
	{
		List<BSEventMgtAction_round> found = new List<BSEventMgtAction_round>();
		foreach(var division in __divisions)
		{
			found.AddRange(division.Value.getRoundsForSchedule(_day, _area));
		}
		
		found.Sort(delegate(BSEventMgtAction_round _a, BSEventMgtAction_round _b)
				{
				return _a.CompareToSchedule(_b);
				}
			);
		
		return found;
	}
	
	/// <summary>
	/// The optional sort orders heats by start date, earliest first.
	/// </summary>
	public List<BSEventMgtHeat> findAllHeats(bool _sortByDate = false)
	{
		List<BSEventMgtHeat> found = new List<BSEventMgtHeat>();
		foreach(var division in __divisions)
		{
			found.AddRange(division.Value.findAllHeats());
		}
		
		if(_sortByDate)
		{
			found.Sort(delegate(BSEventMgtHeat _a, BSEventMgtHeat _b)
				{
				return _a.getStartDate().CompareTo(_b.getStartDate());
				}
			);
		}
		
		return found;
	}
	
	/// <summary>
	/// _previousHeat is passed to every schedule comparison, so the order can depend on the heat
	/// that ran before. _areaFilter and _addFinishedPending are passed unchanged to each division.
	/// </summary>
	public List<BSEventMgtHeat> findAllActiveHeats(bool _sortBySchedule = false, BSEventMgtHeat _previousHeat = null, int _areaFilter = -1, bool _addFinishedPending = false)
	{
		List<BSEventMgtHeat> found = new List<BSEventMgtHeat>();
		foreach(var division in __divisions)
		{
			found.AddRange(division.Value.findAllActiveHeats(_areaFilter, _addFinishedPending));
		}
		
		if(_sortBySchedule)
		{
			found.Sort(delegate(BSEventMgtHeat _a, BSEventMgtHeat _b)
				{
				return _a.CompareToSchedule(_b, _previousHeat);
				}
				);
		}
		
		return found;
	}
	
	public List<BSEventMgtHeat> findAllHeatsFinishedPending(bool _sortBySchedule = false, BSEventMgtHeat _previousHeat = null, int _areaFilter = -1)
	{
		List<BSEventMgtHeat> found = new List<BSEventMgtHeat>();
		foreach(var division in __divisions)
		{
			found.AddRange(division.Value.findAllHeatsFinishedPending(_areaFilter));
		}
		
		if(_sortBySchedule)
		{
			found.Sort(delegate(BSEventMgtHeat _a, BSEventMgtHeat _b)
				{
				return _a.CompareToSchedule(_b, _previousHeat);
				}
				);
		}
		
		return found;
	}

	public List<BSEventMgtHeat> findAllHeatsFinished(bool _sortBySchedule = false, BSEventMgtHeat _previousHeat = null, int _areaFilter = -1)
	{
		List<BSEventMgtHeat> found = new List<BSEventMgtHeat>();

		foreach(var division in __divisions)
		{
			found.AddRange(division.Value.findAllHeatsFinished(_areaFilter));
		}
		
		if(_sortBySchedule)
		{
			found.Sort(delegate(BSEventMgtHeat _a, BSEventMgtHeat _b)
				{
				return _a.CompareToSchedule(_b, _previousHeat);
				}
				);
		}
		
		return found;
	}

	/// <summary>
	/// Builds a picker map from "divisionId;heatId" to "division name / heat full name" plus a
	/// localized status suffix. The heats come from findAllActiveHeats, sorted by schedule across
	/// all areas.
	/// </summary>
	public Dictionary<string, string> findAllActiveHeatsDictionary(bool _addFinishedPending = false)
	{
		List<BSEventMgtHeat> activeHeats = findAllActiveHeats(true, null, -1, _addFinishedPending);
		
		Dictionary<string, string> __found = new Dictionary<string, string>();
		
		for(int i = 0; i < activeHeats.Count; i++)
		{
			string divisionId = activeHeats[i].getDivisionId();
			string divisionName = getDivision(divisionId).getDivisionName();
			
			string heatId = divisionId + ";"+activeHeats[i].getId();
			
			string heatName = divisionName+" / "+activeHeats[i].getFullName();
			
			// A heat that is both active and finished pending gets only the finished-pending
			// label. Heats that are neither get no suffix.
			if(activeHeats[i].isActive() && !activeHeats[i].isFinishedPending())
			{
				// determined then add active
				heatName += " ("+ISLocalization.Localize("common_heatstatus_active")+")";
			}
			else if(activeHeats[i].isFinishedPending())
			{
				heatName += " ("+ISLocalization.Localize("common_heatstatus_finished_pending")+")";
			}
			
			
			// Dictionary.Add throws if two heats produce the same key.
			__found.Add(heatId, heatName);
		}
		
		return __found;
	}
	
	
	/// <summary>
	/// Produces the same map shape as findAllActiveHeatsDictionary, but for finished-pending heats
	/// and without status suffixes.
	/// </summary>
	public Dictionary<string, string> findAllHeatsFinishedPendingDictionary()
	{
		List<BSEventMgtHeat> finshedHeats = findAllHeatsFinishedPending(true, null, -1);
		
		Dictionary<string, string> __found = new Dictionary<string, string>();
		
		for(int i = 0; i < finshedHeats.Count; i++)
		{
			string divisionId = finshedHeats[i].getDivisionId();
			string divisionName = getDivision(divisionId).getDivisionName();
			
			string heatId =  divisionId + ";"+finshedHeats[i].getId();
			
			string heatName = divisionName+" / "+finshedHeats[i].getFullName();
			
			__found.Add(heatId, heatName);
		}
		
		return __found;
	}

	public Dictionary<string, string> findAllHeatsFinishedDictionary()
	{
		List<BSEventMgtHeat> finishedHeats = findAllHeatsFinished(true, null, -1);
		
		Dictionary<string, string> __found = new Dictionary<string, string>();
		for(int i = 0; i < finishedHeats.Count; i++)
		{
			string divisionId = finishedHeats[i].getDivisionId();
			string divisionName = getDivision(divisionId).getDivisionName();
			
			string heatId =  divisionId + ";"+finishedHeats[i].getId();
			
			string heatName = divisionName+" / "+finishedHeats[i].getFullName();
			
			__found.Add(heatId, heatName);
		}
		return __found;
	}
	
	public bool isEventFinished(string _divisionId)
	{
		return (__divisions.ContainsKey(_divisionId) && __divisions[_divisionId].isEventFinished());
	}
	
	public int getLastFeedIndex(string _divisionId)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].getLastFeedIndex();
		
		return 0;
	}
	
	/// <summary>
	/// Returns the division manager's result, or 0 when the division is unknown.
	/// </summary>
	public int processEvents(string _divisionId, List<BSEventMgtFeedEvent> _events)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].processEvents(_events);
		
		return 0;
	}
	
	/// <summary>
	/// Each event is routed by its own division id, so one list can mix divisions. Each event is
	/// processed before its backupFeed call, and events for unknown divisions are still passed to
	/// backupFeed.
	/// </summary>
	public void processEventsAndBackUp(List<BSEventMgtFeedEvent> _events)
	{
		for(int i = 0; i < _events.Count; i++)
		{
			processEvent(_events[i].getIdDivision(), _events[i]);

			backupFeed(_events[i].getIdDivision(), _events[i]);
		}
	}

	public int processEvent(string _divisionId, BSEventMgtFeedEvent _event)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].processEvent(_event);
		
		return 0;
	}
	
	public BSEventMgtHeat findHeat(string _divisionId, string _roundId , int _index)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].findHeat(_roundId, _index);
		
		return null;
	}
	
	
	public BSEventMgtHeat findHeat(string _divisionId, string _heatId )
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].findHeat(_heatId);
		
		return null;
	}

	public List<BSEventMgtHeat> findAllHeatsForRound(string _divisionId, string _roundId, bool _populateUser = true)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].findAllHeatsForRound(_roundId, _populateUser);

		return new List<BSEventMgtHeat>();
	}
	
	/// <summary>
	/// Collects the participants of every heat in the round, and nothing removes duplicates, so
	/// someone in two heats appears twice. Unknown divisions or rounds give an empty list.
	/// </summary>
	public List<BSOrganizationEventParticipant> getRoundParticipants(string _divisionId, string _roundId, bool _populateUser = true, bool _onlyValid = true)
	{
		List<BSEventMgtHeat> heats = findAllHeatsForRound(_divisionId, _roundId, _populateUser);

		List<BSOrganizationEventParticipant> found = new List<BSOrganizationEventParticipant>();
		for(int i = 0; i < heats.Count; i++)
		{
			List<BSEventMgtHeatParticipant> participants = heats[i].getParticipants(_onlyValid);
			for(int j = 0; j < participants.Count; j++)
			{
				found.Add(participants[j].getParticipant());
			}
		}

		return found;
	}

    public List<BSEventMgtSessionParticipantResult> getRoundWithSessionsRanking(string _divisionId, string _roundId)
    {
        if (__divisions.ContainsKey(_divisionId))
            return __divisions[_divisionId].getRoundWithSessionsRanking(_roundId);

        return new List<BSEventMgtSessionParticipantResult>();
    }


    /// <summary>
    /// Concatenates every division's data log in dictionary order. Unlike exportResultsToJSON, it
    /// does not skip test events.
    /// </summary>
    public List<BSDataLog> getDataLog()
	{
		List<BSDataLog> found = new List<BSDataLog>();
		
		
		foreach(var divisionMgr in __divisions)
		{
			List<BSDataLog> divisionData = divisionMgr.Value.getDataLog();
			
			for(int i = 0; i < divisionData.Count; i++)
				found.Add(divisionData[i]);

		}

		return found;
	}
	
	/// <summary>
	/// Returns the live dictionary, so changes the caller makes alter this manager's state.
	/// </summary>
	public Dictionary<string, BSEventMgrDivision> getDivisionsMgr()
	{
		return __divisions;
	}
	
	/// <summary>
	/// When the division is unknown, this returns false and leaves both ref values as the caller
	/// set them.
	/// </summary>
	public bool getParticipantBestAndAvgScores(string _divisionId, string _idParticipant, ref float _bestScore, ref float _avgScore)
	{
		if(__divisions.ContainsKey(_divisionId))
			return __divisions[_divisionId].getParticipantBestAndAvgScores(_idParticipant, ref _bestScore, ref _avgScore);

		return false;
	}
}
