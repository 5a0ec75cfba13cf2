/*
 * Turns recorded heat plays into named stat counters, and tells the stats pages which counters to
 * show for each sport. ProcessPlayForStats and ProcessPlayForStats_opponent switch on a play's id
 * and pass fixed key strings and arguments to BSStatsGenerator.IncStat, which updates a dictionary
 * the caller owns. The other methods return, per sport, parallel arrays of translation codes and
 * the same keys, some joined as "made/att" pairs, so each display reads back the counters the two
 * play methods fill. A sport with no branch gets an empty collection, never null. A play id with
 * no case leaves the dictionary untouched.
 */
using System.Collections.Generic;

/// <summary>
/// Holds no state; every member is a constant or a static method, so it needs no setup. Each
/// display method builds a new collection on every call, so callers can change what they get back
/// without affecting later calls.
/// </summary>
public static class BSStatsPageFactoryData
{
	// Stats fields data
	public const string STATS_FIELD_RANK							= "rank";
	/// <summary>
	/// Shared keys used by every sport. Among all IncStat calls in this class, only "pts" calls
	/// carry a float other than 1f or 0f, namely the play's point value. No case in this class
	/// increments "rank" or "pts_allowed"; here they are only listed in the win/loss and defense
	/// summaries.
	/// </summary>
	public const string STATS_FIELD_PTS								= "pts";
	public const string STATS_FIELD_PTS_ALLOWED						= "pts_allowed";

	// Soccer
	public const string STATS_FIELD_SOCCER_SHOT_ATT					= "shot_att";
	/// <summary>
	/// Soccer keys. Several of these values equal keys of other sports ("shot_att", "penalty_att",
	/// "penalty_made", "assists", "fouls", "goal_shots", "goal_saves"). The play cases often spell
	/// them as literals, so a value changed here must also change every matching literal in the
	/// switch statements, or the sheets will read a key that no case writes.
	/// </summary>
	public const string STATS_FIELD_SOCCER_SHOT_ONGOAL				= "shot_ongoal";
	public const string STATS_FIELD_SOCCER_CORNER_KICKS				= "corner_kicks";
	public const string STATS_FIELD_SOCCER_FREE_KICKS				= "free_kicks";
	public const string STATS_FIELD_SOCCER_PENALTY_ATT				= "penalty_att";
	public const string STATS_FIELD_SOCCER_PENALTY_MADE				= "penalty_made";
	public const string STATS_FIELD_SOCCER_GOAL_SHOTS				= "goal_shots";
	public const string STATS_FIELD_SOCCER_GOAL_SAVES				= "goal_saves";
	public const string STATS_FIELD_SOCCER_ASSISTS					= "assists";
	public const string STATS_FIELD_SOCCER_OFFSIDES					= "offsides";
	public const string STATS_FIELD_SOCCER_FOULS					= "fouls";
	public const string STATS_FIELD_SOCCER_YELLOW_CARD				= "yellow_card";
	public const string STATS_FIELD_SOCCER_RED_CARD					= "red_card";

	/// <summary>
	/// Basketball keys. The 2pt pair doubles as the field-goal total, because the three-point cases
	/// also add to "2pt_made" and "2pt_att". That is why the stat sheet's fg columns read the 2pt
	/// pair, while the 3pt pair keeps its own count.
	/// </summary>
	public const string STATS_FIELD_BASKETBALL_2PT_MADE				= "2pt_made";
	/// <summary>
	/// Composite key built from a base key, "_0_" and a category name. StatSheetCreateColumn joins
	/// a base and a suffix with one underscore, so base "2pt_made" with suffix
	/// "0_basketball_shot_type" produces exactly this string.
	/// </summary>
	public const string STATS_FIELD_BASKETBALL_2PT_MADE_0_BASKETBALL_SHOT_TYPE		= "2pt_made_0_basketball_shot_type";
	public const string STATS_FIELD_BASKETBALL_2PT_ATT				= "2pt_att";
	public const string STATS_FIELD_BASKETBALL_2PT_ATT_0_BASKETBALL_SHOT_TYPE		= "2pt_att_0_basketball_shot_type";
	public const string STATS_FIELD_BASKETBALL_3PT_MADE				= "3pt_made";
	public const string STATS_FIELD_BASKETBALL_3PT_ATT				= "3pt_att";
	public const string STATS_FIELD_BASKETBALL_FT_MADE				= "ft_made";
	public const string STATS_FIELD_BASKETBALL_FT_ATT				= "ft_att";
	public const string STATS_FIELD_BASKETBALL_RBD					= "rbd";
	public const string STATS_FIELD_BASKETBALL_RBD_O				= "rbd_o";
	/// <summary>
	/// Basketball "assists", "steals", "fouls" and "turnovers" have the same values as the soccer
	/// and handball keys of those names, and the play cases write several of them as literals.
	/// </summary>
	public const string STATS_FIELD_BASKETBALL_ASSISTS				= "assists";
	public const string STATS_FIELD_BASKETBALL_STEALS				= "steals";
	public const string STATS_FIELD_BASKETBALL_BLOCKS				= "blocks";
	public const string STATS_FIELD_BASKETBALL_TURNOVERS			= "turnovers";
	public const string STATS_FIELD_BASKETBALL_TURNOVERS_0_BASKETBALL_TURNOVER		= "turnovers_0_basketball_turnover";
	public const string STATS_FIELD_BASKETBALL_FOULS				= "fouls";

	/// <summary>
	/// Handball shooting keys. Each handball shot or penalty case that touches "shot_att" also
	/// touches exactly one of shot_made, shot_att_missed, shot_att_saved or shot_att_blocked, with
	/// the same fifth argument, so the four outcome keys are touched exactly as often as shot_att.
	/// </summary>
	public const string STATS_FIELD_HANDBALL_SHOT_ATT						= "shot_att";
	public const string STATS_FIELD_HANDBALL_SHOT_ATT_0_HANDBALL_OFFENSE	= "shot_att_0_handball_offense";
	public const string STATS_FIELD_HANDBALL_SHOT_MADE						= "shot_made";
	public const string STATS_FIELD_HANDBALL_SHOT_MADE_0_HANDBALL_OFFENSE	= "shot_made_0_handball_offense";
	public const string STATS_FIELD_HANDBALL_SHOT_ATT_MISSED						= "shot_att_missed";
	public const string STATS_FIELD_HANDBALL_SHOT_ATT_MISSED_0_HANDBALL_OFFENSE		= "shot_att_missed_0_handball_offense";
	public const string STATS_FIELD_HANDBALL_SHOT_ATT_SAVED							= "shot_att_saved";
	public const string STATS_FIELD_HANDBALL_SHOT_ATT_SAVED_0_HANDBALL_OFFENSE		= "shot_att_saved_0_handball_offense";
	public const string STATS_FIELD_HANDBALL_SHOT_ATT_BLOCKED						= "shot_att_blocked";
	public const string STATS_FIELD_HANDBALL_SHOT_ATT_BLOCKED_0_HANDBALL_OFFENSE	= "shot_att_blocked_0_handball_offense";
	/// <summary>
	/// Handball penalty keys. A penalty case also counts as a shot: it touches shot_att and a
	/// shot-outcome key before penalty_att and its penalty result key.
	/// </summary>
	public const string STATS_FIELD_HANDBALL_PENALTY_ATT					= "penalty_att";
	public const string STATS_FIELD_HANDBALL_PENALTY_MADE					= "penalty_made";
	public const string STATS_FIELD_HANDBALL_PENALTY_MISSED					= "penalty_missed";
	public const string STATS_FIELD_HANDBALL_PENALTY_SAVED					= "penalty_saved";
	public const string STATS_FIELD_HANDBALL_ASSISTS						= "assists";
	public const string STATS_FIELD_HANDBALL_TURNOVERS						= "turnovers";
	public const string STATS_FIELD_HANDBALL_TURNOVERS_0_HANDBALL_TURNOVER	= "turnovers_0_handball_turnover";
	public const string STATS_FIELD_HANDBALL_STEALS							= "steals";
	/// <summary>
	/// Within this class, only ProcessPlayForStats_opponent touches these two keys. Its handball
	/// cases use the soccer constants, whose values are the same strings.
	/// </summary>
	public const string STATS_FIELD_HANDBALL_GOAL_SHOTS						= "goal_shots";
	public const string STATS_FIELD_HANDBALL_GOAL_SAVES						= "goal_saves";
	/// <summary>
	/// The stat sheet reads this base key and also "sanctions_suspension" and "sanctions_red",
	/// which it builds by appending a suffix. The handball_sanction case passes only the base key,
	/// with an empty fourth argument.
	/// </summary>
	public const string STATS_FIELD_HANDBALL_SANCTIONS						= "sanctions";
	public const string STATS_FIELD_HANDBALL_SANCTIONS_0_HANDBALL_FOUL_SANCTION		= "sanctions_0_handball_foul_sanction";

	/// <summary>
	/// Football keys. In the football cases, yardage keys (pass_yds, rec_yards, rush_yds,
	/// interception_yards, kr_yards, pr_yards) are always passed with 0f and a nonzero final
	/// argument. Every count key is passed with 1f and 0.
	/// </summary>
	public const string STATS_FIELD_FOOTBALL_PASS_COMP						= "pass_comp";
	public const string STATS_FIELD_FOOTBALL_PASS_ATT						= "pass_att";
	public const string STATS_FIELD_FOOTBALL_PASS_YDS						= "pass_yds";
	public const string STATS_FIELD_FOOTBALL_PASS_TDS						= "pass_tds";
	public const string STATS_FIELD_FOOTBALL_RUSH_ATT						= "rush_att";
	public const string STATS_FIELD_FOOTBALL_RUSH_YDS						= "rush_yds";
	public const string STATS_FIELD_FOOTBALL_RUSH_TDS						= "rush_tds";
	public const string STATS_FIELD_FOOTBALL_RECEPTIONS						= "receptions";
	public const string STATS_FIELD_FOOTBALL_REC_YARDS						= "rec_yards";
	public const string STATS_FIELD_FOOTBALL_REC_TDS						= "rec_tds";
	public const string STATS_FIELD_FOOTBALL_REC_TARGETS					= "rec_targets";
	/// <summary>
	/// ProcessPlayForStats_opponent writes interceptions_pass on interception plays, and
	/// ProcessPlayForStats writes interceptions. The individual sheet shows the first as a passing
	/// column and the second as a defensive one.
	/// </summary>
	public const string STATS_FIELD_FOOTBALL_INTERCEPTIONS_PASS				= "interceptions_pass";
	public const string STATS_FIELD_FOOTBALL_INTERCEPTIONS					= "interceptions";
	public const string STATS_FIELD_FOOTBALL_INTERCEPTION_YARDS				= "interception_yards";
	public const string STATS_FIELD_FOOTBALL_FUMBLES						= "fumbles";
	public const string STATS_FIELD_FOOTBALL_FORCED_FUMBLES					= "forced_fumbles";
	public const string STATS_FIELD_FOOTBALL_FUMBLE_RECOVERIES				= "fumble_recoveries";
	public const string STATS_FIELD_FOOTBALL_FUMBLE_TD						= "fumble_td";
	public const string STATS_FIELD_FOOTBALL_FLAGS							= "flags";
	public const string STATS_FIELD_FOOTBALL_FG_MADE						= "fg_made";
	public const string STATS_FIELD_FOOTBALL_FG_ATT							= "fg_att";
	public const string STATS_FIELD_FOOTBALL_FG_BLOCK						= "fg_block";
	public const string STATS_FIELD_FOOTBALL_XP_MADE						= "xp_made";
	public const string STATS_FIELD_FOOTBALL_XP_ATT							= "xp_att";
	/// <summary>
	/// "2pt_att" has the same value as the basketball key of that name. The football two-point
	/// cases write it as a literal, so that literal must stay equal to this constant.
	/// </summary>
	public const string STATS_FIELD_FOOTBALL_2PT							= "2pt";
	public const string STATS_FIELD_FOOTBALL_2PT_ATT						= "2pt_att";
	public const string STATS_FIELD_FOOTBALL_TACKLES						= "tackles";
	public const string STATS_FIELD_FOOTBALL_DEFLECTIONS					= "deflections";
	public const string STATS_FIELD_FOOTBALL_DEF_TDS						= "def_tds";
	public const string STATS_FIELD_FOOTBALL_SACKS							= "sacks";
	public const string STATS_FIELD_FOOTBALL_SAFETIES						= "safeties";
	public const string STATS_FIELD_FOOTBALL_PUNTS							= "punts";
	public const string STATS_FIELD_FOOTBALL_PUNT_RETURNS					= "punt_returns";
	public const string STATS_FIELD_FOOTBALL_PR_YARDS						= "pr_yards";
	public const string STATS_FIELD_FOOTBALL_PR_TDS							= "pr_tds";
	public const string STATS_FIELD_FOOTBALL_PUNT_BLOCKS					= "punt_blocks";
	public const string STATS_FIELD_FOOTBALL_PUNT_BLOCK_TD					= "punt_block_td";
	public const string STATS_FIELD_FOOTBALL_TOUCHBACKS						= "touchbacks";
	public const string STATS_FIELD_FOOTBALL_KICK_RETURNS					= "kick_returns";
	public const string STATS_FIELD_FOOTBALL_KR_YARDS						= "kr_yards";
	public const string STATS_FIELD_FOOTBALL_KR_TDS							= "kr_tds";

