using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

/// <summary>
/// The race model of a timing heat: the BSRaceModelCtrl that the heat's timing scoring creates and
/// starts with the round's rules (laps, DNF threshold, total or best), fed laps by racer bib as the
/// timing readers feed it.
/// </summary>
public class RaceModelTests
{
    /// <summary>A started timing heat of 4 racers (bibs 101..104); answers its race model.</summary>
    static BSRaceModelCtrl StartedRace(string _laps, string _dnf, string _type, out string _divisionId)
    {
        string div = Competition.AddEvent(out string ev, BSApp.Sport.mtb);
        var race = Competition.AddRound(div, "Moto", 1, 4, "ranking,ranking,ranking,ranking", new Dictionary<string, string> {
            { "scoring_timing_laps", _laps }, { "scoring_timing_dnf", _dnf }, { "scoring_timing_type", _type } }, BSEventMgtScoringRules.ScoringType.timing);
        Competition.SaveDraw(div, "4|" + race.getId());
        Competition.AddParticipants(div, 4);
        BSEventMgr mgr = Competition.Load(ev);
        Competition.App().processNewFeedEvent(div, BSEventMgtFeedEvent.CreateHeatStart(div, race.getId(), 0, 600));
        _divisionId = div;
        return mgr.findHeat(div, race.getId(), 0).getTiming().getCtrl();
    }

    static string[] Ranking(BSRaceModelCtrl _race, string _class, BSRaceModel.Sort _sort = BSRaceModel.Sort.none)
    {
        return _race.getRanking(_class, _sort).Select(p => p.getId() + ":" + p.getRank()).ToArray();
    }

    [Fact]
    public void CheckeredFlagGivesEachRacerOneLastLapAndShortRacesAreDNF()
    {
        // no lap limit, 2 laps to be classified
        BSRaceModelCtrl race = StartedRace("0", "2", "total", out string div);
        race.addLap("101", 30f); race.addLap("101", 30f);
        race.addLap("102", 31f);
        race.addLap("103", 29f); race.addLap("103", 33f);

        // the timing system shows the checkered flag: one more crossing each, then nothing
        race.setStatus(0, -1f, -1f, "finish");
        Assert.True(race.addLap("101", 29f));
        Assert.False(race.addLap("101", 29f));
        Assert.True(race.addLap("102", 30f));
        race.setStatus(0, -1f, -1f, "over");
        Assert.False(race.addLap("103", 20f));

        // 104 never crossed: DNF, after every classified racer
        Assert.Equal(new[] { "101:1", "102:2", "103:3", "104:" + BSRaceParticipant.RANK_STATUS_DNF }, Ranking(race, div));
        Assert.Equal("DNF", BSRaceModel.RankToStr(race.getRanking(div)[3].getRank()));
    }

    [Fact]
    public void QualificationRanksOnTheFastestLapAndStatusesGoLast()
    {
        BSRaceModelCtrl race = StartedRace("1", "1", "best", out string div);
        race.addLap("101", 30f); race.addLap("101", 28.5f);
        race.addLap("102", 29f);
        race.addLap("104", 35f);
        Assert.Equal(new[] { "101:1", "102:2", "104:3", "103:-1" }, Ranking(race, div));

        // disqualified, then put back by the operator
        race.changeRacerStatus("101", BSRaceParticipant.RANK_STATUS_DIS);
        Assert.Equal(new[] { "102:1", "104:2", "103:-1", "101:" + BSRaceParticipant.RANK_STATUS_DIS }, Ranking(race, div));
        race.changeRacerStatus("101", BSRaceParticipant.RANK_STATUS_NOT_AVAILABLE);
        Assert.Equal(new[] { "101:1", "102:2", "104:3", "103:-1" }, Ranking(race, div));
    }

    [Fact]
    public void LapTimesReadBackOnAMachineWithADecimalComma()
    {
        CultureInfo before = CultureInfo.CurrentCulture;
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        CultureInfo.CurrentCulture = comma;
        try
        {
            BSRaceModelCtrl race = StartedRace("0", "1", "total", out string div);
            race.addLap("101", 62.5f); race.addLap("101", 30.25f);

            // the race model as the heat stores it, read back
            BSRaceModelCtrl stored = new BSRaceModelCtrl();
            stored.initFromJSON(race.exportToJSON());
            BSRaceParticipant racer = stored.getParticipants().First(p => p.getId() == "101");
            Assert.Equal(30.25f, racer.getLastLapTime(), 2);
            Assert.Equal(92.75f, racer.getTotalTime(), 2);
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }
    }

    [Fact]
    public void TimesAreReadAndWrittenInRaceFormat()
    {
        Assert.Equal(62.5f, BSRaceModel.ParseTime("1:02.500"));
        Assert.Equal(62.5f, BSRaceModel.ParseTime("62,5"));
        Assert.Equal(3601f, BSRaceModel.ParseTime("1:00:01"));
        Assert.Equal(0f, BSRaceModel.ParseTime("DNF"));
        Assert.Equal("1:02.500", BSRaceModel.OutputTime(62.5f, false, false, true));
        Assert.Equal("+0:01.200", BSRaceModel.OutputTime(1.2f, true, false, true));
        Assert.Equal("1:00:01", BSRaceModel.OutputTime(3601f));
    }
}
