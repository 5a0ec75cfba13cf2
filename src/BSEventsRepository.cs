/*
 * Turns typed C# calls into named remote function requests, mostly by building a string-to-string
 * parameter dictionary or a JSONObject and passing it, with the caller's callback, to a call
 * helper from BSRepository chosen by the shape of the result expected (error code, object, list,
 * dictionary, integer, CSV). Every method returns at once, and the callback carries the outcome.
 * Booleans are sent as "1" or "0" strings. Several edit methods write an "id" key into the
 * dictionary the caller passed in, so the caller's dictionary is changed by the call. A few
 * methods parse the reply payload themselves, and the feed-event section keeps a per-division
 * index table, guarded by a lock, that addFeedEvent and startListeningToEvent both read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSEventsRepository : BSRepository
{
	// ============================================================================
	#region Constants
	// ============================================================================

	// AWS Lambda function names
	public const string LAMBDA_FUNCTION_FEED_PUT = "events_putFeed";

	/// <summary>
	/// Each LAMBDA_FUNCTION_* value is the function name given as the first argument to the call
	/// helpers below. Several methods share one name and tell their requests apart only by a
	/// parameter such as "type" or "tour", so renaming one constant changes the remote function
	/// reached by every method that uses it.
	/// </summary>
	protected const string LAMBDA_FUNCTION_EVENT_EXPORT_3RDPARTY = "events_export3rdParty";
	protected const string LAMBDA_FUNCTION_EVENT_GET_LIST_IMPORT = "events_getListToImport";
	protected const string LAMBDA_FUNCTION_EVENT_EXPORT_DATA = "events_exportData";
	protected const string LAMBDA_FUNCTION_EVENT_GET_ORDERS = "events_getOrders";
	protected const string LAMBDA_FUNCTION_FIND = "events_find";
	protected const string LAMBDA_FUNCTION_ADD = "events_add";
	protected const string LAMBDA_FUNCTION_DELETE = "events_delete";
	protected const string LAMBDA_FUNCTION_UPDATESEEDING = "events_updateSeeding";
	protected const string LAMBDA_FUNCTION_UPDATESCHEDULE = "events_updateSchedule";
	protected const string LAMBDA_FUNCTION_EDIT = "events_edit";
	protected const string LAMBDA_FUNCTION_GET = "events_get";
	protected const string LAMBDA_FUNCTION_GET_FROMSPOT = "events_getFromSpot";
	protected const string LAMBDA_FUNCTION_GET_DETAILED = "events_getDetailed";
	protected const string LAMBDA_FUNCTION_GET_PARTICIPANTS = "events_getParticipants";
	protected const string LAMBDA_FUNCTION_GET_OVERALL_RANKING = "events_getOverallRanking";
	protected const string LAMBDA_FUNCTION_GET_PARTICIPANTS_RECO = "events_getParticipantsReco";
	protected const string LAMBDA_FUNCTION_GET_NB_PARTICIPANTS = "events_getNbParticipants";
	protected const string LAMBDA_FUNCTION_ADD_PARTICIPANT = "events_addParticipant";
	protected const string LAMBDA_FUNCTION_EDIT_PARTICIPANT = "events_editParticipant";
	protected const string LAMBDA_FUNCTION_DELETE_PARTICIPANT = "events_deleteParticipant";
	protected const string LAMBDA_FUNCTION_CONFIRM_PARTICIPANT = "events_confirmParticipant";
	protected const string LAMBDA_FUNCTION_MOVE_PARTICIPANT = "events_moveParticipant";
	protected const string LAMBDA_FUNCTION_GET_PARTICIPANT = "events_getParticipant";
	protected const string LAMBDA_FUNCTION_GET_HEATDRAW = "events_getHeatDraw";
	protected const string LAMBDA_FUNCTION_EDIT_HEATDRAW = "events_editHeatDraw";
	protected const string LAMBDA_FUNCTION_EDIT_STATUS = "events_editStatus";
	protected const string LAMBDA_FUNCTION_SEARCH_USERS = "events_searchUsers";
	protected const string LAMBDA_FUNCTION_FEED_GET_REDIS = "events_getFeedFromRedis";
	protected const string LAMBDA_FUNCTION_ADD_DIVISION = "events_addDivision";
	protected const string LAMBDA_FUNCTION_ADD_DIVISION_MULTI = "events_addDivisionMulti";
	protected const string LAMBDA_FUNCTION_DELETE_DIVISION = "events_deleteDivision";
	protected const string LAMBDA_FUNCTION_EDIT_DIVISION = "events_editDivision";

	protected const string LAMBDA_FUNCTION_ADD_USER = "events_addUser";

	protected const string LAMBDA_FUNCTION_IMPORT_ARCHIVE = "events_importArchive";
	protected const string LAMBDA_FUNCTION_IMPORT_RESULTS = "events_importResults";
	protected const string LAMBDA_FUNCTION_SYNC_FEED = "events_syncFeed";

	protected const string LAMBDA_FUNCTION_IMPORT_TOUR = "admin_importTour";

	protected const string LAMBDA_FUNCTION_IMPORT_OBJECTS = "admin_importObjects";
	protected const string LAMBDA_FUNCTION_ADMIN = "events_admin"; // custom admin action
	protected const string LAMBDA_FUNCTION_STATS_SAVEDATALOG = "stats_saveDataLog";

	protected const string LAMBDA_FUNCTION_RANKING_GET = "ranking_get";
	protected const string LAMBDA_FUNCTION_STATS_GET = "stats_get";
	protected const string LAMBDA_FUNCTION_STATS_GETDATALOG = "stats_getDataLog";
	protected const string LAMBDA_FUNCTION_USER_EDIT = "user_edit";
	protected const string LAMBDA_FUNCTION_USER_GET = "user_get";
	protected const string LAMBDA_FUNCTION_USER_GET_ORDERS = "user_getOrders";
	protected const string LAMBDA_FUNCTION_USER_GET_MEMBERSHIPS = "user_getMemberships";
	protected const string LAMBDA_FUNCTION_USER_GET_UPCOMING = "user_getUpcomingEvents";
	protected const string LAMBDA_FUNCTION_USER_GETMULTI = "user_getMulti";
	protected const string LAMBDA_FUNCTION_USER_GETNAMES = "user_getNames";
	protected const string LAMBDA_FUNCTION_USER_GETRESULTS = "user_getResults";
	protected const string LAMBDA_FUNCTION_USER_GETPOPULAR = "user_getPopular";
	protected const string LAMBDA_FUNCTION_STORIES_GET = "stories_get";
	protected const string LAMBDA_FUNCTION_BADGES_GET = "badges_get";

	protected const string LAMBDA_FUNCTION_ORGANIZER_GET = "events_getOrganizer";
	protected const string LAMBDA_FUNCTION_ORGANIZER_GETMULTI = "events_getOrganizerMulti";
	protected const string LAMBDA_FUNCTION_ORGANIZER_EDIT = "events_editOrganizer";

	//CURRENT TOURS
	protected const string LAMBDA_FUNCTION_TOUR_GETFROMORG = "tour_getFromOrganizer";
	protected const string LAMBDA_FUNCTION_TOUR_GET = "tour_get";

	//NEW TOURS : OK
	protected const string LAMBDA_FUNCTION_TOUR_GET_DIVISION = "tour_getDivision";
	protected const string LAMBDA_FUNCTION_TOUR_GET_DIVISION_LIST = "tour_getDivisionList";
	protected const string LAMBDA_FUNCTION_TOUR_DEL_DIVISION = "tour_deleteDivision";
	protected const string LAMBDA_FUNCTION_TOUR_EDIT_DIVISION = "tour_editDivision";
	protected const string LAMBDA_FUNCTION_TOUR_ADD_STOP = "tour_addStop";
	protected const string LAMBDA_FUNCTION_TOUR_EDIT_STOP = "tour_editStop";
	protected const string LAMBDA_FUNCTION_TOUR_DEL_STOP = "tour_deleteStop";
	protected const string LAMBDA_FUNCTION_TOUR_GET_RANKING = "tour_getRanking";
	protected const string LAMBDA_FUNCTION_TOUR_EDIT_POINTS = "tour_editPoints";
	protected const string LAMBDA_FUNCTION_TOUR_VALIDATE_DIVISION = "tour_validateDivision";

	protected const string LAMBDA_FUNCTION_NEWS_GET = "news_get";
	protected const string LAMBDA_FUNCTION_NEWS_GETWHATSNEW = "news_getWhatsNew";

	//APP USER OK
	protected const string LAMBDA_FUNCTION_APPUSER_SESSION_START = "appUser_startSession";
	protected const string LAMBDA_FUNCTION_APPUSER_ADMIN_SESSION_START = "appUser_admin_startSession";
	protected const string LAMBDA_FUNCTION_APPUSER_ADMIN_SET_EMAIL = "appUserAdmin_setEmail";
	protected const string LAMBDA_FUNCTION_APPUSER_ADMIN_RESEND_EMAIL_CODE = "appUserAdmin_resendEmailCode";
	protected const string LAMBDA_FUNCTION_APPUSER_ADMIN_VERIFY_EMAIL = "appUserAdmin_verifyEmail";
	protected const string LAMBDA_FUNCTION_APPUSER_SET_CONFIG = "appUser_setConfig";
	protected const string LAMBDA_FUNCTION_APPUSER_SET_EMAIL = "appUser_setEmail";
	protected const string LAMBDA_FUNCTION_APPUSER_VERIF_EMAIL = "appUser_verifyEmail";
	protected const string LAMBDA_FUNCTION_APPUSER_SET_FIREBASE = "appUser_setFirebase";
	protected const string LAMBDA_FUNCTION_APPUSER_MATCH_FIND = "appUser_matchFind";
	protected const string LAMBDA_FUNCTION_APPUSER_MATCH_START = "appUser_matchStart";
	protected const string LAMBDA_FUNCTION_APPUSER_MATCH_GET = "appUser_matchGet";
	protected const string LAMBDA_FUNCTION_APPUSER_MATCH_VERIFY = "appUser_matchVerify";
	protected const string LAMBDA_FUNCTION_APPUSER_MATCH_CANCEL = "appUser_matchCancel";
	protected const string LAMBDA_FUNCTION_APPUSER_GET_PROFILES_TO_BACK = "appUser_getProfilesToBack";
	protected const string LAMBDA_FUNCTION_APPUSER_SET_PROFILE_TO_BACK = "appUser_setProfileToBack";

	//EVENT MANAGER OK
	protected const string LAMBDA_FUNCTION_EVENT_GET_HEAT = "events_getHeat";
	protected const string LAMBDA_FUNCTION_EVENT_GET_ROUNDS = "events_getRounds";
	protected const string LAMBDA_FUNCTION_EVENT_GET_HEATS_ROUND = "events_getHeatsInRound";
	protected const string LAMBDA_FUNCTION_EVENT_GET_ROUND_RESULTS = "events_getRoundResults";
	protected const string LAMBDA_FUNCTION_EVENT_GET_HEAT_FEED = "events_getHeatFeed";
	protected const string LAMBDA_FUNCTION_EVENT_GET_LIVE = "events_getLive";

	//VIDEO OK
	protected const string LAMBDA_FUNCTION_VIDEO_ADD = "video_add";
	protected const string LAMBDA_FUNCTION_VIDEO_GET = "video_get";

	//CROWD JUDGING OK
	protected const string LAMBDA_FUNCTION_CROWD_CLOSE = "crowdJudging_close";
	protected const string LAMBDA_FUNCTION_CROWD_SETSCORE = "crowdJudging_setScore";

	//REGISTRATION OK
	protected const string LAMBDA_FUNCTION_REGISTRATION_FINDOPENEVENTS = "registration_findOpenEvents";
	protected const string LAMBDA_FUNCTION_REGISTRATION_GETINFO = "registration_getEventInfo";

	//ORG OK
	protected const string LAMBDA_FUNCTION_ORG_GET_AGECLASSES = "org_getAgeClasses";
	protected const string LAMBDA_FUNCTION_ORG_ADD_AGECLASS = "org_addAgeClass";
	protected const string LAMBDA_FUNCTION_ORG_DEL_AGECLASS = "org_deleteAgeClass";
	protected const string LAMBDA_FUNCTION_ORG_EDIT_AGECLASS_NAME = "org_editAgeClassName";
	protected const string LAMBDA_FUNCTION_ORG_GET_LISTTPLDIVISION = "org_getListTplDivision";
	protected const string LAMBDA_FUNCTION_ORG_ADD_TPLDIVISION = "org_addTplDivision";
	protected const string LAMBDA_FUNCTION_ORG_EDIT_TPLDIVISION = "org_editTplDivision";
	protected const string LAMBDA_FUNCTION_ORG_DELETE_TPLDIVISION = "org_deleteTplDivision";
	protected const string LAMBDA_FUNCTION_ORG_FIND_TPLHEATDRAW = "org_findTplHeatDraw";
	protected const string LAMBDA_FUNCTION_ORG_GET_LISTTPLHEATDRAW = "org_getListTplHeatDraw";
	protected const string LAMBDA_FUNCTION_ORG_ADD_TPLHEATDRAW = "org_addTplHeatDraw";
	protected const string LAMBDA_FUNCTION_ORG_EDIT_TPLHEATDRAW = "org_editTplHeatDraw";
	protected const string LAMBDA_FUNCTION_ORG_DELETE_TPLHEATDRAW = "org_deleteTplHeatDraw";

	//REWARDS OK
	protected const string LAMBDA_FUNCTION_ORG_GET_LISTREWARD = "org_getListRewards";
	protected const string LAMBDA_FUNCTION_ORG_ADD_REWARD = "org_addReward";
	protected const string LAMBDA_FUNCTION_ORG_EDIT_REWARD = "org_editReward";
	protected const string LAMBDA_FUNCTION_ORG_DELETE_REWARD = "org_deleteReward";

	//REGISTRATION OK
	protected const string LAMBDA_FUNCTION_REGISTRATION_DISCOUNT_ADD = "registration_discountAdd";
	protected const string LAMBDA_FUNCTION_REGISTRATION_DISCOUNT_EDIT = "registration_discountEdit";
	protected const string LAMBDA_FUNCTION_REGISTRATION_DISCOUNT_DEL = "registration_discountDelete";
	protected const string LAMBDA_FUNCTION_REGISTRATION_DISCOUNT_GETLIST = "registration_getDiscounts";

	//REGISTRATION OK
	protected const string LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_GETLIST = "registration_getMemberships";
	protected const string LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_GET_COMPETITOR_TYPES = "registration_getMembershipsOptionsCompetitor";
	protected const string LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_GET = "registration_getMembership";
	protected const string LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_ADD = "registration_addMembership";
	protected const string LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_EDIT = "registration_editMembership";
	protected const string LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_DEL = "registration_deleteMembership";
	protected const string LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_TYPE_ADD = "registration_addMembershipType";
	protected const string LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_TYPE_EDIT = "registration_editMembershipType";
	protected const string LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_TYPE_DEL = "registration_deleteMembershipType";
	protected const string LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_USER_EDIT = "registration_editMembershipUser";
	protected const string LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_USER_DEL = "registration_deleteUserMembership";
	protected const string LAMBDA_FUNCTION_REGISTRATION_MEMBER_GETLIST = "registration_getMembers";
	protected const string LAMBDA_FUNCTION_REGISTRATION_MEMBER_SEARCH = "registration_searchMember";
	protected const string LAMBDA_FUNCTION_REGISTRATION_BIB_GET_MEMBERSHIPS = "registration_bibGetMemberships";
	protected const string LAMBDA_FUNCTION_REGISTRATION_BIB_GET_MEMBERS = "registration_bibGetMembers";
	protected const string LAMBDA_FUNCTION_REGISTRATION_GET_COUPON = "registration_getCoupon";

	// SHOP
	protected const string LAMBDA_FUNCTION_SHOP_CARTITEM_ADDMULTI = "shop_cartItemAddMulti";
	protected const string LAMBDA_FUNCTION_SHOP_CARTITEM_DELETE = "shop_cartItemDelete";
	protected const string LAMBDA_FUNCTION_SHOP_CARTITEM_GETFORUSER = "shop_cartItemGetForUser";
	protected const string LAMBDA_FUNCTION_SHOP_PAYMENT_ADD = "shop_paymentAdd";
	protected const string LAMBDA_FUNCTION_SHOP_PAYMENT_LIST = "shop_paymentList";
	protected const string LAMBDA_FUNCTION_SHOP_PAYMENT_DELETE = "shop_paymentDelete";
	protected const string LAMBDA_FUNCTION_SHOP_PAYMENT_GETDEFAULT = "shop_paymentGetDefault";
	protected const string LAMBDA_FUNCTION_SHOP_PAYMENT_SETASDEFAULT = "shop_paymentSetAsDefault";
	protected const string LAMBDA_FUNCTION_SHOP_ORDER_CONFIRM = "shop_orderConfirm";

	// ROSTER
	protected const string LAMBDA_FUNCTION_ROSTER_GET = "user_rosterGet";
	protected const string LAMBDA_FUNCTION_ROSTER_ADD = "user_rosterAdd";
	protected const string LAMBDA_FUNCTION_ROSTER_EDIT = "user_rosterEdit";
	protected const string LAMBDA_FUNCTION_ROSTER_DELETE = "user_rosterDelete";

	//LIVE STREAM
	protected const string LAMBDA_FUNCTION_VIDEO_GETLIVE = "video_getLive";
	protected const string LAMBDA_FUNCTION_VIDEO_CREATELIVE = "video_createLive";

	// Lambda action
	public const string ADMIN_ACTION_MERGE_USERS = "merge_users";
	public const string ADMIN_ACTION_EXPORT_USERS = "export_users";
	public const string ADMIN_ACTION_IMPORT_USERS = "import_users";

	// Lambda function parameter 
	public const string PARAM_EVENTS_FIND_SEARCH_ORGANIZATION = "organization";
	/// <summary>
	/// PARAM_EVENTS_FIND_SEARCH_ORGANIZATION is used in this class as the "type" value in
	/// getPopularOrganizers and searchOrganizers, and as the organizations field key in
	/// adminImportObjects. Changing it changes all three requests together.
	/// </summary>
	public const string PARAM_EVENTS_FIND_SEARCH_STATUS_OK = "status_ok";
	public const string PARAM_EVENTS_FIND_SEARCH_STATUS_NOK = "status_nok";
	public const string PARAM_EVENTS_FIND_SEARCH_TEST_EVENTS = "test_events";
	public const string PARAM_EVENTS_FIND_SEARCH_DATE_INTERVAL = "date_interval";

	#endregion

	// ============================================================================
	#region Attributes
	// ============================================================================

	protected Action<List<BSEventMgtFeedEvent>> __newFeedEventsCallback;
	protected bool __listenToEvent = false;
	/// <summary>
	/// Maps a division id to the next feed index that getNextFeedEventIndex will hand out, not to
	/// the last one used. An entry appears the first time a division is asked for, starting at 0.
	/// </summary>
	protected Dictionary<string, int> __lastEventFeedIndex = new Dictionary<string, int>();
	/// <summary>
	/// Lock object taken by getNextFeedEventIndex and setLastFeedEventIndex around every read and
	/// write of __lastEventFeedIndex. Dictionary&lt;TKey,TValue&gt; is not safe for concurrent
	/// writers, and the read-then-increment in getNextFeedEventIndex must not interleave with
	/// another caller, or two feed events could get the same index.
	/// </summary>
	protected System.Object __lockFeedIndex = new System.Object();
	#endregion

	// ============================================================================
	// constructor/destructor
	// ============================================================================
	public BSEventsRepository() { }

	#region Framework : App Users

	/// <summary>
	/// Marks user ID as have a profile to back
	/// </summary>
	public void appUser_setProfileToBack(string _cognitoId, string _orgId, bool _isOrg, Action<int> _callback)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("cognito_id", _cognitoId);
		parameters.Add("org_id", _orgId);
		// The flag becomes the string "1" or "0", the same encoding used for booleans throughout
		// this class, so the receiving function must compare against those strings rather than
		// true or false.
		parameters.Add("is_org", ((_isOrg) ? "1" : "0"));

		// The caller receives only the integer code from callLambdaToError. Nothing from the reply
		// body reaches _callback through this method.
		callLambdaToError(LAMBDA_FUNCTION_APPUSER_SET_PROFILE_TO_BACK, parameters, _callback);
	}

	/// <summary>
	/// Returns all user ID as have a profile to back
	/// </summary>
	public void appUser_getProfilesToBack(Action<List<BSProfileToBack>> _callback)
	{
		// Passes null instead of a parameter dictionary, so the request carries no filter; the
		// list returned depends only on the remote function.
		callLambdaToList<BSProfileToBack>(LAMBDA_FUNCTION_APPUSER_GET_PROFILES_TO_BACK, null, _callback);
	}

	/// <summary>
	/// Resend email verification.
	/// </summary>
	public void appUserAdmin_resendEmailCode(string _id, string _email, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		parameters.Add("email", _email);

		// Sends the pair (id, email) to the admin resend function. The same two keys are repeated
		// with an added "code" in appUserAdmin_verifyEmail, so the two calls are meant to be made
		// with matching id and email.
		callLambdaToError(LAMBDA_FUNCTION_APPUSER_ADMIN_RESEND_EMAIL_CODE, parameters, _callback);
	}

	/// <summary>
	/// Verify email.
	/// </summary>
	public void appUserAdmin_verifyEmail(string _id, string _email, string _code, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		parameters.Add("email", _email);
		parameters.Add("code", _code);

		// The code the user typed goes in "code". The callback only tells success or failure
		// through its integer.
		callLambdaToError(LAMBDA_FUNCTION_APPUSER_ADMIN_VERIFY_EMAIL, parameters, _callback);
	}

	/// <summary>
	/// Set admin user email and organization.
	/// </summary>
	public void appUserAdmin_setEmail(string _firebaseId, string _name, string _email, string _orgName, string _orgSports, Action<int> _callback, bool _simulation = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("firebase_id", _firebaseId);
		parameters.Add("name", _name);
		parameters.Add("email", _email);
		parameters.Add("org_name", _orgName);
		parameters.Add("org_sports", _orgSports);
		// _simulation defaults to false, which sends "0". Passing true sends "1", and the other
		// fields are sent unchanged either way.
		parameters.Add("simulation", ((_simulation) ? "1" : "0"));

		callLambdaToError(LAMBDA_FUNCTION_APPUSER_ADMIN_SET_EMAIL, parameters, _callback);
	}

	#endregion

	#region Framework : Live stream

	/// <summary>
	/// Create a live video stream for the event
	/// </summary>
	public void liveVideo_create(string _idEvent, Action<int, BSEventLiveVideo> _callback, int _area = 0, string _name = "")
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _idEvent);
		// _area defaults to 0 and _name to the empty string, and both are always sent.
		// event_getLive uses a default area of 1, so the two methods do not share a default.
		parameters.Add("area", _area.ToString());
		parameters.Add("name", _name);

		// callLambdaToErrorAndObject<BSEventLiveVideo> gives the callback both the error code and
		// the typed object, unlike the error-only calls above.
		callLambdaToErrorAndObject<BSEventLiveVideo>(LAMBDA_FUNCTION_VIDEO_CREATELIVE, parameters, _callback);
	}

	/// <summary>
	/// Get a live video stream for the event
	/// </summary>
	public void liveVideo_get(string _id, Action<int, BSEventLiveVideo> _callback, bool _simplify = true)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		// The "simplify" key is added only when the caller asks for the full form. With the
		// default true the key is absent, and the request relies on the remote function's behavior
		// without it rather than sending "1".
		if (_simplify == false)
		{
			parameters.Add("simplify", "0");
		}
		callLambdaToErrorAndObject<BSEventLiveVideo>(LAMBDA_FUNCTION_VIDEO_GETLIVE, parameters, _callback);
	}

	#endregion

	#region Framework : Stats

	/// <summary>
	/// Request for statistics (old way)
	/// </summary>
	public void stats_getDataLog(string _dataType, string _userId, string _eventId, string _sport, string _filterTime, string _filterOrg, string _filterAgeClass, string _filterLocation, Action<int, BSStatsDataLogReport> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("data_type", _dataType);
		parameters.Add("user_id", _userId);
		parameters.Add("event_id", _eventId);
		parameters.Add("sport", _sport);
		parameters.Add("filter_time", _filterTime);
		parameters.Add("filter_org", _filterOrg);
		parameters.Add("filter_ageclass", _filterAgeClass);
		parameters.Add("filter_location", _filterLocation);

		// This method parses the reply itself instead of using a typed helper, because the
		// callback needs both a code and a BSStatsDataLogReport built from the reply content.
		callLambda(LAMBDA_FUNCTION_STATS_GETDATALOG, parameters, delegate (int _error, string _payload)
		{
			// ----------------------
			// Request free result when done
			// ----------------------

			BSStatsDataLogReport result = null;
			// error starts at 0 and is changed in exactly one of two ways below. It is set to
			// -1000 when the call succeeded but the content field is null, or it is copied from
			// _error when the call failed.
			int error = 0;
			if (_error == 0)
			{
				// Reads the field named by LAMBDA_RET_CONTENT from the parsed payload. The report
				// is built from that node, not from the whole reply.
				JSONObject jsonRoot = JSONObject.Create(_payload).GetField(LAMBDA_RET_CONTENT);
				if (jsonRoot.IsNull == false)
				{
					result = new BSStatsDataLogReport(jsonRoot);
				}
				else
				{
					// -1000 is the local code for "call succeeded but no content". A caller
					// checking only for non-zero treats it as a failure, and result stays null.
					error = -1000;
				}
			}
			else
			{
				error = _error;
			}

			// The callback runs exactly once on every path. result is non-null only when error is
			// 0.
			_callback(error, result);
		});
	}
	#endregion

	#region Parter Roster

	/// <summary>
	/// Requests the roster of team _idTeam. _simplified (default true) and _reverse (default false)
	/// are both always sent as "1"/"0" flags.
	/// </summary>
	public void roster_get(string _idTeam, Action<List<BSUserRoster>> _callback, bool _simplified = true, bool _reverse = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _idTeam);
		parameters.Add("simplified", ((_simplified) ? "1" : "0"));
		parameters.Add("reverse", ((_reverse) ? "1" : "0"));

		callLambdaToList<BSUserRoster>(LAMBDA_FUNCTION_ROSTER_GET, parameters, _callback);
	}

	public void roster_add(Dictionary<string, string> _data, Action<int> _callback)
	{
		// Passes the caller's dictionary as the request body with nothing added, so it must
		// already hold every key the remote function needs.
		callLambdaToError(LAMBDA_FUNCTION_ROSTER_ADD, _data, _callback);
	}

	public void roster_edit(string _idTeam, string _idUser, Dictionary<string, string> _data, Action<int> _callback)
	{
		// Fills "team_id" and "id_user" only when the caller has not set them. If _data already
		// has "team_id" "T1" and _idTeam is "T2", "T1" is sent and the argument is ignored. The
		// caller's dictionary keeps the added keys after the call.
		if (_data.ContainsKey("team_id") == false)
		{
			_data.Add("team_id", _idTeam);
		}
		if (_data.ContainsKey("id_user") == false)
		{
			_data.Add("id_user", _idUser);
		}

		callLambdaToError(LAMBDA_FUNCTION_ROSTER_EDIT, _data, _callback);
	}

	public void roster_delete(string _idTeam, string _idUser, Action<int> _callback)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("team_id", _idTeam);
		parameters.Add("id_user", _idUser);

		// Deleting needs only the team and user pair. The keys match those used by roster_edit, so
		// the same pair identifies the same roster entry in both calls.
		callLambdaToError(LAMBDA_FUNCTION_ROSTER_DELETE, parameters, _callback);
	}

	#endregion

	#region Registration Events & shop

	//// <summary>
	////Gets a coupon from its code
	////</summary>
	public void registration_getCoupon(string _code, string _currency, Action<int, BSCoupon> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("code", _code);
		parameters.Add("currency", _currency);

		// The coupon is looked up by its code together with a currency. The callback gets both the
		// error code and a BSCoupon.
		callLambdaToErrorAndObject<BSCoupon>(LAMBDA_FUNCTION_REGISTRATION_GET_COUPON, parameters, _callback);
	}

	//// <summary>
	////Gets the memberships of an organization for bibs
	////</summary>
	public void registration_bibGetMemberships(string _idOrg, Action<Dictionary<string, string>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_organization", _idOrg);

		// callLambdaToDictionary delivers a string-to-string dictionary, so any numeric values in
		// the result arrive as strings.
		callLambdaToDictionary(LAMBDA_FUNCTION_REGISTRATION_BIB_GET_MEMBERSHIPS, parameters, _callback);
	}

	//// <summary>
	////Gets the members of a membership for bibs
	////</summary>
	public void registration_bibGetMembers(string _idMembership, string _idRegion, Action<List<BSUserMembershipBib>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_membership", _idMembership);
		// _idRegion is sent under "filter_region" and narrows the members returned for the
		// membership.
		parameters.Add("filter_region", _idRegion);

		callLambdaToList<BSUserMembershipBib>(LAMBDA_FUNCTION_REGISTRATION_BIB_GET_MEMBERS, parameters, _callback);
	}

	//// <summary>
	////Gets the list of events to import
	////</summary>
	public void events_getListToImport(string _idOrg, Action<List<BSEvent>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// The organization id goes under the generic "id" key; the remote function name alone
		// tells it that this id names an organization.
		parameters.Add("id", _idOrg);

		callLambdaToList<BSEvent>(LAMBDA_FUNCTION_EVENT_GET_LIST_IMPORT, parameters, _callback);
	}

	//// <summary>
	////Exports a division to a third party
	////</summary>
	public void events_export3rdParty(string _idDivision, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _idDivision);

		// Only the division id is sent. The callback receives an integer code and nothing about
		// the export itself.
		callLambdaToError(LAMBDA_FUNCTION_EVENT_EXPORT_3RDPARTY, parameters, _callback);
	}

	//// <summary>
	////Exports data : no pagination
	////</summary>
	public void events_exportData(string _dataType, string _dataId, string _dataId2, string _format, Action<List<string>, List<List<string>>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("type", _dataType);
		parameters.Add("id", _dataId);
		parameters.Add("id2", _dataId2);
		parameters.Add("format", _format);

		// The callback receives a list of strings and a list of string lists, as produced by
		// callLambdaToCSV. "id2" is always sent, even when the data type does not use it.
		callLambdaToCSV(LAMBDA_FUNCTION_EVENT_EXPORT_DATA, parameters, _callback);
	}

	/// <summary>
	/// Gets the list of organization members.
	/// </summary>
	public void registration_getMembers(string _idOrganization, Action<int, BSOrganizationMembers> _callback, string _filterType = "all", int _page = 0, int _nb = 50)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_organization", _idOrganization);
		parameters.Add("filter_type", _filterType);
		parameters.Add("page", _page.ToString());
		// Paging defaults to page 0 with 50 members per page. Both numbers are sent as decimal
		// strings, and _filterType defaults to "all".
		parameters.Add("nb", _nb.ToString());


		callLambdaToErrorAndObject<BSOrganizationMembers>(LAMBDA_FUNCTION_REGISTRATION_MEMBER_GETLIST, parameters, _callback);
	}

	/// <summary>
	/// Searches members
	/// </summary>
	public void registration_searchMember(string _idOrganization, string _searchType, string _searchValue, Action<List<BSMember>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_organization", _idOrganization);
		parameters.Add("type", _searchType);
		parameters.Add("search", _searchValue);

		// _searchType and _searchValue are sent unchanged under "type" and "search". This method
		// does not check that the pair makes sense.
		callLambdaToList<BSMember>(LAMBDA_FUNCTION_REGISTRATION_MEMBER_SEARCH, parameters, _callback);
	}

	/// <summary>
	/// Get list of event discounts
	/// </summary>
	public void registration_getDiscounts(int _type, string _id, Action<List<BSEventRegDiscount>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// _type is an int sent as its decimal string. _id is read by the remote function according
		// to that type.
		parameters.Add("type", _type.ToString());
		parameters.Add("id", _id);

		callLambdaToList<BSEventRegDiscount>(LAMBDA_FUNCTION_REGISTRATION_DISCOUNT_GETLIST, parameters, _callback);
	}

	/// <summary>
	/// Creates a membership type
	/// </summary>
	public void registration_addMembershipType(Dictionary<string, string> _data, Action<int> _callback)
	{
		// The caller's dictionary is the entire request, as with the other add methods that take a
		// Dictionary.
		callLambdaToError(LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_TYPE_ADD, _data, _callback);
	}

	/// <summary>
	/// Edit a Membership User
	/// </summary>
	public void registration_editMembershipUser(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		// The "id" key always ends up equal to _id. It is added when absent and overwritten when
		// present, so if _data held "id" "7" and _id is "9", "9" is sent and _data keeps "9"
		// afterwards.
		if (_data.ContainsKey("id") == false)
		{
			_data.Add("id", _id);
		}
		else
		{
			_data["id"] = _id;
		}

		callLambdaToError(LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_USER_EDIT, _data, _callback);
	}

	/// <summary>
	/// Edit a membership type
	/// </summary>
	public void registration_editMembershipType(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		// Same rule as the other editors in this region: _id overwrites any "id" already in _data,
		// and the caller's dictionary is changed.
		if (_data.ContainsKey("id") == false)
		{
			_data.Add("id", _id);
		}
		else
		{
			_data["id"] = _id;
		}

		callLambdaToError(LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_TYPE_EDIT, _data, _callback);
	}

	/// <summary>
	/// Deletes a membership type
	/// </summary>
	public void registration_deleteMembershipType(string _id, string _idMembership, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		parameters.Add("id_membership", _idMembership);

		// A membership type is removed by its own id together with its parent membership id.
		callLambdaToError(LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_TYPE_DEL, parameters, _callback);
	}

	///<summary>Get membership details from id</summary>
	public void registration_getMembership(string _id, Action<int, BSMembership> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id.ToString());

		// The callback gets the error code and a BSMembership for the single membership named by
		// _id.
		callLambdaToErrorAndObject<BSMembership>(LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_GET, parameters, _callback);

	}

	/// <summary>
	/// Create a membership
	/// </summary>
	public void registration_addMembership(Dictionary<string, string> _data, Action<int> _callback)
	{
		callLambdaToError(LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_ADD, _data, _callback);
	}

	/// <summary>
	/// Edit a membership
	/// </summary>
	public void registration_editMembership(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		// Forces "id" to _id whatever _data held. This differs from edit, editOrganizer and the
		// other event editors further down, which keep an "id" the caller already set.
		if (_data.ContainsKey("id") == false)
		{
			_data.Add("id", _id);
		}
		else
		{
			_data["id"] = _id;
		}

		callLambdaToError(LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_EDIT, _data, _callback);
	}

	/// <summary>
	/// Deletes a membership
	/// </summary>
	public void registration_deleteMembership(string _id, string _idOrg, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		parameters.Add("id_organization", _idOrg);

		// Needs both the membership id and its organization id.
		callLambdaToError(LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_DEL, parameters, _callback);
	}

	/// <summary>
	/// Get list of memberships
	/// </summary>
	public void registration_membershipGetList(string _idOrg, Action<List<BSMembership>> _callback, string _filter = "all")
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_organization", _idOrg);
		// _filter defaults to "all" here, while registration_membershipGetCompetitorTypes defaults
		// its filter to "active".
		parameters.Add("filter", _filter);

		callLambdaToList<BSMembership>(LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_GETLIST, parameters, _callback);
	}

	/// <summary>
	/// Get the competitor types allowed in membership
	/// </summary>
	public void registration_membershipGetCompetitorTypes(string _idOrg, System.Action<Dictionary<string, string>> _callback, string _filter = "active")
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_organization", _idOrg);
		parameters.Add("filter", _filter);

		// The competitor types come back as a string-to-string dictionary from
		// callLambdaToDictionary.
		callLambdaToDictionary(LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_GET_COMPETITOR_TYPES, parameters, _callback);
	}

	public void shop_orderConfirm(int _idUser, string _idCard, string _currency, string _couponCode, Action<int> _callback, bool _isTest = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_user", _idUser.ToString());
		parameters.Add("id_card", _idCard);
		parameters.Add("currency", _currency);
		// _isTest sets "stripe_test" to "1" or "0". Every shop payment method below sends this
		// flag, so one order flow should pass the same _isTest to each call. _couponCode is sent
		// as given, which may be empty.
		parameters.Add("stripe_test", ((_isTest) ? "1" : "0"));
		parameters.Add("coupon", _couponCode);

		callLambdaToError(LAMBDA_FUNCTION_SHOP_ORDER_CONFIRM, parameters, _callback);
	}
	/// <summary>
	/// Add a new payment method for the user
	/// </summary>
	public void shop_paymentAdd(int _idUser, string _token, Action<int, BSAppUserPaymentCard> _callback, bool _isTest = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_user", _idUser.ToString());
		parameters.Add("token", _token);
		parameters.Add("stripe_test", ((_isTest) ? "1" : "0"));

		// The integer _idUser becomes its decimal string. _token is sent unchanged, and the new
		// card comes back as a BSAppUserPaymentCard together with the error code.
		callLambdaToErrorAndObject<BSAppUserPaymentCard>(LAMBDA_FUNCTION_SHOP_PAYMENT_ADD, parameters, _callback);
	}

	/// <summary>
	/// GET the default card for the user
	/// </summary>
	public void shop_paymentGetDefault(int _idUser, Action<int, BSAppUserPaymentCard> _callback, bool _isTest = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_user", _idUser.ToString());
		parameters.Add("stripe_test", ((_isTest) ? "1" : "0"));

		// Returns a single card object, the default one, with the error code; shop_paymentList
		// below returns all cards as a list without a code.
		callLambdaToErrorAndObject<BSAppUserPaymentCard>(LAMBDA_FUNCTION_SHOP_PAYMENT_GETDEFAULT, parameters, _callback);
	}

	/// <summary>
	/// Get the payment methods of the user
	/// </summary>
	public void shop_paymentList(int _idUser, Action<List<BSAppUserPaymentCard>> _callback, bool _isTest = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_user", _idUser.ToString());
		parameters.Add("stripe_test", ((_isTest) ? "1" : "0"));

		callLambdaToList<BSAppUserPaymentCard>(LAMBDA_FUNCTION_SHOP_PAYMENT_LIST, parameters, _callback);
	}

	/// <summary>
	/// Delete a  payment method for the user
	/// </summary>
	public void shop_paymentDelete(int _idUser, string _idCard, Action<int> _callback, bool _isTest = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_user", _idUser.ToString());
		parameters.Add("id_card", _idCard);
		parameters.Add("stripe_test", ((_isTest) ? "1" : "0"));

		// A card is named by the user id plus the card id, and the test flag is sent as in the
		// other payment calls.
		callLambdaToError(LAMBDA_FUNCTION_SHOP_PAYMENT_DELETE, parameters, _callback);
	}

	/// <summary>
	/// Set a payment method as the user default
	/// </summary>
	public void shop_paymentSetAsDefault(int _idUser, string _idCard, Action<int> _callback, bool _isTest = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_user", _idUser.ToString());
		parameters.Add("id_card", _idCard);
		parameters.Add("stripe_test", ((_isTest) ? "1" : "0"));

		// Uses the same three keys as shop_paymentDelete, with only the function name differing.
		callLambdaToError(LAMBDA_FUNCTION_SHOP_PAYMENT_SETASDEFAULT, parameters, _callback);
	}

	/// <summary>
	/// Add items to the cart
	/// </summary>
	public void shop_cartItemAddMulti(int _idUser, string _idAthlete, string _type, string _idObject, List<string> _items, Action<int> _callback, Dictionary<string, string> _regParams = null)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_user", _idUser.ToString());
		parameters.Add("id_athlete", _idAthlete);
		parameters.Add("type", _type);
		parameters.Add("id_object", _idObject);
		// The item list is joined into one string with "," as separator through
		// ISString.Serialize, so the item ids themselves must not contain commas.
		parameters.Add("items", ISString.Serialize(_items, ",", false));
		if (_regParams != null)
		{
			// Copies every extra registration parameter into the request. Dictionary.Add throws
			// ArgumentException if a key repeats one already set above ("id_user", "id_athlete",
			// "type", "id_object" or "items"), so _regParams must avoid those names.
			foreach (KeyValuePair<string, string> param in _regParams)
			{
				parameters.Add(param.Key, param.Value);
			}
		}

		callLambdaToError(LAMBDA_FUNCTION_SHOP_CARTITEM_ADDMULTI, parameters, _callback);
	}

	/// <summary>
	/// Get the current card items for a given user
	/// </summary>
	public void shop_cartItemGetForUser(int _id, string _currency, Action<List<BSAppUserCartItem>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_user", _id.ToString());
		parameters.Add("currency", _currency);

		// The currency is sent with the user id so that the cart lines come back in that currency.
		callLambdaToList<BSAppUserCartItem>(LAMBDA_FUNCTION_SHOP_CARTITEM_GETFORUSER, parameters, _callback);
	}

	/// <summary>
	/// Delete an item from the card of an user
	/// </summary>
	public void shop_cartItemDelete(int _idUser, string _idItem, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _idItem);
		parameters.Add("id_user", _idUser.ToString());

		// The cart item id goes under "id" and the owner under "id_user".
		callLambdaToError(LAMBDA_FUNCTION_SHOP_CARTITEM_DELETE, parameters, _callback);
	}

	#endregion

	#region Organization

	/// <summary>
	/// Finds the heatdraw templates.
	/// </summary>
	public void org_findTplHeatDraw(string _orgId, bool _onlyPublic, string _scoringType, Action<List<BSOrganizationTplHeatDraw>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _orgId);
		// _onlyPublic is sent as "is_public", a different key from the "only_public" used by the
		// event and tour getters.
		parameters.Add("is_public", ((_onlyPublic) ? "1" : "0"));
		parameters.Add("scoring_type", _scoringType);

		callLambdaToList<BSOrganizationTplHeatDraw>(LAMBDA_FUNCTION_ORG_FIND_TPLHEATDRAW, parameters, _callback);
	}

	/// <summary>
	/// Gets the list of heatdraw templates.
	/// </summary>
	public void org_getListTplHeatDraw(string _orgId, Action<List<BSOrganizationTplHeatDraw>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _orgId);

		// Lists the heat draw templates of one organization with no scoring-type filter, unlike
		// org_findTplHeatDraw above.
		callLambdaToList<BSOrganizationTplHeatDraw>(LAMBDA_FUNCTION_ORG_GET_LISTTPLHEATDRAW, parameters, _callback);
	}

	/// <summary>
	/// Adds the heatdraw template.
	/// </summary>
	public void org_addTplHeatDraw(Dictionary<string, string> _data, Action<int> _callback)
	{
		callLambdaToError(LAMBDA_FUNCTION_ORG_ADD_TPLHEATDRAW, _data, _callback);
	}

	/// <summary>
	/// Edits the heatdraw template.
	/// </summary>
	public void org_editTplHeatDraw(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		// _id overwrites any "id" in the caller's dictionary, which the caller then sees as
		// changed.
		if (_data.ContainsKey("id") == false)
		{
			_data.Add("id", _id);
		}
		else
		{
			_data["id"] = _id;
		}

		callLambdaToError(LAMBDA_FUNCTION_ORG_EDIT_TPLHEATDRAW, _data, _callback);
	}

	/// <summary>
	/// Deletes the heatdraw template
	/// </summary>
	public void org_deleteTplHeatDraw(string _id, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);

		callLambdaToError(LAMBDA_FUNCTION_ORG_DELETE_TPLHEATDRAW, parameters, _callback);
	}

	/// <summary>
	/// Deletes an age class in the organization
	/// </summary>
	public void org_deleteAgeClass(string _id, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);

		// Only the age class id is needed; the organization is not sent.
		callLambdaToError(LAMBDA_FUNCTION_ORG_DEL_AGECLASS, parameters, _callback);
	}

	/// <summary>
	/// Gets the list of division templates from the organization
	/// </summary>
	public void org_getListTplDivision(string _orgId, Action<List<BSOrganizationTplDivision>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _orgId);

		// The organization id travels as "id", as in the other org list getters.
		callLambdaToList<BSOrganizationTplDivision>(LAMBDA_FUNCTION_ORG_GET_LISTTPLDIVISION, parameters, _callback);
	}

	/// <summary>
	/// Creates a division template to the organization
	/// </summary>
	public void org_addTplDivision(Dictionary<string, string> _data, Action<int> _callback)
	{
		callLambdaToError(LAMBDA_FUNCTION_ORG_ADD_TPLDIVISION, _data, _callback);
	}

	/// <summary>
	/// Edits a division template to the organization
	/// </summary>
	public void org_editTplDivision(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		// Forces "id" to _id, the same overwrite rule as the other template and reward editors.
		if (_data.ContainsKey("id") == false)
		{
			_data.Add("id", _id);
		}
		else
		{
			_data["id"] = _id;
		}
		callLambdaToError(LAMBDA_FUNCTION_ORG_EDIT_TPLDIVISION, _data, _callback);
	}

	/// <summary>
	/// Deletes a division template from the organization
	/// </summary>
	public void org_deleteTplDivision(string _id, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);

		callLambdaToError(LAMBDA_FUNCTION_ORG_DELETE_TPLDIVISION, parameters, _callback);
	}

	/// <summary>
	/// Gets the list of rewards
	/// </summary>
	public void org_getListReward(string _orgId, Action<List<BSOrganizationReward>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _orgId);

		// Returns the organization's reward list through callLambdaToList<BSOrganizationReward>.
		callLambdaToList<BSOrganizationReward>(LAMBDA_FUNCTION_ORG_GET_LISTREWARD, parameters, _callback);
	}

	/// <summary>
	/// Adds a reward
	/// </summary>
	public void org_addReward(Dictionary<string, string> _data, Action<int> _callback)
	{
		callLambdaToError(LAMBDA_FUNCTION_ORG_ADD_REWARD, _data, _callback);
	}

	/// <summary>
	/// Edits a reward
	/// </summary>
	public void org_editReward(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		// Forces "id" to _id before sending the caller's dictionary.
		if (_data.ContainsKey("id") == false)
		{
			_data.Add("id", _id);
		}
		else
		{
			_data["id"] = _id;
		}
		callLambdaToError(LAMBDA_FUNCTION_ORG_EDIT_REWARD, _data, _callback);
	}

	/// <summary>
	/// Deletes a reward
	/// </summary>
	public void org_deleteReward(string _id, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);

		callLambdaToError(LAMBDA_FUNCTION_ORG_DELETE_REWARD, parameters, _callback);
	}

	//####################################
	//####################################

	/// <summary>
	/// Adds a event registration discount
	/// </summary>
	public void eventReg_addDiscount(Dictionary<string, string> _data, Action<int> _callback)
	{
		// The dictionary is sent as it stands, so it must name the event or object the discount
		// belongs to.
		callLambdaToError(LAMBDA_FUNCTION_REGISTRATION_DISCOUNT_ADD, _data, _callback);
	}

	/// <summary>
	/// Edit a event registration discount.
	/// </summary>
	public void eventReg_editDiscount(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{

		// _id always replaces any "id" already in _data.
		if (_data.ContainsKey("id") == false)
		{
			_data.Add("id", _id);
		}
		else
		{
			_data["id"] = _id;
		}

		callLambdaToError(LAMBDA_FUNCTION_REGISTRATION_DISCOUNT_EDIT, _data, _callback);
	}

	/// <summary>
	/// Deletes a event registration discount
	/// </summary>
	public void eventReg_deleteDiscount(string _id, string _idEvent, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		// Deleting a discount also sends the owning event id under "id_event".
		parameters.Add("id_event", _idEvent);

		callLambdaToError(LAMBDA_FUNCTION_REGISTRATION_DISCOUNT_DEL, parameters, _callback);
	}

	/// <summary>
	/// Gets the list of age classes
	/// </summary>
	public void org_getAgeClasses(string _orgId, Action<List<BSOrganizationDivision>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _orgId);

		// Age classes are delivered as BSOrganizationDivision objects.
		callLambdaToList<BSOrganizationDivision>(LAMBDA_FUNCTION_ORG_GET_AGECLASSES, parameters, _callback);
	}

	/// <summary>
	/// Edits the age class name in the organization
	/// </summary>
	public void org_editAgeClassName(string _id, string _name, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		parameters.Add("name", _name);

		// Only the name can change through this call; the age class is named by its own id.
		callLambdaToError(LAMBDA_FUNCTION_ORG_EDIT_AGECLASS_NAME, parameters, _callback);
	}

	/// <summary>
	/// Adds a new age class in the organization
	/// </summary>
	public void org_addAgeClass(string _idOrg, string _idAgeClass, string _name, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_organization", _idOrg);
		parameters.Add("id_age_class", _idAgeClass);
		parameters.Add("name", _name);

		// The age class has both the organization id and an id supplied by the caller, sent as
		// "id_age_class".
		callLambdaToError(LAMBDA_FUNCTION_ORG_ADD_AGECLASS, parameters, _callback);
	}
	#endregion

	#region web ADMIN (ONLY)

	/// <summary>
	/// Executes an action in admin
	/// </summary>
	public void adminAction(string _action, string _p1, string _p2, string _p3, Action<int, JSONObject> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// p1 to p3 are positional strings whose meaning depends on _action. Nothing here checks
		// them, and any of them may be null or empty.
		parameters.Add("action", _action);
		parameters.Add("p1", _p1);
		parameters.Add("p2", _p2);
		parameters.Add("p3", _p3);

		callLambdaToErrorAndJSON(LAMBDA_FUNCTION_ADMIN, parameters, _callback);
	}

	/// <summary>
	/// Executes an action and return the error code and the result
	/// </summary>
	public void adminAction(JSONObject _json, Action<int, JSONObject> _callback)
	{
		// This overload sends the whole JSON object serialized to a string instead of a parameter
		// dictionary, so the caller's JSON must already contain "action" and whatever fields that
		// action reads.
		callLambdaToErrorAndJSON(LAMBDA_FUNCTION_ADMIN, _json.ToString(), _callback);
	}

	public void importArchive(JSONObject _json, Action<int> _callback)
	{
		// Passes the JSONObject straight to callLambdaToError. The caller builds the whole archive
		// body.
		callLambdaToError(LAMBDA_FUNCTION_IMPORT_ARCHIVE, _json, _callback);
	}

	public void importResults(JSONObject _json, Action<int> _callback)
	{
		// Same pattern as importArchive, with the results function name.
		callLambdaToError(LAMBDA_FUNCTION_IMPORT_RESULTS, _json, _callback);
	}

	/// <summary>
	/// Gets the max feed index of each division
	/// </summary>
	public void syncFeed_getMax(List<string> _divisions, Action<int, Dictionary<string, int>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// The "action" value "max" selects the max-index query on the shared sync function.
		// syncFeed uses "sync" on the same function name.
		parameters.Add("action", "max");
		// Division ids are joined into one ","-separated string through ISString.Serialize.
		parameters.Add("divisions", ISString.Serialize(_divisions, ",", false));

		callLambdaToErrorAndIntDictionary(LAMBDA_FUNCTION_SYNC_FEED, parameters, _callback);
	}

	/// <summary>
	/// Sends feed events and gets the missing ones
	/// </summary>
	public void syncFeed(List<BSEventMgtFeedEvent> _toAdd, Dictionary<string, int> _toGet, Action<int, List<BSEventMgtFeedEvent>> _callback)
	{
		// Setup request
		JSONObject jsonReq = new JSONObject();
		// The request is built as JSON rather than a dictionary because "to_add" is an array of
		// feed event objects and "to_get" is an object keyed by division.
		jsonReq.AddField("action", "sync");
		JSONObject jsonToAdd = new JSONObject(JSONObject.Type.ARRAY);
		for (int i = 0; i < _toAdd.Count; i++)
		{
			// Each feed event is serialized with its own exportToJSON, in list order. An empty
			// _toAdd sends an empty array.
			jsonToAdd.Add(_toAdd[i].exportToJSON());
		}
		jsonReq.AddField("to_add", jsonToAdd);
		JSONObject jsonToGet = new JSONObject();
		foreach (var item in _toGet)
		{
			// One field per division: the key is the division id and the value is the integer
			// index taken from _toGet. For {"D1": 12} the request holds "to_get": {"D1": 12}.
			jsonToGet.AddField(item.Key, item.Value);
		}
		jsonReq.AddField("to_get", jsonToGet);

		// The callback gets the error code and the feed events returned for "to_get".
		callLambdaToErrorAndList<BSEventMgtFeedEvent>(LAMBDA_FUNCTION_SYNC_FEED, jsonReq, _callback);
	}

	/// <summary>
	/// videoAdd
	/// </summary>
	public void videoAdd(JSONObject _json, Action<int> _callback)
	{
		// The video record is whatever JSON the caller built; the reply is reduced to an integer
		// code.
		callLambdaToError(LAMBDA_FUNCTION_VIDEO_ADD, _json, _callback);
	}

	/// <summary>
	/// importTour
	/// </summary>
	public void importTour(JSONObject _json, Action<int> _callback)
	{
		// Sends the caller's JSON to the admin_importTour function.
		callLambdaToError(LAMBDA_FUNCTION_IMPORT_TOUR, _json, _callback);
	}

	/// <summary>
	/// Save a data log
	/// </summary>
	public void saveDataLog(JSONObject _json, Action<int> _callback)
	{
		// Sends the caller's JSON to stats_saveDataLog; stats_getDataLog reads such logs back.
		callLambdaToError(LAMBDA_FUNCTION_STATS_SAVEDATALOG, _json, _callback);
	}
	#endregion

	#region Framework - Events

	/// <summary>
	/// Searches events
	/// </summary>
	public void find(Action<List<BSEvent>> _callback, string _searchType = "", string _searchValue = "", bool _onlyPublic = false, List<string> _organizers = null, List<string> _sports = null, bool _addLive = false, bool _addDivisions = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("search", _searchType);
		parameters.Add("value", _searchValue);
		parameters.Add("only_public", ((_onlyPublic) ? "1" : "0"));
		parameters.Add("add_live", ((_addLive) ? "1" : "0"));
		// A null organizer or sport list sends an empty string. Otherwise the ids are joined with
		// the ',' char separator, so ["A","B"] is sent as one joined string.
		parameters.Add("filter_organizer", ((_organizers == null) ? "" : ISString.Serialize(_organizers, ',')));
		parameters.Add("filter_sport", ((_sports == null) ? "" : ISString.Serialize(_sports, ',')));
		// "tour" is fixed to "0" here and to "1" in findTours. Both methods call the same
		// events_find function, and this flag is what tells event searches from tour searches.
		parameters.Add("tour", "0");
		parameters.Add("add_divisions", ((_addDivisions) ? "1" : "0"));
		callLambdaToList<BSEvent>(LAMBDA_FUNCTION_FIND, parameters, _callback);
	}

	/// <summary>
	/// Searches tours
	/// </summary>
	public void findTours(Action<List<BSTour>> _callback, string _searchType = "", string _searchValue = "", bool _onlyPublic = false, List<string> _organizers = null, bool _addLive = false, bool _addDivisions = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("search", _searchType);
		parameters.Add("value", _searchValue);
		parameters.Add("only_public", ((_onlyPublic) ? "1" : "0"));
		parameters.Add("add_live", ((_addLive) ? "1" : "0"));
		parameters.Add("filter_organizer", ((_organizers == null) ? "" : ISString.Serialize(_organizers, ',')));
		// findTours sends no "filter_sport" key, while find sends it even when empty.
		parameters.Add("tour", "1");
		parameters.Add("add_divisions", ((_addDivisions) ? "1" : "0"));
		callLambdaToList<BSTour>(LAMBDA_FUNCTION_FIND, parameters, _callback);
	}

	/// <summary>
	/// Get events from a spot
	/// </summary>
	public void getFromSpot(string _spotId, Action<List<BSEvent>> _callback, bool _onlyPublic = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _spotId);
		// The spot id goes under "id", with the public-only flag as in the other getters.
		parameters.Add("only_public", ((_onlyPublic) ? "1" : "0"));

		callLambdaToList<BSEvent>(LAMBDA_FUNCTION_GET_FROMSPOT, parameters, _callback);
	}

	/// <summary>
	/// Get tours from organizer
	/// </summary>
	public void tour_getFromOrganizer(string _organizerId, Action<List<BSTour>> _callback, bool _onlyPublic = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _organizerId);
		parameters.Add("only_public", ((_onlyPublic) ? "1" : "0"));

		// Returns the tours of one organizer as BSTour objects.
		callLambdaToList<BSTour>(LAMBDA_FUNCTION_TOUR_GETFROMORG, parameters, _callback);
	}

	/// <summary>
	/// Creates an event
	/// </summary>
	public void insert(Dictionary<string, string> _data, Action<int> _callback, bool _isTour = false, BSEventDivision _divisionToCreate = null)
	{
		// Adds "tour" to the caller's dictionary with Dictionary.Add, which throws
		// ArgumentException if _data already contains "tour". The caller's dictionary keeps the
		// added keys.
		_data.Add("tour", ((_isTour) ? "1" : "0"));
		if (_divisionToCreate != null)
		{
			// The optional division is exported to JSON and then turned into a string, so it
			// travels as a JSON text inside one string parameter.
			_data.Add("division_to_create", _divisionToCreate.exportToJSON().ToString());
		}

		callLambdaToError(LAMBDA_FUNCTION_ADD, _data, _callback);
	}

	/// <summary>
	/// Adds a division to an event
	/// </summary>
	public void addDivision(Dictionary<string, string> _data, Action<int> _callback)
	{
		// The division dictionary is sent as it is and must already name its event.
		callLambdaToError(LAMBDA_FUNCTION_ADD_DIVISION, _data, _callback);
	}

	/// <summary>
	/// Adds an User (only ghosts for now)
	/// </summary>
	public void addUser(Dictionary<string, string> _data, Action<int, BSUser> _callback)
	{
		// The callback gets the error code and the created BSUser object.
		callLambdaToErrorAndObject<BSUser>(LAMBDA_FUNCTION_ADD_USER, _data, _callback);
	}

	/// <summary>
	/// Edits an event
	/// </summary>
	public void edit(string _id, Dictionary<string, string> _data, Action<int> _callback, bool _isTour = false)
	{
		// "id" is added only when absent, so an "id" the caller already set wins over _id. Those
		// two values can differ without any error.
		if (_data.ContainsKey("id") == false)
		{
			_data.Add("id", _id);
		}
		// "tour" is added unconditionally with Add, so passing a dictionary that already holds
		// "tour" throws ArgumentException.
		_data.Add("tour", ((_isTour) ? "1" : "0"));

		callLambdaToError(LAMBDA_FUNCTION_EDIT, _data, _callback);
	}

	/// <summary>
	/// Edits organizer
	/// </summary>
	public void editOrganizer(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		if (_data.ContainsKey("id") == false)
		{
			// Keeps an "id" already in _data and uses _id only as a fallback.
			_data.Add("id", _id);
		}

		callLambdaToError(LAMBDA_FUNCTION_ORGANIZER_EDIT, _data, _callback);
	}

	/// <summary>
	/// Edits a division
	/// </summary>
	public void editDivision(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		if (_data.ContainsKey("id") == false)
		{
			// Same keep-existing rule for "id" as the other event editors.
			_data.Add("id", _id);
		}

		callLambdaToError(LAMBDA_FUNCTION_EDIT_DIVISION, _data, _callback);
	}

	/// <summary>
	/// Edits user
	/// </summary>
	public void user_edit(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		if (_data.ContainsKey("id") == false)
		{
			// Same keep-existing rule for "id". The caller's dictionary receives the key when it
			// was missing.
			_data.Add("id", _id);
		}

		callLambdaToError(LAMBDA_FUNCTION_USER_EDIT, _data, _callback);
	}

	/// <summary>
	/// Gets an event infos
	/// </summary>
	public void getEvent(string _id, Action<BSEvent> _callback, string _currency = "")
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		// _currency defaults to the empty string and is still sent.
		parameters.Add("currency", _currency);

		callLambdaToObject<BSEvent>(LAMBDA_FUNCTION_GET, parameters, _callback);
	}

	/// <summary>
	/// Gets an user infos
	/// </summary>
	public void getUser(string _id, Action<BSUser> _callback, bool _simplify = true, bool _getStories = true, bool _getFilters = true, int _nbResults = 0, string _registrationStatus = "", string _registrationStatusType = "0")
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		// Three feature flags, "simplify", "stories" and "filters", all default to "1". "results"
		// is an integer count defaulting to 0, and both registration strings are sent even when
		// empty.
		parameters.Add("simplify", ((_simplify) ? "1" : "0"));
		parameters.Add("stories", ((_getStories) ? "1" : "0"));
		parameters.Add("filters", ((_getFilters) ? "1" : "0"));
		parameters.Add("results", _nbResults.ToString());
		parameters.Add("reg_status", _registrationStatus);
		parameters.Add("reg_status_type", _registrationStatusType);

		callLambdaToObject<BSUser>(LAMBDA_FUNCTION_USER_GET, parameters, _callback);
	}

	/// <summary>
	/// Get user orders
	/// </summary>
	public void user_getOrders(string _id, Action<List<BSUserOrder>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);

		callLambdaToList<BSUserOrder>(LAMBDA_FUNCTION_USER_GET_ORDERS, parameters, _callback);
	}

	/// <summary>
	/// Get event orders
	/// </summary>
	public void event_getOrders(string _id, Action<List<BSUserOrder>> _callback, int _type = 0)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		// _type defaults to 0 and is sent as "0".
		parameters.Add("type", _type.ToString());

		callLambdaToList<BSUserOrder>(LAMBDA_FUNCTION_EVENT_GET_ORDERS, parameters, _callback);
	}

	/// <summary>
	/// Get user memberships
	/// </summary>
	public void user_getMemberships(string _id, Action<List<BSUserMembership>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);

		callLambdaToList<BSUserMembership>(LAMBDA_FUNCTION_USER_GET_MEMBERSHIPS, parameters, _callback);
	}

	/// <summary>
	/// Get user upcoming events
	/// </summary>
	public void user_getUpcomingEvents(string _id, Action<List<BSUserUpcomingEvent>> _callback, bool _includeTest = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		// Test events are excluded by default ("add_test" "0").
		parameters.Add("add_test", ((_includeTest) ? "1" : "0"));

		callLambdaToList<BSUserUpcomingEvent>(LAMBDA_FUNCTION_USER_GET_UPCOMING, parameters, _callback);
	}

	/// <summary>
	/// Get Video
	/// </summary>
	public void video_get(string _search, string _id, Action<List<BSEventMedia>> _callback, string _sort = "time", string _filterScore = "all", int _page = 0, int _nb = 50)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("search", _search);
		parameters.Add("id", _id);
		// Defaults sort by "time" with filter "all", page 0, 50 per page. Every value is always
		// sent.
		parameters.Add("sort", _sort);
		parameters.Add("filter_score", _filterScore);
		parameters.Add("page", _page.ToString());
		parameters.Add("nb", _nb.ToString());
		callLambdaToList<BSEventMedia>(LAMBDA_FUNCTION_VIDEO_GET, parameters, _callback);
	}

	/// <summary>
	/// Registration Find Open Event
	/// </summary>
	public void registration_findOpenEvents(Action<List<BSRegistrationObjectLight>> _callback, string _filterOrg = "", string _filterType = "0", bool _withTest = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("search_org", _filterOrg);
		parameters.Add("include_test", ((_withTest) ? "1" : "0"));
		parameters.Add("type", _filterType); // "0"=all, "1"=event, "2" = tour
		callLambdaToList<BSRegistrationObjectLight>(LAMBDA_FUNCTION_REGISTRATION_FINDOPENEVENTS, parameters, _callback);
	}
	/// <summary>
	/// Get registration object Info
	/// </summary>
	public void registration_getObjectInfo(string _id, string _type, string _currency, Action<BSRegistrationObject> _callback, bool _addAll = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		parameters.Add("type", _type); // "EVENT or TOUR"
		parameters.Add("currency", _currency);
		// "from_app" is always "1" for requests built by this method.
		parameters.Add("from_app", "1");
		parameters.Add("add_all", ((_addAll) ? "1" : "0"));

		callLambdaToObject<BSRegistrationObject>(LAMBDA_FUNCTION_REGISTRATION_GETINFO, parameters, _callback);
	}
	/// <summary>
	/// Gets event results for user
	/// </summary>
	public void user_getEventResults(string _userId, Action<List<BSEventUserResult>> _callback, bool _addPrivate = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _userId);
		// The result type is fixed to "event" here and to "tour" in user_getTourResults. Both call
		// the same user_getResults function and read the reply into different element types.
		parameters.Add("type", "event");
		parameters.Add("add_private", ((_addPrivate) ? "1" : "0"));

		callLambdaToList<BSEventUserResult>(LAMBDA_FUNCTION_USER_GETRESULTS, parameters, _callback);
	}
	/// <summary>
	/// Gets tours results for user
	/// </summary>
	public void user_getTourResults(string _userId, Action<List<BSTourUserResult>> _callback, bool _addPrivate = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _userId);
		parameters.Add("type", "tour");
		parameters.Add("add_private", ((_addPrivate) ? "1" : "0"));

		callLambdaToList<BSTourUserResult>(LAMBDA_FUNCTION_USER_GETRESULTS, parameters, _callback);
	}

	/// <summary>
	/// Gets an organizer infos
	/// </summary>
	public void getOrganization(string _id, Action<BSOrganization> _callback, bool _onlyPublic = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		parameters.Add("only_public", ((_onlyPublic) ? "1" : "0"));

		callLambdaToObject<BSOrganization>(LAMBDA_FUNCTION_ORGANIZER_GET, parameters, _callback);
	}

	/// <summary>
	/// Gets multiple organizers
	/// </summary>
	public void getOrganizationMulti(List<string> _ids, Action<List<BSOrganization>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Organizer ids are joined into one ","-separated string under "ids".
		parameters.Add("ids", ISString.Serialize(_ids, ",", false));
		callLambdaToList<BSOrganization>(LAMBDA_FUNCTION_ORGANIZER_GETMULTI, parameters, _callback);
	}

	/// <summary>
	/// Gets an tour infos
	/// </summary>
	public void tour_get(string _id, Action<BSTour> _callback, bool _onlyPublic = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		parameters.Add("only_public", ((_onlyPublic) ? "1" : "0"));

		callLambdaToObject<BSTour>(LAMBDA_FUNCTION_TOUR_GET, parameters, _callback);
	}

	/// <summary>
	/// Gets an tour division infos
	/// </summary>
	public void tour_getDivision(string _id, Action<BSTourDivision> _callback, bool _onlyPublic = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		// Same public-only flag as tour_get, but for one tour division.
		parameters.Add("only_public", ((_onlyPublic) ? "1" : "0"));

		callLambdaToObject<BSTourDivision>(LAMBDA_FUNCTION_TOUR_GET_DIVISION, parameters, _callback);
	}

	/// <summary>
	/// Gets the organization division referer to the object provided
	/// </summary>
	public void tour_getDivisionList(string _idOrg, string _idDivision, string _idSport, bool _isTeam, Action<Dictionary<string, string>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_org", _idOrg);
		parameters.Add("id_division", _idDivision);
		parameters.Add("id_sport", _idSport);
		// The team flag is sent alongside the organization, division and sport ids, and the result
		// is a string-to-string dictionary.
		parameters.Add("is_team", ((_isTeam) ? "1" : "0"));

		callLambdaToDictionary(LAMBDA_FUNCTION_TOUR_GET_DIVISION_LIST, parameters, _callback);

	}

	/// <summary>
	/// Deletes a tour division
	/// </summary>
	public void tour_deleteDivision(string _id, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);

		callLambdaToError(LAMBDA_FUNCTION_TOUR_DEL_DIVISION, parameters, _callback);
	}

	/// <summary>
	/// Edits a division
	/// </summary>
	public void tour_editDivision(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		if (_data.ContainsKey("id") == false)
		{
			// Keeps an existing "id" in _data, unlike tour_editStop just below, which overwrites
			// it.
			_data.Add("id", _id);
		}

		callLambdaToError(LAMBDA_FUNCTION_TOUR_EDIT_DIVISION, _data, _callback);
	}

	/// <summary>
	/// Adds a stop
	/// </summary>
	public void tour_addStop(Dictionary<string, string> _data, Action<int> _callback)
	{
		// The stop dictionary is sent unchanged.
		callLambdaToError(LAMBDA_FUNCTION_TOUR_ADD_STOP, _data, _callback);
	}

	/// <summary>
	/// Edits a stop
	/// </summary>
	public void tour_editStop(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		if (_data.ContainsKey("id") == false)
		{
			// tour_editStop forces "id" to _id, overwriting any value the caller set.
			_data.Add("id", _id);
		}
		else
		{
			_data["id"] = _id;
		}
		callLambdaToError(LAMBDA_FUNCTION_TOUR_EDIT_STOP, _data, _callback);
	}

	/// <summary>
	/// Deletes a stop
	/// </summary>
	public void tour_deleteStop(string _id, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);

		// A stop is deleted by its id alone.
		callLambdaToError(LAMBDA_FUNCTION_TOUR_DEL_STOP, parameters, _callback);
	}

	/// <summary>
	/// Get ranking
	/// </summary>
	public void tour_getRanking(string _idTourDivision, Action<List<BSTourDivisionParticipant>> _callback, int _pageStart = -1, int _pageSize = -1)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _idTourDivision);
		// Both paging values default to -1 and are sent as "-1" when the caller gives none.
		parameters.Add("page_start", _pageStart.ToString());
		parameters.Add("page_size", _pageSize.ToString());

		callLambdaToList<BSTourDivisionParticipant>(LAMBDA_FUNCTION_TOUR_GET_RANKING, parameters, _callback);
	}

	/// <summary>
	/// Add points
	/// </summary>
	public void tour_editPoints(string _idTourDivision, string _idTourStop, string _idUser, int _points, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _idTourDivision);
		parameters.Add("id_stop", _idTourStop);
		parameters.Add("id_user", _idUser);
		// Points are sent for one user at one stop of one tour division, as a decimal string.
		parameters.Add("points", _points.ToString());

		callLambdaToError(LAMBDA_FUNCTION_TOUR_EDIT_POINTS, parameters, _callback);
	}

	/// <summary>
	/// Validate tour division
	/// </summary>
	public void tour_validateDivision(string _idTourDivision, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _idTourDivision);

		// Only the tour division id is sent.
		callLambdaToError(LAMBDA_FUNCTION_TOUR_VALIDATE_DIVISION, parameters, _callback);
	}

	/*
		* Framework : News
		*/

	public void news_get(string _userId, List<string> _feeds, Action<List<BSNewsArticle>> _callback, int _pageStart = 0, int _pageSize = 10)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("user_id", _userId);
		// Feed ids are joined with the ',' char separator. Paging defaults to start 0 and 10
		// items.
		parameters.Add("feeds", ISString.Serialize(_feeds, ','));
		parameters.Add("start", _pageStart.ToString());
		parameters.Add("nb", _pageSize.ToString());

		callLambdaToList<BSNewsArticle>(LAMBDA_FUNCTION_NEWS_GET, parameters, _callback);
	}

	/*
	 * Framework : NEW NEWS
	 */

	public void news_getWhatsNew(string _userId, Action<List<BSWhatsNewItem>> _callback, int _pageStart = 0, int _pageSize = 10)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("user_id", _userId);
		parameters.Add("start", _pageStart.ToString());
		parameters.Add("nb", _pageSize.ToString());

		// Same paging defaults as news_get but without a feed list.
		callLambdaToList<BSWhatsNewItem>(LAMBDA_FUNCTION_NEWS_GETWHATSNEW, parameters, _callback);
	}

	/// <summary>
	/// Gets the event detailed (heat draw, participants and feed)
	/// </summary>
	public void getEventDetailed(string _id, Action<BSHeatDrawData, List<BSOrganizationEventParticipant>, List<BSEventMgtFeedEvent>> _callback, string _divisionName)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);

		// Parses the reply itself because one call yields three results: the heat draw, the
		// participants and the feed.
		callLambda(LAMBDA_FUNCTION_GET_DETAILED, parameters, delegate (int _error, string _payload)
		{
			// ----------------------
			// Request free result when done
			// ----------------------
			BSHeatDrawData heatDraw = null;
			List<BSOrganizationEventParticipant> participants = null;
			List<BSEventMgtFeedEvent> feed = null;

			// On any non-zero error the callback is invoked directly with all three values null,
			// and no loading status is shown.
			if (_error == 0)
			{
				// Each parsing stage runs inside the completion delegate of a
				// BSApp.Instance.setLoadingStatus call whose message comes from
				// ISLocalization.LocalizeAndReplace with _divisionName and the "%v" token. The
				// three stages therefore run in order, heat draw then participants then feed, and
				// _callback runs only after the last one.
				BSApp.Instance.setLoadingStatus(ISLocalization.LocalizeAndReplace("common_loading_division_readdraw", _divisionName, "%v"), delegate ()
				{
					// Parse result
					JSONObject jsonReply = JSONObject.Create(_payload);
					// jsonRoot is captured by the nested delegates, so the participants and feed
					// stages read the same parsed content as the heat draw stage without parsing
					// the payload again.
					JSONObject jsonRoot = jsonReply.GetField(LAMBDA_RET_CONTENT);
					heatDraw = new BSHeatDrawData(jsonRoot.GetField("heat_draw"));

					BSApp.Instance.setLoadingStatus(ISLocalization.LocalizeAndReplace("common_loading_division_readparticipants", _divisionName, "%v"), delegate ()
					{
						// JsonToList builds the participant list from the "participants" node of
						// that shared root.
						participants = JsonToList<BSOrganizationEventParticipant>(jsonRoot.GetField("participants"));

						BSApp.Instance.setLoadingStatus(ISLocalization.LocalizeAndReplace("common_loading_division_readfeed", _divisionName, "%v"), delegate ()
						{
							feed = JsonToList<BSEventMgtFeedEvent>(jsonRoot.GetField("feed"));
							// The callback runs once, after the feed stage, with all three results
							// set.
							_callback(heatDraw, participants, feed);
						}, false);
					}, false);
				}, false);
			}
			else
			{
				_callback(heatDraw, participants, feed);
			}
		});
	}
	/// <summary>
	/// Gets the participants of an event
	/// </summary>
	public void getParticipants(string _id, Action<List<BSOrganizationEventParticipant>> _callback, bool _simplified = true)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		parameters.Add("simplified", ((_simplified) ? "1" : "0"));

		// "simplified" defaults to "1".
		callLambdaToList<BSOrganizationEventParticipant>(LAMBDA_FUNCTION_GET_PARTICIPANTS, parameters, _callback);
	}

	/// <summary>
	/// Gets overall ranking for an event
	/// </summary>
	public void event_getOverallRanking(string _idEvent, int _rankingIndex, Action<List<BSEventOverallRankingParticipant>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _idEvent);
		parameters.Add("index", _rankingIndex.ToString());

		// _rankingIndex chooses which overall ranking of the event is returned and is sent as its
		// decimal string.
		callLambdaToList<BSEventOverallRankingParticipant>(LAMBDA_FUNCTION_GET_OVERALL_RANKING, parameters, _callback);
	}

	/// <summary>
	/// Inserts a new participant
	/// </summary>
	public void insertParticipant(Dictionary<string, string> _data, Action<int> _callback)
	{
		// The caller's dictionary is the full participant record.
		callLambdaToError(LAMBDA_FUNCTION_ADD_PARTICIPANT, _data, _callback);
	}

	/// <summary>
	/// Edits a participant
	/// </summary>
	public void editParticipant(string _id, Dictionary<string, string> _data, Action<int> _callback)
	{
		if (_data.ContainsKey("id") == false)
		{
			// Keeps an existing "id" in _data.
			_data.Add("id", _id);
		}

		callLambdaToError(LAMBDA_FUNCTION_EDIT_PARTICIPANT, _data, _callback);
	}

	/// <summary>
	/// Deletes a user membership
	/// </summary>
	public void deleteUserMembership(string _idOrg, string _idUser, string _idMembershipUser, Action<int, BSMember> _callback, bool _refund = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_organization", _idOrg);
		// The user id travels under "id_athlete". _refund defaults to "0", and the callback also
		// receives a BSMember.
		parameters.Add("id_athlete", _idUser);
		parameters.Add("id_membership_user", _idMembershipUser);
		parameters.Add("refund", ((_refund) ? "1" : "0"));

		callLambdaToErrorAndObject<BSMember>(LAMBDA_FUNCTION_REGISTRATION_MEMBERSHIP_USER_DEL, parameters, _callback);
	}
	/// <summary>
	/// Deletes a participant
	/// </summary>
	public void deleteParticipant(string _id, string _idDivision, Action<int> _callback, bool _refund = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		parameters.Add("id_division", _idDivision);
		// _refund defaults to false, which sends "0".
		parameters.Add("refund", ((_refund) ? "1" : "0"));

		callLambdaToError(LAMBDA_FUNCTION_DELETE_PARTICIPANT, parameters, _callback);
	}

	/// <summary>
	/// Confirms a participant
	/// </summary>
	public void confirmParticipant(string _id, string _idDivision, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		parameters.Add("id_division", _idDivision);

		// A participant is confirmed by its id together with the division id.
		callLambdaToError(LAMBDA_FUNCTION_CONFIRM_PARTICIPANT, parameters, _callback);
	}

	/// <summary>
	/// Deletes a division
	/// </summary>
	public void deleteDivision(string _id, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);

		// A division is deleted by its id alone.
		callLambdaToError(LAMBDA_FUNCTION_DELETE_DIVISION, parameters, _callback);
	}

	/// <summary>
	/// Deletes an event
	/// </summary>
	public void deleteEvent(string _id, Action<int> _callback, bool _isTour = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		// The same delete function serves events and tours, told apart by "tour".
		parameters.Add("tour", ((_isTour) ? "1" : "0"));

		callLambdaToError(LAMBDA_FUNCTION_DELETE, parameters, _callback);
	}

	/// <summary>
	/// Updates seeding of a session on the back office
	/// </summary>
	public void updateSeeding(List<BSOrganizationEventParticipant> _participants, Action<int> _callback)
	{
		// Setup request
		JSONObject jsonReq = new JSONObject();
		JSONObject jsonParticipants = new JSONObject(JSONObject.Type.ARRAY);
		// The division id is taken only from the first participant, so all participants are
		// expected to share one division. With an empty list the request holds an empty
		// "participants" array and an empty "id_division".
		string idDivision = "";
		for (int i = 0; i < _participants.Count; i++)
		{
			if (i == 0)
			{
				idDivision = _participants[i].getIdDivision();
			}
			JSONObject jsonParticipant = new JSONObject();
			// Each entry carries only the participant id and its seed; no other participant field
			// is sent.
			jsonParticipant.AddField("id", _participants[i].getId());
			jsonParticipant.AddField("seed", _participants[i].getSeed());
			jsonParticipants.Add(jsonParticipant);
		}
		jsonReq.AddField("participants", jsonParticipants);
		jsonReq.AddField("id_division", idDivision);

		callLambdaToError(LAMBDA_FUNCTION_UPDATESEEDING, jsonReq, _callback);
	}

	/// <summary>
	/// Updates rounds schedule
	/// </summary>
	public void updateSchedule(string _idEvent, List<BSEventMgtAction_round> _rounds, Action<int> _callback, string _starts = "", string _breaks = "")
	{
		// Setup request
		JSONObject jsonReq = new JSONObject();
		JSONObject jsonRounds = new JSONObject(JSONObject.Type.ARRAY);
		// Collects distinct ids from getEventId in first-seen order. Rounds whose ids are A, B, A
		// give the list [A, B], which is sent joined with "," under "divisions".
		List<string> divisions = new List<string>();
		for (int i = 0; i < _rounds.Count; i++)
		{
			string divId = _rounds[i].getEventId();
			if (divisions.Contains(divId) == false)
			{
				divisions.Add(divId);
			}
			JSONObject jsonRound = new JSONObject();
			// Each round sends its id and five schedule fields: order, area, day, duration and
			// alternating.
			jsonRound.AddField("id", _rounds[i].getId());
			jsonRound.AddField("round_schedule_order", _rounds[i].getScheduleOrder());
			jsonRound.AddField("round_schedule_area", _rounds[i].getScheduleArea());
			jsonRound.AddField("round_schedule_day", _rounds[i].getScheduleDay());
			jsonRound.AddField("round_schedule_duration", _rounds[i].getScheduleDuration());
			jsonRound.AddField("round_schedule_alternating", _rounds[i].getScheduleAlternating());
			jsonRounds.Add(jsonRound);
		}
		jsonReq.AddField("rounds", jsonRounds);
		jsonReq.AddField("divisions", ISString.Serialize(divisions, ",", false));
		jsonReq.AddField("id_event", _idEvent);
		// _starts and _breaks default to empty strings and are always sent.
		jsonReq.AddField("starts", _starts);
		jsonReq.AddField("breaks", _breaks);

		callLambdaToError(LAMBDA_FUNCTION_UPDATESCHEDULE, jsonReq, _callback);
	}

	/// <summary>
	/// Gets an event participant
	/// </summary>
	public void getEventParticipant(string _id, Action<BSOrganizationEventParticipant> _callback)
	{
		// Passes the bare id string instead of a dictionary, using the string overload of
		// callLambdaToObject.
		callLambdaToObject<BSOrganizationEventParticipant>(LAMBDA_FUNCTION_GET_PARTICIPANT, _id, _callback);
	}

	/// <summary>
	/// Moves an event participant
	/// </summary>
	public void moveEventParticipant(string _idParticipant, string _idDestination, Action<BSOrganizationEventParticipant> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _idParticipant);
		parameters.Add("id_destination", _idDestination);

		// The callback receives the moved participant as a BSOrganizationEventParticipant.
		callLambdaToObject<BSOrganizationEventParticipant>(LAMBDA_FUNCTION_MOVE_PARTICIPANT, parameters, _callback);
	}

	/// <summary>
	/// Gets a list of users by popularity
	/// </summary>
	public void getPopularUsers(Action<List<BSUser>> _callback, int _limit = 15, string _filter = "", string _exclude = "", string _typeUser = "user")
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// _typeUser defaults to "user". getPopularOrganizers, getPopularEvents and getPopularTours
		// call the same user_getPopular function and change only "type".
		parameters.Add("type", _typeUser);
		parameters.Add("limit", _limit.ToString());
		parameters.Add("filter", _filter);
		parameters.Add("exclude", _exclude);

		callLambdaToList<BSUser>(LAMBDA_FUNCTION_USER_GETPOPULAR, parameters, _callback);
	}

	/// <summary>
	/// Gets a list of organizers by popularity
	/// </summary>
	public void getPopularOrganizers(Action<List<BSOrganization>> _callback, int _limit = 15, string _filter = "", string _exclude = "", string _include = "")
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Organizers are requested with the shared "organization" constant as type, and "include"
		// is only sent by this variant.
		parameters.Add("type", PARAM_EVENTS_FIND_SEARCH_ORGANIZATION);
		parameters.Add("limit", _limit.ToString());
		parameters.Add("filter", _filter);
		parameters.Add("exclude", _exclude);
		parameters.Add("include", _include);

		callLambdaToList<BSOrganization>(LAMBDA_FUNCTION_USER_GETPOPULAR, parameters, _callback);
	}

	/// <summary>
	/// Gets a list of events by popularity
	/// </summary>
	public void getPopularEvents(Action<List<BSEvent>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Only "type" is sent, so the remote function's own limit and filters apply.
		parameters.Add("type", "event");

		callLambdaToList<BSEvent>(LAMBDA_FUNCTION_USER_GETPOPULAR, parameters, _callback);
	}

	/// <summary>
	/// Gets a list of tours by popularity
	/// </summary>
	public void getPopularTours(Action<List<BSTour>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Same as getPopularEvents with "type" set to "tour".
		parameters.Add("type", "tour");

		callLambdaToList<BSTour>(LAMBDA_FUNCTION_USER_GETPOPULAR, parameters, _callback);
	}

	/// <summary>
	/// Searches users
	/// </summary>
	public void searchUsers(string _search, Action<List<BSUser>> _callback, string _onlyGhosts = "0", bool _isTeam = false, string _teamSport = "")
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("search", _search);
		parameters.Add("type", "user");
		// _onlyGhosts is a string sent unchanged, defaulting to "0", whereas getParticipantsReco
		// takes a bool for the same key.
		parameters.Add("only_ghosts", _onlyGhosts);
		parameters.Add("is_team", ((_isTeam) ? "1" : "0"));
		parameters.Add("sport", _teamSport);

		callLambdaToList<BSUser>(LAMBDA_FUNCTION_SEARCH_USERS, parameters, _callback);
	}
	/// <summary>
	/// Gets participants recommandation
	/// </summary>
	public void getParticipantsReco(string _orgId, string _sportId, string _gender, Action<List<BSUser>> _callback, bool _onlyGhosts = false, bool _isTeam = false, string _divisionId = "")
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("organization_id", _orgId);
		parameters.Add("sport", _sportId);
		parameters.Add("gender", _gender);
		parameters.Add("division", _divisionId);
		// The ghost and team booleans are encoded "1"/"0". The division defaults to the empty
		// string.
		parameters.Add("only_ghosts", ((_onlyGhosts) ? "1" : "0"));
		parameters.Add("is_team", ((_isTeam) ? "1" : "0"));

		callLambdaToList<BSUser>(LAMBDA_FUNCTION_GET_PARTICIPANTS_RECO, parameters, _callback);
	}

	/// <summary>
	/// Searches events
	/// </summary>
	public void searchEvents(string _search, Action<List<BSEvent>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("search", _search);
		parameters.Add("type", "event");

		// searchEvents, searchTours and searchOrganizers reuse the events_searchUsers function and
		// change only "type"; the reply element type is chosen by the generic argument.
		callLambdaToList<BSEvent>(LAMBDA_FUNCTION_SEARCH_USERS, parameters, _callback);
	}

	/// <summary>
	/// Searches tours
	/// </summary>
	public void searchTours(string _search, Action<List<BSTour>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("search", _search);
		parameters.Add("type", "tour");

		// "type" "tour" gives BSTour results from the same search function.
		callLambdaToList<BSTour>(LAMBDA_FUNCTION_SEARCH_USERS, parameters, _callback);
	}

	/// <summary>
	/// Searches organizers
	/// </summary>
	public void searchOrganizers(string _search, Action<List<BSOrganization>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("search", _search);
		// Uses the shared organization constant as the search type.
		parameters.Add("type", PARAM_EVENTS_FIND_SEARCH_ORGANIZATION);

		callLambdaToList<BSOrganization>(LAMBDA_FUNCTION_SEARCH_USERS, parameters, _callback);
	}

	/// <summary>
	/// Gets heatdraw
	/// </summary>
	public void getHeatDraw(string _id, Action<BSHeatDrawData> _callback)
	{
		// Sends the bare id string, like getEventParticipant.
		callLambdaToObject<BSHeatDrawData>(LAMBDA_FUNCTION_GET_HEATDRAW, _id, _callback);
	}

	/// <summary>
	/// Saves heatdraw
	/// </summary>
	public void editHeatDraw(string _id, BSHeatDrawData _heatDraw, Action<int> _callback)
	{
		// The heat draw is exported to JSON and handed to callLambdaToSave together with its id.
		callLambdaToSave(LAMBDA_FUNCTION_EDIT_HEATDRAW, _id, _heatDraw.exportToJSON(), _callback);
	}

	/// <summary>
	/// Adds multiple divisions to an event
	/// </summary>
	public void event_addDivisionMulti(string _eventId, List<BSDivisionObjectStatus> _divisions, Action<int> _callback, bool _isTour = false)
	{
		// Setup request
		JSONObject jsonDivisions = new JSONObject();
		JSONObject jsonDivisionArr = new JSONObject(JSONObject.Type.ARRAY);
		for (int i = 0; i < _divisions.Count; i++)
		{
			// Each division status object supplies its own JSON through exportToJSON.
			JSONObject jsonDivision = _divisions[i].exportToJSON();
			jsonDivisionArr.Add(jsonDivision);
		}
		jsonDivisions.AddField("divisions", jsonDivisionArr);

		JSONObject jsonMain = new JSONObject();
		jsonMain.AddField("id", _eventId);
		jsonMain.AddField("tour", ((_isTour) ? "1" : "0"));
		// The divisions array is nested under the LAMBDA_RET_CONTENT key, beside "id" and "tour"
		// at the top level of the request.
		jsonMain.AddField(LAMBDA_RET_CONTENT, jsonDivisions);

		// This method calls __aws.lambdaCall directly with the serialized JSON instead of going
		// through a callLambdaTo* helper.
		__aws.lambdaCall(LAMBDA_FUNCTION_ADD_DIVISION_MULTI, jsonMain.ToString(), delegate (int _error, string _payload)
		{
			// The caller's callback runs first with the raw error code, and manageError runs after
			// it with the same code.
			_callback(_error);
			manageError(_error);
		});
	}

	/// <summary>
	/// Edits a status
	/// </summary>
	public void editStatus(string _id, string _idDivision, int _status, int _subStatus, string _statusContent, Action<BSEvent> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _id);
		parameters.Add("id_division", _idDivision);
		parameters.Add("status", _status.ToString());
		parameters.Add("status_sub", _subStatus.ToString());
		// Status and sub-status ints are sent as decimal strings, and the updated BSEvent comes
		// back.
		parameters.Add("status_content", _statusContent);

		callLambdaToObject<BSEvent>(LAMBDA_FUNCTION_EDIT_STATUS, parameters, _callback);
	}

	/// <summary>
	/// Gets the number of participants of an event
	/// </summary>
	public void getNbParticipants(string _eventId, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id", _eventId);

		// The 0 argument is passed to callLambdaToInt along with the parameters and the callback.
		callLambdaToInt(LAMBDA_FUNCTION_GET_NB_PARTICIPANTS, parameters, 0, _callback);
	}

	/// <summary>
	/// Gets the last feed events with index superior to param index
	/// </summary>
	public void getLastFeedEvents(string _eventId, int _lastIndexId, Action<List<BSEventMgtFeedEvent>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("event_id", _eventId);
		// Sent as "last_event_id", the index after which feed events are requested.
		parameters.Add("last_event_id", _lastIndexId.ToString());

		callLambdaToList<BSEventMgtFeedEvent>(LAMBDA_FUNCTION_FEED_GET_REDIS, parameters, _callback);
	}

	/// <summary>
	/// Gets stories feed for a subject
	/// </summary>
	public void getStories(BSFeedStory.Source _source, BSFeedStory.Subject _subject, string _subjectId, Action<List<BSFeedStory>> _callback, int _start = 0, int _limit = 30)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("type", _source.ToString());
		// Both enum values are sent through ToString, which gives the member name, so renaming a
		// BSFeedStory.Source or Subject member changes the request.
		parameters.Add("subject", _subject.ToString());
		parameters.Add("subject_id", _subjectId);
		parameters.Add("start_index", _start.ToString());
		parameters.Add("nb", _limit.ToString());

		callLambdaToList<BSFeedStory>(LAMBDA_FUNCTION_STORIES_GET, parameters, _callback);
	}

	/// <summary>
	/// Gets user badges
	/// </summary>
	public void getBadgeValues(string _userId, string _sport, Action<Dictionary<string, int>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("user_id", _userId);
		parameters.Add("sport_id", _sport);

		// The badge values come back as a string-to-int dictionary from callLambdaToIntDictionary.
		callLambdaToIntDictionary(LAMBDA_FUNCTION_BADGES_GET, parameters, _callback);
	}

	/// <summary>
	/// Admin import tool
	/// </summary>
	public void adminImportObjects(List<BSObject> _objects, Action<int> _callback)
	{
		// Setup request
		JSONObject jsonReq = new JSONObject();
		JSONObject jsonEvents = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject jsonTours = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject jsonDivisions = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject jsonTDivisions = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject jsonTSteps = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject jsonOrgas = new JSONObject(JSONObject.Type.ARRAY);
		// Sorts objects into six arrays by the exact string from getObjectType. Any object whose
		// type matches none of the six strings is left out of the request without error.
		for (int i = 0; i < _objects.Count; i++)
		{
			if (_objects[i].getObjectType() == "Event")
			{
				jsonEvents.Add(_objects[i].exportToJSON());
			}
			else if (_objects[i].getObjectType() == "Tour")
			{
				jsonTours.Add(_objects[i].exportToJSON());
			}
			else if (_objects[i].getObjectType() == "EventDivision")
			{
				jsonDivisions.Add(_objects[i].exportToJSON());
			}
			else if (_objects[i].getObjectType() == "TourDivision")
			{
				jsonTDivisions.Add(_objects[i].exportToJSON());
			}
			else if (_objects[i].getObjectType() == "TourDivisionStop")
			{
				jsonTSteps.Add(_objects[i].exportToJSON());
			}
			else if (_objects[i].getObjectType() == "Organization")
			{
				jsonOrgas.Add(_objects[i].exportToJSON());
			}
		}

		// All six fields are always present; a kind with no objects is sent as an empty array.
		jsonReq.AddField("event", jsonEvents);
		jsonReq.AddField("tour", jsonTours);
		jsonReq.AddField("eventdivision", jsonDivisions);
		jsonReq.AddField("tourdivision", jsonTDivisions);
		jsonReq.AddField("tourdivisionstop", jsonTSteps);
		jsonReq.AddField(PARAM_EVENTS_FIND_SEARCH_ORGANIZATION, jsonOrgas);

		callLambdaToError(LAMBDA_FUNCTION_IMPORT_OBJECTS, jsonReq, _callback);
	}
	#endregion

	/*
	 * Framework : FEED Events
	 */
	#region Framework : Feed events

	// ---------------------------------------------------
	// Creates a new index for the feed referer to an event
	// ---------------------------------------------------
	protected int getNextFeedEventIndex(string _divisionId, bool _increment = true)
	{
		// Starts at 0 for a division never seen before.
		int index = 0;
		lock (__lockFeedIndex)
		{
			// First use registers the division at 0, so the first index returned is 0.
			if (__lastEventFeedIndex.ContainsKey(_divisionId) == false)
			{
				__lastEventFeedIndex.Add(_divisionId, index);
			}
			else
			{
				index = __lastEventFeedIndex[_divisionId];
			}
			// With _increment the stored value moves one past the index returned. A new division
			// returns 0 and stores 1, and the next call returns 1 and stores 2. With _increment
			// false the value is only read, though an unknown division is still registered at 0.
			if (_increment)
			{
				__lastEventFeedIndex[_divisionId] += 1;
			}
		}
		// Returns the value read inside the lock, so concurrent callers each get a different index
		// when incrementing.
		return index;
	}

	// ---------------------------------------------------
	// Sets the last feed event index
	// ---------------------------------------------------
	public void setLastFeedEventIndex(string _divisionId, int _index)
	{
		// Overwrites or creates the stored next index. After setLastFeedEventIndex("D", 5) the
		// next addFeedEvent for "D" gets index 5, because the table holds the next index to hand
		// out.
		lock (__lockFeedIndex)
		{
			if (__lastEventFeedIndex.ContainsKey(_divisionId) == false)
			{
				__lastEventFeedIndex.Add(_divisionId, _index);
			}
			else
			{
				__lastEventFeedIndex[_divisionId] = _index;
			}
		}
	}

	// ---------------------------------------------------
	// Adds a new feed event record
	// ---------------------------------------------------
	public void addFeedEvent(BSEventMgtFeedEvent _event)
	{
		// A null event is ignored without a callback or error.
		if (_event == null) { return; }

		string divisionId = _event.getIdDivision();
		// Takes the next index for the event's division, advancing the counter, and writes it into
		// the event before sending.
		int eventId = getNextFeedEventIndex(divisionId);
		_event.setIndex(eventId);

		// The event goes to the stream named by GetEventStreamId for its division, so the writer
		// and the listener agree on the stream only through that function.
		putRecordToKinesis(GetEventStreamId(divisionId), _event);
	}

	// ---------------------------------------------------
	// Listen to event feed
	// ---------------------------------------------------
	public void startListeningToEvent(string _divisionId, Action<string, List<BSEventMgtFeedEvent>> _callback)
	{
		// Reads the division's next index without advancing it and starts the listener from there.
		int index = getNextFeedEventIndex(_divisionId, false);
		ISAWSKinesisListener.StartListening(_divisionId, index, _callback);
	}

	// ---------------------------------------------------
	// Stops listening to events feed
	// ---------------------------------------------------
	public void stopListeningToEvent()
	{
		// Takes no division, so it stops whatever listening ISAWSKinesisListener has running.
		ISAWSKinesisListener.StopListening();
	}

	// ---------------------------------------------------
	// Gets the kinesis event stream associated to a division
	// -----------------------------------------------------
	public static string GetEventStreamId(string _divisionId)
	{
		// The stream name is the fixed prefix plus the division id: "D12" gives
		// "bs_eventfeed_D12".
		return "bs_eventfeed_" + _divisionId;
	}

	/// <summary>
	/// Gets the stats for user
	/// </summary>
	public void getStatsForUser(bool _useCache, string _userId, string _filterKey, Action<int, BSStatsData> _callback)
	{
		if (_useCache)
		{
			// The cache path sends _userId and _filterKey to the stats_get function.
			getStatsForUserCache(_userId, _filterKey, _callback);
		}
		else
		{
			// The S3 path uses _filterKey as the object path and does not use _userId.
			getStatsForUserS3(_filterKey, _callback);
		}
	}

	/// <summary>
	/// Gets stats for user from S3
	/// </summary>
	public void getStatsForUserS3(string _path, Action<int, BSStatsData> _callback)
	{
		string bucket = BSAppConfig.GetAWSS3BucketURL();

		// The bucket URL comes from BSAppConfig, and the object at _path is handed to
		// downloadObjectFromS3<BSStatsData>.
		downloadObjectFromS3<BSStatsData>(bucket, _path, _callback);
	}

	/// <summary>
	/// Gets stats for user from cache
	/// </summary>
	public void getStatsForUserCache(string _userId, string _filterKey, Action<int, BSStatsData> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("user_id", _userId);
		parameters.Add("filter_key", _filterKey);

		// Same reply handling as stats_getDataLog: a success with null content becomes -1000 and a
		// null result, and any other error is passed through.
		callLambda(LAMBDA_FUNCTION_STATS_GET, parameters, delegate (int _error, string _payload)
		{
			// ----------------------
			// Request free result when done
			// ----------------------

			BSStatsData result = null;
			int error = 0;
			if (_error == 0)
			{
				JSONObject jsonRoot = JSONObject.Create(_payload).GetField(LAMBDA_RET_CONTENT);
				if (jsonRoot.IsNull == false)
				{
					result = new BSStatsData(jsonRoot);
				}
				else
				{
					// -1000 marks a successful call whose content field was null.
					error = -1000;
				}
			}
			else
			{
				error = _error;
			}

			// The callback runs exactly once per call.
			_callback(error, result);
		});
	}

	/// <summary>
	/// Gets users information
	/// </summary>
	public void user_getMulti(string _ids, Action<List<BSUser>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// _ids is sent as one string already built by the caller, unlike user_getNames, which
		// sends a JSON array.
		parameters.Add("ids", _ids);

		callLambdaToList<BSUser>(LAMBDA_FUNCTION_USER_GETMULTI, parameters, _callback);
	}

	/// <summary>
	/// Gets a ranking for an event
	/// </summary>
	public void getEventRanking(int _pageIndex, int _pageSize, string _order, string _idSport, string _dataType, string _eventDivisionId, string _filterRanking, Action<int, List<BSRankingUser>> _callback)
	{
		// Builds a five-part slash key. Sport "S", type "T", division "D" and ranking "R" give
		// "S/T/events/D/R".
		string key = _idSport + "/" + _dataType + "/events/" + _eventDivisionId + "/" + _filterRanking;
		getRanking(_pageIndex, _pageSize, _order, key, _callback);
	}

	/// <summary>
	/// Gets a ranking
	/// </summary>
	public void getRanking(int _pageIndex, int _pageSize, string _order, string _idSport, string _dataType, string _filterTime, string _filterOrganizer, string _filterDivision, string _filterLocation, string _filterRanking, Action<int, List<BSRankingUser>> _callback)
	{
		// Builds a seven-part slash key in fixed order. Empty filters leave empty segments, so an
		// empty time filter gives "S/T//O/D/L/R".
		string key = _idSport + "/" + _dataType + "/" + _filterTime + "/" + _filterOrganizer + "/" + _filterDivision + "/" + _filterLocation + "/" + _filterRanking;
		getRanking(_pageIndex, _pageSize, _order, key, _callback);
	}

	/// <summary>
	/// Gets a ranking
	/// </summary>
	protected void getRanking(int _pageIndex, int _pageSize, string _order, string _key, Action<int, List<BSRankingUser>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// The key selects the ranking, and page, size and order pick the slice.
		parameters.Add("key", _key);
		parameters.Add("page", _pageIndex.ToString());
		parameters.Add("nb", _pageSize.ToString());
		parameters.Add("order", _order);
		
		callLambda(LAMBDA_FUNCTION_RANKING_GET, parameters, delegate (int _error, string _payload)
		{
			// Parse received data
			List<BSRankingUser> users = new List<BSRankingUser>();
			// The callback's first argument is the "size" value from the reply, not an error code.
			// On a failed call it is 0, and the list is empty rather than null.
			int size = 0;
			if (_error == 0)
			{
				JSONObject jsonReply = JSONObject.Create(_payload);
				JSONObject jsonRoot = jsonReply.GetField(LAMBDA_RET_CONTENT);
				// Reads "size" from the content node with 0 as the fallback argument.
				size = ISAWS.GetValueFromJSONToInt(jsonRoot, "size", 0);
				users = JsonToList<BSRankingUser>(jsonRoot.GetField("ranking"));
			}
			_callback(size, users);
		});
	}

	/// <summary>
	/// Gets users names
	/// </summary>
	public void user_getNames(List<string> _ids, Action<Dictionary<string, string>> _callback)
	{
		JSONObject jsonReq = new JSONObject();
		JSONObject jsonIds = new JSONObject(JSONObject.Type.ARRAY);
		for (int i = 0; i < _ids.Count; i++)
		{
			// Ids are placed in a JSON array in list order.
			jsonIds.Add(_ids[i]);
		}
		jsonReq.AddField("ids", jsonIds);

		callLambdaToDictionary(LAMBDA_FUNCTION_USER_GETNAMES, jsonReq, _callback);
	}

	#endregion

	#region Framework : AppUser

	/// <summary>
	/// Starts a user session
	/// </summary>
	public void appUser_startSession(string _3rdPartyId, string _device, string _lang, bool _fromFirebase, string _email, Action<int, BSAppUser> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// _3rdPartyId is sent under the "cognito_id" key. from_firebase marks where the id came
		// from.
		parameters.Add("cognito_id", _3rdPartyId);
		parameters.Add("device", _device);
		parameters.Add("lang", _lang);
		parameters.Add("from_firebase", ((_fromFirebase) ? "1" : "0"));
		parameters.Add("email", _email);

		callLambdaToErrorAndObject<BSAppUser>(LAMBDA_FUNCTION_APPUSER_SESSION_START, parameters, _callback);
	}

	/// <summary>
	/// Starts an admin user session
	/// </summary>
	public void appUser_admin_startSession(string _firebaseId, string _device, string _lang, Action<int, BSAppUser> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("firebase_id", _firebaseId);
		parameters.Add("device", _device);
		parameters.Add("lang", _lang);

		callLambdaToErrorAndObject<BSAppUser>(LAMBDA_FUNCTION_APPUSER_ADMIN_SESSION_START, parameters, _callback);
	}

	/// <summary>
	/// Update user config
	/// </summary>
	public void appUser_setConfig(int _userId, Dictionary<string, string> _params, Action<int> _callback)
	{
		// Adds "id" with Dictionary.Add, so _params must not already hold "id", or
		// ArgumentException is thrown; the caller's dictionary keeps the key.
		_params.Add("id", _userId.ToString());
		callLambdaToError(LAMBDA_FUNCTION_APPUSER_SET_CONFIG, _params, _callback);
	}

	/// <summary>
	/// Set users email.
	/// </summary>
	public void appUser_setEmail(string _cognitoId, string _email, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("cognito_id", _cognitoId);
		parameters.Add("email", _email);

		callLambdaToError(LAMBDA_FUNCTION_APPUSER_SET_EMAIL, parameters, _callback);
	}

	/// <summary>
	/// Verify email.
	/// </summary>
	public void appUser_verifyEmail(string _cognitoId, string _email, string _code, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("cognito_id", _cognitoId);
		parameters.Add("email", _email);
		parameters.Add("code", _code);

		// Uses the same cognito_id and email as appUser_setEmail, plus the code.
		callLambdaToError(LAMBDA_FUNCTION_APPUSER_VERIF_EMAIL, parameters, _callback);
	}

	/// <summary>
	/// Set users Firebase ID.
	/// </summary>
	public void appUser_setFirebaseId(string _cognitoId, string _firebaseId, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("cognito_id", _cognitoId);
		parameters.Add("firebase_id", _firebaseId);

		callLambdaToError(LAMBDA_FUNCTION_APPUSER_SET_FIREBASE, parameters, _callback);
	}

	/// <summary>
	/// Find eligible user based on user name, gender and country
	/// </summary>
	public void appUser_matchFind(string _name, string _gender, string _country, Action<List<BSUserFindResult>> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("name", _name);
		parameters.Add("gender", _gender);
		parameters.Add("country", _country);

		// The candidates come back as BSUserFindResult objects.
		callLambdaToList<BSUserFindResult>(LAMBDA_FUNCTION_APPUSER_MATCH_FIND, parameters, _callback);
	}

	/// <summary>
	/// starts the match process
	/// </summary>
	public void appUser_matchStart(string _cognitoId, string _athleteId, Action<int, BSAppUser> _callback, bool _onlyEmail = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("cognito_id", _cognitoId);
		parameters.Add("athlete_id", _athleteId);
		// "only_email" defaults to "0". matchStart, matchVerify and matchCancel all name the pair
		// (cognito_id, athlete_id) and return a BSAppUser.
		parameters.Add("only_email", ((_onlyEmail) ? "1" : "0"));

		callLambdaToErrorAndObject<BSAppUser>(LAMBDA_FUNCTION_APPUSER_MATCH_START, parameters, _callback);
	}

	/// <summary>
	/// Validates the code
	/// </summary>
	public void appUser_matchVerify(string _cognitoId, string _athleteId, string _code, Action<int, BSAppUser> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("cognito_id", _cognitoId);
		parameters.Add("athlete_id", _athleteId);
		parameters.Add("code", _code);

		// The code is checked for the same cognito and athlete pair given to appUser_matchStart.
		callLambdaToErrorAndObject<BSAppUser>(LAMBDA_FUNCTION_APPUSER_MATCH_VERIFY, parameters, _callback);
	}

	/// <summary>
	/// Cancels the match
	/// </summary>
	public void appUser_matchCancel(string _cognitoId, string _athleteId, Action<int, BSAppUser> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("cognito_id", _cognitoId);
		parameters.Add("athlete_id", _athleteId);

		// Cancelling needs only the pair that was used to start the match.
		callLambdaToErrorAndObject<BSAppUser>(LAMBDA_FUNCTION_APPUSER_MATCH_CANCEL, parameters, _callback);
	}

	#endregion

	#region Framework : Event Heat & Result

	/// <summary>
	/// Gets a particular heat data
	/// </summary>
	public void event_getHeat(string _idDivision, string _idRound, int _index, Action<BSEventMgtHeat> _callback, bool _reload = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_division", _idDivision);
		parameters.Add("id_round", _idRound);
		parameters.Add("heat_index", _index.ToString());
		// "use_new" is fixed to "1" in every heat and result request in this region.
		parameters.Add("use_new", "1");
		parameters.Add("reload", ((_reload) ? "1" : "0"));

		callLambdaToObject<BSEventMgtHeat>(LAMBDA_FUNCTION_EVENT_GET_HEAT, parameters, _callback);
	}

	/// <summary>
	/// Gets sessions
	/// </summary>
	public void event_getRounds(string _idDivision, Action<List<BSEventMgtAction_round>> _callback, bool _reload = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_division", _idDivision);
		parameters.Add("use_new", "1");
		parameters.Add("reload", ((_reload) ? "1" : "0"));

		// Only the division id, use_new and reload are sent.
		callLambdaToList<BSEventMgtAction_round>(LAMBDA_FUNCTION_EVENT_GET_ROUNDS, parameters, _callback);
	}

	/// <summary>
	/// Gets heats of a given session
	/// </summary>
	public void event_getHeatsInRound(string _idDivision, string _idRound, Action<List<BSEventMgtHeat>> _callback, bool _reload = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_division", _idDivision);
		parameters.Add("id_round", _idRound);
		parameters.Add("use_new", "1");
		parameters.Add("reload", ((_reload) ? "1" : "0"));

		// Returns the heats of one round as BSEventMgtHeat objects.
		callLambdaToList<BSEventMgtHeat>(LAMBDA_FUNCTION_EVENT_GET_HEATS_ROUND, parameters, _callback);
	}

	/// <summary>
	/// Gets the current results of a round
	/// </summary>
	public void event_getRoundResults(string _idDivision, string _idRound, Action<List<BSEventMgtSessionParticipantResult>> _callback, bool _reload = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_division", _idDivision);
		parameters.Add("id_round", _idRound);
		parameters.Add("use_new", "1");
		parameters.Add("reload", ((_reload) ? "1" : "0"));

		// Round results come back as BSEventMgtSessionParticipantResult objects.
		callLambdaToList<BSEventMgtSessionParticipantResult>(LAMBDA_FUNCTION_EVENT_GET_ROUND_RESULTS, parameters, _callback);
	}

	/// <summary>
	/// Gets the heat feed events after the given index
	/// </summary>
	public void event_getHeatFeed(string _idDivision, string _idRound, int _heatIndex, int _lastIndex, Action<List<BSEventMgtFeedEvent>> _callback, bool _reload = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_division", _idDivision);
		parameters.Add("id_round", _idRound);
		parameters.Add("heat_index", _heatIndex.ToString());
		// _lastIndex is sent as "feed_index", the point after which heat feed events are
		// requested.
		parameters.Add("feed_index", _lastIndex.ToString());
		parameters.Add("use_new", "1");
		parameters.Add("reload", ((_reload) ? "1" : "0"));

		callLambdaToList<BSEventMgtFeedEvent>(LAMBDA_FUNCTION_EVENT_GET_HEAT_FEED, parameters, _callback);
	}

	/// <summary>
	/// Gets the live state of the event
	/// </summary>
	public void event_getLive(string _idEvent, Action<BSEventMgtLiveStatus> _callback, int _area = 1, bool _reload = false)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_event", _idEvent);
		parameters.Add("use_new", "1");
		parameters.Add("reload", ((_reload) ? "1" : "0"));
		// _area defaults to 1 here, while liveVideo_create defaults its area to 0.
		parameters.Add("area", _area.ToString());

		callLambdaToObject<BSEventMgtLiveStatus>(LAMBDA_FUNCTION_EVENT_GET_LIVE, parameters, _callback);
	}

	#endregion

	#region Framework : Media (old way, obsolete)

	/// <summary>
	/// Closes the crowd judging of a run
	/// </summary>
	public void crowdJudging_close(string _divisionId, string _roundId, int _heatIndex, int _riderIndex, int _runIndex, string _key, Action<int, float, int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_division", _divisionId);
		parameters.Add("id_round", _roundId);
		parameters.Add("heat", _heatIndex.ToString());
		parameters.Add("rider", _riderIndex.ToString());
		parameters.Add("run", _runIndex.ToString());
		parameters.Add("key", _key);
		// Parses the reply itself to pull a float score and a vote count from the content.
		callLambda(LAMBDA_FUNCTION_CROWD_CLOSE, parameters, delegate (int _error, string _payload)
		{
			// ----------------------
			// Request free result when done
			// ----------------------

			float score = 0f;
			// Both values default to zero and stay zero on error or when the content is null.
			int nbVotes = 0;
			if (_error == 0)
			{
				JSONObject jsonRoot = JSONObject.Create(_payload).GetField(LAMBDA_RET_CONTENT);

				if (jsonRoot.IsNull == false)
				{
					// The score is read from "score" and the vote count from "size", each with a
					// zero fallback.
					score = ISAWS.GetValueFromJSONToFloat(jsonRoot, "score", 0f);
					nbVotes = ISAWS.GetValueFromJSONToInt(jsonRoot, "size", 0);
				}
			}

			// The error code is passed through unchanged, so a success with null content gives
			// code 0 with score 0 and 0 votes.
			_callback(_error, score, nbVotes);
		});
	}

	/// <summary>
	/// register score
	/// </summary>
	public void crowdJudging_setScore(string _divisionId, string _roundId, int _heatIndex, int _riderIndex, int _runIndex, string _key, float _score, int _userId, Action<int> _callback)
	{
		// Setup request
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// The voting user id is sent as a decimal string together with the run coordinates:
		// division, round, heat, rider and run.
		parameters.Add("id_user", _userId.ToString());
		parameters.Add("id_division", _divisionId);
		parameters.Add("id_round", _roundId);
		parameters.Add("heat", _heatIndex.ToString());
		parameters.Add("rider", _riderIndex.ToString());
		parameters.Add("run", _runIndex.ToString());
		parameters.Add("key", _key);
		// The float is formatted with the invariant culture, so the decimal separator is the same
		// on every device.
		parameters.Add("score", _score.ToString(System.Globalization.CultureInfo.InvariantCulture));

		// The reply is reduced to an integer code.
		callLambdaToError(LAMBDA_FUNCTION_CROWD_SETSCORE, parameters, _callback);
	}
	#endregion

}
