using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text input field: holds the typed value, the translated placeholder shown while it is empty,
/// the content type and whether it can be edited. Setting the value raises onValueChanged
/// unless asked not to.
/// </summary>
public class ISInputText : MonoBehaviour
{
    public InputField.ContentType contentType = InputField.ContentType.Standard;
    public bool interactable = true;

    public event Action<string> onValueChanged;

    protected string __value = "";
    protected string __placeholder = "";
    protected string __styleValue = "";
    protected string __styleTodo = "";
    protected bool __hasFocus = false;

    public void setValue(string _value, bool _notify = true)
    {
        __value = _value ?? "";
        if (_notify && onValueChanged != null)
        {
            onValueChanged(__value);
        }
    }

    public void setValue(int _value, bool _notify = true)
    {
        setValue(_value.ToString(), _notify);
    }

    public string getValue()
    {
        return __value;
    }

    public int getValueToInt()
    {
        return ISString.ParseInt(__value);
    }

    /// <summary>
    /// Stylesheet names of the value and placeholder texts, the content type and the editable
    /// state.
    /// </summary>
    public void initStyle(string _styleValue, string _styleTodo, InputField.ContentType _contentType, bool _isEditable)
    {
        __styleValue = _styleValue;
        __styleTodo = _styleTodo;
        contentType = _contentType;
        interactable = _isEditable;
    }

    /// <summary>
    /// Sets the value without raising onValueChanged, and the placeholder from its key.
    /// </summary>
    public void initContent(string _value, string _trTodo)
    {
        __placeholder = string.IsNullOrEmpty(_trTodo) ? "" : ISLocalization.Localize(_trTodo);
        setValue(_value, false);
    }

    /// <summary>
    /// Puts the typing focus on this field when it can be edited.
    /// </summary>
    public void setFocusOn()
    {
        __hasFocus = interactable;
    }
}
