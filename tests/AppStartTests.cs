using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each app starts as the host starts it: its UI controller on a new GameObject (Awake: createApplication, init,
/// screen controllers), then frames (Start, app.start()) until the first screen is requested. The page prefab is an
/// engine asset, so the log line saying it can't be loaded is where the screen reaches its host.
/// </summary>
public class AppStartTests : System.IDisposable
{
    GameObject __started;

    T Start<T>(string _screen) where T : ISUIController
    {
        TestSetup.TakeLog();
        T ui = TestSetup.StartApp<T>();
        __started = ui.gameObject;
        Assert.True(TestSetup.StepUntil(() => ui.getCurrentScreenName() == _screen, 60), typeof(T).Name + " is on '" + ui.getCurrentScreenName() + "'");
        return ui;
    }

    static void AssertReachedHost(string _screen)
    {
        List<string> log = TestSetup.TakeLog();
        Assert.Contains("Error: [ISUIController] Can't create prefab: ui/pages/" + _screen, log);
        Assert.DoesNotContain(log, l => l.StartsWith("Exception:"));
    }

    // The apps share the engine's one world and the launcher's scene parameters: each test leaves neither behind.
    public void Dispose()
    {
        if (__started != null) Object.Destroy(__started);
        TestSetup.Step();
        BSLauncherApp.SceneParams.Clear();
    }

    [Fact]
    public void OrganizerShowsThePresentationOnceThenSignIn()
    {
        PlayerPrefs.SetInt(BSOrganizerCacheMgr.CACHE_KEY_1ST_EXP, 0);   // a fresh install
        BSOrganizerAppUI ui = Start<BSOrganizerAppUI>(BSAdminAppUI.SCREEN_NAME_PAGE_PRESENTATION);
        AssertReachedHost(BSAdminAppUI.SCREEN_NAME_PAGE_PRESENTATION);

        // the presentation's "next", and every later start, lead to sign-in
        ui.getApp().showSignIn();
        Assert.True(TestSetup.StepUntil(() => ui.getCurrentScreenName() == BSAdminAppUI.SCREEN_NAME_PAGE_SIGNIN, 10));
        AssertReachedHost(BSAdminAppUI.SCREEN_NAME_PAGE_SIGNIN);
    }

    // The launcher starts on its page, and its job: the crew role chosen there is cached and its scene asked for;
    // the judging scene then starts on the judge client for that role. The test plays the engine's part of giving
    // the page its prefab: a launcher view with an empty form, on which the role is chosen.
    [Fact]
    public void LauncherStartsAndItsRoleChoiceStartsTheJudgingAppOnTheJudgeClient()
    {
        BSLauncherAppUI launcher = Start<BSLauncherAppUI>(BSLauncherAppUI.SCREEN_NAME_PAGE_LAUNCHER);
        AssertReachedHost(BSLauncherAppUI.SCREEN_NAME_PAGE_LAUNCHER);
        var page = TestSetup.Screen<BSLauncherController>(launcher, BSLauncherAppUI.SCREEN_NAME_PAGE_LAUNCHER);
        GameObject prefab = new GameObject(BSLauncherAppUI.SCREEN_NAME_PAGE_LAUNCHER);
        GameObject formObject = new GameObject("form");
        formObject.SetActive(false);
        BSForm form = formObject.AddComponent<BSForm>();
        form.m_fields = new BSFormField[0];
        formObject.transform.SetParent(prefab.transform);
        formObject.SetActive(true);
        BSLauncherView view = prefab.AddComponent<BSLauncherView>();
        view.m_form = form;
        page.setView(prefab);
        launcher.reloadCurrentScreen();

        // judge #3 (the form's index is one-based)
        view.setFormValues(new Dictionary<string, string> { { "type", ((int)BSAppData.ModuleType.JudgeManual).ToString() }, { "index", "3" } });
        page.onSubmit();
        TestSetup.Step(2);
        Assert.Equal((int)BSAppData.ModuleType.JudgeManual, launcher.getApp().cache_getJudgeType());
        Assert.Equal(2, launcher.getApp().cache_getJudgeIndex());
        Assert.Equal(BSCrewMember.BuildName((int)BSAppData.ModuleType.JudgeManual, 2), launcher.getApp().cache_getJudgeName());
        Assert.Equal(BSLauncherAppUI.SCENE_JUDGING, UnityEngine.SceneManagement.SceneManager.lastLoaded);
        Assert.DoesNotContain(TestSetup.TakeLog(), l => l.StartsWith("Exception:"));
        Object.Destroy(prefab);
        Object.Destroy(launcher.gameObject);
        TestSetup.Step();

        BSJudgingAppUI ui = Start<BSJudgingAppUI>(BSAdminAppUI.SCREEN_NAME_PAGE_JUDGE_CLIENT);
        AssertReachedHost(BSAdminAppUI.SCREEN_NAME_PAGE_JUDGE_CLIENT);
        Assert.Equal("judge_3", ui.getApp().getJudgeId());
    }

    [Fact]
    public void PriorityStartsOnTheLedPage()
    {
        Start<BSPriorityAppUI>(BSPriorityAppUI.SCREEN_NAME_PAGE_JUDGE_PRIORITY_LED);
        AssertReachedHost(BSPriorityAppUI.SCREEN_NAME_PAGE_JUDGE_PRIORITY_LED);
    }

    [Fact]
    public void GraphicsStartsOnItsPageWithTheDemoEvent()
    {
        BSGFXAppUI ui = Start<BSGFXAppUI>(BSGFXAppUI.SCREEN_NAME_PAGE_JUDGE_GFX);
        AssertReachedHost(BSGFXAppUI.SCREEN_NAME_PAGE_JUDGE_GFX);

        // the event the page hands to its graphics manager is the bundled demo, which loads into a model
        string eventId = ui.getApp().cache_getEventId();
        Assert.Equal("demo", eventId);
        int error = 1;
        BSGfxDataModel model = null;
        BSGfxDataMgr data = new BSGfxDataMgr();
        data.init(ui.getApp().getAws());
        data.loadData(eventId, (int _error, BSGfxDataModel _model) => { error = _error; model = _model; });
        Assert.True(TestSetup.StepUntil(() => model != null, 10));
        Assert.Equal(0, error);
        Assert.Equal("Open Men | " + model.findActiveHeat().getFullName(), model.getActiveHeatFullName());
        Assert.Equal("Alex Demo", model.findRider("demo_p1").getName());
    }

    [Fact]
    public void ReplayRecorderStartsOnItsPageWithItsConfigRead()
    {
        BSReplayAdminUI ui = Start<BSReplayAdminUI>(BSReplayAdminUI.SCREEN_NAME_PAGE_JUDGE_REPLAY);
        AssertReachedHost(BSReplayAdminUI.SCREEN_NAME_PAGE_JUDGE_REPLAY);

        // the default config is written, then read back: its folders are made
        string outPath = ui.getApp().getPathOut();
        Assert.Equal(Path.Combine(Application.persistentDataPath, "video_replay/final/"), outPath);
        Assert.True(Directory.Exists(outPath));
        Assert.True(Directory.Exists(ui.getApp().getPathTmp()));
    }

    [Fact]
    public void ReplayViewerStartsOnItsPageListingTheOutputFolder()
    {
        BSReplayViewerAppUI ui = Start<BSReplayViewerAppUI>(BSReplayViewerAppUI.SCREEN_NAME_PAGE_REPLAY_VIEWER);
        AssertReachedHost(BSReplayViewerAppUI.SCREEN_NAME_PAGE_REPLAY_VIEWER);

        string heat = Path.Combine(Application.persistentDataPath, "video_replay/final/start_test/round_1__heat_2");
        Directory.CreateDirectory(heat);
        File.WriteAllBytes(Path.Combine(heat, "run_1.mp4"), new byte[0]);
        Assert.Contains("start_test", ui.getApp().getEvents());
        Assert.Equal("heat #2", ui.getApp().getHeatsForEvent("start_test")["round_1__heat_2"]);
        Assert.Equal(new List<string> { "run_1.mp4" }, ui.getApp().getRunsForHeat("start_test", "round_1__heat_2"));
    }

    [Fact]
    public void LiveStreamingStartsOnItsPage()
    {
        Start<BSLiveStreamingAppUI>(BSLiveStreamingAppUI.SCREEN_NAME_PAGE_LIVE_STREAMING);
        AssertReachedHost(BSLiveStreamingAppUI.SCREEN_NAME_PAGE_LIVE_STREAMING);
    }
}
