using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using Xunit;

/// <summary>
/// Replay recorder (BSReplayAdminUI: heat set and recording messages from the head judge, through the judge client's
/// handlers) and replay viewer (BSReplayViewerAppUI: lists of out_path, playing a run). Pages, widgets and players are
/// prefabs (engine assets): the tests build them with the fields the code reads, as the prefab does.
/// </summary>
public class ReplayTests : IDisposable
{
    static string ConfigFile { get { return Path.Combine(Application.persistentDataPath, BSReplayConfig.CONFIG_FILENAME); } }

    // Each test points the replay config (config.json in the data folder, read at the app's start) at its own
    // folders; Dispose removes it, so the next app writes its default one.
    static string WriteReplayConfig(string _name)
    {
        string root = Path.Combine(Application.persistentDataPath, _name) + "/";
        File.WriteAllText(ConfigFile,
            "{\"out_path\": \"" + root + "final/\", \"tmp_path\": \"" + root + "tmp/\", \"load_first\": \"0\", \"delete_original\": \"1\"}");
        return root;
    }

    // The objects a test made (the world is shared): destroyed after it, with its config.
    static readonly List<GameObject> __made = new List<GameObject>();

    public void Dispose()
    {
        foreach (GameObject go in __made) UnityEngine.Object.Destroy(go);
        __made.Clear();
        TestSetup.Step();
        File.Delete(ConfigFile);
    }

    // The screen the UI controller opened (its page prefab is missing, so the test hands it the view).
    static T CurrentScreen<T>(ISUIController _ui) where T : ISUIScreenController
    {
        return (T)typeof(ISUIController).GetField("__currentScreen", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_ui);
    }

    static GameObject New(string _name)
    {
        GameObject go = new GameObject(_name);
        __made.Add(go);
        return go;
    }

