using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Custom button.
/// </summary>
public class BSButton : Button {
    public BSImg m_background = null;     //!< Defines the background of the button (default states).

    /// <summary>Disable the navigation between buttons.</summary>
    protected override void Awake() {
        // Awake is overridden without calling the base and only turns off keyboard and gamepad
        // navigation.
        Navigation nav = new Navigation();
        nav.mode = Navigation.Mode.None;
        navigation = nav;
    }

    /// <summary>Determine if the button shows the highlight states.</summary>
    protected bool isHighlightActive() {
        // Always false: highlight states are never shown.
        return false;
    }

    /// <summary>Enable / disable buttons.</summary>
    public void setClickable(bool _clickable=true) {
        this.interactable = _clickable;
        if (m_background != null) {
            m_background.raycastTarget = _clickable;
            // The background is hidden and stops taking raycasts while the button is not
            // clickable.
            m_background.gameObject.SetActive(_clickable);
        }
    }

    /// <summary>Manage the click on the button.</summary>
    public override void OnPointerClick(PointerEventData _eventData) {
        base.OnPointerClick(_eventData);
    }

    /// <summary>
    /// Display button as disabled.
    /// Hide the overlay image if it exists.
    /// </summary>
    public void setEnabled(bool _enabled) {
        // Unlike setClickable, the background is left visible, only interaction changes.
        base.interactable = _enabled;

        // Hide the overlay image.
        Graphic[] graphics = base.GetComponentsInChildren<Graphic>(true);
        for (int i = 0; i < graphics.Length; i++) {
            // Any child named "click_area" gets fully transparent white, whether enabling or
            // disabling.
            if (graphics[i].gameObject.name == "click_area") {
                graphics[i].color = ISUnityUtils.ColorFromRGB(255, 255, 255, 0);
            }
        }
    }

    /// <summary>
    /// Show / hide the click area child of the button.
    /// </summary>
    public void showClickArea(bool _show) {
        for (int i = 0; i < transform.childCount; i++) {
            // Only the first direct child named "click_area" is toggled; deeper descendants are
            // not searched.
            if (transform.GetChild(i).name == "click_area") {
                transform.GetChild(i).gameObject.SetActive(_show);
                return;
            }
        }
    }

    /// <summary>
    /// Change the color of the button's graphics assigning a color by name.
    /// It recovers and changes the color of all the texts and images recursively.
    /// </summary>
    public virtual void changeColor(string _name, bool _textOnly=false, List<string> _objectsToAvoid=null, bool _onlyBg=false) {
        Color c = ISStylesheet.GetColor(_name);
        this.changeColor(c, _textOnly, _objectsToAvoid, _onlyBg);
    }

    /// <summary>
    /// PROTECTED : Use changeColor by string only.
    /// Change the color of the button's graphics.
    /// It recovers and changes the color of all the texts and images recursively.
    /// </summary>
    public virtual void changeColor(Color _color, bool _textOnly=false, List<string> _objectsToAvoid=null, bool _onlyBg=false) {
        // Only background color.
        if (_onlyBg && m_background != null) {
            // The background branch runs only when m_background exists; otherwise _onlyBg falls
            // through to the text or image branches.
            if (this.canChangeColor(m_background.gameObject, _objectsToAvoid)) {
                m_background.setColor(_color);
            }
        }
        // Text.
        else if(_textOnly) {
            // Recover all graphics of the button recursively.
            BSText[] texts = this.GetComponents<BSText>();
            for(int i = 0; i < texts.Length; i++) {
                if (this.canChangeColor(texts[i].gameObject, _objectsToAvoid)) {
                    texts[i].color = _color;
                }
            }

            // The true argument also reaches inactive children, so hidden texts have the right
            // colour once shown.
            BSText[] texts2 = this.GetComponentsInChildren<BSText>(true);
            for(int i = 0; i < texts2.Length; i++) {
                if (this.canChangeColor(texts2[i].gameObject, _objectsToAvoid)) {
                    texts2[i].color = _color;
                }
            }
        }
        // Images.
        else {
            // Recover all graphics of the button recursively.
            MaskableGraphic[] graphics = this.GetComponents<MaskableGraphic>();
            for(int i = 0; i < graphics.Length; i++) {
                // Assign color to all graphics inside the button preffab that are not excluded.
                if (this.canChangeColor(graphics[i].gameObject, _objectsToAvoid)) {
                    graphics[i].color = _color;
                }
            }

            MaskableGraphic[] gs = this.GetComponentsInChildren<MaskableGraphic>(true);
            for(int i = 0; i < gs.Length; i++) {
                // Assign color to all graphics inside the button preffab that are not excluded.
                if (this.canChangeColor(gs[i].gameObject, _objectsToAvoid)) {
                    gs[i].color = _color;
                }
            }
        }
    }

    /// <summary>
    /// Checks if can change the color of the object passed by reference.
    /// Performs auto-name checking.
    /// </summary>
    protected bool canChangeColor(GameObject _gameObject, List<string> _objectsToAvoid=null) {
        // "click_area" is never recoloured, whatever the exclusion list says.
        if (_gameObject.name == "click_area") {
            return false;
        }

        // No list set : allow the name detection only.
        if (_objectsToAvoid == null) {
            return true;
        }

        // Check the name of the object.
        if (_objectsToAvoid.Contains(_gameObject.name)) {
            return false;
        }

        return true;
    }

    public void changeBackgroundColor(string _name) {
        if (m_background != null) {
            m_background.setColor(_name);
        }
    }
}
