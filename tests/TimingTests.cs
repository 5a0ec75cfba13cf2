using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// Race timing as the timing operator widget joins it: its reader (Trackside XML file or TCP timing lines, chosen by
/// the cached timing system, reading the cached path or address), the race model it fills, the feed events built from
/// the race, and the CSV results import. The widget is a prefab: the test builds it with the fields the code reads.
/// </summary>
public class TimingTests : IDisposable
{
    // The objects a test made (the world is shared): destroyed after it.
    static readonly List<GameObject> __made = new List<GameObject>();

    public void Dispose()
    {
        foreach (GameObject go in __made) UnityEngine.Object.Destroy(go);
        __made.Clear();
        TestSetup.Step();
    }

    static GameObject New(string _name)
    {
        GameObject go = new GameObject(_name);
        __made.Add(go);
        return go;
    }

    // The widget as its prefab carries it: timing system choice, address form and path label.
    static BSAdminAppScoringWidget_timingOperator CreateTimingWidget(string _timingSystem)
    {
        Competition.App().cache_setRaceTimingSystem(_timingSystem);
        GameObject go = New("scoringwidget_timing_operator");
        go.SetActive(false);
        var w = go.AddComponent<BSAdminAppScoringWidget_timingOperator>();
        w.m_selectionMode = go.AddComponent<ISDropdown>();
        w.m_formRMonitor = New("form_rmonitor");
        w.m_formTrackside = New("form_trackside");
        w.m_formIp = Field("ip");
        w.m_formPort = Field("port");
        w.m_formTracksidePath = New("path").AddComponent<BSText>();
        go.SetActive(true);
        return w;
    }

    static BSFormField_text Field(string _name)
    {
        GameObject go = New(_name);
        go.SetActive(false);
        var f = go.AddComponent<BSFormField_text>();
        f.m_input = go.AddComponent<ISInputText>();
        go.SetActive(true);
        return f;
    }

    // A loopback timing server of the test; its port goes in the cached setting the widget reads.
    static TcpListener StartTimingServer()
    {
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        Competition.App().cache_setRaceServerIP("127.0.0.1");
        Competition.App().cache_setRaceServerPort(((IPEndPoint)server.LocalEndpoint).Port);
        return server;
    }

