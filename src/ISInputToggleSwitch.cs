using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On/off switch of a form; its value is "1" or "0". A click flips it when it is interactive
/// and calls the change callback. Subclasses show the state (refreshView) and take their labels
/// from the field's params (setParams).
/// </summary>
public class ISInputToggleSwitch : MonoBehaviour
{
    public bool m_interactive = true;

    protected bool __isOn = false;
    protected Action __onChange;

    public void setValue(string _value)
    {
        __isOn = (_value == "1" || _value == "true");
        refreshView();
    }

    public string getValue()
    {
        return __isOn ? "1" : "0";
    }

    public void setOnChangeCallback(Action _callback)
    {
        __onChange = _callback;
    }

    public virtual void setParams(Dictionary<string, string> _params)
    {
    }

    public void onClick()
    {
        if (!m_interactive)
        {
            return;
        }
        __isOn = !__isOn;
        refreshView();
        if (__onChange != null)
        {
            __onChange();
        }
    }

    protected virtual void refreshView()
    {
    }
}