    static T Inactive<T>(string _name) where T : Component
    {
        GameObject go = New(_name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    static T Part<T>(string _name) where T : Component
    {
        return New(_name).AddComponent<T>();
    }

    static BSImgStatus Led(string _name)
    {
        var led = Part<BSImgStatus>(_name);
        led.m_imgInside = led.gameObject.AddComponent<UnityEngine.UI.Image>();
        return led;
    }

    // The recorder widget as its prefab carries it: heat status, camera label, video input with its viewer and recorder.
    static BSAdminAppScoringWidget_replayRecorder CreateRecorderWidget()
    {
        var w = Inactive<BSAdminAppScoringWidget_replayRecorder>("scoringwidget_replay_recorder");
        w.m_heatStatus = Part<BSHeatStatus>("heat_status");
        w.m_heatStatus.m_title = Part<BSText>("title");
        w.m_cameraNumber = Part<BSText>("camera");
        var input = Inactive<BSVideoInputMgr>("video_input");
        input.m_inputLive = input.gameObject.AddComponent<RenderHeads.Media.AVProLiveCamera.AVProLiveCameraManager>();
        input.m_inputLiveCtrl = input.gameObject.AddComponent<RenderHeads.Media.AVProLiveCamera.AVProLiveCamera>();
        input.m_input = input.gameObject.AddComponent<RenderHeads.Media.AVProDeckLink.DeckLinkInput>();
        input.m_viewer = Part<BSVideoInputViewer>("viewer");
        input.m_viewer.m_decklink = Part<RenderHeads.Media.AVProDeckLink.uGUIDisplay>("decklink");
        input.m_viewer.m_liveCamera = Part<RenderHeads.Media.AVProLiveCamera.AVProLiveCameraUGUIComponent>("live");
        input.m_viewer.m_decklinkView = New("decklink_view");
        input.m_viewer.m_liveCameraView = New("live_view");
        input.m_deviceList = Part<ISDropdown>("devices");
        input.m_recorder = Part<BSVideoRecorder>("recorder");
        input.m_statusLbl = Part<BSText>("status");
        input.m_statusImg = Led("status_img");
        input.gameObject.SetActive(true);
        w.m_videoInput = input;
        w.m_btnStart = New("start");
        w.m_btnStop = New("stop");
        w.m_allBtnStart = new[] { Part<BSTextButton>("start_1"), Part<BSTextButton>("start_2") };
        w.gameObject.SetActive(true);
        return w;
    }

    // A judging heat of two riders (red, blue) as the head judge sends it in a heat set.
    static BSServerMsgHeatSet HeatSet(string _eventId, string _heatId)
    {
        JSONObject msg = new JSONObject("{\"scoring\":[{\"event_id\":\"" + _eventId + "\",\"division_id\":\"d1\",\"division_name\":\"Open\",\"round_id\":\"r1\",\"round_name\":\"Final\"}]}");
        msg.GetField("scoring").list[0].AddField("heat", EventFixture.HeatJSON(_heatId, "judging", "",
            "\"jersey_color\":\"jersey_red\",\"runs\":[],\"interferences\":[],\"deductions\":[]",
            "\"jersey_color\":\"jersey_blue\",\"runs\":[],\"interferences\":[],\"deductions\":[]"));
        BSServerMsgHeatSet heatSet = new BSServerMsgHeatSet();
        heatSet.initFromJSON(msg);
        return heatSet;
    }

    // The recorder app with its network manager (a scene object), its page and its recorder widget; the heat is set
    // unless _heatId is null.
    static (BSJudgingNetworkClient judge, int camera) StartRecorder(string _eventId, string _heatId)
    {
        var ui = Inactive<BSReplayAdminUI>("BSReplayAdminUI");
        ui.m_networkMgr = ui.gameObject.AddComponent<BSJudgingNetworkMgr>();
        ui.gameObject.SetActive(true);
        TestSetup.Step(3);
        var ctrl = CurrentScreen<BSJudgeReplayController>(ui);
        var view = Inactive<BSJudgeReplayView>("page_judge_replay");
        view.m_statusInit = New("init");
        view.m_statusConnecting = New("connecting");
        view.m_statusConnected = New("connected");
        view.m_connectingLed = Led("led");
        view.m_connectingLabel = Part<BSText>("label");
        view.gameObject.SetActive(true);
        ctrl.setView(view.gameObject);
        ctrl.open();
        // what the view's addScoringWidget and refreshCameraIndex do once the widget prefab is there
        var widget = CreateRecorderWidget();
        view.getScoringWidgets().Add(widget);
        widget.setView(view);
        widget.setCamera(ctrl.getCameraIndex());

        BSJudgingNetworkClient judge = ui.m_networkMgr.getJudge();
        if (_heatId != null) judge.onServerHeatSet(null, HeatSet(_eventId, _heatId));
        TestSetup.Step(2);
        TestSetup.TakeLog();
        return (judge, ctrl.getCameraIndex());
    }

    // Start and stop messages; the capture device is a stand-in that records nothing, so the test writes the clip
    // where the capture goes. Answers the capture path, or null when no capture started.
    static string Record(BSJudgingNetworkClient _judge, int _camera, string _heatId, int _rider)
    {
        _judge.onServerRecordingStart(null, new BSClientMsgRecordingStart(_camera));
        TestSetup.Step(2);
        string capture = TestSetup.TakeLog().Where(l => l.Contains("At file: ")).Select(l => l.Split("At file: ")[1]).FirstOrDefault();
        if (capture != null) File.WriteAllText(capture, "clip");
        _judge.onServerRecordingStop(null, new BSClientMsgRecordingStop(_camera, _heatId, _rider));
        TestSetup.Step(2);
        return capture;
    }

    static string[] Clips(string _dir)
    {
        return Directory.Exists(_dir) ? Directory.GetFiles(_dir, "*.mp4").Select(Path.GetFileName).OrderBy(f => f).ToArray() : new string[0];
    }

    [Fact]
    public void RecorderSavesTheClipOfItsCameraUnderEventAndHeat()
    {
        string root = WriteReplayConfig("replay_rec");
        string heatId = BSEventMgtHeat.CreateId("r1", 0);
        var (judge, camera) = StartRecorder("ev1", heatId);

        string capture = Record(judge, camera, heatId, 1);

        string heatDir = root + "final/ev1/r1__Open - Final__heat_1/";
        Assert.True(TestSetup.StepUntil(() => Clips(heatDir).Length == 1 && !File.Exists(capture), 3000));
        // date_rider_jersey_run_camera
        Assert.Matches(@"^\d{4}-\d\d-\d\d-\d\d-\d\d-\d\d_2_blue_1_" + camera + @"\.mp4$", Clips(heatDir)[0]);
    }

    [Fact]
    public void RecorderIgnoresOtherCamerasDiscardsUnknownHeatsAndNumbersRuns()
    {
        string root = WriteReplayConfig("replay_rules");
        string heatId = BSEventMgtHeat.CreateId("r1", 0);
        var (judge, camera) = StartRecorder("ev2", heatId);
        string heatDir = root + "final/ev2/r1__Open - Final__heat_1/";

        Assert.Null(Record(judge, camera + 1, heatId, 0));

        string discarded = Record(judge, camera, "unknown_heat", 0);
        Assert.NotNull(discarded);
        TestSetup.Step(5);
        Assert.Empty(Clips(heatDir));

        Record(judge, camera, heatId, 0);
        Assert.True(TestSetup.StepUntil(() => Clips(heatDir).Length == 1, 3000));
        Record(judge, camera, heatId, 0);
        Assert.True(TestSetup.StepUntil(() => Clips(heatDir).Length == 2, 3000));
        Assert.Equal(new[] { "1", "2" }, Clips(heatDir).Select(f => f.Split('_')[3]).OrderBy(r => r).ToArray());
    }

    [Fact]
    public void RecorderTakesARecordingStopBeforeAnyHeatIsSet()
    {
        string root = WriteReplayConfig("replay_no_heat");
        var (judge, camera) = StartRecorder("ev4", null);

        // with no heat nothing is captured, and the head judge's stop is taken without an error
        Assert.Null(Record(judge, camera, BSEventMgtHeat.CreateId("r1", 0), 0));
        TestSetup.Step(5);
        Assert.DoesNotContain(TestSetup.TakeLog(), l => l.StartsWith("Exception"));
        Assert.False(Directory.Exists(root + "final/ev4"));
    }

    static (BSReplayViewerController ctrl, BSReplayViewerView view) StartViewer()
    {
        var ui = TestSetup.StartApp<BSReplayViewerAppUI>();
        __made.Add(ui.gameObject);
        TestSetup.Step(3);
        var ctrl = CurrentScreen<BSReplayViewerController>(ui);
        var view = Inactive<BSReplayViewerView>("page_replay_viewer");
        view.m_events = Part<ISDropdown>("events");
        view.m_heats = Part<ISUIVerticalLayout>("heats");
        view.m_runs = Part<ISUIVerticalLayout>("runs");
        var player = Inactive<BSVideoPlayer>("video_left");
        player.m_mediaPlayer = Part<MediaPlayer>("player_a");
        player.m_mediaPlayerB = Part<MediaPlayer>("player_b");
        player.m_mediaDisplay = Part<DisplayUGUI>("display");
        player.gameObject.SetActive(true);
        view.m_videoLeft = player;
        view.gameObject.SetActive(true);
        ctrl.setView(view.gameObject);
        ctrl.open();
        TestSetup.Step(2);
        return (ctrl, view);
    }

    static void WriteClip(string _root, string _event, string _heat, string _name)
    {
        string dir = _root + "final/" + _event + "/" + _heat + "/";
        Directory.CreateDirectory(dir);
        File.WriteAllText(dir + _name, "clip");
    }

    static bool Plays(BSVideoPlayer _player, MediaPlayer _shown)
    {
        return TestSetup.StepUntil(() => _player.m_mediaDisplay.CurrentMediaPlayer == _shown, 20);
    }

    [Fact]
    public void ViewerListsRecordedEventsHeatsAndRunsAndPlaysTheChosenOne()
    {
        string root = WriteReplayConfig("replay_view");
        WriteClip(root, "ev1", "r1__Open - Final__heat_1", "2026-01-01-10-00-00_1_red_1_2.mp4");
        WriteClip(root, "ev1", "r1__Open - Final__heat_2", "2026-01-01-10-30-00_2_blue_1_2.mp4");
        WriteClip(root, "ev2", "r2__Open - Semi__heat_1", "2026-01-02-11-00-00_1_red_1_2.mp4");
        var (ctrl, view) = StartViewer();
        view.m_events.onValueChanged += view.onEventClicked;   // the page prefab's wiring
        BSVideoPlayer player = view.m_videoLeft;

        view.m_events.setValue("ev1");
        Assert.Equal("ev1", view.m_events.getValue());
        view.onHeatClicked("r1__Open - Final__heat_1");
        view.onRunClicked("2026-01-01-10-00-00_1_red_1_2.mp4");
        Assert.True(Plays(player, player.m_mediaPlayerB));
        view.onHeatClicked("r1__Open - Final__heat_2");
        view.onRunClicked("2026-01-01-10-30-00_2_blue_1_2.mp4");
        Assert.True(Plays(player, player.m_mediaPlayer));

        // another event: its first heat becomes the current one
        view.m_events.setValue("ev2");
        Assert.Equal("ev2", view.m_events.getValue());
        view.onRunClicked("2026-01-02-11-00-00_1_red_1_2.mp4");
        Assert.True(Plays(player, player.m_mediaPlayerB));
        Assert.DoesNotContain(TestSetup.TakeLog(), l => l.StartsWith("Exception") || l.Contains("Event: Error"));
    }

    [Fact]
    public void ViewerKeepsTheShownRunWhenAFileIsGoneAndStartsOnAnEmptyFolder()
    {
        string root = WriteReplayConfig("replay_view_errors");
        var (ctrl, view) = StartViewer();
        Assert.Equal("", view.m_events.getValue());
        Assert.DoesNotContain(TestSetup.TakeLog(), l => l.StartsWith("Exception"));

        WriteClip(root, "ev3", "r1__Open - Final__heat_1", "2026-01-03-10-00-00_1_red_1_2.mp4");
        ctrl.refresh();
        Assert.Equal("ev3", view.m_events.getValue());
        BSVideoPlayer player = view.m_videoLeft;
        view.onRunClicked("2026-01-03-10-00-00_1_red_1_2.mp4");
        Assert.True(Plays(player, player.m_mediaPlayerB));
        view.onRunClicked("2026-01-03-10-05-00_2_blue_1_2.mp4");
        TestSetup.Step(3);
        Assert.Contains("Log: Event: Error", TestSetup.TakeLog());
        Assert.Same(player.m_mediaPlayerB, player.m_mediaDisplay.CurrentMediaPlayer);
    }
}
