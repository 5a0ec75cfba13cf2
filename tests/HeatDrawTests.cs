using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Heat draws through the Organizer's heat draw manager (BSHeatDrawMgr as BSApp creates it), stored
/// by the backend stand-in. The competitions are made by Competition (RoundsTests.cs).
/// </summary>
public class HeatDrawTests
{
    static int[] Validate(string _divisionId)
    {
        return Competition.Wait<int[]>(cb => Competition.App().heatMgr_validateForEvent(_divisionId, (errors, nb) => cb(new[] { errors, nb })));
    }

    static int Simulate(string _divisionId, int _nbParticipants = 0)
    {
        return Competition.Wait<int>(cb => Competition.App().getHeatDrawMgr().simulateEvent(_divisionId, _nbParticipants, cb));
    }

    [Fact]
    public void EmptyDrawStartsFromTheDefaultTemplateAndIsSavedAndReadBack()
    {
        string div = Competition.AddEvent(out string ev);
        BSHeatDrawData draw = Competition.Draw(div);
        BSEventMgtAction seeding = Assert.Single(draw.getActions());
        Assert.True(seeding.isOriginalSeeding());
        Assert.Equal(ISLocalization.Localize("common_eventaction_first_seeding"), seeding.getInternalName());

        // edited with the event open, as the heat draw screen is
        Competition.Load(ev);
        var round = Competition.AddRound(div, "R1", 2, 3, "ranking,ranking,ranking", new Dictionary<string, string> { { "schedule_order", "3" } });
        Competition.SaveDraw(div, "6|" + round.getId());
        Assert.Equal(6, Competition.App().getDivision(div).getNbParticipantsHeatDraw());

        Competition.Load(ev);
        BSHeatDrawData loaded = Competition.Draw(div);
        Assert.NotSame(draw, loaded);
        Assert.Equal(round.exportToJSON().ToString(), loaded.findRound(round.getId()).exportToJSON().ToString());
        Assert.Equal(6, loaded.getSeedingNbRiders());
        Assert.Equal(3, Competition.App().getEventMgr().getAllRounds(div)[0].getScheduleOrder());
    }

    [Fact]
    public void CopyFromTemplateOrDivisionGetsItsOwnIdsAndLinks()
    {
        // a heat draw template is a draw kept under "template_<id>"
        string template = "template_" + Guid.NewGuid().ToString("N");
        Competition.Draw(template);
        var final = Competition.AddRound(template, "Final", 1, 4, "ranking,ranking,ranking,ranking");
        var semis = Competition.AddRound(template, "Semis", 2, 4, final.getId() + "," + final.getId() + ",ranking,ranking",
            new Dictionary<string, string> { { "schedule_day", "1" }, { "schedule_order", "2" } });
        Competition.SaveDraw(template, "8|" + semis.getId());
        Assert.True(semis.isFromTemplate());

        string div = Competition.AddEvent(out string ev);
        BSHeatDrawData source = Competition.Draw(template);
        Assert.Equal(0, Competition.Wait<int>(cb => Competition.App().heatMgr_copyFrom(div, source, cb)));

        BSHeatDrawData copy = Competition.Draw(div);
        Assert.Equal(3, copy.getActions().Count);
        Assert.All(copy.getActions(), a => Assert.Equal(div, a.getEventId()));
        Assert.Empty(copy.getActions().Select(a => a.getId()).Intersect(source.getActions().Select(a => a.getId())));
        var copiedSemis = copy.getAllRounds().First(r => r.getInternalName() == "Semis");
        var copiedFinal = copy.getAllRounds().First(r => r.getInternalName() == "Final");
        Assert.Equal(copiedSemis, copy.findSeedingAction().getDestinations()[0].getDestinationActionObject());
        Assert.Equal(copiedFinal, copiedSemis.getDestinations().First(d => !d.destinationIsRanking()).getDestinationActionObject());
        Assert.Equal(0, copiedSemis.getScheduleOrder());
        Assert.Equal(2, semis.getScheduleOrder());
        Assert.Equal(0, Simulate(div));

        // the copy runs: saved, loaded and seeded
        Assert.Equal(0, Competition.Wait<int>(cb => Competition.App().heatMgr_save(div, cb)));
        Competition.AddParticipants(div, 8);
        Competition.Load(ev);
        Assert.Equal(new[] { "u1", "u4", "u5", "u8" }, Competition.Slots(div, copiedSemis.getId(), 0));

        // a division whose draw was never opened can't take a copy
        Assert.Equal(-1, Competition.Wait<int>(cb => Competition.App().heatMgr_copyFrom("not-opened", source, cb)));
    }

