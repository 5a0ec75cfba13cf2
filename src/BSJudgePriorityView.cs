using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class describing the priority judging page
/// </summary>
public class BSJudgePriorityView : BSOrganizerAppJudgingActionPageView {

    public BSAdminAppScoringWidget_judgePriority m_priority;

    /// <summary>
    /// Called once when the instance of the class if loaded (but disabled)
    /// </summary>
    public void Awake() {
        // The priority widget comes from the scene and is registered once in Awake.
        __scoringWidgets.Add(m_priority);
    }
}
