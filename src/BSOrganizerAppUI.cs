/*
 * Configures the organizer version of the admin UI. It builds a BSOrganizerApp wired to this UI
 * and to the judging network manager, then registers the organizer screen controllers against that
 * app. It also adjusts the shared menu from state read at call time: sign-in, email confirmation
 * and the cached selected organization decide whether the main menu shows, while the cached last
 * event and organization settings toggle single items. Selecting an event writes it to the app
 * cache, which later drives the last-event menu item and the shortcut in showPageFromMenu.
 */
using System.Collections.Generic; // List<>
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI; // Image

public class BSOrganizerAppUI : BSAdminAppUI
{

    /// <summary>
    /// Handed to the application in createApplication, so it has to be assigned before that runs;
    /// initJudgingMgr receives whatever this field holds at that moment.
    /// </summary>
    public BSJudgingNetworkMgr    m_networkMgr;

    //--------------------------------------------------------------------
    // CREATE APPLICATION
    //--------------------------------------------------------------------
    protected override ISApplication createApplication()
    {
        // The app gets this UI as its controller before init, so init already sees it, and it
        // receives the judging manager only after init returns.
        BSOrganizerApp app = new BSOrganizerApp();
        app.setUIController(this); 
        app.init();

        app.initJudgingMgr(m_networkMgr);

        return app;
    }

    //--------------------------------------------------------------------
    protected override string getAppType()
    {
        // Reports the operator type constant from the base class rather than a separate organizer
        // type.
        return BSAdminAppUI.APP_TYPE_OPERATOR;
    }

    public BSOrganizerApp getApp()
    {
        // The as-cast yields null when __app is not a BSOrganizerApp, so callers here, including
        // the controller constructors below, depend on createApplication having produced the
        // current app.
        return __app as BSOrganizerApp;
    }

