/*
 * Base row for BSList entries. Subclasses keep the shown object, return it from getItem and fill
 * their widgets in setItem. The base takes the row id from that object and uses it to mark
 * selection and to flip the open/close buttons. The transform helpers serve list layout.
 */
using UnityEngine;

public abstract class BSListItem : BSButton {

    // appearance options
    public bool m_selectedChangeColor = true;
    public string m_colorBg = "bg_page";
    public string m_colorBgSelected = "status_timer_over";

    public GameObject m_separator;
    public GameObject m_btnOpen;
    public GameObject m_btnClose;

    /// <summary>
    /// Starts true, so a new row shows the open button and hides the close button.
    /// </summary>
    protected bool __closed = true;

    public abstract BSObject getItem();

    public void reloadContent() {
        setItem(getItem());
    }

    public virtual void setItem<T>(T _object) {
        showBtnVisibility();
    }

    /// <summary>
    /// A null object gives the empty id, which is then compared with this row's id.
    /// </summary>
    public virtual bool setSelected(BSObject _object = null) {
        string id = "";
        if (_object != null) {
            id = _object.getId();
        }
        return setSelected(id);
    }

    /// <summary>
    /// With m_selectedChangeColor the background stays visible and only switches between the two
    /// stylesheet colors. Without it, the background shows only on the selected row.
    /// </summary>
    public virtual bool setSelected(string _id) {
        bool selected = _id == getId();

        if (m_background != null) {
            if (m_selectedChangeColor) {
                string color = m_colorBg;
                if (selected) {
                    color = m_colorBgSelected;
                }
                m_background.setColor(color);
                m_background.gameObject.SetActive(true);
            } else {
                m_background.gameObject.SetActive(selected);
            }
        }

        return selected;
    }

    /// <summary>
    /// This overload matches by reference to the stored object and the string overload matches by
    /// id. In both cases only the matching row flips.
    /// </summary>
    public virtual void toggleVisibility(BSObject _object) {
        if (ReferenceEquals(_object, getItem())) {
            __closed = !__closed;
            showBtnVisibility();
        }
    }

    public virtual void toggleVisibility(string _id) {
        if (_id == getId()) {
            __closed = !__closed;
            showBtnVisibility();
        }
    }

    protected void showBtnVisibility() {
        if (m_btnOpen != null) {
            m_btnOpen.SetActive(__closed);
        }
        if (m_btnClose != null) {
            m_btnClose.SetActive(!__closed);
        }
    }

    public void showSeparator(bool _show) {
        if (m_separator != null) {
            m_separator.SetActive(_show);
        }
    }

    /// <summary>
    /// Needs a RectTransform on the same GameObject.
    /// </summary>
    public float getHeight() {
        return GetComponent<RectTransform>().rect.height;
    }

    public Vector3 getPosition() {
        return transform.localPosition;
    }

    public void setPosition(Vector3 _position) {
        transform.localPosition = _position;
    }

    /// <summary>
    /// A row with no object reports the empty id.
    /// </summary>
    public virtual string getId() {
        BSObject obj = getItem();
        if (obj != null) {
            return obj.getId();
        }
        return "";
    }

    public virtual void autoResize() {
    }
}
