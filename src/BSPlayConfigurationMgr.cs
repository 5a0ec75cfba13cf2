/*
 * Builds the catalog of recordable plays for each sport as lists of BSPlayConfiguration records,
 * and answers per-play lookups keyed by the action id string those records carry. GetPlaysForSport
 * picks one of five private builders through the BSSports predicates. Each builder creates its
 * list and records anew on every call. The four lookup methods (player label, court location,
 * extra input, opposite-team check) take that same action id plus a small numeric index and fall
 * back to an empty string, CourtLocation.empty, AdditionalInputValue.none or false when nothing
 * matches. Nothing is stored between calls, but builders and lookups must spell each action id
 * identically, or the lookups silently return their defaults.
 */
using System.Collections.Generic;

/// <summary>
/// Provides the play configurations for every sport.
/// </summary>
public class BSPlayConfigurationMgr
{
    #region getter
    /// <summary>
    /// Returns the list of plays for sport.
    /// </summary>
    /// <returns>The list of plays.</returns>
    /// <param name="_sport">Sport.</param>
    public static List<BSPlayConfiguration> GetPlaysForSport(BSApp.Sport _sport)
    {
        // The predicates are tried from top to bottom, and the first one that returns true decides
        // the builder. If a sport value ever satisfied two predicates, the earlier branch would
        // win, so reordering these checks can change which catalog a caller receives. Each branch
        // returns at once, and none of the later checks run after a match.
        if (BSSports.IsSportSoccer(_sport))
            return GetPlaysSoccer();

        if (BSSports.IsSportBasketball(_sport))
            return GetPlaysBasketball();

        if (BSSports.IsSportHandball(_sport))
            return GetPlaysHandball();

        if (BSSports.IsSportFootball(_sport))
            return GetPlaysFootball();

        if (BSSports.IsSportRugby(_sport))
            return GetPlaysRugby();

        // A sport that matches no predicate gets a new, empty list rather than null. Callers can
        // therefore iterate or count the result without a null check; they simply find zero plays
        // to offer for that sport.
        return new List<BSPlayConfiguration>();
    }
    #endregion


