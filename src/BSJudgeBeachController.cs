/*
 * Runs the beach commentator judging page and keeps the last 100 feed events received. Whenever
 * the layout is built or switched, the current scoring widgets are replayed that history. The
 * chosen layout is read from and saved to the app cache, and the view rebuilds its widgets from
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class for managing the UI of the beach commentator judging page
/// </summary>
public class BSJudgeBeachController : BSOrganizerAppJudgingActionPageController {

    /// <summary>
    /// Oldest event first; onMsgNewEvent trims the list to at most 100 entries.
    /// </summary>
    protected List<BSEventMgtFeedEvent> __events = new List<BSEventMgtFeedEvent>();

    public BSJudgeBeachController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {
    }
    protected BSJudgeBeachView getView() {
        return __view as BSJudgeBeachView;
    }

    /// <summary>
    /// Get the screen code
    /// </summary>
    /// <returns></returns>
    public override string getScreenCode() {
        return "page_judge_beach_commentator";
    }

    /// <summary>
    /// Open the view
    /// </summary>
    /// <param name="_params"></param>
    /// <param name="_fromReload"></param>
    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false) {
        openView();
        string layout = getApp().cache_getJudgeBeachLayout();
        // The layout is set before reprocessEvents, so the replay goes to the widgets of the
        // chosen layout.
        getView().initLayout(layout);
        tryReloadHeat(_params);
        setUpNetworkCallbacks();
        reprocessEvents();
    }

    public void changeLayout(string _layout) {
        getApp().cache_setJudgeBeachLayout(_layout);
        getView().initLayout(_layout);
        reprocessEvents();
    }

    protected void reprocessEvents() {
        for (int i = 0; i < __events.Count; i++) {
            List<BSAdminAppScoringWidget> list = getScoringWidgets();
            for (int j = 0; j < list.Count; j++) {
                list[j].onMsgNewEvent(__events[i]);
            }
        }
    }

    public override void onMsgNewEvent(Dictionary<string, object> _params) {
        base.onMsgNewEvent(_params);
        BSEventMgtFeedEvent _event = _params["event"] as BSEventMgtFeedEvent;
        if (_event != null) {
            __events.Add(_event);
            // Example: at 101 events, RemoveRange(0, 1) drops the oldest, leaving the newest 100.
            if (__events.Count > 100) {
                __events.RemoveRange(0, __events.Count - 100);
            }
        }
    }
}
