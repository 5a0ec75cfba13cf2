using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StatsTests
{
    const string TIMING = "\"scoring_type\":\"timing\",\"scoring_timing_laps\":2";
    const string BALL = "\"scoring_type\":\"bvaldador\"";

    static T Chart<T>(BSEventMgtHeat _heat, BSStatsAnalyzer.Stats _kind, string _filterTime = "all") where T : BSStatsChartData
    {
        BSStatsChartData chart = null;
        BSStatsAnalyzer.GetStats(_heat, _kind, _chart => chart = _chart, _filterTime);
        TestSetup.StepUntil(() => chart != null, 20);
        return (T)chart;
    }

    static BSOrganizerApp JudgedHeat()
    {
        BSOrganizerApp app = EventFixture.Load("surf", EventFixture.JUDGING, 4);
        EventFixture.Feed(app, BSEventMgtFeedEvent.CreateHeatStart("d1", "r1", 0, 900, 3));
        EventFixture.ScoreRun(app, 0, 0, 6);
        EventFixture.ScoreRun(app, 0, 1, 8);
        EventFixture.ScoreRun(app, 1, 0, 5);
        return app;
    }

    // A soccer game: team 1 (players u11, u12) scores and gets a card, team 2 shoots on target and team 1's keeper u19 saves.
    static BSOrganizerApp BallGame()
    {
        BSOrganizerApp app = EventFixture.Load("soccer", BALL, 2);
        EventFixture.Feed(app, BSEventMgtFeedEvent.CreateHeatStart("d1", "r1", 0, 900, 0));
        EventFixture.Feed(app, BSEventMgtFeedEvent.CreateBvaldaDorAddPlay("d1", "r1", 0, 0, 10, "soccer_shot_scored", "player:u11", "1|0"));
        EventFixture.Feed(app, BSEventMgtFeedEvent.CreateBvaldaDorAddPlay("d1", "r1", 0, 0, 20, "soccer_yellow_card", "player:u12", "1|0"));
        EventFixture.Feed(app, BSEventMgtFeedEvent.CreateBvaldaDorAddPlay("d1", "r1", 0, 1, 30, "soccer_shot_missed_ongoal", "player:u21|player:u19", "1|0"));
        return app;
    }

    [Fact]
    public void JudgedHeatChartsWavesPresentationAndRivalry()
    {
        BSEventMgtHeat heat = EventFixture.Heat(JudgedHeat());

        BSStatsChartData_radar waves = Chart<BSStatsChartData_radar>(heat, BSStatsAnalyzer.Stats.Waves);
        int u1 = waves.getUserIds().IndexOf("u1");
        Assert.Equal(new List<float> { 14, 2, 8, 7 }, waves.getValues()[u1]);    // total of the 2 best, waves, best, average
        Assert.Equal(0.7f, waves.getValues(true)[u1][0], 3);                      // total over 20, best over 10
        Assert.Equal(0.8f, waves.getValues(true)[u1][2], 3);

        // No rider has a history in the backend: each still gets a row (and each pair a rival entry) at zero.
        BSStatsChartData_radar presentation = Chart<BSStatsChartData_radar>(heat, BSStatsAnalyzer.Stats.Presentation);
        Assert.Equal(new List<string> { "u1", "u2", "u3", "u4" }, presentation.getUserIds());
        Assert.All(presentation.getValues(), _row => Assert.Equal(new List<float> { 0, 0, 0, 0 }, _row));
        // With a year filter, that year's history: u1 rode 5 heats in 2019 and won 2.
        Amazon.Backend.Store("stats", new Newtonsoft.Json.Linq.JObject { { "user_id", "u1" }, { "filter_key", "surf/heat_result/y_2019/all/all/all" }, { "data_type", "heat_result" }, { "sum", 5 }, { "sum_rank_1", 2 } });
        Assert.Equal(new List<float> { 5, 2, 0, 0 }, Chart<BSStatsChartData_radar>(heat, BSStatsAnalyzer.Stats.Presentation, "y_2019").getValues()[0]);

        List<BSStatsDataHeatRival> rivals = Chart<BSStatsChartData_rivalMulti>(heat, BSStatsAnalyzer.Stats.Rivalry).getRivals();
        Assert.Equal(6, rivals.Count);
        Assert.Equal("u1>u2 u1>u3 u1>u4 u2>u3 u2>u4 u3>u4", string.Join(" ", rivals.ConvertAll(_r => _r.getUserIdOrigin() + ">" + _r.getUserId())));
    }

    [Fact]
    public void NormalizingGivesZeroOnAZeroMaxAxisAndOnTheAxesAShortSeriesLacks()
    {
        // Before any wave, every rider's wave count is 0, the max of its axis.
        BSOrganizerApp app = EventFixture.Load("surf", EventFixture.JUDGING, 2);
        EventFixture.Feed(app, BSEventMgtFeedEvent.CreateHeatStart("d1", "r1", 0, 900, 3));
        BSStatsChartData_radar waves = Chart<BSStatsChartData_radar>(EventFixture.Heat(app), BSStatsAnalyzer.Stats.Waves);
        Assert.All(waves.getValues(true), _row => Assert.Equal(new List<float> { 0, 0, 0, 0 }, _row));

        // A rider with two values on a chart of three labels, against per-axis maxima, then one shared max.
        BSStatsChartData_radar chart = new BSStatsChartData_radar();
        chart.setLabels("a", "b", "c");
        chart.addValues("u1", BSStatUIChartMaterialConfiguration.Style.green, 4f, 8f);
        chart.addValues("u2", BSStatUIChartMaterialConfiguration.Style.green, 2f, 4f, 6f);
        chart.normalize(new float[] { -1, -1, 10 });
        Assert.Equal(new List<float> { 1, 1 }, chart.getValues(true)[0]);
        Assert.Equal(new List<float> { 0.5f, 0.5f, 0.6f }, chart.getValues(true)[1]);
        chart.normalize(8f);
        Assert.Equal(new List<float> { 0.5f, 1 }, chart.getValues(true)[0]);
    }

    [Fact]
    public void TimedHeatChartsEachRidersGapToTheLapLeader()
    {
        BSOrganizerApp app = EventFixture.Load("mtb", TIMING, 3);
        BSEventMgtHeat heat = EventFixture.Heat(app);
        EventFixture.Feed(app, BSEventMgtFeedEvent.CreateHeatStart("d1", "r1", 0, 900, 0));
        float[][] laps = { new float[] { 60, 125 }, new float[] { 62, 124 }, new float[] { 61, 130 } };
        for (int lap = 1; lap <= 2; lap++)
            for (int rider = 0; rider < 3; rider++)
                EventFixture.Feed(app, BSEventMgtFeedEvent.CreateRaceLap(heat, rider, lap, 10, laps[rider][lap - 1]));

        BSStatsChartData_line gaps = Chart<BSStatsChartData_line>(heat, BSStatsAnalyzer.Stats.TimingGap);
        Assert.Equal(new List<string> { "u1", "u2", "u3" }, gaps.getUserIds());   // in finishing order: 185, 186, 191
        Assert.Equal(new List<string> { "1", "2" }, gaps.getLabels());
        Assert.Equal(new List<float> { 0, 0 }, gaps.getValues()[0]);
        Assert.Equal(new List<float> { -2, -1 }, gaps.getValues()[1]);
        Assert.Equal(new List<float> { -1, -6 }, gaps.getValues()[2]);
    }

    [Fact]
    public void BallGameStatsAndTheVsChart()
    {
        BSEventMgtHeat heat = EventFixture.Heat(BallGame());
        List<BSEventMgtHeatParticipant> teams = heat.getParticipants(true);

        Dictionary<string, float> team1 = BSStatsGenerator.GenerateStats(heat.getSport(), 0, teams);
        Assert.Equal(1, team1["pts"]);
        Assert.Equal(1, team1["shot_ongoal"]);
        Assert.Equal(1, team1["yellow_card"]);
        Assert.Equal(1, team1["goal_saves"]);                                     // from the opponent's plays
        Assert.Equal(1, BSStatsGenerator.GenerateStats(heat.getSport(), 0, teams, true)["goal_saves:u19"]);

        BSStatsChartData_radar vs = Chart<BSStatsChartData_radar>(heat, BSStatsAnalyzer.Stats.VS);
        Assert.Equal(8, vs.getLabels().Count);
        Assert.Equal(new List<string> { "u1", "u2" }, vs.getUserIds());
        Assert.Equal(0.5f, vs.getValues(true)[0][0]);                             // shots on goal: 1 each
        Assert.Equal(1f, vs.getValues(true)[0][3]);                               // saves: team 1 only
        Assert.Equal("1/1 (100%)", vs.getValueLbl(0, 0));
    }

    [Fact]
    public void FootballPuntReturnYards()
    {
        BSOrganizerApp app = EventFixture.Load("football", BALL, 2);
        EventFixture.Feed(app, BSEventMgtFeedEvent.CreateHeatStart("d1", "r1", 0, 900, 0));
        // A punt return of 12 yards on a 40-yard punt (inputs 1 and 2), then a 25-yard punt return touchdown (input 1).
        EventFixture.Feed(app, BSEventMgtFeedEvent.CreateBvaldaDorAddPlay("d1", "r1", 0, 0, 10, "football_punt_ret", "player:u11|||||0|0|40|12", "0|0"));
        EventFixture.Feed(app, BSEventMgtFeedEvent.CreateBvaldaDorAddPlay("d1", "r1", 0, 0, 20, "football_punt_ret_td", "player:u11|||||0|0|25", "6|0"));
        BSEventMgtHeat heat = EventFixture.Heat(app);
        Dictionary<string, float> team1 = BSStatsGenerator.GenerateStats(heat.getSport(), 0, heat.getParticipants(true));
        Assert.Equal(2, team1["punt_returns"]);
        Assert.Equal(37, team1["pr_yards"]);
    }

    [Fact]
    public void FinishedHeatDataLogsAndTheResultsExportLog()
    {
        BSOrganizerApp app = JudgedHeat();
        BSEventMgtHeat heat = EventFixture.Heat(app);
        EventFixture.Finish(app);

        JSONObject log = new JSONObject(BSStatsDataLogBuilder.ExportDataLog(heat));
        Assert.Equal("r1_0", log.GetField("info").GetField("id").str);
        JSONObject first = log.GetField("participants").list.Find(_p => _p.GetField("id_eventparticipant").str == "p1");
        Assert.Equal(1, (int)first.GetField("rank").i);
        Assert.Contains("rank[1]", first.GetField("datalog").str);

        // The results export carries one heat result per judged rider, one wave result per validated run, then the event results.
        List<BSDataLog> dataLog = app.getEventMgrDataLog();
        List<string> kinds = dataLog.ConvertAll(_d => _d.exportToJSON().GetField("data_type").str + ":" + _d.exportToJSON().GetField("user_id").str);
        Assert.Equal(new List<string> { "heat_result:u1", "wave_result:u1", "wave_result:u1", "heat_result:u2", "wave_result:u2", "heat_result:u3", "heat_result:u4",
            "event_result:u1", "event_result:u2", "event_result:u3", "event_result:u4" }, kinds);
        Assert.Equal("8", dataLog[0].exportToJSON().GetField("best_1").str);
    }

    [Fact]
    public void StatsPagesFromDataLogReports()
    {
        JSONObject events = new JSONObject("{\"data_type\":\"event_result\",\"user_id\":\"u1\",\"sport_id\":\"surf\",\"content\":[" +
            "{\"event_id\":\"e1\",\"datalog\":\"rank[1]round_id[m1]\"},{\"event_id\":\"e2\",\"datalog\":\"rank[3]round_id[m1]\"}," +
            "{\"event_id\":\"e3\",\"datalog\":\"rank[1]round_id[m1]\"},{\"event_id\":\"e4\",\"datalog\":\"rank[9]round_id[m3]\"}]}");
        List<BSStatsPage> pages = BSStatsPageFactory.BuildFromReport(new BSStatsDataLogReport(events));
        Assert.Equal(3, pages.Count);
        Assert.Equal("4", ((BSStatsChartData_value)pages[0].getChartDataAt(0)).getValueToStr());   // events
        Assert.Equal("2", ((BSStatsChartData_value)pages[0].getChartDataAt(1)).getValueToStr());   // wins

        // A team's game report, its row being the data log that the finished game exported.
        JSONObject game = new JSONObject(BSStatsDataLogBuilder.ExportDataLog(EventFixture.Heat(BallGame())));
        JSONObject team = new JSONObject("{\"data_type\":\"heat_result\",\"user_id\":\"u1\",\"user_is_team\":1,\"sport_id\":\"soccer\",\"content\":[]}");
        JSONObject row = new JSONObject();
        row.AddField("event_id", "ev1");
        row.AddField("heat_id", "r1_0");
        row.AddField("datalog", game.GetField("participants").list[0].GetField("datalog").str);
        row.AddField("results", new JSONObject("[{\"id_user\":\"u1\",\"rank\":1,\"score\":1},{\"id_user\":\"u2\",\"rank\":2,\"score\":0}]"));
        team.GetField("content").Add(row);
        pages = BSStatsPageFactory.BuildFromReport(new BSStatsDataLogReport(team));
        Assert.Equal(7, pages.Count);
        Assert.Equal("1", ((BSStatsChartData_value)pages[0].getChartDataAt(1)).getValueToStr());   // average points

        // The shot chart keeps each shot whole: location 1, area 3 at (1, 12), made.
        row.RemoveField("datalog");
        row.AddField("datalog", "runs[shot_1_3_1_12_1]");
        pages = BSStatsPageFactory.BuildFromReport(new BSStatsDataLogReport(team));
        Assert.Equal(new List<string> { "3_1_12_1" }, ((BSStatsChartData_shortchart)pages[4].getChartDataAt(0)).getShots());

        // Other kinds have no pages.
        team.RemoveField("sport_id");
        team.AddField("sport_id", "surf");
        Assert.Empty(BSStatsPageFactory.BuildFromReport(new BSStatsDataLogReport(team)));
    }

    [Fact]
    public void MismatchedChartsAndBrokenOrEmptyReports()
    {
        // A chart of another scoring kind is never answered.
        BSEventMgtHeat heat = EventFixture.Heat(JudgedHeat());
        bool answered = false;
        BSStatsAnalyzer.GetStats(heat, BSStatsAnalyzer.Stats.TimingGap, _chart => answered = true);
        BSStatsAnalyzer.GetStats(heat, BSStatsAnalyzer.Stats.VS, _chart => answered = true);
        TestSetup.Step(5);
        Assert.False(answered);

        // Rows whose data log is broken count as empty; with no ranked row the win rate is 0, not a division by zero.
        JSONObject report = new JSONObject("{\"data_type\":\"event_result\",\"user_id\":\"u1\",\"sport_id\":\"surf\",\"content\":[{\"datalog\":\"rank[1[2]round_id\"}]}");
        List<BSStatsPage> pages = BSStatsPageFactory.BuildFromReport(new BSStatsDataLogReport(report));
        Assert.Equal("0", ((BSStatsChartData_value)pages[0].getChartDataAt(0)).getValueToStr());
        Assert.Equal(0f, ((BSStatsChartData_pourcentageCircle)pages[0].getChartDataAt(2)).getPourcentage());
    }
}