    static StreamWriter Accept(TcpListener _server, out TcpClient _peer)
    {
        Task<TcpClient> accept = _server.AcceptTcpClientAsync();
        Assert.True(TestSetup.StepUntil(() => accept.IsCompleted, 3000), "the reader did not connect");
        _peer = accept.Result;
        return new StreamWriter(_peer.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
    }

    // The operator's disconnect button: the reader ends and the widget takes no exception from what was pending.
    static void Disconnect(BSAdminAppScoringWidget_timingOperator _widget, BSRaceModelCtrl_reader _ctrl, TcpClient _peer = null)
    {
        _widget.onBtnDisconnect();
        if (_peer != null) _peer.Close();
        Assert.True(TestSetup.StepUntil(() => _ctrl.isOffline(), 3000));
        TestSetup.Step(3);
        Assert.DoesNotContain(TestSetup.TakeLog(), l => l.StartsWith("Exception"));
    }

    // The widget's reader once connected (getRaceModelCtrl would reset it, as the results import wants).
    static BSRaceModelCtrl_reader Reader(BSAdminAppScoringWidget_timingOperator _widget)
    {
        return (BSRaceModelCtrl_reader)typeof(BSAdminAppScoringWidget_timingOperator)
            .GetField("__raceReader", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(_widget);
    }

    static BSRaceParticipant Racer(BSRaceModelCtrl _ctrl, string _id)
    {
        return _ctrl.getParticipants().FirstOrDefault(p => p.getId() == _id);
    }

    static string Person(string _number, int _lap, string _lapTime, string _rider)
    {
        return "<person><number>" + _number + "</number><lap>" + _lap + "</lap><laptime>" + _lapTime + "</laptime>"
            + "<transponder_id>10" + _number + "</transponder_id><lap_date>2026-12-13</lap_date><lap_timestamp>10:00:00</lap_timestamp>"
            + "<class>1</class><rider>" + _rider + "</rider></person>";
    }

    static string TracksideXml(string _session, params string[] _persons)
    {
        return "<?xml version=\"1.0\"?><EventXML><session><sessionid>" + _session + "</sessionid></session>"
            + "<classinfo><classname>Open</classname></classinfo>" + string.Concat(_persons) + "</EventXML>";
    }

    static void WriteFile(string _path, string _content)
    {
        File.WriteAllText(_path + ".tmp", _content);
        File.Move(_path + ".tmp", _path, true);
    }

    [Fact]
    public void NetworkReaderAppliesTimingLinesToTheRaceModelAndLogsThem()
    {
        TcpListener server = StartTimingServer();
        var w = CreateTimingWidget("mylaps_orbits");
        w.onBtnConnect();
        BSRaceModelCtrl_reader ctrl = Reader(w);
        Assert.IsType<BSRaceModelCtrl_network>(ctrl);
        StreamWriter line = Accept(server, out TcpClient peer);

        line.WriteLine("$I,\"10:00:00\",\"13 Dec 26\"");
        line.WriteLine("$C,\"1\",\"Open\"");
        line.WriteLine("$A,\"12\",\"12\",1012,\"Ann\",\"Lee\",\"CAN\",\"1\"");
        line.WriteLine("$A,\"7\",\"7\",1007,\"Bo\",\"Kim\",\"KOR\",\"1\"");
        line.WriteLine("$F,3,\"00:10:00\",\"10:00:00\",\"00:00:00\",\"Green \"");
        line.WriteLine("$J,\"12\",\"00:01:02.500\",\"00:01:02.500\"");
        line.WriteLine("$J,\"7\",\"00:01:01.000\",\"00:01:01.000\"");
        line.WriteLine("$J,\"7\",\"00:01:03.000\",\"00:02:04.000\"");
        Assert.True(TestSetup.StepUntil(() => Racer(ctrl, "7") != null && Racer(ctrl, "7").getNbLaps(true) == 2, 3000));

        Assert.True(ctrl.isOnline());
        Assert.Equal("Open", ctrl.getClasses()["1"]);
        Assert.Equal("Ann Lee (#12)", Racer(ctrl, "12").getName());
        Assert.Equal(new[] { "7", "12" }, ctrl.getRanking("1").Select(p => p.getId()).ToArray());
        Assert.Equal(124f, Racer(ctrl, "7").getTotalTime(), 2);

        Disconnect(w, ctrl, peer);
        server.Stop();
        // BSTimingProcessor_log: the connection's file holds each raw line and the message read from it
        string log = Directory.GetFiles(Path.Combine(Application.persistentDataPath, "timing_log"), "timing_log_*.txt")
            .Select(File.ReadAllText).First(t => t.Contains("$J,\"7\",\"00:01:03.000\",\"00:02:04.000\""));
        Assert.Contains("€J,7,00:01:03.000,00:02:04.000", log);
    }

    [Fact]
    public void NetworkReaderSkipsBrokenLinesAndReconnectsAfterALostConnection()
    {
        TcpListener server = StartTimingServer();
        var w = CreateTimingWidget("mylaps_orbits");
        w.onBtnConnect();
        BSRaceModelCtrl_reader ctrl = Reader(w);
        StreamWriter line = Accept(server, out TcpClient peer);

        line.WriteLine("$A,\"12\",\"12\",1012,\"Ann\",\"Lee\",\"CAN\",\"1\"");
        line.WriteLine("garbage");
        line.WriteLine("$J,\"12\",\"00:01:00.000\"");
        line.WriteLine("$Z,1,2");
        line.WriteLine("$F,3,\"00:10:00\",\"10:00:00\",\"00:00:00\",\"Green\"");
        line.WriteLine("$J,\"12\",\"00:01:02.500\",\"00:01:02.500\"");
        Assert.True(TestSetup.StepUntil(() => Racer(ctrl, "12") != null && Racer(ctrl, "12").getNbLaps(true) == 1, 3000));
        Assert.Equal(62.5f, Racer(ctrl, "12").getTotalTime(), 2);
        List<string> log = TestSetup.TakeLog();
        Assert.Contains(log, l => l.Contains("Not a valid message: garbage"));
        Assert.Contains(log, l => l.Contains("No enough params for type: J"));
        Assert.Contains(log, l => l.Contains("No params for type: Z"));

        // the timing server drops the connection: the reader goes offline, then connects again and reads on
        peer.Close();
        line = Accept(server, out peer);
        line.WriteLine("$J,\"12\",\"00:01:01.500\",\"00:02:04.000\"");
        Assert.True(TestSetup.StepUntil(() => Racer(ctrl, "12").getNbLaps(true) == 2, 3000));
        Assert.Contains(TestSetup.TakeLog(), l => l.Contains("Connnection status:offline"));
        Assert.True(ctrl.isOnline());

        // the timing server goes away with a reset rather than a close: the reader connects again as well
        peer.Client.Close(0);
        line = Accept(server, out peer);
        line.WriteLine("$J,\"12\",\"00:01:01.000\",\"00:03:05.000\"");
        Assert.True(TestSetup.StepUntil(() => Racer(ctrl, "12").getNbLaps(true) == 3, 3000));
        Assert.True(ctrl.isOnline());

        // once the operator has disconnected, a reset ends the reader for good
        w.onBtnDisconnect();
        peer.Client.Close(0);
        Assert.True(TestSetup.StepUntil(() => ctrl.isOffline(), 3000));
        System.Threading.Thread.Sleep(500);
        TestSetup.Step(3);
        Assert.True(ctrl.isOffline());
        Assert.DoesNotContain(TestSetup.TakeLog(), l => l.StartsWith("Exception"));
        server.Stop();
    }

    [Fact]
    public void TracksideFileReaderStartsTheRaceAndAddsEachNewLap()
    {
        string path = Path.Combine(Application.persistentDataPath, "trackside_race.xml");
        WriteFile(path, TracksideXml("S1", Person("12", 1, "1:02.500", "LEE, ANN"), Person("7", 1, "1:01.000", "KIM, BO")));
        Competition.App().cache_setRaceTracksidePath(path);
        var w = CreateTimingWidget("mylaps_trackside_v12");
        w.onBtnConnect();
        BSRaceModelCtrl_reader ctrl = Reader(w);
        Assert.IsType<BSRaceModelCtrl_file>(ctrl);
        Assert.True(TestSetup.StepUntil(() => Racer(ctrl, "7") != null && Racer(ctrl, "7").getNbLaps(true) == 1, 3000));
        Assert.True(ctrl.getRaceModel().isRunning());
        Assert.Equal("Ann Lee (#12)", Racer(ctrl, "12").getName());

        // the next poll finds lap 2 of racer 12 only: racer 7's lap 1, read again, is not counted twice
        WriteFile(path, TracksideXml("S1", Person("7", 1, "1:01.000", "KIM, BO"), Person("12", 2, "1:00.000", "LEE, ANN")));
        Assert.True(TestSetup.StepUntil(() => Racer(ctrl, "12").getNbLaps(true) == 2, 3000));
        Assert.Equal(1, Racer(ctrl, "7").getNbLaps(true));
        Assert.Equal(new[] { "12", "7" }, ctrl.getRanking("1").Select(p => p.getId()).ToArray());
        // and the poll that finds racer 7's lap 2 reads racer 12's again
        WriteFile(path, TracksideXml("S1", Person("12", 2, "1:00.000", "LEE, ANN"), Person("7", 2, "1:03.000", "KIM, BO")));
        Assert.True(TestSetup.StepUntil(() => Racer(ctrl, "7").getNbLaps(true) == 2, 3000));
        Assert.Equal(2, Racer(ctrl, "12").getNbLaps(true));

        // another session in the file ends the race
        WriteFile(path, TracksideXml("S2", Person("12", 1, "1:05.000", "LEE, ANN")));
        Assert.True(TestSetup.StepUntil(() => !ctrl.getRaceModel().isRunning(), 3000));
        Disconnect(w, ctrl);
        // the log writes each racer's info in the protocol's field order: registration, number, transponder, names, nationality, class
        Assert.Contains(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "timing_log"), "timing_log_*.txt"),
            _file => File.ReadAllText(_file).Contains("€A,12,12,1012,Ann,Lee,,1"));
    }

