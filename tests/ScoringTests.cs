using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Amazon.Kinesis;
using UnityEngine;
using Xunit;

/// <summary>
/// Scoring through the Organizer app as its UI controller creates it: feed events go through
/// BSAdminApp.processNewFeedEvent to the division's heat, to the division's Kinesis stream and to the
/// local backup; a division is loaded from the backend (loadAllDivisionsData, which backs up the event, heat draw
/// and participants) and a restart loads it from that backup (loadAllDivisionsDataFromBackUp).
/// </summary>
public class ScoringTests
{
    const string EV = "ev1", DIV = "d1", R1 = "r1";

    BSOrganizerApp __app;
    BSOrganizerAppUI __ui;

    // ------------------------------------------------------------------ fixture

    /// <summary>
    /// Starts the app and loads event ev1 from the backend (EventFixture): one round of one heat of the given places,
    /// with the given rules, filled by the riders u1.. (its riders sent to the ranking).
    /// </summary>
    BSEventMgtHeat LoadRound(string _rules, int _nbRiders = 4, int _perHeat = 4, string _sport = "surf")
    {
        __app = EventFixture.Load(_sport, _rules, _perHeat, "", _nbRiders);
        return Heat();
    }

    void StartApp()
    {
        __ui = TestSetup.StartApp<BSOrganizerAppUI>();
        __app = __ui.getApp();
    }

    /// <summary>A new app loads the event from the local backup, replaying the stored feed.</summary>
    void Restart()
    {
        StartApp();
        int error = 99;
        __app.loadAllDivisionsDataFromBackUp(EV, e => error = e);
        Assert.True(TestSetup.StepUntil(() => error != 99));
        Assert.Equal(0, error);
    }

    BSEventMgtHeat Heat()
    {
        return __app.getEventMgr().findHeat(DIV, R1, 0);
    }

    void Feed(BSEventMgtFeedEvent _event)
    {
        __app.processNewFeedEvent(DIV, _event);
    }

    void Start()
    {
        Feed(BSEventMgtFeedEvent.CreateHeatStart(DIV, R1, 0, 900, -1));
    }

    /// <summary>The judges' scores of a run, then the final score the head judge validates from them.</summary>
    void Judge(BSEventMgtHeat _heat, int _rider, int _run, params float[] _scores)
    {
        for (int j = 0; j < _scores.Length; j++)
        {
            Feed(BSEventMgtFeedEvent.CreateScoreJudge(DIV, _heat.getRoundId(), _heat.getIndexInRound(), _rider, _run, 0, j, _scores[j]));
        }
        BSEventMgtHeatRun run = _heat.getParticipant(_rider).getJudging().getRunAt(_run, false);
        Feed(BSEventMgtFeedEvent.CreateScoreFinal(DIV, _heat.getRoundId(), _heat.getIndexInRound(), _rider, _run, 0, run.calculateFinalScore(), ISString.Serialize(run.getScores(true), '|')));
    }

    static string Order(BSEventMgtHeat _heat)
    {
        return string.Join(",", _heat.getResult().Select(p => p.isUserEmpty() ? "-" : p.getUserId()));
    }

    readonly List<string> __log = new List<string>();

    /// <summary>True once a log line since the last call holds the text.</summary>
    bool Logged(string _text)
    {
        __log.AddRange(TestSetup.TakeLog());
        return __log.Any(l => l.Contains(_text));
    }

    /// <summary>The rider's rank in the division.</summary>
    int Rank(string _user)
    {
        return __app.getEventMgr().getParticipants(DIV).First(p => p.getIdUser() == _user).getRank();
    }

    static float Total(BSEventMgtHeat _heat, int _rider)
    {
        return _heat.getParticipant(_rider).getJudging().getTotalPoints();
    }

    // ------------------------------------------------------------------ job 1: the feed-event pipeline

