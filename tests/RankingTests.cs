using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Overall ranking, prize money and tour points, the results export to events_importResults and the
/// schedule, through the Organizer app on competitions made by Competition (RoundsTests.cs).
/// </summary>
public class RankingTests
{
    /// <summary>A division with one final of 3 (users p1..p3, "Rider 1"..) in the event; answers its final.</summary>
    static BSEventMgtAction_round FinalOfThree(string _divisionId)
    {
        var final = Competition.AddRound(_divisionId, "Final", 1, 3, "ranking,ranking,ranking");
        Competition.SaveDraw(_divisionId, "3|" + final.getId());
        for (int i = 1; i <= 3; i++)
        {
            // added as the user screen adds them, unless an earlier competition on this backend has them already
            var rider = new Dictionary<string, string> { { "id", "p" + i }, { "name", "Rider " + i } };
            Assert.Contains(Competition.Wait<int>(cb => Competition.App().admin_addUser(rider, (_error, _user) => cb(_error))), new[] { 0, Amazon.Backend.ERROR_EXISTS });
        }
        Competition.AddParticipants(_divisionId, 3, "p");
        return final;
    }

    /// <summary>Another division of the event, as the event screen adds it; its draw is opened.</summary>
    static string AddDivision(string _eventId)
    {
        var division = new BSEventDivision(_eventId, BSApp.Sport.surf, BSAgeClass.Gender.woman, 0, 99, false);
        Assert.Equal(0, Competition.Wait<int>(cb => Competition.App().admin_addEventDivisionMulti(_eventId, new List<BSDivisionObjectStatus> { division }, cb)));
        Competition.Draw(division.getId());
        return division.getId();
    }

    /// <summary>A reward of the organization as the reward screens add it; answers its id.</summary>
    static string AddReward(int _type, params int[] _amounts)
    {
        var reward = new BSOrganizationReward("org_rewards");
        reward.setValues(new Dictionary<string, string> { { "name", "Reward " + _type }, { "type", _type.ToString() } });
        foreach (int amount in _amounts) reward.addReward(amount);
        Assert.Equal(0, Competition.Wait<int>(cb => Competition.App().org_addReward(reward.getValues(), cb)));
        return Competition.Wait<List<BSOrganizationReward>>(cb => Competition.App().org_getListReward("org_rewards", cb)).Last(r => r.getType() == _type).getId();
    }

    [Fact]
    public void OverallRankingAddsThePointsOfEachDivision()
    {
        string divA = Competition.AddEvent(out string ev);
        string divB = AddDivision(ev);
        var finalA = FinalOfThree(divA);
        var finalB = FinalOfThree(divB);
        string ranking = "[{\"id\":\"o1\",\"name\":\"Overall\",\"group_by\":\"0\",\"divisions\":\"" + divA + "," + divB + "\",\"pts\":\"10!6!3|12!8!1\"}]";
        Assert.Equal(0, Competition.Wait<int>(cb => Competition.App().admin_editEvent(ev, new Dictionary<string, string> { { "overall_rankings", ranking } }, cb)));
        BSEventMgr mgr = Competition.Load(ev);

        Competition.SetRanks(divA, finalA.getId(), 0, 1, 2, 3);
        Competition.SetRanks(divB, finalB.getId(), 0, 3, 1, 2);
        var results = Competition.Wait<List<BSEventOverallRankingParticipant>>(cb => Competition.App().buildOverallRanking(ev, mgr.getEvent().getOverallRankingAt(0), cb));

        // p2 6+12, then p1 10+1 and p3 3+8 tie on 11: the best single result (p1's 10) goes first
        Assert.Equal(new[] { "p2", "p1", "p3" }, results.Select(r => r.getId()));
        Assert.Equal(new[] { "Rider 2", "Rider 1", "Rider 3" }, results.Select(r => r.getName()));
        Assert.Equal(new[] { 18, 11, 11 }, results.Select(r => r.getTotalScore()));
        Assert.Equal(new[] { 1, 2, 3 }, results.Select(r => r.getRank()));
    }