/// <summary>
/// Event "ev1" as the app loads it from the backend (and backs it up): one division "d1" (sport and scoring rules given)
/// whose round "r1" has one heat of the given number of places, filled from the first by riders p1.. (users u1..,
/// "Rider 1".., race numbers 101..). Shared by the scoring, judging network, stats, graphics feed and print tests;
/// HeatJSON (a heat on its own) by the replay and timing tests.
/// </summary>
static class EventFixture
{
    public const string JUDGING = "\"scoring_type\":\"judging\",\"scoring_judging_nb_judges\":3,\"scoring_judging_run_tocount\":2";

    /// <summary>Starts the Organizer app on empty backend data and loads the event into it.</summary>
    public static BSOrganizerApp Load(string _sport, string _rules, int _places, string _eventFields = "", int _riders = -1)
    {
        TestSetup.ResetData();
        BSOrganizerApp app = TestSetup.StartApp<BSOrganizerAppUI>().getApp();
        Backup(app, _sport, _rules, _places, _eventFields, _riders);
        return app;
    }

    /// <summary>
    /// Puts the event into the backend through the app's calls (users, the event with its division, the draw the heat
    /// draw editor saves, the participants), then loads it as the app does, backing it up; answers its heat.
    /// </summary>
    public static BSEventMgtHeat Backup(BSAdminApp _app, string _sport, string _rules, int _places, string _eventFields = "", int _riders = -1)
    {
        JSONObject draw = new JSONObject("{\"actions\":[{\"id\":\"seed\",\"type\":\"EventMgtActionSeeding\",\"id_event\":\"d1\",\"result_output\":\"" + _places + "|r1\",\"creation_order\":1}," +
            "{\"id\":\"r1\",\"type\":\"EventMgtActionRound\",\"id_event\":\"d1\",\"name\":\"Final\",\"creation_order\":2,\"round_nb_heats\":1,\"round_nb_riders_per_heat\":" + _places +
            ",\"result_output\":\"" + string.Join(",", Enumerable.Repeat("ranking", _places)) + "\"," + _rules + "}]}");
        var division = new BSEventDivision(new JSONObject("{\"id\":\"d1\",\"name\":\"Open\",\"id_sport\":\"" + _sport + "\"}"));
        Assert.Equal(0, Competition.Wait<int>(cb => _app.admin_addEvent(new JSONObject("{\"id\":\"ev1\",\"name\":\"Cup\"" + _eventFields + "}").ToDictionary(), cb, false, division)));
        _app.getHeatDrawMgr().setEventData("d1", new BSHeatDrawData(draw));
        Assert.Equal(0, Competition.Wait<int>(cb => _app.heatMgr_save("d1", cb)));
        for (int i = 1; i <= (_riders < 0 ? _places : _riders); i++)
        {
            var user = new Dictionary<string, string> { { "id", "u" + i }, { "name", "Rider " + i }, { "country_code", "fr" } };
            Assert.Equal(0, Competition.Wait<int>(cb => _app.admin_addUser(user, (_error, _user) => cb(_error))));
            var participant = new BSOrganizationEventParticipant(new JSONObject("{\"id\":\"p" + i + "\",\"id_event\":\"d1\",\"id_user\":\"u" + i +
                "\",\"id_3rd_party\":\"" + (100 + i) + "\",\"seed\":" + i + "}"));
            Assert.Equal(0, Competition.Wait<int>(cb => _app.admin_addEventParticipant(participant.getValues(), cb)));
        }
        Assert.Equal(0, Competition.Wait<int>(cb => _app.loadAllDivisionsData("ev1", true, false, cb, true)));
        return Heat(_app);
    }