    [Fact]
    public void FeedEventScoresTheHeatGoesToTheDivisionStreamAndTheBackupAndIsReplayedOnLoad()
    {
        BSEventMgtHeat heat = LoadRound(EventFixture.JUDGING);
        Assert.Equal("u1,u2,u3,u4", string.Join(",", heat.getParticipants(false).Select(p => p.getUserId())));

        Start();
        Judge(heat, 1, 0, 5, 6, 7);
        Assert.True(heat.isActive());
        Assert.Equal("u2,u1,u3,u4", Order(heat));
        Assert.Equal(6f, Total(heat, 1));

        // stream bs_eventfeed_<division>: the five events, numbered in order
        string stream = BSEventsRepository.GetEventStreamId(DIV);
        Assert.Equal("bs_eventfeed_d1", stream);
        Assert.True(TestSetup.StepUntil(() => AmazonKinesisClient.ReadAll(stream).Count == 5, 100));
        List<JSONObject> sent = AmazonKinesisClient.ReadAll(stream).Select(b => new JSONObject(System.Text.Encoding.UTF8.GetString(b))).ToList();
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, sent.Select(j => ISAWS.GetValueFromJSONToInt(j, "event_index")));
        Assert.Equal(BSEventMgtFeedEvent.TYPE_SCORE_FINAL, ISAWS.GetValueFromJSONToInt(sent[4], "type"));

        // the local backup holds the same five lines
        List<BSEventMgtFeedEvent> backup = __app.getEventMgr().loadDivisionFeedFromBackUp(EV, DIV);
        Assert.Equal(new[] { BSEventMgtFeedEvent.TYPE_HEAT_START, BSEventMgtFeedEvent.TYPE_SCORE_JUDGE, BSEventMgtFeedEvent.TYPE_SCORE_JUDGE,
                             BSEventMgtFeedEvent.TYPE_SCORE_JUDGE, BSEventMgtFeedEvent.TYPE_SCORE_FINAL }, backup.Select(e => e.getType()));

