using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class describing the play-by-play judging page
/// </summary>
public class BSJudgePbpView : BSOrganizerAppJudgingActionPageView {

    public BSAdminAppScoringWidget_judgePbp m_pbp;

    /// <summary>
    /// Called once when the instance of the class if loaded (but disabled)
    /// </summary>
    public void Awake() {
        // This widget is assigned in the scene and registered once in Awake, instead of being
        // created by name.
        __scoringWidgets.Add(m_pbp);
    }
}
