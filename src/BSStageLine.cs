using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stage widget.
/// </summary>
public class BSStageLine: MonoBehaviour {
    public const string PREFAB_NAME = "widget_stage_line";

    public BSText m_label;

    // Set label value.
    public void setContent(string _lblCode, bool _translateLbl=true) {
        // Pass false for _translateLbl when the label is already display text rather than a
        // localization code.
        m_label.setText(_lblCode, _translateLbl);
    }
}