	// Rugby
	public const string STATS_FIELD_RUGBY_TRIES						= "tries";
	/// <summary>
	/// Rugby keys. kick_att and kick_made gather conversions and penalty kicks together, and each
	/// of those cases also touches its own specific pair. Drop goals and kicks to touch keep only
	/// their own pairs.
	/// </summary>
	public const string STATS_FIELD_RUGBY_KICK_ATT					= "kick_att";
	public const string STATS_FIELD_RUGBY_KICK_MADE					= "kick_made";
	public const string STATS_FIELD_RUGBY_CONVERSION_ATT			= "conversion_att";
	public const string STATS_FIELD_RUGBY_CONVERSION_MADE			= "conversion_made";
	public const string STATS_FIELD_RUGBY_PENALTY_KICK_ATT			= "penalty_kick_att";
	public const string STATS_FIELD_RUGBY_PENALTY_KICK_MADE			= "penalty_kick_made";
	public const string STATS_FIELD_RUGBY_DROPPED_KICK_ATT			= "dropped_kick_att";
	public const string STATS_FIELD_RUGBY_DROPPED_KICK_MADE			= "dropped_kick_made";
	public const string STATS_FIELD_RUGBY_TURNOVER_CONCEDED			= "turnover_conceded";
	public const string STATS_FIELD_RUGBY_TURNOVER_CONCEDED_0_RUGBY_TURNOVER		= "turnover_conceded_0_rugby_turnover";
	public const string STATS_FIELD_RUGBY_PENALTIES					= "penalties";
	public const string STATS_FIELD_RUGBY_PENALTIES_0_RUGBY_PENALTY	= "penalties_0_rugby_penalty";
	public const string STATS_FIELD_RUGBY_YELLOW_CARDS				= "yellow_cards";
	public const string STATS_FIELD_RUGBY_RED_CARDS					= "red_cards";
	public const string STATS_FIELD_RUGBY_KICK_TO_TOUCH_ATT			= "kick_to_touch_att";
	public const string STATS_FIELD_RUGBY_KICK_TO_TOUCH_MADE		= "kick_to_touch_made";
	public const string STATS_FIELD_RUGBY_SCRUMS_ATT				= "scrums_att";
	public const string STATS_FIELD_RUGBY_SCRUMS_WON				= "scrums_won";
	/// <summary>
	/// Within this class, only ProcessPlayForStats_opponent writes the defensive scrum and touch
	/// keys. The rugby team-defense summary reads them as "won/att" pairs.
	/// </summary>
	public const string STATS_FIELD_RUGBY_SCRUMS_DEFENSE_ATT		= "scrums_defense_att";
	public const string STATS_FIELD_RUGBY_SCRUMS_DEFENSE_WON		= "scrums_defense_won";
	public const string STATS_FIELD_RUGBY_TOUCH_ATT					= "touch_att";
	public const string STATS_FIELD_RUGBY_TOUCH_WON					= "touch_won";
	public const string STATS_FIELD_RUGBY_TOUCH_DEFENSE_ATT			= "touch_defense_att";
	public const string STATS_FIELD_RUGBY_TOUCH_DEFENSE_WON			= "touch_defense_won";
	public const string STATS_FIELD_RUGBY_BALL_FORWARD				= "ball_forward";

	// Process play
	public static void ProcessPlayForStats(ref Dictionary<string, float> _stats, BSEventMgtHeatPlay _play, bool _individual = false)
	{
		// Matches the play id exactly and case-sensitively. An id with no case falls out of the
		// switch without touching _stats. _stats is passed on by ref to every IncStat call, and
		// _individual is passed on unchanged. Many ids also appear in
		// ProcessPlayForStats_opponent, so one play can update two dictionaries when both methods
		// are called with it.
		switch (_play.getId())
		{
			// Basketball
			case "basketball_2pt_made":
				// A made two passes 2f on pts, the only non-1f value in this case, and touches
				// 2pt_att and 2pt_made twice each, with fifth argument 0 and then 1. Two made twos
				// and one missed two give three slot-0 and three slot-1 calls on 2pt_att, and two
				// of each on 2pt_made.
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_PTS, "", 0, 1, 2f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "2pt_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "2pt_att", "", 1, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_2PT_MADE, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_2PT_MADE, "", 1, 1, 1f, 0);
				break;

			case "basketball_2pt_missed":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "2pt_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "2pt_att", "", 1, 1, 1f, 0);
				break;

			// A made three passes 3f on pts and touches 3pt_att and 3pt_made. It also touches
			// 2pt_att and 2pt_made, once with "" and once with "jumpshot", all in slot 0. One made
			// two and one made three give pts calls carrying 2f and 3f, and two slot-0 "" calls on
			// 2pt_made.
			case "basketball_3pt_made":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_PTS, "", 0, 1, 3f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_3PT_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_3PT_MADE, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "2pt_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "2pt_att", "jumpshot", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_2PT_MADE, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_2PT_MADE, "jumpshot", 0, 1, 1f, 0);
				break;

			// A missed three touches the same attempt keys as a made three, but makes no pts call
			// and touches no made key.
			case "basketball_3pt_missed":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "2pt_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "2pt_att", "jumpshot", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_3PT_ATT, "", 0, 1, 1f, 0);
				break;
			
			// Free throws touch only the ft keys and pts (1f). They never touch the 2pt keys, so
			// they stay out of the field-goal pair.
			case "basketball_freethrow_made":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_PTS, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_FT_MADE, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_FT_ATT, "", 0, 1, 1f, 0);
				break;
			
			case "basketball_freethrow_missed":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_FT_ATT, "", 0, 1, 1f, 0);
				break;
			
