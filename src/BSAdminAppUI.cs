/*
 * Base class for the administration side of the app. It holds references to the admin popups, the
 * screen and app-type name constants, and a long set of showPage_* methods that each pack their
 * arguments into a string-keyed parameter dictionary and hand it to showScreen together with a
 * screen name. Work done on the head-judge scoring screen, such as interferences, deductions,
 * active heats and operators, is forwarded to that screen's controller only while it is current,
 * with empty fallbacks otherwise. finishAwake must run before printing works, because it builds
 * the print manager that the print_* methods call or else answer false. Leaving for another role
 * goes through loadScene, which shows a splash, closes the log and swaps Unity scenes in a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Subclasses must supply getAppType and may override getSceneCode and showPageJudging. The single
/// instance is reached through GetInstance. Any popup field may be left unassigned: each popup
/// helper checks its field for null first and then returns without showing anything.
/// popupHeadJudgeForceRank is the one exception, because it still answers its callback.
/// </summary>
public abstract class BSAdminAppUI : BSAppUI {
    // Popups
    public BSPopupHeadJudgeConfig m_popupHeadJudgeConfig;
    public BSPopupHeadJudgeForceRank m_popupHeadJudgeForceRank;
    public BSPopupInterferenceManage m_popupInterferenceManage;
    public BSPopupInterferenceAdd m_popupInterferenceAdd;
    public BSPopupInterferenceSet m_popupInterferenceSet;
    public BSPopupInputTplHeatDraw m_popupInputTplHeatDraw;
    public BSPopupHeadJudgeWorkoutFinal m_popupInputWorkoutFinal;
    public BSPopupInputTricks m_popupInputTricks;
    public BSPopupEditTeamLineUp m_popupEditTeamLineUp;

    // Module: print
    protected BSAdminPrintMgr __printMgr;

    // Const popup
    public const string POPUP_NAME_HEADJUDGE_CONFIG = "popup_headjudge_config";
    /// <summary>
    /// showPopup matches against these names. The first one opens a popup owned by this class. The
    /// other three open no popup here and instead ask the current screen's controller to open its
    /// own menu.
    /// </summary>
    public const string POPUP_NAME_PARTICIPANT_LIST_MENU = "popup_participant_list_menu";
    public const string POPUP_NAME_MEMBER_LIST_MENU = "popup_member_list_menu";
    public const string POPUP_NAME_EVENT_REG_ORDERS_MENU = "popup_event_reg_orders";


    /// <summary>
    /// App types and screen names ->
    /// Const
    /// </summary>
    public const string APP_TYPE_LAUNCHER = "launcher";
    /// <summary>
    /// Several of these strings are also Unity scene names: openLauncherScene and
    /// openCrewMemberScene pass the launcher, gfx, priority, replay viewer and livestreaming values
    /// straight to loadScene.
    /// </summary>
    public const string APP_TYPE_OPERATOR = "operator";
    public const string APP_TYPE_JUDGE = "judge";
    public const string APP_TYPE_GFX = "gfx";
    public const string APP_TYPE_PRIORITY = "priority";
    public const string APP_TYPE_REPLAY_ADMIN = "replay_admin";
    public const string APP_TYPE_REPLAY_VIEWER = "replay_viewer";
    public const string APP_TYPE_LIVESTREAMING = "livestreaming";

    #region Screen names
    /// <summary>
    /// Screen names are the keys given to showScreen and compared with getCurrentScreenName(). A
    /// few screens serve two methods, and the parameters they receive tell the two uses apart.
    /// </summary>
    public const string SCREEN_NAME_PAGE_PRESENTATION = "page_presentation";
    // -- User
    public const string SCREEN_NAME_PAGE_SIGNIN = "page_signin";
    public const string SCREEN_NAME_PAGE_SIGNUP = "page_signup";
    public const string SCREEN_NAME_PAGE_SIGNUP_CONFIRM_EMAIL = "page_signup_confirm_email";
    // -- Digitize control system
    public const string SCREEN_NAME_PAGE_EVENT_ROUNDS = "page_event_rounds";
    public const string SCREEN_NAME_PAGE_EVENT_ROUND_RESULTS = "page_event_round_results";
    public const string SCREEN_NAME_PAGE_EVENT_HEATS = "page_event_heats";
    public const string SCREEN_NAME_PAGE_EVENT_HEATSCORES = "page_event_heat_scores"; 
    public const string SCREEN_NAME_PAGE_EVENT_REVIEW = "page_event_review";
    public const string SCREEN_NAME_PAGE_EVENT_SUMMARY = "page_event_summary";
    public const string SCREEN_NAME_PAGE_USER_SEARCH = "page_user_search";
    public const string SCREEN_NAME_PAGE_USER_SEARCH_OR_ADD = "page_user_search_or_add";
    /// <summary>
    /// Both showPage_user_edit and showPage_user_add open this screen. The edit path sends
    /// "user_edit" and "page", while the add path sends the ghost, team, sport, origin and name
    /// parameters.
    /// </summary>
    public const string SCREEN_NAME_PAGE_USER_ADD = "page_user_add";
    public const string SCREEN_NAME_PAGE_SPOT_SEARCH = "page_spot_search";
    public const string SCREEN_NAME_PAGE_HEADJUDGE_SERVER = "page_headjudge_server";
    public const string SCREEN_NAME_PAGE_JUDGE_CLIENT = "page_judge_client";
    public const string SCREEN_NAME_PAGE_HEADJUDGE_SCORING = "page_headjudge_scoring";
    public const string SCREEN_NAME_PAGE_JUDGE_SCORING = "page_judge_scoring";
    public const string SCREEN_NAME_PAGE_JUDGE_PRIORITY = "page_judge_priority";
    public const string SCREEN_NAME_PAGE_JUDGE_PBP = "page_judge_pbp";
    public const string SCREEN_NAME_PAGE_JUDGE_REPLAY_OPERATOR = "page_judge_replay_operator";
    public const string SCREEN_NAME_PAGE_JUDGE_COMMENTATOR = "page_judge_commentator";
    public const string SCREEN_NAME_PAGE_JUDGE_BEACH_COMMENTATOR = "page_judge_beach_commentator";
    public const string SCREEN_NAME_PAGE_ADMIN_LAST_EVENT = "page_admin_last_event";
    public const string SCREEN_NAME_PAGE_ADMIN_EVENT_LIST = "page_admin_event_list";
    public const string SCREEN_NAME_PAGE_ADMIN_TOUR_LIST = "page_admin_tour_list";
    public const string SCREEN_NAME_PAGE_ADMIN_EVENT_MENU = "page_event_menu";

    public const string SCREEN_NAME_PAGE_ADMIN_EVENT_DIVISIONS = "page_event_divisions";
    public const string SCREEN_NAME_PAGE_ADMIN_EVENT_INFO = "page_event_info";
    public const string SCREEN_NAME_PAGE_ADMIN_EVENT_ADD = "page_event_add";
    public const string SCREEN_NAME_PAGE_ADMIN_EVENT_EDIT = "page_event_edit";
    public const string SCREEN_NAME_PAGE_ADMIN_EVENT_SCHEDULE = "page_event_schedule";
    public const string SCREEN_NAME_PAGE_ADMIN_EVENT_REG_EDIT = "page_event_reg_edit";
    public const string SCREEN_NAME_PAGE_ADMIN_EVENT_REG_DISCOUNT_LIST = "page_event_reg_discount_list";
    public const string SCREEN_NAME_PAGE_ADMIN_EVENT_REG_DISCOUNT_ADD = "page_event_reg_discount_add";
    public const string SCREEN_NAME_PAGE_ADMIN_EVENT_REG_ORDERS = "page_event_reg_orders";
    public const string SCREEN_NAME_PAGE_DIVISION_ADD = "page_division_add";
    public const string SCREEN_NAME_PAGE_DIVISION_ADD_MULTI = "page_division_add_multi";
    public const string SCREEN_NAME_PAGE_DIVISION_EDIT = "page_division_edit";
    public const string SCREEN_NAME_PAGE_ROSTER_LIST = "page_roster_list";
    public const string SCREEN_NAME_PAGE_PARTICIPANT_LIST = "page_participant_list";
    public const string SCREEN_NAME_PAGE_PARTICIPANT_EDIT = "page_participant_edit";
    public const string SCREEN_NAME_PAGE_USER_ROSTER_EDIT = "page_user_roster_edit";
    public const string SCREEN_NAME_PAGE_EVENTACTION_LIST = "page_eventaction_list";
    public const string SCREEN_NAME_PAGE_EVENTACTION_ADD = "page_eventaction_add";
    public const string SCREEN_NAME_PAGE_EVENTACTION_EDIT = "page_eventaction_edit";
    public const string SCREEN_NAME_PAGE_EVENTACTION_EDITSEEDING = "page_eventaction_editseeding";
    public const string SCREEN_NAME_PAGE_EVENTACTION_SUMMARY = "page_eventaction_summary";
    public const string SCREEN_NAME_PAGE_ORG_LIST = "page_org_list";
    public const string SCREEN_NAME_PAGE_ORG_MENU = "page_org_menu";
    public const string SCREEN_NAME_PAGE_ORG_EDIT = "page_org_edit";
    public const string SCREEN_NAME_PAGE_ORG_EDIT_PAYMENT = "page_org_edit_payment";
    public const string SCREEN_NAME_PAGE_ORG_AGECLASS_LIST = "page_org_ageclass_list";
    public const string SCREEN_NAME_PAGE_ORG_AGECLASS_ADD = "page_org_ageclass_add";
    public const string SCREEN_NAME_PAGE_ORG_TPL_DIVISION_LIST = "page_org_tpl_division_list";
    public const string SCREEN_NAME_PAGE_ORG_TPL_DIVISION_ADD = "page_org_tpl_division_add";
    public const string SCREEN_NAME_PAGE_ORG_TPL_DIVISION_EDIT = "page_org_tpl_division_edit";
    public const string SCREEN_NAME_PAGE_ORG_TPL_HEATDRAW_LIST = "page_org_tpl_heatdraw_list";
    public const string SCREEN_NAME_PAGE_ORG_TPL_HEATDRAW_ADD = "page_org_tpl_heatdraw_add";
    public const string SCREEN_NAME_PAGE_ORG_TPL_HEATDRAW_EDIT = "page_org_tpl_heatdraw_edit";

    public const string SCREEN_NAME_PAGE_ORG_REWARD_LIST = "page_org_reward_list";
    public const string SCREEN_NAME_PAGE_ORG_REWARD_ADD = "page_org_reward_add";
    public const string SCREEN_NAME_PAGE_ORG_REWARD_EDIT = "page_org_reward_edit";

    public const string SCREEN_NAME_PAGE_TOUR_MENU = "page_tour_menu";
    public const string SCREEN_NAME_PAGE_TOUR_DIVISIONS = "page_tour_divisions";
    public const string SCREEN_NAME_PAGE_TOUR_RANKING = "page_tour_ranking";
    public const string SCREEN_NAME_PAGE_TOUR_DIVISION_MENU = "page_tour_division_menu";
    public const string SCREEN_NAME_PAGE_TOUR_DIVISION_EDIT = "page_tour_division_edit";
    public const string SCREEN_NAME_PAGE_TOUR_DIVISION_STOP_ADD = "page_tour_division_stop_add";
    public const string SCREEN_NAME_PAGE_TOUR_DIVISION_STOP_EDIT = "page_tour_division_stop_edit";

    public const string SCREEN_NAME_PAGE_MEMBERSHIP_LIST = "page_membership_list";
    /// <summary>
    /// Creating and editing a membership both use this screen. showPage_membership_edit marks the
    /// edit case with "is_edit" = true.
    /// </summary>
    public const string SCREEN_NAME_PAGE_MEMBERSHIP_ADD = "page_membership_add";
    public const string SCREEN_NAME_PAGE_MEMBERSHIP_MENU = "page_membership_menu";
    /// <summary>
    /// The add and edit membership-type methods both open this screen and differ only in "is_edit"
    /// and in passing either a parent id or an item.
    /// </summary>
    public const string SCREEN_NAME_PAGE_MEMBERSHIP_TYPE_ADD = "page_membership_type_add";
    public const string SCREEN_NAME_PAGE_MEMBER_LIST = "page_member_list";
    public const string SCREEN_NAME_PAGE_MEMBER_SEARCH = "page_member_search";
    public const string SCREEN_NAME_PAGE_MEMBER_EDIT = "page_member_edit";
    public const string SCREEN_NAME_PAGE_MEMBER_EDIT_USER = "page_member_edit_user";
    public const string SCREEN_NAME_PAGE_MEMBER_RACENUMBER = "page_member_racenumber";

    #endregion

    /// <summary>
    /// Class constructor.
    /// </summary>
    protected BSAdminAppUI() : base() {
    }

    /// <summary>
    /// The returned string is given to initLog in finishAwake, so it names the log for this role of
    /// the app.
    /// </summary>
    protected abstract string getAppType();


    /// <summary>
    /// Runs the base setup first, then creates the print manager from this UI and getApp(), and
    /// only then starts the log. Until this runs __printMgr is null: canPrint returns false,
    /// print_openMenu does nothing and each print_* method answers its callback with false.
    /// </summary>
    protected override void finishAwake() {
        base.finishAwake();
        __printMgr = new BSAdminPrintMgr(this, getApp());
        initLog(getAppType());
    }

    #region POPUPS
    /// <summary>
    /// Checks the admin popups in a fixed order and returns the first non-null one that reports
    /// isOpen. If two are open at once, for example the interference manager and the interference
    /// setter, the manager is returned because it is tested earlier. When none is open, the base
    /// class decides.
    /// </summary>
    protected override ISPopupModule getOpenedPopup() {
        if (m_popupHeadJudgeConfig != null && m_popupHeadJudgeConfig.isOpen()) {
            return m_popupHeadJudgeConfig;
        } else if (m_popupHeadJudgeForceRank != null && m_popupHeadJudgeForceRank.isOpen()) {
            return m_popupHeadJudgeForceRank;
        } else if (m_popupInterferenceManage != null && m_popupInterferenceManage.isOpen()) {
            return m_popupInterferenceManage;
        } else if (m_popupInterferenceAdd != null && m_popupInterferenceAdd.isOpen()) {
            return m_popupInterferenceAdd;
        } else if (m_popupInterferenceSet != null && m_popupInterferenceSet.isOpen()) {
            return m_popupInterferenceSet;
        } else if (m_popupInputTplHeatDraw != null && m_popupInputTplHeatDraw.isOpen()) {
            return m_popupInputTplHeatDraw;
        } else if (m_popupInputWorkoutFinal != null && m_popupInputWorkoutFinal.isOpen()) {
            return m_popupInputWorkoutFinal;
        } else if (m_popupInputTricks != null && m_popupInputTricks.isOpen()) {
            return m_popupInputTricks;
        } else if (m_popupEditTeamLineUp != null && m_popupEditTeamLineUp.isOpen()) {
            return m_popupEditTeamLineUp;
        } else {
            return base.getOpenedPopup();
        }
    }
    /// <summary>
    /// Shows the popup.
    /// </summary>
    /// <param name="_screen">Screen.</param>
    /// <param name="_params">Parameters.</param>
    public override void showPopup(string _screen, Dictionary<string, object> _params = null) {
        // Names not listed here are ignored, and the base implementation is not called from this
        // override.
        if (_screen == POPUP_NAME_HEADJUDGE_CONFIG) {
            popupHeadJudgeConfig();
        } else if (_screen == POPUP_NAME_PARTICIPANT_LIST_MENU) {
            // The `as` cast yields null when the current screen is a different controller, so the
            // request is dropped silently rather than opening a menu for the wrong page.
            BSParticipantListController _ctrl = __currentScreen as BSParticipantListController;
            if (_ctrl != null) {
                _ctrl.onBtnMenu();
            }
        } else if (_screen == POPUP_NAME_MEMBER_LIST_MENU) {
            BSMemberListController _ctrl = __currentScreen as BSMemberListController;
            if (_ctrl != null) {
                _ctrl.onBtnMenu();
            }
        } else if (_screen == POPUP_NAME_EVENT_REG_ORDERS_MENU) {
            BSEventRegOrdersController _ctrl = __currentScreen as BSEventRegOrdersController;
            if (_ctrl != null) {
                _ctrl.onBtnMenu();
            }
        }
    }

    /// <summary>
    /// Unlike the other popup helpers, this one still answers when the popup field is missing, by
    /// calling the callback with (false, null) at once. Otherwise the callback and heat are handed
    /// to the popup under "callback" and "heat", and the popup is then responsible for invoking the
    /// callback.
    /// </summary>
    public void popupHeadJudgeForceRank(BSEventMgtHeat _heat, System.Action<bool, int[]> _callback) {
        if (m_popupHeadJudgeForceRank == null) {
            _callback(false, null);
            return;
        }
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("callback", _callback);
        _params.Add("heat", _heat);
        m_popupHeadJudgeForceRank.show(_params);
    }

    /// <summary>
    /// Takes a snapshot of eight cached judge settings into the parameter dictionary. The keys used
    /// here are the same keys popupHeadJudgeConfig_callback reads back, so a renamed key must
    /// change in both places.
    /// </summary>
    public void popupHeadJudgeConfig() {
        if (m_popupHeadJudgeConfig == null) {
            return;
        }
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("callback", new System.Action<bool, Dictionary<string, object>>(popupHeadJudgeConfig_callback));
        _params.Add("auto_validation", getApp().cache_getJudgeAutoValidation());
        _params.Add("auto_start_next", getApp().cache_getJudgeAutoStartNext());
        _params.Add("auto_print", getApp().cache_getJudgeAutoPrint());
        _params.Add("print_copies", getApp().cache_getJudgePrintCopies());
        _params.Add("spread", getApp().cache_getJudgeSpread());
        _params.Add("display_name", getApp().cache_getJudgeDisplayName());
        _params.Add("hide_name", getApp().cache_getJudgeHideName());
        _params.Add("play_horn", getApp().cache_getPlayHorn());
        // Keyboard or device input on the head-judge scoring screen is switched off while the
        // settings popup is up. It is only switched back on inside popupHeadJudgeConfig_callback,
        // so input stays off until the popup calls back, whether the user confirmed or cancelled.
        BSHeadJudgeScoringController _ctrl = __currentScreen as BSHeadJudgeScoringController;
        if (_ctrl != null) {
            _ctrl.activateReadInput(false);
        }
        m_popupHeadJudgeConfig.show(_params);
    }
    /// <summary>
    /// The casts below unbox values, so each key must hold exactly the stated type: bool for the
    /// flags, int for print_copies and display_name, and float for spread. A boxed value of another
    /// numeric type throws InvalidCastException, and a missing key throws KeyNotFoundException. On
    /// cancel (_ok false) nothing is written to the cache.
    /// </summary>
    public void popupHeadJudgeConfig_callback(bool _ok, Dictionary<string, object> _params) {
        if (_ok) {
            getApp().cache_setJudgeAutoValidation((bool)_params["auto_validation"]);
            getApp().cache_setJudgeAutoStartNext((bool)_params["auto_start_next"]);
            getApp().cache_setJudgeAutoPrint((bool)_params["auto_print"]);
            getApp().cache_setJudgePrintCopies((int)_params["print_copies"]);
            getApp().cache_setJudgeSpread((float)_params["spread"]);
            getApp().cache_setJudgeDisplayName((int)_params["display_name"]);
            getApp().cache_setJudgeHideName((bool)_params["hide_name"]);
            getApp().cache_setPlayHorn((bool)_params["play_horn"]);
            // Runs after all eight setters so the refreshed UI config sees every new value
            // together.
            getApp().refreshUIConfig();
        }
        // This part runs for both confirm and cancel, so input reading is always restored. The
        // scoring screen is told about new settings only when they were actually saved.
        BSHeadJudgeScoringController _ctrl = __currentScreen as BSHeadJudgeScoringController;
        if (_ctrl != null) {
            _ctrl.activateReadInput(true);
            if (_ok) {
                _ctrl.uiConfigHasBeenUpdated();
            }
        }
    }
    /// <summary>
    /// _judgeIndex defaults to -1 and is passed through as "judge_index". Both callbacks are stored
    /// for the popup, one for adding an interference and one for setting one.
    /// </summary>
    public void popupInterferenceManage(BSEventMgtHeat _heat, System.Action<bool, Dictionary<string, object>> _callbackAdd, System.Action<bool, Dictionary<string, object>> _callbackSet, int _judgeIndex = -1) {
        if (m_popupInterferenceManage == null) {
            return;
        }
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("heat", _heat);
        _params.Add("judge_index", _judgeIndex);
        _params.Add("callback_add", _callbackAdd);
        _params.Add("callback_set", _callbackSet);
        m_popupInterferenceManage.show(_params);
    }
    /// <summary>
    /// Re-shows the interference manager with fresh parameters, but only when it is already open
    /// and showing the same heat, compared by getId() against getHeatId(). In any other case the
    /// call does nothing, so a refresh never opens the popup by itself.
    /// </summary>
    public void popupInterferenceManage_refresh(BSEventMgtHeat _heat, System.Action<bool, Dictionary<string, object>> _callbackAdd, System.Action<bool, Dictionary<string, object>> _callbackSet, int _judgeIndex = -1) {
        if (m_popupInterferenceManage == null) {
            return;
        }
        if (m_popupInterferenceManage.isOpen() && _heat.getId() == m_popupInterferenceManage.getHeatId()) {
            popupInterferenceManage(_heat, _callbackAdd, _callbackSet, _judgeIndex);
        }
    }
    /// <summary>
    /// The popup receives only the callback and the heat. What it returns through the callback is
    /// up to the popup.
    /// </summary>
    public void popupInterferenceAdd(BSEventMgtHeat _heat, System.Action<bool, Dictionary<string, object>> _callback) {
        if (m_popupInterferenceAdd == null) {
            return;
        }
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("callback", _callback);
        _params.Add("heat", _heat);
        m_popupInterferenceAdd.show(_params);
    }

    /// <summary>
    /// This and the next three methods forward interference and deduction edits to the head-judge
    /// scoring controller. The `as` cast makes them silent no-ops whenever another screen is
    /// current.
    /// </summary>
    public void headJudge_reopenInterference(string _heatId, int _riderIndex, int _runIndex, int _slot) {
        BSHeadJudgeScoringController _ctrl = __currentScreen as BSHeadJudgeScoringController;
        if (_ctrl != null) {
            _ctrl.reopenInterference(_heatId, _riderIndex, _runIndex, _slot);
        }
    }
    public void headJudge_deleteInterference(string _heatId, int _riderIndex, int _runIndex, int _slot) {
        BSHeadJudgeScoringController _ctrl = __currentScreen as BSHeadJudgeScoringController;
        if (_ctrl != null) {
            _ctrl.deleteInterference(_heatId, _riderIndex, _runIndex, _slot);
        }
    }
    public void headJudge_addDeduction(string _heatId, int _riderIndex, string _name, int _value) {
        BSHeadJudgeScoringController _ctrl = __currentScreen as BSHeadJudgeScoringController;
        if (_ctrl != null) {
            _ctrl.addDeduction(_heatId, _riderIndex, _name, _value);
        }
    }
    public void headJudge_delDeduction(string _heatId, int _riderIndex, int _index) {
        BSHeadJudgeScoringController _ctrl = __currentScreen as BSHeadJudgeScoringController;
        if (_ctrl != null) {
            _ctrl.delDeduction(_heatId, _riderIndex, _index);
        }
    }

    /// <summary>
    /// "judge" is the preselected judge and "judge_canedit" says whether the popup may change it.
    /// It defaults to true.
    /// </summary>
    public void popupInterferenceSet(BSEventMgtHeat _heat, BSEventMgtHeatInterference _interference, int _defaultJudge, System.Action<bool, Dictionary<string, object>> _callback, bool _canChangeJudge = true) {
        if (m_popupInterferenceSet == null) {
            return;
        }
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("callback", _callback);
        _params.Add("heat", _heat);
        _params.Add("interference", _interference);
        _params.Add("judge", _defaultJudge);
        _params.Add("judge_canedit", _canChangeJudge);
        m_popupInterferenceSet.show(_params);
    }

    /// <summary>
    /// Looks up heat-draw templates before showing anything. With _onlyPublic the organization id
    /// sent is an empty string; otherwise it is the root organization id. The scoring type goes in
    /// as its enum name via ToString(). The popup opens only inside the lookup callback, with the
    /// returned list under "list".
    /// </summary>
    public void popupInputTplHeatDraw(bool _onlyPublic, BSEventMgtScoringRules.ScoringType _scoringType, System.Action<bool, string> _callback) {
        if (m_popupInputTplHeatDraw == null) {
            return;
        }
        string _idOrg = _onlyPublic ? "" : getApp().getRootIdOrganization();
        getApp().org_findTplHeatDraw(_idOrg, _onlyPublic, _scoringType.ToString(), (List<BSOrganizationTplHeatDraw> _list) => {
            Dictionary<string, object> _params = new Dictionary<string, object>();
            _params.Add("callback", _callback);
            _params.Add("list", _list);
            m_popupInputTplHeatDraw.show(_params);
        });
    }

    /// <summary>
    /// Passes the current reps, time and tie-break time as starting values. The callback gets back
    /// an ok flag and the three edited values in the same order.
    /// </summary>
    public void popupInputWorkoutFinal(int _nbReps, float _time, float _timeTieBreaker, System.Action<bool, int, float, float> _callback) {
        if (m_popupInputWorkoutFinal == null) {
            return;
        }
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("callback", _callback);
        _params.Add("value_reps", _nbReps);
        _params.Add("value_time", _time);
        _params.Add("value_time_tiebreaker", _timeTieBreaker);
        m_popupInputWorkoutFinal.show(_params);
    }

    /// <summary>
    /// "available" is the map of tricks to choose from and "final" is the current selection. The
    /// callback returns the new list.
    /// </summary>
    public void popupInputTricks(Dictionary<string, string> _availableTricks, List<string> _finalTricks, System.Action<bool, List<string>> _callback) {
        if (m_popupInputTricks == null) {
            return;
        }
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("callback", _callback);
        _params.Add("available", _availableTricks);
        _params.Add("final", _finalTricks);
        m_popupInputTricks.show(_params);
    }

    /// <summary>
    /// Only the heat participant is passed; the callback receives a string-to-string map from the
    /// popup.
    /// </summary>
    public void popupEditTeamLineUp(BSEventMgtHeatParticipant _heatParticipant, System.Action<bool, Dictionary<string, string>> _callback) {
        if (m_popupEditTeamLineUp == null) {
            return;
        }
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("callback", _callback);
        _params.Add("heat_participant", _heatParticipant);
        m_popupEditTeamLineUp.show(_params);
    }

    /// <summary>
    /// Hides all.
    /// </summary>
    /// <param name="_cleanUp">If its a cleanup operation.</param>
    protected override void hideAll(bool _cleanUp = false) {
        // The base popups are hidden first, then each admin popup that exists. _cleanUp is only
        // passed on to the base class.
        base.hideAll(_cleanUp);
        if (m_popupHeadJudgeConfig != null) {
            m_popupHeadJudgeConfig.hide();
        }
        if (m_popupHeadJudgeForceRank != null) {
            m_popupHeadJudgeForceRank.hide();
        }
        if (m_popupInterferenceManage != null) {
            m_popupInterferenceManage.hide();
        }
        if (m_popupInterferenceAdd != null) {
            m_popupInterferenceAdd.hide();
        }
        if (m_popupInterferenceSet != null) {
            m_popupInterferenceSet.hide();
        }
        if (m_popupInputTplHeatDraw != null) {
            m_popupInputTplHeatDraw.hide();
        }
        if (m_popupInputWorkoutFinal != null) {
            m_popupInputWorkoutFinal.hide();
        }
        if (m_popupInputTricks != null) {
            m_popupInputTricks.hide();
        }
        if (m_popupEditTeamLineUp != null) {
            m_popupEditTeamLineUp.hide();
        }
    }
    #endregion

    #region STATIC
    /// <summary>
    /// Returns null when the shared ISUIController instance is not an admin UI, for example in a
    /// scene driven by another UI class.
    /// </summary>
    public static BSAdminAppUI GetInstance() {
        return ISUIController.Instance as BSAdminAppUI;
    }
    #endregion

    #region API
    /// <summary>
    /// Gets an instance of the /application.
    /// </summary>
    /// <returns>The /application.</returns>
    public BSAdminApp getApp() {
        // The `as` cast gives null when __app is another app type. Most callers here dereference
        // the result straight away.
        return __app as BSAdminApp;
    }
    #endregion

    #region PAGES

    public void showPage_presentation() {
        // Always adds the current screen to history, unlike the flagged methods below that let the
        // caller choose.
        showScreen(SCREEN_NAME_PAGE_PRESENTATION, null, true, false, false, false, true);
    }

    // -- User account
    public override void showPage_signIn(bool _autoSubmit = true, int _error = 0, bool _saveCallback = false) {
        // History is cleared and the sign-in screen is shown with false for the history flag, so
        // it becomes the first entry with nothing to go back to. Of the three arguments, only
        // _autoSubmit is passed on, as "auto".
        clearHistory();
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("auto", _autoSubmit);
        showScreen(SCREEN_NAME_PAGE_SIGNIN, _params, false, false, false, false, true);
    }
    public void showPage_signUp() {
        showScreen(SCREEN_NAME_PAGE_SIGNUP, null, true, false, false, false, true);
    }
    /// <summary>
    /// The email is passed so the confirmation screen can show which address was used. The history
    /// flag comes from the caller.
    /// </summary>
    public void showPage_signUp_confirmEmail(string _email, bool _addCurrentScreenToHistory = true) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("email", _email);
        showScreen(SCREEN_NAME_PAGE_SIGNUP_CONFIRM_EMAIL, _params, _addCurrentScreenToHistory, false, false, false, true);
    }
    // -- Digitize system
    public void showPage_event_admin(bool _forceReload = true, string _eventId = "", bool _addCurrentToHistory = true) {
        // Nothing happens if the event cannot be selected. The menu screen opens only after
        // event_getInfo answers, and the loading indicator covers that wait. _forceReload reaches
        // showScreen only from inside the callback.
        if (!setSelectedEvent(_eventId)) {
            return;
        }
        startLoading();
        getApp().event_getInfo(getSelectedEvent(), true, false, (BSEvent _eventInfo) => {
            stopLoading();
            showScreen(SCREEN_NAME_PAGE_ADMIN_EVENT_MENU, null, _addCurrentToHistory, false, false, _forceReload, true);
        });
    }
    /// <summary>
    /// Shows the divisions of the event already selected; nothing is selected here.
    /// </summary>
    public void showPage_event_divisions(bool _addCurrentToHistory = true) {
        showScreen(SCREEN_NAME_PAGE_ADMIN_EVENT_DIVISIONS, null, _addCurrentToHistory, false, false, false, true);
    }
    public void showPage_tour_divisions(bool _addCurrentToHistory = true) {
        showScreen(SCREEN_NAME_PAGE_TOUR_DIVISIONS, null, _addCurrentToHistory, false, false, false, true);
    }
    /// <summary>
    /// The tour must be selectable first. Its id is also passed as "id" so the menu screen gets it
    /// directly.
    /// </summary>
    public void showPage_tour_admin(bool _forceReload = true, string _id = "", bool _addCurrentToHistory = true) {
        if (!setSelectedTour(_id)) {
            return;
        }
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id", _id);
        showScreen(SCREEN_NAME_PAGE_TOUR_MENU, _params, _addCurrentToHistory, false, false, _forceReload, true);
    }
    /// <summary>
    /// The division object itself is passed under "item" rather than its id.
    /// </summary>
    public void showPage_tourDivision_edit(BSTourDivision _item) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("item", _item);
        showScreen(SCREEN_NAME_PAGE_TOUR_DIVISION_EDIT, _params, true, false, false, false, true);
    }
    public void showPage_tourDivisionStop_add(BSTourDivision _item) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        // The base constant SELECTED_ID_TOUR_DIVISION is used here as a parameter key, and the
        // value stored under it is the division object, not an id.
        _params.Add(SELECTED_ID_TOUR_DIVISION, _item);
        showScreen(SCREEN_NAME_PAGE_TOUR_DIVISION_STOP_ADD, _params, true, false, false, false, true);
    }
    /// <summary>
    /// Same "item" key as the division edit page, but holding a stop.
    /// </summary>
    public void showPage_tourDivisionStop_edit(BSTourDivisionStop _item) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("item", _item);
        showScreen(SCREEN_NAME_PAGE_TOUR_DIVISION_STOP_EDIT, _params, true, false, false, false, true);
    }
    public void showPage_event_adminEdit(bool _isTour = false, string _page = "") {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        // Under the SELECTED_ID_TOUR key this method stores a bool meaning "tour rather than
        // event", not an id. event_add, both addMulti variants, adminEvents and adminTours follow
        // the same pattern.
        _params.Add(SELECTED_ID_TOUR, _isTour);
        _params.Add("page", _page);
        showScreen(SCREEN_NAME_PAGE_ADMIN_EVENT_EDIT, _params, true, false, false, false, true);
    }

    /// <summary>
    /// The participant goes in under "user_edit", the same key the user edit pages use for a user.
    /// </summary>
    public void showPage_participant_edit(BSOrganizationEventParticipant _user) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("user_edit", _user);
        showScreen(SCREEN_NAME_PAGE_PARTICIPANT_EDIT, _params, true, false, false, false, true); 
    }
    /// <summary>
    /// The sport is passed with the roster entry so the edit screen can tell which sport the entry
    /// belongs to.
    /// </summary>
    public void showPage_userRoster_edit(BSUserRoster _user, BSApp.Sport _sport) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("user_edit", _user);
        _params.Add("sport", _sport);
        showScreen(SCREEN_NAME_PAGE_USER_ROSTER_EDIT, _params, true, false, false, false, true);
    }
    /// <summary>
    /// Opens the user-add screen in edit mode: passing "user_edit" instead of the add parameters is
    /// what distinguishes it from showPage_user_add.
    /// </summary>
    public void showPage_user_edit(BSUser _user, string _page = "") {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("user_edit", _user);
        _params.Add("page", _page);
        showScreen(SCREEN_NAME_PAGE_USER_ADD, _params, true, false, false, false, true);
    }
    public void showPage_user_add(bool _isGhost, bool _isTeam, string _sport, string _userName = "") {
        // The origin is built from the organization, event and division selected at call time, so
        // those selections must already point at the intended event before this page is opened.
        BSUserOrigin _userOrigin = BSUserOrigin.CreateFromNewParticipant(getSelectedOrganization(), getSelectedEvent(), getSelectedEventDivision());
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("is_ghost", _isGhost);
        _params.Add("is_team", _isTeam);
        _params.Add("team_sport", _sport);
        _params.Add("user_origin", _userOrigin);
        _params.Add("user_name", _userName);
        showScreen(SCREEN_NAME_PAGE_USER_ADD, _params, true, false, false, false, true);
    }
    public void showPage_event_add(bool _isTour = false, bool _isTest = false) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add(SELECTED_ID_TOUR, _isTour);
        _params.Add("is_test", _isTest);
        showScreen(SCREEN_NAME_PAGE_ADMIN_EVENT_ADD, _params, true, false, false, false, true);
    }
    public void showPage_member_edit(BSMember _member) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("member", _member);
        showScreen(SCREEN_NAME_PAGE_MEMBER_EDIT, _params, true, false, false, false, true);
    }
    public void showPage_member_editUser(BSUserMembership _member) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("item", _member);
        showScreen(SCREEN_NAME_PAGE_MEMBER_EDIT_USER, _params, true, false, false, false, true);
    }
    /// <summary>
    /// Discounts and orders (next method) take the same pair: an id and an int type, passed
    /// unchanged.
    /// </summary>
    public void showPage_eventReg_discounts(string _id, int _type) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id", _id);
        _params.Add("type", _type);
        showScreen(SCREEN_NAME_PAGE_ADMIN_EVENT_REG_DISCOUNT_LIST, _params, true, false, false, false, true);
    }
    public void showPage_eventReg_orders(string _id, int _type) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id", _id);
        _params.Add("type", _type);
        showScreen(SCREEN_NAME_PAGE_ADMIN_EVENT_REG_ORDERS, _params, true, false, false, false, true);
    }
    public void showPage_eventReg_editDiscount(BSEventRegDiscount _discount) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        // Event id and item type are read from the discount itself, and "is_edit" = true makes the
        // add screen work on the given item.
        _params.Add("id_event", _discount.getIdEvent());
        _params.Add("type", _discount.getItemType());
        _params.Add("is_edit", true);
        _params.Add("item", _discount);
        showScreen(SCREEN_NAME_PAGE_ADMIN_EVENT_REG_DISCOUNT_ADD, _params, true, false, false, false, true);
    }
    /// <summary>
    /// _nbJudges defaults to -1 and is forwarded unchanged. The scoring type goes in as the enum
    /// value itself, not as a string.
    /// </summary>
    public void showPage_eventAction_add(string _id, string _template, BSEventMgtScoringRules.ScoringType _scoringType, int _nbJudges = -1) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id", _id);
        _params.Add("scoring_type", _scoringType);
        _params.Add("nb_judges", _nbJudges);
        _params.Add("template", _template);
        showScreen(SCREEN_NAME_PAGE_EVENTACTION_ADD, _params, true, false, false, false, true);
    }
    /// <summary>
    /// Uses the app's current event. If there is none, the call does nothing.
    /// </summary>
    public void showPage_division_addMulti(bool _addCurrentScreenToHistory = true) {
        BSEvent _curEvent = getApp().getCurrentEvent();
        if (_curEvent != null) {
            showPage_division_addMulti(_curEvent, null, _addCurrentScreenToHistory);
        }
    }
    /// <summary>
    /// The event must be selectable first. The selected organization is then moved to the event's
    /// owner so later pages see a matching pair. SELECTED_ID_TOUR = false tells the shared
    /// multi-add screen it is working on an event, and a null age-class list is passed through as
    /// is.
    /// </summary>
    public void showPage_division_addMulti(BSEvent _event, List<string> _idAgeClassToAdd = null, bool _addCurrentScreenToHistory = true) {
        if (!setSelectedEvent(_event.getId())) {
            return;
        }
        setSelectedOrganization(_event.getOrganizationId());
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add(SELECTED_ID_TOUR, false);
        _params.Add("id_ageclasses", _idAgeClassToAdd);
        showScreen(SCREEN_NAME_PAGE_DIVISION_ADD_MULTI, _params, _addCurrentScreenToHistory, false, false, false, true);
    }
    /// <summary>
    /// Tour twin of the event variant above: no selected tour means no action.
    /// </summary>
    public void showPage_division_addMultiForTour(bool _addCurrentScreenToHistory = true) {
        BSTour _curTour = getApp().getSelectedTour();
        if (_curTour != null) {
            showPage_division_addMulti(_curTour, null, _addCurrentScreenToHistory);
        }
    }
    /// <summary>
    /// Same screen as the event variant, with SELECTED_ID_TOUR = true and the tour's organization
    /// selected.
    /// </summary>
    public void showPage_division_addMulti(BSTour _tour, List<string> _idAgeClassToAdd = null, bool _addCurrentScreenToHistory = true) {
        if (!setSelectedTour(_tour.getId())) {
            return;
        }
        setSelectedOrganization(_tour.getOrganizationId());
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add(SELECTED_ID_TOUR, true);
        _params.Add("id_ageclasses", _idAgeClassToAdd);
        showScreen(SCREEN_NAME_PAGE_DIVISION_ADD_MULTI, _params, _addCurrentScreenToHistory, false, false, false, true);
    }
    /// <summary>
    /// Like the next three methods, this returns early when the event cannot be selected. Only then
    /// does it open the screen.
    /// </summary>
    public void showPage_event_adminSchedule(string _eventId = "") {
        if (!setSelectedEvent(_eventId)) {
            return;
        }
        showScreen(SCREEN_NAME_PAGE_ADMIN_EVENT_SCHEDULE, null, true, false, false, false, true);
    }
    /// <summary>
    /// The raw _eventId, which may be the empty default, is passed as "id" next to the starting
    /// index.
    /// </summary>
    public void showPage_event_review(string _eventId = "", int _index = 0) {
        if (!setSelectedEvent(_eventId)) {
            return;
        }
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id", _eventId);
        _params.Add("index", _index);
        showScreen(SCREEN_NAME_PAGE_EVENT_REVIEW, _params, true, false, false, false, true);
    }
    /// <summary>
    /// "can_validate" defaults to false, so the summary opens read-only unless the caller asks
    /// otherwise.
    /// </summary>
    public void showPage_event_summary(bool _canValidate = false, string _eventId = "") {
        if (!setSelectedEvent(_eventId)) {
            return;
        }
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id", _eventId);
        _params.Add("can_validate", _canValidate);
        showScreen(SCREEN_NAME_PAGE_EVENT_SUMMARY, _params, true, false, false, false, true);
    }
    public void showPage_event_info(string _eventId = "") {
        if (!setSelectedEvent(_eventId)) {
            return;
        }
        showScreen(SCREEN_NAME_PAGE_ADMIN_EVENT_INFO, null, true, false, false, false, true);
    }
    /// <summary>
    /// The division must be selectable, with false as the second argument. This method and the
    /// participant list both stop when it is not.
    /// </summary>
    public void showPage_division_edit(string _divisionId = "") {
        if (!setSelectedDivision(_divisionId, false)) {
            return;
        }
        showScreen(SCREEN_NAME_PAGE_DIVISION_EDIT, null, true, false, false, false, true);
    }
    public void showPage_division_participantList(string _divisionId = "", bool _addCurrentScreenToHistory = true) {
        if (!setSelectedDivision(_divisionId, false)) {
            return;
        }
        showScreen(SCREEN_NAME_PAGE_PARTICIPANT_LIST, null, _addCurrentScreenToHistory, false, false, false, true);
    }
    /// <summary>
    /// Opens the event-action list screen; "is_template" and the judge count tell it what kind of
    /// heat draw it is listing.
    /// </summary>
    public void showPage_heatDraw_list(string _id, BSEventMgtScoringRules.ScoringType _scoringType, int _nbJudges = -1, bool _isTemplate = false) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id", _id);
        _params.Add("scoring_type", _scoringType);
        _params.Add("nb_judges", _nbJudges);
        _params.Add("is_template", _isTemplate);
        showScreen(SCREEN_NAME_PAGE_EVENTACTION_LIST, _params, true, false, false, false, true);
    }
    /// <summary>
    /// Division selection gates this page the same way as the division edit page. The caller
    /// decides on history.
    /// </summary>
    public void showPage_event_rounds(string _divisionId = "", bool _addToHistory = true) {
        if (!setSelectedDivision(_divisionId, false)) {
            return;
        }
        showScreen(SCREEN_NAME_PAGE_EVENT_ROUNDS, null, _addToHistory, false, false, false, true);
    }
    /// <summary>
    /// A null round is passed to setSelectedRound as is. The page opens only when that call returns
    /// true, and round results below follow the same rule.
    /// </summary>
    public void showPage_event_heats(BSEventMgtAction_round _round = null) {
        if (!setSelectedRound(_round)) {
            return;
        }
        showScreen(SCREEN_NAME_PAGE_EVENT_HEATS, null, true, false, false, false, true);
    }
    public void showPage_event_roundResults(BSEventMgtAction_round _round = null) {
        if (!setSelectedRound(_round)) {
            return;
        }
        showScreen(SCREEN_NAME_PAGE_EVENT_ROUND_RESULTS, null, true, false, false, false, true);
    }
    /// <summary>
    /// Only the heat's index within its round is sent, not the heat object or its id.
    /// </summary>
    public void showPage_event_heatScores(BSEventMgtHeat _heat = null, bool _addToHistory = true) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("heat_index", _heat.getIndexInRound());
        showScreen(SCREEN_NAME_PAGE_EVENT_HEATSCORES, _params, _addToHistory, false, false, false, true);
    }

    /// <summary>
    /// Empty override: on the admin side a request for the user home page has no effect.
    /// </summary>
    public override void showPage_user_home(BSUser _user = null) {
    }

    /// <summary>
    /// Selects the organization and also passes its id under the base key SELECTED_ID_ORG.
    /// </summary>
    public void showPage_membership_list(string _id) {
        setSelectedOrganization(_id);
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add(SELECTED_ID_ORG, _id);
        showScreen(SCREEN_NAME_PAGE_MEMBERSHIP_LIST, _params, true, false, false, false, true);
    }
    /// <summary>
    /// Only the membership id is passed; unlike the list page, no organization is selected.
    /// </summary>
    public void showPage_membership_menu(string _id) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id", _id);
        showScreen(SCREEN_NAME_PAGE_MEMBERSHIP_MENU, _params, true, false, false, false, true);
    }
    /// <summary>
    /// Edits reuse the membership-add screen, marked with "is_edit" = true.
    /// </summary>
    public void showPage_membership_edit(BSMembership _item, string _page = "") {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("item", _item);
        _params.Add("is_edit", true);
        _params.Add("page", _page);
        showScreen(SCREEN_NAME_PAGE_MEMBERSHIP_ADD, _params, true, false, false, false, true);
    }
    /// <summary>
    /// The parent membership id is sent as "id_parent" with "is_edit" = false. The edit method
    /// below sends an item and true instead.
    /// </summary>
    public void showPage_membershipType_add(string _idMembership) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("is_edit", false);
        _params.Add("id_parent", _idMembership);
        showScreen(SCREEN_NAME_PAGE_MEMBERSHIP_TYPE_ADD, _params, true, false, false, false, true);
    }
    public void showPage_membershipType_edit(BSMembershipType _item, string _page = "") {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("item", _item);
        _params.Add("is_edit", true);
        _params.Add("page", _page);
        showScreen(SCREEN_NAME_PAGE_MEMBERSHIP_TYPE_ADD, _params, true, false, false, false, true);
    }
    /// <summary>
    /// Needs the selected division to be loaded: if getDivision returns null the page is not
    /// opened. The roster is in ghost mode whenever the current event is a test event, and the
    /// sport comes from the division.
    /// </summary>
    public void showPage_roster_list(string _idTeam) {
        BSEventDivision _division = getApp().getDivision(getSelectedEventDivision());
        if (_division == null) {
            return;
        }
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("team_id", _idTeam);
        _params.Add("id_event", getSelectedEvent());
        _params.Add("id_division", getSelectedEventDivision());
        _params.Add("is_ghost", getApp().event_isTest());
        _params.Add("sport", _division.getSport());
        showScreen(SCREEN_NAME_PAGE_ROSTER_LIST, _params, true, false, false, false, true);
    }
    /// <summary>
    /// Plain list; nothing is selected before it opens.
    /// </summary>
    public void showPage_org_list(bool _addCurrentScreenToHistory = true) {
        showScreen(SCREEN_NAME_PAGE_ORG_LIST, null, _addCurrentScreenToHistory, false, false, false, true);
    }
    /// <summary>
    /// The organization is selected before the menu opens, and its id is also sent as "id". The
    /// edit page below does the same.
    /// </summary>
    public void showPage_org_menu(string _id, bool _addCurrentScreenToHistory = true) {
        setSelectedOrganization(_id);
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id", _id);
        showScreen(SCREEN_NAME_PAGE_ORG_MENU, _params, _addCurrentScreenToHistory, false, false, false, true);
    }
    public void showPage_org_edit(string _id, bool _addCurrentScreenToHistory = true) {
        setSelectedOrganization(_id);
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id", _id);
        showScreen(SCREEN_NAME_PAGE_ORG_EDIT, _params, _addCurrentScreenToHistory, false, false, false, true);
    }
    /// <summary>
    /// An empty id is the default and is sent unchanged.
    /// </summary>
    public void showPage_org_ageClass_list(string _id = "", bool _addToHistory = true) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id", _id);
        showScreen(SCREEN_NAME_PAGE_ORG_AGECLASS_LIST, _params, _addToHistory, false, false, false, true);
    }
    public void showPage_org_ageClass_add(string _id = "", bool _addToHistory = true) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id_organization", _id);        
        showScreen(SCREEN_NAME_PAGE_ORG_AGECLASS_ADD, _params, _addToHistory, false, false, false, true);
    }
    public void showPage_org_tplDivision_list(string _id = "") {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id", _id);
        showScreen(SCREEN_NAME_PAGE_ORG_TPL_DIVISION_LIST, _params, true, false, false, false, true);
    }
    /// <summary>
    /// The template object is passed directly for editing.
    /// </summary>
    public void showPage_org_tplDivision_edit(BSOrganizationTplDivision _template) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("template", _template);
        showScreen(SCREEN_NAME_PAGE_ORG_TPL_DIVISION_EDIT, _params, true, false, false, false, true);
    }
    /// <summary>
    /// "item_copy" may be null. When set, it is handed to the add screen together with the
    /// organization id.
    /// </summary>
    public void showPage_org_tplDivision_add(string _idOrg, BSOrganizationTplDivision _copy = null) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id_organization", _idOrg);
        _params.Add("item_copy", _copy);
        showScreen(SCREEN_NAME_PAGE_ORG_TPL_DIVISION_ADD, _params, true, false, false, false, true);
    }
    public void showPage_org_tplHeatDraw_list(string _id = "") {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id", _id);
        showScreen(SCREEN_NAME_PAGE_ORG_TPL_HEATDRAW_LIST, _params, true, false, false, false, true);
    }
    public void showPage_org_tplHeatDraw_edit(BSOrganizationTplHeatDraw _template) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("template", _template);
        showScreen(SCREEN_NAME_PAGE_ORG_TPL_HEATDRAW_EDIT, _params, true, false, false, false, true);
    }
    /// <summary>
    /// Same key layout as the division-template add page: organization id plus an optional
    /// "item_copy".
    /// </summary>
    public void showPage_org_tplHeatDraw_add(string _idOrg, BSOrganizationTplDivision _copy = null) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id_organization", _idOrg);
        _params.Add("item_copy", _copy);
        showScreen(SCREEN_NAME_PAGE_ORG_TPL_HEATDRAW_ADD, _params, true, false, false, false, true);
    }

    public void showPage_org_reward_list(string _id = "") {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id", _id);
        showScreen(SCREEN_NAME_PAGE_ORG_REWARD_LIST, _params, true, false, false, false, true);
    }
    /// <summary>
    /// Rewards use the same add layout, with an optional item to copy.
    /// </summary>
    public void showPage_org_reward_add(string _idOrg, BSOrganizationReward _copy = null) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("id_organization", _idOrg);
        _params.Add("item_copy", _copy);
        showScreen(SCREEN_NAME_PAGE_ORG_REWARD_ADD, _params, true, false, false, false, true);
    }
    /// <summary>
    /// The reward goes under the key "object" here, not "item".
    /// </summary>
    public void showPage_org_reward_edit(BSOrganizationReward _item) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("object", _item);
        showScreen(SCREEN_NAME_PAGE_ORG_REWARD_EDIT, _params, true, false, false, false, true);
    }

    /// <summary>
    /// Two overloads open the same search screen: this one sends a screen name under "callback",
    /// the next sends a delegate under "callback_func". The screen receives only the key for the
    /// overload that was used.
    /// </summary>
    public void showPage_spot_search(string _callbackScreen, string _topBarTitle = "") {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("callback", _callbackScreen);
        _params.Add("title", _topBarTitle);
        showScreen(SCREEN_NAME_PAGE_SPOT_SEARCH, _params, true, false, false, false, true);
    }
    public void showPage_spot_search(System.Action<ISSurfAtlasSpot> _callback, string _topBarTitle = "") {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("callback_func", _callback);
        _params.Add("title", _topBarTitle);
        showScreen(SCREEN_NAME_PAGE_SPOT_SEARCH, _params, true, false, false, false, true);
    }
    public void showPage_division_add(string _eventId, string _topBarTitle = "") {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("event_id", _eventId);
        _params.Add("title", _topBarTitle);
        showScreen(SCREEN_NAME_PAGE_DIVISION_ADD, _params, true, false, false, false, true);
    }

    #endregion

    
    #region POPUPS

    /// <summary>
    /// Wraps popupInputText around one standard text field keyed "name", filled with _nameDefault.
    /// </summary>
    public void popupInputEventCrewName(string _title, string _fieldNameTitle, string _fieldNameTodo, string _nameDefault, System.Action<bool, string> _callback) {
        BSDataFieldDescriptor _field = BSDataFieldDescriptor.CreateText("name", _fieldNameTitle, _fieldNameTodo, BSFormField.Type.Name, InputField.ContentType.Standard, false, _nameDefault);
        popupInputText(_title, _field, false, _callback);
    }

    /// <summary>
    /// Builds one dropdown that mixes crew roles, encoded as integer keys in strings. Judges use
    /// 100 + i for i from 0 to NB_JUDGES_MAX - 1, replay controllers use 801 and 802, and priority,
    /// beach and play-by-play use their own ModuleType values. The callback turns the chosen key
    /// back into (type, index) before calling _callback.
    /// </summary>
    public void popupInputEventCrewInfo(string _title, string _fieldTypeTitle, string _fieldNameTitle, string _fieldNameTodo, int _typeDefault, int _indexDefault, string _nameDefault, System.Action<bool, string, int, int> _callback) {
        int _judgeMin = 100;

        // TYPES
        Dictionary<string, string> _list = new Dictionary<string, string>();
        // -- Judges
        for (int i = 0; i < BSAdminAppConfig.NB_JUDGES_MAX; i++) {
            // Labels are one-based while keys are zero-based: the key "100" is shown as judge #1.
            _list.Add((_judgeMin + i).ToString(), ISLocalization.Localize("judge_client_type_judge") + " #" + (i + 1).ToString());
        }
        // -- Priority judges
        _list.Add(((int)BSAppData.ModuleType.Priority).ToString(), ISLocalization.Localize("judge_client_type_priority"));
        // -- Beach Commentator
        _list.Add(((int)BSAppData.ModuleType.CommentatorBeach).ToString(), ISLocalization.Localize("judge_client_type_beach"));
        // -- Commentator PlayByPlay
        _list.Add(((int)BSAppData.ModuleType.CommentatorPlayByPlay).ToString(), ISLocalization.Localize("judge_client_type_playbyplay"));
        // -- Replay ctrls
        int _replayMin = 800;
        // Replay controller keys start at 801, not 800, so their decoded index is 1 or 2.
        for (int i = 1; i <= 2; i++) {
            _list.Add((_replayMin + i).ToString(), ISLocalization.Localize("judge_client_type_replay_ctrl") + " #" + i.ToString());
        }

        // Default value
        if (_typeDefault == 1) {
            // Judges defined judges
            _typeDefault = _judgeMin + _indexDefault;
        } else if (_typeDefault == 8) {
            // A default type of 1 becomes the judge key 100 + index and 8 becomes the replay key
            // 800 + index, so the dropdown opens on the right line. Any other default is used as a
            // key as is. For example, type 1 with index 2 preselects "102".
            _typeDefault = _replayMin + _indexDefault;
        }

        // Build popup
        BSDataFieldDescriptor _fieldType = BSDataFieldDescriptor.CreateDropdown("type", _fieldTypeTitle, _list, false, _typeDefault.ToString());
        BSDataFieldDescriptor _fieldName = BSDataFieldDescriptor.CreateText("name", _fieldNameTitle, _fieldNameTodo, BSFormField.Type.Name, InputField.ContentType.Standard, false, _nameDefault);
        popupInputDropdownText(_title, _fieldType, _fieldName, false, (bool _ok, string _type, string _name) => {
            // On cancel the callback gets type 0 and index -1, together with whatever name the
            // popup returns.
            int _t = 0;
            int _i = -1;
            if (_ok) {
                _t = ISString.ParseInt(_type);
                // Decoding: "102" gives type JudgeManual and index 2, and "802" gives type
                // ReplayRecorder and index 2. Any key below 100 is passed on as a plain ModuleType
                // value with index -1.
                if (_t >= _judgeMin && _t < _replayMin) {
                    _i = _t - _judgeMin;
                    _t = (int)BSAppData.ModuleType.JudgeManual;
                } else if (_t >= _replayMin) {
                    _i = _t - _replayMin;
                    _t = (int)BSAppData.ModuleType.ReplayRecorder;
                }
            }
            _callback(_ok, _name, _t, _i);
        });
    }

    /// <summary>
    /// Fetches the event's active heats, then removes every id that the head-judge screen is
    /// already operating. From any other screen getOperatingHeatsIds logs an error and returns an
    /// empty list, so nothing is removed. _addFinishedPending is passed as the last argument of the
    /// fetch.
    /// </summary>
    public void popupInputEventActiveHeats(string _title, string _fieldHeatTitle, System.Action<bool, string, string> _callback, bool _addFinishedPending = false) {
        startLoading();
        getApp().getAllActiveHeatsForEvent(getSelectedEvent(), false, false, (int _error, Dictionary<string, string> _heats) => {
            List<string> _on = getOperatingHeatsIds();
            for (int i = 0; i < _on.Count; i++) {
                if (_heats.ContainsKey(_on[i])) {
                    _heats.Remove(_on[i]);
                }
            }
            stopLoading();
            popupInputChooseHeat(_heats, _title, _fieldHeatTitle, _callback);
        }, _addFinishedPending);
    }

    /// <summary>
    /// Same filtering as the active-heats version. When nothing is left, it asks whether to look at
    /// finished heats instead: OK chains to popupInputEventHeatsFinished with the same callback,
    /// and declining leaves the callback uncalled.
    /// </summary>
    public void popupInputEventHeatsFinishedPending(System.Action<bool, string, string> _callback) {
        startLoading();
        getApp().getAllHeatsFinishedPendingForEvent(getSelectedEvent(), false, false, (int _error, Dictionary<string, string> _heats) => {
            List<string> _on = getOperatingHeatsIds();
            for (int i = 0; i < _on.Count; i++) {
                if (_heats.ContainsKey(_on[i])) {
                    _heats.Remove(_on[i]);
                }
            }
            stopLoading();
            if (_heats.Count == 0) {
                popupQuestion("event_menu_choose_heat_finished_pending_title", "event_menu_choose_heat_finished_pending_empty", (bool _ok) => {
                    if (_ok) {
                        popupInputEventHeatsFinished(_callback);
                    }
                }, "", false);
            } else {
                popupInputChooseHeat(_heats, "event_menu_choose_heat_finished_pending_title", "event_menu_choose_heat_finished_pending_selection", _callback);
            }
        });
    }

    /// <summary>
    /// When no finished heats are left after filtering, it shows an information popup and never
    /// calls the callback.
    /// </summary>
    public void popupInputEventHeatsFinished(System.Action<bool, string, string> _callback) {
        startLoading();
        getApp().getAllHeatsFinishedForEvent(getSelectedEvent(), false, false, (int _error, Dictionary<string, string> _heats) => {
            List<string> _on = getOperatingHeatsIds();
            for (int i = 0; i < _on.Count; i++) {
                if (_heats.ContainsKey(_on[i])) {
                    _heats.Remove(_on[i]);
                }
            }
            stopLoading();
            if (_heats.Count == 0) {
                popupInformation("event_menu_choose_heat_finished_title", "event_menu_choose_heat_finished_empty", null, "", true);
            } else {
                popupInputChooseHeat(_heats, "event_menu_choose_heat_finished_title", "event_menu_choose_heat_finished_selection", _callback);
            }
        });
    }

    /// <summary>
    /// Each dropdown value must be "levelParticipantId;heatParticipantId". For example "L4;H9"
    /// yields ("L4", "H9"). A value that splits into any other number of parts, such as "L4" or
    /// "a;b;c", turns the answer into a failure with two empty ids, even when the user pressed OK.
    /// </summary>
    protected void popupInputChooseHeat(Dictionary<string, string> _heats, string _title, string _fieldHeatTitle, System.Action<bool, string, string> _callback) {
        BSDataFieldDescriptor _f = BSDataFieldDescriptor.CreateDropdown("heat", _fieldHeatTitle, _heats, false, "");
        popupInputDropDown(_title, _f, (bool _ok, string _heatId) => {
            string _levelParticipantId = "";
            string _heatParticipantId = "";
            if (_ok) {
                string[] _ids = _heatId.Split(';');
                if (_ids.Length == 2) {
                    _levelParticipantId = _ids[0];
                    _heatParticipantId = _ids[1];
                } else {
                    _ok = false;
                }
            }
            _callback(_ok, _levelParticipantId, _heatParticipantId);
        }, false);
    }

    /// <summary>
    /// Maps each event id to its name for the dropdown, so the callback receives the chosen event
    /// id. Dictionary.Add throws if two events share an id.
    /// </summary>
    public void popupInputSelectEvent(string _title, string _fieldTitle, System.Action<bool, string> _callback) {
        startLoading();
        getApp().admin_getListOfEvents((List<BSEvent> _events) => {
            Dictionary<string, string> _dico = new Dictionary<string, string>();
            for (int i = 0; i < _events.Count; i++) {
                _dico.Add(_events[i].getId(), _events[i].getName());
            }
            stopLoading();
            BSDataFieldDescriptor _f = BSDataFieldDescriptor.CreateDropdown("field", _fieldTitle, _dico, false, "");
            popupInputDropDown(_title, _f, _callback, false);
        }, "");
    }

    /// <summary>
    /// Works from the in-memory current event without a server call, so the loading indicator is
    /// stopped straight away. Without a current event the callback is called with (false, "") and
    /// no popup appears. _default preselects a division id.
    /// </summary>
    public void popupInputSelectDivision(string _title, string _fieldTitle, System.Action<bool, string> _callback, string _default = "") {
        startLoading();
        BSEvent _curEvt = getApp().getCurrentEvent();
        if (_curEvt != null) {
            Dictionary<string, string> _dico = new Dictionary<string, string>();
            // Get list of divisions
            List<BSEventDivision> _list = _curEvt.getDivisions();
            for (int i = 0; i < _list.Count; i++) {
                _dico.Add(_list[i].getId(), _list[i].getDivisionName());
            }
            stopLoading();
            BSDataFieldDescriptor _f = BSDataFieldDescriptor.CreateDropdown("field", _fieldTitle, _dico, false, _default);
            popupInputDropDown(_title, _f, _callback, true);
        } else {
            stopLoading();
            _callback(false, "");
        }
    }

    /// <summary>
    /// Tour version of the division chooser, reading divisions from the selected tour with the same
    /// no-tour fallback.
    /// </summary>
    public void popupInputSelectTourDivision(string _title, string _fieldTitle, System.Action<bool, string> _callback, string _default = "") {
        startLoading();
        BSTour _curTour = getApp().getSelectedTour();
        if (_curTour != null) {
            Dictionary<string, string> _dico = new Dictionary<string, string>();
            // Get list of divisions
            List<BSTourDivision> _list = _curTour.getDivisions();
            for (int i = 0; i < _list.Count; i++) {
                _dico.Add(_list[i].getId(), _list[i].getDivisionName());
            }
            stopLoading();
            BSDataFieldDescriptor _f = BSDataFieldDescriptor.CreateDropdown("field", _fieldTitle, _dico, false, _default);
            popupInputDropDown(_title, _f, _callback, true);
        } else {
            stopLoading();
            _callback(false, "");
        }
    }

    #endregion


    #region JUDGE / HEAD JUDGE

    /// <summary>
    /// True only when the head-judge scoring screen is the current screen, judged by screen name.
    /// </summary>
    public bool isHeadJudgeActive() {
        if (getCurrentScreenName() == SCREEN_NAME_PAGE_HEADJUDGE_SCORING) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gives the heat at _atIndex on the current head-judge screen, or null when another screen is
    /// current. The three methods below give an empty JSONObject, an empty list, or an empty list
    /// plus a logged error in that case.
    /// </summary>
    public BSEventMgtHeat getCurrentHeatScored(int _atIndex = 0) {
        BSHeadJudgeScoringController _ctrl = getCurrentHeadJudgeScreen();
        if (_ctrl != null) {
            return _ctrl.getActiveHeat(_atIndex);
        }
        return null;
    }

    public JSONObject getActiveOperating() {
        BSHeadJudgeScoringController _ctrl = getCurrentHeadJudgeScreen();
        if (_ctrl != null) {
            return _ctrl.getActiveOperating();
        }
        return new JSONObject();
    }

    public List<BSAdminAppScoringCtrl> getScoringOperators(bool _saveStatus = false) {
        BSHeadJudgeScoringController _ctrl = getCurrentHeadJudgeScreen();
        if (_ctrl != null) {
            return _ctrl.getScoringOperators(_saveStatus);
        }
        return new List<BSAdminAppScoringCtrl>();
    }

    public List<string> getOperatingHeatsIds(bool _addDivisionId = true) {
        BSHeadJudgeScoringController _ctrl = getCurrentHeadJudgeScreen();
        if (_ctrl != null) {
            return _ctrl.getOperatingHeatsIds(_addDivisionId);
        }
        Debug.LogError("No operating screen found :(");
        return new List<string>();
    }

    /// <summary>
    /// Requires both the scoring screen name and a controller of the right type. Use
    /// findHeadJudgeCtrl when the controller is needed even while it is not the current screen.
    /// </summary>
    public BSHeadJudgeScoringController getCurrentHeadJudgeScreen() {
        if (getCurrentScreenName() == SCREEN_NAME_PAGE_HEADJUDGE_SCORING) {
            return __currentScreen as BSHeadJudgeScoringController;
        }
        return null;
    }

    public BSHeadJudgeScoringController findHeadJudgeCtrl() {
        return findScreen(SCREEN_NAME_PAGE_HEADJUDGE_SCORING) as BSHeadJudgeScoringController;
    }

    /// <summary>
    /// Show page headJudge_server.
    /// </summary>
    public void showPage_headJudgeServer() {
        showScreen(SCREEN_NAME_PAGE_HEADJUDGE_SERVER, null, true, false, false, false, true);
    }
    /// <summary>
    /// "review_mode" defaults to false, which opens the live scoring screen.
    /// </summary>
    public void showPage_scoring(bool _reviewMode = false, bool _addToHistory = true) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("review_mode", _reviewMode);
        showScreen(SCREEN_NAME_PAGE_HEADJUDGE_SCORING, _params, _addToHistory, false, false, false, true);
    }
    /// <summary>
    /// Dispatches on the same five ModuleType values that popupInputEventCrewInfo can return, so
    /// any role chosen there has a page here. Other types are ignored; the method is virtual so
    /// subclasses can add more.
    /// </summary>
    public virtual void showPageJudging(int _type, Dictionary<string, object> _params) {
        if (_type == (int)BSAppData.ModuleType.JudgeManual) {
            showPage_judgeScoring(_params);
        } else if (_type == (int)BSAppData.ModuleType.Priority) {
            showPage_judgePriority(_params);
        } else if (_type == (int)BSAppData.ModuleType.CommentatorPlayByPlay) {
            showPage_judgePbp(_params);
        } else if (_type == (int)BSAppData.ModuleType.CommentatorBeach) {
            showPage_judgeBeachCommentator(_params);
        } else if (_type == (int)BSAppData.ModuleType.ReplayRecorder) {
            showPage_judgeReplayOperator(_params);
        }
    }

    /// <summary>
    /// Returns to the judge client with false for the history flag, so the judging page being left
    /// is not pushed onto history.
    /// </summary>
    public void showPage_judgeClientFromJudging() {
        showScreen(SCREEN_NAME_PAGE_JUDGE_CLIENT, null, false, false, false, false, true);
    }

    /// <summary>
    /// Type 0 and judge index -1 are the defaults when the caller does not choose a role.
    /// </summary>
    public void showPage_judgeClient(string _name, int _type = 0, int _judgeIndex = -1) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("name", _name);
        _params.Add("type", _type);
        _params.Add("judge_index", _judgeIndex);
        showScreen(SCREEN_NAME_PAGE_JUDGE_CLIENT, _params, true, false, false, false, true);
    }
    public void showPage_judgeScoring(Dictionary<string, object> _params) {
        showScreen(SCREEN_NAME_PAGE_JUDGE_SCORING, _params, true, false, false, false, true);
    }
    public void showPage_judgePriority(Dictionary<string, object> _params) {
        showScreen(SCREEN_NAME_PAGE_JUDGE_PRIORITY, _params, true, false, false, false, true);
    }
    public void showPage_judgePbp(Dictionary<string, object> _params) {
        showScreen(SCREEN_NAME_PAGE_JUDGE_PBP, _params, true, false, false, false, true);
    }
    public void showPage_judgeReplayOperator(Dictionary<string, object> _params) {
        showScreen(SCREEN_NAME_PAGE_JUDGE_REPLAY_OPERATOR, _params, true, false, false, false, true);
    }
    public void showPage_judgeBeachCommentator(Dictionary<string, object> _params) {
        showScreen(SCREEN_NAME_PAGE_JUDGE_BEACH_COMMENTATOR, _params, true, false, false, false, true);
    }
    /// <summary>
    /// The same SELECTED_ID_TOUR flag tells the event and tour list screens apart: false here, true
    /// in showPage_adminTours.
    /// </summary>
    public void showPage_adminEvents(bool _addCurrentScreenToHistory = true) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add(SELECTED_ID_TOUR, false);
        showScreen(SCREEN_NAME_PAGE_ADMIN_EVENT_LIST, _params, _addCurrentScreenToHistory, false, false, false, true);
    }
    public void showPage_adminTours() {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add(SELECTED_ID_TOUR, true);
        showScreen(SCREEN_NAME_PAGE_ADMIN_TOUR_LIST, _params, true, false, false, false, true);
    }

    /// <summary>
    /// The two overloads send "links", a link-editing flag, or "page", a starting page, beside the
    /// action. The screen receives only one of the two.
    /// </summary>
    public void showPage_eventActionEdit(BSEventMgtAction _action, bool _linkEditMode = false) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("action", _action);
        _params.Add("links", _linkEditMode);
        showScreen(SCREEN_NAME_PAGE_EVENTACTION_EDIT, _params, true, false, false, false, true);
    }
    public void showPage_eventActionEdit(BSEventMgtAction _action, string _page) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("action", _action);
        _params.Add("page", _page);
        showScreen(SCREEN_NAME_PAGE_EVENTACTION_EDIT, _params, true, false, false, false, true);
    }
    /// <summary>
    /// Seeding edits take a round action, and the caller controls whether the current screen goes
    /// into history.
    /// </summary>
    public void showPage_eventActionEditSeeding(BSEventMgtAction_round _action, bool _linkEditMode = false, bool _addCurrentScreenToHistory = true) {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("action", _action);
        _params.Add("links", _linkEditMode);
        showScreen(SCREEN_NAME_PAGE_EVENTACTION_EDITSEEDING, _params, _addCurrentScreenToHistory, false, false, false, true);
    }
    #endregion

    #region MENU PAGES
    /// <summary>
    /// Open only for test events or validated organizations; otherwise an error popup is shown.
    /// Filters come from the selected division: age class, team flag, sport and, when division info
    /// exists, gender, with empty strings if the division is missing. With _onlyAthletes a team
    /// division still searches single athletes, because is_team is forced to false. Test events
    /// restrict the search to ghost users.
    /// </summary>
    public void showPage_user_searchOrAdd(bool _isMulti = false, List<string> _idsToHide = null, bool _onlyAthletes = false, Dictionary<string, object> _dataToReturn = null) {
        bool _isTest = getApp().event_isTest();
        if (_isTest || getApp().currentOrganizationIsValidated()) {
            getSelectedEvent();
            string _idDiv = getSelectedEventDivision();
            bool _isTeam = false;
            string _sport = "";
            string _gender = "";
            string _idAgeClass = "";
            BSEventDivision _div = getApp().getDivision(_idDiv);
            if (_div != null) {
                _idAgeClass = _div.getDivisionId();
                _isTeam = _div.isTeam();
                _sport = _div.getSport().ToString();
                if (_div.getDivisionInfo() != null) {
                    _gender = _div.getDivisionInfo().getGender().ToString();
                }
            }
            if (_onlyAthletes) {
                _isTeam = false;
            }

            Dictionary<string, object> _params = new Dictionary<string, object>();
            _params.Add("is_multi", _isMulti);
            _params.Add("only_ghosts", _isTest);
            _params.Add("is_team", _isTeam);
            _params.Add("sport", _sport);
            _params.Add("org_id", getSelectedOrganization());
            _params.Add("gender", _gender);
            _params.Add("age_class", _idAgeClass);
            _params.Add("idstohide", _idsToHide);
            _params.Add("data_to_return", _dataToReturn);
            showScreen(SCREEN_NAME_PAGE_USER_SEARCH_OR_ADD, _params, true, false, false, false, true);
        } else {
            popupInformation("event_menu_popup_error_title", "event_menu_popup_error_org_not_validated");
        }
    }

    #endregion

    #region TOPBAR ACTIONS

    /// <summary>
    /// Prefills the crew popup from the cached judge name, type and index. On OK the decoded type
    /// and index are cached, so the next opening starts from them, and the judge client page is
    /// opened with the same values.
    /// </summary>
    public void openEventCrewSelection() {
        string _name = getApp().cache_getJudgeName();
        int _type = getApp().cache_getJudgeType();
        int _index = getApp().cache_getJudgeIndex();
        popupInputEventCrewInfo("settings_home_event_crew_popup_title", "settings_home_event_crew_popup_type_title", "settings_home_event_crew_popup_name_title", "", _type, _index, _name, (bool _ok, string _name2, int _type2, int _index2) => {
            if (_ok) {
                getApp().cache_setJudgeName(_name2);
                getApp().cache_setJudgeType(_type2);
                getApp().cache_setJudgeIndex(_index2);
                showPage_judgeClient(_name2, _type2, _index2);
            }
        });
    }

    #endregion

    #region PRINT

    /// <summary>
    /// Does nothing until finishAwake has created the print manager.
    /// </summary>
    public void print_openMenu() {
        if (__printMgr != null) {
            __printMgr.open();
        }
    }
    public bool canPrint() {
        return (__printMgr != null && __printMgr.canPrint());
    }
    /// <summary>
    /// Each print method answers its callback with false at once when there is no print manager.
    /// Otherwise the callback is handed over and the manager decides when to call it.
    /// </summary>
    public void print_heatDraw(string _idEvent, string _idDivision, System.Action<bool> _callback, int _nbCopies = 1) {
        if (__printMgr != null) {
            __printMgr.print_heatDraw(_idEvent, _idDivision, _callback, _nbCopies);
        } else {
            _callback(false);
        }
    }
    public void print_heat(BSEventMgtHeat _heat, System.Action<bool> _callback, int _nbCopies = 1, bool _print = true) {
        if (__printMgr != null) {
            __printMgr.print_heat(_heat, _callback, _nbCopies, _print);
        } else {
            _callback(false);
        }
    }
    public void print_schedule(int _day, int _area, System.Action<bool> _callback, int _nbCopies = 1) {
        if (__printMgr != null) {
            __printMgr.print_schedule(_day, _area, _callback, _nbCopies);
        } else {
            _callback(false);
        }
    }

    #endregion

    #region PRIVATE

    /// <summary>
    /// Checks the banner first and the profile image only if the banner exists, stopping the
    /// loading indicator once on every path. The first missing image shows its own error popup and
    /// the callback gets false. The entity type defaults to competition.
    /// </summary>
    public void checkImgForEvent(string _id, System.Action<bool> _callback, BSImg.S3Entity _type = BSImg.S3Entity.competition) {
        startLoading();
        checkImgExists(_id, BSImg.S3Image.banner, _type, (bool _bannerOK) => {
            if (_bannerOK) {
                checkImgExists(_id, BSImg.S3Image.profile, _type, (bool _profileOk) => {
                    stopLoading();
                    if (_profileOk) {
                        _callback(true);
                    } else {
                        popupInformation("event_menu_popup_error_title", "event_menu_popup_error_public_no_profile");
                        _callback(false);
                    }
                });
            } else {
                stopLoading();
                popupInformation("event_menu_popup_error_title", "event_menu_popup_error_public_no_banner");
                _callback(false);
            }
        });
    }

    /// <summary>
    /// Organizer version: a missing image triggers a question popup offering to open the
    /// organization menu. The callback is answered with false immediately, without waiting for that
    /// answer.
    /// </summary>
    public void checkImgForOrganizer(string _id, System.Action<bool> _callback) {
        startLoading();
        checkImgExists(_id, BSImg.S3Image.banner, BSImg.S3Entity.organizer, (bool _bannerOK) => {
            if (_bannerOK) {
                checkImgExists(_id, BSImg.S3Image.profile, BSImg.S3Entity.organizer, (bool _profileOk) => {
                    stopLoading();
                    if (_profileOk) {
                        _callback(true);
                    } else {
                        popupQuestion("event_menu_popup_error_title", "event_menu_popup_error_public_no_profile_org", (bool _ok) => {
                            if (_ok) {
                                showPage_org_menu(_id);
                            }
                        });
                        _callback(false);
                    }
                });
            } else {
                stopLoading();
                popupQuestion("event_menu_popup_error_title", "event_menu_popup_error_public_no_banner_org", (bool _ok) => {
                    if (_ok) {
                        showPage_org_menu(_id);
                    }
                });
                _callback(false);
            }
        });
    }

    /// <summary>
    /// Builds the settings dropdown as action-key to label. "stripe" appears only when registration
    /// is used and no Stripe account is linked, and "logfolder" only when the log folder can be
    /// opened. One version line is always added.
    /// </summary>
    public void openOrgSettings() {
        Dictionary<string, string> _op = new Dictionary<string, string>();
        if (getApp().currentOrganizationUseRegistration() && !getApp().currentOrganizationStripeLinked()) {
            _op.Add("stripe", ISLocalization.Localize("org_menu_btn_connect_stripe"));
        }
        _op.Add("signout", ISLocalization.Localize("org_menu_btn_signout"));
        if (canOpenLogFolder()) {
            _op.Add("logfolder", ISLocalization.Localize("org_menu_btn_open_log"));
        }
        // App version
        int _appVersion = BSAppConfig.APP_VERSION;
        int _apiVersion = getApp().getOnlineVersionNumber();
        // Compares plain integer versions. If the online number is higher, the entry becomes
        // "version_update", which opens the update, with %v replaced by this app's version and %n
        // by the online one. Otherwise the entry is "version", which does nothing when chosen.
        if (_appVersion < _apiVersion) {
            string _string = ISLocalization.LocalizeAndReplace("org_menu_version_info_old", FormatVersionNumber(_appVersion), "%v");
            _string = _string.Replace("%n", FormatVersionNumber(_apiVersion));
            _op.Add("version_update", _string);
        } else {
            string _string = ISLocalization.LocalizeAndReplace("org_menu_version_info_good", FormatVersionNumber(_appVersion), "%v");
            _op.Add("version", _string);
        }
        popupInputDropDown("org_menu_popup_settings_title", "org_menu_popup_settings_label", _op, "", (bool _ok, string _action) => {
            if (_ok) {
                if (_action == "signout") {
                    getApp().signOut();
                } else if (_action == "stripe") {
                    onMenuConnectToStripe();
                } else if (_action == "logfolder") {
                    openLogFolder();
                } else if (_action == "version_update") {
                    getApp().openUpdate();
                }
            }
        }, false, false);
    }
    /// <summary>
    /// Builds the Stripe connection URL for the selected organization and opens it through
    /// BSApp.Instance.openURL.
    /// </summary>
    public void onMenuConnectToStripe() {
        string _url = BSAdminAppConfig.GetURL_adminPage_connectStripe(getSelectedOrganization());
        BSApp.Instance.openURL(_url, "app", SCREEN_NAME_PAGE_ORG_MENU, "click_connect_stripe");
    }

    #endregion

    #region loadScene

    /// <summary>
    /// The launcher constant is used directly as the scene name.
    /// </summary>
    public void openLauncherScene() {
        loadScene(APP_TYPE_LAUNCHER);
    }

    /// <summary>
    /// Picks the scene for a crew role. The five judging types share the "judging" scene, with
    /// type, index and name stored through BSLauncherApp.SetSceneParam before loading so the new
    /// scene can read them. The priority display receives only the name and the replay recorder
    /// station only its index. Unknown types load "main".
    /// </summary>
    public void openCrewMemberScene(int _type, int _index, string _name) {
        string _scene = "main";
        switch (_type) {
            case (int)BSAppData.ModuleType.JudgeManual:
            case (int)BSAppData.ModuleType.Priority:
            case (int)BSAppData.ModuleType.CommentatorBeach:
            case (int)BSAppData.ModuleType.CommentatorPlayByPlay:
            case (int)BSAppData.ModuleType.ReplayRecorder:
                BSLauncherApp.SetSceneParam("judging_type", _type);
                BSLauncherApp.SetSceneParam("judging_index", _index);
                BSLauncherApp.SetSceneParam("judging_name", _name);
                _scene = "judging";
                break;
            case (int)BSAppData.ModuleType.Gfx:
                _scene = APP_TYPE_GFX;
                break;
            case (int)BSAppData.ModuleType.Livestreaming:
                _scene = APP_TYPE_LIVESTREAMING;
                break;
            case (int)BSAppData.ModuleType.PriorityDisplay:
                BSLauncherApp.SetSceneParam("judging_name", _name);
                _scene = APP_TYPE_PRIORITY;
                break;
            case (int)BSAppData.ModuleType.ReplayRecorderStation:
                BSLauncherApp.SetSceneParam("replayrecorder_index", _index);
                _scene = "replay_recorder";
                break;
            case (int)BSAppData.ModuleType.ReplayViewer:
                _scene = APP_TYPE_REPLAY_VIEWER;
                break;
            default:
                _scene = "main";
                break;
        }
        loadScene(_scene);
    }

    /// <summary>
    /// Shows the splash and closes the log before the coroutine starts, because the scene holding
    /// this UI is unloaded when the coroutine finishes.
    /// </summary>
    protected void loadScene(string _scene) {
        showSplashscreen();
        closeLog();
        StartCoroutine(loadSceneASync(_scene));
    }

    /// <summary>
    /// Polls isDone once per frame until the new scene has loaded, and only after that unloads the
    /// scene named by getSceneCode().
    /// </summary>
    protected IEnumerator loadSceneASync(string _scene) {
        // Loading scene
        AsyncOperation asyncLoad = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(_scene);
        while (!asyncLoad.isDone) {
            yield return null;
        }
        AsyncOperation asyncUnload = UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(getSceneCode());
        while (!asyncUnload.isDone) {
            yield return null;
        }
    }

    /// <summary>
    /// Subclasses running in a scene with another name must override this, or loadSceneASync will
    /// unload "main" instead of their own scene.
    /// </summary>
    protected virtual string getSceneCode() {
        return "main";
    }

    #endregion
}
