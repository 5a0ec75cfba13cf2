/*
 * Shows a workout stage's name in a label and formats a stage position as short text, turning
 * zero-based round, stage and sub-stage indexes into one-based numbers.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Item of the workout stages.
/// </summary>
public class BSWorkoutStageItem : MonoBehaviour {
    public const string PREFAB_NAME = "workout_stage_item";

    public BSText m_name;

    /// <summary>
    /// A null item leaves the label empty, and the name is shown without localization.
    /// </summary>
    public void setItem(BSEventMgtWorkoutStageItem _item) {
        string txt = "";
        if (_item != null) {
            txt = _item.getName();
        }
        m_name.setText(txt, false);
    }

    public static string BuildStageStr(BSEventMgtWorkoutStageItem _item) {
        if (_item == null) return "n/a";
        return BuildStageStr(_item.getRoundIndex(), _item.getStageIndex(), _item.getStageSubIndex(), _item.getStageComposedRepetition());
    }

    /// <summary>Create a human-readable text representing the stage of a session.</summary>
    public static string BuildStageStr(int _roundIndex, int _stageIndex, int _stageSubIndex=-1, int _stageComposedRepetition=-1) {
        string txt = "";
        // A round index of -1 leaves out the round prefix.
        if (_roundIndex != -1) {
            txt = "Rd " + (_roundIndex + 1).ToString() + " / ";
        }

        txt += "Stg " + (_stageIndex + 1).ToString();
        // For example, round 0, stage 2, sub-index 1 and repetition 3 give "Rd 1 / Stg 3.2 (x4)".
        if (_stageSubIndex >= 0) {
            txt += "." + (_stageSubIndex + 1).ToString() + " (x" + (_stageComposedRepetition + 1).ToString() + ")";
        }

        return txt;
    }
}
