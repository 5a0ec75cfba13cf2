/*
 * Acts as the app's abstract UI front controller on top of ISUIController. It computes safe-area
 * margins, creates the top bar and bottom menu controllers when their views are assigned, and
 * forwards most top-bar, menu and loading calls to them behind null checks. It keeps the current
 * selection (user, tour, event, division, round, spot) in a key/value map. Together with
 * addScreenToHistory and showScreenFromHistory, it snapshots and restores that map, so going back
 * also restores what was selected. It also builds the argument dictionaries for popups, writes
 * Unity log messages to a file, and downloads remote images in coroutines whose results are queued
 * through ISEventProcessor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//----------------------------------------------------------------------------------------------------------
/// <summary>
/// Front controller to show the UI of the app.
/// </summary>
public abstract class BSAppUI : ISUIController
{
    #region Members
    /// <summary>
    /// Fallback top margin returned by GetTopSafeAreaMargin when the device safe area gives no
    /// usable top inset; it is returned as is, without the height rescaling applied to measured
    /// margins.
    /// </summary>
    public const float SAFEAREA_MARGIN = 76.76162f;

    /// <summary>
    /// Popup codes passed to openPopup by the popup helpers below; each helper fills an argument
    /// dictionary whose keys ("text", "config", "callback" and so on) must match what the popup
    /// registered under that code reads.
    /// </summary>
    public const string POPUP_QUESTION = "popup_question";
    public const string POPUP_INFORMATION = "popup_information";
    public const string POPUP_INPUT_DATE = "popup_input_date";
    public const string POPUP_INPUT_TEXT = "popup_input_text";
    public const string POPUP_INPUT_TEXT2 = "popup_input_text2";
    public const string POPUP_INPUT_DROPDOWN = "popup_input_dropdown";
    public const string POPUP_INPUT_DROPDOWN_TEXT = "popup_input_dropdown_text";
    public const string POPUP_INPUT_DROPDOWN2 = "popup_input_dropdown2";
    public const string POPUP_INPUT_COLORLIST = "popup_input_colorlist";
    public const string POPUP_INPUT_COLORPICKER = "popup_input_colorpicker";
    public const string POPUP_INPUT_COLORPICKERFREE = "popup_input_colorpicker_free";

    /// <summary>
    /// Key stored in history snapshots of the selection map to hold __historySizeInId; it is not a
    /// selection, so isIdSelected and updateSelectedEntity skip it.
    /// </summary>
    protected const string SELECTED_SIZE = "--history--";
    /// <summary>
    /// Keys of __selectedIds. Setting a different value under a top-level key (user, org, tour,
    /// event, spot) clears the whole map, while tour_division, event_division and event_round are
    /// sub-selections kept alongside the current top-level key.
    /// </summary>
    protected const string SELECTED_ID_USER = "user";
    protected const string SELECTED_ID_ORG = "org";
    protected const string SELECTED_ID_TOUR = "tour";
    protected const string SELECTED_ID_TOUR_DIVISION = "tour_division";
    protected const string SELECTED_ID_EVENT = "event";
    protected const string SELECTED_ID_EVENT_DIVISION = "event_division";
    protected const string SELECTED_ID_EVENT_ROUND = "event_round";
    protected const string SELECTED_ID_SPOT = "spot";

    /// <summary>
    /// Optional popups assigned in the scene; every method that uses them checks for null, and
    /// getOpenedPopup and hideAll handle them on top of the popups managed by the base controller.
    /// </summary>
    public BSPopupInputScore m_popupInputScore = null;
    public BSPopupInputTricksScore m_popupInputTricksScore = null;
    public BSPopupHelp m_popupHelp = null;
    public BSPopupUploadImage m_popupUploadImage = null;

    public BSPopupWorkoutInfo m_popupWorkoutInfo = null;

    public BSTopBarView m_TopBarView = null;
    public BSMenuView m_MenuView = null;
    /// <summary>
    /// Full-screen overlay toggled by showLoadingFilter; setLoadingStatus writes into
    /// m_loadingStatus only while this object is active.
    /// </summary>
    public GameObject m_loadingFilter = null;
    public BSText m_loadingStatus = null;

    /// <summary>
    /// Fallback images returned by the static getters; the organizer and competition pictures are
    /// optional and fall back to m_defaultProfilePic when unassigned.
    /// </summary>
    public Sprite m_defaultBannerPic = null;
    public Sprite m_defaultProfilePic = null;
    public Sprite m_defaultProfilePicOrganizer = null;
    public Sprite m_defaultProfilePicCompetition = null;

    /// <summary>
    /// Forwarded to the menu controller on every showMenu call, so the controller decides whether
    /// the bottom menu stays visible.
    /// </summary>
    public bool m_alwaysShowBottomMenu = false;

    /// <summary>
    /// Created in createHeaderControllers only when the matching view is assigned; every wrapper
    /// checks for null, so a scene without a top bar or menu simply skips these calls.
    /// </summary>
    protected BSTopBarController __topBarCtrl = null;
    protected BSMenuController __menuCtrl = null;

    /// <summary>
    /// Organization chosen explicitly through setSelectedOrganization; it lives outside
    /// __selectedIds, so top-level selection changes do not clear it.
    /// </summary>
    protected string __selectedOrganization = "";
    /// <summary>
    /// Current selection map, keyed by the SELECTED_ID_* constants; after a history restore it also
    /// carries the SELECTED_SIZE entry copied from the snapshot.
    /// </summary>
    protected Dictionary<string, string> __selectedIds = new Dictionary<string, string>();

    protected BSApp.Sport __selectedSport = BSApp.Sport.none;

    /// <summary>
    /// Number of screens added to history since the selection map was last snapshotted;
    /// onTopBarClose pops this many entries before going back, so it leaves every screen shown
    /// under the current selection at once.
    /// </summary>
    protected int __historySizeInId = 0;

    /// <summary>
    /// Snapshot of __selectedIds taken by setSelectedId just before a top-level selection replaces
    /// a non-empty one; the next addScreenToHistory consumes it and sets it back to null.
    /// </summary>
    protected Dictionary<string, string> __idsToSave = null;

    protected int __nbVideoAdViewed = 0;
    #endregion

    #region Unity

    /// Calculate the top margin that fit the different device safe zones when using a full screen UI without scrolling
    public static float GetTopSafeAreaMargin()
    {
        // The top inset in pixels is the gap between the top of the safe area (its y position plus
        // its height) and the screen height; for example, a 2400-pixel screen with a safe area at
        // y 0 and 2300 high gives 100.
        Rect safeArea = ISUnityUtils.GetDeviceSafeArea();

        float topMargin = Screen.height - (safeArea.size.y + safeArea.position.y);
        Debug.Log("INIT => Screen.height = " + Screen.height + ", SafeArea.y = " + safeArea.position.y + ", SafeArea.height = " + safeArea.size.y +", SafeArea.yMin = " + safeArea.yMin + ", SafeArea.yMax = " + safeArea.yMax);
        Debug.Log("Margin BEFORE => " + topMargin);
        // A negative gap, or a zero gap on iOS, counts as no usable inset and is replaced by
        // SAFEAREA_MARGIN.
        if (topMargin < 0 || (topMargin == 0 && Application.platform == RuntimePlatform.IPhonePlayer)) // No usable margin registered in the safe area
        {
            topMargin = SAFEAREA_MARGIN;
        }
        else
        {
            // Rescales the pixel gap so that the full screen height counts as 2560 units; the
            // 100-pixel gap on a 2400-pixel screen becomes 100 * 2560 / 2400, about 106.7.
            topMargin = topMargin * 2560 / Screen.height;
        }
        Debug.Log("Margin AFTER => " + topMargin);
        return topMargin;
    }
    /// <summary>
    /// The bottom inset is the safe area's y position in raw pixels, without the rescaling used for
    /// the top margin, clamped to zero when negative.
    /// </summary>
    public static float GetBottomSafeAreaMargin()
    {
        Rect safeArea = ISUnityUtils.GetDeviceSafeArea();

        float bottomMargin = safeArea.position.y;
        if (bottomMargin < 0)
        {
            bottomMargin = 0;
        }
        return bottomMargin;
    }
    ////--------------------------------------------------
    protected override void initAwake()
    {
        // Must attach AWS initializer to run the calls in the main thread to avoid errors
        Amazon.UnityInitializer.AttachToGameObject(this.gameObject);
    }

    //--------------------------------------------------
    protected override void finishAwake()
    {

        // Only a positive configured framerate overrides Application.targetFrameRate; zero or a
        // negative value keeps Unity's current setting.
        int framerate = BSAppConfig.GetFramerate();
        if (framerate > 0)
        {
            Debug.Log("Force framerate to " + framerate + "fps.");
            Application.targetFrameRate = framerate;
        }
    }
    #endregion

    #region Configuration
    //----------------------------------------------------------------------------------------------------------
    public static BSAppUI GetInstance()
    {
        // Null when the base controller's Instance is unset or is not a BSAppUI, which is why the
        // static getters below check the result before using it.
        return ISUIController.Instance as BSAppUI;
    }
    //--------------------------------------------------
    protected override ISPopupModule getOpenedPopup()
    {
        // Checked in a fixed order, help first, so if several of these popups are open the first
        // match wins; the base controller's popups are consulted only when none of these is open.
        if (m_popupHelp != null && m_popupHelp.isOpen()) { return m_popupHelp; }
        if (m_popupInputScore != null && m_popupInputScore.isOpen()) { return m_popupInputScore; }
        if (m_popupUploadImage != null && m_popupUploadImage.isOpen()) { return m_popupUploadImage; }
        if (m_popupWorkoutInfo != null && m_popupWorkoutInfo.isOpen()) { return m_popupWorkoutInfo; }
        if (m_popupInputTricksScore != null && m_popupInputTricksScore.isOpen()) { return m_popupInputTricksScore; }

        return base.getOpenedPopup();
    }

    //--------------------------------------------------
    protected override void hideAll(bool _cleanUp = false)
    {
        // Base screens and popups are hidden first, then each locally assigned popup; the _cleanUp
        // flag only reaches the base.
        base.hideAll(_cleanUp);
        if (m_popupInputScore != null) { m_popupInputScore.hide(); }
        if (m_popupUploadImage != null) { m_popupUploadImage.hide(); }
        if (m_popupWorkoutInfo != null) { m_popupWorkoutInfo.hide(); }
        if (m_popupInputTricksScore != null) { m_popupInputTricksScore.hide(); }
        if (m_popupHelp != null) { m_popupHelp.hide(); }
    }
    //--------------------------------------------------
    public static Sprite GetDefaultBannerPic()
    {
        BSAppUI instance = GetInstance();
        if (instance == null)
        {
            return null;
        }
        return instance.m_defaultBannerPic;
    }
    //--------------------------------------------------
    public static Sprite GetDefaultProfilePic(BSImg.S3Entity _entity = BSImg.S3Entity.user)
    {
        BSAppUI instance = GetInstance();
        if(instance == null)
        {
            return null;
        }
        // A competition or organizer entity gets its own default only when that sprite is
        // assigned; any other entity, or a missing sprite, yields m_defaultProfilePic.
        if (_entity == BSImg.S3Entity.competition && instance.m_defaultProfilePicCompetition != null)
        {
            return instance.m_defaultProfilePicCompetition;
        }
        if (_entity == BSImg.S3Entity.organizer && instance.m_defaultProfilePicOrganizer != null)
        {
            return instance.m_defaultProfilePicOrganizer;
        }
        return instance.m_defaultProfilePic;
    }
    //--------------------------------------------------
    public BSApp getApp()
    {
        // __app is held by the base controller; the cast returns null if it is not a BSApp, and
        // many methods below call getApp() without checking.
        return __app as BSApp;
    }

    //--------------------------------------------------
    protected override void createScreenControllers()
    {
        // Only the header controllers are created here; subclasses that need more screen
        // controllers override this method or createHeaderControllers.
        createHeaderControllers();
    }

    //--------------------------------------------------
    protected virtual void createHeaderControllers()
    {
        // Top Bar
        if (m_TopBarView != null)
        {
            // The controller receives the app and this UI controller, then is bound to the view
            // assigned in the scene.
            __topBarCtrl = new BSTopBarController(__app, this);
            __topBarCtrl.setView(m_TopBarView);
        }

        // Menu
        if (m_MenuView != null)
        {
            __menuCtrl = new BSMenuController(__app, this);
            __menuCtrl.setView(m_MenuView);
        }
    }
    #endregion

    #region Selection
    //--------------------------------------------------
    public BSApp.Sport getSelectedSport()
    {
        return __selectedSport;
    }

    //--------------------------------------------------
    public void setSelectedSport(BSApp.Sport _sport)
    {
        // Stores the sport, switches the localization context to match it, and caches the sport
        // name in the app when the app is available.
        __selectedSport = _sport;
        RefreshUIContext(_sport);

        if (getApp() != null)
        {
            getApp().cache_setSelectedSport(_sport.ToString());
        }
    }

    //--------------------------------------------------
    public static void RefreshUIContext(BSApp.Sport _sport)
    {
        BSApp.LocalizationContext context = BSApp.ContextFromSport(_sport);
        // The localization context is set from both the sport name and the context
        // BSApp.ContextFromSport derives from it.
        ISLocalization.SetContext(_sport.ToString(), context.ToString());
    }

    //--------------------------------------------------
    public void setSelectedSport(string _sport)
    {
        // Converts with BSApp.StringToSport and goes through the enum overload, so the context and
        // the cache update exactly as for an enum value.
        setSelectedSport(BSApp.StringToSport(_sport));
    }

    //--------------------------------------------------
    public void setSelectedSportFromDivision(string _divisionId)
    {
        // An unknown division id leaves the sport unchanged. setSelectedId calls this whenever the
        // event division changes.
        BSEventDivision division = getApp().getDivision(_divisionId);
        if (division != null)
        {
            setSelectedSport(division.getSport());
        }
    }

    //--------------------------------------------------
    public BSEventDivision getSelectedEventDivisionObject()
    {
        // Looks the division up by the selected division id, so with no division selected it
        // returns whatever getDivision gives for an empty id.
        return getApp().getDivision(getSelectedEventDivision());
    }

    //--------------------------------------------------
    public BSEvent getSelectedEventObject()
    {
        // Uses the app's current event, not the id stored under SELECTED_ID_EVENT; nothing in this
        // class keeps the two aligned.
        return getApp().getCurrentEvent();
    }

    //--------------------------------------------------
    public string getSelectedEventName()
    {
        BSEvent e = getSelectedEventObject();
        if (e != null)
        {
            return e.getName();
        }
        return "";
    }

    //--------------------------------------------------
    public string getSelectedEventDivisionName()
    {
        BSEventDivision ev = getSelectedEventDivisionObject();
        if (ev != null)
        {
            return ev.getDivisionName();
        }

        return "";
    }

    //--------------------------------------------------
    public BSEventMgtAction_round getSelectedRoundObject()
    {
        // The round lookup needs both the selected division id and the selected round id.
        return getApp().getRound(getSelectedEventDivision(), getSelectedRoundId());
    }

    //--------------------------------------------------
    public string getSelectedRoundName()
    {
        BSEventMgtAction_round r = getSelectedRoundObject();
        if (r != null)
        {
            return r.getRoundName();
        }

        return "";
    }

    //--------------------------------------------------
    public string getSelectedUserName()
    {
        // The name comes from the app's object cache under a "user:" key, so it is only available
        // once the cache holds that user.
        return getApp().getObjectNameFromCache("user:" + getSelectedUserId());
    }
    #endregion

    #region UIController

    //--------------------------------------------------
    public override void addScreenToHistory(ISUIScreenController _screen, Dictionary<string, object> _params = null, string _extraParam = "", Dictionary<string, string> _ids = null)
    {
        // Save screen menu + current IDs
        string selectedMenu = getCurrentScreenName();
        // The history entry's extra parameter is the current screen name, or the menu controller's
        // selected screen when a menu exists; this value and the selection snapshot replace the
        // caller's _extraParam and _ids.
        if (__menuCtrl != null)
        {
            selectedMenu = __menuCtrl.getSelectedScreen();
        }

        Dictionary<string, string> usedIds = null;
        // When a selection change left a snapshot, this entry carries a copy of it plus the count
        // of screens pushed under that selection in SELECTED_SIZE, and the counter restarts at 0.
        // Otherwise the entry carries no ids and the counter grows by one. Example: select event
        // A, open two screens (counter 2), then select event B; the next entry stores {event: A,
        // --history--: "2"}.
        if(__idsToSave != null)
        {
            usedIds = ISUtils.CopyDictionnary(__idsToSave);
            if (usedIds.ContainsKey(SELECTED_SIZE))
            {
                usedIds[SELECTED_SIZE] = __historySizeInId.ToString();
            }
            else
            {
                usedIds.Add(SELECTED_SIZE, __historySizeInId.ToString());
            }
            // Clearing and nulling the snapshot makes sure it is attached to one history entry
            // only.
            __idsToSave.Clear();
            __idsToSave = null;
            __historySizeInId = 0;
        }
        else
        {
            __historySizeInId++;
        }

        base.addScreenToHistory(_screen, _params, selectedMenu, usedIds);
    }

    //--------------------------------------------------
    protected override void showScreenFromHistory(ISUIScreenHit _screenHit)
    {
        // The base restores the screen first; the selection is rebuilt afterwards, so later
        // queries see the ids that were active for that screen.
        base.showScreenFromHistory(_screenHit);

        // Restore ids
        Dictionary<string, string> usedIds = _screenHit.getSelectedIds();
        // An entry with ids replaces the whole selection map and reloads the screen counter from
        // its SELECTED_SIZE value; an entry without ids just undoes one increment of the counter.
        if(usedIds != null)
        {
            __selectedIds = ISUtils.CopyDictionnary(usedIds);
            __historySizeInId = ISString.ParseInt(usedIds[SELECTED_SIZE]);
        }
        else
        {
            __historySizeInId--;
        }
        // Analytics is told about the restored selection on every return from history.
        updateSelectedEntity();

        if (__menuCtrl != null)
        {
            string extraParam = _screenHit.getExtraParam();
            // The extra parameter holds the menu screen saved by addScreenToHistory, so the
            // matching menu item is highlighted again.
            __menuCtrl.highlightSelectedScreen(extraParam);
        }
    }
    #endregion

    #region Menu
    //--------------------------------------------------
    public void showMenuItemNotifications(string _btnScreenCode, int _nb)
    {
        // This and the other menu and top bar wrappers are no-ops when the matching controller was
        // not created.
        if (__menuCtrl != null)
        {
            __menuCtrl.showMenuItemNotifications(_btnScreenCode, _nb);
        }
    }
    //--------------------------------------------------
    public void showTopBarMenuItem(string _btnScreenCode, bool _show)
    {
        if (__topBarCtrl != null)
        {
            __topBarCtrl.showMenuItem(_btnScreenCode, _show);
        }
    }
    //--------------------------------------------------
    public void showMenuItem(string _btnScreenCode, bool _show)
    {
        if (__menuCtrl != null)
        {
            __menuCtrl.showMenuItem(_btnScreenCode, _show);
        }
    }

    //--------------------------------------------------
    public virtual void onTopBarApply(string _screen)
    {
        // Apply and share are forwarded to the screen found by name; nothing happens when no such
        // screen exists.
        ISUIScreenController s = findScreen(_screen);
        if (s != null)
        {
            s.apply();
        }
    }

    //--------------------------------------------------
    public virtual void onTopBarShare(string _screen)
    {
        ISUIScreenController s = findScreen(_screen);
        if (s != null)
        {
            s.share();
        }
    }

    //--------------------------------------------------
    public void onTopBarMenu()
    {
        Debug.LogError("MENU");
    }

    //--------------------------------------------------
    public void onTopBarClose()
    {
        // Pops every history entry added under the current selection, then goes back once more.
        // Example: with a counter of 2, two entries are removed before gotoPreviousScreen runs.
        for (int i = 0; i < __historySizeInId; i++)
        {
            __history.pop();
        }
        gotoPreviousScreen();
    }

    //--------------------------------------------------
    public void hideMenu()
    {
        if (__menuCtrl != null)
        {
            __menuCtrl.hideMenu();
        }
    }

    //--------------------------------------------------
    public float getTopBarHeight(bool _addSubMenu = true)
    {
        // Returns 0 without a top bar controller; _addSubMenu is passed on to the controller's
        // height computation.
        if (__topBarCtrl != null)
        {
            return __topBarCtrl.getMenuHeight(_addSubMenu);
        }

        return 0;
    }

    //--------------------------------------------------
    public float showMenuInTopBar(BSMenuController.Menu _menu, string _selectedScreen)
    {
        // Returns the height the controller reports when opening the menu, or 0 without a top bar.
        if (__topBarCtrl != null)
        {
            return __topBarCtrl.openMenu(_menu, _selectedScreen);
        }
        return 0;
    }

    //--------------------------------------------------
    public virtual float showMenu(BSMenuController.Menu _menu, string _selectedScreen, bool _bannerAd = false)
    {
        if (__menuCtrl != null)
        {
            // Returns the controller's result, or 0 when no menu controller exists.
            return __menuCtrl.openMenu(_menu, _selectedScreen, _bannerAd, m_alwaysShowBottomMenu);
        }

        return 0;
    }

    //--------------------------------------------------
    public void hideBanner()
    {
        if(__menuCtrl != null)
        {
            __menuCtrl.hideBanner();
        }
    }

    //--------------------------------------------------
    public void restoreBanner()
    {
        if(__menuCtrl != null)
        {
            __menuCtrl.restoreBanner();
        }
    }

    //--------------------------------------------------
    public float getMenuHeight(bool _scaledFromCanvas = false)
    {
        if(__menuCtrl != null)
        {
            // A closed menu takes no height, so layouts get 0 both when the menu is closed and
            // when no menu controller exists.
            if(__menuCtrl.isOpen())
            {
                return __menuCtrl.getHeight(_scaledFromCanvas);
            }
            return 0; // Menu is closed
        }

        return 0;
    }
    #endregion

    #region Specific navigation
    //--------------------------------------------------
    public override void openHelp()
    {
        if(m_popupHelp != null)
        {
            // Help content is looked up by the current screen name and passed, with that name,
            // under the "questions" and "screen" keys; with no help popup assigned, nothing opens.
            List<BSAppDataHelpQuestion> questions = getApp().getQuestionsForPage(getCurrentScreenName());
            Dictionary<string, object> _params = new Dictionary<string, object>();
            _params.Add("questions", questions);
            _params.Add("screen", getCurrentScreenName());
            m_popupHelp.show(_params);
        }
    }
    #endregion

    #region Top Bar
    //--------------------------------------------------
    public virtual void showTopBar(string _titleTrCode, bool _localize = true)
    {
        if (__topBarCtrl != null)
        {
            // Tells the top bar whether there is history to go back to and whether help questions
            // exist for the current screen, both read at the moment the bar opens.
            bool hasHist = hasHistory();
            bool hasQuestions = getApp().hasQuestionsForPage(getCurrentScreenName());
            __topBarCtrl.open(_titleTrCode, hasHist, _localize, hasQuestions);
        }
    }

    //--------------------------------------------------
    public void setTopBarBackgroundColor(string _color)
    {
        if (__topBarCtrl != null)
        {
            __topBarCtrl.setBackgroundColor(_color);
        }
    }

    //--------------------------------------------------
    public void showTopBarBtnBack(bool _show)
    {
        if (__topBarCtrl != null)
        {
            __topBarCtrl.showBtnBack(_show);
        }
    }

    //--------------------------------------------------
    public void showTopBarBtnHelp(bool _show)
    {
        if (__topBarCtrl != null)
        {
            __topBarCtrl.showBtnHelp(_show);
        }
    }

    //--------------------------------------------------
    public void hideTopBar()
    {
        if (__topBarCtrl != null)
        {
            __topBarCtrl.hideScreen();
        }
    }

    //--------------------------------------------------
    public void hideTopBarActionBtn()
    {
        if (__topBarCtrl != null)
        {
            __topBarCtrl.hideActionBtn();
        }
    }

    //--------------------------------------------------
    public void initTopBarActionBtn(BSTopBarController.BtnAction _action, string _screen = "", string _placement = "right", Dictionary<string, object> _params = null)
    {
        if (__topBarCtrl != null)
        {
            // This action button targets a screen name with parameters;
            // initTopBarActionBtnWithCallback below runs a delegate instead.
            __topBarCtrl.initActionBtn(_action, _screen, _placement, _params);
        }
    }

    //--------------------------------------------------
    public void initTopBarActionBtnWithCallback(BSTopBarController.BtnAction _action, Action _callback, string _placement = "right")
    {
        if (__topBarCtrl != null)
        {
            __topBarCtrl.initActionBtnWithCallback(_action, _callback, _placement);
        }
    }

    //--------------------------------------------------
    public void setTopBarTitle(string _text, bool _localize = true)
    {
        if (__topBarCtrl != null)
        {
            __topBarCtrl.setTitle(_text, _localize);
        }
    }

    //--------------------------------------------------
    public bool showLoadingStatus(float _scrollY)
    {
        if (__topBarCtrl != null)
        {
            // Returns false without a top bar; otherwise the controller decides from the scroll
            // position.
            return __topBarCtrl.showLoadingStatus(_scrollY);
        }

        return false;
    }

    //--------------------------------------------------
    public void showTopBarTitleBtn(Action _callback)
    {
        if (__topBarCtrl != null)
        {
            __topBarCtrl.showTitleBtn(_callback);
        }
    }

    //--------------------------------------------------
    public void updateLastPageUpdate()
    {
        if (__topBarCtrl != null)
        {
            __topBarCtrl.updateLastUpdate();
        }
    }
    #endregion

    #region Loading
    //--------------------------------------------------
    public override void startLoading()
    {
        // Shows the overlay, clears the previous status text and starts the top bar's loading
        // indicator; stopLoading undoes the same three steps.
        showLoadingFilter(true);
        if (m_loadingStatus != null)
        {
            m_loadingStatus.empty();
        }

        if (__topBarCtrl != null)
        {
            __topBarCtrl.showLoading();
        }
    }

    //--------------------------------------------------
    public override void setLoadingStatus(string _txt, Action _callback, bool _translate = true)
    {
        bool isOpen = false;
        // Status text is written locally only when both the label and the overlay exist and the
        // overlay is active; the base controller receives the call in every case.
        if(m_loadingStatus != null && m_loadingFilter != null)
        {
            isOpen =  m_loadingFilter.activeSelf;
        }

        if (isOpen)
        {
            m_loadingStatus.setText(_txt, _translate);
        }
        base.setLoadingStatus(_txt, _callback, _translate);
    }

    //--------------------------------------------------
    public void showLoadingFilter(bool _show)
    {
        if (m_loadingFilter != null)
        {
            m_loadingFilter.SetActive(_show);
        }
    }

    //--------------------------------------------------
    public override void stopLoading()
    {
        showLoadingFilter(false);
        if (m_loadingStatus != null)
        {
            m_loadingStatus.empty();
        }

        if (__topBarCtrl != null)
        {
            __topBarCtrl.hideLoading();
        }
    }
    #endregion

    #region Options
    //--------------------------------------------------
    public void showTopBarSeparator(bool _show)
    {
        if (__topBarCtrl != null)
        {
            __topBarCtrl.showSeparator(_show);
        }
    }
    #endregion

    #region Page navigation
    //----------------------------------------------------------------------------------------------------------
    public abstract void showPage_signIn(bool _autoSubmit = true, int _error = 0, bool _saveCallback = false);

    //----------------------------------------------------------------------------------------------------------
    public abstract void showPage_user_home(BSUser _user = null);

    //----------------------------------------------------------------------------------------------------------
    public virtual void showPageFromMenu(string _screenCode)
    {
        // Does not reopen a screen that is already shown, so selecting the current menu item does
        // nothing.
        if (!isScreenOpen(_screenCode))
        {
            showScreen(_screenCode);
        }
    }
    #endregion

    #region Popups
    //--------------------------------------------------
    public void popupQuestion(string _title, string _content, Action<bool> _callback, string _icon = "", bool _useScroll = false)
    {
        // Question popup arguments; the callback receives the user's answer as a bool.
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["text"] = _content;
        args["callback"] = _callback;
        args["use_scroll"] = _useScroll;

        openPopup(POPUP_QUESTION, _title, args, _icon);
    }

    //--------------------------------------------------
    public void popupInformation(string _title, string _content, Action _callback = null, string _icon = "", bool _canClose = true)
    {
        // _canClose is forwarded to openPopup, and the callback may be null.
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["text"] = _content;
        args["callback"] = _callback;

        openPopup(POPUP_INFORMATION, _title, args, _icon, _canClose);
    }

    //--------------------------------------------------
    public void popupInputText(string _title, BSDataFieldDescriptor _field, bool _autoValidation, Action<bool, string> _callback)
    {
        // The text input popup reads config, callback and auto_validation; the callback gets the
        // success flag and the entered string.
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["config"] = _field;
        args["callback"] = _callback;
        args["auto_validation"] = _autoValidation;
        openPopup(POPUP_INPUT_TEXT, _title, args);
    }

    //--------------------------------------------------
    public void popupInputDate(string _title, string _fieldTitle, DateTime _default, Action<bool, string> _callback, bool _autoValidation = false)
    {
        // The date popup is driven by a Date field descriptor named "value", initialized with
        // _default.
        BSDataFieldDescriptor descDate = BSDataFieldDescriptor.CreateDate("value", _fieldTitle, BSFormField.Type.Date, _default);
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["config"] = descDate;
        args["callback"] = _callback;
        args["auto_validation"] = _autoValidation;
        openPopup(POPUP_INPUT_DATE, _title, args);
    }

    //--------------------------------------------------
    public void popupInputColorPickerFree(string _title, string _fieldTitle, string _default, Action<bool, string> _callback, bool _autoValidation = false)
    {
        // Same pattern as the date popup, with a free color field initialized from the _default
        // string.
        BSDataFieldDescriptor descDate = BSDataFieldDescriptor.CreateColorFree("value", _fieldTitle, _default);
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["config"] = descDate;
        args["callback"] = _callback;
        args["auto_validation"] = _autoValidation;
        openPopup(POPUP_INPUT_COLORPICKERFREE, _title, args);
    }

    //--------------------------------------------------
    public void popupInputInt(string _title, string _fieldTitle, string _fieldTodo, int _default, bool _autoValidation, Action<bool, int> _callback)
    {
        // Builds an integer text field prefilled with _default, then converts the popup's string
        // result; on cancel the callback gets false and 0.
        BSDataFieldDescriptor descText = BSDataFieldDescriptor.CreateText("value", _fieldTitle, _fieldTodo, BSFormField.Type.Int, InputField.ContentType.IntegerNumber, false, _default.ToString());
        popupInputText(_title, descText, _autoValidation, delegate (bool _ok, string _value) {
            int intValue = 0;
            if (_ok)
            {
                intValue = ISString.ParseInt(_value);
            }
            _callback(_ok, intValue);
        });
    }

    //--------------------------------------------------
    public void popupInputFloat(string _title, string _fieldTitle, string _fieldTodo, float _default, bool _autoValidation, Action<bool, float> _callback)
    {
        // Decimal field prefilled with two decimals, e.g. 3.5 shows as "3.50"; on cancel the
        // callback gets false and 0.
        BSDataFieldDescriptor descText = BSDataFieldDescriptor.CreateText("value", _fieldTitle, _fieldTodo, BSFormField.Type.Int, InputField.ContentType.DecimalNumber, false, _default.ToString("0.00"));
        popupInputText(_title, descText, _autoValidation, delegate (bool _ok, string _value) {
            float floatValue = 0;
            if (_ok)
            {
                floatValue = ISString.ParseFloat(_value);
            }
            _callback(_ok, floatValue);
        });
    }

    //--------------------------------------------------
    public void popupInputScore(string _label, float _defaultScore, Action<bool, int, float> _callback, int _scoreMax = 10)
    {
        // When the score popup is missing or already open, the caller still gets one answer: false
        // with judge 0 and score 0, queued through ISEventProcessor rather than invoked during
        // this call.
        if (m_popupInputScore == null)
        {
            // Return null to the caller
            if (_callback != null)
            {
                ISEventProcessor.QueueEvent(_callback, false, 0, 0f);
            }
            return;
        }

        if (m_popupInputScore.isOpen())
        {
            // Return null to the caller
            if (_callback != null)
            {
                ISEventProcessor.QueueEvent(_callback, false, 0, 0f);
            }
            return;
        }

        // Keys read by the score popup: callback, score, label and max.
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("callback", _callback);

        _params.Add("score", _defaultScore);
        _params.Add("label", _label);
        _params.Add("max", _scoreMax);
        m_popupInputScore.show(_params);
    }

    //--------------------------------------------------
    public void popupUploadImage(string _id, BSImg.S3Image _type, BSImg.S3Entity _entity, Action<bool> _callback)
    {
        // Keys read by the upload popup; without the popup assigned, only an error is logged and
        // the callback is never called.
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("callback", _callback);

        _params.Add("id", _id);
        _params.Add("type", _type);
        _params.Add("entity", _entity);
        if (m_popupUploadImage != null)
        {
            m_popupUploadImage.show(_params);
        } else
        {
            Debug.LogError("Missing the popup to upload an image!");
        }
    }


    //--------------------------------------------------
    public void popupWorkoutInfo(BSEventMgtHeat _heat)
    {
        // The workout info popup gets the heat plus the selected event id; without the popup
        // assigned, only an error is logged.
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("heat", _heat);
        _params.Add("id_event", getSelectedEvent());
        if (m_popupWorkoutInfo != null)
        {
            m_popupWorkoutInfo.show(_params);
        }
        else
        {
            Debug.LogError("Missing the popup to show workout info!");
        }
    }

    //--------------------------------------------------
    public void popupInputRunScore(int _runIndex, string _color, int _defaultJudge, float _defaultScore, Action<bool, int, float> _callback, int _nbJudges = -1, int _scoreMax = 10, string _riderName = "", BSEventMgtScoringRules_judging _rules = null)
    {
        // Same guard as popupInputScore, so a second request while the popup is open gets a queued
        // false answer instead of replacing the open one.
        if (m_popupInputScore == null)
        {
            // Return null to the caller
            if (_callback != null)
            {
                ISEventProcessor.QueueEvent(_callback, false, 0, 0f);
            }
            return;
        }

        if (m_popupInputScore.isOpen())
        {
            // Return null to the caller
            if (_callback != null)
            {
                ISEventProcessor.QueueEvent(_callback, false, 0, 0f);
            }
            return;
        }

        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("callback", _callback);

        // Judge selection is editable only with more than one judge; both the default of -1 judges
        // and exactly one give judge_edit 0.
        _params.Add("judge_edit", _nbJudges > 1 ? 1 : 0);
        _params.Add("judge_index", _defaultJudge);
        _params.Add("judge_nb", _nbJudges);
        _params.Add("score", _defaultScore);
        _params.Add("color", _color);
        _params.Add("run", _runIndex);
        _params.Add("max", _scoreMax);
        _params.Add("rider_name", _riderName);
        _params.Add("rules", _rules);
        m_popupInputScore.show(_params);
    }

    //--------------------------------------------------
    public void popupInputRunTricksScore(int _runIndex, string _color, int _defaultJudge, BSEventMgtScoringRules_judging _rules, BSEventMgtHeatRun _run, Action<bool, BSEventMgtHeatRun> _callback, int _nbJudges = -1, string _riderName = "")
    {
        // Same guard as the score popups, but the queued answer is false with a null run.
        if (m_popupInputTricksScore == null)
        {
            // Return null to the caller
            if (_callback != null)
            {
                ISEventProcessor.QueueEvent(_callback, false, null);
            }
            return;
        }

        if (m_popupInputTricksScore.isOpen())
        {
            // Return null to the caller
            if (_callback != null)
            {
                ISEventProcessor.QueueEvent(_callback, false, null);
            }
            return;
        }

        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("callback", _callback);

        // Follows the judge_edit rule of popupInputRunScore; the run object is passed so the popup
        // can fill it in and return it through the callback.
        _params.Add("judge_edit", _nbJudges > 1 ? 1 : 0);
        _params.Add("judge_index", _defaultJudge);
        _params.Add("judge_nb", _nbJudges);
        _params.Add("rules", _rules);
        _params.Add("run_object", _run);
        _params.Add("color", _color);
        _params.Add("run", _runIndex);
        _params.Add("rider_name", _riderName);
        m_popupInputTricksScore.show(_params);
    }

    //--------------------------------------------------
    public void popupInputSelectEventDivision(string _eventId, string _title, string _fieldTitle, Action<bool, string> _callback)
    {
        // The loading overlay stays up until the event and its divisions are loaded, because
        // stopLoading is only called inside the load callback.
        startLoading();
        getApp().loadEventAndDivisions(_eventId, delegate (BSEvent _event) {
            List<BSEventDivision> divisions = _event.getDivisions();
            Dictionary<string, string> divisionsStr = new Dictionary<string, string>();
            // Maps each division id to its name for the dropdown; Dictionary.Add throws if two
            // divisions share an id.
            for (int i = 0; i < divisions.Count; i++)
            {
                divisionsStr.Add(divisions[i].getId(), divisions[i].getDivisionName());
            }
            stopLoading();
            BSDataFieldDescriptor descEV = BSDataFieldDescriptor.CreateDropdown("field", _fieldTitle, divisionsStr);
            popupInputDropDown(_title, descEV, _callback);

        });
    }

    //--------------------------------------------------
    public void popupInputDropdownText(string _title, BSDataFieldDescriptor _field1, BSDataFieldDescriptor _field2, bool _setFocus, Action<bool, string, string> _callback)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();

        args["config_1"] = _field1;
        args["config_2"] = _field2;
        args["callback"] = _callback;
        args["focus"] = _setFocus;
        openPopup(POPUP_INPUT_DROPDOWN_TEXT, _title, args);
    }

    //--------------------------------------------------
    public void popupInputDropDown(string _title, BSDataFieldDescriptor _field, Action<bool, string> _callback, bool _autoCloseWhenClick = false)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["config"] = _field;
        args["callback"] = _callback;
        args["autoclose_click"] = _autoCloseWhenClick;
        openPopup(POPUP_INPUT_DROPDOWN, _title, args);
    }

    //--------------------------------------------------
    public void popupInputDropDown(string _title, string _fieldTitle, Dictionary<string, string> _options, string _default, Action<bool, string> _callback, bool _autoCloseIfOneOption = false, bool _autoCloseWhenClick = false)
    {
        // With auto-close and exactly one option, the popup is skipped and the callback runs at
        // once, synchronously, with true and the value ISUtils.GetAt returns for index 0. Empty or
        // larger option sets always open the popup.
        if (_autoCloseIfOneOption && _options.Count == 1)
        {
            _callback(true, ISUtils.GetAt(_options, 0));
        }
        else
        {
            // The dropdown field is named "value" and starts on _default.
            BSDataFieldDescriptor descDD = BSDataFieldDescriptor.CreateDropdown("value", _fieldTitle, _options, false, _default);
            popupInputDropDown(_title, descDD, _callback, _autoCloseWhenClick);
        }
    }

    //--------------------------------------------------
    public void popupInputText2(string _title, BSDataFieldDescriptor _field1, BSDataFieldDescriptor _field2, Action<bool, string, string> _callback)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();

        args["config_1"] = _field1;
        args["config_2"] = _field2;
        args["callback"] = _callback;
        openPopup(POPUP_INPUT_TEXT2, _title, args);
    }

    //--------------------------------------------------
    public void popupInputInt2(string _title, string _title1, string _title2, Action<bool, int, int> _callback, int _default1 = 0, int _default2 = 0)
    {
        // Two integer fields named value1 and value2; both string results are parsed with
        // ISString.ParseInt, also when the popup is cancelled.
        BSDataFieldDescriptor descInt1 = BSDataFieldDescriptor.CreateInt("value1", _title1, "", false, _default1);
        BSDataFieldDescriptor descInt2 = BSDataFieldDescriptor.CreateInt("value2", _title2, "", false, _default2);
        popupInputText2(_title, descInt1, descInt2, delegate (bool _ok, string _number1, string _number2)
        {
            _callback(_ok, ISString.ParseInt(_number1), ISString.ParseInt(_number2));
        });
    }

    //--------------------------------------------------
    public void popupInputIPAndPort(string _title, string _titleIp, string _defaultIP, string _titlePort, int _defaultPort, Action<bool, string, int> _callback)
    {
        BSDataFieldDescriptor descIp = BSDataFieldDescriptor.CreateText("value1", _titleIp, "", BSFormField.Type.StandardText, InputField.ContentType.Standard, false, _defaultIP);
        BSDataFieldDescriptor descInt = BSDataFieldDescriptor.CreateInt("value2", _titlePort, "", false, _defaultPort, true, -1, -1);
        // The IP comes back unchanged as a string, while the port string is parsed to an int, also
        // on cancel.
        popupInputText2(_title, descIp, descInt, delegate (bool _ok, string _retIp, string _retPort)
        {
            _callback(_ok, _retIp, ISString.ParseInt(_retPort));
        });
    }

    //--------------------------------------------------
    public void popupInputDropdown2(string _title, BSDataFieldDescriptor _field1, BSDataFieldDescriptor _field2, Action<bool, string, string> _callback)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();

        args["config_1"] = _field1;
        args["config_2"] = _field2;
        args["callback"] = _callback;
        openPopup(POPUP_INPUT_DROPDOWN2, _title, args);
    }

    //--------------------------------------------------
    public void popupInputDropDown2(string _title, string _fieldTitle1, Dictionary<string, string> _options1, string _default1, string _fieldTitle2, Dictionary<string, string> _options2, string _default2, Action<bool, string, string> _callback)
    {
        // Two dropdown fields named value1 and value2, each with its own options and default,
        // shown in one popup.
        BSDataFieldDescriptor desc1 = BSDataFieldDescriptor.CreateDropdown("value1", _fieldTitle1, _options1, false, _default1);
        BSDataFieldDescriptor desc2 = BSDataFieldDescriptor.CreateDropdown("value2", _fieldTitle2, _options2, false, _default2);
        popupInputDropdown2(_title, desc1, desc2, _callback);
    }

    //--------------------------------------------------
    public void popupInputColorList(string _title, BSDataFieldDescriptor _field, Action<bool, string> _callback)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["config"] = _field;
        args["callback"] = _callback;
        openPopup(POPUP_INPUT_COLORLIST, _title, args);
    }

    //--------------------------------------------------
    public void popupInputColorList(string _title, string _fieldTitle, string[] _colors, string _palette, Action<bool, string> _callback, string _colorNamePrefix = "")
    {
        // The palette string and name prefix are handed to the color list descriptor.
        BSDataFieldDescriptor descColor = BSDataFieldDescriptor.CreateColorList("value", _fieldTitle, _colors, _palette, _colorNamePrefix);
        popupInputColorList(_title, descColor, _callback);
    }

    //--------------------------------------------------
    public void popupInputRashguardColors(string _title, string _fieldTitle, string[] _colors, Action<bool, string[]> _callback)
    {
        // Uses a fixed palette of eleven color names with the "jersey_" prefix. On success the
        // comma-separated result is split, e.g. "red,blue" gives ["red","blue"]; on cancel the
        // callback gets the original _colors array back.
        popupInputColorList(_title, _fieldTitle, _colors, "red,white,yellow,blue,black,green,pink,orange,teal,gold,grey", delegate (bool _ok, string _value) {
            string[] jerseys = _colors;
            if (_ok)
            {
                jerseys = _value.Split(',');
            }
            _callback(_ok, jerseys);
        }, "jersey_");
    }

    //--------------------------------------------------
    public void popupInputColorPicker(string _title, BSDataFieldDescriptor _field, Action<bool, string> _callback)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["config"] = _field;
        args["callback"] = _callback;
        openPopup(POPUP_INPUT_COLORPICKER, _title, args);
    }

    //--------------------------------------------------
    public void popupInputColorPicker(string _title, string _fieldTitle, string _palette, Action<bool, string> _callback, string _colorNamePrefix = "", string _default = "")
    {
        // The palette, prefix and default go into a color picker descriptor named "value".
        BSDataFieldDescriptor descColor = BSDataFieldDescriptor.CreateColorPicker("value", _fieldTitle, _palette, _colorNamePrefix, _default);
        popupInputColorPicker(_title, descColor, _callback);
    }

    //--------------------------------------------------
    public void popupInputColorPicker(string _title, string _fieldTitle, Action<bool, string> _callback, string _default = "")
    {
        // Uses the same jersey palette and prefix as popupInputRashguardColors.
        popupInputColorPicker(_title, _fieldTitle, "red,white,yellow,blue,black,green,pink,orange,teal,gold,grey", _callback, "jersey_", _default);
    }
    #endregion

    #region Selected IDs
    //--------------------------------------------------
    protected bool isIdSelected()
    {
        // Any non-empty value counts as a selection, except the history counter entry.
        foreach (KeyValuePair<string, string> pair in __selectedIds)
        {
            if (!string.IsNullOrEmpty(pair.Value) && pair.Key != SELECTED_SIZE) // Ignore history size
            {
                return true;
            }
        }
        return false;
    }

    //--------------------------------------------------
    protected string getSelectedId(string _key)
    {
        // A missing key reads as an empty string.
        if (__selectedIds.ContainsKey(_key))
        {
            return __selectedIds[_key];
        }
        return "";
    }

    //---------------------------------------------------------------------------
    protected void updateSelectedEntity()
    {
        string topParType = "";
        string topParId = "";
        foreach (KeyValuePair<string, string> pair in __selectedIds)
        {
            // Reports the first non-empty top-level entry. Sub-selections and the history counter
            // are skipped, and when none is found, analytics gets an empty type and id.
            if (!string.IsNullOrEmpty(pair.Value) && pair.Key != SELECTED_SIZE && pair.Key != SELECTED_ID_EVENT_DIVISION && pair.Key != SELECTED_ID_EVENT_ROUND && pair.Key != SELECTED_ID_TOUR_DIVISION) // Ignore history size and sub-selections
            {
                topParType = pair.Key;
                topParId = pair.Value;
                break;
            }
        }
        BSAnalyticsMgr.GetInstance().contentSelected(topParType, topParId);
    }

    //--------------------------------------------------
    protected bool setSelectedId(string _key, string _id, bool _forceEmpty = false)
    {
        // Empty ids are ignored unless _forceEmpty is set, so the plain setters cannot clear a
        // selection; only a value different from the stored one changes anything.
        if (!ISString.IsEmpty(_id) || _forceEmpty)
        {
            string old = getSelectedId(_key);
            if (_id != old)
            {
                // A top-level key replaces the whole selection: a non-empty previous value makes a
                // snapshot for addScreenToHistory, then the map is cleared. Sub-selection keys
                // keep the rest of the map. Example: from {event: A, event_division: D}, setting
                // event B leaves {event: B}, while setting division E leaves {event: A,
                // event_division: E}.
                if (_key != SELECTED_ID_EVENT_DIVISION && _key != SELECTED_ID_EVENT_ROUND && _key != SELECTED_ID_TOUR_DIVISION)
                {
                    if (!ISString.IsEmpty(old))
                    {
                        __idsToSave = ISUtils.CopyDictionnary(__selectedIds);
                    }
                    __selectedIds.Clear();
                }

                if (!__selectedIds.ContainsKey(_key))
                {
                    __selectedIds.Add(_key, _id);
                }
                else
                {
                    __selectedIds[_key] = _id;
                }

                updateSelectedEntity();

                // Selecting a division also switches the UI's sport to that division's sport.
                if (_key == SELECTED_ID_EVENT_DIVISION)
                {
                    setSelectedSportFromDivision(_id);
                }
            }
        }

        // Tells whether the key now holds a non-empty id, so it is also true when nothing changed
        // because the same id was already selected.
        if (ISString.IsEmpty(getSelectedId(_key)))
        {
            return false;
        }

        return true;
    }
    #endregion

    #region IDS
    //--------------------------------------------------
    public string getSelectedUserId()
    {
        return getSelectedId(SELECTED_ID_USER);
    }

    //--------------------------------------------------
    public string getSelectedOrganization()
    {
        // An explicitly set organization wins; otherwise the current event's organization is used,
        // and the result is empty if neither exists.
        string id = __selectedOrganization;
        if (ISString.IsEmpty(id))
        {
            // Try to get organization from competition
            BSEvent ev = getSelectedEventObject();
            if (ev != null)
            {
                id = ev.getOrganizationId();
            }
        }

        return id;
    }

    //--------------------------------------------------
    public virtual void setSelectedOrganization(string _id)
    {
        __selectedOrganization = _id;
    }

    //--------------------------------------------------
    public string getSelectedOrganizationName()
    {
        // The name comes from the object cache under an "organization:" key.
        return getApp().getObjectNameFromCache("organization:" + getSelectedOrganization());
    }

    //--------------------------------------------------
    public string getSelectedTourId()
    {
        return getSelectedId(SELECTED_ID_TOUR);
    }

    //--------------------------------------------------
    public string getSelectedSpotId()
    {
        return getSelectedId(SELECTED_ID_SPOT);
    }

    //--------------------------------------------------
    public string getSelectedEvent()
    {
        return getSelectedId(SELECTED_ID_EVENT);
    }

    //--------------------------------------------------
    public bool isSelectedEventLiveOrOnHold()
    {
        // False when the app has no current event.
        BSEvent ev = getApp().getCurrentEvent();
        if (ev == null)
        {
            return false;
        }

        return ev.isRunningOrOnHold();
    }

    //--------------------------------------------------
    public bool isSelectedEventSingleGame()
    {
        BSEvent ev = getApp().getCurrentEvent();
        if (ev == null)
        {
            return false;
        }

        return ev.isSingleGame();
    }

    //--------------------------------------------------
    public string getSelectedEventDivision()
    {
        return getSelectedId(SELECTED_ID_EVENT_DIVISION);
    }

    //--------------------------------------------------
    public string getSelectedTourDivision()
    {
        return getSelectedId(SELECTED_ID_TOUR_DIVISION);
    }

    //--------------------------------------------------
    public string getSelectedRoundId()
    {
        return getSelectedId(SELECTED_ID_EVENT_ROUND);
    }

    //--------------------------------------------------
    public bool setSelectedUser(BSUser _item)
    {
        // A null item passes an empty id, which setSelectedId ignores, so the user selection is
        // not cleared.
        string id = _item == null ? "" : _item.getId();
        return setSelectedUser(id);
    }

    //--------------------------------------------------
    public bool setSelectedUser(string _id)
    {
        return setSelectedId(SELECTED_ID_USER, _id);
    }

    //--------------------------------------------------
    public virtual bool setSelectedEvent(string _id)
    {
        // The base only records the id under the event key; overrides can add work on event
        // selection.
        return setSelectedId(SELECTED_ID_EVENT, _id);
    }

    //--------------------------------------------------
    public bool setSelectedTour(BSTour _item)
    {
        string id = _item == null ? "" : _item.getId();
        return setSelectedTour(id);
    }

    //--------------------------------------------------
    public bool setSelectedTour(string _id)
    {
        return setSelectedId(SELECTED_ID_TOUR, _id);
    }

    //--------------------------------------------------
    public bool setSelectedSpot(string _id)
    {
        return setSelectedId(SELECTED_ID_SPOT, _id);
    }

    //--------------------------------------------------
    public bool setSelectedDivision(string _id, bool _forceEmpty = false)
    {
        // _forceEmpty allows clearing the division; as a sub-selection, it leaves the rest of the
        // map in place.
        return setSelectedId(SELECTED_ID_EVENT_DIVISION, _id, _forceEmpty);
    }

    //--------------------------------------------------
    public bool setSelectedTourDivision(string _id, bool _forceEmpty = false)
    {
        return setSelectedId(SELECTED_ID_TOUR_DIVISION, _id, _forceEmpty);
    }

    //--------------------------------------------------
    public bool setSelectedRound(BSEventMgtAction_round _item)
    {
        string id = _item == null ? "" : _item.getId();
        return setSelectedRound(id);
    }

    //--------------------------------------------------
    public bool setSelectedRound(string _id)
    {
        return setSelectedId(SELECTED_ID_EVENT_ROUND, _id);
    }
    #endregion

    #region Ads
    //--------------------------------------------------
    public virtual void insertAd(ISUIVerticalLayout _layout, string _prefab = "")
    {

    }

    //--------------------------------------------------
    public virtual void showPage_user_compare(List<string> _ids, BSStatsFilter _filter = null)
    {

    }
    #endregion

    #region Logs
    /// <summary>
    /// Full path of the current log file; stays empty until initLog runs, which canOpenLogFolder
    /// checks.
    /// </summary>
    protected string __logFileName = "";

    //--------------------------------------------------
    protected void initLog(string _id)
    {
        // The file name joins the current time string and _id; the file lives under the app's
        // persistent "app_log" folder, whose path is created first.
        string filename = ISString.NowToString(true, true, true) + "_" + _id + ".txt";
        __logFileName = getApp().buildPersistentPath("app_log", filename);
        ISUtils.EnsureFilePathExists(__logFileName);
        Debug.Log("Log filename = " + __logFileName);
        // From now on every Unity log message is appended to the file; each initLog call adds one
        // more subscription, so it must be matched by closeLog.
        Application.logMessageReceived += logCallback;
    }

    //--------------------------------------------------
    protected void closeLog()
    {
        Debug.Log("Close log");
        Application.logMessageReceived -= logCallback;
    }

    //--------------------------------------------------
    public void logCallback(string _logString, string _stackTrace, LogType _type)
    {
        // Each entry is a header with the log type and time, followed by the message and the stack
        // trace, each on its own line; the file is only appended to.
        string text = "********* [" + _type.ToString() + "] at " + ISString.NowToString(true, true) + " *********\n";
        text += _logString + "\n";
        text += _stackTrace + "\n";
        ISUtils.AppendText(__logFileName, text);
    }

    //--------------------------------------------------
    public bool canOpenLogFolder()
    {
        // True only after initLog, and only on Windows, macOS or in the editor.
        if (ISString.IsEmpty(__logFileName))
        {
            return false;
        }
        if (ISUnityUtils.IsWindows() || ISUnityUtils.IsMac() || ISUnityUtils.IsEditor())
        {
            return true;
        }

        return false;
    }

    //--------------------------------------------------
    public void openLogFolder()
    {
        ISUnityUtils.OpenFileInExplorer(__logFileName);
    }
    #endregion

    #region Helpers
    //--------------------------------------------------
    public static string FormatVersionNumber(int _number)
    {
        // Reads digits by position: one major, two minor, two patch, then one branch digit, so
        // 123456 becomes version "1.23.45" and branch "6". Numbers with fewer than six digits make
        // Substring throw ArgumentOutOfRangeException, and digits past the sixth are ignored.
        string num = _number.ToString();
        string version = num.Substring(0, 1) + "." + num.Substring(1, 2) + "." + num.Substring(3, 2);
        string branch = num.Substring(5, 1);
        // The version replaces "%v" through localization, then the branch replaces "%b" in the
        // result.
        return ISLocalization.LocalizeAndReplace("judge_client_bottom_area_info", version, "%v").Replace("%b", branch);
    }

    //--------------------------------------------------
    public static string FormatHeatParticipantName(BSEventMgtHeatParticipant _participant, bool _forceFull = false)
    {
        string name = "";
        if (_participant != null)
        {
            // A null participant gives an empty string; otherwise the name is shortened by
            // BSAppUIConfig.FormatName unless _forceFull is set, and the bib number extension is
            // appended last in both cases.
            name = _participant.getName();
            if (!_forceFull)
            {
                name = BSAppUIConfig.FormatName(name);
            }
            name = _participant.appendBidNumberExtension(name);
        }
        return name;
    }

    //--------------------------------------------------
    public static string InitRashguardColor(BSEventMgtHeatParticipant _rider, BSImg _img)
    {
        string color = "";
        // The image is shown and tinted only when the rider has judging data with a non-empty
        // jersey color, and hidden otherwise; the color name is returned either way.
        if(_rider != null && !_rider.isJudgingEmpty())
        {
            color = _rider.getJudging().getJerseyColor();
        }
        if (!string.IsNullOrEmpty(color))
        {
            _img.gameObject.SetActive(true);
            _img.setColor(color);
        }
        else
        {
            _img.gameObject.SetActive(false);
        }

        return color;
    }

    //--------------------------------------------------
    public static string InitRashguardColor(BSEventMgtHeatParticipant _rider, Image _img)
    {
        // Same rule as the BSImg overload, for a plain UI Image tinted with the color ISStylesheet
        // resolves from the name.
        string color = "";
        if (_rider != null && !_rider.isJudgingEmpty())
        {
            color = _rider.getJudging().getJerseyColor();
        }
        if (!string.IsNullOrEmpty(color))
        {
            _img.gameObject.SetActive(true);
            _img.color = ISStylesheet.GetColor(color);
        }
        else
        {
            _img.gameObject.SetActive(false);
        }

        return color;
    }

    //--------------------------------------------------
    public void checkImgExists(string _id, BSImg.S3Image _type, BSImg.S3Entity _entity, Action<bool> _callback, bool _useCache = false)
    {
        // Builds the S3 image URL with BSAppConfig.CreateS3ImageURL and checks it in a coroutine,
        // so the answer arrives later through the callback.
        string url = BSAppConfig.CreateS3ImageURL(_id, _type, _entity, _useCache, 5, true);
        StartCoroutine(checkRemoteFileExists(url, _callback));
    }

    //--------------------------------------------------
    protected IEnumerator checkRemoteFileExists(string _url, Action<bool> _callback)
    {
        WWW www = new WWW(_url);
        // The coroutine waits here until the request finishes before reading its error and
        // texture.
        yield return www;

        bool exist = false;
        // A response counts as an existing image only if it downloaded without error and its
        // texture is not 8 by 8 pixels; the texture is destroyed right after the check, since only
        // the flag is needed.
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            if (texture.width != 8 || texture.height != 8)
            {
                exist = true;        // so it is not the blank file
            }
            Destroy(texture);
        }
        www.Dispose();
        // The result is queued through ISEventProcessor rather than passed to the callback
        // directly from the coroutine.
        ISEventProcessor.QueueEvent(_callback, exist);
    }
    #endregion

    /// <summary>
    /// Empty hook; subclasses override it, and popupSubscription below, to show ads or the
    /// subscription popup.
    /// </summary>
    public virtual void showAdBanner(bool _show)
	{
		
	}
	
	//--------------------------
	public static void OpenSubscriptionPopup(string _origin)
	{
		// Static entry point for code without a reference to the controller; it forwards to the
		// instance's popupSubscription.
		GetInstance().popupSubscription(_origin);
	}
	
	
	//--------------------------
	public virtual void popupSubscription(string _origin)
	{
		
	}

    //--------------------------------------------------
    public void downloadSprite(string _url, Action<Sprite> _callback)
    {
        // Starts the download coroutine on this component; the callback receives the sprite, or
        // null on failure.
        StartCoroutine(downloadSpriteRaw(_url, _callback));
    }

    //--------------------------------------------------
    protected IEnumerator downloadSpriteRaw(string _url, Action<Sprite> _callback)
    {
        WWW www = new WWW(_url);
        yield return www;

        bool error = true;
        Sprite sprite = null;
        Texture2D texture = null;

        // Same rule as checkRemoteFileExists: an error or an 8 by 8 texture counts as a failed
        // download.
        if (string.IsNullOrEmpty(www.error))
        {
            texture = www.texture;
            if (texture.width != 8 || texture.height != 8)
            {
                error = false;        // so it is not the blank file
            }
        }

        if (!error)
        {
            // On success the downloaded texture stays alive as the sprite's texture, with a
            // centered pivot; it is destroyed only when no sprite is made.
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        else if (texture != null)
        {
            Destroy(texture);
        }
        www.Dispose();

        // The sprite, or null, is queued through ISEventProcessor, so the callback never runs
        // inside the coroutine.
        ISEventProcessor.QueueEvent(_callback, sprite);
    }
}
