/*
 * Runs the Organizer app's data operations end to end against the backend held in Amazon.Backend.
 * The constructor resets stored data, starts the app through its UI, hands it a network manager
 * and waits for its first screen. Each test then calls the app's callback-style methods and blocks
 * on them through Wait, which steps engine frames until the answer arrives. Tests also read or
 * seed Amazon.Backend records directly, to check what was stored or to supply records the app only
 * reads. Most tests begin with SignedInOrganizer, which chains SignUp and ConfirmEmail so each
 * gets a fresh user and organization; Dispose destroys the engine objects and clears the data
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The Organizer's data jobs (part D): each through the app as BSOrganizerAppUI creates it, its repositories and
/// the backend stand-in, stored and read back.
/// </summary>
public class OrganizerDataTests : IDisposable
{
    /// <summary>
    /// Set once in the constructor; xUnit builds a new instance of the class for each test, so
    /// every test gets its own running app.
    /// </summary>
    readonly BSOrganizerAppUI ui;
    readonly BSOrganizerApp app;

    /// <summary>
    /// The steps run in order: data reset, app start, network manager handed over, first screen
    /// awaited, log drained. Each later step depends on the one before it.
    /// </summary>
    public OrganizerDataTests()
    {
        // Clears stored data before the app starts, so the app's first reads see an empty store
        // and not records left by an earlier test.
        TestSetup.ResetData();
        ui = TestSetup.StartApp<BSOrganizerAppUI>();
        app = ui.getApp();
        // The scene hands its network manager to the app (m_networkMgr); here it is made and handed over as createApplication does.
        ui.m_networkMgr = new UnityEngine.GameObject("network").AddComponent<BSJudgingNetworkMgr>();
        // The same manager object sits on the UI field and in the app. Dispose reaches it again
        // through ui.m_networkMgr to destroy its game object.
        app.initJudgingMgr(ui.m_networkMgr);
        // Allows up to 3000 frames for the first screen. An empty or null screen name means the
        // app's startup flow has not shown anything yet.
        Assert.True(TestSetup.StepUntil(() => !string.IsNullOrEmpty(ui.getCurrentScreenName()), 3000), "the app shows no first screen");
        // Drains the startup log, so later checks on the log (no "Exception" lines) only see lines
        // written during the test itself.
        TestSetup.TakeLog();
    }

    /// <summary>
    /// Teardown for each test. It destroys the two engine objects the constructor made, lets a
    /// frame run, then clears the data.
    /// </summary>
    public void Dispose()
    {
        // The network object is destroyed through its game object. It was created outside the
        // app's UI object, so destroying the UI alone would leave it alive.
        UnityEngine.Object.Destroy(ui.m_networkMgr.gameObject);
        UnityEngine.Object.Destroy(ui.gameObject);
        // The engine's Object.Destroy takes effect at the end of the current frame, so one step is
        // needed for the objects to actually go away before the data reset.
        TestSetup.Step();
        // Leaves the store empty for whichever test runs next. This is on top of the reset in the
        // constructor.
        TestSetup.ResetData();
    }

    // ------------------------------------------------------------ helpers: wait for a callback through engine frames

    static T Wait<T>(Action<Action<T>> _call)
    {
        // The flag and the result are captured by the callback below. The callback may run during
        // the frames StepUntil advances, or straight away inside _call.
        bool done = false;
        T result = default(T);
        // If the callback fires more than once, the last value is kept. The first call is what
        // ends the wait.
        _call(r => { result = r; done = true; });
        // On a timeout after 3000 frames, the failure message carries the whole pending log, so
        // the app's own error lines show up in the test output.
        Assert.True(TestSetup.StepUntil(() => done, 3000), "no answer; log:\n" + string.Join("\n", TestSetup.TakeLog()));
        // Returns default(T) only if the assertion above did not fail, which means the callback
        // delivered the value.
        return result;
    }

    /// <summary>
    /// Adapter for two-argument callbacks such as signIn's (error code, id). It packs the pair into
    /// a tuple and reuses the single-value Wait.
    /// </summary>
    static (T1, T2) Wait<T1, T2>(Action<Action<T1, T2>> _call)
    {
        // For example, signIn answering (0, "x") becomes the tuple (0, "x"), which callers
        // deconstruct as var (error, firebaseId).
        return Wait<(T1, T2)>(cb => _call((a, b) => cb((a, b))));
    }

    /// <summary>
    /// Builds a string dictionary from alternating keys and values. For example, D("name", "Open",
    /// "use_tours", "1") gives {name: Open, use_tours: 1}.
    /// </summary>
    static Dictionary<string, string> D(params string[] _kv)
    {
        var d = new Dictionary<string, string>();
        // An odd count of arguments throws at _kv[i + 1] on the last key. A repeated key keeps its
        // later value.
        for (int i = 0; i < _kv.Length; i += 2) d[_kv[i]] = _kv[i + 1];
        return d;
    }

    // A form page's view, made as the engine makes it (its form without field widgets, all fields at once) and handed
    // to the page's controller.
    T FormView<T>(string _screen) where T : BSAppScreenPageFormView
    {
        // The view is named after the screen, the same name the controller lookup below uses.
        var prefab = new UnityEngine.GameObject(_screen);
        // The object is inactive while its components are added. Unity runs Awake and OnEnable
        // only on activation, so m_form and its settings are in place before the view's own
        // start-up code sees them.
        prefab.SetActive(false);
        T view = prefab.AddComponent<T>();
        view.m_form = prefab.AddComponent<BSForm>();
        // An empty field array means no field widgets. The form values are then set and read
        // through the view itself (setFormValues, getFormValues).
        view.m_form.m_fields = new BSFormField[0];
        view.m_stepByStep = false;
        // Activation runs the view's start-up with the form already assigned.
        prefab.SetActive(true);
        // Hands the prefab to the screen's controller so that, once the page is shown, it works on
        // this view and not on an engine asset.
        TestSetup.Screen<ISUIScreenController>(ui, _screen).setView(prefab);
        return view;
    }

    // Sign-up as the sign-up screen runs it, up to the confirm-email page that the session start shows.
    void SignUp(string _email, string _orgName, string _password = "secret1")
    {
        // Sign-up runs in this order: the email and organization name are checked as free (0), an
        // auth account is made and gives the id, and the organization and user records are then
        // made under that id with the sport "surf".
        Assert.Equal(0, Wait<int>(cb => app.appUserAdmin_checkEmailAndOrg(_email, _orgName, cb)));
        var (error, firebaseId) = Wait<int, string>(cb => app.signUp(_email, _password, cb));
        Assert.Equal(0, error);
        Assert.Equal(0, Wait<int>(cb => app.appUserAdmin_createOrgAndUser(firebaseId, "Ann Organizer", _email, _orgName, "surf", cb)));
        // Starting the session with true after a fresh sign-up leads to the confirm-email page,
        // because the email is not confirmed yet.
        app.startSession(firebaseId, _email, _password, true);
        Assert.True(TestSetup.StepUntil(() => ui.getCurrentScreenName() == BSAdminAppUI.SCREEN_NAME_PAGE_SIGNUP_CONFIRM_EMAIL, 3000));
        // Confirmation comes later through ConfirmEmail, using the code kept in the app-user
        // record.
        Assert.False(app.isUserEmailConfirmed());
    }

    // The code the backend mailed (its stand-in keeps it with the app user).
    static string EmailCode(string _email)
    {
        // Single throws when no record or several records carry this email. Callers therefore
        // build unique addresses from a GUID. The code is read as text whatever type it was stored
        // as.
        return Amazon.Backend.All("appuser").Single(u => (string)u["email"] == _email)["email_code"].ToString();
    }

    // The confirm-email screen's step; answers the organization made at sign-up once home is shown.
    string ConfirmEmail(string _email)
    {
        // Reads the current code at call time, so after a resend it picks up the newest one.
        Assert.Equal(0, Wait<int>(cb => app.appUserAdmin_verifyEmail(_email, EmailCode(_email), cb)));
        Assert.True(app.isUserEmailConfirmed());
        // Home loads the active organization. The wait below ends once the app reports a non-empty
        // organization id, which is then returned.
        app.showHome();
        Assert.True(TestSetup.StepUntil(() => app.getIdOrganization() != "", 3000), "no active organization");
        return app.getIdOrganization();
    }

    string SignedInOrganizer()
    {
        // Guid "N" format is 32 hex digits without dashes, and the first 8 make the address unique
        // per test. This keeps EmailCode's Single lookup from meeting an earlier user.
        string email = "org" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.org";
        SignUp(email, "Surf Club");
        return ConfirmEmail(email);
    }

    // ------------------------------------------------------------ sign up, sign in, confirm email, session

    [Fact]
    public void SignUpConfirmEmailThenSignInStartsTheSession()
    {
        // Built unique for the same reason as in SignedInOrganizer, since this test signs in again
        // later with the same email.
        string email = "ann" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.org";
        string orgName = "Surf Club";
        SignUp(email, orgName);
        // A refused code leaves the email unconfirmed; the code is sent again, and that one confirms it.
        Assert.NotEqual(0, Wait<int>(cb => app.appUserAdmin_verifyEmail(email, "000000", cb)));
        // A rejected code changes nothing. The confirmed flag is still false.
        Assert.False(app.isUserEmailConfirmed());
        // Resending returns 0. ConfirmEmail then reads whatever code the record holds at that
        // moment, so the resent code is the one used.
        Assert.Equal(0, Wait<int>(cb => app.appUserAdmin_resendEmailCode(email, cb)));
        string orgId = ConfirmEmail(email);
        // The organization made at sign-up is read back with the name given to SignUp.
        Assert.Equal(orgName, Wait<BSOrganization>(cb => app.organization_getInfo(orgId, true, cb)).getName());
        // The new user administers exactly the one organization made at sign-up.
        Assert.Equal(1, app.getNbAdminOrgs());

        app.signOut();
        // Both conditions must hold together: the signed-in flag cleared and the sign-in page
        // shown.
        Assert.True(TestSetup.StepUntil(() => !app.isUserSignedIn() && ui.getCurrentScreenName() == BSAdminAppUI.SCREEN_NAME_PAGE_SIGNIN, 3000));

        // A wrong password fails with -3, the code the sign-in screen shows as a password error.
        Assert.Equal(-3, Wait<int, string>(cb => app.signIn(email, "wrong", cb)).Item1);
        // The failed sign-in leaves the user signed out. The first element of the answer tuple
        // carries the -3.
        Assert.False(app.isUserSignedIn());

        // The same password as at sign-up, since SignUp's default is "secret1".
        var (error, firebaseId) = Wait<int, string>(cb => app.signIn(email, "secret1", cb));
        Assert.Equal(0, error);
        // This time the session is started with false. With the email already confirmed, it lands
        // on the event list instead of the confirm-email page.
        app.startSession(firebaseId, email, "secret1", false);
        Assert.True(TestSetup.StepUntil(() => ui.getCurrentScreenName() == BSAdminAppUI.SCREEN_NAME_PAGE_ADMIN_EVENT_LIST, 3000));
        Assert.True(app.isUserSignedIn() && app.isUserEmailConfirmed());
        // The selected organization is cached from the session and equals the one created at
        // sign-up.
        Assert.Equal(orgId, app.cache_getSelectedOrg());
        Assert.Equal(email, app.cache_getAuthEmail());
        Assert.Equal("", app.cache_getAuthPassword());      // not to be remembered, the password is not kept
    }

    // ------------------------------------------------------------ organizations and their settings

    [Fact]
    public void OrganizationsAreListedReadAndEdited()
    {
        string orgId = SignedInOrganizer();

        // The method group fits Wait's Action<Action<T>> parameter directly, because the listing
        // call takes only the callback.
        List<BSOrganization> orgs = Wait<List<BSOrganization>>(app.admin_getListOfOrganizations);
        // The fresh user administers exactly one organization, the one from sign-up.
        Assert.Equal(orgId, Assert.Single(orgs).getId());

        // An edit that sends a validation and a payment account stores the rest only: validation is the platform's to
        // give, and until its record says so, the active organization's gate (participants, public events) stays shut.
        Assert.Equal(0, Wait<int>(cb => app.admin_editOrganizer(orgId, D("description", "Waves all year", "use_tours", "1", "is_validated", "1", "stripe_user_id", "acct_1"), cb)));
        // Read back with the same flag used elsewhere in these tests.
        BSOrganization org = Wait<BSOrganization>(cb => app.organization_getInfo(orgId, true, cb));
        Assert.Equal("Waves all year", org.getDescription());
        // The sport set at sign-up ("surf") is still there after the edit, which did not send it.
        Assert.Equal("surf", org.getSports());
        Assert.True(org.useTours());
        // Neither the validation flag nor the payment account from the edit was stored. Both still
        // read false.
        Assert.False(org.isValidated() || org.isConnectedToStripe());
        // reloadCurrentOrganization takes a plain completion action, so the lambda adapts it to
        // Wait's bool callback. The true value only marks that it finished.
        Wait<bool>(cb => app.reloadCurrentOrganization(orgId, () => cb(true)));
        Assert.False(app.currentOrganizationIsValidated());
        // The app would not store the validation, so the test writes is_validated straight into
        // the backend record and then reloads.
        var record = Amazon.Backend.Load("organization", orgId);
        record["is_validated"] = 1;
        Amazon.Backend.Store("organization", record);
        Wait<bool>(cb => app.reloadCurrentOrganization(orgId, () => cb(true)));
        // After the reload, the app's gate follows the record's flag.
        Assert.True(app.currentOrganizationIsValidated());
    }

    [Fact]
    public void AgeClassesAndDivisionTemplatesAreAddedEditedAndDeleted()
    {
        string orgId = SignedInOrganizer();

        // Adds an age class with code "mas". The record gets its own id, separate from the code.
        Assert.Equal(0, Wait<int>(cb => app.org_addAgeClass(orgId, "mas", "Masters", cb)));
        // Single also checks that no other age class exists for this new organization.
        BSOrganizationDivision ageClass = Assert.Single(Wait<List<BSOrganizationDivision>>(cb => app.org_getAgeClasses(orgId, cb)));
        Assert.Equal("mas", ageClass.getAgeClassId());
        // Renaming goes by the record id, not by the code.
        Assert.Equal(0, Wait<int>(cb => app.org_editAgeClassName(ageClass.getId(), "Masters 30+", cb)));
        // Both dictionaries are keyed by the age-class record id. One maps to display names, the
        // other to codes ("mas").
        var (names, codes) = Wait<Dictionary<string, string>, Dictionary<string, string>>(cb => app.org_getAgeClassesToDictionary(orgId, cb));
        Assert.Equal("Masters 30+", names[ageClass.getId()]);
        Assert.Equal("mas", codes[ageClass.getId()]);
        // After deletion the organization has no age classes left.
        Assert.Equal(0, Wait<int>(cb => app.org_deleteAgeClass(ageClass.getId(), cb)));
        Assert.Empty(Wait<List<BSOrganizationDivision>>(cb => app.org_getAgeClasses(orgId, cb)));

        // A template belongs to the organization given to the constructor. Its values, including a
        // generated id, come from setValues and getValues.
        var tpl = new BSOrganizationTplDivision(orgId);
        tpl.setValues(D("name", "Open Men", "id_sport", "surf", "ageclass_gender", "man", "ageclass_age_min", "0", "ageclass_age_max", "99"));
        // Stored from the template's values, including the id made locally.
        Assert.Equal(0, Wait<int>(cb => app.org_addTplDivision(tpl.getValues(), cb)));
        BSOrganizationTplDivision stored = Assert.Single(Wait<List<BSOrganizationTplDivision>>(cb => app.org_getListTplDivision(orgId, cb)));
        Assert.Equal("Open Men", stored.getInternalName());
        // The stored sport text "surf" comes back as the enum value.
        Assert.Equal(BSApp.Sport.surf, stored.getSport());
        // A partial edit: only the name changes.
        Assert.Equal(0, Wait<int>(cb => app.org_editTplDivision(stored.getId(), D("name", "Open"), cb)));
        // After the edit, getDivisionName reads the new name.
        Assert.Equal("Open", Wait<List<BSOrganizationTplDivision>>(cb => app.org_getListTplDivision(orgId, cb))[0].getDivisionName());
        Assert.Equal(0, Wait<int>(cb => app.org_deleteTplDivision(stored.getId(), cb)));
        // Deleting the only template leaves the list empty.
        Assert.Empty(Wait<List<BSOrganizationTplDivision>>(cb => app.org_getListTplDivision(orgId, cb)));

        // One template through the add page, its organization age class chosen on the form: the page stores the
        // class's universal id as the division. Opened from home, the page has no screen to go back to once saved.
        Assert.Equal(0, Wait<int>(cb => app.org_addAgeClass(orgId, "mas", "Masters", cb)));
        // Re-added so the form can pick it. This is the record id, which the page must turn into a
        // division code.
        string ageClassId = Assert.Single(Wait<List<BSOrganizationDivision>>(cb => app.org_getAgeClasses(orgId, cb))).getId();
        // The view must be in place before the page is shown, so the controller works on it.
        var view = FormView<BSOrgTplDivisionAddView>(BSAdminAppUI.SCREEN_NAME_PAGE_ORG_TPL_DIVISION_ADD);
        ui.showPage_org_tplDivision_add(orgId);
        // The page has filled its form once any form value is present.
        Assert.True(TestSetup.StepUntil(() => view.getFormValues().Count > 0, 3000));
        // The form names the age class by its record id (id_org_ageclass), not by its code.
        view.setFormValues(D("name", "Masters", "id_sport", "surf", "id_org_ageclass", ageClassId));
        // Submitting runs the page's save. The wait below watches the backend table for the new
        // record.
        view.onFormSubmit();
        Assert.True(TestSetup.StepUntil(() => Amazon.Backend.All("org_tpldivision").Any(), 3000));
        // The stored division id is the class code "mas", not the record id put on the form.
        Assert.Equal("mas", Assert.Single(Wait<List<BSOrganizationTplDivision>>(cb => app.org_getListTplDivision(orgId, cb))).getDivisionId());
    }

    [Fact]
    public void HeatDrawTemplatesAndRewardsAreAddedEditedAndDeleted()
    {
        string orgId = SignedInOrganizer();

        // A public judging template. is_public "1" puts it among the templates found without an
        // organization.
        var tpl = new BSOrganizationTplHeatDraw(orgId);
        tpl.setValues(D("name", "Sixteen", "description", "16 riders, 4 rounds", "scoring_type", "judging", "is_public", "1"));
        Assert.Equal(0, Wait<int>(cb => app.org_addTplHeatDraw(tpl.getValues(), cb)));
        // The optional description is stored and read back with the template.
        BSOrganizationTplHeatDraw stored = Assert.Single(Wait<List<BSOrganizationTplHeatDraw>>(cb => app.org_getListTplHeatDraw(orgId, cb)));
        Assert.Equal("16 riders, 4 rounds", stored.getDescription());
        Assert.True(stored.isPublic());
        // The rename is what the public search below finds.
        Assert.Equal(0, Wait<int>(cb => app.org_editTplHeatDraw(stored.getId(), D("name", "Sixteen B"), cb)));
        var timing = new BSOrganizationTplHeatDraw(orgId);
        timing.setValues(D("name", "Time trial", "scoring_type", "timing", "is_public", "0"));
        // A private timing template for the same organization.
        Assert.Equal(0, Wait<int>(cb => app.org_addTplHeatDraw(timing.getValues(), cb)));
        // The draw editor's search, as its popup sends it: the public templates (no organization named) or the
        // organization's own, of the round's scoring type.
        Assert.Equal("Sixteen B", Assert.Single(Wait<List<BSOrganizationTplHeatDraw>>(cb => app.org_findTplHeatDraw("", true, "judging", cb))).getName());
        // The public search for timing finds nothing, because the only timing template is private.
        Assert.Empty(Wait<List<BSOrganizationTplHeatDraw>>(cb => app.org_findTplHeatDraw("", true, "timing", cb)));
        // Searching the organization's own templates finds the private timing one.
        Assert.Equal("Time trial", Assert.Single(Wait<List<BSOrganizationTplHeatDraw>>(cb => app.org_findTplHeatDraw(orgId, false, "timing", cb))).getName());
        Assert.Equal(0, Wait<int>(cb => app.org_deleteTplHeatDraw(stored.getId(), cb)));
        // Deleting the public template leaves only the timing one in the organization's list.
        Assert.Equal("Time trial", Assert.Single(Wait<List<BSOrganizationTplHeatDraw>>(cb => app.org_getListTplHeatDraw(orgId, cb))).getName());

        var reward = new BSOrganizationReward(orgId);
        reward.setValues(D("name", "Pro points", "type", "0"));
        // Points are added out of order: 600, 1000, 800.
        foreach (int points in new[] { 600, 1000, 800 }) reward.addReward(points);
        Assert.Equal(0, Wait<int>(cb => app.org_addReward(reward.getValues(), cb)));
        BSOrganizationReward storedReward = Assert.Single(Wait<List<BSOrganizationReward>>(cb => app.org_getListReward(orgId, cb)));
        // They come back in descending order, 1000, 800, 600, whatever order they were added in.
        Assert.Equal(new[] { 1000, 800, 600 }, storedReward.getRewards().Select(r => r.getValue()));
        Assert.Equal(0, Wait<int>(cb => app.org_editReward(storedReward.getId(), D("name", "Pro points 2024"), cb)));
        // The rewards list is a dictionary from reward id to name, so the renamed value is found
        // under the stored id.
        Assert.Equal("Pro points 2024", Wait<Dictionary<string, string>>(cb => app.admin_getListOfRewards(cb))[storedReward.getId()]);
        Assert.Equal(0, Wait<int>(cb => app.org_deleteReward(storedReward.getId(), cb)));
        // After deletion no reward remains for the organization.
        Assert.Empty(Wait<List<BSOrganizationReward>>(cb => app.org_getListReward(orgId, cb)));
    }

    // ------------------------------------------------------------ events and their divisions

    // An event as the event-add screen sends it (tour: the tour-add screen), made with one division when given. Its id
    // is the organization's, the start day's and a random letter: two events of one organization on the same day may
    // draw the same id (the add screen then asks for another), so each starts on a day of its own.
    string AddEvent(string _orgId, string _name, bool _isTour = false, BSAgeClass.Gender? _divisionGender = null, int _day = 1)
    {
        // Tours and events share BSOrganizationEvent, so one path sets values and reads the id for
        // both.
        BSOrganizationEvent item = _isTour ? (BSOrganizationEvent)new BSTour(_orgId, false) : new BSEvent(_orgId, false);
        // The day is printed with two digits and the end falls on the next day. For example, _day
        // 8 gives a start on day 08 and an end on day 09.
        item.setValues(D("name", _name, "date_start", "2024-06-" + _day.ToString("00") + " 08:00:00", "date_end", "2024-06-" + (_day + 1).ToString("00") + " 18:00:00"));
        Dictionary<string, string> values = item.getValues();
        // The id is generated when the values are set. It is read here before the event is stored,
        // so the division below can point to it.
        string id = values["id"];
        // A division is made only when a gender is given, for ages 0 to 99, with the sport surf.
        BSEventDivision division = _divisionGender == null ? null : new BSEventDivision(id, BSApp.Sport.surf, _divisionGender.Value, 0, 99, false);
        // The tour flag and the optional division go with the add call. A null division adds the
        // event alone.
        Assert.Equal(0, Wait<int>(cb => app.admin_addEvent(values, cb, _isTour, division)));
        return id;
    }

    [Fact]
    public void EventsAreAddedFoundEditedGivenAStatusAndDeleted()
    {
        string orgId = SignedInOrganizer();
        // The first event starts on the default day 1.
        string eventId = AddEvent(orgId, "Spring Pro");
        // The second starts on day 8, so its id cannot collide with the first's.
        string otherId = AddEvent(orgId, "Summer Open", _day: 8);

        List<BSEvent> found = Wait<List<BSEvent>>(cb => app.admin_getListOfEvents(cb));
        // The comparison ignores order, since the listing order is not what this test checks.
        Assert.Equal(new[] { eventId, otherId }.OrderBy(x => x), found.Select(e => e.getId()).OrderBy(x => x));

        Assert.Equal(0, Wait<int>(cb => app.admin_editEvent(eventId, D("name", "Spring Pro 2024", "info_where", "North beach", "spot_id", "3"), cb)));
        // Read again after the edit, which also sent the spot id "3".
        BSEvent ev = Wait<BSEvent>(cb => app.event_getInfo(eventId, true, true, cb));
        Assert.Equal("Spring Pro 2024", ev.getName());
        // The event belongs to the organization of the signed-in user.
        Assert.Equal(orgId, ev.getOrganizationId());
        // Its UTC start, 08:00, is 18:00 at its spot, Bells Beach, on Australian winter time.
        Assert.Equal(new DateTime(2024, 6, 1, 18, 0, 0), ev.getDateStart());

        // The status goes to the event and its division; the live filter keeps the unfinished events.
        BSEventDivision division = new BSEventDivision(eventId, BSApp.Sport.surf, BSAgeClass.Gender.man, 0, 99, false);
        // The division's values carry its id, which the status change below uses.
        Assert.Equal(0, Wait<int>(cb => app.admin_addEventDivision(division.getValues(), cb)));
        Assert.Single(Wait<List<BSEventDivision>>(cb => app.event_getDivisions(eventId, true, true, cb)));
        // Sets a finished status and its validated sub-status, with an empty text, on the event
        // and the division together. The answer is the event.
        BSEvent status = Wait<BSEvent>(cb => app.event_editStatus(eventId, division.getId(), BSDelegationStatus.STATUS_FINISHED, BSDelegationStatus.STATUS_SUB_FINISHED_VALIDATED, "", cb));
        Assert.NotNull(status);
        // The division itself now reads as finished.
        Assert.True(Assert.Single(Wait<List<BSEventDivision>>(cb => app.event_getDivisions(eventId, true, true, cb))).isFinished());
        // The live filter leaves out the finished event, so only the other one remains.
        Assert.Equal(new[] { otherId }, Wait<List<BSEvent>>(cb => app.admin_getListOfEvents(cb, BSAdminEventsController.FILTER_LIVE)).Select(e => e.getId()));
        // The finished filter returns just the event that was given the finished status.
        Assert.Equal(new[] { eventId }, Wait<List<BSEvent>>(cb => app.admin_getListOfEvents(cb, BSAdminEventsController.FILTER_FINISHED)).Select(e => e.getId()));

        Assert.Equal(0, Wait<int>(cb => app.admin_deleteEvent(otherId, cb)));
        // After deletion, reading the event answers null and not an error.
        Assert.Null(Wait<BSEvent>(cb => app.event_getInfo(otherId, false, true, cb)));
        // One event is left for the organization.
        Assert.Single(Wait<List<BSEvent>>(cb => app.admin_getListOfEvents(cb)));

        // Events to import come from the organization's federation (seeded: the app never makes them).
        Amazon.Backend.Store("events_toimport", new Newtonsoft.Json.Linq.JObject { { "id", "fed-42" }, { "id_organization", orgId }, { "name", "Federation Cup" } });
        // The import list reads the record seeded for this organization's id.
        Assert.Equal("Federation Cup", Assert.Single(Wait<List<BSEvent>>(cb => app.events_getListToImport(orgId, cb))).getName());
    }

    [Fact]
    public void DivisionsAreAddedOneOrManyEditedAndDeleted()
    {
        string orgId = SignedInOrganizer();
        // Made with a woman's division, so the event starts with one division.
        string eventId = AddEvent(orgId, "Spring Pro", false, BSAgeClass.Gender.woman);
        BSEventDivision made = Assert.Single(Wait<List<BSEventDivision>>(cb => app.event_getDivisions(eventId, true, true, cb)));
        // The gender given to AddEvent is kept on the division.
        Assert.Equal(BSAgeClass.Gender.woman, made.getDivisionInfo().getGender());

        var tpl = new BSOrganizationTplDivision(orgId);
        tpl.setValues(D("name", "Juniors", "id_sport", "surf", "ageclass_gender", "coed", "ageclass_age_min", "0", "ageclass_age_max", "17"));
        // Two divisions: one from the Juniors template and one from an empty template of the same
        // organization.
        var manyDivisions = new List<BSDivisionObjectStatus> { new BSEventDivision(eventId, tpl), new BSEventDivision(eventId, new BSOrganizationTplDivision(orgId)) };
        Assert.Equal(0, Wait<int>(cb => app.admin_addEventDivisionMulti(eventId, manyDivisions, cb)));
        List<BSEventDivision> divisions = Wait<List<BSEventDivision>>(cb => app.event_getDivisions(eventId, true, true, cb));
        // Three in all: the one made with the event plus the two added together.
        Assert.Equal(3, divisions.Count);
        // Each division's id is made locally and kept when stored, so the list can be matched
        // against manyDivisions.
        Assert.Contains(divisions, d => d.getDivisionName() == "Juniors" && d.getId() == manyDivisions[0].getId());

        var one = new BSEventDivision(eventId, BSApp.Sport.surf, BSAgeClass.Gender.man, 0, 99, false);
        Assert.Equal(0, Wait<int>(cb => app.admin_addEventDivision(one.getValues(), cb)));
        // The division is renamed by its id. Only the name changes.
        Assert.Equal(0, Wait<int>(cb => app.admin_editEventDivision(one.getId(), D("name", "Open Men"), cb)));
        // The division is picked by id, since the event now has four divisions.
        BSEventDivision edited = Wait<List<BSEventDivision>>(cb => app.event_getDivisions(eventId, true, true, cb)).Single(d => d.getId() == one.getId());
        Assert.Equal("Open Men", edited.getDivisionName());

        Assert.Equal(0, Wait<int>(cb => app.admin_deleteEventDivision(one.getId(), cb)));
        // After deletion its id no longer appears among the event's divisions.
        Assert.DoesNotContain(Wait<List<BSEventDivision>>(cb => app.event_getDivisions(eventId, true, true, cb)), d => d.getId() == one.getId());

        // One division through the add page, its age class chosen on the form ("mas"); the page's view and its form
        // (without field widgets) are the engine's part. Leaving the page for the event menu destroys the view.
        var view = FormView<BSDivisionAddView>(BSAdminAppUI.SCREEN_NAME_PAGE_DIVISION_ADD);
        // Opening the page for the event makes the form view above active.
        ui.showPage_division_add(eventId);
        // Only 10 frames are allowed: showing the page is expected without waiting on the backend.
        Assert.True(TestSetup.StepUntil(() => ui.getCurrentScreenName() == BSAdminAppUI.SCREEN_NAME_PAGE_DIVISION_ADD, 10));
        // The form gives only the sport and the division code "mas". The age range is not on it.
        view.setFormValues(D("id_sport", "surf", "id_division", "mas"));
        view.onFormSubmit();
        // A successful save leaves the page for the event menu.
        Assert.True(TestSetup.StepUntil(() => ui.getCurrentScreenName() == BSAdminAppUI.SCREEN_NAME_PAGE_ADMIN_EVENT_MENU, 3000));
        // The stored id is the event id, the sport and the code joined by underscores. For
        // example, eventId "e" gives "e_surf_mas".
        BSAgeClass masters = Wait<List<BSEventDivision>>(cb => app.event_getDivisions(eventId, true, true, cb)).Single(d => d.getId() == eventId + "_surf_mas").getDivisionInfo();
        // The gender and the 30 to 39 range come from the division code, since the form sent
        // neither.
        Assert.Equal((BSAgeClass.Gender.man, 30, 39), (masters.getGender(), masters.getAgeMin(), masters.getAgeMax()));
    }

    // ------------------------------------------------------------ participants, users and rosters

    BSUser AddUser(string _name, bool _isTeam = false)
    {
        // A team user gets the sport "basketball". Others get an empty sport.
        var user = new BSUser(null, true, _isTeam, _isTeam ? "basketball" : "");
        user.setValues(D("name", _name, "gender", "man", "country_code", "US"));
        // The answer pairs an error code with the stored user.
        var (error, added) = Wait<int, BSUser>(cb => app.admin_addUser(user.getValues(), cb));
        Assert.Equal(0, error);
        // The stored user keeps the id made locally by the constructor.
        Assert.Equal(user.getId(), added.getId());
        return added;
    }

    List<BSOrganizationEventParticipant> Participants(string _eventId, string _divisionId)
    {
        // Sorted by seed, so an index in the result matches the seeding order.
        return Wait<List<BSOrganizationEventParticipant>>(cb => app.participant_getListForEvent(_eventId, _divisionId, false, true, cb)).OrderBy(p => p.getSeed()).ToList();
    }

    [Fact]
    public void ParticipantsAreAddedEditedSeededConfirmedMovedAndDeleted()
    {
        string orgId = SignedInOrganizer();
        string eventId = AddEvent(orgId, "Spring Pro", false, BSAgeClass.Gender.man);
        // The first division is the one made with the event.
        string divisionId = Wait<List<BSEventDivision>>(cb => app.event_getDivisions(eventId, true, true, cb))[0].getId();
        var other = new BSEventDivision(eventId, BSApp.Sport.surf, BSAgeClass.Gender.woman, 0, 99, false);
        // A second, women's division of the same event, used later as the target of a move.
        Assert.Equal(0, Wait<int>(cb => app.admin_addEventDivision(other.getValues(), cb)));

        BSUser kai = AddUser("Kai Lenny"), john = AddUser("John Florence");
        // Searching for "lenny" in lower case returns only the first user.
        Assert.Equal(new[] { kai.getId() }, Wait<List<BSUser>>(cb => app.user_search("lenny", cb)).Select(u => u.getId()));

        // The participant list screen adds the users picked to the selected division, seeded from 1.
        ui.setSelectedEvent(eventId);
        // The add call below uses the selected event and division, so both are set first.
        ui.setSelectedDivision(divisionId);
        // The answer is the count added. Seeds run from the given start, 1, so the two users get 1
        // and 2.
        Assert.Equal(2, Wait<int>(cb => app.admin_addEventParticipantMultiToCurrentDivision(new List<BSUser> { kai, john }, cb, 1)));
        // A user already in the division is not added again: the count is 0, and the seed 3 is
        // never used.
        Assert.Equal(0, Wait<int>(cb => app.admin_addEventParticipantMultiToCurrentDivision(new List<BSUser> { kai }, cb, 3)));
        List<BSOrganizationEventParticipant> list = Participants(eventId, divisionId);
        Assert.Equal(new[] { kai.getId(), john.getId() }, list.Select(p => p.getIdUser()));
        // The seeds 1 and 2 follow the order of the list that was passed.
        Assert.Equal(new[] { 1, 2 }, list.Select(p => p.getSeed()));

        // The edit sends the division id under id_event, together with a transponder.
        Assert.Equal(0, Wait<int>(cb => app.admin_editEventParticipant(list[0].getId(), D("id_event", divisionId, "transponder", "4711"), cb)));
        list[0].setSeed(2);
        // The two seeds are swapped locally and then sent together in one seeding update.
        list[1].setSeed(1);
        Assert.Equal(0, Wait<int>(cb => app.admin_updateSeeding(list, cb)));
        list = Participants(eventId, divisionId);
        // Sorted by seed again, the order is now reversed.
        Assert.Equal(new[] { john.getId(), kai.getId() }, list.Select(p => p.getIdUser()));
        // The transponder edit followed the first user's row to its new position.
        Assert.Equal("4711", list[1].getTransponder());
        // The edit screen opened on a row of the list (its form is an engine asset) saves the changed fields of the row's user.
        var edit = new BSParticipantEditController(app, ui);
        // updateParams is private. It is run on the row to set the controller up as opening the
        // edit screen would.
        typeof(BSParticipantEditController).GetMethod("updateParams", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(edit, new object[] { list[1] });
        // The form's values are built from the row.
        Dictionary<string, string> form = edit.getValuesForObject(list[1]);
        form["hometown"] = "Maui";
        // saveUser is private as well. Invoke passes the form and the callback as an object array,
        // and the answer comes back through the callback.
        Assert.Equal(0, Wait<int>(cb => typeof(BSParticipantEditController).GetMethod("saveUser", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(edit, new object[] { form, cb })));
        // The hometown lands on the user's own record, read here by the user id.
        Assert.Equal("Maui", Wait<BSUser>(cb => app.user_getInfo(kai.getId(), true, cb)).getHometown());

        // A registration waiting for its payment is confirmed from the list.
        var waiting = new BSOrganizationEventParticipant(AddUser("Carissa Moore").getId(), divisionId, null, true, 3);
        // Built with seed 3, so it sorts third, at index 2, behind the two seeded users.
        waiting.setValues(D("registration", "notconfirmed"));
        Assert.Equal(0, Wait<int>(cb => app.admin_addEventParticipant(waiting.getValues(), cb)));
        // The registration status comes back as the notconfirmed enum value.
        Assert.Equal(BSOrganizationEventParticipant.Registration.notconfirmed, Participants(eventId, divisionId)[2].getRegistrationStatus());
        // Confirming takes the participant id and its division.
        Assert.Equal(0, Wait<int>(cb => app.admin_confirmEventParticipant(waiting.getId(), divisionId, cb)));
        Assert.Equal(BSOrganizationEventParticipant.Registration.confirmed, Participants(eventId, divisionId)[2].getRegistrationStatus());
        // Deleted again so the move and final check below only concern the first two rows.
        Assert.Equal(0, Wait<int>(cb => app.admin_deleteEventParticipant(waiting.getId(), divisionId, cb)));

        // The move takes the participant, the target division and the division it leaves, and
        // answers the moved participant.
        BSOrganizationEventParticipant moved = Wait<BSOrganizationEventParticipant>(cb => app.admin_moveEventParticipant(list[1].getId(), other.getId(), divisionId, cb));
        Assert.Equal(other.getId(), moved.getIdDivision());
        // The target division now holds exactly the moved user's row.
        Assert.Equal(kai.getId(), Assert.Single(Participants(eventId, other.getId())).getIdUser());

        Assert.Equal(0, Wait<int>(cb => app.admin_deleteEventParticipant(list[0].getId(), divisionId, cb)));
        // With one row moved, the waiting one deleted and this one deleted, the first division is
        // empty.
        Assert.Empty(Participants(eventId, divisionId));
    }

    [Fact]
    public void ParticipantsAreExportedToAFile()
    {
        string orgId = SignedInOrganizer();
        // The event is made with one men's division, whose participants are exported.
        string eventId = AddEvent(orgId, "Spring Pro", false, BSAgeClass.Gender.man);
        string divisionId = Wait<List<BSEventDivision>>(cb => app.event_getDivisions(eventId, true, true, cb))[0].getId();
        ui.setSelectedEvent(eventId);
        ui.setSelectedDivision(divisionId);
        // Two users are added with seeds from 1. The count 2 confirms both joined.
        Assert.Equal(2, Wait<int>(cb => app.admin_addEventParticipantMultiToCurrentDivision(new List<BSUser> { AddUser("Kai Lenny"), AddUser("John Florence") }, cb, 1)));

        // exportData asks the format and the file in popups (engine assets); what it then runs writes the file.
        string file = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "participants_" + Guid.NewGuid().ToString("N") + ".csv");
        // exportDataRaw is private. It is called through reflection with the title, the path, the
        // export type, the division and the format, leaving out the popups that would ask for
        // them.
        typeof(BSAdminApp).GetMethod("exportDataRaw", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(app, new object[] { "Export", file, BSAdminApp.EXPORT_DATE_TYPE_DIVISION_PARTICIPANT, divisionId, BSAdminApp.EXPORT_FORMAT_EXCEL, "" });
        // The file appears asynchronously, so the test waits for it over frames.
        Assert.True(TestSetup.StepUntil(() => System.IO.File.Exists(file), 3000));
        string[] lines = System.IO.File.ReadAllLines(file);
        // Three lines: a header and one row per participant.
        Assert.Equal(3, lines.Length);
        Assert.Contains("id_user", lines[0]);
        // Some row holds the first user's id text.
        Assert.Contains(lines, l => l.Contains("kai_lenny"));
    }

    [Fact]
    public void UsersAreEditedAndTeamRostersKept()
    {
        // The organization id is not needed here. The call only sets up a signed-in user.
        SignedInOrganizer();
        // The first user is a team, for the roster calls below.
        BSUser team = AddUser("North Shore", true), kai = AddUser("Kai Lenny");

        // A partial edit: only the hometown is sent.
        Assert.Equal(0, Wait<int>(cb => app.user_edit(kai.getId(), D("hometown", "Maui"), cb)));
        BSUser read = Wait<BSUser>(cb => app.user_getInfo(kai.getId(), true, cb));
        Assert.Equal("Maui", read.getHometown());
        // The name not sent in the edit is kept.
        Assert.Equal("Kai Lenny", read.getName());
        // The user form puts its values into the user it shows (BSAppScreenPageFormCtrl.onSubmit) and sends them; the
        // names the app shows for the user follow.
        read.setValues(D("name", "Kai Lenny Jr"));
        // This time the whole value set of the read user is sent back with the new name.
        Assert.Equal(0, Wait<int>(cb => app.user_edit(kai.getId(), read.getValues(), cb)));
        // The name lookup by id and entity type answers at once with the edited name.
        Assert.Equal("Kai Lenny Jr", BSApp.GetObjectName(kai.getId(), BSImg.S3Entity.user));

        // Links the user to the team with a number and a position. The number is sent as text.
        Assert.Equal(0, Wait<int>(cb => app.roster_add(D("team_id", team.getId(), "id_user", kai.getId(), "number", "7", "position", "guard"), cb)));
        BSUserRoster entry = Assert.Single(Wait<List<BSUserRoster>>(cb => app.roster_get(team.getId(), cb)));
        Assert.Equal(kai.getId(), entry.getIdUser());
        // The number comes back as an int.
        Assert.Equal(7, entry.getNumber());
        // A roster entry is addressed by the team and the user together. There is no separate
        // entry id.
        Assert.Equal(0, Wait<int>(cb => app.roster_edit(team.getId(), kai.getId(), D("number", "11"), cb)));
        Assert.Equal(11, Assert.Single(Wait<List<BSUserRoster>>(cb => app.roster_get(team.getId(), cb))).getNumber());
        Assert.Equal(0, Wait<int>(cb => app.roster_delete(team.getId(), kai.getId(), cb)));
        // Once the entry is deleted, the team's roster is empty.
        Assert.Empty(Wait<List<BSUserRoster>>(cb => app.roster_get(team.getId(), cb)));
    }

    // ------------------------------------------------------------ tours, their divisions and stops, ranking and points

    [Fact]
    public void ToursGetDivisionsStopsAndARankingFromPoints()
    {
        string orgId = SignedInOrganizer();
        // A tour goes through the same add path as an event, with the tour flag set.
        string tourId = AddEvent(orgId, "Pro Tour", true);
        // The event's men's division is linked to the tour below as a stop.
        string eventId = AddEvent(orgId, "Spring Pro", false, BSAgeClass.Gender.man);
        BSEventDivision eventDivision = Wait<List<BSEventDivision>>(cb => app.event_getDivisions(eventId, true, true, cb))[0];

        // The event added alongside is not listed among tours.
        Assert.Equal(new[] { tourId }, Wait<List<BSTour>>(cb => app.admin_getListOfTours(cb)).Select(t => t.getId()));
        // The same single tour is found through the organization.
        Assert.Equal(new[] { tourId }, Wait<List<BSTour>>(cb => app.tour_getFromOrganizer(orgId, true, cb)).Select(t => t.getId()));

        // Tour divisions come from the organization's templates, as the add-divisions screen makes them.
        var tpl = new BSOrganizationTplDivision(orgId);
        tpl.setValues(D("name", "Open Men", "id_sport", "surf", "ageclass_gender", "man", "ageclass_age_min", "0", "ageclass_age_max", "99"));
        var tourDivision = new BSTourDivision(tourId, tpl);
        // The trailing true marks the divisions as tour divisions in the multi-add.
        Assert.Equal(0, Wait<int>(cb => app.admin_addEventDivisionMulti(tourId, new List<BSDivisionObjectStatus> { tourDivision }, cb, true)));
        BSTour tour = Wait<BSTour>(cb => app.tour_getInfo(tourId, cb));
        Assert.Equal(tourDivision.getId(), Assert.Single(tour.getDivisions()).getId());
        // Sets how many stops count toward the ranking: 3.
        Assert.Equal(0, Wait<int>(cb => app.tour_editDivision(tourDivision.getId(), D("nb_stops_tocount", "3"), cb)));
        // Looking up tour divisions by the event division's division id and sport finds exactly
        // this tour division.
        Assert.Equal(tourDivision.getId(), Assert.Single(Wait<Dictionary<string, string>>(cb => app.tour_getDivisionList(orgId, eventDivision.getDivisionId(), "surf", false, cb))).Key);

        var stop = new BSTourDivisionStop(tourDivision.getId());
        // A stop links the event division to the tour division, with reward id "0" and rating "1".
        stop.setValues(D("id_eventdivision", eventDivision.getId(), "id_reward_points", "0", "rating", "1"));
        Assert.Equal(0, Wait<int>(cb => app.tour_addStop(stop.getValues(), cb)));
        BSTourDivision division = Wait<BSTourDivision>(cb => app.tour_getDivisionInfo(tourDivision.getId(), cb));
        Assert.Equal(3, division.getNbStopsToCount());
        BSTourDivisionStop stored = Assert.Single(division.getStops());
        // The stop's event id and name come from the linked event division.
        Assert.Equal(eventId, stored.getEventId());
        Assert.Equal("Spring Pro", stored.getEventName());
        // Renaming the stop is read back through getDivisionName.
        Assert.Equal(0, Wait<int>(cb => app.tour_editStop(stored.getId(), D("name", "Stop 1"), cb)));
        Assert.Equal("Stop 1", Assert.Single(Wait<BSTourDivision>(cb => app.tour_getDivisionInfo(tourDivision.getId(), cb)).getStops()).getDivisionName());

        // Points are set per user and stop. The first user gets 800 here.
        Assert.Equal(0, Wait<int>(cb => app.tour_editPoints(tourDivision.getId(), stored.getId(), "kai_lenny_1", 800, cb)));
        Assert.Equal(0, Wait<int>(cb => app.tour_editPoints(tourDivision.getId(), stored.getId(), "john_florence_2", 1000, cb)));
        // Setting the same user and stop again replaces the 800 with 1200, so that user outranks
        // the second user's 1000.
        Assert.Equal(0, Wait<int>(cb => app.tour_editPoints(tourDivision.getId(), stored.getId(), "kai_lenny_1", 1200, cb)));
        List<BSTourDivisionParticipant> ranking = Wait<List<BSTourDivisionParticipant>>(cb => app.tour_getRanking(tourDivision.getId(), true, cb));
        // The ranking is ordered by points: 1200 first, 1000 second.
        Assert.Equal(new[] { "kai_lenny_1", "john_florence_2" }, ranking.Select(r => r.getIdUser()));
        Assert.Equal(new[] { 1, 2 }, ranking.Select(r => r.getRank()));
        // The first user's points for the stop show the replaced value.
        Assert.Equal(1200, ranking[0].getPointsForStop(stored.getId()));

        // Validating the tour division marks it finished.
        Assert.Equal(0, Wait<int>(cb => app.tour_validateDivision(tourDivision.getId(), cb)));
        Assert.True(Wait<BSTourDivision>(cb => app.tour_getDivisionInfo(tourDivision.getId(), cb)).isFinished());

        Assert.Equal(0, Wait<int>(cb => app.tour_deleteStop(stored.getId(), cb)));
        // Deleting the stop leaves the division with none.
        Assert.Empty(Wait<BSTourDivision>(cb => app.tour_getDivisionInfo(tourDivision.getId(), cb)).getStops());
        Assert.Equal(0, Wait<int>(cb => app.tour_deleteDivision(tourDivision.getId(), cb)));
        // Deleting the division leaves the tour with none.
        Assert.Empty(Wait<BSTour>(cb => app.tour_getInfo(tourId, cb)).getDivisions());
    }

    // ------------------------------------------------------------ registration: discounts, orders, memberships, members, race numbers

    [Fact]
    public void EventDiscountsAreKeptAndOrdersListedWithNames()
    {
        string orgId = SignedInOrganizer();
        string eventId = AddEvent(orgId, "Spring Pro");

        var discount = new BSEventRegDiscount(eventId);
        // A percentage discount: value 20 with value_is_pourcent "1".
        discount.setValues(D("name", "Early bird", "type", "0", "value_is_pourcent", "1", "value", "20"));
        Assert.Equal(0, Wait<int>(cb => app.eventReg_addDiscount(discount.getValues(), cb)));
        BSEventRegDiscount stored = Assert.Single(Wait<List<BSEventRegDiscount>>(cb => app.registration_getDiscounts(BSEventRegDiscount.OBJECT_TYPE_EVENT, eventId, cb)));
        // At a base of 100, 20 percent gives 20.
        Assert.Equal(20f, stored.getDiscountValue(100f));
        // Switched to a fixed amount of 15.
        Assert.Equal(0, Wait<int>(cb => app.eventReg_editDiscount(stored.getId(), D("value_is_pourcent", "0", "value", "15"), cb)));
        // A fixed discount of 15 gives 15 at a base of 100.
        Assert.Equal(15f, Wait<List<BSEventRegDiscount>>(cb => app.registration_getDiscounts(BSEventRegDiscount.OBJECT_TYPE_EVENT, eventId, cb))[0].getDiscountValue(100f));
        // The delete takes the event id along with the discount id.
        Assert.Equal(0, Wait<int>(cb => app.eventReg_deleteDiscount(stored.getId(), eventId, cb)));
        Assert.Empty(Wait<List<BSEventRegDiscount>>(cb => app.registration_getDiscounts(BSEventRegDiscount.OBJECT_TYPE_EVENT, eventId, cb)));

        // Orders are made by the registration shop (seeded); the orders screen lists the event's with the athletes' names.
        BSUser kai = AddUser("Kai Lenny");
        // The order is seeded straight into the backend, tied to the event and the athlete's id.
        Amazon.Backend.Store("events_order", new Newtonsoft.Json.Linq.JObject { { "id_event", eventId }, { "id_athlete", kai.getId() }, { "type", "event_entry" }, { "amount_paid", "120.5" }, { "confirmation_number", "A-1" } });
        BSUserOrder order = Assert.Single(Wait<List<BSUserOrder>>(cb => app.event_getOrders(eventId, cb)));
        // The type "event_entry" makes it an event entry.
        Assert.True(order.isEventEntry());
        // The athlete's name is found by the "user:" key.
        Assert.Equal("Kai Lenny", BSApp.GetObjectName("user:" + kai.getId()));
    }

    [Fact]
    public void MembershipsAndTheirTypesAreAddedEditedAndDeleted()
    {
        string orgId = SignedInOrganizer();
        var membership = new BSMembership(orgId);
        // An open membership with start and end times. Only its id, taken from the list, is used
        // afterwards.
        membership.setValues(D("name", "Season 2024", "is_open", "1", "date_start", "2024-01-01 00:00:00", "date_end", "2024-12-31 23:59:59"));
        Assert.Equal(0, Wait<int>(cb => app.registration_addMembership(membership.getValues(), cb)));
        string id = Assert.Single(Wait<List<BSMembership>>(cb => app.registration_membershipGetList(orgId, cb))).getId();
        // Renamed. The read below shows the new name.
        Assert.Equal(0, Wait<int>(cb => app.registration_editMembership(id, D("name", "Season 2024/25"), cb)));

        var type = new BSMembershipType(id);
        type.setValues(D("name", "Competitor", "is_competitor", "1"));
        // A membership type hangs off the membership id. is_competitor "1" marks it as a
        // competitor type.
        Assert.Equal(0, Wait<int>(cb => app.registration_addMembershipType(type.getValues(), cb)));
        BSMembership read = Wait<BSMembership>(cb => app.registration_getMembership(id, cb));
        Assert.Equal("Season 2024/25", read.getName());
        // Reading the membership returns its types with it.
        BSMembershipType storedType = Assert.Single(read.getTypes());
        Assert.Equal("Competitor", storedType.getName());
        Assert.Equal(0, Wait<int>(cb => app.registration_editMembershipType(storedType.getId(), D("name", "Pro competitor"), cb)));
        Assert.Equal("Pro competitor", Assert.Single(Wait<BSMembership>(cb => app.registration_getMembership(id, cb)).getTypes()).getName());
        // The competitor-types lookup is keyed by membership id and gives the membership's name,
        // since it holds a competitor type.
        Assert.Equal("Season 2024/25", Wait<Dictionary<string, string>>(cb => app.registration_membershipGetCompetitorTypes(orgId, cb))[id]);

        // Deleting a type takes its membership id too. The membership then has no types.
        Assert.Equal(0, Wait<int>(cb => app.registration_deleteMembershipType(storedType.getId(), id, cb)));
        Assert.Empty(Wait<BSMembership>(cb => app.registration_getMembership(id, cb)).getTypes());
        // Deleting the membership takes the organization id, and the list is then empty.
        Assert.Equal(0, Wait<int>(cb => app.registration_deleteMembership(id, orgId, cb)));
        Assert.Empty(Wait<List<BSMembership>>(cb => app.registration_membershipGetList(orgId, cb)));
    }

    [Fact]
    public void MembersAreListedSearchedGivenRaceNumbersAndRemoved()
    {
        string orgId = SignedInOrganizer();
        var membership = new BSMembership(orgId);
        membership.setValues(D("name", "Season 2024"));
        Assert.Equal(0, Wait<int>(cb => app.registration_addMembership(membership.getValues(), cb)));
        // The only membership of the organization.
        string membershipId = Wait<List<BSMembership>>(cb => app.registration_membershipGetList(orgId, cb))[0].getId();

        // Users buy memberships in the registration shop (seeded).
        BSUser kai = AddUser("Kai Lenny"), john = AddUser("John Florence");
        // Store answers the stored record, whose id identifies the membership purchase used in the
        // edit below.
        string kaiMembership = Amazon.Backend.Store("registration_membershipuser", new Newtonsoft.Json.Linq.JObject { { "id_organization", orgId }, { "id_athlete", kai.getId() }, { "id_membership", membershipId }, { "bib_number", "12" } })["id"].ToString();
        // The second user gets the same bib "12". Both are stored, so a repeated bib is kept.
        string johnMembership = Amazon.Backend.Store("registration_membershipuser", new Newtonsoft.Json.Linq.JObject { { "id_organization", orgId }, { "id_athlete", john.getId() }, { "id_membership", membershipId }, { "bib_number", "12" } })["id"].ToString();

        // The members listing carries each user with their memberships.
        BSOrganizationMembers members = Wait<BSOrganizationMembers>(cb => app.registration_getMembers(orgId, cb));
        Assert.Equal(new[] { "John Florence", "Kai Lenny" }, members.getMembers().Select(m => m.getUser().getName()).OrderBy(n => n));
        // Each member has exactly one membership, the seeded one.
        Assert.All(members.getMembers(), m => Assert.Equal(membershipId, Assert.Single(m.getMemberships()).getIdMembership()));
        // A name search for "kai" finds only the first user.
        Assert.Equal(kai.getId(), Assert.Single(Wait<List<BSMember>>(cb => app.registration_searchMember(orgId, "name", "kai", cb))).getId());

        // Memberships that can carry bibs are listed by id with their names.
        Assert.Equal("Season 2024", Wait<Dictionary<string, string>>(cb => app.registration_bibGetMemberships(orgId, cb))[membershipId]);
        // The first user's purchase gets bib 7. The second keeps 12.
        Assert.Equal(0, Wait<int>(cb => app.registration_editMembershipUser(kaiMembership, D("bib_number", "7"), cb)));
        List<BSUserMembershipBib> bibs = Wait<List<BSUserMembershipBib>>(cb => app.registration_bibGetMembers(membershipId, cb));
        // Sorted as name:bib pairs, so the listing order does not matter.
        Assert.Equal(new[] { "John Florence:12", "Kai Lenny:7" }, bibs.Select(b => b.getName() + ":" + b.getBibNumber()).OrderBy(x => x));
        // Each bib row carries its membership's name.
        Assert.All(bibs, b => Assert.Equal("Season 2024", b.getMembershipName()));

        // The delete answers an error code and a member object.
        var (error, member) = Wait<int, BSMember>(cb => app.admin_deleteUserMembership(orgId, john.getId(), johnMembership, cb));
        Assert.Equal(0, error);
        // Only the first user remains a member.
        Assert.Equal(kai.getId(), Assert.Single(Wait<BSOrganizationMembers>(cb => app.registration_getMembers(orgId, cb)).getMembers()).getId());
    }

    // ------------------------------------------------------------ data warehouse

    [Fact]
    public void DataRequestsRunOneAtATimeAndTheirAnswersAreCached()
    {
        SignedInOrganizer();
        BSUser kai = AddUser("Kai Lenny"), john = AddUser("John Florence");
        // Stats are made by the backend from results (seeded), kept per user and filter key.
        const string key = "surf/event_result/all/all/all/all";
        // Stats are stored for the first user only, under the same filter key the requests build
        // from their fields.
        Amazon.Backend.Store("stats", new Newtonsoft.Json.Linq.JObject { { "user_id", kai.getId() }, { "filter_key", key }, { "data_type", "event_result" }, { "nb_events", 3 } });

        // A stats request for the first user, with each filter set to "all".
        var first = BSDataRequest.CreateStats(kai.getId(), "surf", "event_result", "all", "all", "all", "all");
        // The first request also asks for user info on both users. This is why the second user's
        // name shows in the first answer below.
        first.fetchUserInfo(new List<string> { kai.getId(), john.getId() });
        var second = BSDataRequest.CreateStats(john.getId(), "surf", "event_result", "all", "all", "all", "all");
        var answers = new List<BSDataRequestResponse>();
        // Both requests are sent before either answers. They come back in the order they were
        // sent.
        app.processDataRequest(first, answers.Add);
        app.processDataRequest(second, answers.Add);     // queued behind the first
        Assert.True(TestSetup.StepUntil(() => answers.Count == 2, 3000));
        // The first answer holds the name of the second user, fetched with it.
        Assert.Equal("John Florence", answers[0].getUserName(john.getId()));
        // The seeded count, 3, is read from the first stats row.
        Assert.Equal(3, answers[0].getStatsDataAt(0).toInt("nb_events"));
        // No stats were stored for the second user, so its first row is null.
        Assert.Null(answers[1].getStatsDataAt(0));

        // Answers and failures are cached: a change in the backend is not seen again.
        Amazon.Backend.Store("stats", new Newtonsoft.Json.Linq.JObject { { "user_id", john.getId() }, { "filter_key", key }, { "data_type", "event_result" }, { "nb_events", 1 } });
        // The second user's stats are now stored, yet the same request still answers null: the
        // earlier empty answer is reused.
        Assert.Null(Wait<BSDataRequestResponse>(cb => app.processDataRequest(BSDataRequest.CreateStats(john.getId(), "surf", "event_result", "all", "all", "all", "all"), cb)).getStatsDataAt(0));

        // An unknown id gets "n/a" instead of being left out.
        Dictionary<string, string> names = Wait<Dictionary<string, string>>(cb => app.getObjectNames(new List<string> { "user:" + kai.getId(), "user:nobody" }, cb));
        Assert.Equal("Kai Lenny", names["user:" + kai.getId()]);
        Assert.Equal("n/a", names["user:nobody"]);
        // After the rename, the name lookup still answers the earlier, cached name.
        Assert.Equal(0, Wait<int>(cb => app.user_edit(kai.getId(), D("name", "Kai Lenny Jr"), cb)));
        Assert.Equal("Kai Lenny", Wait<Dictionary<string, string>>(cb => app.getObjectNames(new List<string> { "user:" + kai.getId() }, cb))["user:" + kai.getId()]);
    }

    // ------------------------------------------------------------ error paths the callers check

    [Fact]
    public void AnErrorInTheAnswerReachesEachCallerAsItsFailure()
    {
        string orgId = SignedInOrganizer();
        // one caller of each kind of repository call: error code, object, error and object, the event manager's load
        Assert.Equal(Amazon.Backend.ERROR_NOT_FOUND, Wait<int>(cb => app.org_editAgeClassName("missing", "Masters", cb)));
        // Reads of missing records answer null, both for single objects and for the membership
        // with its types.
        Assert.Null(Wait<BSOrganization>(cb => app.organization_getInfo("missing", true, cb)));
        Assert.Null(Wait<BSMembership>(cb => app.registration_getMembership("missing", cb)));
        Assert.Null(Wait<BSEvent>(cb => app.event_getInfo("missing", true, true, cb)));
        // An event open in the event manager but deleted meanwhile: its status change answers no event.
        string eventId = AddEvent(orgId, "Spring Pro", false, BSAgeClass.Gender.man);
        // The division id is kept for the status change after the event is gone.
        string divisionId = Wait<List<BSEventDivision>>(cb => app.event_getDivisions(eventId, true, true, cb))[0].getId();
        Assert.Equal(0, Wait<int>(cb => app.admin_deleteEvent(eventId, cb)));
        // Changing the status of the deleted event answers null, not an event.
        Assert.Null(Wait<BSEvent>(cb => app.event_editStatus(eventId, divisionId, BSDelegationStatus.STATUS_FINISHED, 0, "", cb)));
        // A failed organization load leaves the active organization as it was, and home still opens.
        Assert.Equal(0, Wait<int>(cb => { app.reloadCurrentOrganization("missing", () => cb(0)); }));
        // The active organization stays the one from sign-up.
        Assert.Equal(orgId, app.getIdOrganization());
        // No failure above was logged as an exception.
        Assert.DoesNotContain(TestSetup.TakeLog(), l => l.StartsWith("Exception"));
    }

    [Fact]
    public void AFunctionThatFailsGivesTheCallersTheirFailureValue()
    {
        string orgId = SignedInOrganizer();
        // A stored document the function can't read makes it fail as a Lambda function does (FunctionError).
        System.IO.File.WriteAllText(System.IO.Path.Combine(Amazon.Backend.Root, "organization", orgId + ".json"), "{ not json");
        // The failed read answers null.
        Assert.Null(Wait<BSOrganization>(cb => app.organization_getInfo(orgId, true, cb)));
        // The listing comes back empty, because the one organization cannot be read.
        Assert.Empty(Wait<List<BSOrganization>>(app.admin_getListOfOrganizations));
        // The edit answers the function-error code and not 0.
        Assert.Equal(ISAWS.LAMBDA_ERROR_FUNCTION, Wait<int>(cb => app.admin_editOrganizer(orgId, D("name", "Other"), cb)));
        // The name lookup still gives the name set at sign-up, without reading the broken file.
        Assert.Equal("Surf Club", BSApp.GetObjectName("organization:" + orgId));
        // These failures were not logged as exceptions either.
        Assert.DoesNotContain(TestSetup.TakeLog(), l => l.StartsWith("Exception"));
    }
}
