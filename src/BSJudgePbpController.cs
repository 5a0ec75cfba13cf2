using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class for managing the UI of the play-by-play judging page
/// </summary>
public class BSJudgePbpController : BSOrganizerAppJudgingActionPageController {
    /// <summary>
    /// Adds nothing to the base page except its screen code and open sequence. Heat messages use
    /// the base handler.
    /// </summary>
    public BSJudgePbpController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {
    }
    protected BSJudgePbpView getView() {
        return __view as BSJudgePbpView;
    }

    /// <summary>
    /// Get the screen code
    /// </summary>
    /// <returns></returns>
    public override string getScreenCode() {
        return "page_judge_pbp";
    }

    /// <summary>
    /// Open the view
    /// </summary>
    /// <param name="_params"></param>
    /// <param name="_fromReload"></param>
    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false) {
        // The heat carried in _params is reloaded before network callbacks are set up for later
        // updates.
        openView();
        tryReloadHeat(_params);
        setUpNetworkCallbacks();
    }
}
