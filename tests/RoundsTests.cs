using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// A competition made and loaded the way the Organizer does it: the event and its division through
/// the app's repository calls (backend stand-in), the heat draw through the heat draw manager with
/// rounds built from the round form values, the participants added one by one, then the whole event
/// loaded into the app's BSEventMgr (loadAllDivisionsData) and scored by feed events.
/// </summary>
static class Competition
{
    static BSOrganizerApp __app;

    public static BSOrganizerApp App()
    {
        if (__app == null || BSAdminApp.Instance != __app)
        {
            __app = TestSetup.StartApp<BSOrganizerAppUI>().getApp();
            TestSetup.Step(5);
        }
        return __app;
    }

    public static T Wait<T>(Action<Action<T>> _call)
    {
        T result = default(T);
        bool done = false;
        _call(x => { result = x; done = true; });
        Assert.True(TestSetup.StepUntil(() => done, 300), "no answer");
        return result;
    }

    /// <summary>A new event with one division (of the given sport); answers the division id.</summary>
    public static string AddEvent(out string _eventId, BSApp.Sport _sport = BSApp.Sport.surf)
    {
        var division = new BSEventDivision("", _sport, BSAgeClass.Gender.man, 0, 99, false);
        Assert.Equal(0, Wait<int>(cb => App().admin_addEvent(new Dictionary<string, string> { { "name", "Cup" } }, cb, false, division)));
        _eventId = Amazon.Backend.Load("events_division", division.getId())["id_event"].ToString();
        // the heat draw editor opens the division's draw
        Draw(division.getId());
        return division.getId();
    }

    /// <summary>The division's draw as the heat draw editor gets it.</summary>
    public static BSHeatDrawData Draw(string _divisionId)
    {
        return Wait<BSHeatDrawData>(cb => App().heatMgr_getDataForEvent(_divisionId, cb));
    }

    /// <summary>A round as the round form makes it (BSEventActionAddController), sessions included.</summary>
    public static BSEventMgtAction_round AddRound(string _divisionId, string _name, int _nbHeats, int _perHeat, string _output,
        Dictionary<string, string> _more = null, BSEventMgtScoringRules.ScoringType _type = BSEventMgtScoringRules.ScoringType.judging)
    {
        var values = new Dictionary<string, string> { { "internal_name", _name }, { "nb_heats", _nbHeats.ToString() },
            { "nb_riders_per_heat", _perHeat.ToString() }, { "output", _output } };
        if (_more != null) foreach (var kv in _more) values[kv.Key] = kv.Value;
        var round = BSRoundTemplate.CreateFromTemplate(_divisionId, _type);
        round.setValues(values);
        App().heatMgr_addAction(round);
        for (int i = 0; i < round.getNbSessions(); i++)
        {
            App().heatMgr_addAction(BSEventMgtAction_round.CreateSession(round, i));
        }
        return round;
    }

    /// <summary>Seeding output ("8|roundId"), links refreshed and the draw saved.</summary>
    public static void SaveDraw(string _divisionId, string _seedingOutput)
    {
        Draw(_divisionId).findSeedingAction().setValues(new Dictionary<string, string> { { "output", _seedingOutput } });
        App().heatMgr_refreshLinks(_divisionId);
        Assert.Equal(0, Wait<int>(cb => App().heatMgr_save(_divisionId, cb)));
    }

    /// <summary>Participants u1..uN of seeds 1..N (bib numbers 101..).</summary>
    public static void AddParticipants(string _divisionId, int _nb, string _prefix = "u")
    {
        for (int i = 1; i <= _nb; i++)
        {
            var participant = new BSOrganizationEventParticipant(_prefix + i, _divisionId, null, true, i);
            participant.set3rdPartyId((100 + i).ToString());
            Assert.Equal(0, Wait<int>(cb => App().admin_addEventParticipant(participant.getValues(), cb)));
        }
    }

    public static BSEventMgr Load(string _eventId)
    {
        Assert.Equal(0, Wait<int>(cb => App().loadAllDivisionsData(_eventId, true, false, cb)));
        return App().getEventMgr();
    }

