using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class describing the replay operator page
/// </summary>
public class BSJudgeReplayOperatorView : BSOrganizerAppJudgingActionPageView {

    protected BSJudgeReplayOperatorController getCtrl() {
        return __ctrl as BSJudgeReplayOperatorController;
    }

    /// <summary>
    /// Used to add all the scoring widgets relevant for this page
    /// </summary>
    /// <param name="_inverse">Order of widget display</param>
    public override void createScoringWidgets(bool _inverse = false) {
        // The replay operator widget is always added in normal order, whatever _inverse says.
        addScoringWidget("scoringwidget_replay_operator", false);
        refreshCameraIndex();
    }

    protected void refreshCameraIndex() {
        int camera = getCtrl().getCameraIndex();
        // Every widget in __scoringWidgets must be a BSAdminAppScoringWidget_replayOperator, or
        // the cast yields null and the call throws.
        for (int k = 0; k < __scoringWidgets.Count; k++) {
            (__scoringWidgets[k] as BSAdminAppScoringWidget_replayOperator).setCamera(camera);
        }
    }
}
