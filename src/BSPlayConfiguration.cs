/*
 * Describes one play type: its button colour, id, group, up to three player slots with labels and
 * court locations, two extra input values, points, the input level and possession rules that
 * control when it is offered, and an optional follow-up play. The constructor stores the caller's
 * settings, then initLocations looks up the rest from the id through BSPlayConfigurationMgr and
 * BSEventMgtHeatPlayConstants. Static helpers work on play data from outside a single
 * configuration: they resolve player names, filter and sort a lineup, render extra input values
 * and rebuild a configuration from a recorded play.
 */
using System.Collections.Generic;

public class BSPlayConfiguration
{
	public enum ShotChart
	{
		location,
		area,
		heat,
		target_location,
		target_area,
		target_heat,
	}

	public const int INPUT_LEVEL_ADVANCED = 0;
	public const int INPUT_LEVEL_INTERMEDIATE = 1;
	public const int INPUT_LEVEL_BASIC = 2;

	public const int POSSESSION_CHANGE_NONE = 0;
	public const int POSSESSION_CHANGE_SWAP = 1;
	public const int POSSESSION_CHANGE_TBD = 2;

	public const int POSSESSION_VISIBILITY_ALL = 0;
	public const int POSSESSION_VISIBILITY_OFFENSE = 1;
	public const int POSSESSION_VISIBILITY_DEFENSE = 2;
	public const int POSSESSION_VISIBILITY_DEFENSE_NO_SWITCH = 3;

	public const int POSSESSION_SHOW_ALL = 0;
	public const int POSSESSION_SHOW_NONE = 1;
	public const int POSSESSION_SHOW_POSSESSION = 2;

	public const string PLAY_GROUP_SUBSTITUTION = "substitution";
	public const string PLAY_GROUP_FOUL = "foul";
	public const string PLAY_GROUP_SANCTION = "sanction";

	public const string PLAYER_CONTENT_EMPTY = "empty";
	public const string PLAYER_CONTENT_ALL = "all";
	public const string PLAYER_CONTENT_ALL_OPPOSITE = "all_opposite";
	public const string PLAYER_CONTENT_ONCOURT_WITHTEAM = "oncourt_withteam";
	public const string PLAYER_CONTENT_ONCOURT = "oncourt";
	public const string PLAYER_CONTENT_ONBENCH = "onbench";
	public const string PLAYER_CONTENT_ONCOURT_OPPOSITE_WITHTEAM = "oncourt_opposite_withteam";
	public const string PLAYER_CONTENT_ONCOURT_OPPOSITE = "oncourt_opposite";
	public const string PLAYER_CONTENT_TEAM = "team";
	public const string PLAYER_CONTENT_TEAM_OPPOSITE = "team_opposite";

	public const string PLAYER_WILDCARD_WITHTEAM = "team";
	public const string PLAYER_WILDCARD_OPPOSITE = "opposite";
	public const string PLAYER_WILDCARD_ONCOURT = "oncourt";
	public const string PLAYER_WILDCARD_ONBENCH = "onbench";

	public const char PLAYER_FILTER_POSITION = '|';
	public const char PLAYER_FILTER_TYPE = '!';

	protected string __color = "black";
	protected string __id = "";
	protected string __group = "";
	/// <summary>
	/// Slot requirements hold PLAYER_CONTENT_* strings, optionally with a '|' position or '!' type
	/// suffix that BuildFinalLineup reads.
	/// </summary>
	protected string __player1 = PLAYER_CONTENT_EMPTY;
	protected string __player2 = PLAYER_CONTENT_EMPTY;
	protected string __player3 = PLAYER_CONTENT_EMPTY;
	protected string __player1Lbl = "";
	protected string __player2Lbl = "";
	protected string __player3Lbl = "";

	/// <summary>
	/// Filled only by the constructor; the values come from the INPUT_LEVEL_*, POSSESSION_CHANGE_*
	/// and POSSESSION_VISIBILITY_* constants.
	/// </summary>
	protected int __inputLevel;
	protected int __possessionChange;
	protected int __possessionVisibility;
	protected int __pts;
	protected BSSports.CourtLocation __location1;
	protected BSSports.CourtLocation __location2;
	protected BSSports.CourtLocation __location3;
	/// <summary>
	/// Optional follow-up play, handed back as-is by getNextPlay.
	/// </summary>
	protected BSPlayConfiguration __nextPlay;

