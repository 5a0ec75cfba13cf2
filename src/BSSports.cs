/*
 * Static lookup tables describing how each BSApp.Sport behaves. They give its sport group and the
 * number of players on court. They say which features apply: substitutions, fouls, sanctions,
 * timeouts and target locations. They also supply the string codes offered for play details and
 * playing positions. Lists are built anew on each call, so a caller changing one affects no other
 * caller. Unknown inputs fall back to 0, an empty list or an empty string instead of throwing.
 */
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------------------------------------
// BSSports : simple class to store information about diferent sport. 
//-------------------------------------------------------------------------------------

// input values for specific sports
public class BSSports
{
	/// <summary>
	/// Kinds of extra input a play can ask for. GetPlayInputValues returns choice codes only for
	/// the list kinds. none, number_time, the football yard counts and the basketball free-throw
	/// counts fall through to an empty list.
	/// </summary>
	public enum AdditionalInputValue {
		none,
		number_time,
		basketball_shot_type,
		soccer_shot_type,
		football_number_yds,
		handball_offense,
		handball_turnover,
		handball_foul_sanction,
		handball_foul_origin,
		football_number_fg_yds,
		football_incompleted_pass,
		football_missed_kick,
		football_2pt_fail,
		football_2pt_make,
		football_flag,
		football_2pt_defense,
		football_safety,
		football_kickoff,
		football_punt,
		soccer_corner_side,
		basketball_ft_number_att,
		basketball_ft_number_count,
		basketball_turnover,
		football_number_pr_yards,
		rugby_penalty,
		rugby_ball_forward,
		rugby_turnover,
		football_number_punt_yards
	};

	/// <summary>
	/// The group tests go through BSApp.GetGroupFromSport, so they cover whatever sports BSApp maps
	/// to that group. The SportHas* methods below instead name individual sports.
	/// </summary>
	public static bool IsSportSoccer(BSApp.Sport _sport)
	{
		return (BSApp.GetGroupFromSport(_sport) == BSApp.SportGroup.soccer);
	}

	public static bool IsSportBasketball(BSApp.Sport _sport)
	{
		return (BSApp.GetGroupFromSport(_sport) == BSApp.SportGroup.basketball);
	}

	public static bool IsSportHandball(BSApp.Sport _sport)
	{
		return (BSApp.GetGroupFromSport(_sport) == BSApp.SportGroup.handball);
	}

	public static bool IsSportFootball(BSApp.Sport _sport)
	{
		return (BSApp.GetGroupFromSport(_sport) == BSApp.SportGroup.football);
	}

	public static bool IsSportRugby(BSApp.Sport _sport)
	{
		return (BSApp.GetGroupFromSport(_sport) == BSApp.SportGroup.rugby);
	}

	/// <summary>
	/// Exact per-sport counts: football7 and footballflag both give 7, and rugbyleague gives 13.
	/// Any sport not listed reaches the final return 0.
	/// </summary>
	public static int GetNbPlayersOnCourtForSport(BSApp.Sport _sport)
	{
		switch(_sport)
		{
		case BSApp.Sport.soccer:
			return 11;

		case BSApp.Sport.soccer3:
			return 3;
		case BSApp.Sport.soccer5:
			return 5;
		case BSApp.Sport.soccer7:
			return 7;
		case BSApp.Sport.soccer9:
			return 9;

		case BSApp.Sport.basketball:
			return 5;
		case BSApp.Sport.basketball3:
			return 3;

		case BSApp.Sport.handball:
			return 7;

		case BSApp.Sport.football:
			return 11;
		case BSApp.Sport.football7:
			return 7;
		case BSApp.Sport.footballflag:
			return 7;

		case BSApp.Sport.rugby:
			return 15;
		case BSApp.Sport.rugbyleague:
			return 13;
		case BSApp.Sport.rugby7:
			return 7;
		}
		return 0;
	}

