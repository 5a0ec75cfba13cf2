/*
 * Wraps the events repository's asynchronous server calls for the admin application, most of them
 * bracketed by startLoading and stopLoading and forwarding the reply to the caller's callback. It
 * keeps local state in step with server replies: division participant counts, event status and
 * feed events, the active organization, the selected tour and the scoring area. Scoring from a
 * backup rebuilds each division from locally stored heat draw, participants and feed, then
 * compares feed indexes with the server and exchanges missing events before the scoring page
 * opens. It also lays out day schedules, exports data to delimited files, totals overall rankings
 * across divisions, and gates a few actions on the root and active organization ids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class BSAdminApp : BSApp
{
	/// <summary>
	/// Export format keys; exportData appends each key to "participant_list_export_format_" to get
	/// its localized label, and the excel key switches writing to comma separators with a header
	/// row and allows only csv files.
	/// </summary>
	public const string EXPORT_FORMAT_STANDARD = "standard";
	public const string EXPORT_FORMAT_MYLAPS_TRACKSIDE_V12 = "mylaps_trackside_v12";
	public const string EXPORT_FORMAT_EXCEL = "excel";
	/// <summary>
	/// Data types understood by getExportFormatFromDataType; any other string maps to an empty
	/// format list.
	/// </summary>
	public const string EXPORT_DATE_TYPE_DIVISION_PARTICIPANT = "division_participant";
	public const string EXPORT_DATE_TYPE_MEMBER = "member";
	public const string EXPORT_DATE_TYPE_EVENT_ORDERS = "event_orders";

	/// <summary>
	/// Root organization id compared in the canPerformAction checks at the end of the class.
	/// </summary>
	public const string ORGANIZATION_FFS = "ffs";

	/// <summary>
	/// Static handle read by CanPerformAction, which returns false while it is still null.
	/// </summary>
	public static BSAdminApp Instance;

	/// <summary>
	/// Null until setActiveOrganization runs; each organization accessor tests it and falls back to
	/// an empty id, false, or an empty sport list.
	/// </summary>
	protected BSOrganization __activeOrganization = null;
	protected BSTour __selectedTour = null;
	/// <summary>
	/// Scoring area, starting at 1; startScoringForArea clears loaded heats when it changes, and
	/// heat_getNextToScore passes it to the heat lookup.
	/// </summary>
	protected int __competitionArea = 1;

	//=====================================================
	// Init
	//=====================================================
	public BSAdminApp()
	{
		// Each construction overwrites Instance, so the most recently built app is the one the
		// static helpers use.
		Instance = this;
	}

	/// <summary>
	/// Returns null here, so network_getServer and network_getClient yield null and
	/// network_getNbJudgesConnected yields 0 unless a subclass overrides this.
	/// </summary>
	public virtual BSJudgingNetworkMgr getJudgingMgr()
	{
		return null;
	}
	
	protected override ISAppConfigMgr createConfigMgr()
	{
		return new BSAdminAppConfig();
	}
	
	protected override BSCacheMgr createCacheMgr()
	{
		return new BSAdminCacheMgr();
	}

	/// <summary>
	/// The as-cast yields null if __cacheMgr is not a BSAdminCacheMgr, so every cache_ accessor
	/// depends on createCacheMgr having produced the admin cache.
	/// </summary>
	protected BSAdminCacheMgr getCacheMgr()
	{
		return __cacheMgr as BSAdminCacheMgr;
	}

	protected BSAdminAppUI getUICtrl()
	{
		return __uiCtrl as BSAdminAppUI;
	}

	public override List<BSDataFieldDescriptor> getFieldsForObject(BSObject _object, bool _isNew = false, string _page = "", Dictionary<string, object> _moreData = null)
	{
		return BSAdminFormBuilder.GetFieldsForObject(_object, _isNew, _page, _moreData);
	}

	//=====================================================
	// event mgt
	//=====================================================
	public void manageEventFinished(string _divisionId, Action<bool> _callback)
	{
		// The server is only contacted when the event manager reports the division finished;
		// otherwise false is delivered through ISEventProcessor.QueueEvent instead of being called
		// inline.
		if( __eventMgr.isEventFinished(_divisionId) )
		{
			// Stays empty when getWinner returns null, and that empty name is then sent as the
			// status content and stored on the division.
			string winnerName = "";
			BSOrganizationEventParticipant winner = __eventMgr.getWinner(_divisionId);
			if( winner != null )
			{
				winnerName = winner.getName();
			}
			// Sends the finished status with sub-status 0; event_editStatus also builds and
			// processes a status feed event before this delegate runs.
			event_editStatus( __eventMgr.getIdEvent(), _divisionId, BSDelegationStatus.STATUS_FINISHED, 0, winnerName, 
			delegate(BSEvent _event)
			{
				if( _event != null )
				{
					// Local event and division status are updated only on a non-null reply, yet
					// the callback receives true in both cases.
					__eventMgr.updateStatus(_event.getStatus(), _event.getStatusContent(), _event.getSubStatus());
					BSEventDivision division = __eventMgr.getDivision(_divisionId);
					if( division != null )
					{
						division.updateStatus(BSDelegationStatus.STATUS_FINISHED, winnerName, 0);
					}
				}
				_callback(true);
			} );
		}
		else
		{
			ISEventProcessor.QueueEvent(_callback, false);
		}
	}

	//=====================================================
	// Heat draw mgt
	//=====================================================
	public void heatMgr_addAction(BSEventMgtAction _action)
	{
		// Every add or delete on the heat draw is followed by refreshLinks for the same event id,
		// so links are rebuilt after each change to the action or source lists.
		__heatDrawMgr.addAction(_action);
		__heatDrawMgr.refreshLinks(_action.getEventId());
	}

	public void heatMgr_addSource(BSEventMgtAthleteSource _source)
	{
		__heatDrawMgr.addSource(_source);
		__heatDrawMgr.refreshLinks(_source.getEventId());
	}
	
	public void heatMgr_refreshLinks(string _eventId)
	{
		__heatDrawMgr.refreshLinks(_eventId);
	}

	public BSEventMgtAction heatMgr_getActionAfterOrder(string _eventId, int _order, bool _roundOnly = false, bool _skipSession = false, bool _skipSessionParent = false)
	{
		return __heatDrawMgr.getActionAfterOrder(_eventId, _order, _roundOnly, _skipSession, _skipSessionParent);
	}
	
	public void heatMgr_deleteAction(string _eventId, string _id)
	{
		__heatDrawMgr.deleteAction(_eventId, _id);
		__heatDrawMgr.refreshLinks(_eventId);
	}
	
	public void heatMgr_deleteSource(string _eventId, string _id)
	{
		__heatDrawMgr.deleteSource(_eventId, _id);
		__heatDrawMgr.refreshLinks(_eventId);
	}
	
	public int heatMgr_getNbErrors(string _eventId)
	{
		return __heatDrawMgr.getNbErrors(_eventId);
	}

	public int heatMgr_getNbRiders(string _eventId)
	{
		return __heatDrawMgr.getNbRiders(_eventId);
	}

	public void heatMgr_save(string _eventId, Action<int> _callback)
	{
		// The save callback gives an error code and a rider count; the count is copied onto the
		// cached division as its heat-draw participant number when that division is found, and
		// only the error code reaches the caller.
		__heatDrawMgr.save(_eventId, 
		delegate(int _error, int _nbRiders) {
			BSEventDivision division = getDivision(_eventId);
			if (division != null)
			{
				division.setNbParticipantsHeatDraw(_nbRiders);
			}
			_callback(_error);
		} );
	}
	
	public void heatMgr_validateForEvent(string _eventId, Action<int, int> _callback)
	{
		// Two steps in order: the participant count is fetched first, then the heat draw is
		// simulated with that count; the caller gets the error count followed by the participant
		// count.
		__events.getNbParticipants(_eventId,
		delegate(int _nbParticipants) {
			__heatDrawMgr.simulateEvent(_eventId, _nbParticipants,
			delegate(int _nbErrors) {
				Debug.LogError("We found:"+_nbParticipants+ " riders and "+_nbErrors + " errors");
				_callback(_nbErrors, _nbParticipants);
			});
		});
	}
	
	public void heatMgr_copyFrom(string _eventId, BSHeatDrawData _copyFrom, Action<int> _callback)
	{
		__heatDrawMgr.copyFrom(_eventId, _copyFrom, _callback);
	}

	//=====================================================
	// Connection with the web server
	//=====================================================
	public void event_getParticipantsReco(string _orgId, string _sportId, string _gender, Action<List<BSUser>> _callback, bool _onlyGhosts = false, bool _isTeam = false, string _divisionId = "")
	{
		__events.getParticipantsReco( _orgId, _sportId, _gender, 
		delegate(List<BSUser> _items)
		{
			// Each returned user is populated in place before the same list is handed back.
			for (int i = 0; i < _items.Count; i++)
			{
				populateUser(_items[i]);
			}
			_callback(_items);
		}, _onlyGhosts, _isTeam, _divisionId);
	}

	public void event_importResults(JSONObject _json, Action<int> _callback)
	{
		// startLoading before the request and stopLoading in its callback; most wrappers below
		// follow this same shape and only forward the repository result.
		startLoading();
		__events.importResults( _json, delegate(int _error)
		{
			stopLoading();
			_callback(_error);
		});
	}
	
	public void event_editStatus(string _eventId, string _divisionId, int _status, int _subStatus, string _statusContent, Action<BSEvent> _callback)
	{
		// On every reply, null or not, a status feed event is built from the requested values and
		// processed for the division, so the local feed records the change regardless;
		// eventStatusChanged runs only for a non-null event.
		__events.editStatus( _eventId, _divisionId, _status, _subStatus, _statusContent, 
		delegate(BSEvent _event)
		{
			BSEventMgtFeedEvent event_event = BSEventMgtFeedEvent.CreateEventStatus(_divisionId, _status, _subStatus, _statusContent);
			processNewFeedEvent(_divisionId, event_event);
			if( _event != null )
			{
				eventStatusChanged(_event);
			}
			_callback( _event );
		});
	}

	public void org_addAgeClass(string _idOrg, string _idAgeClass, string _name, Action<int> _callback)
	{
		startLoading();
		__events.org_addAgeClass(_idOrg, _idAgeClass, _name, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void org_addTplDivision(Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.org_addTplDivision(_data, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void org_editTplDivision(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.org_editTplDivision(_id, _data, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}
	
	public void org_deleteTplDivision(string _id, Action<int> _callback)
	{
		startLoading();
		__events.org_deleteTplDivision(_id, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void org_addReward(Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.org_addReward(_data, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void org_editReward(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.org_editReward(_id, _data, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void org_deleteReward(string _id, Action<int> _callback)
	{
		startLoading();
		__events.org_deleteReward(_id, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void eventReg_addDiscount(Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.eventReg_addDiscount(_data, 
		delegate(int _error) {
			stopLoading();
			// clearEventMgr runs after any reply, success or error, before the caller is told the
			// result; the same holds for the edit and delete discount wrappers.
			clearEventMgr();
			_callback(_error);
		});
	}
	
	public void eventReg_editDiscount(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.eventReg_editDiscount(_id, _data, 
		delegate(int _error) {
			stopLoading();
			clearEventMgr();
			_callback(_error);
		});
	}
	
	public void eventReg_deleteDiscount(string _id, string _idEvent, Action<int> _callback)
	{
		startLoading();
		__events.eventReg_deleteDiscount(_id, _idEvent, 
		         delegate(int _error) {
			stopLoading();
			clearEventMgr();
			_callback(_error);
		});
	}

	public void org_findTplHeatDraw(string _idOrg, bool _onlyPublic, string _scoringType, Action<List<BSOrganizationTplHeatDraw>> _callback)
	{
		startLoading();
		__events.org_findTplHeatDraw(_idOrg, _onlyPublic, _scoringType, 
		delegate(List<BSOrganizationTplHeatDraw> _list) {
			stopLoading();
			_callback(_list);
		});
	}

	public void org_addTplHeatDraw(Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.org_addTplHeatDraw(_data, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void org_editTplHeatDraw(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.org_editTplHeatDraw(_id, _data, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void org_deleteTplHeatDraw(string _id, Action<int> _callback)
	{
		startLoading();
		__events.org_deleteTplHeatDraw(_id, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void org_deleteAgeClass(string _id, Action<int> _callback)
	{
		startLoading();
		__events.org_deleteAgeClass(_id, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void org_editAgeClassName(string _id, string _name, Action<int> _callback)
	{
		startLoading();
		__events.org_editAgeClassName(_id, _name, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void liveVideo_create(string _idEvent, Action<int, BSEventLiveVideo> _callback, int _area = 0, string _name = "")
	{
		startLoading();
		// _area and _name are forwarded after the callback, matching the repository's parameter
		// order.
		__events.liveVideo_create(_idEvent,
		delegate(int _error, BSEventLiveVideo _videoInfo) {
			stopLoading();
			_callback(_error, _videoInfo);
		}, _area, _name);
	}

	public void admin_addEvent(Dictionary<string, string> _data, Action<int> _callback, bool _isTour = false, BSEventDivision _divisionToCreate = null)
	{
		startLoading();
		__events.insert( _data, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		}, _isTour, _divisionToCreate);
	}
	
	public void admin_addUser(Dictionary<string, string> _data, Action<int, BSUser> _callback)
	{
		startLoading();
		__events.addUser( _data, 
		delegate(int _error, BSUser _user) {
			stopLoading();
			_callback(_error, _user);
		});
	}
		
	public void admin_addEventDivision(Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.addDivision( _data, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void admin_addEventDivisionMulti(string _idEvent, List<BSDivisionObjectStatus> _divisions, Action<int> _callback, bool _isTour = false)
	{
		startLoading();
		// For a regular event the event info is reloaded with both flags true before the original
		// error is passed on, and the reloaded event is not inspected; for a tour the error is
		// returned at once.
		__events.event_addDivisionMulti(_idEvent, _divisions,
		         delegate(int _error) {
					stopLoading();
					if( !_isTour )
					{
						startLoading();
						event_getInfo(_idEvent, true, true, delegate(BSEvent _eventInfo)
						{
							stopLoading();
							_callback(_error);
						});
					}
					else
					{
						_callback(_error);
					}
				}, _isTour);
	}

	public void admin_getListOfOrganizations(Action<List<BSOrganization>> _callback)
	{
		// Returns an empty list without a request when the user administers no organization;
		// otherwise all ids go in one multi request whose reply goes straight to the caller.
		List<string> orgs = __userMgr.getAdminOrganizations();
		if (orgs.Count == 0)
		{
			_callback(new List<BSOrganization>());
			return;
		}
		__events.getOrganizationMulti(orgs, _callback);
	}

	public void registration_bibGetMemberships(string _idOrg, Action<Dictionary<string, string>> _callback)
	{
		startLoading();
		__events.registration_bibGetMemberships(_idOrg, 
		delegate(Dictionary<string, string> _items) {
			stopLoading();
			_callback(_items);
		});
	}
	
	public void registration_bibGetMembers(string _idMembership, Action<List<BSUserMembershipBib>> _callback)
	{
		startLoading();
		// The organization id is sent only when the selected organization differs from the root
		// one; for the root it stays empty.
		string idOrg = "";
		if( getRootIdOrganization() != getUICtrl().getSelectedOrganization() )
		{
			idOrg = getUICtrl().getSelectedOrganization();
		}
		__events.registration_bibGetMembers(_idMembership, idOrg,
		delegate(List<BSUserMembershipBib> _items) {
			stopLoading();
			// The name lookup finishes before the caller runs; the names dictionary it returns is
			// not used here and the caller gets the same items list.
			getObjectNamesNeededForList<BSUserMembershipBib>(_items, 
			delegate(Dictionary<string, string> _names) {
				_callback(_items);
			});
		});
	}

	public void registration_searchMember(string _idOrganization, string _searchType, string _searchValue, Action<List<BSMember>> _callback)
	{
		startLoading();
		__events.registration_searchMember(_idOrganization, _searchType, _searchValue, 
		         delegate(List<BSMember> _items) {
			stopLoading();
			getObjectNamesNeededForList<BSMember>(_items, 
			delegate(Dictionary<string, string> _names) {
				_callback(_items);
			});
		});
	}

	public void registration_getMembers(string _idOrganization, Action<BSOrganizationMembers> _callback, string _filterType = "all", int _page = 0, int _nb = 50)
	{
		startLoading();
		__events.registration_getMembers(_idOrganization, 
		         delegate(int _error, BSOrganizationMembers _item) {
			stopLoading();
			// A null reply is replaced by an empty members object, so the name lookup and the
			// caller receive an object.
			if( _item == null )
			{
				_item = new BSOrganizationMembers();
			}
			getObjectNamesNeededForList<BSMember>(_item.getMembers(), 
			delegate(Dictionary<string, string> _names) {
				_callback(_item);
			});
		}, _filterType, _page, _nb);
	}

	public void registration_getDiscounts(int _type, string _id, Action<List<BSEventRegDiscount>> _callback)
	{
		startLoading();
		__events.registration_getDiscounts(_type, _id, 
		         delegate(List<BSEventRegDiscount> _items) {
			stopLoading();
			_callback(_items);
		});
	}

	public void registration_getObjectInfo(string _id, string _type, string _currency, Action<BSRegistrationObject> _callback, bool _addAll = false)
	{
		startLoading();
		__events.registration_getObjectInfo(_id, _type, _currency, 
		delegate(BSRegistrationObject _item)
		{
			stopLoading();
			_callback(_item);
		}, _addAll);
	}

	public void registration_getMembership(string _id, Action<BSMembership> _callback)
	{
		startLoading();
		// The error code from the repository is dropped; callers receive only the membership item.
		__events.registration_getMembership(_id, 
		         delegate(int _error, BSMembership _item) {
			stopLoading();
			_callback(_item);
		});
	}
	
	public void registration_addMembership(Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.registration_addMembership(_data, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void registration_editMembership(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.registration_editMembership(_id, _data, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void registration_deleteMembership(string _id, string _idOrg, Action<int> _callback)
	{
		startLoading();
		__events.registration_deleteMembership(_id, _idOrg,
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}
	
	public void registration_addMembershipType(Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.registration_addMembershipType(_data, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}
	
	public void registration_editMembershipUser(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.registration_editMembershipUser(_id, _data, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void registration_editMembershipType(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.registration_editMembershipType(_id, _data, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}
	
	public void registration_deleteMembershipType(string _id, string _idMembership, Action<int> _callback)
	{
		startLoading();
		__events.registration_deleteMembershipType(_id, _idMembership,
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void registration_membershipGetList(string _idOrg, Action<List<BSMembership>> _callback, string _filter = BSConfig.MEMBERSHIPS_FILTER_ACTIVE)
	{
		startLoading();
		__events.registration_membershipGetList(_idOrg, 
		delegate(List<BSMembership> _list) {
			stopLoading();
			_callback(_list);
		}, _filter);
	}

	public void registration_membershipGetCompetitorTypes(string _idOrg, Action<Dictionary<string, string>> _callback, string _filter = BSConfig.MEMBERSHIPS_FILTER_ACTIVE)
	{
		startLoading();
		__events.registration_membershipGetCompetitorTypes(_idOrg, 
		delegate(Dictionary<string, string> _list) {
			stopLoading();
			_callback(_list);
		}, _filter);
	}
	
	public void admin_getListOfEvents(Action<List<BSEvent>> _callback, string _filter = "", bool _addDivisions = false)
	{
		// orgs to search
		List<string> orgs = new List<string>();
		orgs.Add( getUICtrl().getSelectedOrganization() );
		if (orgs.Count == 0)
		{
			_callback(new List<BSEvent>());
			return;
		}
		
		// The default search is by organization id; the live filter pairs the STATUS_NOK search
		// key with the finished status value, the finished filter pairs STATUS_OK with it, and the
		// test filter uses the test-events key with no value; any other string keeps the
		// organization search.
		string filter = BSEventsRepository.PARAM_EVENTS_FIND_SEARCH_ORGANIZATION;
		string filterContent = getUICtrl().getSelectedOrganization();
		if( _filter == BSAdminEventsController.FILTER_LIVE )
		{
			filter = BSEventsRepository.PARAM_EVENTS_FIND_SEARCH_STATUS_NOK;
			filterContent = BSDelegationStatus.STATUS_FINISHED.ToString();
		}
		else if( _filter == BSAdminEventsController.FILTER_FINISHED )
		{
			filter = BSEventsRepository.PARAM_EVENTS_FIND_SEARCH_STATUS_OK;
			filterContent = BSDelegationStatus.STATUS_FINISHED.ToString();
		}
		else if( _filter == BSAdminEventsController.FILTER_TEST )
		{
			filter = BSEventsRepository.PARAM_EVENTS_FIND_SEARCH_TEST_EVENTS;
			filterContent = "";
		}

		// Events are populated in place before the callback; a null reply is passed through as
		// null.
		__events.find(
		delegate(List<BSEvent> _events) {
			if( _events != null)
			{
				for(int i = 0; i < _events.Count; i++)
				{
					populateEvent(_events[i]);
				}
			}
			_callback(_events);
		}, filter, filterContent, false, orgs, null, false, _addDivisions);
	}

	public void admin_getListOfTours(Action<List<BSTour>> _callback, string _filter = "", bool _addDivisions = false)
	{
		// orgs to search
		List<string> orgs = new List<string>();
		orgs.Add( getUICtrl().getSelectedOrganization() );
		if (orgs.Count == 0)
		{
			_callback(new List<BSTour>());
			return;
		}

		// Same filter choice as admin_getListOfEvents, but tours are handed back without being
		// populated.
		string filter = BSEventsRepository.PARAM_EVENTS_FIND_SEARCH_ORGANIZATION;
		string filterContent = getUICtrl().getSelectedOrganization();
		if( _filter == BSAdminEventsController.FILTER_LIVE )
		{
			filter = BSEventsRepository.PARAM_EVENTS_FIND_SEARCH_STATUS_NOK;
			filterContent = BSDelegationStatus.STATUS_FINISHED.ToString();
		}
		else if( _filter == BSAdminEventsController.FILTER_FINISHED )
		{
			filter = BSEventsRepository.PARAM_EVENTS_FIND_SEARCH_STATUS_OK;
			filterContent = BSDelegationStatus.STATUS_FINISHED.ToString();
		}
		else if( _filter == BSAdminEventsController.FILTER_TEST )
		{
			filter = BSEventsRepository.PARAM_EVENTS_FIND_SEARCH_TEST_EVENTS;
			filterContent = "";
		}
		
		__events.findTours(
		delegate(List<BSTour> _events) {
			_callback(_events);
		}, filter, filterContent, false, orgs, false, _addDivisions);
	}
	
	public void admin_getListOfDivisions(BSApp.Sport _sport, string _divisionId, Action<Dictionary<string, string>> _callback)
	{
		startLoading();
		Dictionary<string, string> divisions = new Dictionary<string, string>();
		// Asks for all events of the selected organization with divisions included, sorts them by
		// start date, then lists each division passing the sport and id filter as "event name -
		// division name" keyed by division id; Dictionary.Add throws if one division id occurs
		// twice.
		admin_getListOfEvents(delegate(List<BSEvent> _events)
		{
			_events.Sort(delegate(BSEvent a, BSEvent b)
			             {
				return	a.CompareToDateStart(b);
			});

			for (int j = 0; j < _events.Count; j++)
			{
				List<BSEventDivision> evDivs = _events[j].filterDivisions(_sport, _divisionId);
				for (int k = 0; k < evDivs.Count; k++)
				{
					string name = _events[j].getName();
					string divName = name + " - " + evDivs[k].getDivisionName();
					divisions.Add(evDivs[k].getId(), divName);
				}
			}
			stopLoading();
			_callback(divisions);
		}, "", true);
	}

	public void admin_getListOfRewards(Action<Dictionary<string, string>> _callback, int _type = 0)
	{
		startLoading();
		// Rewards come from the root organization, not the selected one, and only those whose type
		// equals _type, 0 by default, become options keyed by reward id.
		org_getListReward(getRootIdOrganization(), 
		delegate(List<BSOrganizationReward> _rewards) {
			Dictionary<string, string> options = new Dictionary<string, string>();
			for( int i = 0; i < _rewards.Count; i++)
			{
				if( _rewards[i].getType() == _type)
				{
					options.Add( _rewards[i].getId(), _rewards[i].getName() );
				}
			}
			stopLoading();
			_callback(options);
		});
	}
	
	public void admin_editEvent(string _id, Dictionary<string, string> _data, Action<int> _callback, bool _isTour = false)
	{
		startLoading();
		__events.edit( _id, _data, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		}, _isTour);
	}

	public void admin_editOrganizer(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.editOrganizer( _id, _data, 
		delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}
	
	public void admin_editEventDivision(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.editDivision( _id, _data, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void tour_getDivisionList(string _idOrg, string _idDivision, string _idSport, bool _isTeam, Action<Dictionary<string, string>> _callback)
	{
		startLoading();
		__events.tour_getDivisionList(_idOrg, _idDivision, _idSport, _isTeam, 
		delegate(Dictionary<string, string> _list) {
			stopLoading();
			_callback(_list);
		});
	}

	public void events_getListToImport(string _idOrg, Action<List<BSEvent>> _callback)
	{
		startLoading();
		__events.events_getListToImport(_idOrg, 
		delegate(List<BSEvent> _list) {
			stopLoading();
			_callback(_list);
		});
	}

	public void events_exportDivisionTo3rdParty(string _idDivision, Action<int> _callback)
	{
		// No loading indicator here; the int result is forwarded unchanged.
		__events.events_export3rdParty(_idDivision, 
		delegate(int _list) {
			_callback(_list);
		});
	}

	/// <summary>
	/// Adds users one at a time: each call builds a participant for the selected division from the
	/// user at _index with the current seed, inserts it, then recurses with index and seed both
	/// incremented, counting only successes, so a failure does not stop the loop. Example: three
	/// users from seed 0 get seeds 0, 1 and 2; if the second insert fails, the callback receives 2
	/// after the selected event is reloaded.
	/// </summary>
	public void admin_addEventParticipantMultiToCurrentDivision(List<BSUser> _users, Action<int> _callback, int _seed = 0, int _index = 0, int _nbDoneSuccess = 0)
	{
		startLoading();
		// Reached once the index passes the last user; an empty list goes straight here and
		// reports 0.
		if( _index >= _users.Count )
		{
			event_getInfo(getUICtrl().getSelectedEvent(), true, true, 
			delegate(BSEvent _event)
			{
				stopLoading();
				_callback(_nbDoneSuccess);
			});
			return;
		}
		BSOrganizationEventParticipant user = new BSOrganizationEventParticipant(_users[_index].getId(), getUICtrl().getSelectedEventDivision(), _users[_index], true, _seed);
		admin_addEventParticipant( user.getValues(),
		         delegate(int _error) {
					if( _error == BSConfig.ERROR_CODE_OK )
					{
						_nbDoneSuccess++;
					}
					admin_addEventParticipantMultiToCurrentDivision(_users, _callback, _seed + 1, _index + 1, _nbDoneSuccess);
				});
	}
	
	public void admin_addEventParticipant(Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.insertParticipant( _data, 
		         delegate(int _error) 
		         {
					// The cached division grows by one only on success and only when the data
					// names the division under the "id_event" key.
					if( _error == BSConfig.ERROR_CODE_OK && _data.ContainsKey("id_event") )
					{
						BSEventDivision division = getDivision(_data["id_event"]);
						if( division != null )
						{
							division.addParticipants(1);
						}
					}
					stopLoading();
			_callback(_error);
		});
	}
	
	public void admin_editEventParticipant(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.editParticipant( _id, _data, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void admin_moveEventParticipant(string _idParticipant, string _idDestination, string _idSource, Action<BSOrganizationEventParticipant> _callback)
	{
		startLoading();
		// Counts change only when the server returns the new participant: the source division
		// loses one and the destination gains one, each skipped if not cached; _idSource is not
		// sent to the server and only drives the local count.
		__events.moveEventParticipant( _idParticipant, _idDestination, 
		         delegate(BSOrganizationEventParticipant _newParticipant) {
			stopLoading();
			if( _newParticipant != null )
			{
				BSEventDivision division = getDivision(_idSource);
				if( division != null )
				{
					division.addParticipants(-1);
				}
				division = getDivision(_idDestination);
				if( division != null )
				{
					division.addParticipants(1);
				}
			}
			_callback(_newParticipant);
		});
	}
	
	public void admin_deleteEventParticipant(string _id, string _idDivision, Action<int> _callback, bool _refund = false)
	{
		startLoading();
		__events.deleteParticipant(_id, _idDivision, 
		         delegate(int _error) {
					stopLoading();
					// The cached division loses one participant only on a successful delete;
					// _refund goes to the repository after the callback.
					if( _error == BSConfig.ERROR_CODE_OK )
					{
						BSEventDivision division = getDivision(_idDivision);
						if( division != null )
						{
							division.addParticipants(-1);
						}
					}
					_callback(_error);
		}, _refund);
	}

	public void admin_deleteUserMembership(string _idOrg, string _idUser, string _idMembershipUser, Action<int, BSMember> _callback, bool _refund = false)
	{
		startLoading();
		__events.deleteUserMembership(_idOrg, _idUser, _idMembershipUser, 
		    delegate(int _error, BSMember _member) {
				stopLoading();
				_callback(_error, _member);
			}, _refund);
	}

	public void admin_confirmEventParticipant(string _id, string _idDivision, Action<int> _callback)
	{
		startLoading();
		__events.confirmParticipant(_id, _idDivision, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}
	
	public void admin_deleteEventDivision(string _id, Action<int> _callback)
	{
		startLoading();
		__events.deleteDivision(_id, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void tour_editPoints(string _idTourDivision, string _idTourStop, string _idUser, int _points, Action<int> _callback)
	{
		startLoading();
		__events.tour_editPoints(_idTourDivision, _idTourStop, _idUser, _points, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void tour_validateDivision(string _idTourDivision, Action<int> _callback)
	{
		startLoading();
		__events.tour_validateDivision(_idTourDivision, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void tour_deleteDivision(string _id, Action<int> _callback)
	{
		startLoading();
		__events.tour_deleteDivision(_id, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void tour_editDivision(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.tour_editDivision(_id, _data, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void event_getOrders(string _id, Action<List<BSUserOrder>> _callback, bool _getMissingNames = true, int _type = 0)
	{
		startLoading();
		__events.event_getOrders(_id, 
		delegate(List<BSUserOrder> _records) {
			stopLoading();
			// With _getMissingNames true, the default, missing object names are fetched before the
			// callback; otherwise the records are returned at once.
			if( _getMissingNames )
			{
				getObjectNamesNeededForList<BSUserOrder>(_records, 
				delegate(Dictionary<string, string> _names) {
					_callback(_records);
				});
			}
			else
			{
				_callback(_records);
			}
		}, _type);
	}

	//==================================================
	// Rosters
	//==================================================
	public void roster_add(Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.roster_add( _data, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}
	
	public void roster_edit(string _idTeam, string _idUser, Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.roster_edit( _idTeam, _idUser, _data, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}
	
	public void roster_delete(string _idTeam, string _idUser, Action<int> _callback)
	{
		startLoading();
		__events.roster_delete( _idTeam, _idUser, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	//==================================================
	// Tour stops
	//==================================================
	public void tour_addStop(Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.tour_addStop( _data, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}
	
	public void tour_editStop(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		startLoading();
		__events.tour_editStop( _id, _data, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}
	
	public void tour_deleteStop(string _id, Action<int> _callback)
	{
		startLoading();
		__events.tour_deleteStop( _id, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	
	public void admin_deleteEvent(string _id, Action<int> _callback, bool _isTour = false)
	{
		startLoading();
		__events.deleteEvent( _id, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		}, _isTour);
	}

	public void admin_updateSeeding(List<BSOrganizationEventParticipant> _participants, Action<int> _callback)
	{
		startLoading();
		__events.updateSeeding(_participants, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	public void admin_updateSchedule(string _idEvent, List<BSEventMgtAction_round> _rounds, Action<int> _callback, string _starts = "", string _breaks = "")
	{
		startLoading();
		__events.updateSchedule(_idEvent, _rounds, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		}, _starts, _breaks);
	}
	
	public void admin_importObjects(List<BSObject> _objects, Action<int> _callback)
	{
		startLoading();
		__events.adminImportObjects(_objects, 
		         delegate(int _error) {
			stopLoading();
			_callback(_error);
		});
	}

	//==================================================
	// Account Init
	//==================================================

	public void appUserAdmin_checkEmailAndOrg(string _email, string _orgName, Action<int> _callback)
	{
		startLoading();
		// Both account-init wrappers call appUserAdmin_setEmail; this one sends empty id, name and
		// sports with the final flag true, while appUserAdmin_createOrgAndUser sends real values
		// with false.
		__events.appUserAdmin_setEmail("", "", _email, _orgName, "",
		         delegate(int _error) {
					stopLoading();
					_callback(_error);
				}, true);
	}

	public void appUserAdmin_createOrgAndUser(string _firebaseId, string _name, string _email, string _orgName, string _orgSports,Action<int> _callback)
	{
		startLoading();
		__events.appUserAdmin_setEmail(_firebaseId, _name, _email, _orgName, _orgSports,
		         delegate(int _error) {
					stopLoading();
					_callback(_error);
				}, false);
	}

	public void appUserAdmin_resendEmailCode(string _email, Action<int> _callback)
	{
		startLoading();
		__events.appUserAdmin_resendEmailCode(getUserId(), _email, 
		         delegate(int _error) {
					stopLoading();
					_callback(_error);
				});
	}

	public void appUserAdmin_verifyEmail(string _email, string _code, Action<int> _callback)
	{
		startLoading();
		__events.appUserAdmin_verifyEmail(getUserId(), _email, _code, 
		         delegate(int _error) {
					stopLoading();
					if( _error == BSConfig.ERROR_CODE_OK )
					{
						// A successful code check marks the admin email as confirmed locally,
						// which isUserEmailConfirmed reads through the user manager.
						__userMgr.getData_admin().setEmailConfirmed(true);
					}
					_callback(_error);
				});
	}

	//==================================================
	// Networks
	//==================================================
	public void crowdJudging_close(string _divisionId, string _roundId, int _heatIndex, int _riderIndex, int _runIndex, string _key, Action<int, float, int> _callback)
	{
		// Forwarded without a loading indicator; the int, float and int callback arguments come
		// straight from the repository.
		__events.crowdJudging_close(_divisionId, _roundId, _heatIndex, _riderIndex, _runIndex, _key, _callback);
	}
	
	//==================================================
	// Accessors
	//==================================================
	public void processNewFeedEvent(string _divisionId, BSEventMgtFeedEvent _event)
	{
		// Three steps in fixed order: the event is applied to the division state, handed to the
		// repository feed, then passed to backupFeed for the same division.
		__eventMgr.processEvent( _divisionId, _event);
		__events.addFeedEvent(_event);
		__eventMgr.backupFeed( _divisionId, _event);
	}

	public string cache_getPathExportParticipants()
	{
		return getCacheMgr().getPathExportParticipants();
	}
	
	public void cache_setPathExportParticipants(string _value)
	{
		// Each cache setter calls save right after setting, so every single preference change is
		// written; the getters only read the cache manager.
		getCacheMgr().setPathExportParticipants(_value);
		getCacheMgr().save();
	}

	public string cache_getJudgeName()
	{
		return getCacheMgr().getJudgeName();
	}
	
	public void cache_setJudgeName(string _name)
	{
		getCacheMgr().setJudgeName(_name);
		getCacheMgr().save();
	}
	
	
	public int cache_getJudgeType()
	{
		return getCacheMgr().getJudgeType();
	}
	
	public void cache_setJudgeType(int _type)
	{
		getCacheMgr().setJudgeType(_type);
		getCacheMgr().save();
	}

	public bool cache_getJudgeAutoValidation()
	{
		return getCacheMgr().getJudgeAutoValidation();
	}
	
	public void cache_setJudgeAutoValidation(bool _value)
	{
		getCacheMgr().setJudgeAutoValidation(_value);
		getCacheMgr().save();
	}
	
	public bool cache_getJudgeAutoStartNext()
	{
		return getCacheMgr().getJudgeAutoStartNext();
	}
	
	public void cache_setJudgeAutoStartNext(bool _value)
	{
		getCacheMgr().setJudgeAutoStartNext(_value);
		getCacheMgr().save();
	}
	
	public bool cache_getJudgeAutoPrint()
	{
		return getCacheMgr().getJudgeAutoPrint();
	}
	
	public void cache_setJudgeAutoPrint(bool _value)
	{
		getCacheMgr().setJudgeAutoPrint(_value);
		getCacheMgr().save();
	}
	
	public int cache_getJudgePrintCopies()
	{
		return getCacheMgr().getJudgePrintCopies();
	}
	
	public void cache_setJudgePrintCopies(int _value)
	{
		getCacheMgr().setJudgePrintCopies(_value);
		getCacheMgr().save();
	}

	public int cache_getJudgeIndex()
	{
		return getCacheMgr().getJudgeIndex();
	}
	
	public void cache_setJudgeIndex(int _index)
	{
		getCacheMgr().setJudgeIndex(_index);
		getCacheMgr().save();
	}

	public string cache_getJudgeBeachLayout()
	{
		return getCacheMgr().getJudgeBeachLayout();
	}
	
	public void cache_setJudgeBeachLayout(string _name)
	{
		getCacheMgr().setJudgeBeachLayout(_name);
		getCacheMgr().save();
	}
	
	public bool cache_getPlayHorn()
	{
		return getCacheMgr().getPlayHorn();
	}
	
	public void cache_setPlayHorn(bool _value)
	{
		getCacheMgr().setPlayHorn(_value);
		getCacheMgr().save();
	}
	
	public int cache_getRaceServerPort()
	{
		return getCacheMgr().getRaceServerPort();
	}
	
	public void cache_setRaceServerPort(int _value)
	{
		getCacheMgr().setRaceServerPort(_value);
		getCacheMgr().save();
	}

	public string cache_getRaceServerIP()
	{
		return getCacheMgr().getRaceServerIP();
	}
	
	public void cache_setRaceServerIP(string _value)
	{
		getCacheMgr().setRaceServerIP(_value);
		getCacheMgr().save();
	}
	
	public string getDefaultCountry()
	{
		return getCacheMgr().getDefaultCountry();
	}
	
	public void setDefaultCountry(string _value)
	{
		getCacheMgr().setDefaultCountry(_value);
		getCacheMgr().save();
	}
	
	public string getPathImportResults()
	{
		return getCacheMgr().getPathImportResults();
	}
	
	public void setPathImportResults(string _value)
	{
		getCacheMgr().setPathImportResults(_value);
		getCacheMgr().save();
	}

	public string cache_getRaceTimingSystem()
	{
		return getCacheMgr().getRaceTimingSystem();
	}
	
	public void cache_setRaceTimingSystem(string _value)
	{
		getCacheMgr().setRaceTimingSystem(_value);
		getCacheMgr().save();
	}
	
	public string cache_getRaceTracksidePath()
	{
		return getCacheMgr().getRaceTracksidePath();
	}
	
	public void cache_setRaceTracksidePath(string _value)
	{
		getCacheMgr().setRaceTracksidePath(_value);
		getCacheMgr().save();
	}

	//==================================================
	// Scorekeeping
	//==================================================
	public virtual bool userIsAdminOfEvent(string _id)
	{
		// Returns true for any event id in this base class.
		return true;
	}

	public void setLastEventOpened(string _idEvent)
	{
		__eventMgr.setLastEventOpened(_idEvent);
	}

	public BSEvent getLastEventOpened()
	{
		return __eventMgr.getLastEventOpened();
	}

	public void startScoringFromBackUp(string _idEvent)
	{
		startLoading();
		// The work is queued rather than run inline and loading stays on until the backup load
		// reports; on success the feed is synced and scoring starts, and a failed load logs the
		// error and shows the backup error popup without starting scoring.
		ISEventProcessor.QueueEvent(delegate() {
			// select the event
			getUICtrl().setSelectedEvent(_idEvent);


			// load events
			loadAllDivisionsDataFromBackUp(_idEvent,
			         delegate(int _error) {
						 stopLoading();
						 if (_error == BSConfig.ERROR_CODE_OK)
						 {
							 // try to sync feed
							 syncCurrentEventWithServer(
							 delegate(int _errorSync) {
								 // Any sync result other than ERROR_CODE_OK, such as -1 when the
								 // max-index query fails or -2 when the transfer fails, makes
								 // scoring start offline.
								 bool isOffline = (_errorSync != BSConfig.ERROR_CODE_OK);
								 startScoring(isOffline);
							 });
						}
						 else
						 {
							Debug.LogError("After load error => "+_error);
							getUICtrl().popupInformation("settings_home_popup_backup_error_title", "settings_home_popup_backup_error_content", null, "", true);
						 }
			});
		});
	}

	protected void syncCurrentEventWithServer(Action<int> _callback)
	{
		// Compares the server's highest feed index per loaded division with the local last index.
		// Example: local 12 and server 15 put the division in feedEventsToGet with 12; local 15
		// and server 12 pass 12 to getFeedEvents to gather local events for upload; equal indexes
		// need nothing. Results: ERROR_CODE_OK when in step or synced, -1 if the query fails, -2
		// if the transfer fails.
		List<string> divisionIds = __eventMgr.getDivisionIds();
		__events.syncFeed_getMax(divisionIds,
		delegate(int _error, Dictionary<string, int> _divisions) {
			if (_error == BSConfig.ERROR_CODE_OK)
			{

				Dictionary<string, int> feedEventsToGet = new Dictionary<string, int>();
				List<BSEventMgtFeedEvent> feedEventsToAdd = new List<BSEventMgtFeedEvent>();
				foreach(KeyValuePair<string, int> divisionPair in _divisions )
				{
					int indexLocal = __eventMgr.getLastFeedIndex(divisionPair.Key);
					if( indexLocal < divisionPair.Value )
					{
						Debug.LogError("SYNC ERROR: "+ divisionPair.Key+ " local needs update: "+indexLocal+ " VS "+ divisionPair.Value);
						feedEventsToGet.Add(divisionPair.Key, indexLocal);
					}
					else if( indexLocal > divisionPair.Value )
					{
						Debug.LogError("SYNC ERROR: "+ divisionPair.Key+ " remote needs update: "+indexLocal+ " VS "+ divisionPair.Value);
						List<BSEventMgtFeedEvent> feedEvents = __eventMgr.getFeedEvents(divisionPair.Key, divisionPair.Value, BSEventMgr.FEED_FILTER_NONE, _reverseOrder: false);
						feedEventsToAdd.AddRange(feedEvents);
					}
				}
				// The user must close a popup before any transfer runs, and the callback fires
				// only after the follow-up popup is closed, so the caller waits on both.
				if( feedEventsToAdd.Count > 0 || feedEventsToGet.Count > 0 )
				{
					// process everything
					getUICtrl().popupInformation("settings_home_popup_sync_title", "settings_home_popup_sync_content",
					delegate() {
						// One call uploads feedEventsToAdd and requests the divisions in
						// feedEventsToGet; its reply carries the events received from the server.
						__events.syncFeed(feedEventsToAdd, feedEventsToGet,
						delegate(int _errorSync, List<BSEventMgtFeedEvent> _newEvents) {
							if (_errorSync == BSConfig.ERROR_CODE_OK)
							{
								// process new events
								__eventMgr.processEventsAndBackUp(_newEvents);
								getUICtrl().popupInformation("settings_home_popup_sync_ok_title", "settings_home_popup_sync_ok_content",
								delegate() {
									ISEventProcessor.QueueEvent(_callback, BSConfig.ERROR_CODE_OK);
								});
							}
							else
							{
								Debug.LogError("ERror sync => "+ _errorSync);
								getUICtrl().popupInformation("settings_home_popup_sync_error_title", "settings_home_popup_sync_error_content",
								delegate() {
									ISEventProcessor.QueueEvent(_callback, -2);
								});
							}
						});
					});
				}
				else
				{
					// Nothing to exchange, so success is reported without any popup.
					ISEventProcessor.QueueEvent(_callback, BSConfig.ERROR_CODE_OK);
				}
			}
			else
			{
				getUICtrl().popupInformation("settings_home_popup_sync_connect_error_title", "settings_home_popup_sync_connect_error_content",
				delegate() {
					ISEventProcessor.QueueEvent(_callback, -1);
				}, "", true);
			}
		});
	}
	
	//========================================================
	// Event details
	//========================================================
	public int event_getNbAreas()
	{
		// Precondition for these event accessors: a current event must be loaded, since
		// getCurrentEvent's result is used without a null check.
		return getCurrentEvent().getNbAreas();
	}
	
	public bool event_isTest()
	{
		return getCurrentEvent().getIsTest();
	}

	public bool event_isSingleGame()
	{
		return getCurrentEvent().isSingleGame();
	}
	
	public bool division_isTeamBased(string _id)
	{
		BSEventDivision division = getDivision(_id);
		// False both for an unknown division id and for a division that is not team based.
		return division != null && division.isTeam();
	}

	public int getCompetitionArea()
	{
		return __competitionArea;
	}

	public void setCompetitionArea(int _area)
	{
		__competitionArea = _area;
	}

	public void startScoring(bool _isOffline = false)
	{
		// With more than one area the user picks from a dropdown of areas 1 to N with the current
		// area preselected, and cancelling does nothing; with one area or none, scoring starts on
		// area 1.
		int nbComps = event_getNbAreas();
		if( nbComps > 1 )
		{
			Dictionary<string, string> _comps = new Dictionary<string, string>();
			for( int c = 1; c <= nbComps; c++)
			{
				// Keys are area numbers as strings; labels replace "%v" in the localized text with
				// the number. Example: 3 areas give keys "1", "2" and "3".
				_comps.Add(c.ToString(), ISLocalization.LocalizeAndReplace("event_schedule_selection_area_number", c, "%v") );
			}
			getUICtrl().popupInputDropDown("event_menu_choose_area_title", "event_menu_choose_area_content", _comps, __competitionArea.ToString(),
			delegate(bool _ok, string _areaStr) {
				if (_ok)
				{
					int area = ISString.ParseInt(_areaStr, 0, false);
					startScoringForArea(area, _isOffline);
				}
			});
		}
		else
		{
			startScoringForArea(1, _isOffline);
		}
	}
	
	protected void startScoringForArea(int _area, bool _isOffline = false)
	{
		// Changing area clears the head judge controller's loaded heats when that controller
		// exists; staying on the same area keeps them.
		if (_area != __competitionArea) // clear heats
		{
			BSHeadJudgeScoringController ctrl = getUICtrl().findHeadJudgeCtrl();
			if (ctrl != null)
			{
				ctrl.clearLoadedHeats();
			}
		}
		__competitionArea = _area;
		setLastEventOpened( getUICtrl().getSelectedEvent() );
		// The offline flag is static on the queue manager, so it holds for all sends until the
		// next scoring start sets it again.
		ISAWSKinesisQueueMgr.BE_OFFLINE = _isOffline;
		getUICtrl().showPage_scoring(false, true);
	}

	public void heat_getNextToReview(string _eventId, bool _forceReload, bool _startListening, Action<BSEventMgtHeat> _callback)
	{
		getAllHeatsFinishedPendingForEventList(_eventId, _forceReload, _startListening,
		delegate(int _error, List<BSEventMgtHeat> _heats) {
		
			// The lookup's error code is not used; the first heat of the list is returned, or null
			// when the list is empty.
			if (_heats.Count > 0)
			{
				_callback(_heats[0]);
			}
			else
			{
				_callback(null);
			}
		});
	}

	public void heat_getNextToScore(string _eventId, bool _forceReload, bool _startListening, Action<BSEventMgtHeat> _callback, int _atIndex = 0, BSEventMgtHeat _previousHeat = null, bool _comingFromReload = false )
	{
		startLoading();
		// Ids of heats already operated in the UI are passed as exclusions so the schedule lookup
		// returns a different heat.
		List<string> exceptHeatIds = getUICtrl().getOperatingHeatsIds(false );
		heat_getActiveFromSchedule(_eventId, _forceReload, _startListening, 
		delegate(BSEventMgtHeat _heat) {

			stopLoading();
			// In a multi-area event an empty result first offers a forced reload; the retry
			// recurses with _forceReload and _comingFromReload true, so a second empty result
			// shows an information popup instead of asking again. In a single-area event a null
			// heat goes straight to the callback.
			if (_heat == null && event_getNbAreas() > 1)
			{
				if (!_comingFromReload)
				{
					getUICtrl().popupQuestion("event_menu_choose_heat_empty_reload_title", "event_menu_choose_heat_empty_reload_content",
					delegate(bool _reloadOk) {
						if (_reloadOk)
						{
							heat_getNextToScore(_eventId, true, _startListening, _callback, _atIndex, _previousHeat, true);
						}
						else
						{
							_callback(null);
						}
					});
				}
				else
				{
					getUICtrl().popupInformation("event_menu_choose_heat_empty_area_title", "event_menu_choose_heat_empty_area_content",
					delegate() {
						_callback(null);
					});
				}
			}
			else
			{
				_callback(_heat);
			}
		}, _atIndex, _previousHeat, __competitionArea, false, exceptHeatIds );
	}

	public void loadAllDivisionsDataFromBackUp(string _idEvent, Action<int> _callback)
	{
		// load Event
		BSEvent eventInfo = __eventMgr.loadEventFromBackUp(_idEvent);
		if (eventInfo != null)
		{
			populateEvent(eventInfo);

			__eventMgr.initForEvent(eventInfo);
			int errors = 0;
			// then load all divisions
			List<BSEventDivision> dicisions = eventInfo.getDivisions();
			for (int i = 0; i < dicisions.Count; i++)
			{
				string divisionId = dicisions[i].getId();
				// heat draw
				BSHeatDrawData heatDraw = __eventMgr.loadDivisionHeatDrawFromBackUp(_idEvent, divisionId);
				// participants
				List<BSOrganizationEventParticipant> participants = __eventMgr.loadDivisionParticipantsFromBackUp(_idEvent, divisionId);
				// feed
				List<BSEventMgtFeedEvent> feed = __eventMgr.loadDivisionFeedFromBackUp(_idEvent, divisionId);
				if (heatDraw == null)
				{
					Debug.LogError("Heat draw data is not available for division "+divisionId);
					errors++;
				}
				else if (participants == null)
				{
					Debug.LogError("Participant list is not available for division "+divisionId);
					errors++;
				}
				else if (feed == null)
				{
					Debug.LogError("Feed is not available for division "+divisionId);
					errors++;
				}
				else
				{
					// Order matters: the heat draw is registered and the division initialized
					// before heats are generated and the division started, and the saved feed is
					// processed last onto those heats.
					__heatDrawMgr.setEventData(divisionId, heatDraw);
					__eventMgr.initForEventDivision(dicisions[i], heatDraw, participants);
					__eventMgr.generateHeats(divisionId);
					__eventMgr.start(divisionId);
					processEvents(divisionId, feed);
				}
			}
			if (errors > 0)
			{
				ISEventProcessor.QueueEvent(_callback, -2);
			}
			else
			{
				ISEventProcessor.QueueEvent(_callback, BSConfig.ERROR_CODE_OK);
			}
		}
		else
		{
			ISEventProcessor.QueueEvent(_callback, -1);
		}
	}
	
	//========================================================
	// Scoring schedule
	//========================================================
	
	public void event_getScheduleAvailable(string _idEvent, Action<Dictionary<string, string>> _callback)
	{
		// Collects each day and area pair having a round with day and order of at least 1, in
		// schedule order. Example: rounds on day 1, area 2 give the key "1_2" once, labelled by
		// replacing "%v" with the day and "%a" with the area; rounds with day or order 0 are left
		// out.
		event_getRoundsFromSchedule(_idEvent, false, false, 
		delegate(List<BSEventMgtAction_round> _rounds) {
			
			// sort
			_rounds.Sort(delegate(BSEventMgtAction_round _a, BSEventMgtAction_round _b) {
				return _a.CompareToSchedule(_b);
			});
			
			Dictionary<string, string> dds = new Dictionary<string, string>();
			for (int i = 0; i < _rounds.Count; i++)
			{
				int day = _rounds[i].getScheduleDay();
				int area = _rounds[i].getScheduleArea();
				int order = _rounds[i].getScheduleOrder();
				if (day >= 1 && order >= 1)
				{
					string key = day.ToString()+ "_" + area.ToString();
					if (!dds.ContainsKey(key))
					{
						string label = ISLocalization.LocalizeAndReplace("event_schedule_available_label", day.ToString(), "%v").Replace("%a", area.ToString());
						dds.Add(key, label);
					}
					
				}
			}
			_callback(dds);
		});
	}
	
	public List<BSScheduleItem> event_getScheduleData(int _day, int _area)
	{
		// Stays null, not an empty list, when no event is loaded, no rounds exist for that day and
		// area, or no start time and duration are stored for them.
		List<BSScheduleItem> schedule = null;
		BSEvent eventInfo = __eventMgr.getEvent();
		if (eventInfo != null)
		{
			List<BSEventMgtAction_round> rounds = __eventMgr.getRoundsForSchedule(_day, _area);
			if (rounds.Count > 0)
			{
				int startStime = 0;
				int startDuration = 0;
				// Start time and duration are filled through ref parameters and used only when the
				// lookup returns true.
				if (eventInfo.getScheduleStartTimeAndDuration(_day, _area, ref startStime, ref startDuration))
				{
					Dictionary<int, int> breaks = eventInfo.getScheduleBreaksForDay(_day, _area);
					schedule = CreateSchedule(startStime, startDuration, breaks, rounds);
				}
			}
			
		}
		return schedule;
	}
	
	//========================================================
	// Utils
	//========================================================
	public static List<BSScheduleItem> CreateSchedule(int _startTime, int _startDuration, Dictionary<int, int> _breaks, List<BSEventMgtAction_round> _rounds)
	{
		// Lays out a day: a start item, then slots numbered from 1, each advancing the clock by
		// its item's duration, then an end item at the final time. Example: breaks {3: 15} and
		// rounds A, B, C give start, A in slot 1, B in 2, a break of 15 in 3, C in 4, then end.
		List<BSScheduleItem> schedule = new List<BSScheduleItem>();
		schedule.Add( BSScheduleItem.CreateStart(_startTime, _startDuration));
		
		int currentTime = ISUtils.IncrementTime(_startTime, _startDuration);
		int heatNumber = 1;
		int roundIndex = 0;
		bool add = true;
		while(add)
		{
			BSScheduleItem newItem = null;
			// Breaks take priority over rounds at the same slot number, and break slots consume
			// numbers too; the loop stops at the first number with neither, so a break keyed
			// beyond the last round's slot plus one is never reached.
			if (_breaks.ContainsKey(heatNumber))
			{
				newItem = BSScheduleItem.CreateBreak(currentTime, _breaks[heatNumber], heatNumber);
			}
			else if (roundIndex < _rounds.Count)
			{
				newItem = BSScheduleItem.CreateRound(currentTime, heatNumber, _rounds[roundIndex]);
				roundIndex++;
			}
			if (newItem != null)
			{
				schedule.Add(newItem);
				currentTime = ISUtils.IncrementTime(currentTime, newItem.getDuration());
				heatNumber++;
			}
			else
			{
				add = false;
			}			
		}
		
		schedule.Add( BSScheduleItem.CreateEnd(currentTime));
		return schedule;
	}
	
	
	public void copyToClipboard(string _toCopy)
	{
		// Writes to Unity's system clipboard buffer.
		GUIUtility.systemCopyBuffer = _toCopy;
	}

	public virtual void setActiveOrganization(BSOrganization _org)
	{
		__activeOrganization = _org;
	}

	public string getRootIdOrganization()
	{
		if( __activeOrganization == null)
		{
			return "";
		}
		// getRootIdOrganization returns the active organization's root id and getIdOrganization
		// its own id; they differ when the active organization is not the root, which
		// canPerformAction_canEditTemplates checks.
		return __activeOrganization.getRootId();
	}

	public string getIdOrganization()
	{
		if( __activeOrganization == null)
		{
			return "";
		}
		return __activeOrganization.getId();
	}
	
	public bool currentOrganizationIsValidated()
	{
		if( __activeOrganization == null)
		{
			return false;
		}
		return __activeOrganization.isValidated();
	}
	
	public bool currentOrganizationUseTours()
	{
		if( __activeOrganization == null)
		{
			return false;
		}
		return __activeOrganization.useTours();
	}
	
	public bool currentOrganizationUseRegistration()
	{
		if( __activeOrganization == null)
		{
			return false;
		}
		return __activeOrganization.useRegistration();
	}

	public bool currentOrganizationUseMemberships()
	{
		if( __activeOrganization == null)
		{
			return false;
		}
		return __activeOrganization.useMemberships();
	}
	
	public bool currentOrganizationStripeLinked()
	{
		if( __activeOrganization == null)
		{
			return false;
		}
		return __activeOrganization.isConnectedToStripe();
	}
	
	public List<string> currentOrganizationGetSports()
	{
		string sports = "";
		if (__activeOrganization != null )
		{
			sports = __activeOrganization.getSports();
		}
		// Sports are stored as one comma-separated string and split into a list.
		return ISString.DeserializeList(sports, ',');
	}
	
	public Dictionary<string, string> getAvailableSportsWithGameForOrg()
	{
		List<string> sports = currentOrganizationGetSports();
		// No sports means no options here, whereas getAvailableSportsForOrg calls
		// getOptionsForSports with no list in that case.
		if (sports.Count == 0)
		{
			return new Dictionary<string, string>();
		}
		List<BSApp.Sport> sportsList = GetSportsInGroupMulti(sports);
		sportsList = FilterSportsForGameOnly(sportsList);
		return getOptionsForSports(sportsList);
	}
	
	public Dictionary<string, string> getAvailableSportsForOrg()
	{
		List<string> sports = currentOrganizationGetSports();
		// An empty sport list means valdador are offered.
		if (sports.Count == 0)	// auto
		{
			return getOptionsForSports();
		}
		List<BSApp.Sport> sportsList = GetSportsInGroupMulti(sports);
		return getOptionsForSports(sportsList);
	}
	
	public bool getOrganizationHasParent()
	{
		if( __activeOrganization == null)
		{
			return false;
		}
		return __activeOrganization.hasParent();
	}

	public void exportData(string _title, string _dataType, string _dataId, string _dataId2= "")
	{
		// _dataType must be one of the three known types, since formats[0] is read for the
		// preselected option. Example: member data offers excel and the trackside format; excel
		// allows only csv files, any other format allows txt or csv. The filename is the data id
		// plus the current time, made path safe.
		List<string> formats = getExportFormatFromDataType(_dataType);
		Dictionary<string, string> formatOptions = new Dictionary<string, string>();
		for (int i = 0; i < formats.Count; i++)
		{
			formatOptions.Add( formats[i], ISLocalization.Localize("participant_list_export_format_"+formats[i], ""));
		}
		getUICtrl().popupInputDropDown(_title, "participant_list_popup_export_label", formatOptions, formats[0],
		delegate(bool _ok, string _outputFormat) {
			if (_ok)
			{
				string[] extensions = _outputFormat == EXPORT_FORMAT_EXCEL ? new string[] { "csv" } : new string[]{ "txt", "csv" };
				string filename = ISUtils.MakePathSafe(_dataId+ "_" +ISString.NowToString(true, true, true));
				
				BSFileExplorer.SaveFileWindow(cache_getPathExportParticipants(), filename,
				delegate(bool _okFile, string _fullPath) {
					if (_okFile)
					{
						cache_setPathExportParticipants(ISUtils.ExtractPath(_fullPath));
						// The folder of the chosen path is cached and saved before export, so the
						// next save window opens there.
						exportDataRaw(_title, _fullPath, _dataType, _dataId, _outputFormat, _dataId2);
					}
				}, extensions);
			}
		});
	}

	protected List<string> getExportFormatFromDataType(string _dataType)
	{
		List<string> formats = new List<string>();
		if (_dataType == EXPORT_DATE_TYPE_DIVISION_PARTICIPANT) // event participants
		{
			formats.Add(EXPORT_FORMAT_STANDARD);
			formats.Add(EXPORT_FORMAT_EXCEL);
			formats.Add(EXPORT_FORMAT_MYLAPS_TRACKSIDE_V12);
		}
		else if (_dataType == EXPORT_DATE_TYPE_MEMBER)		// member export
		{
			formats.Add(EXPORT_FORMAT_EXCEL);
			formats.Add(EXPORT_FORMAT_MYLAPS_TRACKSIDE_V12);
		}
		else if (_dataType == EXPORT_DATE_TYPE_EVENT_ORDERS) // event orders
		{
			formats.Add(EXPORT_FORMAT_EXCEL);
		}
		return formats;
	}
	
	protected void exportDataRaw(string _title, string _outputFile, string _dataType, string _dataId, string _format, string _dataId2= "")
	{
		startLoading();
		__events.events_exportData(_dataType, _dataId, _dataId2, _format, 
		delegate(List<string> _fields, List<List<string>> _records) {

			// Only excel output gets the field names inserted as a first row, and it uses commas;
			// other formats are tab separated with no header row.
			if (_format == EXPORT_FORMAT_EXCEL)
			{
				_records.Insert(0, _fields);
			}
			char separator = _format == EXPORT_FORMAT_EXCEL ? ',' : '\t';
			ISUtils.WriteCSV(_outputFile, _records, separator);
			stopLoading();
			getUICtrl().popupQuestion(_title, "participant_list_popup_export_confirmation",
			delegate(bool _ok) {
				if (_ok)
				{
					ISUnityUtils.OpenFileInExplorer(_outputFile);
				}
			});
		});
	}

	//========================================================
	// Overall ranking
	//========================================================
	public void buildOverallRanking(string _eventId, BSEventOverallRanking _ranking, Action<List<BSEventOverallRankingParticipant>> _callback)
	{
		startLoading();
		// Walks the ranking's divisions one at a time from index 0 with an empty result list and
		// returns the ranked totals.
		List<BSEventOverallRankingParticipant> divisionRanking = new List<BSEventOverallRankingParticipant>();
		buildOverallRanking_division(_eventId, _ranking, divisionRanking, 0,
		         delegate(List<BSEventOverallRankingParticipant> _finalResults) {
					stopLoading();
					_callback(_finalResults);
				});
	}
	
	protected void buildOverallRanking_division(string _eventId, BSEventOverallRanking _ranking, List<BSEventOverallRankingParticipant> _results, int _index, Action<List<BSEventOverallRankingParticipant>> _callback)
	{
		// After the last division the results are sorted with b compared to a, which reverses
		// CompareTo's order, while the reverse flag is handed to CompareTo itself.
		if (_index >= _ranking.getNbDivisions())
		{
			// sort by score
			bool reverse = _ranking.reverseSort();
			_results.Sort(delegate(BSEventOverallRankingParticipant a, BSEventOverallRankingParticipant b) {
				return b.CompareTo(a, _ranking.getNbDivisions(), reverse);
			});

			// save rank
			for( int i= 0; i < _results.Count; i++)
			{
				// Ranks are sorted positions, so tied totals still get distinct consecutive ranks
				// 1, 2, 3.
				_results[i].setRank(i+1);
			}
			
			_callback(_results);
		}
		else
		{
			// get participants for division
			string divisionId = _ranking.getDivisionAt(_index);
			Debug.LogError("Getting participants for "+divisionId);
			
			// Each division's participants are fetched and merged before recursing to the next
			// index, so divisions are processed strictly in ranking order.
			participant_getListForEvent(_eventId, divisionId, true, false,
			              delegate(List<BSOrganizationEventParticipant> _participants)
							{
								_results = buildOverallRanking_addParticipants(_ranking, _index, _results, _participants);
								buildOverallRanking_division( _eventId, _ranking, _results, _index +1, _callback );
							}, true );
		}
	}
	
	protected List<BSEventOverallRankingParticipant> buildOverallRanking_addParticipants(BSEventOverallRanking _ranking, int _index, List<BSEventOverallRankingParticipant> _results, List<BSOrganizationEventParticipant> _participants)
	{
		// Skips null participants, empty users and ranks of 0 or less. Entries match by user id,
		// or by lowercased team group when grouping by team, so groups differing only in case
		// merge and the first spelling becomes the name. Example: rank 2 in division 1 adds
		// getPointsForDivisionRank(1, 2) to that entry's division-1 score.
		Debug.LogError("Adding "+_participants.Count+ " participants");
		bool groupByTeam = _ranking.isGroupByTeam();
		for (int p = 0; p < _participants.Count; p++)
		{
			if (_participants[p] != null && !_participants[p].isUserEmpty())
			{
				int rank = _participants[p].getRank();
				if (rank > 0)
				{
					string partId = groupByTeam ? _participants[p].getTeamGroup().ToLower() : _participants[p].getIdUser();
					int partIndex = -1;
					// Linear search over the results built so far; -1 means no entry yet, so one
					// is appended.
					for (int f = 0; f < _results.Count; f++)
					{
						if (_results[f].getId() == partId)
						{
							partIndex = f;
							break;
						}
					}
					if (partIndex == -1)
					{
						string name = groupByTeam ? _participants[p].getTeamGroup() : _participants[p].getName();
						_results.Add( new BSEventOverallRankingParticipant( partId, name ) );	
						partIndex = _results.Count-1;
					}
					int newScore = _ranking.getPointsForDivisionRank(_index, rank);
					Debug.LogError("Adding "+newScore+ " points for " +_results[partIndex].getName() + " with rank "+rank);
					_results[partIndex].addScore(_index, newScore);
				}
				else
				{
					Debug.LogError("Participant "+_participants[p].getName()+ " has no rank!");
				}
			}
		}
		
		return _results;
	}

	//========================================================
	// Tours
	//========================================================
	public void setSelectedTour(BSTour _tour)
	{
		__selectedTour = _tour;
	}
	
	public BSTour getSelectedTour()
	{
		return __selectedTour;
	}

	//========================================================
	// Network
	//========================================================
	public int network_getNbJudgesConnected()
	{
		// Zero when there is no judging manager or it has no head-judge server.
		BSJudgingNetworkServer server = network_getServer();
		if (server != null)
		{
			return server.getNbJudgesConnected();
		}
		return 0;
	}

	public BSJudgingNetworkServer network_getServer()
	{
		BSJudgingNetworkMgr judgingMgr = getJudgingMgr();
		if (judgingMgr != null)
		{
			return judgingMgr.getHeadJudge();
		}
		return null;
	}
	
	public BSJudgingNetworkClient network_getClient()
	{
		BSJudgingNetworkMgr judgingMgr = getJudgingMgr();
		if (judgingMgr != null)
		{
			return judgingMgr.getJudge();
		}
		return null;
	}

	public void network_processNewEventWithClients(BSEventMgtFeedEvent _event)
	{
		// The heat set is sent first and then the event, each only when a server exists, since
		// network_sendMessageHeatSet returns early otherwise.
		network_sendMessageHeatSet();
		if (network_getServer() != null)
		{
			network_getServer().sendMessage_newEvent(_event);
		}
	}

	public void network_sendMessageHeatSet(BSJudgingNetworkConnection _filter = null)
	{
		if (network_getServer() == null)
		{
			return;
		}
		// Sends the active scoring operators and the UI config; _filter is forwarded to the server
		// and is null by default.
		List<BSAdminAppScoringCtrl> operators = getUICtrl().getScoringOperators(true);
		network_getServer().sendMessage_heatSet(operators, getUIConfig(), _filter);
	}

	//========================================================
	// Login & session
	//========================================================
	
	public virtual void showHome(bool _editOrg = false)
	{
	}

	public void startSession(string _firebaseId, string _email, string _password, bool _saveInfo)
	{
		// Remember flag, email and password are written to the cache before loadUserInfo runs with
		// an empty second argument.
		cache_setAuthRemember(_saveInfo);
		cache_setAuthEmail(_email);
		cache_setAuthPassword(_password);
		loadUserInfo(_firebaseId, "");
	}

	protected List<string> getUserOrgs()
	{
		return __userMgr.getAdminOrganizations();
	}
	
	public int getNbAdminOrgs()
	{
		return getUserOrgs().Count;
	}

	public bool isUserEmailConfirmed()
	{
		// False while the user manager does not exist yet.
		if (__userMgr == null)
		{
			return false;
		}
		return __userMgr.getAdminEmailConfirmed();
	}

	//========================================================
	// actions access
	//========================================================
	public static bool CanPerformAction(CustoAction _action)
	{
		// Returns false until an instance exists, then defers to that instance.
		if (Instance == null)
		{
			return false;
		}
		return Instance.canPerformAction(_action);
	}
	
	public enum CustoAction
	{
		ChooseHeatDraw,
		CanEditHeatDraw,
		ExportResults,
		ImportEvent,
		CanEditTemplates,
	}

	public bool canPerformAction(CustoAction _action)
	{
		// Any action not listed here is allowed.
		switch(_action)
		{
			case CustoAction.ChooseHeatDraw:
				return canPerformAction_chooseHeatDraw();
			case CustoAction.CanEditHeatDraw:
				return canPerformAction_canEditHeatDraw();
			case CustoAction.ExportResults:
				return canPerformAction_exportResults();
			case CustoAction.ImportEvent:
				return canPerformAction_importEvent();
			case CustoAction.CanEditTemplates:
				return canPerformAction_canEditTemplates();
			default:
				return true;
		}
	}

	protected bool canPerformAction_chooseHeatDraw()
	{
		// Blocked only when the root organization is ffs, the active organization is a different
		// one, and the current event has a third-party id; allowed in every other case, including
		// when no event is loaded.
		bool isAction = true;
		string idOrg =  getRootIdOrganization();
		string idOrg_chapter =  getIdOrganization();
		if( idOrg == ORGANIZATION_FFS && idOrg_chapter != ORGANIZATION_FFS )
		{
			BSEvent eventInfo = getCurrentEvent();
			if (eventInfo != null && eventInfo.has3rdPartyId() )
			{
				isAction = false;
			}
		}
		return isAction;
	}

	protected bool canPerformAction_canEditHeatDraw()
	{
		// Same rule as canPerformAction_chooseHeatDraw.
		bool isAction = true;
		string idOrg =  getRootIdOrganization();
		string idOrg_chapter =  getIdOrganization();
		if( idOrg == ORGANIZATION_FFS && idOrg_chapter != ORGANIZATION_FFS )
		{
			BSEvent eventInfo = getCurrentEvent();
			if (eventInfo != null && eventInfo.has3rdPartyId() )
			{
				isAction = false;
			}
		}
		return isAction;
	}

	protected bool canPerformAction_exportResults()
	{
		// Allowed only for the ffs root organization with a current event that has a third-party
		// id.
		bool isAction = false;
		string idOrg =  getRootIdOrganization();
		if( idOrg == ORGANIZATION_FFS )
		{
			BSEvent eventInfo = getCurrentEvent();
			if (eventInfo != null && eventInfo.has3rdPartyId() )
			{
				isAction = true;
			}
		}
		return isAction;
	}

	protected bool canPerformAction_canEditTemplates()
	{
		// Allowed only when the root id equals the active organization's id; with no active
		// organization both accessors return the same fallback, so it is allowed.
		bool isAction = true;
		string idOrg =  getRootIdOrganization();
		string idOrg_chapter = getIdOrganization();
		if( idOrg != idOrg_chapter )
		{
			isAction = false;
		}
		return isAction;
	}

	protected bool canPerformAction_importEvent()
	{
		// Allowed only when the root organization id is ffs.
		bool isAction = false;
		string idOrg =  getRootIdOrganization();
		if( idOrg == ORGANIZATION_FFS)
		{
			isAction = true;
		}
		return isAction;
	}
}