    #region job classes
    /// <summary>
    /// Gets the play configurations for the sport Soccer.
    /// </summary>
    /// <returns>The play configurations list.</returns>
    private static List<BSPlayConfiguration> GetPlaysSoccer()
    {
        // The soccer catalog is assembled in insertion order, and callers see the entries in
        // exactly the order of the Add calls below. The list is not sorted by statisticsOrder:
        // entries with 1 come first, then three with 2, then the entries with 0. Any ordering by
        // that field has to be done by whoever reads the list.
        List<BSPlayConfiguration> list = new List<BSPlayConfiguration>();
        // This assist record is not added to the list on its own. It is passed only as the
        // extraPoint of soccer_shot_scored, so callers reach it through that entry. Its action id
        // soccer_assist still has its own case in GetPlayerLblForPlay, which gives a label when
        // the extra point is recorded.
        BSPlayConfiguration assist = new BSPlayConfiguration("blue", //color
                                                             "soccer_assist", //action
                                                             "oncourt", //player1
                                                             "", //player2
                                                             "", //player3
                                                             null, //extraPoint
                                                             "", //playsOnCourtHUD
                                                             2, //points
                                                             0, //offenseOrDefense
                                                             1);//statisticsOrder

        BSPlayConfiguration indirectFreekick = new BSPlayConfiguration("blue", //color
                                                             "soccer_upcoming_indirect_freekick", //action
                                                             "team", //player1
                                                             "", //player2
                                                             "", //player3
                                                             null, //extraPoint
                                                             "", //playsOnCourtHUD
                                                             0, //points
                                                             0, //offenseOrDefense
                                                             0);//statisticsOrder

        BSPlayConfiguration tackle = new BSPlayConfiguration("blue", //color
                                                          "soccer_tackle", //action
                                                          "oncourt", //player1
                                                          "", //player2
                                                          "", //player3
                                                          null, //extraPoint
                                                          "", //playsOnCourtHUD
                                                          0, //points
                                                          2, //offenseOrDefense
                                                          0);//statisticsOrder

        // The player2 selector joins a pool word and, after '|', a position token. The same
        // pattern recurs for goalkeepers, quarterbacks and kickers. Traced through the lookups for
        // "soccer_shot_scored": label index 1 is who_scored and index 2 is who_goalie.
        // IsPlayerOppositeTeam(2, id) is true, matching the _opposite marker. The court locations
        // are soccer and then soccer_goal, and input index 1 is soccer_shot_type.
        list.Add(new BSPlayConfiguration("green", //color
                                         "soccer_shot_scored", //action
                                         "oncourt", //player1
                                         "oncourt_opposite|soccer_gk", //player2
                                         "", //player3
                                         assist, //extraPoint
                                         "", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // Only player1 is set, so there is no second player and no index-2 label for this id. The
        // location lookup still asks for two points: soccer for location 1 and
        // soccer_goal_out_only for location 2. These keep the shot spot and the off-target end
        // point apart.
        list.Add(new BSPlayConfiguration("red", //color
                                         "soccer_shot_missed_out", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // Unlike the open-play goal above, a scored penalty carries no assist extraPoint. It has
        // only one court location, soccer_goal, with no pitch location before it. The goalkeeper
        // selector and the opposite-team answer for index 2 match those of soccer_shot_scored.
        list.Add(new BSPlayConfiguration("green", //color
                                         "soccer_shot_penalty_scored", //action
                                         "oncourt", //player1
                                         "oncourt_opposite|soccer_gk", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // A missed penalty needs only a shooter. Its single court location is
        // soccer_goal_out_only, so GetCourtLocationForPlay(id, 2) falls through to
        // CourtLocation.empty.
        list.Add(new BSPlayConfiguration("red", //color
                                         "soccer_shot_penalty_missed", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // These three "upcoming" entries use the "team" selector instead of an on-court player,
        // score 0 points, and share the "soccer_upcoming" playsOnCourtHUD value. Code that groups
        // plays by that HUD string will see corner, direct free kick and penalty together.
        list.Add(new BSPlayConfiguration("yellow", //color
                                         "soccer_upcoming_corner", //action
                                         "team", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "soccer_upcoming", //playsOnCourtHUD
                                         0, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // Same shape as the corner entry above; only the action id differs, and
        // GetPlayerLblForPlay maps both ids to the who_kick label at index 1.
        list.Add(new BSPlayConfiguration("yellow", //color
                                         "soccer_upcoming_direct_freekick", //action
                                         "team", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "soccer_upcoming", //playsOnCourtHUD
                                         0, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // Third member of the "soccer_upcoming" HUD group; like the other two, it has no court
        // location, no extra input, and no index-2 label.
        list.Add(new BSPlayConfiguration("yellow", //color
                                         "soccer_upcoming_penalty", //action
                                         "team", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "soccer_upcoming", //playsOnCourtHUD
                                         0, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // Offside is the only magenta entry in the soccer list. It sets offenseOrDefense to 1, a
        // value the other soccer entries use only for scored shots.
        list.Add(new BSPlayConfiguration("magenta", //color
                                         "soccer_offside", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         0, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // This entry starts the block whose statisticsOrder is 2; the two entries after it also
        // use 2. It has the goalkeeper selector in player2. The lookups give two court locations,
        // soccer then soccer_goal, and the who_goalie label at index 2.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "soccer_shot_missed_ongoal", //action
                                         "oncourt", //player1
                                         "oncourt_opposite|soccer_gk", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         2));//statisticsOrder

        // A blocked shot names only the shooter. It has one court location, soccer, and the
        // soccer_shot_type input at index 1. IsPlayerOppositeTeam(2, id) returns false because the
        // id is not in that list.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "soccer_shot_missed_blocked", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         2));//statisticsOrder

        // A saved penalty gets the goalkeeper as player2 and soccer_goal as its only court
        // location. It has no extra input, since GetInputValueForPlay has no case for this id.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "soccer_shot_penalty_saved", //action
                                         "oncourt", //player1
                                         "oncourt_opposite|soccer_gk", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         2));//statisticsOrder

        // The action id "substitution" carries no sport prefix. The basketball, handball and rugby
        // builders reuse it verbatim, and only their playsOnCourtHUD values differ. The lookup
        // switches hold one case for it, so every sport gets who_sub_out at index 1 for the
        // "oncourt" player and who_sub_in at index 2 for the "onbench" player.
        list.Add(new BSPlayConfiguration("black", //color
                                         "substitution", //action
                                         "oncourt", //player1
                                         "onbench", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "soccer_substitution", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         0));//statisticsOrder

        // The foul names the fouling player and an opponent. IsPlayerOppositeTeam(2,
        // "soccer_foul") is true, and the index-2 label is who_was_fouled. The HUD value
        // "soccer_foul" is used by no other soccer entry.
        list.Add(new BSPlayConfiguration("black", //color
                                         "soccer_foul", //action
                                         "oncourt", //player1
                                         "oncourt_opposite", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "soccer_foul", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         0));//statisticsOrder

        // Yellow and red cards share the "soccer_sanction" HUD value and use 2 points. Their
        // labels differ: who_yellow here and who_red for the next entry.
        list.Add(new BSPlayConfiguration("yellow", //color
                                         "soccer_yellow_card", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "soccer_sanction", //playsOnCourtHUD
                                         2, //points
                                         0, //offenseOrDefense
                                         0));//statisticsOrder

        // Last soccer entry. It has no court location and no extra input, so its lookups return
        // only the index-1 label.
        list.Add(new BSPlayConfiguration("red", //color
                                         "soccer_red_card", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "soccer_sanction", //playsOnCourtHUD
                                         2, //points
                                         0, //offenseOrDefense
                                         0));//statisticsOrder

        // A new list goes back on every call, so a caller that adds or removes entries does not
        // affect the lists later calls return.
        return list;
    }



    /// <summary>
    /// Gets the play configurations for the sport Basketball.
    /// </summary>
    /// <returns>The play configurations list.</returns>
    private static List<BSPlayConfiguration> GetPlaysBasketball()
    {
        // The basketball catalog is again in insertion order and not sorted by statisticsOrder.
        // rebound_def, with order 3, sits between two entries with order 2.
        List<BSPlayConfiguration> list = new List<BSPlayConfiguration>();
        // One assist record is passed as extraPoint to both basketball_2pt_made and
        // basketball_3pt_made. Its own action id has an index-1 label, who_assist, in
        // GetPlayerLblForPlay.
        BSPlayConfiguration assist = new BSPlayConfiguration("blue", //color
                                                             "basketball_assist", //action
                                                             "oncourt", //player1
                                                             "", //player2
                                                             "", //player3
                                                             null, //extraPoint
                                                             "", //playsOnCourtHUD
                                                             2, //points
                                                             0, //offenseOrDefense
                                                             0);//statisticsOrder

        BSPlayConfiguration blocked2 = new BSPlayConfiguration("blue", //color
                                                               "basketball_2pt_missed_blocked", //action
                                                               "oncourt", //player1
                                                               "oncourt_opposite", //player2
                                                               "", //player3
                                                               null, //extraPoint
                                                               "", //playsOnCourtHUD
                                                               1, //points
                                                               0, //offenseOrDefense
                                                               1);//statisticsOrder

        BSPlayConfiguration blocked3 = new BSPlayConfiguration("blue", //color
                                                               "basketball_3pt_missed_blocked", //action
                                                               "oncourt", //player1
                                                               "oncourt_opposite", //player2
                                                               "", //player3
                                                               null, //extraPoint
                                                               "", //playsOnCourtHUD
                                                               1, //points
                                                               0, //offenseOrDefense
                                                               1);//statisticsOrder

        BSPlayConfiguration pass2ptScored = new BSPlayConfiguration("blue", //color
                                                                    "basketball_2pt_made_assist", //action
                                                                    "oncourt", //player1
                                                                    "oncourt", //player2
                                                                    "", //player3
                                                                    null, //extraPoint
                                                                    "", //playsOnCourtHUD
                                                                    2, //points
                                                                    1, //offenseOrDefense
                                                                    1);//statisticsOrder

        BSPlayConfiguration pass3ptScored = new BSPlayConfiguration("blue", //color
                                                                    "basketball_3pt_made_assist", //action
                                                                    "oncourt", //player1
                                                                    "oncourt", //player2
                                                                    "", //player3
                                                                    null, //extraPoint
                                                                    "", //playsOnCourtHUD
                                                                    2, //points
                                                                    1, //offenseOrDefense
                                                                    1);//statisticsOrder

        BSPlayConfiguration bTechnical = new BSPlayConfiguration("blue", //color
                                                                 "basketball_technical", //action
                                                                 "oncourt", //player1
                                                                 "", //player2
                                                                 "", //player3
                                                                 null, //extraPoint
                                                                 "", //playsOnCourtHUD
                                                                 1, //points
                                                                 0, //offenseOrDefense
                                                                 0);//statisticsOrder

        // A made two-pointer offers the shared assist as its extra point. Its court location 1 is
        // basketball_2pt, and GetInputValueForPlay(id, 1) returns basketball_shot_type. There is
        // no second location, so location 2 gives empty.
        list.Add(new BSPlayConfiguration("green", //color
                                         "basketball_2pt_made", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         assist, //extraPoint
                                         "", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // The miss mirrors the made entry, but in red, with no extra point and offenseOrDefense 0.
        // Lookups still give basketball_2pt and basketball_shot_type, plus the who_shot label in
        // place of who_scored.
        list.Add(new BSPlayConfiguration("red", //color
                                         "basketball_2pt_missed", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // The three-pointer uses the same assist record as the two-pointer.
        // GetCourtLocationForPlay returns basketball_3pt for it. GetInputValueForPlay has no case
        // for any 3pt id, so it returns AdditionalInputValue.none here, unlike the 2pt entries.
        list.Add(new BSPlayConfiguration("green", //color
                                         "basketball_3pt_made", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         assist, //extraPoint
                                         "", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // Same shape as the missed two-pointer; only the court location differs (basketball_3pt),
        // and the extra-input lookup returns none.
        list.Add(new BSPlayConfiguration("red", //color
                                         "basketball_3pt_missed", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // Free throws have no court location case, so both location lookups return
        // CourtLocation.empty. Unlike the made field goals, this entry sets offenseOrDefense to 0
        // and carries no assist.
        list.Add(new BSPlayConfiguration("green", //color
                                         "basketball_freethrow_made", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         2, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // A missed free throw has the who_shot label at index 1 and defaults everywhere else.
        list.Add(new BSPlayConfiguration("red", //color
                                         "basketball_freethrow_missed", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // Rebounds score 0 points and are yellow. This offensive one uses offenseOrDefense 0 and
        // statisticsOrder 1, while the defensive rebound further down uses 1 and 3.
        list.Add(new BSPlayConfiguration("yellow", //color
                                         "basketball_rebound_off", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         0, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // A turnover is the only basketball entry whose extra input is basketball_turnover rather
        // than basketball_shot_type.
        list.Add(new BSPlayConfiguration("magenta", //color
                                         "basketball_turnover", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         0, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // A blocked shot names the shooter as player1 and the blocker, from oncourt_opposite, as
        // player2. IsPlayerOppositeTeam(2, id) is true, the index-2 label is who_block_shot, and
        // the court location is basketball_2pt. statisticsOrder is 2.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "basketball_2pt_blocked", //action
                                         "oncourt", //player1
                                         "oncourt_opposite", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         2));//statisticsOrder

        // This is the only basketball entry with statisticsOrder 3. Placing it here instead of at
        // the end shows that list position and statisticsOrder are independent.
        list.Add(new BSPlayConfiguration("yellow", //color
                                         "basketball_rebound_def", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         0, //points
                                         1, //offenseOrDefense
                                         3));//statisticsOrder

        // The three-point twin of the blocked entry. The location is basketball_3pt, and, as with
        // every 3pt id, the extra-input lookup returns none.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "basketball_3pt_blocked", //action
                                         "oncourt", //player1
                                         "oncourt_opposite", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         2));//statisticsOrder

        // player1 is the player who lost the ball (label who_turnover) and player2 is the opponent
        // who took it (label who_steal). IsPlayerOppositeTeam(2, id) returns true.
        list.Add(new BSPlayConfiguration("magenta", //color
                                         "basketball_steal", //action
                                         "oncourt", //player1
                                         "oncourt_opposite", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         0, //points
                                         1, //offenseOrDefense
                                         2));//statisticsOrder

        // Both fouls share the "basketball_foul" HUD value. This one adds the fouled opponent as
        // player2 (label who_was_fouled, opposite team true), while basketball_o_foul below names
        // only the fouling player and sets offenseOrDefense to 1.
        list.Add(new BSPlayConfiguration("black", //color
                                         "basketball_foul", //action
                                         "oncourt", //player1
                                         "oncourt_opposite", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "basketball_foul", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         2));//statisticsOrder

        // With player2 empty, GetPlayerLblForPlay(id, 2) returns "" and IsPlayerOppositeTeam(2,
        // id) returns false for this id.
        list.Add(new BSPlayConfiguration("black", //color
                                         "basketball_o_foul", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "basketball_foul", //playsOnCourtHUD
                                         1, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // The shared "substitution" id again, with the basketball-specific HUD value; the labels
        // come from the single substitution cases in GetPlayerLblForPlay.
        list.Add(new BSPlayConfiguration("black", //color
                                         "substitution", //action
                                         "oncourt", //player1
                                         "onbench", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "basketball_substitution", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         0));//statisticsOrder

        // Like the other builders, this returns a freshly built list on each call.
        return list;
    }



    /// <summary>
    /// Gets the play configurations for the sport Handball.
    /// </summary>
    /// <returns>The play configurations list.</returns>
    private static List<BSPlayConfiguration> GetPlaysHandball()
    {
        // The handball catalog uses offenseOrDefense 2 for several shot outcomes, unlike soccer
        // and basketball entries, where 2 does not appear in any added entry.
        List<BSPlayConfiguration> list = new List<BSPlayConfiguration>();
        // The handball assist uses 1 point, where the soccer and basketball assists use 2. It is
        // attached only to handball_shot_scored.
        BSPlayConfiguration assist = new BSPlayConfiguration("blue", //color
                                                             "handball_assist", //action
                                                             "oncourt", //player1
                                                             "", //player2
                                                             "", //player3
                                                             null, //extraPoint
                                                             "", //playsOnCourtHUD
                                                             1, //points
                                                             0, //offenseOrDefense
                                                             1);//statisticsOrder

        // A scored shot asks for two court spots, handball_half and then handball_goal_inside, and
        // for handball_offense as input 1. The goalkeeper in player2 gives label who_goalie and a
        // true opposite-team answer for index 2.
        list.Add(new BSPlayConfiguration("green", //color
                                         "handball_shot_scored", //action
                                         "oncourt", //player1
                                         "oncourt_opposite|handball_gk", //player2
                                         "", //player3
                                         assist, //extraPoint
                                         "", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // Missed shots keep two court locations, handball_half then handball_goal (not
        // goal_inside). They name no goalkeeper, so index 2 has no label and no opposite-team
        // flag.
        list.Add(new BSPlayConfiguration("red", //color
                                         "handball_shot_missed", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         2, //offenseOrDefense
                                         1));//statisticsOrder

        // A scored penalty skips the half-court spot: location 1 is already handball_goal_inside
        // and location 2 is empty. It has no extra input.
        list.Add(new BSPlayConfiguration("green", //color
                                         "handball_penalty_scored", //action
                                         "oncourt", //player1
                                         "oncourt_opposite|handball_gk", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // A missed penalty gives handball_goal as location 1 and nothing else beyond its who_shot
        // label.
        list.Add(new BSPlayConfiguration("red", //color
                                         "handball_penalty_missed", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         2, //offenseOrDefense
                                         1));//statisticsOrder

        // The turnover draws player1 from "all" rather than "oncourt", the same selector the
        // sanction entry uses. Its extra input is handball_turnover.
        list.Add(new BSPlayConfiguration("magenta", //color
                                         "handball_turnover", //action
                                         "all", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // A saved shot combines the half-court and goal spots (handball_half, then handball_goal)
        // with the goalkeeper as player2. Its statisticsOrder of 2 groups it with the blocked and
        // saved entries after it.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "handball_shot_saved", //action
                                         "oncourt", //player1
                                         "oncourt_opposite|handball_gk", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         2, //offenseOrDefense
                                         2));//statisticsOrder

        // A blocked shot has the half-court location only and names no blocker, so index 2 yields
        // "" and false. Input 1 is still handball_offense.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "handball_shot_blocked", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         2, //offenseOrDefense
                                         2));//statisticsOrder

        // A saved penalty uses handball_goal as its only location and the goalkeeper as player2.
        // It has no extra input case.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "handball_penalty_saved", //action
                                         "oncourt", //player1
                                         "oncourt_opposite|handball_gk", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         2, //offenseOrDefense
                                         2));//statisticsOrder

        // player1 loses the ball (label who_turnover) and player2, an opponent, takes it (label
        // who_steal, opposite team true). This handball steal sets offenseOrDefense to 1.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "handball_steal", //action
                                         "oncourt", //player1
                                         "oncourt_opposite", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         1, //offenseOrDefense
                                         2));//statisticsOrder

        // The sanction is the handball entry with two extra inputs: handball_foul_sanction for
        // index 1 and handball_foul_origin for index 2. A caller asking for both in turn gets a
        // non-none value each time.
        list.Add(new BSPlayConfiguration("black", //color
                                         "handball_sanction", //action
                                         "all", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "handball_sanction", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         0));//statisticsOrder

        // The shared "substitution" id with the handball HUD value.
        list.Add(new BSPlayConfiguration("black", //color
                                         "substitution", //action
                                         "oncourt", //player1
                                         "onbench", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "handball_substitution", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         0));//statisticsOrder

        // Returns a new list on every call.
        return list;
    }


    /// <summary>
    /// Gets the play configurations for the sport Football.
    /// </summary>
    /// <returns>The play configurations list.</returns>
    private static List<BSPlayConfiguration> GetPlaysFootball()
    {
        // The football catalog mixes several selector styles. "all" with an optional '|' position,
        // "oncourt|football_k", "team", and forms with '!' followed by offense or defense. The '!'
        // suffix never combines with '|' in one selector here.
        List<BSPlayConfiguration> list = new List<BSPlayConfiguration>();
        // This record is reached only as the extraPoint of football_fumble. Its player1 starts
        // with all_opposite, and IsPlayerOppositeTeam(1, "football_fumble_forced") lists it, so
        // the forcing player comes from the other team. Its index-1 label is who_fum_forced.
        BSPlayConfiguration fumbleForced = new BSPlayConfiguration("blue", //color
                                                                   "football_fumble_forced", //action
                                                                   "all_opposite!defense", //player1
                                                                   "", //player2
                                                                   "", //player3
                                                                   null, //extraPoint
                                                                   "", //playsOnCourtHUD
                                                                   0, //points
                                                                   0, //offenseOrDefense
                                                                   0);//statisticsOrder

        // One tackle record is passed as extraPoint to pass_complete, rush, kickoff_returned and
        // punt_ret, so all four offer the same tackle follow-up. Its id is in
        // IsPlayerOppositeTeam's index-1 list, matching the all_opposite selector, and its label
        // is who_tackle.
        BSPlayConfiguration tackle = new BSPlayConfiguration("blue", //color
                                                             "football_tackle", //action
                                                             "all_opposite!defense", //player1
                                                             "", //player2
                                                             "", //player3
                                                             null, //extraPoint
                                                             "", //playsOnCourtHUD
                                                             0, //points
                                                             0, //offenseOrDefense
                                                             2);//statisticsOrder

        // A completed pass names the passer, restricted to the quarterback position, and a
        // receiver, and offers the shared tackle as extra point. Lookups give who_pass and who_rec
        // as labels and football_number_yds as input 1. Neither player is flagged as opposite
        // team.
        list.Add(new BSPlayConfiguration("green", //color
                                         "football_pass_complete", //action
                                         "all|football_qb", //player1
                                         "all", //player2
                                         "", //player3
                                         tackle, //extraPoint
                                         "football_pass", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // An incomplete pass has no tackle follow-up. Its index-2 label is who_intent instead of
        // who_rec, and its input is football_incompleted_pass rather than a yard count.
        list.Add(new BSPlayConfiguration("green", //color
                                         "football_pass_incomplete", //action
                                         "all|football_qb", //player1
                                         "all", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_pass", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // A touchdown pass uses 2 points where the completed pass uses 1. The index-2 label is
        // who_rec_td, and the input is football_number_yds as for a completion.
        list.Add(new BSPlayConfiguration("green", //color
                                         "football_pass_td", //action
                                         "all|football_qb", //player1
                                         "all", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_pass", //playsOnCourtHUD
                                         2, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // A rush names only the runner, from "all" without a position filter, and offers the
        // tackle extra point. It shares the "football_rush" HUD with the rushing touchdown below.
        list.Add(new BSPlayConfiguration("green", //color
                                         "football_rush", //action
                                         "all", //player1
                                         "", //player2
                                         "", //player3
                                         tackle, //extraPoint
                                         "football_rush", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // The touchdown version drops the tackle follow-up, raises points to 2, and uses
        // who_rush_td as its label. The input is still football_number_yds.
        list.Add(new BSPlayConfiguration("green", //color
                                         "football_rush_td", //action
                                         "all", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_rush", //playsOnCourtHUD
                                         2, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // Kicking entries take the kicker from "oncourt|football_k". GetPlayerLblForPlay has no
        // case for football_xp_make or football_xp_miss, so both return "". A made extra point
        // also has no extra input.
        list.Add(new BSPlayConfiguration("green", //color
                                         "football_xp_make", //action
                                         "oncourt|football_k", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_extra_point", //playsOnCourtHUD
                                         2, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // A missed extra point scores 0 points. Its only lookup value is input 1,
        // football_missed_kick, and it shares the "football_extra_point" HUD with the make.
        list.Add(new BSPlayConfiguration("red", //color
                                         "football_xp_miss", //action
                                         "oncourt|football_k", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_extra_point", //playsOnCourtHUD
                                         0, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // Two-point conversion attempts are recorded for the team, not a player. Inputs are
        // football_2pt_make here and football_2pt_fail for the failure entry below, and neither
        // has a player label.
        list.Add(new BSPlayConfiguration("green", //color
                                         "football_2pc_make", //action
                                         "team", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_2pc", //playsOnCourtHUD
                                         2, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // The failed conversion is blue rather than red and uses 1 point against 2 for the make.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "football_2pc_fail", //action
                                         "team", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_2pc", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // A made field goal takes football_number_fg_yds as input 1 and no second input. It has no
        // label case, so the kicker prompt text is "".
        list.Add(new BSPlayConfiguration("green", //color
                                         "football_fg_make", //action
                                         "oncourt|football_k", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_field_goal", //playsOnCourtHUD
                                         2, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // A missed field goal asks for two inputs in turn: football_number_fg_yds and then
        // football_missed_kick. Unlike the make, it sets offenseOrDefense to 1.
        list.Add(new BSPlayConfiguration("red", //color
                                         "football_fg_miss", //action
                                         "oncourt|football_k", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_field_goal", //playsOnCourtHUD
                                         0, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // A punt has no HUD value but two inputs: football_number_punt_yards for index 1 and
        // football_punt for index 2. The punter comes from "all|football_p", and the label is
        // who_punt.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "football_punt", //action
                                         "all|football_p", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         0, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // A kickoff takes the kicker from "all|football_k" and asks for football_kickoff as its
        // only extra input. It has no label case.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "football_kickoff", //action
                                         "all|football_k", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         0, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // This entry has no case in any lookup: label, location and input all fall back to their
        // defaults, and both opposite-team indexes return false.
        list.Add(new BSPlayConfiguration("red", //color
                                         "football_tod", //action
                                         "team", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         0, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // The fumbling player comes from "all!offense", and the forced-fumble record above is
        // offered as the extra point. Its label is who_fum, and it has no extra input.
        list.Add(new BSPlayConfiguration("red", //color
                                         "football_fumble", //action
                                         "all!offense", //player1
                                         "", //player2
                                         "", //player3
                                         fumbleForced, //extraPoint
                                         "", //playsOnCourtHUD
                                         0, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // Fumble touchdown and fumble recovery share the "football_fumble_adv" HUD value and
        // statisticsOrder 0. Both use football_number_yds and the who_fum_recover label; the
        // touchdown scores 2 points, the recovery 0.
        list.Add(new BSPlayConfiguration("red", //color
                                         "football_fumble_td", //action
                                         "all", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_fumble_adv", //playsOnCourtHUD
                                         2, //points
                                         0, //offenseOrDefense
                                         0));//statisticsOrder

        list.Add(new BSPlayConfiguration("red", //color
                                         "football_fumble_recovered", //action
                                         "all", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_fumble_adv", //playsOnCourtHUD
                                         0, //points
                                         0, //offenseOrDefense
                                         0));//statisticsOrder

        // A sack swaps team roles: player1 is the quarterback side via "all_opposite!offense", and
        // player2 the sacking defender via "all!defense". IsPlayerOppositeTeam(1, id) returns true
        // and index 2 returns false. The labels are who_got_sacked and who_sack, and
        // statisticsOrder is 3.
        list.Add(new BSPlayConfiguration("red", //color
                                         "football_sack", //action
                                         "all_opposite!offense", //player1
                                         "all!defense", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         0, //points
                                         0, //offenseOrDefense
                                         3));//statisticsOrder

        // An interception names the opposing quarterback as player1 (label who_pass, opposite team
        // true) and the intercepting defender as player2 (label who_int). Input 1 is
        // football_number_yds. The touchdown twin below has the same selectors and HUD.
        list.Add(new BSPlayConfiguration("red", //color
                                         "football_int", //action
                                         "all_opposite|football_qb", //player1
                                         "all!defense", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_interception", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         3));//statisticsOrder

        // Same as football_int in every field the lookups read; only the action id differs, so
        // each switch lists it as a separate case.
        list.Add(new BSPlayConfiguration("red", //color
                                         "football_int_td", //action
                                         "all_opposite|football_qb", //player1
                                         "all!defense", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_interception", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         3));//statisticsOrder

        // Along with football_fg_blocked_td, this is one of the two entries that fill player3.
        // Traced through the lookups, index 1 yields who_kicker with opposite team true, index 2
        // who_block with opposite false, and index 3 who_ret with opposite false. The index-3 list
        // is empty, and the input is football_number_yds.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "football_fg_blocked_ret", //action
                                         "all_opposite|football_k", //player1
                                         "all!defense", //player2
                                         "all", //player3
                                         null, //extraPoint
                                         "football_field_goal_blocked", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         3));//statisticsOrder

        list.Add(new BSPlayConfiguration("blue", //color
                                         "football_fg_blocked_td", //action
                                         "all_opposite|football_k", //player1
                                         "all!defense", //player2
                                         "all", //player3
                                         null, //extraPoint
                                         "football_field_goal_blocked", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         3));//statisticsOrder

        // The plain blocked field goal stops after the blocker: no player3, 0 points, and no
        // extra-input case, so GetInputValueForPlay returns none.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "football_fg_blocked", //action
                                         "all_opposite|football_k", //player1
                                         "all!defense", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_field_goal_blocked", //playsOnCourtHUD
                                         0, //points
                                         1, //offenseOrDefense
                                         3));//statisticsOrder

        // Roles are reversed compared with the blocked field goals. The kicker in player1 is not
        // flagged as opposite, while the blocker in player2 uses all_opposite!defense and appears
        // in IsPlayerOppositeTeam's index-2 list. The index-1 label is who_kicked, not who_kicker.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "football_xp_block", //action
                                         "all|football_k", //player1
                                         "all_opposite!defense", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         0, //points
                                         0, //offenseOrDefense
                                         2));//statisticsOrder

        // Defensive conversion and safety are team entries with 2 points and statisticsOrder 3.
        // Each has its own input (football_2pt_defense and football_safety) and no player label.
        list.Add(new BSPlayConfiguration("red", //color
                                         "football_2pc_defensive", //action
                                         "team", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         2, //points
                                         0, //offenseOrDefense
                                         3));//statisticsOrder

        list.Add(new BSPlayConfiguration("red", //color
                                         "football_safety", //action
                                         "team", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         2, //points
                                         0, //offenseOrDefense
                                         3));//statisticsOrder

        // The kickoff-return touchdown and the plain return share the "football_kickoff_returned"
        // HUD and the who_return label. Only the non-scoring return offers the tackle extra point;
        // both use football_number_yds as input.
        list.Add(new BSPlayConfiguration("green", //color
                                         "football_kick_ret_td", //action
                                         "all", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_kickoff_returned", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         3));//statisticsOrder

        list.Add(new BSPlayConfiguration("blue", //color
                                         "football_kickoff_returned", //action
                                         "all", //player1
                                         "", //player2
                                         "", //player3
                                         tackle, //extraPoint
                                         "football_kickoff_returned", //playsOnCourtHUD
                                         0, //points
                                         1, //offenseOrDefense
                                         3));//statisticsOrder

        // Punt-return touchdown and punt return share the "football_punt_ret" HUD and the who_pr
        // label. The touchdown asks for football_number_yds once.
        list.Add(new BSPlayConfiguration("green", //color
                                         "football_punt_ret_td", //action
                                         "all", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_punt_ret", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         3));//statisticsOrder

        // The non-scoring punt return offers the tackle follow-up and asks for two inputs:
        // football_number_punt_yards and then football_number_pr_yards.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "football_punt_ret", //action
                                         "all", //player1
                                         "", //player2
                                         "", //player3
                                         tackle, //extraPoint
                                         "football_punt_ret", //playsOnCourtHUD
                                         0, //points
                                         1, //offenseOrDefense
                                         3));//statisticsOrder

        // Blocked punts take both players from "all" with no opposite marker, so
        // IsPlayerOppositeTeam returns false for both indexes. The labels are who_block and
        // who_recover, and the input is football_number_yds.
        list.Add(new BSPlayConfiguration("red", //color
                                         "football_punt_blocked_td", //action
                                         "all", //player1
                                         "all", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_punt_block", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         3));//statisticsOrder

        // The non-scoring twin is magenta and uses 0 points. Otherwise its selectors, HUD and
        // lookup results match the touchdown version.
        list.Add(new BSPlayConfiguration("magenta", //color
                                         "football_punt_blocked", //action
                                         "all", //player1
                                         "all", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_punt_block", //playsOnCourtHUD
                                         0, //points
                                         1, //offenseOrDefense
                                         3));//statisticsOrder

        // The penalty flag is a team entry with the "football_foul" HUD, an extra input of
        // football_flag, and no player label.
        list.Add(new BSPlayConfiguration("black", //color
                                         "football_flag", //action
                                         "team", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "football_foul", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         0));//statisticsOrder

        // Returns the freshly built football list.
        return list;
    }



    /// <summary>
    /// Gets the play configurations for the sport Rugby.
    /// </summary>
    /// <returns>The play configurations list.</returns>
    private static List<BSPlayConfiguration> GetPlaysRugby()
    {
        // In the rugby catalog, every added entry takes player1 from "oncourt" and leaves player2
        // and player3 empty. None of these entries gets an index-2 label or an opposite-team flag.
        List<BSPlayConfiguration> list = new List<BSPlayConfiguration>();
        BSPlayConfiguration tackleMade = new BSPlayConfiguration("blue", //color
                                                                 "rugby_tackle_made", //action
                                                                 "oncourt", //player1
                                                                 "oncourt_opposite", //player2
                                                                 "", //player3
                                                                 null, //extraPoint
                                                                 "", //playsOnCourtHUD
                                                                 0, //points
                                                                 0, //offenseOrDefense
                                                                 2);//statisticsOrder

        BSPlayConfiguration tackleMissed = new BSPlayConfiguration("blue", //color
                                                                   "rugby_tackle_missed", //action
                                                                   "oncourt", //player1
                                                                   "oncourt_opposite", //player2
                                                                   "", //player3
                                                                   null, //extraPoint
                                                                   "", //playsOnCourtHUD
                                                                   0, //points
                                                                   0, //offenseOrDefense
                                                                   2);//statisticsOrder

        // A try has no HUD value, no court location and no extra input. Only its index-1 label,
        // who_scored, is defined.
        list.Add(new BSPlayConfiguration("green", //color
                                         "rugby_try", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         2, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        // Kick outcomes come in made/missed pairs that share one HUD value, here
        // "rugby_conversion_kick". Both members map to rugby_full for court location 1 and to the
        // who_kicked label.
        list.Add(new BSPlayConfiguration("green", //color
                                         "rugby_conversion_kick_made", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_conversion_kick", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // The miss uses 1 point against 2 for the made kick; location and label lookups give the
        // same results as for the make.
        list.Add(new BSPlayConfiguration("red", //color
                                         "rugby_conversion_kick_missed", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_conversion_kick", //playsOnCourtHUD
                                         1, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // Dropped goals follow the same pairing, under the "rugby_dropped_goal" HUD, with a
        // rugby_full location and the who_kicked label.
        list.Add(new BSPlayConfiguration("green", //color
                                         "rugby_dropped_goal_made", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_dropped_goal", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        list.Add(new BSPlayConfiguration("red", //color
                                         "rugby_dropped_goal_missed", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_dropped_goal", //playsOnCourtHUD
                                         1, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // The penalty has no HUD value but maps to rugby_full as location 1, to the rugby_penalty
        // input, and to the who_penalty label.
        list.Add(new BSPlayConfiguration("black", //color
                                         "rugby_penalty", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // Penalty kicks pair under "rugby_penalty_kick" and also resolve to rugby_full and
        // who_kicked.
        list.Add(new BSPlayConfiguration("green", //color
                                         "rugby_penalty_kick_made", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_penalty_kick", //playsOnCourtHUD
                                         2, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        list.Add(new BSPlayConfiguration("red", //color
                                         "rugby_penalty_kick_missed", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_penalty_kick", //playsOnCourtHUD
                                         1, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // Kicks to touch share the "rugby_penalty_kick_to_touch" HUD, but their offenseOrDefense
        // differs: 0 for the made kick, 1 for the miss. Neither has a court location case, so both
        // location lookups return empty.
        list.Add(new BSPlayConfiguration("blue", //color
                                         "rugby_penalty_kick_to_touch_made", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_penalty_kick_to_touch", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        list.Add(new BSPlayConfiguration("red", //color
                                         "rugby_penalty_kick_to_touch_missed", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_penalty_kick_to_touch", //playsOnCourtHUD
                                         1, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // Scrum won and lost share the "rugby_scrum" HUD and the who_introduction label. They
        // differ only in offenseOrDefense: 0 when won, 1 when lost.
        list.Add(new BSPlayConfiguration("yellow", //color
                                         "rugby_scrum_won", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_scrum", //playsOnCourtHUD
                                         0, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        list.Add(new BSPlayConfiguration("yellow", //color
                                         "rugby_scrum_lost", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_scrum", //playsOnCourtHUD
                                         0, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // Lineouts carry action ids starting with rugby_touch but use the HUD value
        // "rugby_lineout". Both outcomes map to the who_throw label.
        list.Add(new BSPlayConfiguration("yellow", //color
                                         "rugby_touch_won", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_lineout", //playsOnCourtHUD
                                         0, //points
                                         0, //offenseOrDefense
                                         1));//statisticsOrder

        list.Add(new BSPlayConfiguration("yellow", //color
                                         "rugby_touch_lost", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_lineout", //playsOnCourtHUD
                                         0, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // Ball forward and turnover both use the who_rugby_turnover label. Each has its own extra
        // input: rugby_ball_forward here and rugby_turnover below.
        list.Add(new BSPlayConfiguration("red", //color
                                         "rugby_ball_forward", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         0, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        list.Add(new BSPlayConfiguration("magenta", //color
                                         "rugby_turnover", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         0, //points
                                         1, //offenseOrDefense
                                         1));//statisticsOrder

        // This is the rugby entry with statisticsOrder 3. It reuses the rugby_penalty input and
        // the who_penalty label of the offensive penalty.
        list.Add(new BSPlayConfiguration("black", //color
                                         "rugby_penalty_defense", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         3));//statisticsOrder

        // Yellow and red cards share the "rugby_sanction" HUD and 2 points. Both also resolve to
        // the rugby_penalty input and who_penalty label, so the lookups cannot tell the two cards
        // apart; only the action id and color do.
        list.Add(new BSPlayConfiguration("yellow", //color
                                         "rugby_yellowcard", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_sanction", //playsOnCourtHUD
                                         2, //points
                                         0, //offenseOrDefense
                                         0));//statisticsOrder

        list.Add(new BSPlayConfiguration("red", //color
                                         "rugby_redcard", //action
                                         "oncourt", //player1
                                         "", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_sanction", //playsOnCourtHUD
                                         2, //points
                                         0, //offenseOrDefense
                                         0));//statisticsOrder

        // The shared "substitution" id with the rugby HUD value.
        list.Add(new BSPlayConfiguration("black", //color
                                         "substitution", //action
                                         "oncourt", //player1
                                         "onbench", //player2
                                         "", //player3
                                         null, //extraPoint
                                         "rugby_substitution", //playsOnCourtHUD
                                         1, //points
                                         0, //offenseOrDefense
                                         0));//statisticsOrder

        // Returns a new rugby list per call.
        return list;
    }
    #endregion


    #region others
    /// <summary>
    /// Gets the label for player choice based on the current play.
    /// </summary>
    /// <returns>The player selection label.</returns>
    /// <param name="_playId">Play identifier.</param>
    /// <param name="_index">The player selection number.</param>
    public static string GetPlayerLblForPlay(string _playId, int _index)
    {
        // Starts as the empty string and stays so for unknown ids, for indexes other than 1, 2 or
        // 3, and for plays that define no label at the requested index. The caller receives a key
        // string, never null.
        string playerSelectionLbl = "";

        // Index 1 describes the first player chosen for a play. Many ids share one key, so
        // changing a key's text affects every play that maps to it.
        if (_index == 1)
        {
            // A C# switch on a string compares ordinally and is case-sensitive. A null id matches
            // no case instead of throwing, so it also yields "".
            switch (_playId)
            {
                // Extra-point ids such as this assist have their own cases. A play record reached
                // through another entry's extraPoint still gets a prompt.
                case "soccer_assist":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_assist";
                    break;

                case "soccer_upcoming_indirect_freekick":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kick";
                    break;

                case "soccer_tackle":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_tackle";
                    break;

                // Soccer ids follow one pattern: scored goals map to who_scored, while missed,
                // blocked and saved shots map to who_shot.
                case "soccer_shot_scored":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_scored";
                    break;

                case "soccer_shot_missed_out":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                case "soccer_shot_penalty_scored":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_scored";
                    break;

                case "soccer_shot_penalty_missed":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                // Corner, direct free kick and penalty (the "soccer_upcoming" HUD group) all map
                // to who_kick, like the indirect free kick above.
                case "soccer_upcoming_corner":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kick";
                    break;

                case "soccer_upcoming_direct_freekick":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kick";
                    break;

                case "soccer_upcoming_penalty":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kick";
                    break;

                case "soccer_offside":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_offside";
                    break;

                case "soccer_shot_missed_ongoal":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                case "soccer_shot_missed_blocked":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                case "soccer_shot_penalty_saved":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                // This single case covers the shared substitution id of every sport that uses it;
                // the matching index-2 case gives the incoming player.
                case "substitution":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_sub_out";
                    break;

                case "soccer_foul":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_fouled";
                    break;

                case "soccer_yellow_card":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_yellow";
                    break;

                case "soccer_red_card":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_red";
                    break;

                case "basketball_technical":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_technical";
                    break;

                // Basketball ids use the same split: made field goals and free throws give
                // who_scored, while missed and blocked ones give who_shot.
                case "basketball_2pt_made":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_scored";
                    break;

                case "basketball_2pt_missed":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                case "basketball_3pt_made":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_scored";
                    break;

                case "basketball_3pt_missed":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                case "basketball_freethrow_made":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_scored";
                    break;

                case "basketball_freethrow_missed":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                case "basketball_rebound_off":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_rebound";
                    break;

                case "basketball_turnover":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_turnover";
                    break;

                case "basketball_2pt_blocked":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                case "basketball_rebound_def":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_rebound";
                    break;

                case "basketball_3pt_blocked":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                // For a steal, the first player is the one who lost the ball, so the label is the
                // turnover key; the stealing player is asked for at index 2.
                case "basketball_steal":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_turnover";
                    break;

                case "basketball_assist":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_assist";
                    break;

                case "basketball_foul":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_fouled";
                    break;

                case "basketball_o_foul":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_fouled";
                    break;

                case "basketball_2pt_missed_blocked":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                case "basketball_3pt_missed_blocked":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                case "basketball_2pt_made_assist":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_scored";
                    break;

                case "basketball_3pt_made_assist":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_scored";
                    break;

                // Handball follows the scored/shot split too, and both turnover and steal map to
                // who_turnover at index 1.
                case "handball_shot_scored":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_scored";
                    break;

                case "handball_shot_missed":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                case "handball_penalty_scored":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_scored";
                    break;

                case "handball_penalty_missed":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                case "handball_turnover":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_turnover";
                    break;

                case "handball_shot_saved":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                case "handball_shot_blocked":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                case "handball_penalty_saved":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_shot";
                    break;

                case "handball_steal":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_turnover";
                    break;

                case "handball_sanction":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_sanction";
                    break;

                case "handball_assist":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_assist";
                    break;

                // All three pass ids share who_pass for the passer; they differ only at index 2
                // (receiver, intended receiver, touchdown receiver).
                case "football_pass_complete":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_pass";
                    break;

                case "football_pass_incomplete":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_pass";
                    break;

                case "football_pass_td":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_pass";
                    break;

                case "football_rush":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_rush";
                    break;

                case "football_rush_td":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_rush_td";
                    break;

                case "football_punt":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_punt";
                    break;

                // The fumble ids map as follows: fumble asks for who fumbled, the forced fumble
                // for the forcing player, and both fumble_td and fumble_recovered use
                // who_fum_recover.
                case "football_fumble":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_fum";
                    break;

                case "football_fumble_forced":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_fum_forced";
                    break;

                case "football_fumble_td":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_fum_recover";
                    break;

                case "football_fumble_recovered":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_fum_recover";
                    break;

                case "football_sack":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_got_sacked";
                    break;

                // The interception ids ask first for the passer, because their player1 is the
                // opposing quarterback. The interceptor comes at index 2.
                case "football_int":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_pass";
                    break;

                case "football_int_td":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_pass";
                    break;

                // The blocked field goal ids ask for who_kicker at index 1, while the blocked
                // extra point below uses who_kicked.
                case "football_fg_blocked_ret":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kicker";
                    break;

                case "football_fg_blocked_td":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kicker";
                    break;

                case "football_fg_blocked":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kicker";
                    break;

                case "football_xp_block":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kicked";
                    break;

                case "football_kick_ret_td":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_return";
                    break;

                case "football_kickoff_returned":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_return";
                    break;

                // Both punt-return ids use who_pr. Kick returns above use who_return instead.
                case "football_punt_ret_td":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_pr";
                    break;

                case "football_punt_ret":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_pr";
                    break;

                case "football_punt_blocked_td":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_block";
                    break;

                case "football_punt_blocked":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_block";
                    break;

                case "football_tackle":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_tackle";
                    break;

                case "rugby_try":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_scored";
                    break;

                // Every rugby kick id, made or missed, maps to who_kicked.
                case "rugby_conversion_kick_made":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kicked";
                    break;

                case "rugby_conversion_kick_missed":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kicked";
                    break;

                case "rugby_dropped_goal_made":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kicked";
                    break;

                case "rugby_dropped_goal_missed":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kicked";
                    break;

                case "rugby_penalty":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_penalty";
                    break;

                case "rugby_penalty_kick_made":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kicked";
                    break;

                case "rugby_penalty_kick_missed":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kicked";
                    break;

                case "rugby_penalty_kick_to_touch_made":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kicked";
                    break;

                case "rugby_penalty_kick_to_touch_missed":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_kicked";
                    break;

                // Scrum outcomes both ask about the introduction, and lineout outcomes both use
                // who_throw.
                case "rugby_scrum_won":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_introduction";
                    break;

                case "rugby_scrum_lost":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_introduction";
                    break;

                case "rugby_touch_won":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_throw";
                    break;

                case "rugby_touch_lost":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_throw";
                    break;

                case "rugby_ball_forward":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_rugby_turnover";
                    break;

                case "rugby_turnover":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_rugby_turnover";
                    break;

                case "rugby_penalty_defense":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_penalty";
                    break;

                // Both cards reuse the penalty key; the label does not say which card was given.
                case "rugby_yellowcard":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_penalty";
                    break;

                case "rugby_redcard":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_penalty";
                    break;

                case "rugby_tackle_made":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_rugby_tackle";
                    break;

                case "rugby_tackle_missed":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_rugby_tackle";
                    break;
            }
        }
        else if (_index == 2)
        {
            // Index 2 has cases only for ids whose play record fills the player2 slot. Every such
            // record built in this class has a case here.
            switch (_playId)
            {
                case "soccer_shot_scored":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_goalie";
                    break;

                case "soccer_shot_penalty_scored":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_goalie";
                    break;

                case "soccer_shot_missed_ongoal":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_goalie";
                    break;

                case "soccer_shot_penalty_saved":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_goalie";
                    break;

                // The incoming player of a substitution; paired with who_sub_out at index 1.
                case "substitution":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_sub_in";
                    break;

                case "soccer_foul":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_was_fouled";
                    break;

                // Blocked basketball shots ask for the blocker here; the shooter was asked for at
                // index 1.
                case "basketball_2pt_blocked":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_block_shot";
                    break;

                case "basketball_3pt_blocked":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_block_shot";
                    break;

                case "basketball_steal":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_steal";
                    break;

                case "basketball_foul":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_was_fouled";
                    break;

                case "basketball_2pt_missed_blocked":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_block_shot";
                    break;

                case "basketball_3pt_missed_blocked":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_block_shot";
                    break;

                case "basketball_2pt_made_assist":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_assist";
                    break;

                case "basketball_3pt_made_assist":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_assist";
                    break;

                case "handball_shot_scored":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_goalie";
                    break;

                case "handball_penalty_scored":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_goalie";
                    break;

                case "handball_shot_saved":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_goalie";
                    break;

                case "handball_penalty_saved":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_goalie";
                    break;

                case "handball_steal":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_steal";
                    break;

                // Football index-2 keys name the receiving or defending player: receiver, intended
                // target, touchdown receiver, sacker, interceptor, blocker or recovering player.
                case "football_pass_complete":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_rec";
                    break;

                case "football_pass_incomplete":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_intent";
                    break;

                case "football_pass_td":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_rec_td";
                    break;

                case "football_sack":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_sack";
                    break;

                case "football_int":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_int";
                    break;

                case "football_int_td":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_int";
                    break;

                case "football_fg_blocked_ret":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_block";
                    break;

                case "football_fg_blocked_td":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_block";
                    break;

                case "football_fg_blocked":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_block";
                    break;

                case "football_xp_block":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_block";
                    break;

                case "football_punt_blocked_td":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_recover";
                    break;

                case "football_punt_blocked":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_recover";
                    break;

                // Rugby tackle ids ask here for the player who was tackled; the tackler uses
                // who_rugby_tackle at index 1.
                case "rugby_tackle_made":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_got_tackle";
                    break;

                case "rugby_tackle_missed":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_got_tackle";
                    break;
            }
        }
        else if (_index == 3)
        {
            // Only the two blocked field goal ids fill player3, so these are the only index-3
            // labels. Both ask for the returner.
            switch (_playId)
            {
                case "football_fg_blocked_ret":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_ret";
                    break;

                case "football_fg_blocked_td":
                    playerSelectionLbl = "headjudge_bvaldador_playerselection_who_ret";
                    break;
            }
        }

        // Exactly one value is returned per call; no case combines or appends keys.
        return playerSelectionLbl;
    }



    /// <summary>
    /// Gets the court location for play.
    /// </summary>
    /// <returns>The location synbol.</returns>
    /// <param name="_playId">Play identifier.</param>
    /// <param name="_location">Location.</param>
    public static BSSports.CourtLocation GetCourtLocationForPlay(string _playId, int _location)
    {
        // Defaults to CourtLocation.empty. Ids without a case, and location numbers other than 1
        // or 2, get empty, which callers can treat as "no court input needed".
        BSSports.CourtLocation location = BSSports.CourtLocation.empty;

        // Location 1 is the first court spot for a play, such as the shot position. Plays needing
        // a second spot also have a case under location 2.
        if (_location == 1)
        {
            switch (_playId)
            {
                // Open-play soccer shots (scored, off target, on target, blocked) start from the
                // full soccer pitch.
                case "soccer_shot_scored":
                    location = BSSports.CourtLocation.soccer;
                    break;

                case "soccer_shot_missed_out":
                    location = BSSports.CourtLocation.soccer;
                    break;

                // Penalties go straight to the goal view: soccer_goal for a scored or saved
                // penalty, and soccer_goal_out_only for a missed one.
                case "soccer_shot_penalty_scored":
                    location = BSSports.CourtLocation.soccer_goal;
                    break;

                case "soccer_shot_penalty_missed":
                    location = BSSports.CourtLocation.soccer_goal_out_only;
                    break;

                case "soccer_shot_missed_ongoal":
                    location = BSSports.CourtLocation.soccer;
                    break;

                case "soccer_shot_missed_blocked":
                    location = BSSports.CourtLocation.soccer;
                    break;

                case "soccer_shot_penalty_saved":
                    location = BSSports.CourtLocation.soccer_goal;
                    break;

                // Basketball location depends only on the 2pt or 3pt part of the id, whether the
                // shot was made, missed, blocked or assisted. Example:
                // "basketball_3pt_missed_blocked" gives basketball_3pt.
                case "basketball_2pt_made":
                    location = BSSports.CourtLocation.basketball_2pt;
                    break;

                case "basketball_2pt_missed":
                    location = BSSports.CourtLocation.basketball_2pt;
                    break;

                case "basketball_3pt_made":
                    location = BSSports.CourtLocation.basketball_3pt;
                    break;

                case "basketball_3pt_missed":
                    location = BSSports.CourtLocation.basketball_3pt;
                    break;

                case "basketball_2pt_blocked":
                    location = BSSports.CourtLocation.basketball_2pt;
                    break;

                case "basketball_3pt_blocked":
                    location = BSSports.CourtLocation.basketball_3pt;
                    break;

                case "basketball_2pt_missed_blocked":
                    location = BSSports.CourtLocation.basketball_2pt;
                    break;

                case "basketball_3pt_missed_blocked":
                    location = BSSports.CourtLocation.basketball_3pt;
                    break;

                case "basketball_2pt_made_assist":
                    location = BSSports.CourtLocation.basketball_2pt;
                    break;

                case "basketball_3pt_made_assist":
                    location = BSSports.CourtLocation.basketball_3pt;
                    break;

                // Handball field shots start from handball_half. Penalties skip that and go
                // straight to a goal view: goal_inside when scored, goal when missed or saved.
                case "handball_shot_scored":
                    location = BSSports.CourtLocation.handball_half;
                    break;

                case "handball_shot_missed":
                    location = BSSports.CourtLocation.handball_half;
                    break;

                case "handball_penalty_scored":
                    location = BSSports.CourtLocation.handball_goal_inside;
                    break;

                case "handball_penalty_missed":
                    location = BSSports.CourtLocation.handball_goal;
                    break;

                case "handball_shot_saved":
                    location = BSSports.CourtLocation.handball_half;
                    break;

                case "handball_shot_blocked":
                    location = BSSports.CourtLocation.handball_half;
                    break;

                case "handball_penalty_saved":
                    location = BSSports.CourtLocation.handball_goal;
                    break;

                // All rugby cases map to rugby_full. Tries and kicks to touch have no case and
                // return empty.
                case "rugby_conversion_kick_made":
                    location = BSSports.CourtLocation.rugby_full;
                    break;

                case "rugby_conversion_kick_missed":
                    location = BSSports.CourtLocation.rugby_full;
                    break;

                case "rugby_dropped_goal_made":
                    location = BSSports.CourtLocation.rugby_full;
                    break;

                case "rugby_dropped_goal_missed":
                    location = BSSports.CourtLocation.rugby_full;
                    break;

                case "rugby_penalty":
                    location = BSSports.CourtLocation.rugby_full;
                    break;

                case "rugby_penalty_kick_made":
                    location = BSSports.CourtLocation.rugby_full;
                    break;

                case "rugby_penalty_kick_missed":
                    location = BSSports.CourtLocation.rugby_full;
                    break;
            }
        }
        else if (_location == 2)
        {
            // Location 2 exists for six ids, all of them field shots in soccer or handball. Each
            // gives the end point after the location-1 spot.
            switch (_playId)
            {
                // For soccer, the second spot is the goal view: soccer_goal when the shot reached
                // the goal, soccer_goal_out_only when it went out.
                case "soccer_shot_scored":
                    location = BSSports.CourtLocation.soccer_goal;
                    break;

                case "soccer_shot_missed_out":
                    location = BSSports.CourtLocation.soccer_goal_out_only;
                    break;

                case "soccer_shot_missed_ongoal":
                    location = BSSports.CourtLocation.soccer_goal;
                    break;

                // For handball, a scored shot ends in handball_goal_inside, while missed and saved
                // shots use handball_goal.
                case "handball_shot_scored":
                    location = BSSports.CourtLocation.handball_goal_inside;
                    break;

                case "handball_shot_missed":
                    location = BSSports.CourtLocation.handball_goal;
                    break;

                case "handball_shot_saved":
                    location = BSSports.CourtLocation.handball_goal;
                    break;
            }
        }

        // Returns the chosen value or empty; there is no error path.
        return location;
    }



    /// <summary>
    /// Gets the input value for play.
    /// </summary>
    /// <returns>The input value.</returns>
    /// <param name="_playId">Play identifier.</param>
    /// <param name="_index">Index.</param>
    public static BSSports.AdditionalInputValue GetInputValueForPlay(string _playId, int _index)
    {
        // Each case returns directly, so the first match ends the method. Falling out of both
        // switches reaches the final return of none.
        if (_index == 1)
        {
            switch (_playId)
            {
                // Open-play soccer shots ask for the shot type. Penalty ids have no case and so
                // need no extra input.
                case "soccer_shot_scored":
                    return BSSports.AdditionalInputValue.soccer_shot_type;

                case "soccer_shot_missed_out":
                    return BSSports.AdditionalInputValue.soccer_shot_type;

                case "soccer_shot_missed_ongoal":
                    return BSSports.AdditionalInputValue.soccer_shot_type;

                case "soccer_shot_missed_blocked":
                    return BSSports.AdditionalInputValue.soccer_shot_type;

                // Basketball shot types are asked only for ids containing 2pt. A 3pt or free-throw
                // id falls through to none.
                case "basketball_2pt_made":
                    return BSSports.AdditionalInputValue.basketball_shot_type;

                case "basketball_2pt_missed":
                    return BSSports.AdditionalInputValue.basketball_shot_type;

                case "basketball_turnover":
                    return BSSports.AdditionalInputValue.basketball_turnover;

                case "basketball_2pt_blocked":
                    return BSSports.AdditionalInputValue.basketball_shot_type;

                case "basketball_2pt_missed_blocked":
                    return BSSports.AdditionalInputValue.basketball_shot_type;

                case "basketball_2pt_made_assist":
                    return BSSports.AdditionalInputValue.basketball_shot_type;

                // Handball field shots ask for handball_offense. Penalties, saves of penalties and
                // steals have no case.
                case "handball_shot_scored":
                    return BSSports.AdditionalInputValue.handball_offense;

                case "handball_shot_missed":
                    return BSSports.AdditionalInputValue.handball_offense;

                case "handball_turnover":
                    return BSSports.AdditionalInputValue.handball_turnover;

                case "handball_shot_saved":
                    return BSSports.AdditionalInputValue.handball_offense;

                case "handball_shot_blocked":
                    return BSSports.AdditionalInputValue.handball_offense;

                case "handball_sanction":
                    return BSSports.AdditionalInputValue.handball_foul_sanction;

                // football_number_yds is the most common football input: passes, rushes, returns,
                // interceptions, fumble advances and blocked-kick returns all use it.
                case "football_pass_complete":
                    return BSSports.AdditionalInputValue.football_number_yds;

                case "football_pass_incomplete":
                    return BSSports.AdditionalInputValue.football_incompleted_pass;

                case "football_pass_td":
                    return BSSports.AdditionalInputValue.football_number_yds;

                case "football_rush":
                    return BSSports.AdditionalInputValue.football_number_yds;

                case "football_rush_td":
                    return BSSports.AdditionalInputValue.football_number_yds;

                // football_missed_kick is the only input for a missed extra point. For a missed
                // field goal, the same value comes second, after the distance.
                case "football_xp_miss":
                    return BSSports.AdditionalInputValue.football_missed_kick;

                case "football_2pc_make":
                    return BSSports.AdditionalInputValue.football_2pt_make;

                case "football_2pc_fail":
                    return BSSports.AdditionalInputValue.football_2pt_fail;

                // Field goals use their own distance input, football_number_fg_yds, for both the
                // make and the miss.
                case "football_fg_make":
                    return BSSports.AdditionalInputValue.football_number_fg_yds;

                case "football_fg_miss":
                    return BSSports.AdditionalInputValue.football_number_fg_yds;

                // A punt asks for football_number_punt_yards first. The index-2 case below adds
                // football_punt.
                case "football_punt":
                    return BSSports.AdditionalInputValue.football_number_punt_yards;

                case "football_kickoff":
                    return BSSports.AdditionalInputValue.football_kickoff;

                case "football_fumble_td":
                    return BSSports.AdditionalInputValue.football_number_yds;

                case "football_fumble_recovered":
                    return BSSports.AdditionalInputValue.football_number_yds;

                case "football_int":
                    return BSSports.AdditionalInputValue.football_number_yds;

                case "football_int_td":
                    return BSSports.AdditionalInputValue.football_number_yds;

                case "football_fg_blocked_ret":
                    return BSSports.AdditionalInputValue.football_number_yds;

                case "football_fg_blocked_td":
                    return BSSports.AdditionalInputValue.football_number_yds;

                case "football_2pc_defensive":
                    return BSSports.AdditionalInputValue.football_2pt_defense;

                case "football_safety":
                    return BSSports.AdditionalInputValue.football_safety;

                case "football_kick_ret_td":
                    return BSSports.AdditionalInputValue.football_number_yds;

                case "football_kickoff_returned":
                    return BSSports.AdditionalInputValue.football_number_yds;

                case "football_punt_ret_td":
                    return BSSports.AdditionalInputValue.football_number_yds;

                // A punt return first asks for the punt distance, using the same value as the
                // punt, and then for the return yardage at index 2.
                case "football_punt_ret":
                    return BSSports.AdditionalInputValue.football_number_punt_yards;

                case "football_punt_blocked_td":
                    return BSSports.AdditionalInputValue.football_number_yds;

                case "football_punt_blocked":
                    return BSSports.AdditionalInputValue.football_number_yds;

                // A flag is the only football team entry with an input other than the conversion
                // and safety values.
                case "football_flag":
                    return BSSports.AdditionalInputValue.football_flag;

                // Rugby penalty, defensive penalty and both cards share the rugby_penalty input.
                // Ball forward and turnover have their own values.
                case "rugby_penalty":
                    return BSSports.AdditionalInputValue.rugby_penalty;

                case "rugby_ball_forward":
                    return BSSports.AdditionalInputValue.rugby_ball_forward;

                case "rugby_turnover":
                    return BSSports.AdditionalInputValue.rugby_turnover;

                case "rugby_penalty_defense":
                    return BSSports.AdditionalInputValue.rugby_penalty;

                case "rugby_yellowcard":
                    return BSSports.AdditionalInputValue.rugby_penalty;

                case "rugby_redcard":
                    return BSSports.AdditionalInputValue.rugby_penalty;
            }
        }
        else if (_index == 2)
        {
            // Index 2 has only four ids, each also having an index-1 input. A caller that stops at
            // the first none after index 1 still reads every defined input.
            switch (_playId)
            {
                case "handball_sanction":
                    return BSSports.AdditionalInputValue.handball_foul_origin;

                case "football_fg_miss":
                    return BSSports.AdditionalInputValue.football_missed_kick;

                case "football_punt":
                    return BSSports.AdditionalInputValue.football_punt;

                case "football_punt_ret":
                    return BSSports.AdditionalInputValue.football_number_pr_yards;
            }
        }

        // Reached for unknown ids, null ids, ids with no input at this index, and indexes other
        // than 1 or 2.
        return BSSports.AdditionalInputValue.none;
    }



    /// <summary>
    /// Determines whether given player is in the opposite team for the current play.
    /// </summary>
    /// <returns><c>true</c> if is player opposite team the specified _index _play; otherwise, <c>false</c>.</returns>
    /// <param name="_index">Index.</param>
    /// <param name="_play">Play.</param>
    public static bool IsPlayerOppositeTeam(int _index, string _play)
    {
        // Stays null for indexes other than 1, 2 and 3. The check below then returns false without
        // building a list.
        List<string> optTeamPlays = null;

        // The index-1 list holds exactly the play ids whose player1 selector starts with
        // all_opposite in the play lists, including the forced-fumble and tackle extra points.
        // Example: (1, "football_sack") returns true.
        if (_index == 1)
        {
            optTeamPlays = new List<string>();
            optTeamPlays.Add("football_fumble_forced");
            optTeamPlays.Add("football_sack");
            optTeamPlays.Add("football_int");
            optTeamPlays.Add("football_int_td");
            optTeamPlays.Add("football_fg_blocked_ret");
            optTeamPlays.Add("football_fg_blocked_td");
            optTeamPlays.Add("football_fg_blocked");
            optTeamPlays.Add("football_tackle");
        }
        else if (_index == 2)
        {
            // The index-2 list holds the play ids whose player2 selector contains an _opposite
            // marker: soccer, basketball, handball and rugby opponents and goalkeepers, plus the
            // football extra-point blocker. Example: (2, "basketball_steal") returns true, (2,
            // "football_sack") returns false.
            optTeamPlays = new List<string>();
            optTeamPlays.Add("soccer_shot_scored");
            optTeamPlays.Add("soccer_shot_penalty_scored");
            optTeamPlays.Add("soccer_shot_missed_ongoal");
            optTeamPlays.Add("soccer_shot_penalty_saved");
            optTeamPlays.Add("soccer_foul");
            optTeamPlays.Add("basketball_2pt_blocked");
            optTeamPlays.Add("basketball_3pt_blocked");
            optTeamPlays.Add("basketball_steal");
            optTeamPlays.Add("basketball_foul");
            optTeamPlays.Add("basketball_2pt_missed_blocked");
            optTeamPlays.Add("basketball_3pt_missed_blocked");
            optTeamPlays.Add("handball_shot_scored");
            optTeamPlays.Add("handball_penalty_scored");
            optTeamPlays.Add("handball_shot_saved");
            optTeamPlays.Add("handball_penalty_saved");
            optTeamPlays.Add("handball_steal");
            optTeamPlays.Add("football_xp_block");
            optTeamPlays.Add("rugby_tackle_made");
            optTeamPlays.Add("rugby_tackle_missed");
        }
        else if (_index == 3)
        {
            // Index 3 gets an empty list, so Contains returns false for every id. The result
            // matches the null path, but here it goes through the list check.
            optTeamPlays = new List<string>();
        }

        // Indexes outside 1 to 3 end here with false. A caller cannot tell an unsupported index
        // apart from a player on the same team.
        if (optTeamPlays == null)
            return false;

        // List<string>.Contains uses the default string comparer, so matching is exact and
        // case-sensitive. A null play id simply returns false. The lists are rebuilt on every
        // call.
        return optTeamPlays.Contains(_play);
    }


    #endregion
}