	/// <summary>
	/// Each case builds a new list whose order is fixed as written. football_kickoff and
	/// football_punt return the same two codes. Kinds without a case return a new empty list, so
	/// callers can always iterate the result.
	/// </summary>
	public static List<string> GetPlayInputValues(BSSports.AdditionalInputValue _type)
	{
		switch(_type)
		{
		case BSSports.AdditionalInputValue.basketball_shot_type:
			List<string> basketballList = new List<string>();
			basketballList.Add("layup");
			basketballList.Add("dunk");
			basketballList.Add("jumpshot");
			return basketballList;

		case BSSports.AdditionalInputValue.soccer_shot_type:
			List<string> soccerList = new List<string>();
			soccerList.Add("kick");
			soccerList.Add("head");
			return soccerList;

		case BSSports.AdditionalInputValue.handball_offense:
			List<string> handball = new List<string>();
			handball.Add("half_court");
			handball.Add("fastbreak_direct");
			return handball;

		case BSSports.AdditionalInputValue.handball_turnover:
			List<string> handballTO = new List<string>();
			handballTO.Add("travel");
			handballTO.Add("double_dribble");
			handballTO.Add("kick");
			handballTO.Add("bad_pass");
			handballTO.Add("steal");
			handballTO.Add("charge");
			handballTO.Add("crossing");
			handballTO.Add("foul");
			return handballTO;

		case BSSports.AdditionalInputValue.handball_foul_sanction:
			List<string> handballFoulSan = new List<string>();
			handballFoulSan.Add("yellow");
			handballFoulSan.Add("suspension");
			handballFoulSan.Add("red");
			handballFoulSan.Add("blue");
			return handballFoulSan;

		case BSSports.AdditionalInputValue.handball_foul_origin:
			List<string> handballFoulOr = new List<string>();
			handballFoulOr.Add("unsportsmanlike");
			handballFoulOr.Add("assault");
			handballFoulOr.Add("faulty_sub");
			return handballFoulOr;

		case BSSports.AdditionalInputValue.football_incompleted_pass:
			List<string> inpasses = new List<string>();
			inpasses.Add("inaccurate");
			inpasses.Add("thow_away");
			inpasses.Add("deflected");
			inpasses.Add("spiked");
			return inpasses;

		case BSSports.AdditionalInputValue.football_missed_kick:
			List<string> missedkick = new List<string>();
			missedkick.Add("short");
			missedkick.Add("wide_left");
			missedkick.Add("wide_right");
			return missedkick;

		case BSSports.AdditionalInputValue.football_2pt_fail:
			List<string> missed2pt = new List<string>();
			missed2pt.Add("incomplete_pass");
			missed2pt.Add("delected_pass");
			missed2pt.Add("complete_short");
			missed2pt.Add("rushed_short");
			missed2pt.Add("intercepted");
			return missed2pt;

		case BSSports.AdditionalInputValue.football_2pt_make:
			List<string> made2pt = new List<string>();
			made2pt.Add("completed_pass");
			made2pt.Add("rush");
			return made2pt;

		case BSSports.AdditionalInputValue.football_2pt_defense:
			List<string> def2pt = new List<string>();
			def2pt.Add("intercepted");
			def2pt.Add("fumble_recovery");
			return def2pt;

		// Fifteen flag codes, the longest list after basketball_turnover's eleven and
		// rugby_penalty's fourteen.
		case BSSports.AdditionalInputValue.football_flag:
			List<string> footballflag = new List<string>();
			footballflag.Add("holding_offense");
			footballflag.Add("holding_defense");
			footballflag.Add("false_start");
			footballflag.Add("offsides");
			footballflag.Add("neutral_zone");
			footballflag.Add("offenseive_pi");
			footballflag.Add("defensive_pi");
			footballflag.Add("facemask");
			footballflag.Add("personal_foul");
			footballflag.Add("illegal_touching");
			footballflag.Add("intentional_grounding");
			footballflag.Add("delay_game");
			footballflag.Add("roughing_passer");
			footballflag.Add("roughing_kicker");
			footballflag.Add("12_players");
			return footballflag;

		case BSSports.AdditionalInputValue.football_safety:
			List<string> safetylist = new List<string>();
			safetylist.Add("sacked");
			safetylist.Add("fumbled_out");
			safetylist.Add("bad_snap");
			safetylist.Add("tfl");
			safetylist.Add("throw_away");
			return safetylist;

		case BSSports.AdditionalInputValue.football_kickoff:
			List<string> kickoff = new List<string>();
			kickoff.Add("touchback");
			kickoff.Add("oob");
			return kickoff;

		case BSSports.AdditionalInputValue.football_punt:
			List<string> punt = new List<string>();
			punt.Add("touchback");
			punt.Add("oob");
			return punt;

		case BSSports.AdditionalInputValue.soccer_corner_side:
			List<string> cornerside = new List<string>();
			cornerside.Add("left");
			cornerside.Add("right");
			return cornerside;

		case BSSports.AdditionalInputValue.basketball_turnover:
			List<string> tolist = new List<string>();
			tolist.Add("steal");
			tolist.Add("out_of_bounds");
			tolist.Add("double_dribble");
			tolist.Add("traveling");
			tolist.Add("backcourt");
			tolist.Add("3sec");
			tolist.Add("5sec");
			tolist.Add("shot_clock");
			tolist.Add("illegal_screen");
			tolist.Add("offensive_foul");
			tolist.Add("technical_foul");
			return tolist;

		// Fourteen penalty codes, the largest of these lists.
		case BSSports.AdditionalInputValue.rugby_penalty:
			List<string> rugbyPenalty = new List<string>();
			rugbyPenalty.Add("no_ball_release");
			rugbyPenalty.Add("no_tackled_release");
			rugbyPenalty.Add("side_entrance");
			rugbyPenalty.Add("illegal_collapse");
			rugbyPenalty.Add("scrum_infringements");
			rugbyPenalty.Add("offside");
			rugbyPenalty.Add("tackling_infringements");
			rugbyPenalty.Add("violent_play");
			rugbyPenalty.Add("ball_throwing");
			rugbyPenalty.Add("tackling_without_ball");
			rugbyPenalty.Add("obstruction");
			rugbyPenalty.Add("no_retreat");
			rugbyPenalty.Add("unsportsmanlike_conduct");
			rugbyPenalty.Add("other_decisions");
			return rugbyPenalty;

		case BSSports.AdditionalInputValue.rugby_ball_forward:
			List<string> rugbyBallForward = new List<string>();
			rugbyBallForward.Add("throwing");
			rugbyBallForward.Add("knocking");
			return rugbyBallForward;

		case BSSports.AdditionalInputValue.rugby_turnover:
			List<string> bloodyrugby = new List<string>();
			bloodyrugby.Add("bad_pass");
			bloodyrugby.Add("kick");
			return bloodyrugby;
		}
		return new List<string>();
	}