        // replay: another app loads the division from the backup and gets the same heat
        Restart();
        BSEventMgtHeat replayed = Heat();
        Assert.NotSame(heat, replayed);
        Assert.True(replayed.isActive());
        Assert.Equal("u2,u1,u3,u4", Order(replayed));
        Assert.Equal(6f, Total(replayed, 1));
        Assert.Equal(5, __app.getEventMgr().getLastFeedIndex(DIV));
    }

    // ------------------------------------------------------------------ job 2: heat results by scoring kind

    [Fact]
    public void JudgingRunDropsHighestAndLowestPastThreeJudgesAndTheBestRunsCountWithNeeds()
    {
        BSEventMgtHeat heat = LoadRound("\"scoring_type\":\"judging\",\"scoring_judging_nb_judges\":5,\"scoring_judging_run_tocount\":2", 2, 2);
        Start();
        Judge(heat, 0, 0, 2, 6, 7, 8, 10);     // 10 and 2 dropped: (6+7+8)/3
        Judge(heat, 0, 1, 5, 5, 5, 5, 5);
        Judge(heat, 0, 2, 8, 8, 9, 9, 9);      // (8+9+9)/3
        Judge(heat, 1, 0, 9, 9, 9, 9, 9);

        BSEventMgtHeatParticipant_judging u1 = heat.getParticipant(0).getJudging();
        Assert.Equal(7f, u1.getRunAt(0, false).getScore());
        Assert.Equal(8.67f, u1.getRunAt(2, false).getScore());
        Assert.Equal(15.67f, Total(heat, 0));   // best two of three
        Assert.Equal("u1,u2", Order(heat));
        // needs: the leader's lead, and what the second needs with one run to replace
        Assert.Equal(6.67f, u1.getNeed1(), 2);
        Assert.Equal(6.68f, heat.getParticipant(1).getJudging().getNeed1(), 2);
    }

    [Fact]
    public void JudgingSumOfJudgesAverageOfRunsTimePenaltyAndInterferences()
    {
        // judges summed once high and low are dropped, runs averaged, 2 points a second behind the best time (5 at most)
        BSEventMgtHeat heat = LoadRound("\"scoring_type\":\"judging\",\"scoring_judging_nb_judges\":4,\"scoring_judging_judge_total_calc\":3,"
            + "\"scoring_judging_total_calculation\":1,\"scoring_judging_type\":1,\"scoring_judging_time_penalty\":2,\"scoring_judging_time_penalty_max\":5", 2, 2);
        Start();
        Feed(BSEventMgtFeedEvent.CreateScoreRunTime(DIV, R1, 0, 0, 0, 0, 50f));
        Feed(BSEventMgtFeedEvent.CreateScoreRunTime(DIV, R1, 0, 1, 0, 0, 53f));
        string penalties = heat.getJudging().calculatePenalties(0);
        Assert.Equal("0|5", penalties);
        Feed(BSEventMgtFeedEvent.CreateScoreRunPenalties(DIV, R1, 0, 0, 0, penalties));
        Judge(heat, 0, 0, 6, 8, 7, 9);         // 8+7
        Judge(heat, 1, 0, 9, 9, 9, 9);         // 18 - 5
        Assert.Equal(15f, heat.getParticipant(0).getJudging().getRunAt(0, false).getScore());
        Assert.Equal(13f, heat.getParticipant(1).getJudging().getRunAt(0, false).getScore());
        Assert.Equal(6.5f, Total(heat, 1));    // the average counts the missing run as 0

        Feed(BSEventMgtFeedEvent.CreateScoreRunTime(DIV, R1, 0, 0, 1, 0, 50f));
        Feed(BSEventMgtFeedEvent.CreateScoreRunTime(DIV, R1, 0, 1, 1, 0, 50f));
        Feed(BSEventMgtFeedEvent.CreateScoreRunPenalties(DIV, R1, 0, 1, 0, heat.getJudging().calculatePenalties(1)));
        Judge(heat, 0, 1, 5, 5, 5, 5);         // 10

        Judge(heat, 0, 2, 4, 4, 4, 4);         // 8, not counted
        Assert.Equal(12.5f, Total(heat, 0));

        // an interference confirmed on a run scores that run 0 and halves the second counted run
        Feed(BSEventMgtFeedEvent.CreateInterferenceAdd(DIV, R1, 0, 0, 1, 0, 0, false));
        Feed(BSEventMgtFeedEvent.CreateInterferenceFinal(DIV, R1, 0, 0, 1, 0, 0, 1, "1|1|1|1"));
        Assert.Equal(1, heat.getParticipant(0).getJudging().getNbInterferences());
        Assert.Equal(9.5f, Total(heat, 0));    // (15 + 8 * 0.5) / 2
        Feed(BSEventMgtFeedEvent.CreateInterferenceDelete(DIV, R1, 0, 0, 1, 0, 0));
        Assert.Equal(12.5f, Total(heat, 0));
    }

    [Fact]
    public void TimingHeatRanksByLapsThenTotalTimeThroughTheRaceModelWithDnfAndDisqualifiedLast()
    {
        BSEventMgtHeat heat = LoadRound("\"scoring_type\":\"timing\",\"scoring_timing_laps\":2,\"scoring_timing_dnf\":1,\"scoring_timing_type\":\"total\"", 4, 4, "mtb");
        Assert.True(heat.isTiming());
        Start();
        Feed(BSEventMgtFeedEvent.CreateRaceLap(heat, 0, 1, 30, 30f));
        Feed(BSEventMgtFeedEvent.CreateRaceLap(heat, 1, 1, 29, 29f));
        Feed(BSEventMgtFeedEvent.CreateRaceLap(heat, 2, 1, 28, 28f));
        Feed(BSEventMgtFeedEvent.CreateRaceLap(heat, 0, 2, 61, 31f));
        Feed(BSEventMgtFeedEvent.CreateRaceLap(heat, 1, 2, 59, 30f));
        Feed(BSEventMgtFeedEvent.CreateRaceLap(heat, 1, 3, 90, 30f));   // past the laps of the race: not counted
        Assert.Equal("u2,u1,u3,u4", Order(heat));
        Assert.Equal(59f, heat.getParticipant(1).getTiming().getTime(), 2);
        Assert.Equal(2, heat.getParticipant(1).getTiming().getNbLaps());

        // u1 disqualified; u4 did no lap: under the DNF threshold once the race is over
        Feed(BSEventMgtFeedEvent.CreateRaceForceStatus(heat, 0, BSRaceParticipant.RANK_STATUS_DIS, 62));
        Feed(BSEventMgtFeedEvent.CreateHeatOver(heat));
        Feed(BSEventMgtFeedEvent.CreateHeatFinished(DIV, R1, 0, ""));
        Assert.True(heat.isFinished());
        Assert.Equal(BSRaceParticipant.RANK_STATUS_DNF, heat.getParticipant(3).getTiming().getStatus());
        Assert.Equal("u2,u3,u4,u1", Order(heat));
        Assert.Equal(new[] { 4, 1, 2, 3 }, heat.getRanks());
    }

    [Fact]
    public void WorkoutForTimeRanksByRepsThenTimeWithPenaltiesAndEliminations()
    {
        const string stages = "[{\\\"t\\\":0,\\\"n\\\":\\\"Run\\\",\\\"r\\\":10},{\\\"t\\\":0,\\\"n\\\":\\\"Row\\\",\\\"r\\\":20}]";
        BSEventMgtHeat heat = LoadRound("\"scoring_type\":\"workout\",\"scoring_workout_nb_rounds_max\":1,\"scoring_workout_penalty_time\":10,\"scoring_workout_stages\":\"" + stages + "\"", 4, 4, "crossfit");
        Assert.Equal(BSEventMgtScoringRules_workout.WORKOUT_TYPE_FOR_TIME, heat.getWorkout().getRules().getWorkoutType());
        Assert.Equal(2, heat.getWorkout().getRules().getNbStages());
        Start();
        Feed(BSEventMgtFeedEvent.CreateWorkoutNext(DIV, R1, 0, 0, 0, 30, 10, 30f));
        Feed(BSEventMgtFeedEvent.CreateWorkoutNext(DIV, R1, 0, 0, 1, 70, 20, 70f));
        Feed(BSEventMgtFeedEvent.CreateWorkoutNext(DIV, R1, 0, 1, 0, 25, 10, 25f));
        Feed(BSEventMgtFeedEvent.CreateWorkoutNext(DIV, R1, 0, 1, 1, 65, 20, 65f));
        Feed(BSEventMgtFeedEvent.CreateWorkoutNext(DIV, R1, 0, 2, 0, 20, 10, 20f));
        Assert.Equal("u2,u1,u3,u4", Order(heat));

        Feed(BSEventMgtFeedEvent.CreateWorkoutAddPenaltyTime(DIV, R1, 0, 1, 66, 10));    // 65 + 10 s
        Assert.Equal(75f, heat.getParticipant(1).getWorkout().getTime());
        Assert.Equal("u1,u2,u3,u4", Order(heat));
        Assert.Equal(new[] { 1, 2, 3, 4 }, heat.getRanks());

        // the heat is done once every rider finished or is out
        Assert.False(heat.allRunsDone());
        Feed(BSEventMgtFeedEvent.CreateWorkoutEliminate(DIV, R1, 0, 2, 80));
        Feed(BSEventMgtFeedEvent.CreateWorkoutEliminate(DIV, R1, 0, 3, 80));
        Assert.True(heat.allRunsDone());
        Feed(BSEventMgtFeedEvent.CreateWorkoutRestore(DIV, R1, 0, 2, 81));
        Assert.False(heat.allRunsDone());
    }

    [Fact]
    public void BvaldadorGameCountsPointsPossessionAndPlaysOfThePeriod()
    {
        BSEventMgtHeat heat = LoadRound("\"scoring_type\":\"bvaldador\"", 2, 2, "basketball");
        Assert.True(heat.isBvaldador());
        DateTime started = DateTime.UtcNow;
        Start();
        Feed(BSEventMgtFeedEvent.CreateBvaldaDorAddPts(DIV, R1, 0, 1, 10, 3));
        Feed(BSEventMgtFeedEvent.CreateBvaldaDorAddPts(DIV, R1, 0, 0, 20, 2));
        Feed(BSEventMgtFeedEvent.CreateBvaldaDorAddPts(DIV, R1, 0, 0, 30, 2));
        BSEventMgtHeatParticipant_bvaldador u1 = heat.getParticipant(0).getBvaldaDor(), u2 = heat.getParticipant(1).getBvaldaDor();
        Assert.Equal(4, u1.getScore());
        Assert.Equal(3, u1.getScoreOpponent());
        Assert.Equal("u1,u2", Order(heat));
        Feed(BSEventMgtFeedEvent.CreateBvaldaDorAddPts(DIV, R1, 0, 1, 40, -5));          // taken back, never below 0
        Assert.Equal(0, u2.getScore());

        Feed(BSEventMgtFeedEvent.CreateBvaldaDorSetPossession(DIV, R1, 0, 1, 41));
        Assert.True(u2.hasPossession());
        Feed(BSEventMgtFeedEvent.CreateBvaldaDorSetPossession(DIV, R1, 0, 0, 42));
        Assert.True(u1.hasPossession());
        Assert.False(u2.hasPossession());
        Feed(BSEventMgtFeedEvent.CreateBvaldaDorResetPossession(DIV, R1, 0, 43));
        Assert.False(u1.hasPossession());

        // a play carries the period and the seconds into it at the time of the action (the start is kept to the second)
        int period = -1, periodTime = -1;
        heat.getBvaldador().getPeriod(ref period, ref periodTime, started.AddSeconds(90));
        Assert.Equal(0, period);
        Assert.InRange(periodTime, 89, 90);
        string parameters = BSEventMgtHeatPlay.ChangePeriod(BSEventMgtHeatPlay.BuildParams("u1", "", "", "", "", "", 0, 0, "", ""), period, periodTime);
        BSEventMgtFeedEvent play = BSEventMgtFeedEvent.CreateBvaldaDorAddPlay(DIV, R1, 0, 0, 50, "shot", parameters, "4|0");
        Feed(play);
        Assert.Equal(periodTime, Assert.Single(heat.getBvaldador().getAllPlays()).getPeriodTime());
        Feed(BSEventMgtFeedEvent.CreateBvaldaDorDelPlay(DIV, R1, 0, 0, play.getId()));
        Assert.Empty(heat.getBvaldador().getAllPlays());

        // the game followed live from the division's stream: another device's +3, written twice before one read, counts once
        __app.event_startListeningToEvents(DIV);
        TestSetup.Step(5);                          // the catch-up from the stored feed is done; the stream is read from here
        BSEventMgtFeedEvent points = BSEventMgtFeedEvent.CreateBvaldaDorAddPts(DIV, R1, 0, 1, 60, 3);
        points.setIndex(play.getIndex() + 2);       // the index after the play and its removal
        byte[] record = System.Text.Encoding.UTF8.GetBytes(points.exportToJSON().ToString());
        AmazonKinesisClient.Append(BSEventsRepository.GetEventStreamId(DIV), record, DIV);
        AmazonKinesisClient.Append(BSEventsRepository.GetEventStreamId(DIV), record, DIV);
        Assert.True(TestSetup.StepUntil(() => u2.getScore() > 0, 100));
        Assert.Equal(3, u2.getScore());
        __app.event_stopListeningToEvents();
    }

    // ------------------------------------------------------------------ job 3: restart from the local backup

    /// <summary>
    /// A new app, given the information popup (an engine asset of the app's scene) that the test closes as the user
    /// does, once its own start is done; then it restarts scoring from the backup.
    /// </summary>
    void RestartScoring(Action _beforeRestart = null)
    {
        TestSetup.TakeLog();
        __log.Clear();
        StartApp();
        GameObject go = new GameObject("popups");
        go.SetActive(false);
        ISPopupMgr popups = go.AddComponent<ISPopupMgr>();
        popups.m_title = go.AddComponent<BSText>();
        BSPopupInformation information = new GameObject("popup_information").AddComponent<BSPopupInformation>();
        information.m_text = information.gameObject.AddComponent<BSText>();
        popups.m_modules = new ISPopupModule[] { information };
        __ui.m_popupMgr = popups;
        Assert.True(TestSetup.StepUntil(() => Logged("[UserMgr] Init - AWS id")));
        _beforeRestart?.Invoke();
        __app.startScoringFromBackUp(EV);
    }

    /// <summary>Waits for the popup with that title and closes it.</summary>
    void Close(string _title)
    {
        Assert.True(TestSetup.StepUntil(() => __ui.m_popupMgr.isOpen()), "no popup " + _title);
        Assert.Equal(ISLocalization.Localize(_title), __ui.m_popupMgr.m_title.text);
        __ui.m_popupMgr.onBtnClose();
    }

    [Fact]
    public void RestartFromBackupSendsTheOfflineFeedToTheServerOrStaysOfflineWhenTheSyncFails()
    {
        BSEventMgtHeat heat = LoadRound(EventFixture.JUDGING);
        string stream = BSEventsRepository.GetEventStreamId(DIV);
        ISAWSKinesisQueueMgr.BE_OFFLINE = true;        // scored offline: the feed stays local
        Start();
        Judge(heat, 2, 0, 8, 8, 8);
        TestSetup.Step(5);
        Assert.Empty(AmazonKinesisClient.ReadAll(stream));

        // restart: the server is behind, the user accepts the sync, the local feed goes up, scoring resumes online
        RestartScoring();
        Close("settings_home_popup_sync_title");
        TestSetup.Step();
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, AmazonKinesisClient.ReadAll(stream).Select(b => ISAWS.GetValueFromJSONToInt(new JSONObject(System.Text.Encoding.UTF8.GetString(b)), "event_index")).OrderBy(i => i));
        Close("settings_home_popup_sync_ok_title");
        Assert.True(TestSetup.StepUntil(() => !ISAWSKinesisQueueMgr.BE_OFFLINE));
        Assert.Equal("u3,u1,u2,u4", Order(Heat()));
        Assert.Equal(EV, __app.getLastEventOpened().getId());
        Assert.True(TestSetup.StepUntil(() => ISAWSKinesisQueueMgr.GetQueueSize() == 0, 100));

        // another restart while the server's storage fails: the sync fails and scoring starts offline
        string broken = Path.Combine(Amazon.LocalData.Folder, "not_a_folder");
        File.WriteAllText(broken, "");
        try
        {
            RestartScoring(() => Amazon.LocalData.Folder = broken);
            Close("settings_home_popup_sync_title");
            Close("settings_home_popup_sync_error_title");
            Assert.True(TestSetup.StepUntil(() => ISAWSKinesisQueueMgr.BE_OFFLINE));
            Assert.Equal("u3,u1,u2,u4", Order(Heat()));
        }
        finally
        {
            Amazon.LocalData.Folder = null;
            ISAWSKinesisQueueMgr.BE_OFFLINE = false;
        }
    }

    // ------------------------------------------------------------------ rules and error paths

    [Fact]
    public void HeatStatusEventsMoveTheHeatOnlyAlongAllowedSteps()
    {
        BSEventMgtHeat heat = LoadRound(EventFixture.JUDGING);
        Assert.Equal(BSEventMgtHeat.STATUS_READY, heat.getStatus());
        Feed(BSEventMgtFeedEvent.CreateHeatPause(DIV, R1, 0, 100));             // not running: refused
        Feed(BSEventMgtFeedEvent.CreateHeatFinished(DIV, R1, 0, ""));           // not started: refused
        Assert.Equal(BSEventMgtHeat.STATUS_READY, heat.getStatus());

        int[] expected = { BSEventMgtHeat.STATUS_RUNNING, BSEventMgtHeat.STATUS_PAUSED, BSEventMgtHeat.STATUS_RUNNING, BSEventMgtHeat.STATUS_TIMER_OVER,
                           BSEventMgtHeat.STATUS_FINISHED_PENDING, BSEventMgtHeat.STATUS_FINISHED, BSEventMgtHeat.STATUS_TIMER_OVER, BSEventMgtHeat.STATUS_FINISHED };
        BSEventMgtFeedEvent[] events = { BSEventMgtFeedEvent.CreateHeatStart(DIV, R1, 0, 900), BSEventMgtFeedEvent.CreateHeatPause(DIV, R1, 0, 800),
                                         BSEventMgtFeedEvent.CreateHeatResume(DIV, R1, 0, 800), BSEventMgtFeedEvent.CreateHeatOver(DIV, R1, 0),
                                         BSEventMgtFeedEvent.CreateHeatFinishedPending(DIV, R1, 0), BSEventMgtFeedEvent.CreateHeatFinished(DIV, R1, 0, ""),
                                         BSEventMgtFeedEvent.CreateHeatReopen(DIV, R1, 0), BSEventMgtFeedEvent.CreateHeatForceFinished(DIV, R1, 0, "") };
        for (int i = 0; i < events.Length; i++)
        {
            Feed(events[i]);
            Assert.Equal(expected[i], heat.getStatus());
        }
        Assert.Equal(5, heat.getRound().getStatus());                          // the round is finished with its only heat
        Feed(BSEventMgtFeedEvent.CreateHeatReset(DIV, R1, 0));
        Assert.Equal(BSEventMgtHeat.STATUS_READY, heat.getStatus());
    }

    [Fact]
    public void FeedEventForAnUnknownHeatIsKeptInTheFeedButChangesNothing()
    {
        BSEventMgtHeat heat = LoadRound(EventFixture.JUDGING);
        TestSetup.TakeLog();
        Feed(BSEventMgtFeedEvent.CreateHeatStart(DIV, "r9", 0, 900));
        Feed(BSEventMgtFeedEvent.CreateScoreJudge(DIV, R1, 7, 0, 0, 0, 0, 5f));
        Assert.Equal(0, __app.getEventMgr().processEvent(DIV, null));
        Assert.Equal(0, __app.getEventMgr().processEvent("d9", BSEventMgtFeedEvent.CreateHeatStart("d9", R1, 0, 900)));

        Assert.Equal(BSEventMgtHeat.STATUS_READY, heat.getStatus());
        Assert.Equal(2, __app.getEventMgr().getAllFeedEvents(DIV).Count);
        Assert.Equal(2, __app.getEventMgr().getLastFeedIndex(DIV));
        List<string> log = TestSetup.TakeLog();
        Assert.Contains(log, l => l.StartsWith("Error: Can't find the heat at index 7 of round r1"));
        Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void JudgingTiesGoToTheBestRunThenTheHeatOrderEmptyLaneLastAndNoRunIsNoShow()
    {
        BSEventMgtHeat heat = LoadRound(EventFixture.JUDGING, 3, 4);
        Assert.True(heat.getParticipant(3).isUserEmpty());
        Start();
        Judge(heat, 1, 0, 8, 8, 8);
        Judge(heat, 1, 1, 6, 6, 6);
        Judge(heat, 2, 0, 7, 7, 7);
        Judge(heat, 2, 1, 7, 7, 7);
        Assert.Equal(Total(heat, 1), Total(heat, 2));
        Assert.Equal("u2,u3,u1,-", Order(heat));          // 14 each: u2's 8 beats u3's 7; u1 has nothing

        Feed(BSEventMgtFeedEvent.CreateHeatOver(DIV, R1, 0));
        Feed(BSEventMgtFeedEvent.CreateHeatFinished(DIV, R1, 0, ""));
        Assert.True(heat.getParticipant(0).getIsNoShow());
        Assert.False(heat.getParticipant(1).getIsNoShow());
        Assert.Equal(new[] { 3, 1, 2 }, new[] { "u1", "u2", "u3" }.Select(Rank));
    }

    [Fact]
    public void WorkoutKindComesFromTheRulesAndAmrapRanksByRepsThenTieBreakerWithEmptyLaneLast()
    {
        BSEventMgtHeat heat = LoadRound("\"scoring_type\":\"workout\",\"round_heat_duration\":600,\"scoring_workout_nb_rounds_max\":0", 3, 4, "crossfit");
        Assert.Equal(BSEventMgtScoringRules_workout.WORKOUT_TYPE_AMRAP, heat.getWorkout().getRules().getWorkoutType());
        Start();
        Feed(BSEventMgtFeedEvent.CreateWorkoutFinish(DIV, R1, 0, 0, 600, 50, 600f, 120f));
        Feed(BSEventMgtFeedEvent.CreateWorkoutFinish(DIV, R1, 0, 1, 600, 50, 600f, 100f));
        Feed(BSEventMgtFeedEvent.CreateWorkoutFinish(DIV, R1, 0, 2, 600, 60, 600f, 0f));
        Assert.Equal("u3,u2,u1,-", Order(heat));
        Assert.Equal(new[] { 3, 2, 1, 4 }, heat.getRanks());

        BSEventMgtScoringRules_workout emom = (BSEventMgtScoringRules_workout)BSEventMgtScoringRules.CreateFromJSON(
            new JSONObject("{\"scoring_type\":\"workout\",\"scoring_workout_stage_duration\":60,\"scoring_workout_nb_rounds_max\":5,\"scoring_workout_stages\":\"[{\\\"t\\\":0,\\\"r\\\":5}]\"}"));
        Assert.Equal(BSEventMgtScoringRules_workout.WORKOUT_TYPE_EMOM, emom.getWorkoutType());
        Assert.Equal(60, emom.getHeatDurationEstimated());
        BSEventMgtScoringRules cap = BSEventMgtScoringRules.CreateFromJSON(new JSONObject("{\"scoring_type\":\"workout\",\"round_heat_duration\":900,\"scoring_workout_nb_rounds_max\":3}"));
        Assert.Equal(BSEventMgtScoringRules_workout.WORKOUT_TYPE_CAP, ((BSEventMgtScoringRules_workout)cap).getWorkoutType());
    }
}