			// Both rebound cases touch rbd, and only the offensive one also touches rbd_o, so rbd
			// counts every rebound.
			case "basketball_rebound_def":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_RBD, "", 0, 1, 1f, 0);
				break;
			
			case "basketball_rebound_off":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_RBD, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_RBD_O, "", 0, 1, 1f, 0);
				break;
			
			// Writes the literal "turnovers" in both fifth-argument slots. It must stay equal to
			// STATS_FIELD_BASKETBALL_TURNOVERS for the sheet's turnover column to match.
			case "basketball_turnover":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "turnovers", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "turnovers", "", 1, 1, 1f, 0);
				break;
			
			// A blocked two touches the same keys as a missed two. The block itself is credited by
			// the same id in ProcessPlayForStats_opponent.
			case "basketball_2pt_blocked":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "2pt_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "2pt_att", "", 1, 1, 1f, 0);
				break;

			// A blocked three touches 2pt_att in slot 0, its "jumpshot" form with fifth argument
			// 1, and 3pt_att. The block is credited in ProcessPlayForStats_opponent.
			case "basketball_3pt_blocked":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "2pt_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "2pt_att", "jumpshot", 1, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_3PT_ATT, "", 0, 1, 1f, 0);
				break;

			// On the dictionary passed here, a steal writes "turnovers" with "steal" as the fourth
			// argument. The "steals" key is written by the same id in
			// ProcessPlayForStats_opponent.
			case "basketball_steal":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "turnovers", "steal", 0, 1, 1f, 0);
				break;

			case "basketball_assist":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "assists", "", 0, 1, 1f, 0);
				break;

			// A plain foul touches fouls only. An offensive foul, in the next case, also touches
			// turnovers with "offensive_foul", so it counts in both sheet columns.
			case "basketball_foul":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "fouls", "", 0, 1, 1f, 0);
				break;

			case "basketball_o_foul":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "fouls", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "turnovers", "offensive_foul", 0, 1, 1f, 0);
				break;

			// Soccer
			case "soccer_upcoming_corner":
				// Only the two "upcoming" set-piece ids touch corner_kicks and free_kicks; no
				// other soccer case writes them.
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_CORNER_KICKS, "", 0, 1, 1f, 0);
				break;

			case "soccer_upcoming_direct_freekick":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_FREE_KICKS, "", 0, 1, 1f, 0);
				break;

			// A goal touches pts (1f), shot_att and shot_ongoal, so every goal also counts as a
			// shot on target. One goal, one on-target miss and one shot wide give three calls on
			// shot_att and two on shot_ongoal, the pair the summaries show as
			// "shot_ongoal/shot_att".
			case "soccer_shot_scored":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_PTS, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_SHOT_ONGOAL, "", 0, 1, 1f, 0);
				break;

			case "soccer_shot_missed_out":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 0, 1, 1f, 0);
				break;

			// A scored penalty touches pts, penalty_att and penalty_made but not shot_att, so
			// penalties stay out of the shot pair. A saved penalty touches only penalty_att.
			case "soccer_shot_penalty_scored":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_PTS, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "penalty_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "penalty_made", "", 0, 1, 1f, 0);
				break;

			case "soccer_offside":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_OFFSIDES, "", 0, 1, 1f, 0);
				break;
			
			case "soccer_assist":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "assists", "", 0, 1, 1f, 0);
				break;

			case "soccer_yellow_card":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_YELLOW_CARD, "", 0, 1, 1f, 0);
				break;

			case "soccer_red_card":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_RED_CARD, "", 0, 1, 1f, 0);
				break;

			case "soccer_foul":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "fouls", "", 0, 1, 1f, 0);
				break;

			// An on-target miss touches shot_att and shot_ongoal. The matching save is recorded by
			// the same id in ProcessPlayForStats_opponent.
			case "soccer_shot_missed_ongoal":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_SHOT_ONGOAL, "", 0, 1, 1f, 0);
				break;

			case "soccer_shot_missed_blocked":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 0, 1, 1f, 0);
				break;

			case "soccer_shot_penalty_saved":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "penalty_att", "", 0, 1, 1f, 0);
				break;
			
			// Handball
			case "handball_shot_scored":
				// A handball goal touches pts (1f), then shot_att and shot_made in both
				// fifth-argument slots, 0 first. Two goals and one saved shot give three slot-0
				// calls on shot_att and two on shot_made, the values behind the
				// "shot_made/shot_att" pair.
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_PTS, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_SHOT_MADE, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 1, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_SHOT_MADE, "", 1, 1, 1f, 0);
				break;

			case "handball_shot_missed":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_SHOT_ATT_MISSED, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 1, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_SHOT_ATT_MISSED, "", 1, 1, 1f, 0);
				break;

			case "handball_shot_saved":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_SHOT_ATT_SAVED, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 1, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_SHOT_ATT_SAVED, "", 1, 1, 1f, 0);
				break;

			case "handball_shot_blocked":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_SHOT_ATT_BLOCKED, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 1, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_SHOT_ATT_BLOCKED, "", 1, 1, 1f, 0);
				break;
			
			// Penalties count as shots too. Each penalty case touches shot_att and a shot-outcome
			// key before its penalty keys, but only in slot 0, while the open-play shot cases
			// above touch both slots.
			case "handball_penalty_scored":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_PTS, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_SHOT_MADE, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "penalty_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "penalty_made", "", 0, 1, 1f, 0);
				break;
			
			case "handball_penalty_missed":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_SHOT_ATT_MISSED, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "penalty_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_PENALTY_MISSED, "", 0, 1, 1f, 0);
				break;
			
			case "handball_penalty_saved":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "shot_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_SHOT_ATT_SAVED, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "penalty_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_PENALTY_SAVED, "", 0, 1, 1f, 0);
				break;
			
			// Turnovers and sanctions are touched in both slots. A steal writes "turnovers" with
			// "steal"; the "steals" key comes from the handball_steal case in
			// ProcessPlayForStats_opponent.
			case "handball_turnover":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "turnovers", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "turnovers", "", 1, 1, 1f, 0);
				break;

			case "handball_sanction":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_SANCTIONS, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_HANDBALL_SANCTIONS, "", 1, 1, 1f, 0);
				break;

			case "handball_steal":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "turnovers", "steal", 0, 1, 1f, 0);
				break;

			case "handball_assist":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "assists", "", 0, 1, 1f, 0);
				break;

			// Football
			case "football_pass_complete":
				// A completed pass touches the passing keys with final argument 1 and the
				// receiving keys (rec_yards, receptions, rec_targets) with final argument 2.
				// Yardage on both sides passes 0f and 1 where the count keys pass 1f and 0.
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PASS_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PASS_COMP, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PASS_YDS, "", 0, 1, 0f, 1);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_REC_YARDS, "", 0, 2, 0f, 1);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_RECEPTIONS, "", 0, 2, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_REC_TARGETS, "", 0, 2, 1f, 0);
				break;
			
			// An incomplete pass still counts as a passing attempt and a receiving target, with no
			// yardage or reception call.
			case "football_pass_incomplete":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PASS_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_REC_TARGETS, "", 0, 2, 1f, 0);
				break;
			
			// A touchdown pass makes the completed-pass calls, then adds pass_tds (final argument
			// 1) and rec_tds (final argument 2). No football case touches pts.
			case "football_pass_td":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PASS_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PASS_COMP, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PASS_YDS, "", 0, 1, 0f, 1);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_REC_YARDS, "", 0, 2, 0f, 1);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_RECEPTIONS, "", 0, 2, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_REC_TARGETS, "", 0, 2, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PASS_TDS, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_REC_TDS, "", 0, 2, 1f, 0);
				break;
			
			// A rush touches rush_att and rush_yds. The touchdown case below adds rush_tds.
			case "football_rush":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_RUSH_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_RUSH_YDS, "", 0, 1, 0f, 1);
				break;
			
			case "football_rush_td":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_RUSH_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_RUSH_YDS, "", 0, 1, 0f, 1);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_RUSH_TDS, "", 0, 1, 1f, 0);
				break;
			
			// For extra points and field goals, a make touches both the attempt key and the made
			// key, and a miss touches only the attempt key. Blocked kicks are counted as attempts
			// in ProcessPlayForStats_opponent.
			case "football_xp_make":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_XP_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_XP_MADE, "", 0, 1, 1f, 0);
				break;

			case "football_xp_miss":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_XP_ATT, "", 0, 1, 1f, 0);	
				break;
			
			// Writes "2pt_att" as a literal and "2pt" through its constant. The literal must stay
			// equal to STATS_FIELD_FOOTBALL_2PT_ATT.
			case "football_2pc_make":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "2pt_att", "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_2PT, "", 0, 1, 1f, 0);
				break;
			
			case "football_2pc_fail":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "2pt_att", "", 0, 1, 1f, 0);
				break;
			
			case "football_fg_make":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FG_MADE, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FG_ATT, "", 0, 1, 1f, 0);
				break;
			
			case "football_fg_miss":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FG_ATT, "", 0, 1, 1f, 0);
				break;
			
			case "football_punt":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PUNTS, "", 0, 1, 1f, 0);
				break;
			
			// A fumble touches fumbles, and a recovery touches fumble_recoveries. A fumble
			// returned for a score touches fumble_recoveries and fumble_td. Forced fumbles come
			// only from ProcessPlayForStats_opponent.
			case "football_fumble":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FUMBLES, "", 0, 1, 1f, 0);
				break;
			
			case "football_fumble_recovered":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FUMBLE_RECOVERIES, "", 0, 1, 1f, 0);
				break;
			
			case "football_fumble_td":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FUMBLE_RECOVERIES, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FUMBLE_TD, "", 0, 1, 1f, 0);
				break;
			
			// A sack also counts as a tackle; both calls pass final argument 2, while the plain
			// tackle case passes 1.
			case "football_sack":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_SACKS, "", 0, 2, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_TACKLES, "", 0, 2, 1f, 0);
				break;
			
			// Interceptions touch interceptions and interception_yards with final argument 2, and
			// the touchdown variant adds def_tds. The same ids in ProcessPlayForStats_opponent add
			// pass_att and interceptions_pass.
			case "football_int":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_INTERCEPTIONS, "", 0, 2, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_INTERCEPTION_YARDS, "", 0, 2, 0f, 1);
				break;
			
			case "football_int_td":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_INTERCEPTIONS, "", 0, 2, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_INTERCEPTION_YARDS, "", 0, 2, 0f, 1);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_DEF_TDS, "", 0, 2, 1f, 0);
				break;
			
			// All three blocked-field-goal cases touch fg_block with final argument 2, and only
			// the touchdown one adds def_tds. fg_att for these ids is touched in
			// ProcessPlayForStats_opponent.
			case "football_fg_blocked_ret":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FG_BLOCK, "", 0, 2, 1f, 0);
				break;
			
			case "football_fg_blocked_td":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FG_BLOCK, "", 0, 2, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_DEF_TDS, "", 0, 2, 1f, 0);
				break;
			
			case "football_fg_blocked":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FG_BLOCK, "", 0, 2, 1f, 0);
				break;
			
			// A defensive two-point return adds to def_tds, the same key the interception and
			// blocked-kick touchdowns use.
			case "football_2pc_defensive":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_DEF_TDS, "", 0, 1, 1f, 0);
				break;
			
			case "football_tackle":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_TACKLES, "", 0, 1, 1f, 0);
				break;
			
			case "football_safety":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_SAFETIES, "", 0, 1, 1f, 0);
				break;
			
			// Kick-return cases touch kick_returns and kr_yards, and the touchdown variant also
			// touches kr_tds.
			case "football_kick_ret_td":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_KICK_RETURNS, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_KR_YARDS, "", 0, 1, 0f, 1);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_KR_TDS, "", 0, 1, 1f, 0);
				break;
			
			case "football_kickoff_returned":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_KICK_RETURNS, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_KR_YARDS, "", 0, 1, 0f, 1);
				break;
			
			case "football_punt_ret_td":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PUNT_RETURNS, "", 0, 1, 1f, 0);
				// Punt-return yards use weight 0f with 1, like the kick-return yards.
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PR_YARDS, "", 0, 1, 0f, 1);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PR_TDS, "", 0, 1, 1f, 0);
				break;
			
			case "football_punt_ret":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PUNT_RETURNS, "", 0, 1, 1f, 0);
				// Here input 1 is the punt yards; the return yards are input 2.
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PR_YARDS, "", 0, 1, 0f, 2);
				break;

			// Blocked punts touch punt_blocks. The touchdown variant adds punt_block_td with final
			// argument 2.
			case "football_punt_blocked_td":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PUNT_BLOCKS, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PUNT_BLOCK_TD, "", 0, 2, 1f, 0);
				break;
			
			case "football_punt_blocked":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PUNT_BLOCKS, "", 0, 1, 1f, 0);
				break;
			
			case "football_flag":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FLAGS, "", 0, 1, 1f, 0);
				break;

			// Rugby
			case "rugby_try":
				// Rugby scoring calls carry the play's point value on pts: 5f for a try, 2f for a
				// conversion, and 3f for a drop goal or a penalty kick. A try followed by a made
				// conversion gives pts calls carrying 5f and 2f, seven in all.
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_PTS, "", 0, 1, 5f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_TRIES, "", 0, 1, 1f, 0);
				break;

			// A conversion touches both the shared kick pair and its own conversion pair. A miss
			// touches only the two attempt keys.
			case "rugby_conversion_kick_made":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_PTS, "", 0, 1, 2f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_KICK_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_KICK_MADE, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_CONVERSION_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_CONVERSION_MADE, "", 0, 1, 1f, 0);
				break;

			case "rugby_conversion_kick_missed":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_KICK_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_CONVERSION_ATT, "", 0, 1, 1f, 0);
				break;

			// Drop goals touch only their own dropped_kick pair, not kick_att or kick_made, so the
			// "kick_made/kick_att" summaries leave them out.
			case "rugby_dropped_goal_made":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_PTS, "", 0, 1, 3f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_DROPPED_KICK_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_DROPPED_KICK_MADE, "", 0, 1, 1f, 0);
				break;

			case "rugby_dropped_goal_missed":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_DROPPED_KICK_ATT, "", 0, 1, 1f, 0);
				break;

			// Both penalty ids touch the same penalties key in both slots, so this key does not
			// tell them apart.
			case "rugby_penalty":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_PENALTIES, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_PENALTIES, "", 1, 1, 1f, 0);
				break;

			case "rugby_penalty_defense":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_PENALTIES, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_PENALTIES, "", 1, 1, 1f, 0);
				break;

			case "rugby_penalty_kick_made":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_PTS, "", 0, 1, 3f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_KICK_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_KICK_MADE, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_PENALTY_KICK_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_PENALTY_KICK_MADE, "", 0, 1, 1f, 0);
				break;

			case "rugby_penalty_kick_missed":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_KICK_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_PENALTY_KICK_ATT, "", 0, 1, 1f, 0);
				break;

			// A kick to touch uses only its own pair and makes no pts call.
			case "rugby_penalty_kick_to_touch_made":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_KICK_TO_TOUCH_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_KICK_TO_TOUCH_MADE, "", 0, 1, 1f, 0);
				break;

			case "rugby_penalty_kick_to_touch_missed":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_KICK_TO_TOUCH_ATT, "", 0, 1, 1f, 0);
				break;
			
			// A won scrum or lineout touches the attempt key and the won key, and a lost one
			// touches only the attempt key. The same ids in ProcessPlayForStats_opponent touch the
			// defense keys the other way round.
			case "rugby_scrum_won":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_SCRUMS_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_SCRUMS_WON, "", 0, 1, 1f, 0);
				break;
			
			case "rugby_scrum_lost":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_SCRUMS_ATT, "", 0, 1, 1f, 0);
				break;

			case "rugby_touch_won":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_TOUCH_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_TOUCH_WON, "", 0, 1, 1f, 0);
				break;
			
			case "rugby_touch_lost":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_TOUCH_ATT, "", 0, 1, 1f, 0);
				break;
			
			// Ball forward and both cards are plain single counters.
			case "rugby_ball_forward":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_BALL_FORWARD, "", 0, 1, 1f, 0);
				break;
			
			case "rugby_yellowcard":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_YELLOW_CARDS, "", 0, 1, 1f, 0);
				break;
			
			case "rugby_redcard":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_RED_CARDS, "", 0, 1, 1f, 0);
				break;
			
			case "rugby_turnover":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_TURNOVER_CONCEDED, "", 0, 1, 1f, 0);
				// The second call uses the composite key constant in slot 1, instead of repeating
				// the base key as the other two-slot cases do.
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_TURNOVER_CONCEDED_0_RUGBY_TURNOVER, "", 1, 1, 1f, 0);
				break;
			
		}
	}

	/// <summary>
	/// Counterpart of ProcessPlayForStats for the same play ids. It writes keys that describe the
	/// play from the other side: shots faced and saves, blocks, steals, defensive scrums and
	/// lineouts, forced fumbles, interceptions thrown and blocked kicks as attempts. It takes the
	/// same ref dictionary and _individual flag and has no default case, so ids with no case, such
	/// as any made basket or rugby try, leave _stats unchanged. The dictionary the caller passes
	/// decides whose totals change.
	/// </summary>
	public static void ProcessPlayForStats_opponent(ref Dictionary<string, float> _stats, BSEventMgtHeatPlay _play, bool _individual = false)
	{
		switch (_play.getId())
		{
			// Soccer
			case "soccer_shot_scored":
				// Soccer shots that reach the goal (a goal, a scored penalty, an on-target miss, a
				// saved penalty) touch goal_shots with final argument 2. Only the two that did not
				// score also touch goal_saves. Two goals and one saved shot give three goal_shots
				// calls and one goal_saves call.
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_GOAL_SHOTS, "", 0, 2, 1f, 0);
				break;

			case "soccer_shot_penalty_scored":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_GOAL_SHOTS, "", 0, 2, 1f, 0);
				break;

			case "soccer_shot_missed_ongoal":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_GOAL_SHOTS, "", 0, 2, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_GOAL_SAVES, "", 0, 2, 1f, 0);
				break;

			case "soccer_shot_penalty_saved":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_GOAL_SHOTS, "", 0, 2, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_GOAL_SAVES, "", 0, 2, 1f, 0);
				break;
			
			// Handball
			case "handball_shot_scored":
				// Handball reuses the soccer goal constants, whose string values equal the
				// handball goal_shots and goal_saves, so the handball "goal_saves/goal_shots" pair
				// reads these calls. A missed or blocked handball shot has no case here, so it is
				// not counted as a shot faced.
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_GOAL_SHOTS, "", 0, 2, 1f, 0);
				break;

			case "handball_shot_saved":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_GOAL_SHOTS, "", 0, 2, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_GOAL_SAVES, "", 0, 2, 1f, 0);
				break;
			
			case "handball_penalty_scored":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_GOAL_SHOTS, "", 0, 2, 1f, 0);
				break;
			
			case "handball_penalty_saved":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_GOAL_SHOTS, "", 0, 2, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_SOCCER_GOAL_SAVES, "", 0, 2, 1f, 0);
				break;

			// The "steals" key is written only here, for both handball and basketball steals, with
			// final argument 2.
			case "handball_steal":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "steals", "", 0, 2, 1f, 0);
				break;
			
			// Basketball
			case "basketball_2pt_blocked":
				// Blocked twos and threes each credit blocks with final argument 2.
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_BLOCKS, "", 0, 2, 1f, 0);
				break;
			
			case "basketball_3pt_blocked":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_BASKETBALL_BLOCKS, "", 0, 2, 1f, 0);
				break;

			case "basketball_steal":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, "steals", "", 0, 2, 1f, 0);
				break;
			
			// Rugby
			case "rugby_scrum_won":
				// A scrum or lineout won in the play id counts here only as a defensive attempt.
				// One that was lost also counts as a defensive win. These rugby calls pass 0 as
				// the final argument.
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_SCRUMS_DEFENSE_ATT, "", 0, 0, 1f, 0);
				break;

			case "rugby_scrum_lost":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_SCRUMS_DEFENSE_ATT, "", 0, 0, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_SCRUMS_DEFENSE_WON, "", 0, 0, 1f, 0);
				break;

			case "rugby_touch_won":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_TOUCH_DEFENSE_ATT, "", 0, 0, 1f, 0);
				break;

			case "rugby_touch_lost":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_TOUCH_DEFENSE_ATT, "", 0, 0, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_RUGBY_TOUCH_DEFENSE_WON, "", 0, 0, 1f, 0);
				break;
			
			// Football
			case "football_fumble_forced":
				// A forced fumble exists only in this method, and it credits both forced_fumbles
				// and tackles.
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FORCED_FUMBLES, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_TACKLES, "", 0, 1, 1f, 0);
				break;

			// An interception counts here as a pass attempt and an interception thrown. So
			// pass_att is fed both by these cases and by the passing cases in ProcessPlayForStats.
			case "football_int":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PASS_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_INTERCEPTIONS_PASS, "", 0, 1, 1f, 0);
				break;
			
			case "football_int_td":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_PASS_ATT, "", 0, 1, 1f, 0);
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_INTERCEPTIONS_PASS, "", 0, 1, 1f, 0);
				break;
			
			// The three blocked-field-goal ids count here as an attempt with no fg_made call.
			case "football_fg_blocked_ret":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FG_ATT, "", 0, 1, 1f, 0);
				break;

			case "football_fg_blocked_td":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FG_ATT, "", 0, 1, 1f, 0);
				break;

			case "football_fg_blocked":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_FG_ATT, "", 0, 1, 1f, 0);
				break;
			
			// A blocked extra point exists only in this method and counts as an attempt with no
			// make.
			case "football_xp_block":
				BSStatsGenerator.IncStat(ref _stats, _individual, _play, STATS_FIELD_FOOTBALL_XP_ATT, "", 0, 1, 1f, 0);
				break;
		}
	}

	/// <summary>
	/// Builds the individual stat sheet: one column per list entry, in display order, each made by
	/// StatSheetCreateColumn as four strings (translation code, calculation name, first key, second
	/// key). The calculation names used are "single", "double" and "double_p100", and "single"
	/// columns leave the second key empty. A sport with no branch gets an empty outer list.
	/// </summary>
	public static List<List<string>> GetStatsSheetFields(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport))
		{
			// Soccer columns are all single counters. The goal column reads pts, which the soccer
			// goal and penalty-goal cases feed with 1f per goal.
			return new List<List<string>>
			{
				StatSheetCreateColumn("stats_ind_soccer_goal",			"single",		STATS_FIELD_PTS,				"", "", ""),
				StatSheetCreateColumn("stats_ind_soccer_shot",			"single",		STATS_FIELD_SOCCER_SHOT_ATT,	"", "", ""),
				StatSheetCreateColumn("stats_ind_soccer_shot_on_target","single",		STATS_FIELD_SOCCER_SHOT_ONGOAL,	"", "", ""),
				StatSheetCreateColumn("stats_ind_soccer_assist",		"single",		STATS_FIELD_SOCCER_ASSISTS,		"", "", ""),
				StatSheetCreateColumn("stats_ind_soccer_offside",		"single",		STATS_FIELD_SOCCER_OFFSIDES,	"", "", ""),
				StatSheetCreateColumn("stats_ind_soccer_fouls",			"single",		STATS_FIELD_SOCCER_FOULS,		"", "", ""),
				StatSheetCreateColumn("stats_ind_soccer_yellow",		"single",		STATS_FIELD_SOCCER_YELLOW_CARD,	"", "", ""),
				StatSheetCreateColumn("stats_ind_soccer_red",			"single",		STATS_FIELD_SOCCER_RED_CARD,	"", "", ""),
			};
		}
		else if (BSSports.IsSportBasketball(_sport))
		{
			// Each basketball ratio appears twice over the same key pair, once as "double" and
			// once as "double_p100". The fg pair reads the 2pt keys, which the three-point cases
			// also feed.
			return new List<List<string>>
			{
				StatSheetCreateColumn("stats_ind_basketball_pts",		"single",		STATS_FIELD_PTS,						"", "", ""),
				StatSheetCreateColumn("stats_ind_basketball_reb",		"single",		STATS_FIELD_BASKETBALL_RBD,				"", "", ""),
				StatSheetCreateColumn("stats_ind_basketball_rebo",		"single",		STATS_FIELD_BASKETBALL_RBD_O,			"", "", ""),
				StatSheetCreateColumn("stats_ind_basketball_ast",		"single",		STATS_FIELD_BASKETBALL_ASSISTS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_basketball_stl",		"single",		STATS_FIELD_BASKETBALL_STEALS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_basketball_blk",		"single",		STATS_FIELD_BASKETBALL_BLOCKS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_basketball_pf",		"single",		STATS_FIELD_BASKETBALL_FOULS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_basketball_to",		"single",		STATS_FIELD_BASKETBALL_TURNOVERS,		"", "", ""),
				StatSheetCreateColumn("stats_ind_basketball_fg",		"double",		STATS_FIELD_BASKETBALL_2PT_MADE,		"",	STATS_FIELD_BASKETBALL_2PT_ATT,""),
				StatSheetCreateColumn("stats_ind_basketball_fgp",		"double_p100",	STATS_FIELD_BASKETBALL_2PT_MADE,		"",	STATS_FIELD_BASKETBALL_2PT_ATT,""),
				StatSheetCreateColumn("stats_ind_basketball_ft",		"double",		STATS_FIELD_BASKETBALL_FT_MADE,			"",	STATS_FIELD_BASKETBALL_FT_ATT,""),
				StatSheetCreateColumn("stats_ind_basketball_ftp",		"double_p100",	STATS_FIELD_BASKETBALL_FT_MADE,			"",	STATS_FIELD_BASKETBALL_FT_ATT,""),
				StatSheetCreateColumn("stats_ind_basketball_3p",		"double",		STATS_FIELD_BASKETBALL_3PT_MADE,		"",	STATS_FIELD_BASKETBALL_3PT_ATT,""),
				StatSheetCreateColumn("stats_ind_basketball_3pp",		"double_p100",	STATS_FIELD_BASKETBALL_3PT_MADE,		"",	STATS_FIELD_BASKETBALL_3PT_ATT,""),
			};
		}
		else if (BSSports.IsSportHandball(_sport))
		{
			// The last two handball columns use the suffix argument: "suspension" and "red" turn
			// "sanctions" into "sanctions_suspension" and "sanctions_red". The fouls column reads
			// the bare "sanctions" key.
			return new List<List<string>>
			{
				StatSheetCreateColumn("stats_ind_handball_goal",		"single",		STATS_FIELD_PTS,						"", "", ""),
				StatSheetCreateColumn("stats_ind_handball_sat",			"double_p100",	STATS_FIELD_HANDBALL_SHOT_MADE,			"",	STATS_FIELD_HANDBALL_SHOT_ATT,""),
				StatSheetCreateColumn("stats_ind_handball_ssave",		"single",		STATS_FIELD_HANDBALL_SHOT_ATT_SAVED,	"", "", ""),
				StatSheetCreateColumn("stats_ind_handball_swide",		"single",		STATS_FIELD_HANDBALL_SHOT_ATT_MISSED,	"", "", ""),
				StatSheetCreateColumn("stats_ind_handball_sblk",		"single",		STATS_FIELD_HANDBALL_SHOT_ATT_BLOCKED,	"", "", ""),
				StatSheetCreateColumn("stats_ind_handball_patt",		"double_p100",	STATS_FIELD_HANDBALL_PENALTY_MADE,		"",	STATS_FIELD_HANDBALL_PENALTY_ATT,""),
				StatSheetCreateColumn("stats_ind_handball_ast",			"single",		STATS_FIELD_HANDBALL_ASSISTS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_handball_stl",			"single",		STATS_FIELD_HANDBALL_STEALS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_handball_to",			"single",		STATS_FIELD_HANDBALL_TURNOVERS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_handball_saves",		"double_p100",	STATS_FIELD_HANDBALL_GOAL_SAVES,		"",	STATS_FIELD_HANDBALL_GOAL_SHOTS,""),
				StatSheetCreateColumn("stats_ind_handball_fouls",		"single",		STATS_FIELD_HANDBALL_SANCTIONS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_handball_2min",		"single",		STATS_FIELD_HANDBALL_SANCTIONS,			"suspension", "", ""),
				StatSheetCreateColumn("stats_ind_handball_red",			"single",		STATS_FIELD_HANDBALL_SANCTIONS,			"red", "", ""),
			};
		}
		else if (BSSports.IsSportFootball(_sport))
		{
			// Football columns are all single counters. passint reads interceptions_pass, written
			// by ProcessPlayForStats_opponent, and defint reads interceptions, written by
			// ProcessPlayForStats.
			return new List<List<string>>
			{	
				StatSheetCreateColumn("stats_ind_football_passcomp",	"single",		STATS_FIELD_FOOTBALL_PASS_COMP,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_passatt",		"single",		STATS_FIELD_FOOTBALL_PASS_ATT,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_passtd",		"single",		STATS_FIELD_FOOTBALL_PASS_TDS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_passint",		"single",		STATS_FIELD_FOOTBALL_INTERCEPTIONS_PASS,	"", "", ""),
				StatSheetCreateColumn("stats_ind_football_passyds",		"single",		STATS_FIELD_FOOTBALL_PASS_YDS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_rushatt",		"single",		STATS_FIELD_FOOTBALL_RUSH_ATT,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_rushyds",		"single",		STATS_FIELD_FOOTBALL_RUSH_YDS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_rushtd",		"single",		STATS_FIELD_FOOTBALL_RUSH_TDS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_rec",			"single",		STATS_FIELD_FOOTBALL_RECEPTIONS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_recyards",	"single",		STATS_FIELD_FOOTBALL_REC_YARDS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_rectd",		"single",		STATS_FIELD_FOOTBALL_REC_TDS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_tack",		"single",		STATS_FIELD_FOOTBALL_TACKLES,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_deflect",		"single",		STATS_FIELD_FOOTBALL_DEFLECTIONS,		"", "", ""),
				StatSheetCreateColumn("stats_ind_football_defint",		"single",		STATS_FIELD_FOOTBALL_INTERCEPTIONS,		"", "", ""),
				StatSheetCreateColumn("stats_ind_football_deftd",		"single",		STATS_FIELD_FOOTBALL_DEF_TDS,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_sacks",		"single",		STATS_FIELD_FOOTBALL_SACKS,				"", "", ""),
				StatSheetCreateColumn("stats_ind_football_ff",			"single",		STATS_FIELD_FOOTBALL_FORCED_FUMBLES,	"", "", ""),
				StatSheetCreateColumn("stats_ind_football_fr",			"single",		STATS_FIELD_FOOTBALL_FUMBLE_RECOVERIES,	"", "", ""),
				StatSheetCreateColumn("stats_ind_football_fum",			"single",		STATS_FIELD_FOOTBALL_FUMBLES,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_fumlost",		"single",		STATS_FIELD_FOOTBALL_FUMBLES,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_fgm",			"single",		STATS_FIELD_FOOTBALL_FG_MADE,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_fga",			"single",		STATS_FIELD_FOOTBALL_FG_ATT,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_xpa",			"single",		STATS_FIELD_FOOTBALL_XP_ATT,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_xpm",			"single",		STATS_FIELD_FOOTBALL_XP_MADE,			"", "", ""),
				StatSheetCreateColumn("stats_ind_football_2pt",			"single",		STATS_FIELD_FOOTBALL_2PT,				"", "", ""),
			};
		}
		else if (BSSports.IsSportRugby(_sport))
		{
			// Rugby ratio columns pair each made key with its attempt key. Conversions and penalty
			// kicks appear in both "double" and "double_p100" form, and drop goals only as
			// "double".
			return new List<List<string>>
			{
				StatSheetCreateColumn("stats_ind_rugby_points",		"single",		STATS_FIELD_PTS,					"", "", ""),
				StatSheetCreateColumn("stats_ind_rugby_tries",		"single",		STATS_FIELD_RUGBY_TRIES,			"", "", ""),
				StatSheetCreateColumn("stats_ind_rugby_convkick",	"double",		STATS_FIELD_RUGBY_CONVERSION_MADE,	"", STATS_FIELD_RUGBY_CONVERSION_ATT,	""),
				StatSheetCreateColumn("stats_ind_rugby_convkickp",	"double_p100",	STATS_FIELD_RUGBY_CONVERSION_MADE,	"", STATS_FIELD_RUGBY_CONVERSION_ATT,	""),
				StatSheetCreateColumn("stats_ind_rugby_penkick",	"double",		STATS_FIELD_RUGBY_PENALTY_KICK_MADE,"", STATS_FIELD_RUGBY_PENALTY_KICK_ATT,	""),
				StatSheetCreateColumn("stats_ind_rugby_penkick",	"double_p100",	STATS_FIELD_RUGBY_PENALTY_KICK_MADE,"", STATS_FIELD_RUGBY_PENALTY_KICK_ATT,	""),
				StatSheetCreateColumn("stats_ind_rugby_dropped",	"double",		STATS_FIELD_RUGBY_DROPPED_KICK_MADE,"", STATS_FIELD_RUGBY_DROPPED_KICK_ATT,	""),
				StatSheetCreateColumn("stats_ind_rugby_penalty",	"single",		STATS_FIELD_RUGBY_PENALTIES,		"", "", ""),
				StatSheetCreateColumn("stats_ind_rugby_yellow",		"single",		STATS_FIELD_RUGBY_YELLOW_CARDS,		"", "", ""),
				StatSheetCreateColumn("stats_ind_rugby_red",		"single",		STATS_FIELD_RUGBY_RED_CARDS,		"", "", ""),
				StatSheetCreateColumn("stats_ind_rugby_turnovers",	"single",		STATS_FIELD_RUGBY_TURNOVER_CONCEDED,"", "", ""),
			};
		}

		return new List<List<string>>();
	}
	/// <summary>
	/// Builds the head-to-head comparison as four parallel arrays of equal length. They hold the
	/// translation codes, the key shown for each row, then a numerator key and a denominator key
	/// that are filled only for ratio rows and left empty otherwise. Index i in every array
	/// describes the same row, so any edit must touch all four arrays at the same position. A sport
	/// with no branch gets an empty list.
	/// </summary>
	public static List<string[]> GetStatsMatchupInfo(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport))
		{
			// Only two of the eight soccer rows carry ratio keys: shot_ongoal over shot_att, and
			// penalty_made over penalty_att. One goal and one blocked shot give shot_ongoal one
			// call and shot_att two.
			return new List<string[]> {
				new string[] {
					"stats_vs_soccer_shots_ongoal",
					"stats_vs_soccer_penalty",
					"stats_vs_soccer_corner_kicks",
					"stats_vs_soccer_saves",
					"stats_vs_soccer_offsides",
					"stats_vs_soccer_fouls",
					"stats_vs_soccer_yellow_card",
					"stats_vs_soccer_red_card"
				},
				new string[] {
					STATS_FIELD_SOCCER_SHOT_ONGOAL,
					STATS_FIELD_SOCCER_PENALTY_MADE,
					STATS_FIELD_SOCCER_CORNER_KICKS,
					STATS_FIELD_SOCCER_GOAL_SAVES,
					STATS_FIELD_SOCCER_OFFSIDES,
					STATS_FIELD_SOCCER_FOULS,
					STATS_FIELD_SOCCER_YELLOW_CARD,
					STATS_FIELD_SOCCER_RED_CARD
				},
				new string[] {
					STATS_FIELD_SOCCER_SHOT_ONGOAL,
					STATS_FIELD_SOCCER_PENALTY_MADE,
					"",
					"",
					"",
					"",
					"",
					""
				},
				new string[] {
					STATS_FIELD_SOCCER_SHOT_ATT,
					STATS_FIELD_SOCCER_PENALTY_ATT,
					"",
					"",
					"",
					"",
					"",
					""
				}
			};
		}
		else if (BSSports.IsSportBasketball(_sport))
		{
			// The three basketball shooting rows carry made/att pairs. The 2pt pair includes
			// threes, because the three-point cases also feed it.
			return new List<string[]> {
				new string[] {
					"stats_vs_basketball_2_pt",
					"stats_vs_basketball_3_pt",
					"stats_vs_basketball_freethrow",
					"stats_vs_basketball_rebounds",
					"stats_vs_basketball_rebounds_offensive",
					"stats_vs_basketball_assists",
					"stats_vs_basketball_steals",
					"stats_vs_basketball_blocks"
				},
				new string[] {
					STATS_FIELD_BASKETBALL_2PT_MADE,
					STATS_FIELD_BASKETBALL_3PT_MADE,
					STATS_FIELD_BASKETBALL_FT_MADE,
					STATS_FIELD_BASKETBALL_RBD,
					STATS_FIELD_BASKETBALL_RBD_O,
					STATS_FIELD_BASKETBALL_ASSISTS,
					STATS_FIELD_BASKETBALL_STEALS,
					STATS_FIELD_BASKETBALL_BLOCKS
				},
				new string[] {
					STATS_FIELD_BASKETBALL_2PT_MADE,
					STATS_FIELD_BASKETBALL_3PT_MADE,
					STATS_FIELD_BASKETBALL_FT_MADE,
					"",
					"",
					"",
					"",
					""
				},
				new string[] {
					STATS_FIELD_BASKETBALL_2PT_ATT,
					STATS_FIELD_BASKETBALL_3PT_ATT,
					STATS_FIELD_BASKETBALL_FT_ATT,
					"",
					"",
					"",
					"",
					""
				}
			};
		}
		else if (BSSports.IsSportHandball(_sport))
		{
			// The handball sanction rows append "_suspension" and "_red" to the base key, giving
			// the same strings the stat sheet builds through its suffix argument. The ratio rows
			// are goals (shot_made/shot_att), saves (goal_saves/goal_shots) and penalties.
			return new List<string[]> {
				new string[] {
					"stats_vs_handball_goals",
					"stats_vs_handball_saves",
					"stats_vs_handball_penalties",
					"stats_vs_handball_assists",
					"stats_vs_handball_steals",
					"stats_vs_handball_turnovers",
					"stats_vs_handball_sanction_suspension",
					"stats_vs_handball_sanction_redcard"
				},
				new string[] {
					STATS_FIELD_HANDBALL_SHOT_MADE,
					STATS_FIELD_HANDBALL_GOAL_SAVES,
					STATS_FIELD_HANDBALL_PENALTY_MADE,
					STATS_FIELD_HANDBALL_ASSISTS,
					STATS_FIELD_HANDBALL_STEALS,
					STATS_FIELD_HANDBALL_TURNOVERS,
					STATS_FIELD_HANDBALL_SANCTIONS+"_suspension",
					STATS_FIELD_HANDBALL_SANCTIONS+"_red"
				},
				new string[] {
					STATS_FIELD_HANDBALL_SHOT_MADE,
					STATS_FIELD_HANDBALL_GOAL_SAVES,
					STATS_FIELD_HANDBALL_PENALTY_MADE,
					"",
					"",
					"",
					"",
					""
				},
				new string[] {
					STATS_FIELD_HANDBALL_SHOT_ATT,
					STATS_FIELD_HANDBALL_GOAL_SHOTS,
					STATS_FIELD_HANDBALL_PENALTY_ATT,
					"",
					"",
					"",
					"",
					""
				}
			};
		}
		else if (BSSports.IsSportFootball(_sport))
		{
			// All ten football ratio slots are empty, so every row is a single key. The ratio
			// arrays still need one entry per label.
			return new List<string[]> {
				new string[] {
					"stats_vs_football_passtd",
					"stats_vs_football_passyds",
					"stats_vs_football_rushtd",
					"stats_vs_football_rushyds",
					"stats_vs_football_flags",
					"stats_vs_football_int",
					"stats_vs_football_fumbles",
					"stats_vs_football_fgm",
					"stats_vs_football_2pt",
					"stats_vs_football_deftds",
				},
				new string[] {
					STATS_FIELD_FOOTBALL_PASS_TDS,
					STATS_FIELD_FOOTBALL_PASS_YDS,
					STATS_FIELD_FOOTBALL_RUSH_TDS,
					STATS_FIELD_FOOTBALL_RUSH_YDS,
					STATS_FIELD_FOOTBALL_FLAGS,
					STATS_FIELD_FOOTBALL_INTERCEPTIONS,
					STATS_FIELD_FOOTBALL_FUMBLES,
					STATS_FIELD_FOOTBALL_FG_MADE,
					STATS_FIELD_FOOTBALL_2PT,
					STATS_FIELD_FOOTBALL_DEF_TDS,
				},
				new string[] {
					"",
					"",
					"",
					"",
					"",
					"",
					"",
					"",
					"",
					"",
				},
				new string[] {
					"",
					"",
					"",
					"",
					"",
					"",
					"",
					"",
					"",
					"",
					}
				};
		}
		else if (BSSports.IsSportRugby(_sport))
		{
			// The rugby ratio rows are penalty kicks, lineouts (touch_won/touch_att) and scrums.
			// The other five rows are single keys with empty ratio slots.
			return new List<string[]> {
				new string[] {
					"stats_vs_rugby_tries",
					"stats_vs_rugby_penkick",
					"stats_vs_rugby_turnovers",
					"stats_vs_rugby_penalty",
					"stats_vs_rugby_lineouts",
					"stats_vs_rugby_scrums",
					"stats_vs_rugby_yellow",
					"stats_vs_rugby_red"
				},
				new string[] {
					STATS_FIELD_RUGBY_TRIES,
					STATS_FIELD_RUGBY_PENALTY_KICK_MADE,
					STATS_FIELD_RUGBY_TURNOVER_CONCEDED,
					STATS_FIELD_RUGBY_PENALTIES,
					STATS_FIELD_RUGBY_TOUCH_WON,
					STATS_FIELD_RUGBY_SCRUMS_WON,
					STATS_FIELD_RUGBY_YELLOW_CARDS,
					STATS_FIELD_RUGBY_RED_CARDS
				},
				new string[] {
					"",
					STATS_FIELD_RUGBY_PENALTY_KICK_MADE,
					"",
					"",
					STATS_FIELD_RUGBY_TOUCH_WON,
					STATS_FIELD_RUGBY_SCRUMS_WON,
					"",
					""
				},
				new string[] {
					"",
					STATS_FIELD_RUGBY_PENALTY_KICK_ATT,
					"",
					"",
					STATS_FIELD_RUGBY_TOUCH_ATT,
					STATS_FIELD_RUGBY_SCRUMS_ATT,
					"",
					""
				}
			};
		}

		return new List<string[]>();
	}
	/// <summary>
	/// Shooting-percentage labels, only for basketball and handball. Their order matches
	/// SummaryShootingPercentage_getFieldsFromSport index by index: free throws, twos, threes; then
	/// shots, penalties, saves.
	/// </summary>
	public static string[] SummaryShootingPercentage_getLabelsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportBasketball(_sport))
		{
			return new string[] {
				"stats_basketball_ft",
				"stats_basketball_2pt",
				"stats_basketball_3pt"
			};

		}
		else if (BSSports.IsSportHandball(_sport)) 
		{
			return new string[] {
				"stats_handball_shots",
				"stats_handball_penalties",
				"stats_handball_saves"
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// Each entry is two keys joined by "/", for example "ft_made/ft_att". The basketball two-point
	/// entry also counts made threes, as the play cases feed those keys.
	/// </summary>
	public static string[] SummaryShootingPercentage_getFieldsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportBasketball(_sport))
		{
			return new string[] {
				STATS_FIELD_BASKETBALL_FT_MADE+"/"+STATS_FIELD_BASKETBALL_FT_ATT,
				STATS_FIELD_BASKETBALL_2PT_MADE+"/"+STATS_FIELD_BASKETBALL_2PT_ATT,
				STATS_FIELD_BASKETBALL_3PT_MADE+"/"+STATS_FIELD_BASKETBALL_3PT_ATT
			};
		}
		else if (BSSports.IsSportHandball(_sport)) 
		{
			return new string[] {
				STATS_FIELD_HANDBALL_SHOT_MADE+"/"+STATS_FIELD_HANDBALL_SHOT_ATT,
				STATS_FIELD_HANDBALL_PENALTY_MADE+"/"+STATS_FIELD_HANDBALL_PENALTY_ATT,
				STATS_FIELD_HANDBALL_GOAL_SAVES+"/"+STATS_FIELD_HANDBALL_GOAL_SHOTS
			};
		}
		
		return new string[] {};
	}

	/// <summary>
	/// Win/loss labels, eight each for soccer, basketball, handball and rugby, matched by index to
	/// WinLossComparison_getFieldsFromSport. Football has no branch here and gets an empty array.
	/// </summary>
	public static string[] WinLossComparison_getLabelsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport)) // Soccer
		{
			return new string[] {
				"stats_heat_result_winloss_sum",
				"stats_team_goals",
				"stats_team_goals_allowed",
				"stats_soccer_shot_att",
				"stats_soccer_shot_on_target",
				"stats_soccer_corners",
				"stats_soccer_saves",
				"stats_soccer_offsides"
			};
		} 
		else if (BSSports.IsSportBasketball(_sport)) // Basketball
		{
			return new string[] {
				"stats_heat_result_winloss_sum",
				"stats_team_points",
				"stats_team_points_allowed",
				"stats_basketball_ft",
				"stats_basketball_shots",
				"stats_basketball_assists",
				"stats_basketball_rebounds",
				"stats_basketball_turnovers"
			};
		} 
		else if (BSSports.IsSportHandball(_sport)) // Handball
		{
			return new string[] {
				"stats_heat_result_winloss_sum",
				"stats_team_points",
				"stats_team_points_allowed",
				"stats_handball_shots",
				"stats_handball_penalties",
				"stats_handball_saves",
				"stats_handball_turnovers",
				"stats_handball_sanctions"
			};
			
		} 
		else if (BSSports.IsSportRugby(_sport)) // Rugby
		{
			return new string[] {
				"stats_heat_result_winloss_sum",
				"stats_team_points",
				"stats_team_points_allowed",
				"stats_rugby_tries",
				"stats_rugby_kicks",
				"stats_rugby_penalties",
				"stats_rugby_lineouts",
				"stats_rugby_scrums"
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// Every branch starts with the literals "rank", "pts" and "pts_allowed", which equal the
	/// STATS_FIELD_* constants of the same names. The remaining entries mix single keys with
	/// "made/att" pairs.
	/// </summary>
	public static string[] WinLossComparison_getFieldsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport)) // Soccer
		{
			return new string[] {
				"rank", // team league rank
				"pts", // match points
				"pts_allowed", // match points allowed
				STATS_FIELD_SOCCER_SHOT_ATT,
				STATS_FIELD_SOCCER_SHOT_ONGOAL,
				STATS_FIELD_SOCCER_CORNER_KICKS,
				STATS_FIELD_SOCCER_GOAL_SAVES,
				STATS_FIELD_SOCCER_OFFSIDES
			};
		} 
		else if (BSSports.IsSportBasketball(_sport)) // Basketball
		{
			return new string[] {
				"rank", // team league rank
				"pts", // match points
				"pts_allowed", // match points allowed
				STATS_FIELD_BASKETBALL_FT_MADE+"/"+STATS_FIELD_BASKETBALL_FT_ATT,
				STATS_FIELD_BASKETBALL_2PT_MADE+"/"+STATS_FIELD_BASKETBALL_2PT_ATT,
				STATS_FIELD_BASKETBALL_ASSISTS,
				STATS_FIELD_BASKETBALL_RBD,
				STATS_FIELD_BASKETBALL_TURNOVERS
			};
		} 
		else if (BSSports.IsSportHandball(_sport)) // Handball
		{
			return new string[] {
				"rank", // team league rank
				"pts", // match points
				"pts_allowed", // match points allowed
				STATS_FIELD_HANDBALL_SHOT_MADE+"/"+STATS_FIELD_HANDBALL_SHOT_ATT,
				STATS_FIELD_HANDBALL_PENALTY_MADE+"/"+STATS_FIELD_HANDBALL_PENALTY_ATT,
				STATS_FIELD_HANDBALL_GOAL_SAVES+"/"+STATS_FIELD_HANDBALL_GOAL_SHOTS,
				STATS_FIELD_HANDBALL_TURNOVERS,
				STATS_FIELD_HANDBALL_SANCTIONS
			};
			
		} 
		else if (BSSports.IsSportRugby(_sport)) // Rugby
		{
			return new string[] {
				"rank", // team league rank
				"pts", // match points
				"pts_allowed", // match points allowed
				STATS_FIELD_RUGBY_TRIES,
				STATS_FIELD_RUGBY_KICK_MADE+"/"+STATS_FIELD_RUGBY_KICK_ATT,
				STATS_FIELD_RUGBY_PENALTIES,
				STATS_FIELD_RUGBY_TOUCH_WON+"/"+STATS_FIELD_RUGBY_TOUCH_ATT,
				STATS_FIELD_RUGBY_SCRUMS_WON+"/"+STATS_FIELD_RUGBY_SCRUMS_ATT
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// Labels for the individual summary, three per sport, matched by index to
	/// SummaryIndividual_getFieldsFromSport.
	/// </summary>
	public static string[] SummaryIndividual_getLabelsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport)) // Soccer
		{
			return new string[] {
				"stats_soccer_shot_rate",
				"stats_team_summary_avg_goals",
				"stats_soccer_avg_ass"
			};
		} 
		else if (BSSports.IsSportBasketball(_sport)) // Basketball
		{
			return new string[] {
				"stats_team_summary_avg_pts",
				"stats_basketball_avg_rbd",
				"stats_basketball_avg_ass"
			};
		} 
		else if (BSSports.IsSportHandball(_sport)) // Handball
		{
			return new string[] {
				"stats_team_summary_avg_pts",
				"stats_handball_shots",
				"stats_handball_penalties"
			};
			
		} 
		else if (BSSports.IsSportRugby(_sport)) // Rugby
		{
			return new string[] {
				"stats_team_summary_avg_pts",
				"stats_rugby_tries",
				"stats_rugby_penalties"
			};
		}
		else if (BSSports.IsSportFootball(_sport)) // Football
		{
			return new string[] {
				"stats_football_pass_td",
				"stats_football_rush_td",
				"stats_football_rec_td"
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// The soccer and handball entries include "/" pairs, for example "shot_ongoal/shot_att"; the
	/// others are single keys.
	/// </summary>
	public static string[] SummaryIndividual_getFieldsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport)) // Soccer
		{
			return new string[] {
				STATS_FIELD_SOCCER_SHOT_ONGOAL+"/"+STATS_FIELD_SOCCER_SHOT_ATT,
				STATS_FIELD_PTS, // matach points
				STATS_FIELD_SOCCER_ASSISTS
			};
		} 
		else if (BSSports.IsSportBasketball(_sport)) // Basketball
		{
			return new string[] {
				STATS_FIELD_PTS, // points
				STATS_FIELD_BASKETBALL_RBD, // avg reb
				STATS_FIELD_BASKETBALL_ASSISTS
				};
		} 
		else if (BSSports.IsSportHandball(_sport)) // Handball
		{
			return new string[] {
				STATS_FIELD_PTS,
				STATS_FIELD_HANDBALL_SHOT_MADE+"/"+STATS_FIELD_HANDBALL_SHOT_ATT,
				STATS_FIELD_HANDBALL_PENALTY_MADE+"/"+STATS_FIELD_HANDBALL_PENALTY_ATT
			};
			
		} 
		else if (BSSports.IsSportRugby(_sport)) // Rugby
		{
			// The rugby tries and penalties entries are plain counts with no denominator.
			return new string[] {
				STATS_FIELD_PTS,
				STATS_FIELD_RUGBY_TRIES,
				STATS_FIELD_RUGBY_PENALTIES
			};
		}
		else if (BSSports.IsSportFootball(_sport)) // Football
		{
			return new string[] {
				STATS_FIELD_FOOTBALL_PASS_TDS,
				STATS_FIELD_FOOTBALL_RUSH_TDS,
				STATS_FIELD_FOOTBALL_REC_TDS
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// Labels for the per-game maximums. Rugby has two entries and every other listed sport has
	/// three, matching SummaryMax_getFieldsFromSport.
	/// </summary>
	public static string[] SummaryMax_getLabelsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport)) // Soccer
		{
			return new string[] {
				"stats_game_result_summary_max_goals",
				"stats_game_result_summary_max_shots",
				"stats_game_result_summary_max_shots_on_target"
			};
		} 
		else if (BSSports.IsSportBasketball(_sport)) // Basketball
		{
			return new string[] {
				"stats_game_result_summary_max_pts",
				"stats_game_result_summary_max_rebounds",
				"stats_game_result_summary_max_assists"
			};
		} 
		else if (BSSports.IsSportHandball(_sport)) // Handball
		{
			return new string[] {
				"stats_game_result_summary_max_pts",
				"stats_game_result_summary_max_shots",
				"stats_game_result_summary_max_assists"
			};
			
		} 
		else if (BSSports.IsSportRugby(_sport)) // Rugby
		{
			return new string[] {
				"stats_game_result_summary_max_rugby_tries",
				"stats_game_result_summary_max_rugby_kicks"
			};
		}
		else if (BSSports.IsSportFootball(_sport)) // Football
		{
			return new string[] {
				"stats_game_results_summary_max_football_pass_tds",
				"stats_game_results_summary_max_football_rush_tds",
				"stats_game_results_summary_max_football_rec_tds"
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// Single keys only, with no "/" pairs, in the same order as the labels.
	/// </summary>
	public static string[] SummaryMax_getFieldsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport)) // Soccer
		{
			return new string[] {
				STATS_FIELD_PTS,
				STATS_FIELD_SOCCER_SHOT_ATT,
				STATS_FIELD_SOCCER_SHOT_ONGOAL
			};
		} 
		else if (BSSports.IsSportBasketball(_sport)) // Basketball
		{
			return new string[] {
				STATS_FIELD_PTS,
				STATS_FIELD_BASKETBALL_RBD,
				STATS_FIELD_BASKETBALL_ASSISTS
				};
		} 
		else if (BSSports.IsSportHandball(_sport)) // Handball
		{
			return new string[] {
				STATS_FIELD_PTS,
				STATS_FIELD_HANDBALL_SHOT_ATT,
				STATS_FIELD_HANDBALL_ASSISTS
			};
			
		} 
		else if (BSSports.IsSportRugby(_sport)) // Rugby
		{
			return new string[] {
				STATS_FIELD_RUGBY_TRIES,
				STATS_FIELD_RUGBY_PENALTY_KICK_MADE
			};
		}
		else if (BSSports.IsSportFootball(_sport)) // Football
		{
			return new string[] {
				STATS_FIELD_FOOTBALL_PASS_TDS,
				STATS_FIELD_FOOTBALL_RUSH_TDS,
				STATS_FIELD_FOOTBALL_REC_TDS
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// Team offense labels, matched by index to SummaryOffense_getFieldsFromSport. The basketball
	/// "shots" label sits at the index of the 2pt_made key.
	/// </summary>
	public static string[] SummaryOffense_getLabelsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport)) // Soccer
		{
			return new string[] {
				"stats_soccer_goals",
				"stats_soccer_shot_att",
				"stats_soccer_shot_on_target",
				"stats_soccer_corners",
				"stats_soccer_freekicks",
				"stats_soccer_penaltykicks",
				"stats_soccer_offsides"
			};
		} 
		else if (BSSports.IsSportBasketball(_sport)) // Basketball
		{
			return new string[] {
				"stats_team_summary_avg_pts",
				"stats_basketball_ft",
				"stats_basketball_shots",
				"stats_basketball_assists",
				"stats_basketball_rbd_o",
				"stats_basketball_turnovers"
			};
		} 
		else if (BSSports.IsSportHandball(_sport)) // Handball
		{
			return new string[] {
				"stats_team_summary_avg_pts",
				"stats_handball_shots",
				"stats_handball_penalties",
				"stats_handball_assists",
				"stats_handball_turnovers"
			};
			
		} 
		else if (BSSports.IsSportRugby(_sport)) // Rugby
		{
			return new string[] {
				"stats_team_summary_avg_pts",
				"stats_rugby_tries",
				"stats_rugby_kicks",
				"stats_rugby_dropped_goals",
				"stats_rugby_lineouts",
				"stats_rugby_scrums"
			};
		}
		else if (BSSports.IsSportFootball(_sport)) // Football
		{
			return new string[] {
				"stats_football_pass_yds",
				"stats_football_pass_tds",
				"stats_football_rush_att",
				"stats_football_rush_yds",
				"stats_football_rush_tds",
				"stats_football_rec_yds",
				"stats_football_rec_tds"
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// The rugby entries use made/att and won/att pairs. The basketball 2pt_made entry also counts
	/// made threes.
	/// </summary>
	public static string[] SummaryOffense_getFieldsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport)) // Soccer
		{
			return new string[] {
				STATS_FIELD_PTS,
				STATS_FIELD_SOCCER_SHOT_ATT,
				STATS_FIELD_SOCCER_SHOT_ONGOAL,
				STATS_FIELD_SOCCER_CORNER_KICKS,
				STATS_FIELD_SOCCER_FREE_KICKS,
				STATS_FIELD_SOCCER_PENALTY_ATT,
				STATS_FIELD_SOCCER_OFFSIDES
			};
		} 
		else if (BSSports.IsSportBasketball(_sport)) // Basketball
		{
			return new string[] {
				STATS_FIELD_PTS, // points
				STATS_FIELD_BASKETBALL_FT_MADE, // ft
				STATS_FIELD_BASKETBALL_2PT_MADE,
				STATS_FIELD_BASKETBALL_ASSISTS,
				STATS_FIELD_BASKETBALL_RBD_O,
				STATS_FIELD_BASKETBALL_TURNOVERS
				};
		} 
		else if (BSSports.IsSportHandball(_sport)) // Handball
		{
			return new string[] {
				STATS_FIELD_PTS,
				STATS_FIELD_HANDBALL_SHOT_MADE,
				STATS_FIELD_HANDBALL_PENALTY_MADE,
				STATS_FIELD_HANDBALL_ASSISTS,
				STATS_FIELD_HANDBALL_TURNOVERS
			};
			
		} 
		else if (BSSports.IsSportRugby(_sport)) // Rugby
		{
			return new string[] {
				STATS_FIELD_PTS,
				STATS_FIELD_RUGBY_TRIES,
				STATS_FIELD_RUGBY_KICK_MADE+"/"+STATS_FIELD_RUGBY_KICK_ATT,
				STATS_FIELD_RUGBY_DROPPED_KICK_MADE+"/"+STATS_FIELD_RUGBY_DROPPED_KICK_ATT,
				STATS_FIELD_RUGBY_TOUCH_WON+"/"+STATS_FIELD_RUGBY_TOUCH_ATT,
				STATS_FIELD_RUGBY_SCRUMS_WON+"/"+STATS_FIELD_RUGBY_SCRUMS_ATT
			};
		}
		else if (BSSports.IsSportFootball(_sport)) // Football
		{
			return new string[] {
				STATS_FIELD_FOOTBALL_PASS_YDS,
				STATS_FIELD_FOOTBALL_PASS_TDS,
				STATS_FIELD_FOOTBALL_RUSH_ATT,
				STATS_FIELD_FOOTBALL_RUSH_YDS,
				STATS_FIELD_FOOTBALL_RUSH_TDS,
				STATS_FIELD_FOOTBALL_REC_YARDS,
				STATS_FIELD_FOOTBALL_REC_TDS
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// Team defense labels, matched by index to SummaryDefense_getFieldsFromSport.
	/// </summary>
	public static string[] SummaryDefense_getLabelsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport)) // Soccer
		{
			return new string[] {
				"stats_soccer_goals_allowed",
				"stats_soccer_saves",
				"stats_soccer_fouls",
				"stats_soccer_yellow_card",
				"stats_soccer_red_card"
			};
		} 
		else if (BSSports.IsSportBasketball(_sport)) // Basketball
		{
			return new string[] {
				"stats_team_points_allowed",
				"stats_basketball_steals",
				"stats_basketball_blocks",
				"stats_basketball_fouls"
			};
		} 
		else if (BSSports.IsSportHandball(_sport)) // Handball
		{
			return new string[] {
				"stats_team_points_allowed",
				"stats_handball_saves",
				"stats_handball_steals",
				"stats_handball_sanctions"
			};
			
		} 
		else if (BSSports.IsSportRugby(_sport)) // Rugby
		{
			return new string[] {
				"stats_team_points_allowed",
				"stats_rugby_lineouts_stolen",
				"stats_rugby_scrums_stolen",
				"stats_rugby_penalties",
				"stats_rugby_yellow",
				"stats_rugby_red"
			};
		}
		else if (BSSports.IsSportFootball(_sport)) // Football
		{
			return new string[] {
				"stats_football_tackles",
				"stats_football_sacks",
				"stats_football_int",
				"stats_football_safeties",
				"stats_football_forced_fum",
				"stats_football_fumble_rec",
				"stats_football_blocked_fg",
				"stats_football_blocked_punt"
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// Every branch except football starts with pts_allowed.
	/// </summary>
	public static string[] SummaryDefense_getFieldsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport)) // Soccer
		{
			return new string[] {
				STATS_FIELD_PTS_ALLOWED,
				STATS_FIELD_SOCCER_GOAL_SAVES,
				STATS_FIELD_SOCCER_FOULS,
				STATS_FIELD_SOCCER_YELLOW_CARD,
				STATS_FIELD_SOCCER_RED_CARD
			};
		} 
		else if (BSSports.IsSportBasketball(_sport)) // Basketball
		{
			return new string[] {
				STATS_FIELD_PTS_ALLOWED,
				STATS_FIELD_BASKETBALL_STEALS,
				STATS_FIELD_BASKETBALL_BLOCKS,
				STATS_FIELD_BASKETBALL_FOULS
				};
		} 
		else if (BSSports.IsSportHandball(_sport)) // Handball
		{
			return new string[] {
				STATS_FIELD_PTS_ALLOWED,
				STATS_FIELD_HANDBALL_GOAL_SAVES,
				STATS_FIELD_HANDBALL_STEALS,
				STATS_FIELD_HANDBALL_SANCTIONS
			};
			
		} 
		else if (BSSports.IsSportRugby(_sport)) // Rugby
		{
			// The rugby lineout and scrum rows read the defense keys that, in this class, only
			// ProcessPlayForStats_opponent writes.
			return new string[] {
				STATS_FIELD_PTS_ALLOWED,
				STATS_FIELD_RUGBY_TOUCH_DEFENSE_WON+"/"+STATS_FIELD_RUGBY_TOUCH_DEFENSE_ATT,
				STATS_FIELD_RUGBY_SCRUMS_DEFENSE_WON+"/"+STATS_FIELD_RUGBY_SCRUMS_DEFENSE_ATT,
				STATS_FIELD_RUGBY_PENALTIES,
				STATS_FIELD_RUGBY_YELLOW_CARDS,
				STATS_FIELD_RUGBY_RED_CARDS
			};
		}
		else if (BSSports.IsSportFootball(_sport)) // Football
		{
			return new string[] {
				STATS_FIELD_FOOTBALL_TACKLES,
				STATS_FIELD_FOOTBALL_SACKS,
				STATS_FIELD_FOOTBALL_INTERCEPTIONS,
				STATS_FIELD_FOOTBALL_SAFETIES,
				STATS_FIELD_FOOTBALL_FORCED_FUMBLES,
				STATS_FIELD_FOOTBALL_FUMBLE_RECOVERIES,
				STATS_FIELD_FOOTBALL_FG_BLOCK,
				STATS_FIELD_FOOTBALL_PUNT_BLOCKS
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// Individual offense labels. Football's extra first label, "stats_football_pass", lines up
	/// with the pass_comp/pass_att pair.
	/// </summary>
	public static string[] SummaryOffenseIndividual_getLabelsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport)) // Soccer
		{
			return new string[] {
				"stats_soccer_goals",
				"stats_soccer_shot_att",
				"stats_soccer_shot_on_target",
				"stats_soccer_corners",
				"stats_soccer_offsides"
			};
		} 
		else if (BSSports.IsSportBasketball(_sport)) // Basketball
		{
			return new string[] {
				"stats_team_summary_avg_pts",
				"stats_basketball_ft",
				"stats_basketball_shots",
				"stats_basketball_assists",
				"stats_basketball_rbd_o",
				"stats_basketball_turnovers"
			};
		} 
		else if (BSSports.IsSportHandball(_sport)) // Handball
		{
			return new string[] {
				"stats_team_summary_avg_pts",
				"stats_handball_shots",
				"stats_handball_penalties",
				"stats_handball_assists",
				"stats_handball_turnovers"
			};
			
		} 
		else if (BSSports.IsSportRugby(_sport)) // Rugby
		{
			return new string[] {
				"stats_team_summary_avg_pts",
				"stats_rugby_tries",
				"stats_rugby_kicks",
				"stats_rugby_dropped_goals"
			};
		}
		else if (BSSports.IsSportFootball(_sport)) // Football
		{
			return new string[] {
				"stats_football_pass",
				"stats_football_pass_yds",
				"stats_football_pass_tds",
				"stats_football_rush_att",
				"stats_football_rush_yds",
				"stats_football_rush_tds",
				"stats_football_rec_yds",
				"stats_football_rec_tds"
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// Same order as the labels. Rugby's kick and drop-goal entries are made/att pairs.
	/// </summary>
	public static string[] SummaryOffenseIndividual_getFieldsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport)) // Soccer
		{
			return new string[] {
				STATS_FIELD_PTS,
				STATS_FIELD_SOCCER_SHOT_ATT,
				STATS_FIELD_SOCCER_SHOT_ONGOAL,
				STATS_FIELD_SOCCER_CORNER_KICKS,
				STATS_FIELD_SOCCER_OFFSIDES
			};
		} 
		else if (BSSports.IsSportBasketball(_sport)) // Basketball
		{
			return new string[] {
				STATS_FIELD_PTS, // points
				STATS_FIELD_BASKETBALL_FT_MADE, // ft
				STATS_FIELD_BASKETBALL_2PT_MADE,
				STATS_FIELD_BASKETBALL_ASSISTS,
				STATS_FIELD_BASKETBALL_RBD_O,
				STATS_FIELD_BASKETBALL_TURNOVERS
				};
		} 
		else if (BSSports.IsSportHandball(_sport)) // Handball
		{
			return new string[] {
				STATS_FIELD_PTS,
				STATS_FIELD_HANDBALL_SHOT_MADE,
				STATS_FIELD_HANDBALL_PENALTY_MADE,
				STATS_FIELD_HANDBALL_ASSISTS,
				STATS_FIELD_HANDBALL_TURNOVERS
			};
			
		} 
		else if (BSSports.IsSportRugby(_sport)) // Rugby
		{
			return new string[] {
				STATS_FIELD_PTS,
				STATS_FIELD_RUGBY_TRIES,
				STATS_FIELD_RUGBY_KICK_MADE+"/"+STATS_FIELD_RUGBY_KICK_ATT,
				STATS_FIELD_RUGBY_DROPPED_KICK_MADE+"/"+STATS_FIELD_RUGBY_DROPPED_KICK_ATT
			};
		}
		else if (BSSports.IsSportFootball(_sport)) // Football
		{
			return new string[] {
				STATS_FIELD_FOOTBALL_PASS_COMP+"/"+STATS_FIELD_FOOTBALL_PASS_ATT,
				STATS_FIELD_FOOTBALL_PASS_YDS,
				STATS_FIELD_FOOTBALL_PASS_TDS,
				STATS_FIELD_FOOTBALL_RUSH_ATT,
				STATS_FIELD_FOOTBALL_RUSH_YDS,
				STATS_FIELD_FOOTBALL_RUSH_TDS,
				STATS_FIELD_FOOTBALL_REC_YARDS,
				STATS_FIELD_FOOTBALL_REC_TDS
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// Individual defense labels. These are the team-defense rows without pts_allowed, and rugby
	/// also drops the lineout and scrum rows; football's list is identical to the team one.
	/// </summary>
	public static string[] SummaryDefenseIndividual_getLabelsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport)) // Soccer
		{
			return new string[] {
				"stats_soccer_saves",
				"stats_soccer_fouls",
				"stats_soccer_yellow_card",
				"stats_soccer_red_card"
			};
		} 
		else if (BSSports.IsSportBasketball(_sport)) // Basketball
		{
			return new string[] {
				"stats_basketball_steals",
				"stats_basketball_blocks",
				"stats_basketball_fouls"
			};
		} 
		else if (BSSports.IsSportHandball(_sport)) // Handball
		{
			return new string[] {
				"stats_handball_saves",
				"stats_handball_steals",
				"stats_handball_sanctions"
			};
		} 
		else if (BSSports.IsSportRugby(_sport)) // Rugby
		{
			return new string[] {
				"stats_rugby_penalties",
				"stats_rugby_yellow",
				"stats_rugby_red"
			};
		}
		else if (BSSports.IsSportFootball(_sport)) // Football
		{
			return new string[] {
				"stats_football_tackles",
				"stats_football_sacks",
				"stats_football_int",
				"stats_football_safeties",
				"stats_football_forced_fum",
				"stats_football_fumble_rec",
				"stats_football_blocked_fg",
				"stats_football_blocked_punt"
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// Single keys only, in the same order as SummaryDefenseIndividual_getLabelsFromSport.
	/// </summary>
	public static string[] SummaryDefenseIndividual_getFieldsFromSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport)) // Soccer
		{
			return new string[] {
				STATS_FIELD_SOCCER_GOAL_SAVES,
				STATS_FIELD_SOCCER_FOULS,
				STATS_FIELD_SOCCER_YELLOW_CARD,
				STATS_FIELD_SOCCER_RED_CARD
			};
		} 
		else if (BSSports.IsSportBasketball(_sport)) // Basketball
		{
			return new string[] {
				STATS_FIELD_BASKETBALL_STEALS,
				STATS_FIELD_BASKETBALL_BLOCKS,
				STATS_FIELD_BASKETBALL_FOULS
				};
		} 
		else if (BSSports.IsSportHandball(_sport)) // Handball
		{
			return new string[] {
				STATS_FIELD_HANDBALL_GOAL_SAVES,
				STATS_FIELD_HANDBALL_STEALS,
				STATS_FIELD_HANDBALL_SANCTIONS
			};
		} 
		else if (BSSports.IsSportRugby(_sport)) // Rugby
		{
			return new string[] {
				STATS_FIELD_RUGBY_PENALTIES,
				STATS_FIELD_RUGBY_YELLOW_CARDS,
				STATS_FIELD_RUGBY_RED_CARDS
			};
		}
		else if (BSSports.IsSportFootball(_sport)) // Football
		{
			return new string[] {
				STATS_FIELD_FOOTBALL_TACKLES,
				STATS_FIELD_FOOTBALL_SACKS,
				STATS_FIELD_FOOTBALL_INTERCEPTIONS,
				STATS_FIELD_FOOTBALL_SAFETIES,
				STATS_FIELD_FOOTBALL_FORCED_FUMBLES,
				STATS_FIELD_FOOTBALL_FUMBLE_RECOVERIES,
				STATS_FIELD_FOOTBALL_FG_BLOCK,
				STATS_FIELD_FOOTBALL_PUNT_BLOCKS
			};
		}

		return new string[] {};
	}

	/// <summary>
	/// Returns a new list of exactly four strings: code, calculation, first key and second key.
	/// Each suffix is joined to its key with one "_", and only when ISString.IsEmpty reports it
	/// non-empty. For example, ("stats_ind_handball_red", "single", "sanctions", "red", "", "")
	/// gives that code, "single", "sanctions_red" and "".
	/// </summary>
	public static List<string> StatSheetCreateColumn(string _trCode, string _calculation, string _field1, string _field1Suffix, string _field2, string _field2Suffix)
	{
		// The parameters are value copies of the caller's strings, so appending here does not
		// change any variable the caller passed.
		if (!ISString.IsEmpty(_field1Suffix))
		{
			_field1 += "_" + _field1Suffix;
		}
		if (!ISString.IsEmpty(_field2Suffix))
		{
			_field2 += "_" + _field2Suffix;
		}

		// Only a value's position tells these four strings apart, so the Add order must not
		// change.
		List<string> column = new List<string>();
		column.Add(_trCode);
		column.Add(_calculation);
		column.Add(_field1);
		column.Add(_field2);

		return column;
	}

}
