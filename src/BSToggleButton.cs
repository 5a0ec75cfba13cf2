using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button that notifies when it has been selected.
/// </summary>
public class BSToggleButton : BSTextButton {
    /// <summary>
    /// Define the screen to manage as selected (the button that has the same screen as currently running activity ias selected).
    /// </summary>
    public string m_screenCode = "default";
    public bool m_colorOnlyText = false;
    public bool m_colorOnlyBackground = false;

    /// <summary>Underline to show when the button is selected.</summary>
    public GameObject m_line;

    /// <summary>Multiple screens to visualize as alternative to the main screen code.</summary>
    public string[] m_alternateScreens;

    /// <summary>Colors of this element while is selected / deselected.</summary>
    public string m_colorSelected = "menu_button_selected";
    public string m_color = "menu_button";

    /// <summary>List of elements to avoid auto-changing because they already define the same colors.</summary>
    protected List<string> __toAvoid = new List<string>();

    //--------------------------------------------------------------------------
    /// <summary>Set button as selected / deselected given a screen code.</summary>
    public virtual bool setSelected(string _screen) {
        // A match with the main code or any alternate screen marks the button selected.
        bool selected = m_screenCode == _screen;
        if (!selected && m_alternateScreens != null) {
            for (int i = 0; i < m_alternateScreens.Length; i++) {
                if (m_alternateScreens[i] == _screen) {
                    selected = true;
                    break;
                }
            }
        }

        // Manage highlight.
        if(m_line != null) {
            m_line.SetActive(selected);
        }

        // Manage a color when changing the state.
        string color = selected ? m_colorSelected : m_color;
        // __toAvoid lets subclasses keep their own elements, such as notification bubbles, out of
        // the recolour.
        this.changeColor(color, m_colorOnlyText, __toAvoid, m_colorOnlyBackground);
        return selected;
    }
}
