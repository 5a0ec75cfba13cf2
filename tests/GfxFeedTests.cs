using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

public class GfxFeedTests
{
    static string S3Feed(string _eventId) { return Amazon.S3.AmazonS3Client.PathOf(BSAppConfig.GetAWSS3BucketURL(), "event_data/" + _eventId + ".xml"); }

    // The Organizer scores a heat of event ev1 and its exporter (a scene object, there before the app) publishes the feed.
    static void PublishFeed()
    {
        BSOrganizerEventExporter exporter = new GameObject("exporter").AddComponent<BSOrganizerEventExporter>();
        BSOrganizerApp app = EventFixture.Load("surf", EventFixture.JUDGING, 3, ",\"gfx_active\":1,\"gfx_template\":\"stab_high_19\"");
        EventFixture.Feed(app, BSEventMgtFeedEvent.CreateHeatStart("d1", "r1", 0, 900, 3));
        EventFixture.ScoreRun(app, 0, 0, 6);
        EventFixture.ScoreRun(app, 1, 0, 7.5f);
        exporter.askForRefresh(EventFixture.Heat(app));
        Assert.True(TestSetup.StepUntil(() => File.Exists(S3Feed("ev1")), 20));
        Object.Destroy(exporter.gameObject);
    }

    // The graphics page's manager as its prefab holds it: a key colour image and one template per id, each with a scoring
    // and a location screen.
    static BSGfxMgr GfxScene(GameObject _root, params BSGfxTemplate.Id[] _templates)
    {
        _root.SetActive(false);
        BSGfxMgr mgr = _root.AddComponent<BSGfxMgr>();
        mgr.m_greenBg = new GameObject("green").AddComponent<BSImg>();
        mgr.m_templatesRoot = new GameObject("templates").transform;
        mgr.m_templatesRoot.SetParent(_root.transform);
        foreach (BSGfxTemplate.Id id in _templates)
        {
            BSGfxTemplate template = new GameObject(id.ToString()).AddComponent<BSGfxTemplate>();
            template.m_id = id;
            template.transform.SetParent(mgr.m_templatesRoot);
            ((BSGfxScreen)EventFixture.Prefab(typeof(BSGfxScreen_scoring), template.transform)).m_pageSize = 2;   // its 2 rider lines
            EventFixture.Prefab(typeof(BSGfxScreen_location), template.transform);
        }
        return mgr;
    }

    static BSGfxMgr StartGraphics(string _eventId, params BSGfxTemplate.Id[] _templates)
    {
        BSGFXApp app = TestSetup.StartApp<BSGFXAppUI>().getApp();
        BSGfxMgr mgr = GfxScene(new GameObject("page_judge_gfx"), _templates);
        mgr.gameObject.SetActive(true);
        // as the graphics page does: configure, then start
        mgr.setAWS(app.getAws());
        mgr.setConfiguration(app.getRefreshTime(), app.getGreenColor(), _eventId, null);
        mgr.setStatus(BSGfxMgr.AdminState.started);
        TestSetup.StepUntil(() => !mgr.isLoading(), 20);
        return mgr;
    }

    [Fact]
    public void ExporterWritesTheEventFeedAndUploadsIt()
    {
        PublishFeed();

        string local = Directory.GetFiles(Path.Combine(Application.persistentDataPath, "event_xml"), "ev1-*.xml").Max();   // the latest
        Assert.Equal(File.ReadAllText(local), File.ReadAllText(S3Feed("ev1")));
        XmlDocument feed = new XmlDocument();
        feed.Load(local);
        XmlElement root = feed.DocumentElement;
        Assert.Equal("ev1", root.GetAttribute("id"));
        Assert.Equal("r1_0", root.GetAttribute("active_heat"));
        Assert.Equal("stab_high_19", root.GetAttribute("template"));
        XmlElement heat = (XmlElement)root.SelectSingleNode("results[@competition='Open']/heat");
        Assert.Equal("r1_0", heat.GetAttribute("id"));
        XmlNodeList ranks = heat.SelectNodes("rank");
        Assert.Equal("p2", ((XmlElement)ranks[0]).GetAttribute("id"));
        Assert.Equal("7.5", ((XmlElement)ranks[0]).GetAttribute("best_score_1"));
        Assert.Equal("6", ((XmlElement)ranks[1]).GetAttribute("score"));
        Assert.Equal(3, root.SelectNodes("athletes/athlete").Count);
        Assert.Equal("Rider 1", root.SelectSingleNode("athletes/athlete[@id='p1']/name").InnerText);
        Assert.Equal("FR", root.SelectSingleNode("athletes/athlete[@id='p1']/nationality").InnerText);
    }