    [Fact]
    public void FinishedEventGivesPrizeMoneyAndTourPointsAndExportsItsResults()
    {
        var app = Competition.App();
        // the tour and its division, then the event's division as a stop of it
        var tourDivision = new BSEventDivision("", BSApp.Sport.surf, BSAgeClass.Gender.man, 0, 99, false);
        Assert.Equal(0, Competition.Wait<int>(cb => app.admin_addEvent(new Dictionary<string, string> { { "name", "Tour" } }, cb, true, tourDivision)));
        string div = Competition.AddEvent(out string ev);
        // the organization's purse and points rewards, named by the division form and the tour stop form
        string purse = AddReward(BSOrganizationReward.TYPE_PRIZE_MONEY, 500, 300, 100);
        string points = AddReward(BSOrganizationReward.TYPE_POINTS, 100, 60, 40);
        Assert.Equal(0, Competition.Wait<int>(cb => app.admin_editEventDivision(div, new Dictionary<string, string> { { "has_prize_money", "1" }, { "id_reward_prizemoney", purse } }, cb)));
        Assert.Equal(0, Competition.Wait<int>(cb => app.tour_addStop(new Dictionary<string, string> { { "id_tourdivision", tourDivision.getId() },
            { "id_event", ev }, { "id_eventdivision", div }, { "id_reward_points", points }, { "stop_index", "1" } }, cb)));
        var final = FinalOfThree(div);
        BSEventMgr mgr = Competition.Load(ev);

        Competition.SetRanks(div, final.getId(), 0, 2, 1, 3);
        var byUser = mgr.getParticipants(div, true).ToDictionary(p => p.getIdUser());
        Assert.Equal(new[] { 300, 500, 100 }, new[] { "p1", "p2", "p3" }.Select(u => byUser[u].getPrizeMoney()));
        Assert.Equal(new[] { 60, 100, 40 }, new[] { "p1", "p2", "p3" }.Select(u => byUser[u].getTourPoints()[tourDivision.getId()]));

        // the organizer validates the results: exported, then imported by the backend
        JSONObject results = app.event_exportResults();
        Assert.Equal(ev, results.GetField("id").str);
        Assert.Equal(3, results.GetField("participants").list.Count);
        Assert.Equal(3, results.GetField("tour_stop_participants").list.Count);
        Assert.NotEmpty(results.GetField("datalog").list);
        Assert.Equal(0, Competition.Wait<int>(cb => app.event_importResults(results, cb)));

        var stored = Competition.Wait<List<BSOrganizationEventParticipant>>(cb => app.participant_getListForEvent(ev, div, false, false, cb));
        Assert.Equal(new[] { "p2", "p1", "p3" }, stored.OrderBy(p => p.getRank()).Select(p => p.getIdUser()));
        Assert.Equal(500, stored.First(p => p.getIdUser() == "p2").getPrizeMoney());
        // the participant list shows the winner's row by name (its race number first)
        var row = (BSListItem_participant)EventFixture.Prefab(typeof(BSListItem_participant), new UnityEngine.GameObject("participant_list").transform);
        row.setItem(stored.First(p => p.getRank() == 1));
        Assert.Equal("#102 Rider 2", row.m_name.text);
        var tour = Competition.Wait<List<BSTourDivisionParticipant>>(cb => app.tour_getRanking(tourDivision.getId(), true, cb));
        Assert.Equal(new[] { "p2", "p1", "p3" }, tour.Select(t => t.getIdUser()));
        Assert.Equal(new[] { 100, 60, 40 }, tour.Select(t => t.getPoints()));

        // an unknown division exports nothing
        Assert.Null(app.event_exportResults("unknown"));
    }

    [Fact]
    public void ScheduleRunsTheRoundsOfADayWithItsBreaks()
    {
        var app = Competition.App();
        string div = Competition.AddEvent(out string ev);
        var final = Competition.AddRound(div, "Final", 1, 4, "ranking,ranking,ranking,ranking", new Dictionary<string, string> { { "heat_duration", "30" } });
        var semis = Competition.AddRound(div, "Semis", 2, 4, final.getId() + "," + final.getId() + ",ranking,ranking", new Dictionary<string, string> { { "heat_duration", "20" } });
        Competition.SaveDraw(div, "8|" + semis.getId());
        BSEventMgr mgr = Competition.Load(ev);
        Assert.Null(app.event_getScheduleData(1, 1));

        // the schedule screen: both rounds on day 1, area 1; the day starts at 9:00 with 30 minutes of
        // opening, and a 15 minute break takes the second place
        var rounds = mgr.getAllRounds(div);
        foreach (var r in rounds)
        {
            r.setScheduleDay(1);
            r.setScheduleOrder(r.getId() == semis.getId() ? 1 : 2);
        }
        Assert.Equal(0, Competition.Wait<int>(cb => app.admin_updateSchedule(ev, rounds, cb, "1!1!900!30", "1!1!2!15")));
        Competition.Load(ev);

        List<BSScheduleItem> schedule = app.event_getScheduleData(1, 1);
        Assert.Equal(new[] { 900, 930, 1010, 1025, 1055 }, schedule.Select(i => i.getTime()));
        Assert.True(schedule[0].isStart() && schedule[2].isBreak() && schedule[4].isEnd());
        Assert.Equal(new[] { "Semis", "Final" }, schedule.Where(i => i.isRound()).Select(i => i.getRound().getInternalName()));
        Assert.Equal(new[] { 30, 40, 15, 30 }, schedule.Take(4).Select(i => i.getDuration()));
        // nothing on day 2
        Assert.Null(app.event_getScheduleData(2, 1));
    }
}