    public static BSEventMgtHeat Heat(BSAdminApp _app) { return _app.getEventMgr().findHeat("d1", "r1", 0); }

    /// <summary>
    /// A heat of round r1 (division d1) as it is stored and sent to the judges, on its own: one rider per entry of
    /// _riders (that rider's own fields, JSON), participants part0.. of users user0..; _heatFields the heat's own.
    /// </summary>
    public static JSONObject HeatJSON(string _heatId, string _scoringType, string _heatFields, params string[] _riders)
    {
        string riders = string.Join(",", _riders.Select((_fields, _i) => "{\"id\":\"" + _heatId + "_" + _i + "\",\"heat_id\":\"" + _heatId + "\",\"index\":" + _i +
            ",\"scoring_type\":\"" + _scoringType + "\",\"participant\":{\"id\":\"part" + _i + "\",\"id_user\":\"user" + _i + "\"}" + (_fields == "" ? "" : "," + _fields) + "}"));
        return new JSONObject("{\"id\":\"" + _heatId + "\",\"round_id\":\"r1\",\"index_in_round\":0,\"scoring_type\":\"" + _scoringType + "\"," + (_heatFields == "" ? "" : _heatFields + ",") +
            "\"round_info\":{\"id_division\":\"d1\",\"round_id\":\"r1\"},\"nb_participants\":" + _riders.Length + ",\"participants\":[" + riders + "]}");
    }