    // A timing heat of two racers whose timing-system ids are 12 and 7, as the heat is stored.
    static BSEventMgtHeat TimingHeat()
    {
        return new BSEventMgtHeat(EventFixture.HeatJSON(BSEventMgtHeat.CreateId("r1", 0), "timing", "\"race_type\":\"total\",\"nb_laps\":2,\"race_model\":{}",
            "\"participant_id\":\"part0\",\"participant_3rd_id\":\"12\"", "\"participant_id\":\"part1\",\"participant_3rd_id\":\"7\""));
    }

    [Fact]
    public void FeedBuilderTurnsRaceEventsIntoFeedEventsOfTheHeatsRacers()
    {
        BSEventMgtHeat heat = TimingHeat();
        BSRaceModelCtrl race = new BSRaceModelCtrl();
        BSRaceFeedBuilder builder = new BSRaceFeedBuilder();
        List<BSEventMgtFeedEvent> feed = new List<BSEventMgtFeedEvent>();
        builder.OnNewEvent += feed.Add;
        builder.init(heat);
        builder.setRaceCtrl(race);

        race.startRace();
        race.addLap("7", 61f);
        race.addLap("12", 62.5f);
        race.addLap("99", 60f);       // not in the heat
        race.changeRacerStatus("12", BSRaceParticipant.RANK_STATUS_DNF);
        race.finishRace();

        Assert.Equal(new[] { BSEventMgtFeedEvent.TYPE_HEAT_START, BSEventMgtFeedEvent.TYPE_RACE_LAP, BSEventMgtFeedEvent.TYPE_RACE_LAP,
            BSEventMgtFeedEvent.TYPE_RACE_FORCE_STATUS, BSEventMgtFeedEvent.TYPE_HEAT_FINISHED }, feed.Select(e => e.getType()).ToArray());
        Assert.All(feed, e => Assert.Equal("d1", e.getIdDivision()));
        Assert.Equal("r1", feed[1].getIdRound());
        Assert.Equal(new[] { 1, 0, 0 }, new[] { feed[1].getRiderIndex(), feed[2].getRiderIndex(), feed[3].getRiderIndex() });
        Assert.Equal(0, feed[1].getWaveIndex());   // lap 1

        builder.clearRaceCtrl(race);
        race.startRace();
        Assert.Equal(5, feed.Count);
    }

