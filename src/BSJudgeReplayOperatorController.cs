using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class for managing the UI of the replay operator page
/// </summary>
public class BSJudgeReplayOperatorController : BSOrganizerAppJudgingActionPageController {
    
    /// <summary>
    /// Camera numbers are 1-based: judge_index 0 gives camera 1.
    /// </summary>
    protected int __camera = 1;

    public BSJudgeReplayOperatorController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {
    }
    protected BSJudgeReplayOperatorView getView() {
        return __view as BSJudgeReplayOperatorView;
    }

    /// <summary>
    /// Get the screen code
    /// </summary>
    /// <returns></returns>
    public override string getScreenCode() {
        return "page_judge_replay_operator";
    }

    /// <summary>
    /// Open the view
    /// </summary>
    /// <param name="_params"></param>
    /// <param name="_fromReload"></param>
    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false) {
        // _params must be non-null. This must be set before the view builds widgets, because
        // createScoringWidgets reads getCameraIndex.
        __camera = _params.ContainsKey("judge_index") ? ((int)_params["judge_index"] + 1) : 1;
        openView();
        tryReloadHeat(_params);
        setUpNetworkCallbacks();
    }

    public int getCameraIndex() {
        return __camera;
    }
}
