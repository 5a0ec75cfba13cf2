using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class for managing the UI of the judge scoring page
/// </summary>
public class BSJudgeScoringController : BSOrganizerAppJudgingActionPageController {
    
    protected int __judgeIndex;

    public BSJudgeScoringController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {
    }

    /// <summary>
    /// Get the screen code
    /// </summary>
    /// <returns></returns>
    public override string getScreenCode() {
        return "page_judge_scoring";
    }

    /// <summary>
    /// Open the view
    /// </summary>
    /// <param name="_params"></param>
    /// <param name="_fromReload"></param>
    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false) {
        openView();
        // A missing judge_index means judge 0. The index is set after openView, so initJudgeIndex
        // pushes it into any widgets that already exist.
        __judgeIndex = _params.ContainsKey("judge_index") ? (int)_params["judge_index"] : 0;
        initJudgeIndex();
        tryReloadHeat(_params);
        setUpNetworkCallbacks();
    }

    public void initJudgeIndex() {
        List<BSAdminAppScoringWidget> list = getScoringWidgets();
        for (int k = 0; k < list.Count; k++) {
            // Widgets whose scoring controller is not a BSAdminAppScoringCtrlJudge are left
            // unchanged.
            BSAdminAppScoringCtrlJudge ctrl = list[k].getScoring() as BSAdminAppScoringCtrlJudge;
            if (ctrl != null) {
                ctrl.setJudgeIndex(__judgeIndex);
            }
        }
    }

    /// <summary>
    /// Marks this page as the judge's own scoring page for the base class.
    /// </summary>
    protected override bool isJudge() {
        return true;
    }
}