    [Fact]
    public void ImportedCsvResultsStartTheRaceAndAddLapsSplitsAndDnf()
    {
        string csv = Path.Combine(Application.persistentDataPath, "results.csv");
        File.WriteAllText(csv, "id,time,split\n12,00:01:02.500\n7,00:00:30.000,1\n7,00:01:01.000\n12,00:01:00.000\n5,DNF\n");
        var w = CreateTimingWidget("mylaps_orbits");
        BSRaceModelCtrl ctrl = w.getRaceModelCtrl();

        // what the operator's import action does with the chosen file
        Assert.Equal(0, ctrl.importResults(ISUtils.ReadCSV(csv, 1)));

        Assert.True(ctrl.getRaceModel().isActive());
        Assert.Equal(2, Racer(ctrl, "12").getNbLaps(true));
        Assert.Equal(122.5f, Racer(ctrl, "12").getTotalTime(), 2);
        Assert.Equal(1, Racer(ctrl, "7").getNbLaps(true));
        Assert.Equal(BSRaceParticipant.RANK_STATUS_DNF, Racer(ctrl, "5").getRank());
    }

    [Fact]
    public void FileErrorsLeaveTheRaceUntouched()
    {
        // a file with no usable row is refused
        string csv = Path.Combine(Application.persistentDataPath, "empty_results.csv");
        File.WriteAllText(csv, "id,time\n12\n,00:01:00.000\n");
        var w = CreateTimingWidget("mylaps_trackside_v12");
        BSRaceModelCtrl_reader ctrl = w.getRaceModelCtrl();
        Assert.Equal(-1, ctrl.importResults(ISUtils.ReadCSV(csv, 1)));
        Assert.False(ctrl.getRaceModel().isActive());

        // a missing Trackside file: the reader keeps trying; a broken one is reported and skipped
        string path = Path.Combine(Application.persistentDataPath, "trackside_late.xml");
        Competition.App().cache_setRaceTracksidePath(path);
        w.onBtnConnect();
        ctrl = Reader(w);
        TestSetup.Step(30);
        Assert.True(ctrl.isConnecting());
        WriteFile(path, "<EventXML><session>");
        bool reported = false;
        Assert.True(TestSetup.StepUntil(() => reported |= TestSetup.TakeLog().Any(l => l.Contains("Trackside Error: bad_xml")), 3000));
        Assert.True(ctrl.isOnline());
        Assert.Empty(ctrl.getParticipants());
        WriteFile(path, TracksideXml("S1", Person("12", 1, "1:02.500", "LEE, ANN")));
        Assert.True(TestSetup.StepUntil(() => Racer(ctrl, "12") != null && Racer(ctrl, "12").getNbLaps(true) == 1, 3000));

        Disconnect(w, ctrl);
    }
}