    [Fact]
    public void GraphicsAppReadsTheFeedAndPicksTheTemplatesScreens()
    {
        PublishFeed();
        BSGfxMgr mgr = StartGraphics("ev1", BSGfxTemplate.Id.stact_original, BSGfxTemplate.Id.stab_high_19);

        Assert.True(mgr.isModelGood());
        Assert.Equal("Open | " + BSGfxDataModel.Instance.findActiveHeat().getFullName(), mgr.getActiveHeatName());
        Assert.Equal("p2 p1 p3", string.Join(" ", BSGfxDataModel.Instance.findActiveHeat().getParticipants(true).Select(_p => _p.getIdParticipant())));
        BSGfxTemplate picked = mgr.findTemplate(BSGfxTemplate.Id.stab_high_19);
        Assert.Equal(picked.getScreens(), mgr.getCurrentTemplateScreens());
        Assert.True(picked.gameObject.activeSelf);
        Assert.False(mgr.findTemplate(BSGfxTemplate.Id.stact_original).gameObject.activeSelf);

        // the operator shows the scoring screen (as the screen list's show button does)
        BSGfxScreen_scoring scoring = (BSGfxScreen_scoring)picked.getScreens()[0];
        mgr.addScreenToDisplay(scoring);
        mgr.showScreen(scoring, true);
        mgr.refreshDisplayedScreen();
        Assert.True(mgr.isScreenGood());
        Assert.Equal("Rider 2", scoring.m_riders[0].m_name.text);
        Assert.Equal("Rider 1", scoring.m_riders[1].m_name.text);
    }

    [Fact]
    public void LiveStreamingAppConnectsToTheEventsFeed()
    {
        PublishFeed();
        TestSetup.StartApp<BSLiveStreamingAppUI>();
        GameObject scene = new GameObject("live_streaming_gfx");
        BSGfxMgr mgr = GfxScene(scene, BSGfxTemplate.Id.stab_high_19);
        BSLiveStreamingGFXMgr gfx = scene.AddComponent<BSLiveStreamingGFXMgr>();
        gfx.m_gfxMgr = mgr;
        gfx.m_videoPlayer = scene.AddComponent<UnityEngine.Video.VideoPlayer>();
        scene.SetActive(true);

        bool templateChanged = false;
        BSLiveStreamingGFXMgr.Instance.connect("ev1", () => templateChanged = true);
        Assert.True(TestSetup.StepUntil(() => templateChanged, 20));
        // the feed's model and its template's screens, as in the graphics app
        Assert.True(mgr.isModelGood());
        Assert.Equal(2, mgr.getCurrentTemplateScreens().Count);
    }

    // Each start of the operator creates its own live video of the event and streams to its key; with no ffmpeg at its
    // install path the start fails after the command is logged, as the app's does.
    [Fact]
    public void EachLiveStreamingStartCreatesALiveVideoAndStreamsToItsKey()
    {
        TestSetup.ResetData();
        BSLiveStreamingAppUI ui = TestSetup.StartApp<BSLiveStreamingAppUI>();
        TestSetup.StepUntil(() => ui.getCurrentScreenName() != "");
        var page = TestSetup.Screen<BSLiveStreamingController>(ui, BSLiveStreamingAppUI.SCREEN_NAME_PAGE_LIVE_STREAMING);
        ui.getApp().cache_setEventId("demo");   // the bundled demo event, which the graphics app also opens
        TestSetup.TakeLog();

        page.onBtnStart();
        page.onBtnStart();
        var log = new System.Collections.Generic.List<string>();
        Assert.True(TestSetup.StepUntil(() => { log.AddRange(TestSetup.TakeLog()); return log.Count(l => l.StartsWith("Exception:")) == 2; }, 20));
        var lives = Amazon.Backend.All("video_live").Where(d => (string)d["event_id"] == "demo").Select(d => (string)d["playback_stream_key"]).ToList();
        Assert.Equal(2, lives.Count);
        Assert.All(lives, key => Assert.NotEqual("", key));
        Assert.NotEqual(lives[0], lives[1]);
        Assert.EndsWith("\"rtmp://live.mux.com/app/" + lives[1] + "\"", log.Last(l => l.StartsWith("Log: ffmpeg ")));
    }

    [Fact]
    public void MissingOrBrokenFeedsAndMissingTemplates()
    {
        // With no event open, the exporter publishes nothing.
        TestSetup.ResetData();
        BSOrganizerEventExporter exporter = new GameObject("exporter").AddComponent<BSOrganizerEventExporter>();
        TestSetup.StartApp<BSOrganizerAppUI>();
        exporter.askForRefresh(null);
        TestSetup.Step(5);
        Assert.False(Directory.Exists(Path.GetDirectoryName(S3Feed("ev1"))));
        Object.Destroy(exporter.gameObject);

        // No feed for this event: the load fails and there is no model data.
        TestSetup.TakeLog();
        BSGfxMgr mgr = StartGraphics("ev9", BSGfxTemplate.Id.stact_original);
        Assert.False(mgr.isModelGood());
        Assert.Equal("", mgr.getActiveHeatName());

        // A good feed whose template is not in the scene falls back to stact_original ...
        PublishFeed();
        mgr = StartGraphics("ev1", BSGfxTemplate.Id.stact_original);
        Assert.True(mgr.isModelGood());
        Assert.Contains("Error: can't find template: stab_high_19", TestSetup.TakeLog());
        Assert.Equal(2, mgr.getCurrentTemplateScreens().Count);
        string heatName = mgr.getActiveHeatName();

        // ... and when the feed turns broken (another root, then not XML), the last good data stays on air.
        foreach (string broken in new[] { "<other id=\"ev1\"/>", "<feed id=" })
        {
            File.WriteAllText(S3Feed("ev1"), broken);
            mgr.timeToRefresh();
            TestSetup.StepUntil(() => !mgr.isLoading(), 20);
            Assert.False(mgr.isModelGood());
            Assert.Equal(heatName, mgr.getActiveHeatName());
        }
    }
}
