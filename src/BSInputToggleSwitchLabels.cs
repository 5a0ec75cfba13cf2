/*
 * Labels a yes/no toggle switch with two text buttons per answer, one for the on look and one for
 * the off look. setParams writes each answer's text into both of its variants, and refreshView
 * picks which variants are visible from the inherited __isOn flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSInputToggleSwitchLabels : ISInputToggleSwitch {

    public const string PARAM_TXT_YES = "txt_yes";
    public const string PARAM_TXT_NO = "txt_no";

    public BSTextButton m_yesOn;
    public BSTextButton m_yesOff;
    public BSTextButton m_noOn;
    public BSTextButton m_noOff;

    /// <summary>
    /// A null dictionary or a missing key leaves the current labels as they are. Both variants get
    /// the same text, so the label does not change when the switch flips. The texts are passed with
    /// the flag true, as other rows do for localization keys.
    /// </summary>
    public override void setParams(Dictionary<string, string> _params) {
        if (_params == null) {
            return;
        }

        if (_params.ContainsKey(PARAM_TXT_YES)) {
            if (m_yesOn != null) {
                m_yesOn.setText(_params[PARAM_TXT_YES], true);
            }
            if (m_yesOff != null) {
                m_yesOff.setText(_params[PARAM_TXT_YES], true);
            }
        }

        if (_params.ContainsKey(PARAM_TXT_NO)) {
            if (m_noOn != null) {
                m_noOn.setText(_params[PARAM_TXT_NO], true);
            }
            if (m_noOff != null) {
                m_noOff.setText(_params[PARAM_TXT_NO], true);
            }
        }
    }

    /// <summary>
    /// When the switch is on, yesOn and noOff show; when it is off, yesOff and noOn show. If both
    /// variants of an answer exist, exactly one of them is visible.
    /// </summary>
    protected override void refreshView() {
        if (m_yesOn != null) {
            m_yesOn.gameObject.SetActive(__isOn);
        }
        if (m_yesOff != null) {
            m_yesOff.gameObject.SetActive(!__isOn);
        }
        if (m_noOn != null) {
            m_noOn.gameObject.SetActive(!__isOn);
        }
        if (m_noOff != null) {
            m_noOff.gameObject.SetActive(__isOn);
        }
    }
}