    public static void Feed(BSAdminApp _app, BSEventMgtFeedEvent _event) { _app.processNewFeedEvent("d1", _event); }

    /// <summary>Three judges score a run, then the head judge validates it (as the scoring operator does).</summary>
    public static void ScoreRun(BSAdminApp _app, int _rider, int _run, float _score)
    {
        for (int j = 0; j < 3; j++) Feed(_app, BSEventMgtFeedEvent.CreateScoreJudge("d1", "r1", 0, _rider, _run, 10, j, _score));
        Feed(_app, BSEventMgtFeedEvent.CreateScoreFinal("d1", "r1", 0, _rider, _run, 10, _score, _score + "|" + _score + "|" + _score));
    }

    public static void Finish(BSAdminApp _app)
    {
        BSEventMgtHeat heat = Heat(_app);
        Feed(_app, BSEventMgtFeedEvent.CreateHeatFinished("d1", "r1", 0, BSStatsDataLogBuilder.ExportDataLog(heat)));
    }

    /// <summary>
    /// Builds a component the way its prefab holds it, under _parent: each public field of a component type gets a child
    /// object with that component (filled the same way), a component array gets two, a transform an image, a game object its own child.
    /// </summary>
    public static Component Prefab(Type _type, Transform _parent, int _depth = 4)
    {
        GameObject go = new GameObject(_type.Name);
        go.transform.SetParent(_parent);
        Component c = go.AddComponent(_type);
        if (_depth == 0) return c;
        foreach (FieldInfo f in _type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(GameObject) && f.GetValue(c) == null) { GameObject child = new GameObject(f.Name); child.transform.SetParent(go.transform); f.SetValue(c, child); }
            Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (!typeof(Component).IsAssignableFrom(element) || element.IsAbstract || f.GetValue(c) != null) continue;
            if (!f.FieldType.IsArray) { f.SetValue(c, typeof(Transform).IsAssignableFrom(element) ? Prefab(typeof(UnityEngine.UI.Image), go.transform, 0).transform : Prefab(element, go.transform, _depth - 1)); continue; }
            Array items = Array.CreateInstance(element, 2);
            for (int i = 0; i < 2; i++) items.SetValue(Prefab(element, go.transform, _depth - 1), i);
            f.SetValue(c, items);
        }
        return c;
    }
}
