using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class describing the judge scoring page
/// </summary>
public class BSJudgeScoringView : BSOrganizerAppJudgingActionPageView {

    protected BSJudgeScoringController getCtrl() {
        return __ctrl as BSJudgeScoringController;
    }

    /// <summary>
    /// Used to add all the scoring widgets relevant for this page
    /// </summary>
    /// <param name="_inverse">Order of widget display</param>
    public override void createScoringWidgets(bool _inverse = false) {
        addScoringWidget("scoringwidget_judge", _inverse);
        // Rebuilt widgets receive the judge index right away, so they score for this judge and not
        // for the default.
        getCtrl().initJudgeIndex();
    }
}
