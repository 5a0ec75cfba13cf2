/*
 * Trick button that keeps a trick code and its default background color. setSelected shows the
 * selected color only when the given code matches, and returns whether it matched.
 */
using UnityEngine;

public class BSBtnTrick : BSTextButton
{
    public const string PREFAB_NAME = "btn_trick";

    protected string __code = "";
    protected string __defaultColor = "txt_title";

    public void setTrick(string _code, string _name, string _color = "txt_title")
    {
        __code = _code;
        __defaultColor = _color;
        setText(_name);
    }

    public bool setSelected(string _code)
    {
        bool selected = __code == _code;
        string color = selected ? "menu_button_selected" : __defaultColor;
        m_background.setColor(color);
        return selected;
    }
}