    //--------------------------------------------------------------------
    // CREATE SCREENS CONTROLLERS
    // As little logic as possible. Here we are only configuring.
    //--------------------------------------------------------------------
    protected override void createScreenControllers()
    {
        // Base controllers are registered first, and the organizer controllers are added on top of
        // them.
        base.createScreenControllers();
        
        // Each controller is built with the same app instance from getApp and with this UI,
        // grouped below by members, memberships, tours, templates, organization and sign-in,
        // judging, and event management.
        addScreenController(new BSRosterListController             (this.getApp(), this));
        addScreenController(new BSMemberRaceNumberController       (this.getApp(), this));
        addScreenController(new BSMemberEditUserController         (this.getApp(), this));
        addScreenController(new BSMemberEditController             (this.getApp(), this));
        addScreenController(new BSMemberSearchController           (this.getApp(), this));
        addScreenController(new BSMemberListController             (this.getApp(), this));

        addScreenController(new BSMembershipTypeAddController      (this.getApp(), this));
        addScreenController(new BSMembershipMenuController          (this.getApp(), this));
        addScreenController(new BSMembershipAddController          (this.getApp(), this));
        addScreenController(new BSMembershipListController         (this.getApp(), this));

        addScreenController(new BSTourDivisionsController          (this.getApp(), this));
        addScreenController(new BSTourDivisionStopEditController   (this.getApp(), this));
        addScreenController(new BSTourDivisionStopAddController    (this.getApp(), this));
        addScreenController(new BSTourMenuController               (this.getApp(), this));
        addScreenController(new BSTourRankingController             (this.getApp(), this));
        addScreenController(new BSTourDivisionMenuController       (this.getApp(), this));
        addScreenController(new BSTourDivisionEditController       (this.getApp(), this));
        addScreenController(new BSOrgRewardEditController          (this.getApp(), this));
        addScreenController(new BSOrgRewardAddController           (this.getApp(), this));
        addScreenController(new BSOrgRewardListController          (this.getApp(), this));

        addScreenController(new BSOrgTplHeatDrawEditController    (this.getApp(), this));
        addScreenController(new BSOrgTplHeatDrawAddController     (this.getApp(), this));
        addScreenController(new BSOrgTplHeatDrawListController    (this.getApp(), this));
        
        addScreenController(new BSOrgTplDivisionEditController    (this.getApp(), this));
        addScreenController(new BSOrgTplDivisionAddController     (this.getApp(), this));
        addScreenController(new BSOrgTplDivisionListController    (this.getApp(), this));
        
        addScreenController(new BSOrgAgeClassAddController        (this.getApp(), this));
        addScreenController(new BSOrgAgeClassListController       (this.getApp(), this));


        addScreenController(new BSOrgListController              (this.getApp(), this));
        addScreenController(new BSOrgMenuController              (this.getApp(), this));
        addScreenController(new BSOrgEditController              (this.getApp(), this));
        addScreenController(new BSOrgEditPaymentController       (this.getApp(), this));
        addScreenController(new BSPresentationController         (this.getApp(), this));
        addScreenController(new BSSignInController               (this.getApp(), this));
        addScreenController(new BSSignUpController               (this.getApp(), this)); 
        addScreenController(new BSSignUpConfirmEmailController   (this.getApp(), this));
        
        addScreenController(new BSDivisionAddMultiController     (this.getApp(), this));
        addScreenController(new BSDivisionAddController          (this.getApp(), this));
        addScreenController(new BSDivisionEditController         (this.getApp(), this));
        addScreenController(new BSAdminEventsController          (this.getApp(), this));
        addScreenController(new BSAdminToursController           (this.getApp(), this));

        addScreenController(new BSHeadJudgeScoringController (this.getApp(), this));
        addScreenController(new BSJudgePbpController         (this.getApp(), this));
        addScreenController(new BSJudgePriorityController    (this.getApp(), this));
        addScreenController(new BSJudgeReplayOperatorController (this.getApp(), this));
        addScreenController(new BSJudgeBeachController       (this.getApp(), this));
        addScreenController(new BSJudgeScoringController     (this.getApp(), this));
        addScreenController(new BSHeadJudgeServerController  (this.getApp(), this));
        addScreenController(new BSJudgeClientController      (this.getApp(), this));
        
        addScreenController(new BSEventRegOrdersController         (this.getApp(), this));
        addScreenController(new BSEventRegDiscountListController   (this.getApp(), this));
        addScreenController(new BSEventRegDiscountAddController    (this.getApp(), this));
        addScreenController(new BSEventAddController               (this.getApp(), this));
        addScreenController(new BSEventMenuController              (this.getApp(), this));
        addScreenController(new BSEventDivisionsController         (this.getApp(), this));
        addScreenController(new BSEventReviewController            (this.getApp(), this));
        addScreenController(new BSEventSummaryController           (this.getApp(), this));
        addScreenController(new BSEventInfoController              (this.getApp(), this));
        addScreenController(new BSEventScheduleController          (this.getApp(), this));
        addScreenController(new BSEventEditController              (this.getApp(), this));
        addScreenController(new BSParticipantListController         (this.getApp(), this));
        addScreenController(new BSParticipantEditController        (this.getApp(), this));
        addScreenController(new BSUserRosterEditController         (this.getApp(), this));
        addScreenController(new BSEventActionListController        (this.getApp(), this));
        addScreenController(new BSEventActionAddController         (this.getApp(), this));
        addScreenController(new BSEventActionEditController        (this.getApp(), this));
        addScreenController(new BSEventActionEditSeedingController        (this.getApp(), this));

        addScreenController(new BSUserSearchOrAddController        (this.getApp(), this));
        addScreenController(new BSSpotSearchController             (this.getApp(), this));
        addScreenController(new BSEventRoundResultsController      (this.getApp(), this));
        addScreenController(new BSEventRoundsController            (this.getApp(), this));
        addScreenController(new BSEventHeatsController            (this.getApp(), this));
        addScreenController(new BSEventHeatScoresController       (this.getApp(), this));
        addScreenController(new BSUserAddController                (this.getApp(), this));
        
    }
    //--------------------------------------------------------------------
    public override float showMenu(BSMenuController.Menu _menu, string _selectedScreen, bool _bannerAd = false) 
    {
        // Without a menu controller nothing is opened and a height of 0 is returned.
        if(__menuCtrl != null)
        {
            // The caller's _menu value is discarded. The main menu is chosen only when the user is
            // signed in, the email is confirmed and an organization id is cached; otherwise no
            // menu is shown. For example, a signed-in user whose email is still unconfirmed gets
            // Menu.None.
            bool isUserSignedIn = this.getApp().isUserSignedIn() && this.getApp().isUserEmailConfirmed();
            string selectedOrgId = this.getApp().cache_getSelectedOrg();
            if(isUserSignedIn && !ISString.IsEmpty(selectedOrgId))
            {
                _menu = BSMenuController.Menu.Main;
            }
            else
            {
                _menu = BSMenuController.Menu.None;
            }

            // The head-judge scoring and server screens always hide the menu, even for a fully
            // signed-in user with an organization.
            if(_selectedScreen == SCREEN_NAME_PAGE_HEADJUDGE_SCORING 
                || _selectedScreen == SCREEN_NAME_PAGE_HEADJUDGE_SERVER)
            {
                _menu = BSMenuController.Menu.None;
            }

            // The caller gets back the height returned by openMenu; it is captured here and not
            // recomputed after the item visibility changes below.
            float menuHeight = __menuCtrl.openMenu(_menu, _selectedScreen, _bannerAd, m_alwaysShowBottomMenu);

            // LAST EVENT
            bool hasLastEvent = !ISString.IsEmpty(this.getApp().cache_getLastEvent());
            // The last-event item appears only when a last event id is cached, and
            // setSelectedEvent is what writes that id.
            __menuCtrl.showMenuItem(SCREEN_NAME_PAGE_ADMIN_LAST_EVENT, hasLastEvent);

            // TOURS
            bool hasTours = this.getApp().currentOrganizationUseTours();
            // The tour list and member search items follow the current organization's settings,
            // which are read again each time the menu is shown.
            __menuCtrl.showMenuItem(SCREEN_NAME_PAGE_ADMIN_TOUR_LIST, hasTours);

            // MEMBERS
            bool hasMembership = this.getApp().currentOrganizationUseMemberships();
            __menuCtrl.showMenuItem(SCREEN_NAME_PAGE_MEMBER_SEARCH, hasMembership);
            
            // return height
            return menuHeight;
        }

        return 0f;
    }

    public override void showPageFromMenu(string _screenCode)
    {
        // The last-event code is handled here and never forwarded to the base class.
        if(_screenCode == SCREEN_NAME_PAGE_ADMIN_LAST_EVENT)
        {
            string lastEventId = this.getApp().cache_getLastEvent();
            // With an empty last-event cache, tapping the item does nothing.
            if(!ISString.IsEmpty(lastEventId))
            {
                showPage_event_admin(true, lastEventId, true);
            }
        }
        else
        {
            // Every other screen code goes through the base class unchanged.
            base.showPageFromMenu(_screenCode);
        }
    }

    public override bool setSelectedEvent(string _id) 
    {
        // The event id is cached before the selection is applied and whatever setSelectedId
        // returns. On the next menu refresh, the last-event item and shortcut then point to this
        // event.
        this.getApp().cache_setLastEvent(_id);
        return setSelectedId(SELECTED_ID_EVENT, _id, false);
    }
}
