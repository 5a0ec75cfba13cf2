/*
 * Defines the string identifiers for plays in soccer, basketball, handball, football and rugby,
 * groups some of them into three static lists, and maps an identifier to the points it adds. The
 * lists and the switch in GetPtsForPlay refer to the constants by name, so changing a constant's
 * value changes every lookup built on it. SCORING_PLAYS and GetPtsForPlay cover the same 26
 * identifiers in the same order, and SHOT_MADE is a subset of SCORING_PLAYS. The only state is the
 * three static lists, and the members can be called in any order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Holds only static members, so it is never instantiated. Const strings are copied into any
/// compiled code that reads them, so a changed value reaches those readers only after they are
/// rebuilt.
/// </summary>
public class BSEventMgtHeatPlayConstants
{
    /// <summary>
    /// Soccer identifiers. Each value is lower case with a sport prefix and is matched as an exact,
    /// case-sensitive string, so a differently cased or padded id matches nothing here.
    /// </summary>
    public const string PLAY_ID_SOCCER_SHOT_SCORED = "soccer_shot_scored";
    public const string PLAY_ID_SOCCER_SHOT_MISSED_OUT = "soccer_shot_missed_out";
    public const string PLAY_ID_SOCCER_SHOT_PENALTY_SCORED = "soccer_shot_penalty_scored";
    public const string PLAY_ID_SOCCER_SHOT_PENALTY_MISSED = "soccer_shot_penalty_missed";
    public const string PLAY_ID_SOCCER_UPCOMING_CORNER = "soccer_upcoming_corner";
    public const string PLAY_ID_SOCCER_UPCOMING_DIRECT_FREEKICK = "soccer_upcoming_direct_freekick";
    public const string PLAY_ID_SOCCER_UPCOMING_PENALTY = "soccer_upcoming_penalty";
    public const string PLAY_ID_SOCCER_OFFSIDE = "soccer_offside";
    public const string PLAY_ID_SOCCER_SHOT_MISSED_ONGOAL = "soccer_shot_missed_ongoal";
    public const string PLAY_ID_SOCCER_SHOT_MISSED_BLOCKED = "soccer_shot_missed_blocked";
    public const string PLAY_ID_SOCCER_SHOT_PENALTY_SAVED = "soccer_shot_penalty_saved";
    /// <summary>
    /// This is the one identifier without a sport prefix. It is in none of the lists and scores 0.
    /// </summary>
    public const string PLAY_ID_SUBSTITUTION = "substitution";
    public const string PLAY_ID_SOCCER_FOUL = "soccer_foul";
    public const string PLAY_ID_SOCCER_YELLOW_CARD = "soccer_yellow_card";
    public const string PLAY_ID_SOCCER_RED_CARD = "soccer_red_card";
    public const string PLAY_ID_SOCCER_ASSIST = "soccer_assist";
    public const string PLAY_ID_SOCCER_UPCOMING_INDIRECT_FREEKICK = "soccer_upcoming_indirect_freekick";
    public const string PLAY_ID_SOCCER_TACKLE = "soccer_tackle";

    /// <summary>
    /// Basketball identifiers. The _ASSIST variants of made shots are separate ids, and each
    /// appears next to its plain made id in SCORING_PLAYS, SHOT_MADE and the points switch, so a
    /// new variant must be added to all three to be treated the same.
    /// </summary>
    public const string PLAY_ID_BASKETBALL_2PT_MADE = "basketball_2pt_made";
    public const string PLAY_ID_BASKETBALL_2PT_MISSED = "basketball_2pt_missed";
    public const string PLAY_ID_BASKETBALL_3PT_MADE = "basketball_3pt_made";
    public const string PLAY_ID_BASKETBALL_3PT_MISSED = "basketball_3pt_missed";
    public const string PLAY_ID_BASKETBALL_FREETHROW_MADE = "basketball_freethrow_made";
    public const string PLAY_ID_BASKETBALL_FREETHROW_MISSED = "basketball_freethrow_missed";
    public const string PLAY_ID_BASKETBALL_REBOUND_OFF = "basketball_rebound_off";
    public const string PLAY_ID_BASKETBALL_TURNOVER = "basketball_turnover";
    public const string PLAY_ID_BASKETBALL_2PT_BLOCKED = "basketball_2pt_blocked";
    public const string PLAY_ID_BASKETBALL_REBOUND_DEF = "basketball_rebound_def";
    public const string PLAY_ID_BASKETBALL_3PT_BLOCKED = "basketball_3pt_blocked";
    public const string PLAY_ID_BASKETBALL_STEAL = "basketball_steal";
    public const string PLAY_ID_BASKETBALL_ASSIST = "basketball_assist";
    public const string PLAY_ID_BASKETBALL_FOUL = "basketball_foul";
    public const string PLAY_ID_BASKETBALL_O_FOUL = "basketball_o_foul";
    public const string PLAY_ID_BASKETBALL_2PT_MISSED_BLOCKED = "basketball_2pt_missed_blocked";
    public const string PLAY_ID_BASKETBALL_3PT_MISSED_BLOCKED = "basketball_3pt_missed_blocked";
    public const string PLAY_ID_BASKETBALL_2PT_MADE_ASSIST = "basketball_2pt_made_assist";
    public const string PLAY_ID_BASKETBALL_3PT_MADE_ASSIST = "basketball_3pt_made_assist";
    public const string PLAY_ID_BASKETBALL_TECHNICAL = "basketball_technical";

    /// <summary>
    /// Handball identifiers. Only the two scored ids carry points, 1 each.
    /// </summary>
    public const string PLAY_ID_HANDBALL_SHOT_SCORED = "handball_shot_scored";
    public const string PLAY_ID_HANDBALL_SHOT_MISSED = "handball_shot_missed";
    public const string PLAY_ID_HANDBALL_PENALTY_SCORED = "handball_penalty_scored";
    public const string PLAY_ID_HANDBALL_PENALTY_MISSED = "handball_penalty_missed";
    public const string PLAY_ID_HANDBALL_TURNOVER = "handball_turnover";
    public const string PLAY_ID_HANDBALL_SHOT_SAVED = "handball_shot_saved";
    public const string PLAY_ID_HANDBALL_SHOT_BLOCKED = "handball_shot_blocked";
    public const string PLAY_ID_HANDBALL_PENALTY_SAVED = "handball_penalty_saved";
    public const string PLAY_ID_HANDBALL_STEAL = "handball_steal";
    public const string PLAY_ID_HANDBALL_SANCTION = "handball_sanction";
    public const string PLAY_ID_HANDBALL_ASSIST = "handball_assist";

    /// <summary>
    /// Football identifiers, continued in the next block. Every id ending in _td scores 6 in
    /// GetPtsForPlay, while plain plays such as PLAY_ID_FOOTBALL_RUSH or PLAY_ID_FOOTBALL_PUNT
    /// score 0.
    /// </summary>
    public const string PLAY_ID_FOOTBALL_PASS_COMPLETE = "football_pass_complete";
    public const string PLAY_ID_FOOTBALL_PASS_INCOMPLETE = "football_pass_incomplete";
    public const string PLAY_ID_FOOTBALL_PASS_TD = "football_pass_td";
    public const string PLAY_ID_FOOTBALL_RUSH = "football_rush";
    public const string PLAY_ID_FOOTBALL_RUSH_TD = "football_rush_td";
    public const string PLAY_ID_FOOTBALL_XP_MAKE = "football_xp_make";
    public const string PLAY_ID_FOOTBALL_XP_MISS = "football_xp_miss";
    public const string PLAY_ID_FOOTBALL_2PC_MAKE = "football_2pc_make";
    public const string PLAY_ID_FOOTBALL_2PC_FAIL = "football_2pc_fail";
    public const string PLAY_ID_FOOTBALL_FG_MAKE = "football_fg_make";
    public const string PLAY_ID_FOOTBALL_FG_MISS = "football_fg_miss";
    public const string PLAY_ID_FOOTBALL_PUNT = "football_punt";
    public const string PLAY_ID_FOOTBALL_KICKOFF = "football_kickoff";
    public const string PLAY_ID_FOOTBALL_TOD = "football_tod";
    public const string PLAY_ID_FOOTBALL_FUMBLE = "football_fumble";
    public const string PLAY_ID_FOOTBALL_FUMBLE_FORCED = "football_fumble_forced";
    public const string PLAY_ID_FOOTBALL_FUMBLE_TD = "football_fumble_td";
    public const string PLAY_ID_FOOTBALL_FUMBLE_RECOVERED = "football_fumble_recovered";

    /// <summary>
    /// In this block, PLAY_ID_FOOTBALL_2PC_DEFENSIVE and PLAY_ID_FOOTBALL_SAFETY are the only ids
    /// without a _td suffix that score, worth 2 each.
    /// </summary>
    public const string PLAY_ID_FOOTBALL_SACK = "football_sack";
    public const string PLAY_ID_FOOTBALL_INT = "football_int";
    public const string PLAY_ID_FOOTBALL_INT_TD = "football_int_td";
    public const string PLAY_ID_FOOTBALL_FG_BLOCKED_RET = "football_fg_blocked_ret";
    public const string PLAY_ID_FOOTBALL_FG_BLOCKED_TD = "football_fg_blocked_td";
    public const string PLAY_ID_FOOTBALL_FG_BLOCKED = "football_fg_blocked";
    public const string PLAY_ID_FOOTBALL_XP_BLOCK = "football_xp_block";
    public const string PLAY_ID_FOOTBALL_2PC_DEFENSIVE = "football_2pc_defensive";
    public const string PLAY_ID_FOOTBALL_SAFETY = "football_safety";
    public const string PLAY_ID_FOOTBALL_KICK_RET_TD = "football_kick_ret_td";
    public const string PLAY_ID_FOOTBALL_KICKOFF_RETURNED = "football_kickoff_returned";
    public const string PLAY_ID_FOOTBALL_PUNT_RET_TD = "football_punt_ret_td";
    public const string PLAY_ID_FOOTBALL_PUNT_RET = "football_punt_ret";
    public const string PLAY_ID_FOOTBALL_PUNT_BLOCKED_TD = "football_punt_blocked_td";
    public const string PLAY_ID_FOOTBALL_PUNT_BLOCKED = "football_punt_blocked";
    public const string PLAY_ID_FOOTBALL_TACKLE = "football_tackle";
    public const string PLAY_ID_FOOTBALL_FLAG = "football_flag";


    /// <summary>
    /// Rugby identifiers. Four of them score: try 5, conversion kick 3 fewer than that at 2,
    /// dropped goal 3 and penalty kick 3. The kick-to-touch pair scores nothing.
    /// </summary>
    public const string PLAY_ID_RUGBY_TRY = "rugby_try";
    public const string PLAY_ID_RUGBY_CONVERSION_KICK_MADE = "rugby_conversion_kick_made";
    public const string PLAY_ID_RUGBY_CONVERSION_KICK_MISSED = "rugby_conversion_kick_missed";
    public const string PLAY_ID_RUGBY_DROPPED_GOAL_MADE = "rugby_dropped_goal_made";
    public const string PLAY_ID_RUGBY_DROPPED_GOAL_MISSED = "rugby_dropped_goal_missed";
    public const string PLAY_ID_RUGBY_PENALTY = "rugby_penalty";
    public const string PLAY_ID_RUGBY_PENALTY_KICK_MADE = "rugby_penalty_kick_made";
    public const string PLAY_ID_RUGBY_PENALTY_KICK_MISSED = "rugby_penalty_kick_missed";
    public const string PLAY_ID_RUGBY_PENALTY_KICK_TO_TOUCH_MADE = "rugby_penalty_kick_to_touch_made";
    public const string PLAY_ID_RUGBY_PENALTY_KICK_TO_TOUCH_MISSED = "rugby_penalty_kick_to_touch_missed";
    public const string PLAY_ID_RUGBY_SCRUM_WON = "rugby_scrum_won";
    public const string PLAY_ID_RUGBY_SCRUM_LOST = "rugby_scrum_lost";
    public const string PLAY_ID_RUGBY_TOUCH_WON = "rugby_touch_won";
    public const string PLAY_ID_RUGBY_TOUCH_LOST = "rugby_touch_lost";
    public const string PLAY_ID_RUGBY_BALL_FORWARD = "rugby_ball_forward";
    public const string PLAY_ID_RUGBY_TURNOVER = "rugby_turnover";
    public const string PLAY_ID_RUGBY_PENALTY_DEFENSE = "rugby_penalty_defense";
    public const string PLAY_ID_RUGBY_YELLOWCARD = "rugby_yellowcard";
    public const string PLAY_ID_RUGBY_REDCARD = "rugby_redcard";
    public const string PLAY_ID_RUGBY_TACKLE_MADE = "rugby_tackle_made";
    public const string PLAY_ID_RUGBY_TACKLE_MISSED = "rugby_tackle_missed";

    /// <summary>
    /// Lists every identifier for which GetPtsForPlay returns a non-zero value, in the same order
    /// as its cases. A membership test here and a points lookup agree only while both are edited
    /// together. The list is a mutable static field shared by all callers, and Contains compares
    /// strings ordinally.
    /// </summary>
    public static List<string> SCORING_PLAYS = new List<string>()
    {
        PLAY_ID_SOCCER_SHOT_SCORED,
        PLAY_ID_SOCCER_SHOT_PENALTY_SCORED,
        PLAY_ID_BASKETBALL_2PT_MADE,
        PLAY_ID_BASKETBALL_3PT_MADE,
        PLAY_ID_BASKETBALL_FREETHROW_MADE,
        PLAY_ID_BASKETBALL_2PT_MADE_ASSIST,
        PLAY_ID_BASKETBALL_3PT_MADE_ASSIST,
        PLAY_ID_HANDBALL_SHOT_SCORED,
        PLAY_ID_HANDBALL_PENALTY_SCORED,
        PLAY_ID_FOOTBALL_PASS_TD,
        PLAY_ID_FOOTBALL_RUSH_TD,
        PLAY_ID_FOOTBALL_XP_MAKE,
        PLAY_ID_FOOTBALL_2PC_MAKE,
        PLAY_ID_FOOTBALL_FG_MAKE,
        PLAY_ID_FOOTBALL_FUMBLE_TD,
        PLAY_ID_FOOTBALL_INT_TD,
        PLAY_ID_FOOTBALL_FG_BLOCKED_TD,
        PLAY_ID_FOOTBALL_2PC_DEFENSIVE,
        PLAY_ID_FOOTBALL_SAFETY,
        PLAY_ID_FOOTBALL_KICK_RET_TD,
        PLAY_ID_FOOTBALL_PUNT_RET_TD,
        PLAY_ID_FOOTBALL_PUNT_BLOCKED_TD,
        PLAY_ID_RUGBY_TRY,
        PLAY_ID_RUGBY_CONVERSION_KICK_MADE,
        PLAY_ID_RUGBY_DROPPED_GOAL_MADE,
        PLAY_ID_RUGBY_PENALTY_KICK_MADE
    };

    /// <summary>
    /// Made shots. This list is a subset of SCORING_PLAYS and has no entries in common with
    /// SHOT_MISSED. It holds no football ids. The soccer penalty, basketball free throw and rugby
    /// dropped goal score but are not listed, while the handball penalty is included.
    /// </summary>
    public static List<string> SHOT_MADE = new List<string>()
    {
        PLAY_ID_SOCCER_SHOT_SCORED,
        PLAY_ID_BASKETBALL_2PT_MADE,
        PLAY_ID_BASKETBALL_3PT_MADE,
        PLAY_ID_BASKETBALL_2PT_MADE_ASSIST,
        PLAY_ID_BASKETBALL_3PT_MADE_ASSIST,
        PLAY_ID_HANDBALL_SHOT_SCORED,
        PLAY_ID_HANDBALL_PENALTY_SCORED,
        PLAY_ID_RUGBY_CONVERSION_KICK_MADE,
        PLAY_ID_RUGBY_PENALTY_KICK_MADE
    };

    /// <summary>
    /// Missed, saved or blocked attempts, each of which scores 0. The handball penalty appears here
    /// as both missed and saved, which mirrors its made entry above. Soccer penalty misses and
    /// saves, basketball free-throw misses and rugby dropped-goal misses are not listed.
    /// </summary>
    public static List<string> SHOT_MISSED = new List<string>()
    {
        PLAY_ID_SOCCER_SHOT_MISSED_OUT,
        PLAY_ID_SOCCER_SHOT_MISSED_ONGOAL,
        PLAY_ID_SOCCER_SHOT_MISSED_BLOCKED,
        PLAY_ID_BASKETBALL_2PT_MISSED,
        PLAY_ID_BASKETBALL_3PT_MISSED,
        PLAY_ID_BASKETBALL_2PT_BLOCKED,
        PLAY_ID_BASKETBALL_3PT_BLOCKED,
        PLAY_ID_BASKETBALL_2PT_MISSED_BLOCKED,
        PLAY_ID_BASKETBALL_3PT_MISSED_BLOCKED,
        PLAY_ID_HANDBALL_SHOT_MISSED,
        PLAY_ID_HANDBALL_PENALTY_MISSED,
        PLAY_ID_HANDBALL_SHOT_SAVED,
        PLAY_ID_HANDBALL_SHOT_BLOCKED,
        PLAY_ID_HANDBALL_PENALTY_SAVED,
        PLAY_ID_RUGBY_CONVERSION_KICK_MISSED,
        PLAY_ID_RUGBY_PENALTY_KICK_MISSED
    };

    /// <summary>
    /// Returns the points credited for one play, or 0 for any id without a case, which covers
    /// misses, non-scoring events, unknown strings and null. For example,
    /// "basketball_3pt_made_assist" returns 3, "football_fumble_td" returns 6, "rugby_try" returns
    /// 5 and "soccer_offside" returns 0.
    /// </summary>
    public static int GetPtsForPlay(string _playId)
    {
        // Starting at 0 lets an unmatched id fall through the switch and return 0 without a
        // default branch.
        int ret = 0;
        // A switch on a string uses exact ordinal equality. A null argument matches no case and
        // does not throw.
        switch (_playId) {
            // Soccer goals count 1 whether they come from open play or a penalty.
            case PLAY_ID_SOCCER_SHOT_SCORED:
                ret = 1; break;
            case PLAY_ID_SOCCER_SHOT_PENALTY_SCORED:
                ret = 1; break;
            // A made basketball shot gives the same points with or without the assist suffix, so
            // 2pt_made and 2pt_made_assist both return 2.
            case PLAY_ID_BASKETBALL_2PT_MADE:
                ret = 2; break;
            case PLAY_ID_BASKETBALL_3PT_MADE:
                ret = 3; break;
            case PLAY_ID_BASKETBALL_FREETHROW_MADE:
                ret = 1; break;
            case PLAY_ID_BASKETBALL_2PT_MADE_ASSIST:
                ret = 2; break;
            case PLAY_ID_BASKETBALL_3PT_MADE_ASSIST:
                ret = 3; break;
            case PLAY_ID_HANDBALL_SHOT_SCORED:
                ret = 1; break;
            case PLAY_ID_HANDBALL_PENALTY_SCORED:
                ret = 1; break;
            // PLAY_ID_FOOTBALL_XP_MAKE is a separate play worth 1. A pass_td followed by xp_make
            // therefore totals 7 across two calls, and one followed by 2pc_make totals 8.
            case PLAY_ID_FOOTBALL_PASS_TD:
                ret = 6; break;
            case PLAY_ID_FOOTBALL_RUSH_TD:
                ret = 6; break;
            case PLAY_ID_FOOTBALL_XP_MAKE:
                ret = 1; break;
            case PLAY_ID_FOOTBALL_2PC_MAKE:
                ret = 2; break;
            case PLAY_ID_FOOTBALL_FG_MAKE:
                ret = 3; break;
            case PLAY_ID_FOOTBALL_FUMBLE_TD:
                ret = 6; break;
            case PLAY_ID_FOOTBALL_INT_TD:
                ret = 6; break;
            case PLAY_ID_FOOTBALL_FG_BLOCKED_TD:
                ret = 6; break;
            // The defensive conversion and the safety both return 2, the only football scores in
            // their value range besides 2pc_make.
            case PLAY_ID_FOOTBALL_2PC_DEFENSIVE:
                ret = 2; break;
            case PLAY_ID_FOOTBALL_SAFETY:
                ret = 2; break;
            case PLAY_ID_FOOTBALL_KICK_RET_TD:
                ret = 6; break;
            case PLAY_ID_FOOTBALL_PUNT_RET_TD:
                ret = 6; break;
            case PLAY_ID_FOOTBALL_PUNT_BLOCKED_TD:
                ret = 6; break;
            // A try and its made conversion are two plays, so 5 + 2 = 7 over two calls. A missed
            // conversion returns 0 and leaves the total at 5.
            case PLAY_ID_RUGBY_TRY:
                ret = 5; break;
            case PLAY_ID_RUGBY_CONVERSION_KICK_MADE:
                ret = 2; break;
            case PLAY_ID_RUGBY_DROPPED_GOAL_MADE:
                ret = 3; break;
            case PLAY_ID_RUGBY_PENALTY_KICK_MADE:
                ret = 3; break;
        }

        // The result is never negative, and 6 is the largest value any case returns.
        return ret;
    }
}
