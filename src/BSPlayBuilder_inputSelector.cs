/*
 * Shows one panel that collects an extra value, either as an integer text field or as a dropdown
 * of options. inputNumber or inputList sets the label and the target callback, and confirming
 * sends the active control's value to that callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSPlayBuilder_inputSelector : MonoBehaviour
{
    public BSText m_lbl;
    public ISInputText m_inputText;

    public BSFormField_dropdownListView m_inputList;

    /// <summary>
    /// When true, picking a dropdown item confirms it at once.
    /// </summary>
    public bool m_autoSave = true;

    protected System.Action<string> __callback;

    public void show(bool _show)
    {
        gameObject.SetActive(_show);
    }

    protected void init(string _lbl, System.Action<string> _callback)
    {
        __callback = _callback;
        m_lbl.setText(_lbl);
    }

    public void inputNumber(string _lbl, System.Action<string> _callback, string _default = "")
    {
        init(_lbl, _callback);
        m_inputText.gameObject.SetActive(true);
        m_inputList.gameObject.SetActive(false);

        m_inputText.contentType = UnityEngine.UI.InputField.ContentType.IntegerNumber;
        m_inputText.setValue(_default);
    }

    public void inputList(string _lbl, Dictionary<string, string> _options, System.Action<string> _callback, string _default = "")
    {
        init(_lbl, _callback);
        m_inputText.gameObject.SetActive(false);
        m_inputList.gameObject.SetActive(true);

        BSDataFieldDescriptor fieldDesc = BSDataFieldDescriptor.CreateDropdown("value", "", _options,
            false, _default, true, BSFormField.Type.none, true);
        m_inputList.init(fieldDesc);
        m_inputList.setCallbackClicked(onListClicked);
        m_inputList.setValue(_default);
    }

    public void onListClicked(string _value)
    {
        if(m_autoSave)
        {
            onBtnConfirm();
        }
    }

    public void onBtnConfirm()
    {
        // If neither control is active, an empty string is sent.
        string value = "";
        if (m_inputText.gameObject.activeSelf)
        {
            value = m_inputText.getValue();
        }
        else if (m_inputList.gameObject.activeSelf)
        {
            value = m_inputList.getValue();
        }

        if (__callback != null)
            __callback(value);
    }
}
