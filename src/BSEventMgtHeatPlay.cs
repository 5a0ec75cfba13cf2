/*
 * Represents one play in a heat. It holds a play id, a team index, a score string, and fields
 * packed into a pipe-separated parameter string. The play id is checked against constant lists to
 * tell scoring plays and made or missed shots. BuildParams and ReadValues convert between that
 * string and the separate fields. A play can be built from such a string, from a feed event's
 * parameters, or by copying another play through JSON. exportToJSON and initFromJSON store each
 * field under a short key on top of the base object's data. CompareTo orders plays by period, then
 * time within the period, then a priority.
 */
using System;

public class BSEventMgtHeatPlay : BSObject {

	public const string OBJECT_TYPE = "EventMgtHeatPlay";

	protected int __teamIndex;

	/// <summary>
	/// The source and linked ids are not part of the parameter string; they change only through
	/// JSON and their setters.
	/// </summary>
	protected string __sourceId = "";
	protected string __linkedId = "";
	protected string __playerId1 = "";
	protected string __playerId2 = "";
	protected string __playerId3 = "";
	protected string __location1 = "";
	protected string __location2 = "";
	protected string __location3 = "";
	protected string __scores = "";

	protected int __period;
	protected int __periodTime;

	protected string __addValue1 = "";
	protected string __addValue2 = "";

	// creation / destruction

	public BSEventMgtHeatPlay() : base() {
	}

	public BSEventMgtHeatPlay( JSONObject _json) : base( _json) {
	}

	public static BSEventMgtHeatPlay CreateFromParams( int _teamIndex, string _playId, string _params, string _scores) {
		BSEventMgtHeatPlay _bHeatPlay = new BSEventMgtHeatPlay();
		_bHeatPlay.initFromParams( _teamIndex, _playId, _params, _scores);
		return _bHeatPlay;
	}

	/// <summary>
	/// Feed event parameters 1, 2 and 3 become the play id, the parameter string and the scores.
	/// </summary>
	public static BSEventMgtHeatPlay CreateFromFeedEvent( BSEventMgtFeedEvent _event) {
		BSEventMgtHeatPlay _bHeatPlay = new BSEventMgtHeatPlay();
		_bHeatPlay.initFromParams( _event.getRiderIndex(), _event.getParam(1), _event.getParam(2), _event.getParam(3));
		return _bHeatPlay;
	}

	/// <summary>
	/// The copy goes through exportToJSON and a fresh load, so only the fields written there carry
	/// over.
	/// </summary>
	public static BSEventMgtHeatPlay CreateFromCopy( BSEventMgtHeatPlay _copy) {
		return( new BSEventMgtHeatPlay( _copy.exportToJSON()));
	}

	/// <summary>
	/// The source and linked ids keep their values. Every packed field is reset by ReadValues, even
	/// when the string is shorter.
	/// </summary>
	public void initFromParams( int _teamIndex, string _playId, string _params, string _scores) {

		__scores = _scores;
		__id = _playId;
		__teamIndex = _teamIndex;

		ReadValues(	_params,
			ref __playerId1,
			ref __playerId2,
			ref __playerId3,
			ref __location1,
			ref __location2,
			ref __location3,
			ref __period,
			ref __periodTime,
			ref __addValue1,
			ref __addValue2);
	}

	public string getSourceId() {
		return __sourceId;
	}

	public void setSourceId( string _id) {
		__sourceId = _id;
	}

	public string getLinkedId() {
		return __linkedId;
	}

	public void setLinkedId( string _id) {
		__linkedId = _id;
	}

	public int getTeamIndex() {
		return __teamIndex;
	}

	//	import / export

	public override void initFromJSON(JSONObject _json) {
		base.initFromJSON(_json);

		// A missing key reads as an empty string or 0, the same defaults ReadValues uses.
		__teamIndex = ISAWS.GetValueFromJSONToInt( _json, "ix", 0);
		__sourceId = ISAWS.GetValueFromJSON( _json, "src", "");
		__linkedId = ISAWS.GetValueFromJSON( _json, "lnk", "");
		__playerId1 = ISAWS.GetValueFromJSON( _json, "p1", "");
		__playerId2 = ISAWS.GetValueFromJSON( _json, "p2", "");
		__playerId3 = ISAWS.GetValueFromJSON( _json, "p3", "");
		__location1 = ISAWS.GetValueFromJSON( _json, "l1", "");
		__location2 = ISAWS.GetValueFromJSON( _json, "l2", "");
		__location3 = ISAWS.GetValueFromJSON( _json, "l3", "");
		__scores = ISAWS.GetValueFromJSON( _json, "sc", "");
		__period = ISAWS.GetValueFromJSONToInt( _json, "tp", 0);
		__periodTime = ISAWS.GetValueFromJSONToInt( _json, "tt", 0);
		__addValue1 = ISAWS.GetValueFromJSON( _json, "av", "");
		__addValue2 = ISAWS.GetValueFromJSON( _json, "av2", "");
	}

