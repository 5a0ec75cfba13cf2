/*
 * Turns field descriptors into a form, either one field per page with a Next button (step by step)
 * or all fields at once. initForObject loads fields and values from the controller, resets the
 * index to -1 and calls inputNextField, which moves it to 0 and rebuilds the form through
 * createFormToInput. When no further field passes its conditions, afterFormValidated hands off to
 * the controller's onSubmit. __values is a local copy of the values, kept in step with form edits
 * and used to check field conditions, and __fieldIndexHistory records visited indices so the user
 * can go back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public abstract class BSAppScreenPageFormView : BSAppScreenPageView
{
    public BSForm m_form;
    /// <summary>
    /// When false, every field is shown together and the whole form is rebuilt after each field
    /// change through onFieldChanged.
    /// </summary>
    public bool m_stepByStep = true;

    /// <summary>
    /// Index of the field being entered; -1 means input has not started yet.
    /// </summary>
    protected int __currentFieldIndex = -1;
    protected List<int> __fieldIndexHistory = new List<int>();
    protected bool __isNew = false;
    protected bool __isReadOnly = false;
    protected List<BSDataFieldDescriptor> __fields;
    protected Dictionary<string, string> __values;

    /// <summary>
    /// Once set, canGoToPreviousField returns false, which stops back steps after the form has been
    /// handed off.
    /// </summary>
    protected bool __formIsOver = false;

    protected virtual void afterFormValidated()
    {
        getCtrl().onSubmit();
    }
    protected BSAppScreenPageFormCtrl getCtrl() { return __ctrl as BSAppScreenPageFormCtrl; }
    /// <summary>
    /// Changes only descriptors that are already loaded, so it must run after the fields are
    /// fetched and before they are added; initForObject keeps that order.
    /// </summary>
    protected void switchToReadOnly()
    {
        if(__fields != null)
        {
            for(int i=0; i<__fields.Count; i++)
            {
                __fields[i].m_isEditable = false;
            }
        }
    }
    /// <summary>
    /// Clears the form on every call. It returns false when __fields is null or, in step mode, when
    /// no remaining field passes its conditions. In full mode it returns true even if no field
    /// passes.
    /// </summary>
    protected bool addFieldsToForm()
    {
        if(m_form != null)
        {
            m_form.clear();
        }

        if (__fields != null)
        {
            if (m_stepByStep)
            {
                BSDataFieldDescriptor field = findFieldToInput();
                if(field != null)
                {
                    // Add the new field
                    if (m_form != null)
                    {
                        m_form.addFormField(field);
                    }
                    // Update the title
                    string fieldTitle = field.m_trTitle + "_page";
                    if(!ISLocalization.Instance.hasKey(fieldTitle))
                    {
                        fieldTitle = m_screenTitle;
                    }
                    getUICtrl().showTopBar(fieldTitle);
                    getCtrl().initAdditionalTopBarActions();
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (m_form != null)
                {
                    for(int i=0; i< __fields.Count; i++)
                    {
                        if(__fields[i].checkConditions(__values))
                        {
                            __fields[i].updateLinkedValues(__values);
                            m_form.addFormField(__fields[i], false, onFieldChanged);
                        }
                    }
                }
            }
            setFormValues(__values);
            return true;
        }

        return false;
    }
    /// <summary>
    /// Scans forward from the current index, skipping fields whose conditions fail against
    /// __values, and leaves __currentFieldIndex on the field it returns. For example, if index 2
    /// fails and index 3 passes, the index becomes 3. Past the last field it returns null.
    /// </summary>
    protected BSDataFieldDescriptor findFieldToInput()
    {
        if (__fields != null)
        {
            while (__currentFieldIndex < __fields.Count)
            {
                if (__fields[__currentFieldIndex].checkConditions(__values))
                {
                    // Add field
                    __fields[__currentFieldIndex].updateLinkedValues(__values);
                    return __fields[__currentFieldIndex];
                }
                __currentFieldIndex++;
            }
        }
        return null;
    }
    protected void inputNextField()
    {
        __currentFieldIndex += 1;
        createFormToInput();
    }
    /// <summary>
    /// Requires a non-empty history, which canGoToPreviousField checks. It restores the exact index
    /// recorded at submit, so fields skipped on the way forward stay skipped.
    /// </summary>
    public void inputPreviousField()
    {
        __currentFieldIndex = __fieldIndexHistory[__fieldIndexHistory.Count - 1];
        __fieldIndexHistory.RemoveAt(__fieldIndexHistory.Count - 1);
        createFormToInput();
    }
    public bool canGoToPreviousField()
    {
        return (__fieldIndexHistory.Count > 0 && !__formIsOver);
    }
    public void setFormIsOver(bool _over)
    {
        __formIsOver = _over;
    }
    /// <summary>
    /// Either rebuilds the form and adds its buttons, or, when nothing is left to enter, finishes
    /// the form.
    /// </summary>
    protected void createFormToInput()
    {
        if(addFieldsToForm())
        {
            addButtons();
        }
        else
        {
            afterFormValidated();
        }
    }
    /// <summary>
    /// Step mode always shows Next. In full mode a read-only form gets no button, and an empty code
    /// picks the add or edit label from __isNew.
    /// </summary>
    protected void addButtons(string _submitTrCode = "")
    {
        if (m_stepByStep)
        {
            addButton("common_form_btn_next", onFormSubmit);
        }
        else
        {
            if(!__isReadOnly)
            {
                if (_submitTrCode == "")
                {
                    _submitTrCode = (__isNew) ? "common_form_btn_add" : "common_form_btn_edit";
                }
                addButton(_submitTrCode, onFormSubmit);
            }
        }
    }
    public void initForObject(BSObject _object, string _page, bool _isNew = false)
    {
        initForObject(_object, _isNew, "", false, _page, null);
    }
    public void initForObject(BSObject _object, bool _isNew, Dictionary<string, object> _moreData)
    {
        initForObject(_object, _isNew, "", false, "", _moreData);
    }
    /// <summary>
    /// A null object is only logged, so the form keeps its previous state. Otherwise all input
    /// state is reset before the first field is shown.
    /// </summary>
    public void initForObject(BSObject _object, bool _isNew = false, string _submitTrCode = "", bool _readOnly = false, string _page = "", Dictionary<string, object> _moreData = null)
    {
        if (_object == null)
        {
            Debug.LogError("[BSAppScreenPageFormView] Error: object is empty");
            return;
        }

        __isNew = _isNew;
        __isReadOnly = _readOnly;
        __fields = getCtrl().getFieldsForObject(_object, __isNew, _page, _moreData);
        __values = getCtrl().getValuesForObject(_object);
        __currentFieldIndex = -1;
        __fieldIndexHistory.Clear();

        if (_readOnly)
        {
            switchToReadOnly();
        }

        inputNextField();
    }
    public void addButton(string _trCode, Action _callback)
    {
        if(m_form != null)
        {
            m_form.addBtnSubmit(_trCode, _callback);
        }
    }
    public void addSeparator(string _trCode)
    {
        if (m_form != null)
        {
            m_form.addSeparator(_trCode);
        }
    }
    public GameObject addObject(string _prefab, ISUIController.PrefabType _type)
    {
        if (m_form != null)
        {
            return m_form.addObject(_prefab, _type);
        }

        return null;
    }

    #region Incomes callback
    /// <summary>
    /// In step mode the current index is pushed before moving forward, so going back returns to
    /// this field. The values are captured into __values so that conditions on later fields see
    /// them.
    /// </summary>
    public void onFormSubmit()
    {
        // Check form validation
        if (validateForm())
        {
            if (m_stepByStep && __fields != null)
            {
                __fieldIndexHistory.Add(__currentFieldIndex);
                getFormValues();
                inputNextField();
            }
            else
            {
                afterFormValidated();
            }
        }
    }
    /// <summary>
    /// Captures the edit, rebuilds the form so conditions can show or hide fields, and then
    /// restores the old scroll so the rebuild does not jump the view. In step mode the same field
    /// is rebuilt, since the index does not change.
    /// </summary>
    public void onFieldChanged()
    {
        getFormValues();
        float scroll = (m_form == null) ? 0f : m_form.getScroll();
        createFormToInput();
        if(m_form != null)
        {
            m_form.setScroll(scroll);
        }
    }
    /// <summary>
    /// Without a form it returns false, so a submit never goes further.
    /// </summary>
    public virtual bool validateForm()
    {
        if(m_form != null)
        {
            m_form.resetErrors();
            return m_form.validate();
        }
        return false;
    }
    protected void refreshLocalValues(Dictionary<string, string> _values)
    {
        // Sync local values and user modifications
        foreach (KeyValuePair<string, string> kvp in _values)
        {
            refreshLocalValue(kvp.Key, kvp.Value);
        }
    }
    /// <summary>
    /// Inserts the key or overwrites its value, so repeated syncs never fail on duplicates.
    /// </summary>
    protected void refreshLocalValue(string _key, string _value)
    {
        if (__values.ContainsKey(_key))
        {
            __values[_key] = _value;
        }
        else
        {
            __values.Add(_key, _value);
        }
    }
    /// <summary>
    /// When a local copy exists, form values are merged into it and that same dictionary is
    /// returned, so changes made by the caller change the view's own state.
    /// </summary>
    public Dictionary<string, string> getFormValues()
    {
        if (__values != null)
        {
            refreshLocalValues(m_form.getValues());
            return __values;
        }

        if(m_form != null)
        {
            return m_form.getValues();
        }

        return new Dictionary<string, string>();
    }
    public void setFieldError(string _fieldCode, string _trCode)
    {
        if(m_form != null)
        {
            m_form.setFieldError(_fieldCode, _trCode);
        }
    }
    public void setFormValues(Dictionary<string, string> _values)
    {
        // Skips the merge when given the local dictionary itself, as addFieldsToForm does, since
        // copying it onto itself changes nothing.
        if (__values != null && _values != __values)
        {
            refreshLocalValues(_values);
        }

        if (m_form != null)
        {
            m_form.setValues(_values);
        }
    }
    public void setFormValue(string _field, string _value)
    {
        if (__values != null)
        {
            refreshLocalValue(_field, _value);
        }

        if (m_form != null)
        {
            m_form.setValue(_field, _value);
        }
    }
    /// <summary>
    /// Writes the value read from the form back into __values, so the local copy follows the form.
    /// </summary>
    public string getFormValue(string _field, string _default = "")
    {
        string value = "";
        if (m_form != null)
        {
            value = m_form.getValue(_field, _default);
        }

        if (__values != null)
        {
            // To make sure it's up to date
            refreshLocalValue(_field, value);
        }

        return value;
    }
    protected bool hasField(string _code)
    {
        return (m_form != null && m_form.hasField(_code));
    }
    protected override void refreshLayout()
    {
        if(m_form != null)
        {
            m_form.refreshLayout();
        }
    }
    #endregion
}
