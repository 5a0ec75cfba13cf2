using UnityEngine;
using UnityEngine.UI;

public class BSSummaryLine : MonoBehaviour {
    public BSText m_label;
    public BSText m_value;

    // Set label and value from a widget.
    public void setContent(string _lblCode, string _value, bool _translateLbl = true) {
        // Only the label may be localized; the value is always shown as given.
        m_label.setText(_lblCode, _translateLbl);
        m_value.setText(_value, false);
    }
}