    [Fact]
    public void SimulationCountsRidersAndErrors()
    {
        string div = Competition.AddEvent(out string ev);
        var final = Competition.AddRound(div, "Final", 1, 4, "ranking,ranking,ranking,ranking");
        var semis = Competition.AddRound(div, "Semis", 2, 4, final.getId() + "," + final.getId() + ",ranking,ranking");
        Competition.SaveDraw(div, "8|" + semis.getId());
        Competition.AddParticipants(div, 8);
        Assert.Equal(new[] { 0, 8 }, Validate(div));
        Assert.Equal(8, Competition.App().heatMgr_getNbRiders(div));

        BSEventMgtAction seeding = Competition.Draw(div).findSeedingAction();
        Action<string> seed = output => { seeding.setValues(new Dictionary<string, string> { { "output", output } }); Competition.App().heatMgr_refreshLinks(div); };

        // 6 seeds for 8 places: the semis are not filled
        seed("6|" + semis.getId());
        Assert.Equal(1, Simulate(div));
        Assert.Equal(BSEventMgtAction.STATUS_ERROR_NOTFILLED, semis.getSrcStatus());
        Assert.Equal(6, Competition.App().heatMgr_getNbRiders(div));

        // 10 seeds: too many for the seeding to send and for the semis to take
        seed("10|" + semis.getId());
        Assert.Equal(2, Simulate(div));
        Assert.Equal(BSEventMgtAction.STATUS_ERROR_TOOMANYRIDERS, seeding.getDestStatus());
        Assert.Equal(BSEventMgtAction.STATUS_ERROR_TOOMANYRIDERS, semis.getSrcStatus());

        // no seeds at all: no riders (-2), whatever the count given
        seed("");
        Assert.Equal(-2, Simulate(div, 0));
        Assert.Equal(BSEventMgtAction.STATUS_ERROR_NOSOURCE, semis.getSrcStatus());

        seed("8|" + semis.getId());
        Assert.Equal(0, Simulate(div, 8));
        Assert.Equal(BSEventMgtAction.STATUS_OK, semis.getSrcStatus());
    }

    [Fact]
    public void DrawWithBrokenLinksIsRepairedOrReported()
    {
        string div = Competition.AddEvent(out string ev);
        var final = Competition.AddRound(div, "Final", 1, 4, "ranking,ranking,ranking,ranking");
        var sessions = new Dictionary<string, string> { { "session_active", "1" }, { "session_nb", "2" } };
        var main = Competition.AddRound(div, "Main", 1, 4, "4|" + final.getId(), sessions);
        // semis of 4 per heat that name only 3 places
        var semis = Competition.AddRound(div, "Semis", 2, 4, main.getId() + "," + main.getId() + ",ranking");
        // the main round loses its second session: that session is left pointing at a place that is gone
        sessions["session_nb"] = "1";
        main.setValues(sessions);
        Competition.SaveDraw(div, "8|" + semis.getId());
        Competition.AddParticipants(div, 8);

        TestSetup.TakeLog();
        Competition.Load(ev);
        BSHeatDrawData draw = Competition.Draw(div);
        var left = draw.getActions().Where(a => a.isSession()).ToList();
        Assert.Equal(0, Assert.Single(left).getSessionIndex());
        Assert.Equal(main.getId(), left[0].getSessionParentId());

        // the semis send nobody on and the main round gets nobody
        Assert.False(semis.hasDestination());
        Assert.Equal(2, Simulate(div));
        Assert.Equal(BSEventMgtAction.STATUS_ERROR_NOSOURCE, draw.findRound(semis.getId()).getDestStatus());
        Assert.Equal(BSEventMgtAction.STATUS_ERROR_NOSOURCE, draw.findRound(main.getId()).getSrcStatus());

        // it still loads and runs its first round
        Assert.Equal(new[] { "u1", "u4", "u5", "u8" }, Competition.Slots(div, semis.getId(), 0));
        Assert.DoesNotContain(TestSetup.TakeLog(), l => l.StartsWith("Exception"));
    }
}