	public override JSONObject exportToJSON() {
		JSONObject _json = base.exportToJSON();

		_json.AddField( "ix", __teamIndex);
		_json.AddField( "src", __sourceId);
		_json.AddField( "lnk", __linkedId);
		_json.AddField( "p1", __playerId1);
		_json.AddField( "p2", __playerId2);
		_json.AddField( "p3", __playerId3);
		_json.AddField( "l1", __location1);
		_json.AddField( "l2", __location2);
		_json.AddField( "l3", __location3);
		_json.AddField( "sc", __scores);
		_json.AddField( "tp", __period);
		_json.AddField( "tt", __periodTime);
		_json.AddField( "av", __addValue1);
		_json.AddField( "av2", __addValue2);

		return _json;
	}

	//	main

	public override string getObjectType() {
		return( OBJECT_TYPE);
	}

	public string getParams(){
		return BuildParams(
			__playerId1,
			__playerId2,
			__playerId3,
			__location1,
			__location2,
			__location3,
			__period,
			__periodTime,
			__addValue1,
			__addValue2);
	}

	public static string BuildParams(
		string _playerId1,
		string _playerId2,
		string _playerId3,
		string _location1,
		string _location2,
		string _location3,
		int _period,
		int _periodTime,
		string _addValue1,
		string _addValue2
	){
		// The field order differs from the argument order: player 3 comes last, after the two
		// additional values. So ("a","b","c","x","y","z",2,340,"v","w") gives
		// a|b|x|y|z|2|340|v|w|c. A value containing '|' would split into two fields when read
		// back.
		return _playerId1 + "|" + _playerId2 + "|" + _location1 + "|" + _location2 + "|" + _location3 + "|" + _period + "|" + _periodTime + "|" + _addValue1 + "|" + _addValue2 + "|" + _playerId3;
	}


	/// <summary>
	/// Every output is reset first, so fields missing from a short or empty string come back as an
	/// empty string or 0 rather than keeping old values. A string of nine fields reads with player
	/// 3 empty. Period and period time are parsed by ISString.ParseInt with 0 passed in.
	/// </summary>
	public static void ReadValues(
		string _params,
		ref string _playerId1,
		ref string _playerId2,
		ref string _playerId3,
		ref string _location1,
		ref string _location2,
		ref string _location3,
		ref int _period,
		ref int _periodTime,
		ref string _addValue1,
		ref string _addValue2){

		_playerId1 = "";
		_playerId2 = "";
		_playerId3 = "";
		_location1 = "";
		_location2 = "";
		_location3 = "";
		_period = 0;
		_periodTime = 0;
		_addValue1 = "";
		_addValue2 = "";

		if( !ISString.IsEmpty( _params)){
			string [] _values = _params.Split('|');
			if( _values.Length > 0){
				_playerId1 = _values[ 0];
			}
			if( _values.Length > 1){
				_playerId2 = _values[ 1];
			}
			if( _values.Length > 2){
				_location1 = _values[ 2];
			}
			if( _values.Length > 3){
				_location2 = _values[ 3];
			}
			if( _values.Length > 4){
				_location3 = _values[ 4];
			}
			if( _values.Length > 5){
				_period = ISString.ParseInt( _values[ 5], 0, false);
			}
			if( _values.Length > 6){
				_periodTime = ISString.ParseInt( _values[ 6], 0, false);
			}
			if( _values.Length > 7){
				_addValue1 = _values[ 7];
			}
			if( _values.Length > 8){
				_addValue2 = _values[ 8];
			}
			if( _values.Length > 9){
				_playerId3 = _values[ 9];
			}
		}
	}

	/// <summary>
	/// Only the period and period time change in the string; the old values are read and discarded.
	/// For example, "a|b|x|y|z|1|90|v|w|c" with (2, 15) becomes "a|b|x|y|z|2|15|v|w|c".
	/// </summary>
	public static string ChangePeriod( string _params, int _period, int _periodTime){

		string _playerId1 = "";
		string _playerId2 = "";
		string _playerId3 = "";
		string _location1 = "";
		string _location2 = "";
		string _location3 = "";
		int _oldPeriod = 0;
		int _oldPeriodTime = 0;
		string _addValue1 = "";
		string _addValue2 = "";

		ReadValues(	_params,
			ref _playerId1,
			ref _playerId2,
			ref _playerId3,
			ref _location1,
			ref _location2,
			ref _location3,
			ref _oldPeriod,
			ref _oldPeriodTime,
			ref _addValue1,
			ref _addValue2);

		return BuildParams(
			_playerId1,
			_playerId2,
			_playerId3,
			_location1,
			_location2,
			_location3,
			_period,
			_periodTime,
			_addValue1,
			_addValue2);
	}

