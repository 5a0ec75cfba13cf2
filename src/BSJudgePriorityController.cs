/*
 * Runs the priority judging page. It overrides heat handling so that, of all the scoring entries a
 * server heat message carries, only one is shown, on scoring operator 0.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class for managing the UI of the priority judging page
/// </summary>
public class BSJudgePriorityController : BSOrganizerAppJudgingActionPageController {
    public BSJudgePriorityController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {
    }
    protected BSJudgePriorityView getView() {
        return __view as BSJudgePriorityView;
    }

    /// <summary>
    /// Get the screen code
    /// </summary>
    /// <returns></returns>
    public override string getScreenCode() {
        return "page_judge_priority";
    }

    /// <summary>
    /// Open the view
    /// </summary>
    /// <param name="_params"></param>
    /// <param name="_fromReload"></param>
    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false) {
        openView();
        tryReloadHeat(_params);
        setUpNetworkCallbacks();
    }

    public override void onMsgHeatSet(Dictionary<string, object> _params) {
        // Messages without a scoring list are dropped and leave __lastParams unchanged.
        if (_params == null) {
            return;
        }
        if (!_params.ContainsKey("scoring")) {
            return;
        }
        __lastParams = _params;
        getApp().refreshUIConfigFromParams(_params, isJudge());
        int activeIndex = -1;
        List<Dictionary<string, object>> scoringList = (_params["scoring"] as List<Dictionary<string, object>>);
        // An entry with a null heat is replaced by the first entry that has a heat. Between two
        // heats, the candidate replaces the current one only when CompareActive returns more than
        // 0, so ties keep the earlier entry. Example: [null, A, B] selects A, then switches to B
        // if A.CompareActive(B) > 0.
        for (int k = 0; k < scoringList.Count; k++) {
            if (activeIndex == -1) {
                activeIndex = k;
            } else {
                BSEventMgtHeat activeHeat = scoringList[activeIndex]["heat"] as BSEventMgtHeat;
                BSEventMgtHeat compareHeat = scoringList[k]["heat"] as BSEventMgtHeat;
                if (activeHeat == null) {
                    if (compareHeat != null) {
                        activeIndex = k;
                    }
                } else {
                    if (compareHeat != null && activeHeat.CompareActive(compareHeat) > 0) {
                        activeIndex = k;
                    }
                }
            }
        }
        // An empty scoring list leaves activeIndex at -1 and sets nothing.
        if (activeIndex >= 0) {
            setScoringOperator(0, scoringList[activeIndex]);
        }
    }
}