	/// <summary>
	/// Only the five soccer sports and handball return true; basketball, football and rugby sports
	/// return false.
	/// </summary>
	public static bool SportHasTargetLocation(BSApp.Sport _sport)
	{
		if (_sport == BSApp.Sport.soccer || _sport == BSApp.Sport.soccer3 || _sport == BSApp.Sport.soccer5 || _sport == BSApp.Sport.soccer7
			|| _sport == BSApp.Sport.soccer9 || _sport == BSApp.Sport.handball) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Football, football7 and footballflag are not named, so they return false, as does any sport
	/// not listed.
	/// </summary>
	public static bool SportHasSub(BSApp.Sport _sport)
	{
		if (_sport == BSApp.Sport.soccer || _sport == BSApp.Sport.soccer3 || _sport == BSApp.Sport.soccer5 || _sport == BSApp.Sport.soccer7
			|| _sport == BSApp.Sport.soccer9 || _sport == BSApp.Sport.basketball || _sport == BSApp.Sport.basketball3 || _sport == BSApp.Sport.handball
			|| _sport == BSApp.Sport.rugby || _sport == BSApp.Sport.rugbyleague || _sport == BSApp.Sport.rugby7) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only the soccer and basketball sports return true; handball, football and rugby return false
	/// here.
	/// </summary>
	public static bool SportHasFouls(BSApp.Sport _sport)
	{
		if (_sport == BSApp.Sport.soccer || _sport == BSApp.Sport.soccer3 || _sport == BSApp.Sport.soccer5 || _sport == BSApp.Sport.soccer7
			|| _sport == BSApp.Sport.soccer9 || _sport == BSApp.Sport.basketball || _sport == BSApp.Sport.basketball3) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Soccer, rugby and handball sports return true; basketball and football sports return false.
	/// </summary>
	public static bool SportHasSanctions(BSApp.Sport _sport)
	{
		if (_sport == BSApp.Sport.soccer || _sport == BSApp.Sport.soccer3 || _sport == BSApp.Sport.soccer5 || _sport == BSApp.Sport.soccer7
			|| _sport == BSApp.Sport.soccer9 || _sport == BSApp.Sport.rugby || _sport == BSApp.Sport.rugbyleague || _sport == BSApp.Sport.rugby7 || _sport == BSApp.Sport.handball) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// True only for the basketball, handball and football sports, which among the listed sports
	/// leaves out soccer and rugby.
	/// </summary>
	public static bool SportHasTimeouts(BSApp.Sport _sport)
	{
		if (_sport == BSApp.Sport.basketball || _sport == BSApp.Sport.basketball3 || _sport == BSApp.Sport.handball
			|| _sport == BSApp.Sport.football || _sport == BSApp.Sport.football7 || _sport == BSApp.Sport.footballflag) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Chooses by sport group, not exact sport, so every sport in a group gets the same list. A
	/// sport outside the five groups returns an empty list.
	/// </summary>
	public static List<string> GetPlayingPositionsForSport(BSApp.Sport _sport)
	{
		if (BSSports.IsSportSoccer(_sport))
		{
			// -------- SOCCER ---------
			List<string> soccerPositions = new List<string>();
			soccerPositions.Add("soccer_cf");
			soccerPositions.Add("soccer_lw");
			soccerPositions.Add("soccer_ss");
			soccerPositions.Add("soccer_rw");

			soccerPositions.Add("soccer_am");
			soccerPositions.Add("soccer_lm");
			soccerPositions.Add("soccer_cm");
			soccerPositions.Add("soccer_rm");

			soccerPositions.Add("soccer_dm");
			soccerPositions.Add("soccer_lwb");
			soccerPositions.Add("soccer_rwb");

			soccerPositions.Add("soccer_lb");
			soccerPositions.Add("soccer_cb");
			soccerPositions.Add("soccer_rb");
			soccerPositions.Add("soccer_sw");

			// Goalkeeper code last; GetPlayingPositionType maps it, with handball_gk, to "goal
			// keeper".
			soccerPositions.Add("soccer_gk");
			return soccerPositions;
		}
		else if (BSSports.IsSportBasketball(_sport))
		{
			// -------- BASKET -------
			List<string> baskPositions = new List<string>();
			baskPositions.Add("basketball_pg");
			baskPositions.Add("basketball_sg");
			baskPositions.Add("basketball_sf");
			baskPositions.Add("basketball_pf");
			baskPositions.Add("basketball_c");
			return baskPositions;
		}
		else if (BSSports.IsSportHandball(_sport))
		{
			// ------- HAND -------
			List<string> handPositions = new List<string>();
			handPositions.Add("handball_lw");
			handPositions.Add("handball_lb");
			handPositions.Add("handball_cb");
			handPositions.Add("handball_rb");
			handPositions.Add("handball_rw");
			handPositions.Add("handball_p");
			handPositions.Add("handball_gk");
			return handPositions;
		}
		else if (BSSports.IsSportFootball(_sport))
		{
			// ------- FOOTBALL ------
			List<string> footPositions = new List<string>();
			// The first ten football codes are offense, the next nine defense and the last three
			// special teams, matching the blocks in GetPlayingPositionType.
			footPositions.Add("football_qb");
			footPositions.Add("football_eb");
			footPositions.Add("football_fb");
			footPositions.Add("football_wr");
			footPositions.Add("football_te");
			footPositions.Add("football_lt");
			footPositions.Add("football_lg");
			footPositions.Add("football_c");
			footPositions.Add("football_rg");
			footPositions.Add("football_rt");

			footPositions.Add("football_re");
			footPositions.Add("football_dt");
			footPositions.Add("football_le");
			footPositions.Add("football_rolb");
			footPositions.Add("football_mlb");
			footPositions.Add("football_lolb");
			footPositions.Add("football_cb");
			footPositions.Add("football_fs");
			footPositions.Add("football_ss");

			footPositions.Add("football_p");
			footPositions.Add("football_k");
			footPositions.Add("football_ls");
			return footPositions;
		}
		else if (BSSports.IsSportRugby(_sport))
		{
			// ------ RUGBY -------
			List<string> rugbyPositions = new List<string>();
			// Fifteen codes, the same as the rugby count in GetNbPlayersOnCourtForSport; the first
			// eight map to "forwards" and the last seven to "backs".
			rugbyPositions.Add("rugby_loose");
			rugbyPositions.Add("rugby_hooker");
			rugbyPositions.Add("rugby_tight");
			rugbyPositions.Add("rugby_lock4");
			rugbyPositions.Add("rugby_lock5");
			rugbyPositions.Add("rugby_flanker6");
			rugbyPositions.Add("rugby_flanker7");
			rugbyPositions.Add("rugby_eight");
			rugbyPositions.Add("rugby_scrum");
			rugbyPositions.Add("rugby_flyhalf");
			rugbyPositions.Add("rugby_wing11");
			rugbyPositions.Add("rugby_incenter");
			rugbyPositions.Add("rugby_outcenter");
			rugbyPositions.Add("rugby_wing14");
			rugbyPositions.Add("rugby_fullback");
			return rugbyPositions;
		}

		return new List<string>();
	}

	/// <summary>
	/// Maps a position code to a category label by exact, case-sensitive match. Basketball codes,
	/// and soccer and handball codes other than the goalkeepers, return "". An unrecognised
	/// spelling such as "Soccer_GK" also returns "".
	/// </summary>
	public static string GetPlayingPositionType(string _position)
	{
		switch(_position)
		{
		case "soccer_gk":
		case "handball_gk":
			return "goal keeper";

		case "football_qb":
		case "football_eb":
		case "football_fb":
		case "football_wr":
		case "football_te":
		case "football_lt":
		case "football_lg":
		case "football_c":
		case "football_rg":
		case "football_rt":
			return "offense";

		case "football_re":
		case "football_dt":
		case "football_le":
		case "football_rolb":
		case "football_mlb":
		case "football_lolb":
		case "football_cb":
		case "football_fs":
		case "football_ss":
			return "defense";

		case "football_p":
		case "football_k":
		case "football_ls":
			return "special teams";

		case "rugby_loose":
		case "rugby_hooker":
		case "rugby_tight":
		case "rugby_lock4":
		case "rugby_lock5":
		case "rugby_flanker6":
		case "rugby_flanker7":
		case "rugby_eight":
			return "forwards";

		case "rugby_scrum":
		case "rugby_flyhalf":
		case "rugby_wing11":
		case "rugby_incenter":
		case "rugby_outcenter":
		case "rugby_wing14":
		case "rugby_fullback":
			return "backs";
		}
		return "";
	}

	/// <summary>
	/// Court layout values named by sport; empty is the first value, 0, and so the default of an
	/// unset field.
	/// </summary>
	public enum CourtLocation {
		empty,
		basketball,
		basketball_2pt,
		basketball_3pt,
		soccer,
		soccer_goal,
		soccer_goal_out_only,
		soccer_goal_w_out,
		handball_full,
		handball_half,
		handball_goal,
		handball_goal_inside,
		rugby_full
	};
};
