/*
 * Base for one popup page managed by ISPopupMgr. Subclasses supply the name used for lookup, the
 * close handling and the parameter setup, while the base toggles the GameObject and routes closing
 * back to the manager given in setMgr.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ISPopupModule : MonoBehaviour
{
    public abstract string getName();
    public abstract void onBtnClose();
    protected abstract void init(Dictionary<string, object> _params);

    public bool m_isLandscape;

    protected ISPopupMgr __mgr;

    public void setMgr(ISPopupMgr _mgr)
    {
        __mgr = _mgr;
    }

    public bool equals(string _name)
    {
        return _name == getName();
    }

    public bool isOpen()
    {
        return gameObject.activeSelf;
    }
    /// <summary>
    /// init runs only when parameters are passed, so a reopen from the manager's history, which
    /// passes null, does not run it again.
    /// </summary>
    public void show(Dictionary<string, object> _params = null)
    {
        gameObject.SetActive(true);
        if (_params != null)
        {
            init(_params);
        }
    }
    public void hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Relies on setMgr having been called by the manager's Awake, since __mgr is null before that.
    /// </summary>
    protected virtual void closePopup()
    {
        __mgr.hideFromClose();
    }
}
