/*
 * Shows a cell value in the normal or the highlighted text style.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSTable_lineCell : MonoBehaviour
{
    public BSText m_value;

    public void setValue(string _value, bool _highlight = false, bool _translate = false)
    {
        // The bool overload chooses between the two style names. The string overload applies any
        // style name that is given.
        string color = _highlight ? "menu_button_selected" : "menu_button";
        setValue(_value, color, _translate);
    }

    public void setValue(string _value, string _color, bool _translate = false)
    {
        m_value.setText(_value, _translate);
        m_value.setStyle(_color);
    }
}