	/// <summary>
	/// Indexes 1 to 3 select a player and any other index gives an empty string. With _real set,
	/// the stored value goes through ExtractPlayerId.
	/// </summary>
	public string getPlayerId( int _index, bool _real = false) {
		if ( _index == 2) {
			return getPlayerId2( _real);
		}
		if ( _index == 3) {
			return getPlayerId3( _real);
		}
		if ( _index == 1) {
			return getPlayerId1( _real);
		}
		return "";
	}

	public string getPlayerId1( bool _real = false) {
		if (_real) {
			return ExtractPlayerId( __playerId1);
		}
		return __playerId1;
	}

	public string getPlayerId2( bool _real = false) {
		if (_real) {
			return ExtractPlayerId( __playerId2);
		}
		return __playerId2;
	}

	public string getPlayerId3( bool _real = false) {
		if (_real) {
			return ExtractPlayerId( __playerId3);
		}
		return __playerId3;
	}

	/// <summary>
	/// Returns the part after the first ':' when there is one: "team:123" gives "123" and "a:b:c"
	/// gives "b". A value with no ':', or an empty one, comes back unchanged.
	/// </summary>
	public static string ExtractPlayerId( string _id) {
		if( !ISString.IsEmpty( _id)){
			string[] _arr = _id.Split( ':');
			if ( _arr.Length > 1) {
				_id = _arr[1];
			}
		}
		return _id;
	}

	public bool isScoringPlay() {
		return BSEventMgtHeatPlayConstants.SCORING_PLAYS.Contains( __id);
	}

	public bool isShotMade() {
		return BSEventMgtHeatPlayConstants.SHOT_MADE.Contains( __id);
	}

	public bool isShotMissed() {
		return BSEventMgtHeatPlayConstants.SHOT_MISSED.Contains( __id);
	}

	/// <summary>
	/// Indexes 2 and 3 pick those locations; any other index, including 0, gives location 1.
	/// </summary>
	public string getLocation( int _index) {

		if ( _index == 2) {
			return __location2;
		}
		if ( _index == 3) {
			return __location3;
		}

		return __location1;
	}

	/// <summary>
	/// With a filter set, only a play whose real first player id matches produces data. The result
	/// is the chosen location plus "_1" for a made shot or "_0" for a missed one, so location "7"
	/// gives "7_1". Any other play gives an empty string.
	/// </summary>
	public string getShotData( int _location, string _idPlayerFilter = "") {

		if ( !ISString.IsEmpty( _idPlayerFilter) && getPlayerId1(true) != _idPlayerFilter) {
			return "";
		}

		if ( isShotMade()) {
			return getLocation( _location) + "_1";
		}
		if ( isShotMissed()) {
			return getLocation( _location) + "_0";
		}
		return "";
	}

	public string getScores() {
		return __scores;
	}

	public int getPeriod() {
		return __period;
	}

	public int getPeriodTime() {
		return __periodTime;
	}

	/// <summary>
	/// Index 2 returns the second value and any other index returns the first.
	/// </summary>
	public string getAdditionalValue( int _index) {

		if ( _index == 2) {
			return __addValue2;
		}
		return __addValue1;
	}

	/// <summary>
	/// Sorts ascending by period, then by time within the period, then by getPriority; this play
	/// ranks above null.
	/// </summary>
	public int CompareTo( BSEventMgtHeatPlay _bItem) {

		if (_bItem == null) {
			return 1;
		}

		if ( System.Object.ReferenceEquals( _bItem, this)) {
			return 0;
		}

		int currentPeriod = getPeriod();
		int otherPeriod = _bItem.getPeriod();

		if ( currentPeriod == otherPeriod) {

			int currentPeriodTime = getPeriodTime();
			int otherPeriodTime = _bItem.getPeriodTime();

			if ( currentPeriodTime == otherPeriodTime) {

				int currentPriority = getPriority();
				int otherPriority = _bItem.getPriority();

				return currentPriority.CompareTo( otherPriority);
			}
			return currentPeriodTime.CompareTo( otherPeriodTime);
		}
		return currentPeriod.CompareTo( otherPeriod);
	}

	/// <summary>
	/// Lower values sort first in CompareTo: scoring plays get 0, missed shots 50 and everything
	/// else 100. Scoring is checked first, so a play in both lists gets 0.
	/// </summary>
	public int getPriority() {

		if ( isScoringPlay()) {
			return 0;
		}
		if ( isShotMissed()) {
			return 50;
		}
		return 100;
	}
}
