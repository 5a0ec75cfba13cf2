using UnityEngine;
using UnityEngine.UI;

/**
 * Button to select colors.
 */
public class BSColorButton: BSButton {
    /// Set colors.
    public BSImg m_img;
    public BSImg m_imgBackground;

    /** 
     * Set the callback to manage the click.
     * It returns an index (the id positioned in the array).
     */
    public void setCallback(int _id, System.Action<int> _callback) {
        // Every call adds another listener; calling twice runs the callback twice per click.
        this.onClick.AddListener(() => { _callback(_id); });
    }

    /// <summary>Highlight.</summary>
    public void highlight(bool _highlight) {
        // Selected and unselected states use fixed stylesheet names, not the toggle colour fields.
        string color = _highlight ? "menu_button_selected" : "bg_list";
        m_imgBackground.setColor(color);
    }

    /// <summary>Set color by string.</summary>
    public void setColor(string _color) {
        m_img.setColor(_color);
    }
}
