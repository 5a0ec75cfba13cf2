using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BSTextButton : BSButton {
    public bool m_upperCase = false;
    public string m_trCode = "";
    public string m_style = "";
    public bool m_isUnderline = false;

    /// <summary>Get first text component of the child button and set its text.</summary>
    public void setText(string _txt, bool _localize=true) {
        // Only the first BSText found in this object or its children is changed.
        BSText text = GetComponentInChildren<BSText>();
        if (text != null) {
            if (!string.IsNullOrEmpty(m_style)) {
                text.setStyle(m_style);
            }

            // The button's settings are copied onto the text before setting it, so they shape the
            // final text.
            text.m_upperCase = this.m_upperCase;
            text.m_isUnderline = this.m_isUnderline;
            text.setText(_txt, _localize);
        }
    }

    /// <summary>Set the color of the text.</summary>
    public void setTextColor(string _color) {
        BSText text = GetComponentInChildren<BSText>();
        if (text != null) {
            text.setStyle(_color);
        }
    }

    //--------------------------------------------------------------------------
    // COMPONENT METHODS
    //--------------------------------------------------------------------------
    /// <summary>
    /// Start.
    /// Translate the button text on start if it's set.
    /// </summary>
    protected override void Start() {
        // Localize the text.
        if (!string.IsNullOrEmpty(this.m_trCode)) {
            // Runs on Start, so setText calls made before Start are overwritten if m_trCode is
            // set.
            this.setText(this.m_trCode);
        }
    }
}
