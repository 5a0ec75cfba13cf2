/*
 * Represents one user's or team's place on a team roster: a stored number, position and active
 * period, plus a per-game layer of overrides made of number, position, game status and on-court
 * flag. initFromJSON and exportToJSON mirror each other, including the nested user or team object,
 * while getValues and getValuesToEdit send only the stored fields, never the overrides. The
 * overrides also travel as a four-field pipe-separated string, which exportOverrideData writes and
 * importOverrideData reads, and the static helpers rewrite that same string. getNumber and
 * getPosition prefer a set override, and CompareTo sorts by game status, then by that effective
 * number.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// A BrisaTra UserRoster.
/// </summary>
public class BSUserRoster : BSObject 
{
    /// <summary>
    /// Game status codes; NOTSET (-1) means no per-game status and sorts before the others in
    /// CompareTo, which orders the rest by value as START, SUB, INACTIVE.
    /// </summary>
    public const int GAME_STATUS_NOTSET = -1;
    public const int GAME_STATUS_START = 0;
    public const int GAME_STATUS_SUB = 1;
    public const int GAME_STATUS_INACTIVE = 2;

    public const string OBJECT_TYPE = "UserRoster";

    protected string __idTeam = "";
    protected string __idUser = "";
    /// <summary>
    /// The all-zero date string marks an open or unset date, and switchStatus writes it back when
    /// an entry is reactivated.
    /// </summary>
    protected string __dateStartStr = "0000-00-00 00:00:00";
    protected string __dateEndStr = "0000-00-00 00:00:00";
    protected bool __isActive = true;
    protected int __number = -1;
    protected string __position = "";

    /// <summary>
    /// -1 means no number override; getNumber falls back to __number for any negative value, so 0
    /// is a valid override.
    /// </summary>
    protected int __numberOverride = -1;
    protected string __positionOverride = "";
    protected int __gameStatus = GAME_STATUS_NOTSET;
    protected bool __isOnCourt = false;

    /// <summary>
    /// Records whether __user came from a "user" or a "team" field, and exportToJSON uses it to
    /// pick the key it writes back.
    /// </summary>
    protected bool __userIsUser = true;
    protected BSUser __user;


    /**
	 * @constructor
	 */
    public BSUserRoster() : base() { }

    /**
	 * Constructor for creating a new instance.
	 */
    public BSUserRoster ( string _idTeam, string _idUser, int _number = -1, string _position = "")
    {
        __idTeam = _idTeam;
        __idUser = _idUser;
        // A new roster entry starts active from the current UTC time, with its end date left at
        // the all-zero default.
        __dateStartStr = ISString.DateToString(DateTime.UtcNow);
        __isActive = true;
        __number = _number;
        __position = _position;
    }

    /**
	 * @inheritDoc
     */
    public BSUserRoster( JSONObject _json ) : base ( _json ) {}

    /**
     * Copy constructor.
     */
    public BSUserRoster( BSUserRoster _copy ) : base( _copy.exportToJSON() ) { }

    /**
	 * @inheritDoc *
	 */
	public override void initFromJSON( JSONObject _json )
	{
		base.initFromJSON( _json );

		__idTeam = ISAWS.GetValueFromJSON( _json, "team_id", "" );
		__idUser = ISAWS.GetValueFromJSON( _json, "id_user", "" );
		__dateStartStr = ISAWS.GetValueFromJSON( _json, "date_start", "" );
		__dateEndStr = ISAWS.GetValueFromJSON( _json, "date_end", "" );
        // is_active is compared as the string "1", so a missing key or any other text makes the
        // entry inactive.
        __isActive = (ISAWS.GetValueFromJSON(_json, "is_active", "") == "1");
		// A missing number gives 0 here, not the -1 the field starts with.
		__number = ISAWS.GetValueFromJSONToInt( _json, "number", 0 );
		__position = ISAWS.GetValueFromJSON( _json, "position", "" );

        string numberO = ISAWS.GetValueFromJSON(_json, "number_o", "");
        // An empty or missing number_o leaves the override off at -1; any other text is parsed as
        // the override.
        __numberOverride = (!ISString.IsEmpty(numberO) ? ISString.ParseInt(numberO) : -1);
        __positionOverride = ISAWS.GetValueFromJSON(_json, "position_o", "");
        // A missing game_status defaults to START, unlike the NOTSET the field starts with.
        __gameStatus = ISAWS.GetValueFromJSONToInt(_json, "game_status", GAME_STATUS_START);
        __isOnCourt = (ISAWS.GetValueFromJSONToInt(_json, "is_on_court", 0) == 1);

        // A nested "user" object wins over "team" when both are present; with neither, __user and
        // __userIsUser keep their previous values.
        if (_json.HasField("user"))
        {
            JSONObject userJSON = _json.GetField("user");
            __user = new BSUser(userJSON);
            __userIsUser = true;
        }
        else if (_json.HasField("team"))
        {
            JSONObject teamJSON = _json.GetField("team");
            __user = new BSUser(teamJSON);
            __userIsUser = false;
        }
	}

    public override JSONObject exportToJSON()
    {
        JSONObject output = base.exportToJSON();

        output.AddField("team_id", __idTeam);
        output.AddField("id_user", __idUser);
        output.AddField("date_start", __dateStartStr);
        output.AddField("date_end", __dateEndStr);
        output.AddField("is_active", (__isActive ? "1" : "0"));
        output.AddField("number", __number.ToString());
        output.AddField("position", __position);
        // Override fields are written even when unset, as -1 and an empty string.
        output.AddField("number_o", __numberOverride.ToString());
        output.AddField("position_o", __positionOverride);
        output.AddField("game_status", __gameStatus.ToString());
        output.AddField("is_on_court", (__isOnCourt ? "1" : "0"));
        if (__user != null)
        {
            // The nested object goes back under the key it was read from, which keeps initFromJSON
            // and exportToJSON symmetric.
            output.AddField((__userIsUser ? "user" : "team"), __user.exportToJSON());
        }
        return output;
    }


	/*
     * @inheritDoc
     */
    public override Dictionary<string, string> getValues()
    {
        // Adds only the stored roster fields to the base values; override and on-court data are
        // left out.
        Dictionary<string, string> output = base.getValues();

        output.Add("team_id", __idTeam );
        output.Add("id_user", __idUser );
        output.Add("date_start", __dateStartStr );
        output.Add("date_end", __dateEndStr );
        output.Add("is_active", (__isActive ? "1" : "0" ));
        output.Add("number", __number.ToString() );
        output.Add("position", __position );
        return output;
    }

    /*
	 * Get the values to use as POST arguments for edit.
	 */		
	public Dictionary<string, string> getValuesToEdit()
	{
		// Starts from an empty dictionary with participant_-prefixed keys, so no base values are
		// sent with an edit.
		Dictionary<string, string> output = new Dictionary<string, string>();
		output.Add( "participant_is_active", (__isActive ? "1" : "0" ) );
	    output.Add( "participant_number", __number.ToString() );
		output.Add( "participant_position", __position );
		return output;
	}

    /**
	 * @inheritDoc
     */
    public override void setValues( Dictionary<string, string> _values )
    {
        base.setValues( _values );

        // A change of is_active goes through switchStatus rather than setting the flag directly,
        // so date_end is stamped or cleared to match.
        if (_values.ContainsKey("is_active"))
        {
            bool tmpIsActive = (_values["is_active"] == "1");
            if (__isActive != tmpIsActive)
            {
                switchStatus();
            }
        }

        if (_values.ContainsKey("number"))
        {
            __number = ISString.ParseInt(_values["number"]);
        }

        if (_values.ContainsKey("position"))
        {
            __position = _values["position"];
        }
    }

	/*
     * @inheritDoc
     */
    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }

    public bool getUserIsUser()
    {
        return __userIsUser;
    }

    public string getIdUser()
    {
        return __idUser;
    }

    public string getIdTeam()
    {
        return __idTeam;
    }

    public BSUser getUser()
    {
        return __user;
    }

    public string getName()
    {
        // Without a loaded user or team, the name is the id with "@" in front, e.g. "@42".
        if (__user == null)
            return "@" + __idUser;
        return __user.getName();
    }

    public int getNumber()
    {
        // Example: override 7 and number 23 give 7; override -1 gives 23.
        return (__numberOverride >= 0 ? __numberOverride : __number);
    }

    public string getPosition()
    {
        // A non-empty position override replaces the stored position.
        return (!ISString.IsEmpty(__positionOverride) ? __positionOverride : __position);
    }

    public bool isActive()
    {
        return __isActive;
    }

    public void setNumber(int _number)
    {
        __number = _number;
    }

    public void setPosition(string _position)
    {
        __position = _position;
    }

    public void switchStatus()
    {
        // The branch reads the old flag before it is flipped: deactivating stamps date_end with
        // the current UTC time, and reactivating resets it to the all-zero date.
        if (__isActive)
        {
            __dateEndStr = ISString.DateToString(DateTime.UtcNow);
        }
        else
        {
            __dateEndStr = "0000-00-00 00:00:00";
        }
        __isActive = !__isActive;
    }

    public void setNumberOverride(int _number)
    {
        __numberOverride = _number;
    }

    public void setPositionOverride ( string _position )
    {
        __positionOverride = _position;
    }

    public void setGameStatus(int _status)
    {
        __gameStatus = _status;
    }

    public int getGameStatus()
    {
        return __gameStatus;
    }

    public bool isOnCourt()
    {
        return __isOnCourt;
    }

    public string exportOverrideData()
    {
        // Serializes the overrides as number|position|status|onCourt; e.g. override 7, position
        // "PG", START and on court give "7|PG|0|1", and nothing set gives "-1||-1|0".
        return __numberOverride.ToString() + "|" + __positionOverride + "|" + __gameStatus.ToString() + "|" + (__isOnCourt ? "1" : "0");
    }

    public void importOverrideData(string _data)
    {
        // Clearing first means empty or malformed input leaves no earlier override behind;
        // clearOverride does not touch __isOnCourt, so it keeps its value unless four fields are
        // read.
        clearOverride();

        if (!ISString.IsEmpty(_data))
        {
            string[] splitInfo = _data.Split(new char[] { '|' });
            // Any other field count, such as a position containing '|', skips parsing and leaves
            // the cleared values.
            if (splitInfo.Length == 4)
            {
                __numberOverride = ISString.ParseInt(splitInfo[0]);
                __positionOverride = splitInfo[1];
                __gameStatus = ISString.ParseInt(splitInfo[2]);
                __isOnCourt = (ISString.ParseInt(splitInfo[3]) == 1);
            }
            // Non-empty data that yields no status, either malformed or carrying -1, ends as
            // START, while empty data keeps NOTSET; e.g. "abc" gives START with no number or
            // position override.
            if (__gameStatus == GAME_STATUS_NOTSET)
            {
                __gameStatus = GAME_STATUS_START;
            }
        }

    }

    public void clearOverride()
    {
        __numberOverride = -1;
        __positionOverride = "";
        __gameStatus = GAME_STATUS_NOTSET;
    }

    /*
	 * Sorting 
	 */
    public int CompareTo(BSUserRoster _bItem)
    {
        if (_bItem == null)
        {
            return 1;
        }
        else if (this == _bItem)
        {
            // Reference equality returns 0 before any field is compared.
            return 0;
        }
        else
        {
            int tmpStatus = getGameStatus();
            int otherStatus = _bItem.getGameStatus();
            // With equal statuses, entries compare by effective number, overrides included, in
            // ascending order.
            if (tmpStatus == otherStatus)
            {
                int tmpNumber = getNumber();
                int otherNumber = _bItem.getNumber();
                return tmpNumber.CompareTo(otherNumber);
            }
            else if (tmpStatus == GAME_STATUS_NOTSET)
            {
                // NOTSET entries come first, whatever the other entry's status is.
                return -1;
            }
            else if (otherStatus == GAME_STATUS_NOTSET)
            {
                return 1;
            }
            else
            {
                // Otherwise lower codes come first: START (0), then SUB (1), then INACTIVE (2);
                // e.g. a SUB wearing 4 sorts after a START wearing 30.
                return tmpStatus.CompareTo(otherStatus);
            }
        }
        
    }

    /// <summary>
    /// Rewrites an override string so its on-court field matches whether the status is START:
    /// "7|PG|0|0" becomes "7|PG|0|1" and "5||1|1" becomes "5||1|0". Empty input or a field count
    /// other than four comes back unchanged.
    /// </summary>
    public static string MoveStarterToCourt ( string _data )
    {
        if (!ISString.IsEmpty(_data))
        {
            string[] splitInfo = _data.Split(new char[] { '|' });
            if (splitInfo.Length == 4)
            {
                // Number and status are parsed and written back, so the first and third fields are
                // re-serialized from the ParseInt results rather than copied as text.
                int tmpNumberO = ISString.ParseInt(splitInfo[0]);
                string tmpPositionO = splitInfo[1];
                int tmpGameStatus = ISString.ParseInt(splitInfo[2]);
                bool tmpIsOnCourt = (tmpGameStatus == GAME_STATUS_START);
                _data = tmpNumberO.ToString() + "|" + tmpPositionO + "|" + tmpGameStatus.ToString() + "|" + (tmpIsOnCourt ? "1" : "0");
            }
        }
        return _data;
    }

    /// <summary>
    /// Works like MoveStarterToCourt, but sets the fourth field straight from _onCourt, whatever
    /// the status.
    /// </summary>
    public static string ChangeCourtStart ( string _data, bool _onCourt )
    {
        if (!ISString.IsEmpty(_data))
        {
            string[] splitInfo = _data.Split(new char[] { '|' });
            if (splitInfo.Length == 4)
            {
                int tmpNumberO = ISString.ParseInt(splitInfo[0]);
                string tmpPositionO = splitInfo[1];
                int tmpGameStatus = ISString.ParseInt(splitInfo[2]);
                _data = tmpNumberO.ToString() + "|" + tmpPositionO + "|" + tmpGameStatus.ToString() + "|" + (_onCourt ? "1" : "0");
            }
        }
        return _data;
    }

    /// <summary>
    /// Picks one user's entries from a data log keyed "name:userId": "input_level" is copied for
    /// everyone, and a key such as "points:42" with _idUser "42" becomes "points". Entries for
    /// other users are dropped.
    /// </summary>
    public static Dictionary<string, string> FilterDataLog ( Dictionary<string, float> _datalog, string _idUser )
    {
        Dictionary<string, string> output = new Dictionary<string, string>();

        string mySuffix = ":" + _idUser;
        foreach (KeyValuePair<string, float> pair in _datalog)
        {
            // Commons
            if (pair.Key == "input_level")
            {
                output.Add("input_level", pair.Value.ToString());
            }
            else if (pair.Key.EndsWith(mySuffix))
            {
                // Replace removes every occurrence of the suffix, not only the ending; if two keys
                // reduce to the same name, such as "input_level:42" next to "input_level", Add
                // throws.
                output.Add(pair.Key.Replace(mySuffix, ""), pair.Value.ToString());
            }
            
        }

        return output;
    }

}