	protected BSSports.AdditionalInputValue __inputValue1;
	protected BSSports.AdditionalInputValue __inputValue2;

	public BSPlayConfiguration(string _color, string _id, string _player1, string _player2, string _player3, BSPlayConfiguration _nextPlay = null, string _group = "",
		int _inputLevel = INPUT_LEVEL_ADVANCED, int _possessionChange = POSSESSION_CHANGE_NONE, int _possessionVisibility = POSSESSION_VISIBILITY_ALL)
	{
		__inputLevel = _inputLevel;
		__possessionChange = _possessionChange;
		__possessionVisibility = _possessionVisibility;

		__color = _color;
		__id = _id;
		__player1 = _player1;
		// Player 1 is stored as given, but an empty player 2 or 3 becomes "empty", so unused slots
		// always hold the PLAYER_CONTENT_EMPTY marker.
		__player2 = ISString.IsEmpty(_player2) ? PLAYER_CONTENT_EMPTY : _player2;
		__player3 = ISString.IsEmpty(_player3) ? PLAYER_CONTENT_EMPTY : _player3;
		__nextPlay = _nextPlay;
		__group = _group;

		// Must run after __id is set, because every lookup in initLocations is keyed on the id.
		initLocations();
	}

	/// <summary>
	/// Matches by suffix, so a group such as "team_foul" ends with "foul" and counts as reserved.
	/// </summary>
	public static bool IsReservedGroup(string _group)
	{
		if (_group.EndsWith(PLAY_GROUP_SANCTION))
		{
			return true;
		}
		if (_group.EndsWith(PLAY_GROUP_FOUL))
		{
			return true;
		}
		if (_group.EndsWith(PLAY_GROUP_SUBSTITUTION))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Points, the three court locations, both extra input values and the three player labels all
	/// come from the play id; the slot numbers are 1-based.
	/// </summary>
	protected void initLocations()
	{
		__pts = BSEventMgtHeatPlayConstants.GetPtsForPlay(__id);

		__location1 = BSPlayConfigurationMgr.GetCourtLocationForPlay(__id, 1);
		__location2 = BSPlayConfigurationMgr.GetCourtLocationForPlay(__id, 2);
		__location3 = BSPlayConfigurationMgr.GetCourtLocationForPlay(__id, 3);

		__inputValue1 = BSPlayConfigurationMgr.GetInputValueForPlay(__id, 1);
		__inputValue2 = BSPlayConfigurationMgr.GetInputValueForPlay(__id, 2);

		__player1Lbl = BSPlayConfigurationMgr.GetPlayerLblForPlay(__id, 1);
		__player2Lbl = BSPlayConfigurationMgr.GetPlayerLblForPlay(__id, 2);
		__player3Lbl = BSPlayConfigurationMgr.GetPlayerLblForPlay(__id, 3);
	}

	/// <summary>
	/// Input levels are ordered with ADVANCED = 0 and BASIC = 2, so a play marked BASIC (2) passes
	/// a check for INTERMEDIATE (1), while the default ADVANCED (0) passes only an ADVANCED check.
	/// </summary>
	public bool isInputLevel(int _inputLevel)
	{
		return __inputLevel >= _inputLevel;
	}

	/// <summary>
	/// The first argument is the caller's mode: ALL always shows the play and OFFENSE never does.
	/// Any other mode falls through to the play's own visibility. For example, with mode DEFENSE
	/// (2), a play set to OFFENSE (1) shows only when _hasPossession is true, and a play set to
	/// DEFENSE or DEFENSE_NO_SWITCH shows only when it is false.
	/// </summary>
	public bool hasPossessionVisiblity(int _possessionVisibility, bool _hasPossession)
	{
		if (_possessionVisibility == POSSESSION_VISIBILITY_ALL)
		{
			return true;
		}

		if (_possessionVisibility == POSSESSION_VISIBILITY_OFFENSE)
		{
			return false;
		}

		if (__possessionVisibility == POSSESSION_VISIBILITY_ALL)
		{
			return true;
		}

		if (_hasPossession && __possessionVisibility == POSSESSION_VISIBILITY_OFFENSE)
		{
			return true;
		}

		if (!_hasPossession)
		{
			if (__possessionVisibility == POSSESSION_VISIBILITY_DEFENSE || __possessionVisibility == POSSESSION_VISIBILITY_DEFENSE_NO_SWITCH)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// True only for the plain DEFENSE value; DEFENSE_NO_SWITCH returns false here.
	/// </summary>
	public bool isPossessionVisibilityDefense()
	{
		return __possessionVisibility == BSPlayConfiguration.POSSESSION_VISIBILITY_DEFENSE;
	}

	public int getPossessionChangeAction()
	{
		return __possessionChange;
	}

	public string getColor()
	{
		// For example, the colour "green" gives "play_green".
		return "play_" + __color;
	}

	public string getId()
	{
		return __id;
	}

	public string getGroup()
	{
		return __group;
	}

	/// <summary>
	/// Translation key built from the id, e.g. id "x" gives "common_btn_play_x".
	/// </summary>
	public string getTrCode()
	{
		return "common_btn_play_" + __id;
	}

	/// <summary>
	/// Only 2 selects the second value; every other index, including 0 and 3, returns the first.
	/// </summary>
	public BSSports.AdditionalInputValue getValueToInput(int _index)
	{
		if (_index == 2)
		{
			return __inputValue2;
		}
		return __inputValue1;
	}

	public string getPlayer1Requirement()
	{
		return __player1;
	}

	public string getPlayer2Requirement()
	{
		return __player2;
	}

	public string getPlayer3Requirement()
	{
		return __player3;
	}

	public string getPlayer1Lbl()
	{
		return __player1Lbl;
	}

	public string getPlayer2Lbl()
	{
		return __player2Lbl;
	}

	public string getPlayer3Lbl()
	{
		return __player3Lbl;
	}

	/// <summary>
	/// Valid indexes are 1 to 3; anything else gives CourtLocation.empty.
	/// </summary>
	public BSSports.CourtLocation getLocationRequirement(int _index)
	{
		if (_index == 1)
		{
			return __location1;
		}
		if (_index == 2)
		{
			return __location2;
		}
		if (_index == 3)
		{
			return __location3;
		}
		return BSSports.CourtLocation.empty;
	}

	public int getPoints()
	{
		return __pts;
	}

	public BSPlayConfiguration getNextPlay()
	{
		return __nextPlay;
	}

	public bool isReserved()
	{
		return IsReservedGroup(__group);
	}

	/// <summary>
	/// Takes the part after the first ':' and looks up "user:" plus that part. For example, "a:42"
	/// resolves "user:42", while an id with no ':' or with an empty second part returns "n/a".
	/// </summary>
	public static string GetPlayerName(string _playerId)
	{
		string name = "n/a";
		if (!ISString.IsEmpty(_playerId))
		{
			string[] playerSplit = _playerId.Split(':');
			string userId = playerSplit.Length > 1 ? playerSplit[1] : "";

			if (!ISString.IsEmpty(userId))
			{
				name = BSApp.GetObjectName("user:" + userId);
			}
		}
		return name;
	}

	/// <summary>
	/// Keeps only roster entries whose user id is a key in _lineup. Each one becomes a new
	/// BSUserRoster with that lineup value applied through importOverrideData. Filter parts combine
	/// as substring tests, so all of them must pass: for example, "oncourt|C" keeps players who are
	/// on court and whose position is "C". "all" and "all_opposite" contain no filter token and
	/// keep every player who played.
	/// </summary>
	public static List<BSUserRoster> BuildFinalLineup(List<BSUserRoster> _roster, Dictionary<string, string> _lineup, string _filter = PLAYER_CONTENT_ALL)
	{
		List<BSUserRoster> temp = new List<BSUserRoster>();

		// The "empty" filter returns an empty list before the roster is read.
		if (_filter == PLAYER_CONTENT_EMPTY)
		{
			return temp;
		}

		for (int i = 0; i < _roster.Count; i++)
		{
			string userId = _roster[i].getIdUser();

			if (_lineup.ContainsKey(userId)) //player played
			{
				BSUserRoster obj = new BSUserRoster(_roster[i]);
				obj.importOverrideData(_lineup[userId]);

				bool addToList = true;

				// A substring test, so "oncourt_opposite" and "oncourt_withteam" also apply the
				// on-court check.
				if (_filter.Contains(PLAYER_CONTENT_ONCOURT))
				{
					if (!obj.isOnCourt())
					{
						addToList = false;
					}
				}

				if (_filter.Contains(PLAYER_CONTENT_ONBENCH))
				{
					if (obj.isOnCourt())
					{
						addToList = false;
					}
				}

				if (_filter.Contains(PLAYER_FILTER_POSITION.ToString()))
				{
					string[] tempF = _filter.Split(PLAYER_FILTER_POSITION);
					// The suffix is applied only when the filter splits into exactly two parts;
					// with more separators the check is skipped.
					if (tempF.Length == 2)
					{
						if (obj.getPosition() != tempF[1])
						{
							addToList = false;
						}
					}
				}

				if (_filter.Contains(PLAYER_FILTER_TYPE.ToString()))
				{
					string[] tempF = _filter.Split(PLAYER_FILTER_TYPE);
					if (tempF.Length == 2)
					{
						if (BSSports.GetPlayingPositionType(obj.getPosition()) != tempF[1])
						{
							addToList = false;
						}
					}
				}

				if (addToList)
				{
					temp.Add(obj);
				}
			}
		}

		// Output order comes from BSUserRoster.CompareTo, not from roster order.
		temp.Sort(delegate (BSUserRoster a, BSUserRoster b) { return a.CompareTo(b); });

		return temp;
	}

	public static bool IsOppositeTeam(string _content)
	{
		return _content.Contains(PLAYER_WILDCARD_OPPOSITE);
	}

	/// <summary>
	/// A substring test for "team", so "oncourt_withteam", "team" and "team_opposite" all return
	/// true.
	/// </summary>
	public static bool AddTeamToPlayers(string _content)
	{
		return _content.Contains(PLAYER_WILDCARD_WITHTEAM);
	}

	/// <summary>
	/// Returns "" for a null play or an empty stored value. Number-type inputs, whose kind name
	/// contains "number_", return the raw value. Other kinds build the key
	/// "common_play_inputvalue_&lt;kind&gt;_&lt;value&gt;" and localize it with "" as the second
	/// argument.
	/// </summary>
	public static string GetAdditionalInfoValue(BSEventMgtHeatPlay _play, int _index)
	{
		if (_play == null)
		{
			return "";
		}

		string val = _play.getAdditionalValue(_index);
		if (ISString.IsEmpty(val))
		{
			return "";
		}

		BSSports.AdditionalInputValue addinfoRef = BSPlayConfigurationMgr.GetInputValueForPlay(_play.getId(), _index);
		if (addinfoRef.ToString().Contains("number_"))
		{
			return val;
		}
		return ISLocalization.Localize("common_play_inputvalue_" + addinfoRef.ToString() + "_" + val, "");
	}

	/// <summary>
	/// Rebuilds a configuration from a recorded play. Each of slots 1 to 3 that has a player
	/// becomes "all" or "all_opposite", depending on the team the config manager gives for that
	/// slot; empty slots stay "empty". Colour is "green" and the other settings take the
	/// constructor defaults.
	/// </summary>
	public static BSPlayConfiguration BuildFromExistingPlay(BSEventMgtHeatPlay _play)
	{
		string playId = _play.getId();
		string[] inputNode = { PLAYER_CONTENT_EMPTY, PLAYER_CONTENT_EMPTY, PLAYER_CONTENT_EMPTY };
		for (int i = 0; i < inputNode.Length; i++)
		{
			// Player slots are 1-based, so array index i maps to slot i + 1.
			if (!ISString.IsEmpty(_play.getPlayerId(i + 1, false)))
			{
				if (BSPlayConfigurationMgr.IsPlayerOppositeTeam(i + 1, playId))
				{
					inputNode[i] = PLAYER_CONTENT_ALL_OPPOSITE;
				}
				else
				{
					inputNode[i] = PLAYER_CONTENT_ALL;
				}
			}
		}

		return new BSPlayConfiguration("green", playId, inputNode[0], inputNode[1], inputNode[2]);
	}
}