    /// <summary>The users in the heat's slots, in slot order ("" for an empty slot).</summary>
    public static string[] Slots(string _divisionId, string _roundId, int _heatIndex)
    {
        BSEventMgtHeat heat = App().getEventMgr().findHeat(_divisionId, _roundId, _heatIndex);
        return heat.getParticipants(false).Select(p => p == null ? "" : p.getUserId()).ToArray();
    }

    /// <summary>The operator sets the heat's ranks (one per slot), as its "skip" action does.</summary>
    public static void SetRanks(string _divisionId, string _roundId, int _heatIndex, params int[] _ranks)
    {
        App().processNewFeedEvent(_divisionId, BSEventMgtFeedEvent.CreateHeatSetResults(_divisionId, _roundId, _heatIndex, _ranks,
            _ranks.Select(r => "").ToArray()));
    }

    public static int RankOf(string _divisionId, string _userId)
    {
        return App().getEventMgr().getParticipants(_divisionId).First(p => p.getIdUser() == _userId).getRank();
    }
}

public class RoundsTests
{
    [Fact]
    public void FinishedRoundFillsTheNextRoundBySeeding()
    {
        string div = SemisAndFinal(8, out var semis, out var final);
        BSEventMgr mgr = Competition.App().getEventMgr();

        // top_last over 2 heats of 4: seeds 1,4,5,8 and 2,3,6,7; the final waits.
        Assert.Equal(new[] { "u1", "u4", "u5", "u8" }, Competition.Slots(div, semis.getId(), 0));
        Assert.Equal(new[] { "u2", "u3", "u6", "u7" }, Competition.Slots(div, semis.getId(), 1));
        Assert.True(mgr.findHeat(div, final.getId(), 0).isWaiting());

        Competition.SetRanks(div, semis.getId(), 0, 4, 3, 2, 1);
        Assert.True(mgr.findHeat(div, final.getId(), 0).isWaiting());
        Competition.SetRanks(div, semis.getId(), 1, 1, 2, 3, 4);

        // Out of the semis, winners first (by the seed of their heat), then the seconds: u8, u2, u3, u5.
        Assert.Equal(new[] { "u8", "u2", "u3", "u5" }, Competition.Slots(div, final.getId(), 0));
        Assert.True(mgr.findHeat(div, final.getId(), 0).isReady());
        Assert.Equal(new[] { 5, 6, 7, 8 }, new[] { "u4", "u6", "u7", "u1" }.Select(u => Competition.RankOf(div, u)));
        Assert.False(mgr.isEventFinished(div));

        // ranks forced on the final finish it, and the event
        Competition.SetRanks(div, final.getId(), 0, 2, 1, 4, 3);
        Assert.True(mgr.findHeat(div, final.getId(), 0).isFinished() && mgr.findHeat(div, final.getId(), 0).isForcedRanks());
        Assert.True(mgr.isEventFinished(div));
        Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { "u2", "u8", "u5", "u3" }.Select(u => Competition.RankOf(div, u)));
        Assert.Equal("u2", mgr.getWinner(div).getIdUser());
    }

    /// <summary>The heats of a first round of 4 heats of 2, fed by 8 seeds, by its seeding values.</summary>
    static string[][] FirstRound(Dictionary<string, string> _seeding)
    {
        string div = Competition.AddEvent(out string ev);
        var round = Competition.AddRound(div, "R1", 4, 2, "ranking,ranking");
        // the seeding, edited once the round has its heats (a change of heats resets it)
        round.setValues(_seeding);
        Competition.SaveDraw(div, "8|" + round.getId());
        Competition.AddParticipants(div, 8, "s");
        Competition.Load(ev);
        return Enumerable.Range(0, 4).Select(h => Competition.Slots(div, round.getId(), h)).ToArray();
    }

    static Dictionary<string, string> Seeding(string _type, string _order = "start_top", string _custom = "", string _swap = "0")
    {
        return new Dictionary<string, string> { { "seeding_type", _type }, { "seeding_order", _order }, { "seeding_custom", _custom }, { "seeding_swap", _swap } };
    }

    [Fact]
    public void EachSeedingTypeAndOrderPlacesTheSeeds()
    {
        Assert.Equal(new[] { new[] { "s4", "s5" }, new[] { "s1", "s8" }, new[] { "s2", "s7" }, new[] { "s3", "s6" } }, FirstRound(Seeding("top_last")));
        Assert.Equal(new[] { new[] { "s1", "s8" }, new[] { "s4", "s5" }, new[] { "s3", "s6" }, new[] { "s2", "s7" } }, FirstRound(Seeding("top_first")));
        Assert.Equal(new[] { new[] { "s1", "s2" }, new[] { "s3", "s4" }, new[] { "s5", "s6" }, new[] { "s7", "s8" } }, FirstRound(Seeding("sequence")));
        // custom: the top seed of each heat
        Assert.Equal(new[] { new[] { "s1", "s8" }, new[] { "s2", "s7" }, new[] { "s3", "s6" }, new[] { "s4", "s5" } }, FirstRound(Seeding("custom", "start_top", "0,1,2,3")));
        // custom_full: every slot
        Assert.Equal(new[] { new[] { "s8", "s7" }, new[] { "s6", "s5" }, new[] { "s4", "s3" }, new[] { "s2", "s1" } }, FirstRound(Seeding("custom_full", "start_top", "7,6,5,4,3,2,1,0")));
        // start_last reverses the order inside each heat; swap takes every 4th seed
        Assert.Equal(new[] { new[] { "s8", "s1" }, new[] { "s5", "s4" }, new[] { "s6", "s3" }, new[] { "s7", "s2" } }, FirstRound(Seeding("top_first", "start_last")));
        Assert.Equal(new[] { new[] { "s1", "s5" }, new[] { "s4", "s8" }, new[] { "s3", "s7" }, new[] { "s2", "s6" } }, FirstRound(Seeding("top_first", "start_top", "", "1")));
    }

    /// <summary>Semis of 2 heats of 4 sending their first two (or the ranks that _semisOutputs gives, {0} standing for the
    /// final) to a final of 4 (with its values).</summary>
    static string SemisAndFinal(int _nbParticipants, out BSEventMgtAction_round _semis, out BSEventMgtAction_round _final, Dictionary<string, string> _finalSeeding = null,
        string _semisOutputs = "{0},{0},ranking,ranking")
    {
        string div = Competition.AddEvent(out string ev);
        _final = Competition.AddRound(div, "Final", 1, 4, "ranking,ranking,ranking,ranking");
        if (_finalSeeding != null) _final.setValues(_finalSeeding);
        _semis = Competition.AddRound(div, "Semis", 2, 4, string.Format(_semisOutputs, _final.getId()));
        Competition.SaveDraw(div, "8|" + _semis.getId());
        Competition.AddParticipants(div, _nbParticipants);
        Competition.Load(ev);
        return div;
    }

    [Fact]
    public void RanksApartSentToOneRoundFillItsPlacesOnce()
    {
        // the semis send their firsts and their thirds to the final: two links of one round into it
        string div = SemisAndFinal(8, out var semis, out var final, null, "{0},ranking,{0},ranking");

        Competition.SetRanks(div, semis.getId(), 0, 4, 3, 2, 1);
        Competition.SetRanks(div, semis.getId(), 1, 1, 2, 3, 4);
        Assert.Equal(new[] { "u8", "u2", "u4", "u6" }, Competition.Slots(div, final.getId(), 0));
    }

    [Fact]
    public void ReseedAndPreviousOrderSetTheStartOrderOfTheNextRound()
    {
        // Out of the semis (heats u1,u4,u5,u8 and u2,u3,u6,u7): u8, u2, u3, u5.
        string div = SemisAndFinal(8, out var semis, out var final, new Dictionary<string, string> { { "reseed", "1" } });
        Competition.SetRanks(div, semis.getId(), 0, 4, 3, 2, 1);
        Competition.SetRanks(div, semis.getId(), 1, 1, 2, 3, 4);
        // reseeded by their first seed
        Assert.Equal(new[] { "u2", "u3", "u5", "u8" }, Competition.Slots(div, final.getId(), 0));

        div = SemisAndFinal(8, out semis, out final, new Dictionary<string, string> { { "seeding_order", "previous_order" } });
        Competition.SetRanks(div, semis.getId(), 0, 4, 3, 2, 1);
        Competition.SetRanks(div, semis.getId(), 1, 1, 2, 3, 4);
        // in the order they came from the semis: the first heat's, then the second's
        Assert.Equal(new[] { "u8", "u5", "u2", "u3" }, Competition.Slots(div, final.getId(), 0));
    }

    [Fact]
    public void EditedOutputChangesWhoAdvancesFromTheRound()
    {
        string div = SemisAndFinal(8, out var semis, out var final);
        // the loaded draw's semis, whose heats have read who advances
        var loaded = Competition.Draw(div).findRound(semis.getId());
        Assert.Equal(1, loaded.getRankToAdvance());

        // the round form then sends only the winners to the final
        loaded.setValues(new Dictionary<string, string> { { "output", final.getId() + ",ranking,ranking,ranking" } });
        Competition.App().heatMgr_refreshLinks(div);
        Assert.Equal(0, loaded.getRankToAdvance());
    }

    [Fact]
    public void CorrectedResultsRefillTheNextRoundUntilItStarts()
    {
        string div = SemisAndFinal(8, out var semis, out var final);
        Competition.SetRanks(div, semis.getId(), 0, 1, 2, 3, 4);
        Competition.SetRanks(div, semis.getId(), 1, 1, 2, 3, 4);
        Assert.Equal(new[] { "u1", "u2", "u3", "u4" }, Competition.Slots(div, final.getId(), 0));
        Assert.Equal(5, Competition.RankOf(div, "u5"));

        // corrected: u5 and u8 make the final, u4 and u1 are out
        Competition.SetRanks(div, semis.getId(), 0, 4, 3, 2, 1);
        Assert.Equal(new[] { "u8", "u2", "u3", "u5" }, Competition.Slots(div, final.getId(), 0));
        Assert.Equal(-1, Competition.RankOf(div, "u5"));
        Assert.Equal(5, Competition.RankOf(div, "u4"));
        Assert.Equal(8, Competition.RankOf(div, "u1"));

        // once the final runs, a change in the semis leaves it as it is
        Competition.App().processNewFeedEvent(div, BSEventMgtFeedEvent.CreateHeatStart(div, final.getId(), 0, 1200, 3));
        Competition.SetRanks(div, semis.getId(), 0, 1, 2, 3, 4);
        Assert.Equal(new[] { "u8", "u2", "u3", "u5" }, Competition.Slots(div, final.getId(), 0));
    }

    [Fact]
    public void EmptyLanesAdvanceNobodyAndTakeNoRank()
    {
        // 7 athletes for 8 places: seed 8's lane (last of the first heat) stays empty.
        string div = SemisAndFinal(7, out var semis, out var final);
        Assert.Equal(new[] { "u1", "u4", "u5", "" }, Competition.Slots(div, semis.getId(), 0));
        Competition.SetRanks(div, semis.getId(), 0, 1, 2, 3, 4);
        Competition.SetRanks(div, semis.getId(), 1, 1, 2, 3, 4);
        Assert.Equal(new[] { "u1", "u2", "u3", "u4" }, Competition.Slots(div, final.getId(), 0));
        Competition.SetRanks(div, final.getId(), 0, 4, 3, 2, 1);

        BSEventMgr mgr = Competition.App().getEventMgr();
        Assert.True(mgr.isEventFinished(div));
        Assert.Equal(new[] { "u4", "u3", "u2", "u1", "u5", "u6", "u7" },
            mgr.getParticipants(div, true).OrderBy(p => p.getRank()).Select(p => p.getIdUser()));
        Assert.Equal(Enumerable.Range(1, 7), mgr.getParticipants(div, true).Select(p => p.getRank()).OrderBy(r => r));
    }

    [Fact]
    public void SessionsRankedOnTheBestScoreTakeAPriorityInterferenceInEach()
    {
        string div = Competition.AddEvent(out string ev);
        // two sessions of one heat of 2, ranked on the best score of all the sessions
        var main = Competition.AddRound(div, "Main", 1, 2, "ranking,ranking", new Dictionary<string, string> {
            { "session_active", "1" }, { "session_nb", "2" }, { "session_calc", BSEventMgtAction_round.CALC_TYPE_SCORE.ToString() }, { "session_param", "1" } });
        var sessions = Competition.Draw(div).getActions().Where(a => a.isSession()).Cast<BSEventMgtAction_round>().OrderBy(a => a.getSessionIndex()).ToArray();
        Competition.SaveDraw(div, "2|" + main.getId());
        Competition.AddParticipants(div, 2);
        BSEventMgr mgr = Competition.Load(ev);

        // u1 is called for a priority interference in each session
        foreach (var session in sessions)
        {
            string id = session.getId();
            Competition.App().processNewFeedEvent(div, BSEventMgtFeedEvent.CreateHeatStart(div, id, 0, 900, 3));
            Competition.App().processNewFeedEvent(div, BSEventMgtFeedEvent.CreateScoreFinal(div, id, 0, 0, 0, 0, 8f, "8|8|8"));
            Competition.App().processNewFeedEvent(div, BSEventMgtFeedEvent.CreateScoreFinal(div, id, 0, 1, 0, 0, 5f, "5|5|5"));
            Competition.App().processNewFeedEvent(div, BSEventMgtFeedEvent.CreateInterferenceAdd(div, id, 0, 0, 0, 0, 0, true));
            Competition.App().processNewFeedEvent(div, BSEventMgtFeedEvent.CreateInterferenceFinal(div, id, 0, 0, 0, 0, 0, 1, "1|1|1"));
        }

        var ranking = mgr.getRoundWithSessionsRanking(div, main.getId());
        Assert.Equal(new[] { "u2", "u1" }, ranking.Select(r => r.getParticipant().getIdUser()));
        Assert.Equal(0f, ranking[1].getTotalPoints());
    }

    [Fact]
    public void SessionsFillOneAfterAnotherAndRankTheirRound()
    {
        string div = Competition.AddEvent(out string ev);
        var final = Competition.AddRound(div, "Final", 1, 2, "ranking,ranking");
        // two sessions of one heat of 4, ranked on points per heat place (10, 6, 4, 2)
        var main = Competition.AddRound(div, "Main", 1, 4, "2|" + final.getId() + ",2|ranking", new Dictionary<string, string> {
            { "session_active", "1" }, { "session_nb", "2" }, { "session_calc", BSEventMgtAction_round.CALC_TYPE_RANK.ToString() }, { "session_param", "10,6,4,2" } });
        var sessions = Competition.Draw(div).getActions().Where(a => a.isSession()).Cast<BSEventMgtAction_round>().OrderBy(a => a.getSessionIndex()).ToArray();
        Assert.Equal(2, sessions.Length);
        // the second session starts in the order of the ranking after the first
        sessions[1].setValues(new Dictionary<string, string> { { "session_reseed", "1" } });
        Competition.SaveDraw(div, "4|" + main.getId());
        Competition.AddParticipants(div, 4);
        BSEventMgr mgr = Competition.Load(ev);

        Assert.Equal(new[] { "u1", "u2", "u3", "u4" }, Competition.Slots(div, sessions[0].getId(), 0));
        Assert.Equal(new[] { "", "", "", "" }, Competition.Slots(div, sessions[1].getId(), 0));

        Competition.SetRanks(div, sessions[0].getId(), 0, 4, 3, 2, 1);
        Assert.Equal(new[] { "u4", "u3", "u2", "u1" }, Competition.Slots(div, sessions[1].getId(), 0));
        Assert.True(mgr.findHeat(div, final.getId(), 0).isWaiting());

        // u4 20 points, u3 6+4 and u2 4+6 tie on points and on their best (the better seed goes first), u1 2+2
        Competition.SetRanks(div, sessions[1].getId(), 0, 1, 3, 2, 4);
        var ranking = mgr.getRoundWithSessionsRanking(div, main.getId());
        Assert.Equal(new[] { "u4", "u2", "u3", "u1" }, ranking.Select(r => r.getParticipant().getIdUser()));
        Assert.Equal(new[] { "u4", "u2" }, Competition.Slots(div, final.getId(), 0));
        Assert.Equal(3, Competition.RankOf(div, "u3"));
        Assert.Equal(4, Competition.RankOf(div, "u1"));
    }
}
