using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The judging network: a head judge (Organizer) and judge devices in one process, over 127.0.0.1; the devices find
// the head judge through discovery and connect on the managers' port.
public class JudgingNetworkTests : System.IDisposable
{
    // Frames a network wait may take (threads on both sides): ample, as a wait ends once its condition holds.
    const int NET = 3000;
    // The head judge's port, as the scene sets it on the managers: a free one, not the default 4444 that a head
    // judge running elsewhere on this machine may hold.
    static readonly int Port = FreePort();

    static int FreePort()
    {
        var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    readonly List<GameObject> __objects = new List<GameObject>();

    // Stops what the test started and removes its objects from the engine's world.
    public void Dispose()
    {
        foreach (GameObject go in __objects)
        {
            BSJudgingNetworkMgr mgr = go.GetComponent<BSJudgingNetworkMgr>();
            if (mgr != null)
            {
                if (mgr.getHeadJudge() != null) mgr.getHeadJudge().stop();
                mgr.getJudge().stop();
                mgr.m_discovery.stop();
            }
            Object.Destroy(go);
        }
        TestSetup.Step(2);
        TestSetup.TakeLog();
    }

    // The network manager as the scene holds it: the manager and its discovery component, assigned.
    BSJudgingNetworkMgr CreateMgr(string _name)
    {
        GameObject go = new GameObject(_name);
        __objects.Add(go);
        BSJudgingNetworkMgr mgr = go.AddComponent<BSJudgingNetworkMgr>();
        mgr.m_discovery = go.AddComponent<BSJudgingNetworkDiscovery>();
        mgr.m_port = Port;
        return mgr;
    }

    // The head judge as the scoring page starts it.
    static BSJudgingNetworkServer StartHeadJudge(BSJudgingNetworkMgr _mgr)
    {
        _mgr.startHeadJudge();
        _mgr.getHeadJudge().setAutoConnect(true);
        return _mgr.getHeadJudge();
    }

    // A device looking for the head judge as its connect page does, until the head judge has given it a seat.
    BSJudgingNetworkMgr ConnectDevice(string _name, int _type, int _judgeIndex)
    {
        BSJudgingNetworkMgr mgr = CreateMgr(_name + " network");
        mgr.discoverHeadJudge(_name, _type, _judgeIndex);
        Assert.True(TestSetup.StepUntil(() => mgr.getStatusAsJudge() == BSJudgingNetworkClient.STATUS_JUDGE, NET));
        return mgr;
    }

    // The Organizer app as its scene starts it (the network manager assigned to the UI controller before Awake), on new
    // data, the test giving the head judge's scoring page its prefab.
    BSOrganizerAppUI OrganizerWithScoringPage(BSJudgingNetworkMgr _headMgr)
    {
        TestSetup.ResetData();
        GameObject go = new GameObject("BSOrganizerAppUI");
        __objects.Add(go);
        go.SetActive(false);
        BSOrganizerAppUI ui = go.AddComponent<BSOrganizerAppUI>();
        ui.m_networkMgr = _headMgr;
        go.SetActive(true);
        Assert.True(TestSetup.StepUntil(() => ui.getCurrentScreenName() != "", NET));
        GameObject prefab = new GameObject(BSAdminAppUI.SCREEN_NAME_PAGE_HEADJUDGE_SCORING);
        __objects.Add(prefab);
        BSHeadJudgeScoringView view = prefab.AddComponent<BSHeadJudgeScoringView>();
        view.m_layout = view.m_judges = prefab.AddComponent<ISUIVerticalLayout>();
        ui.findHeadJudgeCtrl().setView(prefab);
        return ui;
    }

    [Fact]
    public void JudgeScoreReachesHeadJudgeHeat()
    {
        BSJudgingNetworkMgr headMgr = CreateMgr("head judge network");
        BSOrganizerAppUI ui = OrganizerWithScoringPage(headMgr);
        BSOrganizerApp app = ui.getApp();
        // Event ev1, division d1: one heat of two riders scored by one judge.
        BSEventMgtHeat heat = EventFixture.Backup(app, "surf", "\"scoring_type\":\"judging\",\"scoring_judging_nb_judges\":1", 2);

        // The head judge's scoring page for ev1: the page starts the head judge and takes the next heat to score, up
        // to the operator widget's prefab.
        ui.setSelectedEvent("ev1");
        ui.showPage_scoring(false);
        List<string> log = new List<string>();
        Assert.True(TestSetup.StepUntil(() => { log.AddRange(TestSetup.TakeLog()); return log.Contains("Error: [ISUIController] Can't create prefab: ui/scoring_items/" + BSAdminAppScoringWidget_judgeOperator.PREFAB_NAME); }, NET));
        BSJudgingNetworkServer server = app.network_getServer();
        Assert.True(server.isActive());

        // The operator widget of that prefab, added to the page and given the heat as the page does. Its rows are
        // prefabs too, so it is the variant of the other orientation and not linked to the view: it hands its drawing
        // over to a view it has not got (inverseWidget).
        GameObject wgo = new GameObject(BSAdminAppScoringWidget_judgeOperator.PREFAB_NAME);
        __objects.Add(wgo);
        BSAdminAppScoringWidget_judgeOperator widget = wgo.AddComponent<BSAdminAppScoringWidget_judgeOperator>();
        widget.m_nbJudges = wgo.AddComponent<ISDropdown>();
        widget.m_isLandscape = ISUnityUtils.IsOrientationPortrait() != heat.inverseRunParticipants();
        ((List<BSAdminAppScoringWidget>)typeof(BSOrganizerAppJudgingActionPageView).GetField("__scoringWidgets", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ui.findHeadJudgeCtrl().getView())).Add(widget);
        widget.getScoring().setReviewMode(false);
        widget.setHeat("ev1", heat);

        // A judge joins: the page sends it the heats it scores.
        BSJudgingNetworkMgr judgeMgr = CreateMgr("judge network");
        BSJudgingNetworkClient judge = judgeMgr.getJudge();
        List<Dictionary<string, object>> heatSets = new List<Dictionary<string, object>>();
        List<BSEventMgtFeedEvent> events = new List<BSEventMgtFeedEvent>();
        judge.addCallback(BSJudgingNetworkClient.EVENT_SERVER_HEAT_SET, (Dictionary<string, object> _p) => heatSets.Add(_p));
        judge.addCallback(BSJudgingNetworkClient.EVENT_SERVER_NEW_EVENT, (Dictionary<string, object> _p) => events.Add(_p["event"] as BSEventMgtFeedEvent));
        judgeMgr.discoverHeadJudge("Ann", BSJudgingNetworkClient.TYPE_JUDGE, 0);
        Assert.True(TestSetup.StepUntil(() => heatSets.Count > 0, NET));
        Assert.Equal(BSJudgingNetworkClient.STATUS_RUNNING, judgeMgr.getStatusAsJudge());
        Assert.True(judgeMgr.getJudgeVersionOk());
        Assert.Equal(0, (int)heatSets[0]["judge_index"]);
        BSEventMgtHeat sent = (heatSets[0]["scoring"] as List<Dictionary<string, object>>)[0]["heat"] as BSEventMgtHeat;
        Assert.Equal(heat.getId(), sent.getId());

        // The head judge starts the heat; the judge scores the second rider's first run: the run is validated and
        // that rider now leads the heat, and the score's feed event comes back to the judge.
        widget.getScoring().startHeat();
        Assert.Equal(BSEventMgtHeat.STATUS_RUNNING, heat.getStatus());
        judge.sendMessage_scoreSet(sent.getId(), 1, 0, 0, 7.5f);
        Assert.True(TestSetup.StepUntil(() => heat.getResult()[0].getIndexInHeat() == 1, NET));
        Assert.Equal(7.5f, heat.getParticipant(1).getJudging().getTotalPoints());
        Assert.True(TestSetup.StepUntil(() => events.Exists(e => e.getType() == BSEventMgtFeedEvent.TYPE_SCORE_JUDGE && e.getRiderIndex() == 1), NET));
    }

    [Fact]
    public void HeadJudgeScoringStartsServerOnlyInScoringMode()
    {
        BSJudgingNetworkMgr headMgr = CreateMgr("head judge network");
        BSOrganizerAppUI ui = OrganizerWithScoringPage(headMgr);

        // Opened in review mode, the page starts no head judge; reloaded in scoring mode, it starts one.
        ui.showPage_scoring(true);
        Assert.True(TestSetup.StepUntil(() => ui.getCurrentScreenName() == BSAdminAppUI.SCREEN_NAME_PAGE_HEADJUDGE_SCORING, NET));
        Assert.Null(headMgr.getHeadJudge());
        ui.showScreen(BSAdminAppUI.SCREEN_NAME_PAGE_HEADJUDGE_SCORING, new Dictionary<string, object> { { BSHeadJudgeScoringController.PARAM_REVIEW_MODE, false } }, true, false, false, true);
        Assert.True(TestSetup.StepUntil(() => headMgr.getHeadJudge() != null && headMgr.getHeadJudge().isActive(), NET));
    }

    [Fact]
    public void HeadJudgeChecksVersionAndSeatOfEachJudge()
    {
        BSJudgingNetworkServer server = StartHeadJudge(CreateMgr("head judge network"));
        BSJudgingNetworkMgr judgeMgr = ConnectDevice("Ann", BSJudgingNetworkClient.TYPE_JUDGE, 0);
        BSJudgingNetworkClient judge = judgeMgr.getJudge();
        List<Dictionary<string, object>> scores = new List<Dictionary<string, object>>();
        int changes = 0;
        server.addCallback(BSJudgingNetworkServer.EVENT_JUDGE_SCORE_SET, (Dictionary<string, object> _p) => scores.Add(_p));
        server.addCallback(BSJudgingNetworkServer.EVENT_JUDGE_CHANGED, (Dictionary<string, object> _p) => changes++);
        Assert.True(judgeMgr.getJudgeVersionOk());

        // A judge device on another build is told that its version is not the head judge's; it keeps its seat.
        int version = BSAppConfig.APP_VERSION;
        try
        {
            BSAppConfig.APP_VERSION = version + 1;
            judge.reIdentify("Ann", BSJudgingNetworkClient.TYPE_JUDGE, 0);
        }
        finally { BSAppConfig.APP_VERSION = version; }
        Assert.True(TestSetup.StepUntil(() => !judgeMgr.getJudgeVersionOk(), NET));
        Assert.Equal(BSJudgingNetworkClient.STATUS_JUDGE, judgeMgr.getStatusAsJudge());
        judge.reIdentify("Ann", BSJudgingNetworkClient.TYPE_JUDGE, 0);
        Assert.True(TestSetup.StepUntil(() => judgeMgr.getJudgeVersionOk(), NET));

        // Taking a seat the head judge did not give loses the judge role: listed as a device, its scores dropped.
        judge.reIdentify("Ann", BSJudgingNetworkClient.TYPE_JUDGE, 1);
        Assert.True(TestSetup.StepUntil(() => judgeMgr.getStatusAsJudge() == BSJudgingNetworkClient.STATUS_ONLINE, NET));
        Assert.Empty(server.getJudges());
        BSJudgingNetworkConnection device = Assert.Single(server.getClients());
        Assert.Equal("2. Ann", device.getName());
        changes = 0;
        judge.sendMessage_scoreSet("h1", 0, 0, 1, 6f);
        judge.reIdentify("Ann", BSJudgingNetworkClient.TYPE_JUDGE, 1); // handled after the score: marks that it was read
        Assert.True(TestSetup.StepUntil(() => changes == 1, NET));
        Assert.Empty(scores);

        // Once the head judge makes it a judge on the devices page, its scores count.
        Assert.True(server.setClientAsJudge(device));
        Assert.True(TestSetup.StepUntil(() => judgeMgr.getStatusAsJudge() == BSJudgingNetworkClient.STATUS_JUDGE, NET));
        judge.sendMessage_scoreSet("h1", 0, 0, 1, 6f);
        Assert.True(TestSetup.StepUntil(() => scores.Count == 1, NET));
        Assert.Equal(1, (int)scores[0]["judge_index"]);
        Assert.Equal(6f, (float)scores[0]["score"]);
    }

    [Fact]
    public void JudgeKeepsItsSeatAcrossDisconnects()
    {
        BSJudgingNetworkMgr headMgr = CreateMgr("head judge network");
        BSJudgingNetworkServer server = StartHeadJudge(headMgr);
        BSJudgingNetworkMgr judgeMgr = ConnectDevice("Ann", BSJudgingNetworkClient.TYPE_JUDGE, 0);
        BSJudgingNetworkConnection seat = Assert.Single(server.getJudges());
        int drops = 0;
        Dictionary<string, object> stop = null;
        server.addCallback(BSJudgingNetworkServer.EVENT_JUDGE_DISCONNECTED, (Dictionary<string, object> _p) => drops++);
        judgeMgr.getJudge().addCallback(BSJudgingNetworkClient.EVENT_SERVER_STOP, (Dictionary<string, object> _p) => stop = _p);

        // The judge device drops, then retries as its retry button does: nothing is sent to it meanwhile, and it gets
        // its seat back.
        judgeMgr.resetAndRestartClient(() => judgeMgr.discoverHeadJudge("Ann", BSJudgingNetworkClient.TYPE_JUDGE, 0));
        Assert.True(TestSetup.StepUntil(() => drops == 1, NET));
        Assert.False(seat.isActive());
        TestSetup.TakeLog();
        server.sendMessage_newEvent(BSEventMgtFeedEvent.CreateHeatStart("d1", "r1", 0, 900, 1));
        Assert.Contains(TestSetup.TakeLog(), l => l.StartsWith("Error: Can't send message to client"));
        Assert.True(TestSetup.StepUntil(() => judgeMgr.getStatusAsJudge() == BSJudgingNetworkClient.STATUS_JUDGE, NET));
        Assert.Same(seat, Assert.Single(server.getJudges()));
        Assert.True(seat.isActive());

        // The head judge restarts: the judge finds it again by itself and is made a judge again.
        headMgr.resetAndRestartHeadJudge(() => { });
        Assert.True(TestSetup.StepUntil(() => judgeMgr.getStatusAsJudge() != BSJudgingNetworkClient.STATUS_JUDGE, NET));
        Assert.True(TestSetup.StepUntil(() => judgeMgr.getStatusAsJudge() == BSJudgingNetworkClient.STATUS_JUDGE, NET));

        // The head judge stops judging: the judge is told why and goes offline without looking for it again.
        headMgr.stopHeadJudge(2, 1, "over");
        Assert.True(TestSetup.StepUntil(() => stop != null, NET));
        Assert.Equal("over", stop["content"]);
        Assert.Equal(BSJudgingNetworkClient.STATUS_OFFLINE, judgeMgr.getStatusAsJudge());
        Assert.False(judgeMgr.m_discovery.running);
    }

    [Fact]
    public void HeadJudgeRelaysRecordingToReplayRecorders()
    {
        BSJudgingNetworkServer server = StartHeadJudge(CreateMgr("head judge network"));
        // The replay recorder joins as "Cam N", type 7, seat N-1.
        BSJudgingNetworkMgr camMgr = ConnectDevice("Cam 2", BSJudgingNetworkClient.TYPE_REPLAY_RECORDER, 1);
        Dictionary<string, object> start = null, stop = null;
        camMgr.getJudge().addCallback(BSJudgingNetworkClient.EVENT_SERVER_RECORDING_START, (Dictionary<string, object> _p) => start = _p);
        camMgr.getJudge().addCallback(BSJudgingNetworkClient.EVENT_SERVER_RECORDING_STOP, (Dictionary<string, object> _p) => stop = _p);

        // What the head judge's page does when a replay operator asks for a recording.
        server.sendMessage_recordingStart(2);
        server.sendMessage_recordingStop(2, "h1", 1);
        Assert.True(TestSetup.StepUntil(() => stop != null, NET));
        Assert.Equal(2, (int)start["camera"]);
        Assert.Equal("h1", stop["heat_id"]);
        Assert.Equal(1, (int)stop["rider_index"]);
    }
}
