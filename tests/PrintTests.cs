/*
 * Runs the admin app's print paths against fixture events in scenes built in code, then checks
 * what each print leaves behind. The screenshot and social media scenes are assembled inactive and
 * switched on once complete. Each print is started with a completion callback that `Print` waits
 * on by stepping frames. A test then checks the PNG on disk, reading its pixel size from the
 * header, along with the text the sheet shows and whether the sheet was hidden again. The last
 * test covers a null heat, a day with no schedule, an unjudged heat and a scene missing its sheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PrintTests
{
    /// <summary>The organizer scene's screenshot manager with the sheets among its children, hidden, 800x1100 each.</summary>
    static Dictionary<string, BSScreenshotScreen> ScreenshotScene(params Type[] _sheets)
    {
        // Unity runs a component's Awake only once its object is active, so the root stays
        // inactive until the manager and every sheet are in place.
        GameObject root = new GameObject("screenshots");
        root.SetActive(false);
        root.AddComponent<BSScreenshotMgr>();
        var sheets = new Dictionary<string, BSScreenshotScreen>();
        foreach (Type type in _sheets)
        {
            BSScreenshotScreen sheet = (BSScreenshotScreen)EventFixture.Prefab(type, root.transform);
            ((RectTransform)sheet.transform).sizeDelta = new Vector2(800, 1100);
            // Each sheet starts hidden; the sheets that get printed are checked to be hidden again
            // after the capture.
            sheet.gameObject.SetActive(false);
            // Keyed by the sheet's own id, which is the key the tests look it up by; a second
            // sheet with the same id would replace the first.
            sheets[sheet.getId()] = sheet;
        }
        // With no sheet types given, this builds a manager with no sheets, as the last test needs.
        root.SetActive(true);
        return sheets;
    }

    static Dictionary<string, BSScreenshotScreen> AllSheets()
    {
        return ScreenshotScene(typeof(BSScreenshotScreen_schedule), typeof(BSScreenshotScreen_heatResult), typeof(BSScreenshotScreen_heatDraw));
    }

    // Day 1, area 1 starts at 8:00 with a 30 minutes check-in; the final is its first round.
    static BSOrganizerApp ScheduledEvent()
    {
        return EventFixture.Load("surf", EventFixture.JUDGING + ",\"round_schedule_day\":1,\"round_schedule_order\":1,\"round_schedule_area\":1", 3,
            ",\"schedule_starts\":\"1!1!800!30\"");
    }

    static bool Print(Action<Action<bool>> _print)
    {
        // Stays null until the print calls back, so the wait can tell whether an answer has
        // arrived or not.
        bool? ok = null;
        _print(_ok => ok = _ok);
        // The wait lasts at most 20 frames; if no answer comes by then, `ok` is still null and the
        // method returns false, the same as a print that reports failure.
        TestSetup.StepUntil(() => ok != null, 20);
        return ok == true;
    }

    static Vector2 PngSize(string _file)
    {
        byte[] png = File.ReadAllBytes(_file);
        // These four bytes are the start of the PNG signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
        // Per the PNG format, the IHDR chunk's width and height are big-endian 32-bit values at
        // bytes 16 and 20. For example, 800 is stored as 00 00 03 20, which gives 3 << 8 | 0x20 =
        // 800.
        return new Vector2(png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19], png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
    }

    [Fact]
    public void SchedulePrintsAsAPngOfTheSheet()
    {
        ScheduledEvent();
        var sheets = AllSheets();
        // Day 1 and area 1 match the schedule start the fixture gives the event.
        Assert.True(Print(_done => BSAdminAppUI.GetInstance().print_schedule(1, 1, _done)));

        // The file size equals the sizeDelta given to every sheet, so the capture covers the whole
        // sheet.
        Assert.Equal(new Vector2(800, 1100), PngSize(Path.Combine(Application.persistentDataPath, "schedule", "ev1.png")));
        var schedule = (BSScreenshotScreen_schedule)sheets["schedule"];
        Assert.StartsWith("Cup", schedule.m_info.text);
        Assert.False(schedule.gameObject.activeSelf);                            // hidden again once captured
    }

    [Fact]
    public void HeatResultPrintsAsAPngOfTheSheet()
    {
        BSOrganizerApp app = ScheduledEvent();
        var sheets = AllSheets();
        // Heat start for division d1, round r1, as the fixture expects, before any run can be
        // scored.
        EventFixture.Feed(app, BSEventMgtFeedEvent.CreateHeatStart("d1", "r1", 0, 900, 3));
        EventFixture.ScoreRun(app, 0, 0, 6);
        // Rider index 1 scores 7.5 against 6 for index 0, so Rider 2 is expected first in the
        // summary rows.
        EventFixture.ScoreRun(app, 1, 0, 7.5f);
        EventFixture.Finish(app);
        BSEventMgtHeat heat = EventFixture.Heat(app);
        Assert.True(Print(_done => BSAdminAppUI.GetInstance().print_heat(heat, _done)));

        // The file name is the division id plus the heat's full name with its non-alphabetic
        // characters stripped by CleanStringFromNonAlpha.
        string file = Path.Combine(Application.persistentDataPath, "heat_results", "d1_" + ISString.CleanStringFromNonAlpha(heat.getFullName()) + ".png");
        Assert.Equal(new Vector2(800, 1100), PngSize(file));
        var result = (BSScreenshotScreen_heatResult)sheets["heat_result"];
        Assert.Equal(heat.getFullName() + " | Open", result.m_info.text);
        Assert.Contains("Rider 2", result.m_riderSummary[0].text);              // the winner first
        Assert.Contains("Rider 1", result.m_riderSummary[1].text);
    }

    [Fact]
    public void HeatDrawRendersTheDivisionsRounds()
    {
        ScheduledEvent();
        var sheets = AllSheets();
        TestSetup.TakeLog();
        Assert.True(Print(_done => BSAdminAppUI.GetInstance().print_heatDraw("ev1", "d1", _done)));
        // Either separator is accepted, since the logged path may be built with '/' or with the
        // platform's own separator.
        Assert.Contains(TestSetup.TakeLog(), _l => _l.EndsWith("heat_draw" + Path.DirectorySeparatorChar + "d1.png") || _l.EndsWith("heat_draw/d1.png"));
        Assert.False(sheets["heat_draw"].gameObject.activeSelf);
    }

    [Fact]
    public void AnnouncerSheetPrintsTheFlyerOfTheLocale()
    {
        BSOrganizerApp app = ScheduledEvent();
        BSAdminPrintMgr printMgr = new BSAdminPrintMgr(BSAdminAppUI.GetInstance(), app);   // as the admin UI makes it
        string flyer = Path.Combine(Application.streamingAssetsPath, "stact_content", "stact_announcer_sheet_en-us.jpg");
        // The flyer is removed first, so the first print has to log the missing-file error.
        if (File.Exists(flyer)) File.Delete(flyer);
        TestSetup.TakeLog();
        printMgr.print_announcerSheet();
        Assert.Contains(TestSetup.TakeLog(), _l => _l.StartsWith("Error: Error, the file ") && _l.Contains("stact_announcer_sheet_en-us.jpg"));

        Directory.CreateDirectory(Path.GetDirectoryName(flyer));
        // One byte is enough here: the test needs only the file to exist, so the print gets past
        // the existence check to the device print step.
        File.WriteAllBytes(flyer, new byte[] { 1 });
        try
        {
            printMgr.print_announcerSheet();
            List<string> log = TestSetup.TakeLog();
            Assert.DoesNotContain(log, _l => _l.Contains("doesn't exist"));
            Assert.Contains(log, _l => _l.Contains("how to print from this device"));   // this machine has no printer command
        }
        finally { File.Delete(flyer); }
    }

    /// <summary>
    /// The social media scene: the generator (header, titles) with its three screens, and the chart materials, one per style.
    /// </summary>
    static BSSocialMediaGenerator SocialMediaScene()
    {
        GameObject root = new GameObject("social_media");
        root.SetActive(false);
        BSStatUIChartMaterials materials = (BSStatUIChartMaterials)EventFixture.Prefab(typeof(BSStatUIChartMaterials), root.transform, 0);
        // One material configuration is built for each value of the Style enum, so a chart in any
        // style finds its material.
        materials.m_configurations = Enum.GetValues(typeof(BSStatUIChartMaterialConfiguration.Style)).Cast<BSStatUIChartMaterialConfiguration.Style>()
            .Select(_style => { var c = (BSStatUIChartMaterialConfiguration)EventFixture.Prefab(typeof(BSStatUIChartMaterialConfiguration), root.transform, 0); c.m_style = _style; return c; }).ToArray();
        BSSocialMediaGenerator generator = (BSSocialMediaGenerator)EventFixture.Prefab(typeof(BSSocialMediaGenerator), root.transform);
        // The order matters: the tests reach the summary, heat-win and rivalry screens at indexes
        // 0, 1 and 2.
        generator.m_screens = new[] { typeof(BSSocialMediaScreen_stats_summary), typeof(BSSocialMediaScreen_stats_multi_heatWin), typeof(BSSocialMediaScreen_stats_multi_rivalry) }
            .Select(_type => (BSSocialMediaScreen)EventFixture.Prefab(_type, generator.transform)).ToArray();
        root.SetActive(true);
        return generator;
    }

    [Fact]
    public void SocialMediaPostsForEachType()
    {
        EventFixture.Load("surf", EventFixture.JUDGING, 2);
        BSSocialMediaGenerator generator = SocialMediaScene();
        // Two riders' heat stats (u1 beat u2 3 times in 4), and u1's event stats, for the Coastal Wave League in 2019.
        BSDataRequest request = BSDataRequest.CreateStatsMulti(new List<string> { "u1", "u2" }, "surf", "heat_result", "y_2019", "o_selvenia", "all", "all");
        BSDataRequestResponse data = new BSDataRequestResponse();
        data.setUsers(new List<BSUser> { new BSUser(new JSONObject("{\"id\":\"u1\",\"name\":\"Ana\"}")), new BSUser(new JSONObject("{\"id\":\"u2\",\"name\":\"Bea\"}")) });
        // The rivalry field is a JSON string inside the JSON, hence the escaped quotes; it gives
        // u1 3 wins and 1 loss against u2.
        data.addStatsData(new BSStatsData(new JSONObject("{\"data_type\":\"heat_result\",\"user_id\":\"u1\",\"sum\":20,\"sum_rank_1\":5,\"advance_rate\":62.4," +
            "\"rivalry\":\"{\\\"u2\\\":{\\\"w\\\":3,\\\"l\\\":1}}\"}")));
        data.addStatsData(new BSStatsData(new JSONObject("{\"data_type\":\"heat_result\",\"user_id\":\"u2\",\"sum\":10,\"sum_rank_1\":1}")));

        generator.generate("stats_multi_heatwin", request, data);
        Assert.Equal("TOP 3 HEAT WINS", generator.m_titleMain.text);
        Assert.Equal("Coastal Wave League / 2019", generator.m_titleSub1.text);
        var heatWins = (BSSocialMediaScreen_stats_multi_heatWin)generator.m_screens[1];
        Assert.True(heatWins.gameObject.activeSelf);
        // Generating a post shows only its own screen, so the summary screen stays hidden.
        Assert.False(generator.m_screens[0].gameObject.activeSelf);
        Assert.Equal("Ana", heatWins.m_riders[0].m_name.text);
        Assert.Equal("25", heatWins.m_riders[0].m_pourcentage.text);              // 5 wins in 20 heats

        generator.generate("stats_multi_rivalry", request, data);
        var rivalry = (BSSocialMediaScreen_stats_multi_rivalry)generator.m_screens[2];
        Assert.True(rivalry.gameObject.activeSelf);
        // The left record is u1's wins against u2, then its losses.
        Assert.Equal("3 - 1", rivalry.m_rivalry.m_recordLeft.text);

        // The event stats are added only now, just before the summary that reads them; the two
        // multi-rider posts above use the heat stats alone.
        data.addStatsData(new BSStatsData(new JSONObject("{\"data_type\":\"event_result\",\"user_id\":\"u1\",\"sum\":4,\"sum_rank_1\":2,\"rank_avg\":3.46}")));
        generator.generate("stats_summary", request, data);
        var summary = (BSSocialMediaScreen_stats_summary)generator.m_screens[0];
        Assert.True(summary.gameObject.activeSelf);
        Assert.Equal("Ana", generator.m_titleMain.text);
        Assert.Equal("5 / 20", summary.m_heatWins.m_values.text);
        Assert.Equal("2 / 4", summary.m_eventWins.m_values.text);
        // The 3.46 average rank is shown to one decimal place, and the 62.4 advance rate below is
        // shown as a whole percentage.
        Assert.Equal("3.5", summary.m_rankValue.text);
        Assert.Equal("62%", summary.m_rateValue.text);
    }

    [Fact]
    public void NothingToPrintOrNoSheet()
    {
        ScheduledEvent();
        AllSheets();
        BSAdminAppUI ui = BSAdminAppUI.GetInstance();
        // A null heat answers false rather than leaving the callback unanswered.
        Assert.False(Print(_done => ui.print_heat(null, _done)));
        Assert.False(Print(_done => ui.print_schedule(2, 1, _done)));                // no schedule that day

        // A heat that is not judged gives the result sheet nothing to show: no file.
        BSOrganizerApp app = EventFixture.Load("mtb", "\"scoring_type\":\"timing\"", 2);
        BSEventMgtHeat race = EventFixture.Heat(app);
        string raceFile = Path.Combine(Application.persistentDataPath, "heat_results", "d1_" + ISString.CleanStringFromNonAlpha(race.getFullName()) + ".png");
        if (File.Exists(raceFile)) File.Delete(raceFile);
        // The print still answers true, but the assertion after it shows that no file is written.
        Assert.True(Print(_done => ui.print_heat(race, _done)));
        Assert.False(File.Exists(raceFile));

        // A scene without the sheet: logged, no file, and the print still answers.
        ScheduledEvent();
        // The scene is rebuilt with no sheets, so the schedule print has nothing to capture.
        ScreenshotScene();
        string file = Path.Combine(Application.persistentDataPath, "schedule", "ev1.png");
        if (File.Exists(file)) File.Delete(file);
        TestSetup.TakeLog();
        // Even without a sheet the callback reports true, and only the log records the missing
        // screen.
        Assert.True(Print(_done => BSAdminAppUI.GetInstance().print_schedule(1, 1, _done)));
        Assert.Contains("Error: [BSScreenshotMgr] Can't find screenshot screen: schedule", TestSetup.TakeLog());
        Assert.False(File.Exists(file));
    }
}
