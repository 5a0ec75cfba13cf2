/*
 * Central UI controller, reachable through the static Instance. It owns the registry of screen
 * controllers, the current screen with its parameters, a back history of ISUIScreenHit entries and
 * the popup manager. Awake builds the application and lets the subclass register screens; Start
 * hides everything and starts the application a frame later. showScreen routes popup names away,
 * asks the current screen whether it may close, trims or extends the history, hides all views,
 * builds the new view from a prefab chosen by orientation, opens it and destroys the previous
 * view. Escape closes an open popup first, else steps back through the screen's internal history
 * and then this one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class ISUIController : MonoBehaviour
{
    /// <summary>
    /// Set in the constructor, so the most recently constructed controller is the one used; the
    /// static helpers below fall back or return false when it is null.
    /// </summary>
    public static ISUIController Instance;

    /// <summary>
    /// Layer 5 is Unity's built-in UI layer; created pages are placed on it.
    /// </summary>
    protected const int UI_LAYER_INDEX = 5;

    public string m_configDirectory = "config/";
    public string m_configFileName = "config";
    public string m_stylesheetFileName = "stylesheet";

    public string m_prefabPathRoot = "ui/";
    /// <summary>
    /// Suffixes appended to prefab names to pick orientation or standalone variants;
    /// buildExtensionsForGameObject sets the order in which they are tried.
    /// </summary>
    public string m_prefabPortrait = "";
    public string m_prefabLandscape = "_land";
    public string m_prefabStandalone = "_stand";
    public string m_prefabPathPages = "pages/";
    public string m_prefabPathPopups = "popups/";
    public string m_prefabPathListItems = "list_items/";
    public string m_prefabPathDivItems = "div_items/";
    public string m_prefabPathScoringWidgets = "scoring_items/";
    public string m_prefabPathForms = "forms/";
    public string m_prefabPathWidget = "widgets/";
    public string m_prefabPathStatItems = "stat_items/";
    public string m_prefabPathAdTemplates = "ads/";

    public bool m_manageScreenOrientation = true;

    public Camera m_camera;

    public GameObject m_pageRoot;
    public ISPopupMgr m_popupMgr;
    public GameObject m_splashscreen;

    protected ISApplication __app;
    protected Dictionary<string, ISUIScreenController> __screens;
    protected ISUIScreenController __currentScreen;
    /// <summary>
    /// Parameters the current screen was opened with; null until set, and saved with the screen
    /// when it goes into history.
    /// </summary>
    protected Dictionary<string, object> __currentScreenParams;
    protected ISStack<ISUIScreenHit> __history;
    protected bool __isReady;
    /// <summary>
    /// Screen and parameters saved by saveCurrentScreenAsCallback for a later return through
    /// gotoCallbackScreen; an empty name means none is stored.
    /// </summary>
    protected Dictionary<string, object> __callbackScreenParams;
    protected string __callbackScreenName = "";

    public ISUIController()
    {
        Instance = this;

        // Sets the default culture of new threads to en-us, so number and date formatting there
        // does not follow the device locale.
        CultureInfo customCulture = new CultureInfo("en-us");
        CultureInfo.DefaultThreadCurrentCulture = customCulture;
        CultureInfo.DefaultThreadCurrentUICulture = customCulture;

        __screens = new Dictionary<string, ISUIScreenController>();
        __currentScreen = null;
        __currentScreenParams = null;
    }

    protected abstract ISApplication createApplication();
    protected abstract void createScreenControllers();

    /// <summary>
    /// Screen codes are dictionary keys: a second controller with the same code is rejected with an
    /// error and the first one is kept.
    /// </summary>
    protected void addScreenController(ISUIScreenController _ctrl)
    {
        string code = _ctrl.getScreenCode();
        if (!__screens.ContainsKey(code))
        {
            __screens.Add(code, _ctrl);
        }
        else
        {
            Debug.LogError("[ISUIController] Can't add screen '" + code + "' because it already exists!");
        }
    }

    protected virtual void initAwake()
    {

    }

    protected virtual void finishAwake()
    {

    }

    /// <summary>
    /// Requires a current screen; the parameter dictionary is kept by reference, not copied.
    /// </summary>
    protected void saveCurrentScreenAsCallback()
    {
        __callbackScreenName = __currentScreen.getScreenCode();
        __callbackScreenParams = __currentScreenParams;
    }

    public bool hasCallback()
    {
        return !ISString.IsEmpty(__callbackScreenName);
    }

    /// <summary>
    /// Navigates as a normal showScreen does, so the current screen is asked whether it may close
    /// and may be pushed to history. The stored callback is cleared as soon as that call returns.
    /// </summary>
    public void gotoCallbackScreen()
    {
        showScreen(__callbackScreenName, __callbackScreenParams);
        __callbackScreenName = "";
        __callbackScreenParams = null;
    }

    public void emptyHistoryAndAll()
    {
        clearCurrentScreen();
        clearHistory();
    }

    public void clearCurrentScreen()
    {
        hideCurrent();
        __currentScreen = null;
        __currentScreenParams = null;
    }

    public bool canHideSplashscreen()
    {
        return m_splashscreen != null;
    }

    /// <summary>
    /// By default the splash object is destroyed, after which canHideSplashscreen returns false;
    /// with _destroy false it is only deactivated, and showSplashscreen can bring it back.
    /// </summary>
    public void hideSplashscreen(bool _destroy = true)
    {
        if (m_splashscreen != null)
        {
            if (_destroy)
            {
                Destroy(m_splashscreen);
            }
            else
            {
                m_splashscreen.SetActive(false);
            }
        }
    }

    public void showSplashscreen()
    {
        if (m_splashscreen != null)
        {
            m_splashscreen.SetActive(true);
        }
    }

    /// <summary>
    /// Order matters: the application exists before screen controllers are created, the page root
    /// is emptied so that it holds only views built by createScreenPage, and __isReady is set last.
    /// </summary>
    protected void Awake()
    {
        initAwake();
        showSplashscreen();
        __app = createApplication();
        __history = new ISStack<ISUIScreenHit>();

        ISUnityUtils.DestroyChildren(m_pageRoot);
        createScreenControllers();
        ISScreenOrientationDetector.OnOrientationChange += onDeviceOrientationChanged;
        finishAwake();
        stopLoading();
        __isReady = true;
    }

    protected void Start()
    {
        hideAll();
        // The application starts one frame after every screen and the popup manager have been
        // hidden.
        waitFrame(() =>
        {
            __app.start();
        });
    }

    protected void Update()
    {
        // The back key goes first to an open popup's own close handler; only when no popup is open
        // does navigation go back.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // check popups
            ISPopupModule pop = getOpenedPopup();
            if (pop != null)
            {
                pop.onBtnClose();
                return;
            }
            // check history
            gotoPreviousScreen();
        }
    }


    private void OnDestroy()
    {
        ISScreenOrientationDetector.OnOrientationChange -= onDeviceOrientationChanged;
    }

    /// <summary>
    /// Rebuilds the current screen's view for the new orientation, but only when orientation
    /// management is on.
    /// </summary>
    public void onDeviceOrientationChanged(DeviceOrientation _orientation)
    {
        if (__currentScreen != null && m_manageScreenOrientation)
        {
            recreateCurrentScreen();
        }
    }

    /// <summary>
    /// Without a prefab name, the view is rebuilt from the screen code with orientation lookup;
    /// with one, that exact prefab is loaded with no suffixes. reload then asks canClose before
    /// refilling the new view with the last parameters.
    /// </summary>
    public void recreateCurrentScreen(string _prefab = "")
    {
        createScreenPage(__currentScreen, (string.IsNullOrEmpty(_prefab)), _prefab);
        __currentScreen.reload();
    }

    public void hideCurrent()
    {
        if (__currentScreen != null)
        {
            __currentScreen.hideScreen(false);
        }
    }

    public void showCurrent()
    {
        if (__currentScreen != null)
        {
            __currentScreen.showScreen();
        }
    }

    /// <summary>
    /// Returns null when no history exists yet; otherwise returns what the stack's pop gives.
    /// </summary>
    public ISUIScreenHit popHistory()
    {
        if (__history != null)
        {
            return __history.pop();
        }
        return null;
    }

    public virtual void openHelp()
    {
    }

    /// <summary>
    /// A false from goBack means the screen stepped back internally, so nothing else happens.
    /// Otherwise the top entry is only peeked here; it is popped inside restore after the current
    /// screen agrees to close, so a refusal leaves the history intact.
    /// </summary>
    public void gotoPreviousScreen(string _idFromCallback = "", Dictionary<string, object> _overrideParams = null)
    {
        // check internal screen history
        if (__currentScreen != null && !__currentScreen.goBack())
        {
            return;
        }
        // check external screen history
        ISUIScreenHit hit = getTopHistoryScreenObject();
        if (hit != null)
        {
            Action restore = () =>
            {
                popHistory();
                if (!string.IsNullOrEmpty(_idFromCallback))
                {
                    // Stores the id under the same key as
                    // ISUIScreenController.PARAM_CALLBACK_VALUE.
                    hit.setParameterValue("--callback--", _idFromCallback);
                }
                // Overrides are written into the stored entry's dictionary, which is the same
                // object the screen was saved with.
                hit.overrideParams(_overrideParams);
                showScreenFromHistory(hit);
            };
            if (__currentScreen != null)
            {
                __currentScreen.canClose((bool _can) =>
                {
                    if (_can == true)
                    {
                        restore();
                    }
                });
            }
            else
            {
                restore();
            }
        }
    }

    /// <summary>
    /// Overrides are merged into the current parameter dictionary, which is created if needed. The
    /// screen is then reopened in place with _fromReload true, with no close check and no change to
    /// history.
    /// </summary>
    public void reloadCurrentScreen(Dictionary<string, object> _overrideParams = null)
    {
        if (__currentScreen == null)
        {
            return;
        }
        if (_overrideParams != null)
        {
            foreach (KeyValuePair<string, object> pair in _overrideParams)
            {
                updateCurrentScreenParamsValue(pair.Key, pair.Value);
            }
        }
        __currentScreen.open(__currentScreenParams, true);
    }

    /// <summary>
    /// Edits the parameters of the screen that a back step would restore.
    /// </summary>
    public void updatePreviousScreenParamsValue(string _code, object _value)
    {
        ISUIScreenHit top = getTopHistoryScreenObject();
        if (top != null)
        {
            top.setParameterValue(_code, _value);
        }
    }

    public void updateCurrentScreenParamsValue(string _code, object _value)
    {
        if (__currentScreenParams == null)
        {
            __currentScreenParams = new Dictionary<string, object>();
        }
        if (__currentScreenParams.ContainsKey(_code))
        {
            __currentScreenParams[_code] = _value;
        }
        else
        {
            __currentScreenParams.Add(_code, _value);
        }
    }

    /// <summary>
    /// Does not push history, since the entry is being restored. It cleans up hidden views, forces
    /// a reload and skips a second close check, because gotoPreviousScreen already asked.
    /// </summary>
    protected virtual void showScreenFromHistory(ISUIScreenHit _screenHit)
    {
        showScreen(_screenHit.getScreen(), _screenHit.getParams(), false, false, true, true, false);
    }

    public void clearHistory()
    {
        if (__history != null)
        {
            __history.clear();
        }
    }

    protected ISUIScreenHit getTopHistoryScreenObject()
    {
        if (__history == null)
        {
            return null;
        }
        if (__history.count() == 0)
        {
            return null;
        }
        return __history.getTop();
    }

    protected string getTopHistoryScreen()
    {
        ISUIScreenHit top = getTopHistoryScreenObject();
        if (top == null)
        {
            return "";
        }
        return top.getScreenCode();
    }

    /// <summary>
    /// Compares screen codes only and ignores parameters.
    /// </summary>
    public void popHistoryIfScreen(string _screenCode)
    {
        if (getTopHistoryScreen() == _screenCode)
        {
            popHistory();
        }
    }

    /// <summary>
    /// True when the current screen reports internal history or this controller's stack holds an
    /// entry.
    /// </summary>
    public bool hasHistory()
    {
        if (__currentScreen != null && __currentScreen.hasInternalHistory())
        {
            return true;
        }
        if (__history == null)
        {
            return false;
        }
        if (__history.count() == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Hides every registered screen, shown or not, and the popup manager; hiding the manager can
    /// reopen a popup from its own history.
    /// </summary>
    protected virtual void hideAll(bool _cleanUp = false)
    {
        foreach (KeyValuePair<string, ISUIScreenController> pair in __screens)
        {
            pair.Value.hideScreen(_cleanUp);
        }
        if (m_popupMgr != null)
        {
            m_popupMgr.hide();
        }
    }

    public bool isPopupOpen()
    {
        return getOpenedPopup() != null;
    }

    /// <summary>
    /// Counts as open only when the popup root is active; the manager's active module it returns
    /// can still be null.
    /// </summary>
    protected virtual ISPopupModule getOpenedPopup()
    {
        if (m_popupMgr != null && m_popupMgr.isOpen())
        {
            return m_popupMgr.getActiveModule();
        }
        return null;
    }

    public virtual void showPopup(string _screen, Dictionary<string, object> _params = null)
    {

    }

    /// <summary>
    /// Any name containing popup_ is handed to showPopup, which is empty by default, instead of the
    /// screen registry. An unknown name logs an error and changes nothing.
    /// </summary>
    public void showScreen(string _screen, Dictionary<string, object> _params = null,
        bool _addCurrentToHistory = true, bool _forceHistory = false, bool _cleanUp = false, bool _forceReload = false,
        bool _checkCanClose = true)
    {
        // check for popup
        if (_screen.Contains("popup_") == true)
        {
            showPopup(_screen, _params);
            return;
        }

        // screen
        ISUIScreenController screenCtrl = findScreen(_screen);
        if (screenCtrl == null)
        {
            Debug.LogError("[ISUIController] Can't find screen = " + _screen);
            return;
        }

        showScreen(screenCtrl, _params, _addCurrentToHistory, _forceHistory, _cleanUp, _forceReload, _checkCanClose);
    }

    public virtual void addScreenToHistory(ISUIScreenController _screen, Dictionary<string, object> _params = null, string _extraParam = "", Dictionary<string, string> _ids = null)
    {
        __history.push(new ISUIScreenHit(_screen, _params, _extraParam, _ids));
    }

    /// <summary>
    /// Searches from the end of the list and returns the index of the latest entry with the same
    /// screen, extra parameter (empty by default) and equal parameters, or -1.
    /// </summary>
    protected int findScreenInHistory(ISUIScreenController _screen, Dictionary<string, object> _params = null, string _extraParam = "")
    {
        List<ISUIScreenHit> list = __history.getList();
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i].equalsTo(_screen, _params, _extraParam) == true)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Showing the current screen again does nothing unless _forceReload is set. In that case,
    /// after the close check, the same controller is reopened with the new parameters and is
    /// optionally pushed to history first. Moving to a different screen waits for canClose when
    /// _checkCanClose is set and a screen is shown; a refusal drops the navigation.
    /// </summary>
    public virtual void showScreen(ISUIScreenController _screen, Dictionary<string, object> _params = null,
        bool _addCurrentToHistory = true, bool _forceHistory = false, bool _cleanUp = false, bool _forceReload = false,
        bool _checkCanClose = true)
    {
        if (_screen == null)
        {
            return;
        }

        // if trying to show same screen, return or reload
        if (_screen == __currentScreen)
        {
            if (_forceReload == true)
            {
                // hide old
                __currentScreen.canClose((bool _can) =>
                {
                    if (_can == true)
                    {
                        // add old screen to history
                        if (_addCurrentToHistory == true)
                        {
                            addScreenToHistory(__currentScreen, __currentScreenParams);
                        }

                        // show new
                        __currentScreenParams = _params;
                        __currentScreen.open(__currentScreenParams, _forceReload);
                    }
                });
            }
            return;
        }

        // hide old, before hiding popups
        if (__currentScreen != null)
        {
            if (_checkCanClose)
            {
                __currentScreen.canClose((bool _can) =>
                {
                    if (_can == true)
                    {
                        showScreenAfterCloseConfirm(_screen, _params, _addCurrentToHistory, _forceHistory, _cleanUp, _forceReload);
                    }
                });
                return;
            }
        }
        showScreenAfterCloseConfirm(_screen, _params, _addCurrentToHistory, _forceHistory, _cleanUp, _forceReload);
    }

    /// <summary>
    /// If an equal entry is already in history, the history is cut back at that entry, so returning
    /// to a screen adds no new entry. Otherwise the outgoing screen is pushed only when
    /// _addCurrentToHistory is set and either its view marks it as history or _forceHistory is set.
    /// </summary>
    protected virtual void showScreenAfterCloseConfirm(ISUIScreenController _screen, Dictionary<string, object> _params = null,
        bool _addCurrentToHistory = true, bool _forceHistory = false, bool _cleanUp = false, bool _forceReload = false)
    {
        // get current screen to destroy
        ISUIScreenController lastScreen = null;
        if (__currentScreen != null)
        {
            lastScreen = __currentScreen;
        }

        // manage history
        int existingScreenIndex = findScreenInHistory(_screen, _params);

        if (existingScreenIndex >= 0)
        {
            // remove all screens after
            int itemsRemaining = __history.count() - existingScreenIndex;
            if (itemsRemaining > 0)
            {
                __history.pop(itemsRemaining);
            }
        }
        else if (__currentScreen != null)
        {
            if (_addCurrentToHistory == true)
            {
                if (__currentScreen.getIsHistory() == true || _forceHistory == true)
                {
                    // add old screen to history
                    addScreenToHistory(__currentScreen, __currentScreenParams);
                }
            }
        }

        // hide old
        hideAll(_cleanUp);

        // create new
        if (_screen.isViewInit() == false)
        {
            createScreenPage(_screen);
        }

        // show new
        __currentScreen = _screen;
        __currentScreenParams = _params;
        __currentScreen.open(__currentScreenParams, _forceReload);

        // The previous view is destroyed only after the new one is open, so each later visit
        // rebuilds its view from the prefab.
        if (lastScreen != null)
        {
            lastScreen.destroyView();
        }

        rebuildCanvas();
    }

    protected void rebuildCanvas()
    {
        CanvasScaler[] scalers = GetComponentsInChildren<CanvasScaler>(true);
        for (int i = 0; i < scalers.Length; i++)
        {
        }
    }

    /// <summary>
    /// The prefab name defaults to the screen code. The instantiated page needs a Canvas, which
    /// gets the UI camera, and an ISUIScreenView for setView to attach it.
    /// </summary>
    protected void createScreenPage(ISUIScreenController _page, bool _determineOrientation = true, string _prefab = "")
    {
        if (string.IsNullOrEmpty(_prefab))
        {
            _prefab = _page.getScreenCode();
        }
        GameObject go = createGameObject(_prefab, PrefabType.Page, m_pageRoot, UI_LAYER_INDEX, _determineOrientation);
        if (go != null)
        {
            go.GetComponent<Canvas>().worldCamera = m_camera;
            _page.setView(go);
        }
        else
        {
            Debug.LogError("[ISUIController] Can't create page: " + _page.getScreenCode());
        }
    }

    /// <summary>
    /// Returns the suffix for the current orientation, or for the other one when _inverse is set;
    /// without orientation management it is always the portrait suffix.
    /// </summary>
    public string getScreenOrientationExtension(bool _inverse = false)
    {
        if (m_manageScreenOrientation == true)
        {
            // force by screen orientation
            if (ISUnityUtils.IsOrientationPortrait())
            {
                if (_inverse)
                {
                    return m_prefabLandscape;
                }
                return m_prefabPortrait;
            }
            else
            {
                if (_inverse)
                {
                    return m_prefabPortrait;
                }
                return m_prefabLandscape;
            }
        }
        return m_prefabPortrait;
    }

    public enum PrefabType
    {
        Page,
        Popup,
        ListItem,
        DivItem,
        Forms,
        Widget,
        StatItem,
        AdTemplate,
        ScoringWidget
    }

    protected string getPrefabTypePath(PrefabType _type)
    {
        switch (_type)
        {
            case PrefabType.Page:
                return m_prefabPathPages;
            case PrefabType.Popup:
                return m_prefabPathPopups;
            case PrefabType.ListItem:
                return m_prefabPathListItems;
            case PrefabType.DivItem:
                return m_prefabPathDivItems;
            case PrefabType.ScoringWidget:
                return m_prefabPathScoringWidgets;
            case PrefabType.StatItem:
                return m_prefabPathStatItems;
            case PrefabType.Forms:
                return m_prefabPathForms;
            case PrefabType.Widget:
                return m_prefabPathWidget;
            case PrefabType.AdTemplate:
                return m_prefabPathAdTemplates;
        }
        return "";
    }

    /// <summary>
    /// Joins root, type folder and name; with the default paths, a page named menu gives
    /// ui/pages/menu.
    /// </summary>
    protected string getPrefabPath(string _prefabName, PrefabType _prefabType)
    {
        string path = m_prefabPathRoot;
        path += getPrefabTypePath(_prefabType);
        path += _prefabName;
        return path;
    }

    /// <summary>
    /// Builds the suffix list in the order it is tried: standalone and then plain for the current
    /// orientation, the same for the opposite orientation, and finally no suffix if it is not yet
    /// present. With default settings in portrait this gives _stand, empty, _land_stand, _land; in
    /// landscape it gives _land_stand, _land, _stand, empty. With _determineOrientation false only
    /// the empty suffix remains.
    /// </summary>
    protected List<string> buildExtensionsForGameObject(bool _determineOrientation = true, bool _inverse = false)
    {
        List<string> exts = new List<string>();
        string orientation = "";
        bool addStand = true;

        // check default
        if (_determineOrientation)
        {
            orientation = getScreenOrientationExtension(_inverse);
            // check stand
            if (addStand == true)
            {
                exts.Add(orientation + m_prefabStandalone);
            }
            exts.Add(orientation);

            orientation = getScreenOrientationExtension(true);
            // check stand
            if (addStand == true)
            {
                exts.Add(orientation + m_prefabStandalone);
            }
            exts.Add(orientation);
        }
            

        // add standard
        if (exts.Contains("") == false)
        {
            exts.Add("");
        }

        return exts;
    }

    /// <summary>
    /// Tries each suffixed path in order and keeps the first prefab that loads; the error message
    /// names only the base path.
    /// </summary>
    public GameObject createGameObject(string _prefabName, PrefabType _prefabType, GameObject _parent, int _layer = -1, bool _determineOrientation = true, bool _inverse = false)
    {
        GameObject go = null;
        string full = getPrefabPath(_prefabName, _prefabType);
        List<string> lstExtensions = buildExtensionsForGameObject(_determineOrientation, _inverse);

        for (int i = 0; i < lstExtensions.Count; i++)
        {
            go = ISUnityUtils.CreateGameObjectAndAdd(full + lstExtensions[i], _parent, _layer);
            if (go != null)
            {
                break;
            }
        }

        if (go == null)
        {
            Debug.LogError("[ISUIController] Can't create prefab: " + full);
        }
        else
        {
            ISUnityUtils.SetScroll(go);
        }
        return go;
    }

    protected ISUIScreenController findScreen(string _screen)
    {
        if (__screens.ContainsKey(_screen))
        {
            return __screens[_screen];
        }
        return null;
    }

    /// <summary>
    /// Includes inactive children, so hidden pages and popups are translated again too.
    /// </summary>
    public void reloadUILocalization()
    {
        ISUITextLocalization[] locs = GetComponentsInChildren<ISUITextLocalization>(true);
        for (int i = 0; i < locs.Length; i++)
        {
            locs[i].tr();
        }
    }

    public string getCurrentScreenName()
    {
        if (__currentScreen == null)
        {
            return "";
        }
        return __currentScreen.getScreenCode();
    }

    public bool isScreenOpen(string _screenCode)
    {
        return _screenCode == getCurrentScreenName();
    }

    public virtual void setSelectedLanguage(string _code)
    {

    }

    public virtual void startLoading()
    {

    }

    public virtual void stopLoading()
    {
    }

    /// <summary>
    /// The default ignores the text and flag and only queues the callback through ISEventProcessor.
    /// </summary>
    public virtual void setLoadingStatus(string _txt, Action _callback, bool _translate = true)
    {
        ISEventProcessor.QueueEvent(_callback);
    }

    public void openPopup(string _module, string _title, Dictionary<string, object> _params, string _icon = "", bool _canClose = true)
    {
        if (m_popupMgr != null)
        {
            m_popupMgr.open(_module, _title, _params, _icon, _canClose);
        }
    }

    /// <summary>
    /// Returns false when no controller instance exists.
    /// </summary>
    public static bool CheckObjectVisibility(RectTransform _transform)
    {
        if (Instance == null)
        {
            return false;
        }
        return Instance.isObjectVisible(_transform);
    }

    /// <summary>
    /// Treats the screen, widened on each side by 5% of its height, as a world rectangle and
    /// reports whether the transform's world corners overlap it on both axes. Example: on a 1920
    /// pixel tall screen the margin is 96 pixels. A rect is rejected early only when both its width
    /// and its height are zero or less.
    /// </summary>
    public bool isObjectVisible(RectTransform _transform)
    {
        if (_transform == null)
        {
            return false;
        }
        if (m_camera == null)
        {
            return false;
        }
        if (_transform.rect.width <= 0)
        {
            if (_transform.rect.height <= 0)
            {
                return false;
            }
        }
        int addPix = Mathf.RoundToInt(Screen.height * 0.05f);
        Vector3 offsetMin = m_camera.ScreenToWorldPoint(new Vector3(0 - addPix, 0 - addPix));
        Vector3 offsetMax = m_camera.ScreenToWorldPoint(new Vector3(Screen.width + addPix, Screen.height + addPix));
        Rect canvasRect = new Rect(offsetMin, new Vector2(offsetMax.x - offsetMin.x, offsetMax.y - offsetMin.y));

        Vector3[] corners = new Vector3[4];
        _transform.GetWorldCorners(corners);

        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners[0] is
        // the minimum corner and corners[2] the maximum.
        Vector3 ul = corners[0];
        Vector3 dr = corners[2];

        // r1 tracks horizontal overlap and r2 vertical; both must hold for a true result.
        bool r1 = true;
        bool r2 = true;

        if (ul.y > canvasRect.yMax)
        {
            r2 = false;
        }
        if (dr.y < canvasRect.yMin)
        {
            r2 = false;
        }
        if (ul.x > canvasRect.xMax)
        {
            r1 = false;
        }
        if (dr.x < canvasRect.xMin)
        {
            r1 = false;
        }
        if (r1)
        {
            return r2;
        }
        return false;
    }

    /// <summary>
    /// Without an instance, the callback runs immediately and synchronously, ignoring the delay.
    /// </summary>
    public static void WaitSeconds(float _length, Action _callback)
    {
        if (Instance != null)
        {
            Instance.waitSeconds(_length, _callback);
        }
        else
        {
            _callback.Invoke();
        }
    }

    public void waitSeconds(float _length, Action _callback)
    {
        StartCoroutine(waitSeconds_raw(_length, _callback));
    }

    /// <summary>
    /// After the delay, the callback is queued through ISEventProcessor rather than invoked inside
    /// the coroutine.
    /// </summary>
    public IEnumerator waitSeconds_raw(float _length, Action _callback)
    {
        yield return new WaitForSeconds(_length);
        ISEventProcessor.QueueEvent(_callback);
    }

    public void waitFrame(Action _callback)
    {
        StartCoroutine(waitFrame_raw(_callback));
    }

    /// <summary>
    /// yield return null resumes on the next frame.
    /// </summary>
    public IEnumerator waitFrame_raw(Action _callback)
    {
        yield return null;
        ISEventProcessor.QueueEvent(_callback);
    }

    /// <summary>
    /// Reports the suffix given by the current view's getPrefabOrientationExtension, or the live
    /// orientation's suffix when no screen is current.
    /// </summary>
    public string getCurrentScreenPrefabOrientationExtension()
    {
        if (__currentScreen != null)
        {
            return __currentScreen.getView().getPrefabOrientationExtension();
        }
        return getScreenOrientationExtension();
    }
}
