/*
 * Keeps a list of form fields and offers lookup, value collection, validation and error display
 * keyed by each field's m_code. The list is seeded in Awake from the inspector array and grows
 * through addFormField. Widgets are created from prefabs inside the vertical layout; a suffixed
 * step-by-step prefab falls back to the plain one. One step-by-step field at a time is stretched
 * to the bounding box height minus a fixed margin. clear empties both the layout and the list, so
 * fields added afterwards replace the inspector ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;

public class BSForm : MonoBehaviour {

    public BSFormField[] m_fields;
    public RectTransform m_boundingBox;
    public ISUIVerticalLayout m_layout;

    /// <summary>
    /// Working list: the inspector fields are copied in during Awake, addFormField appends to it
    /// and clear empties it.
    /// </summary>
    protected List<BSFormField> __fields = new List<BSFormField>();
    /// <summary>
    /// Set only when a step-by-step field is added while m_boundingBox exists; each such add
    /// replaces the previous one.
    /// </summary>
    protected BSFormField __stepByStepField;

    //
    // Unity methods
    //

    void Awake() {
        for (int i = 0; i < m_fields.Length; i++) {
            __fields.Add(m_fields[i]);
        }
    }

    //
    // Methods
    //

    /** Get the field values */
    public Dictionary<string, string> getValues() {
        // A multi-value field with code "size" and value codes "w" and "h" yields the keys
        // "size_w" and "size_h". On a duplicate key the error is logged and the first value is
        // kept.
        Dictionary<string, string> _ret = new Dictionary<string, string>();
        for (int i = 0; i < __fields.Count; i++) {
            if (__fields[i].m_isEditable) {

                // Get field code
                string _fieldCode = __fields[i].m_code;

                // Don't do anything with non editable fields and ids
                if (ISString.IsEmpty(_fieldCode) || _fieldCode == "id") {
                    continue;
                }

                // Single value
                if (!__fields[i].isMultiValues()) {
                    if (_ret.ContainsKey(_fieldCode)) {
                        Debug.LogError("[BSForm] Can't add value because form field code '" + _fieldCode + "' already exists!");
                    } else {
                        _ret.Add(_fieldCode, __fields[i].getValue());
                    }
                    continue;
                }

                // Multiple values
                List<string> _codes = __fields[i].getMultiValuesCodes();
                for (int j = 0; j < _codes.Count; j++) {
                    string _valCode = _fieldCode + "_" + _codes[j];
                    if (_ret.ContainsKey(_valCode)) {
                        Debug.LogError("[BSForm] Can't add value because form field code '" + _valCode + "' already exists!");
                    } else {
                        _ret.Add(_valCode, __fields[i].getValue(_codes[j]));
                    }
                }

            }
        }
        return _ret;
    }

    /** Find field with given code and return its value */
    public string getValue(string _code, string _default = "") {
        BSFormField _field = findField(_code);
        if (_field != null) {
            return _field.getValue();
        }
        return _default;
    }

    /** Force value of a field */
    public void setValue(string _code, string _value) {
        // Unlike findField, this sets every field that shares the code.
        for (int i = 0; i < __fields.Count; i++) {
            if (__fields[i].m_code == _code) {
                __fields[i].setValue(_value);
            }
        }
    }

    /** Force values of fields */
    public void setValues(Dictionary<string, string> _values) {
        foreach (KeyValuePair<string, string> _pair in _values) {
            setValue(_pair.Key, _pair.Value);
        }
    }

    /** Find field from its code */
    public BSFormField findField(string _code) {
        for (int i = 0; i < __fields.Count; i++) {
            if (__fields[i].m_code == _code) {
                return __fields[i];
            }
        }
        return null;
    }

    /** Does the form contain a field using given code? */
    public bool hasField(string _code) {
        return findField(_code) != null;
    }

    /** Reset errors */
    public void resetErrors() {
        for (int i = 0; i < __fields.Count; i++) {
            __fields[i].resetError();
        }
    }

    /** Validate the form against incorrect values and return validation status */
    public bool validate() {
        bool _valid = true;
        // There is no early exit, so validate runs on every field, and a failing field does not
        // stop the checks on the ones after it.
        for (int i = 0; i < __fields.Count; i++) {
            if (!__fields[i].validate()) {
                _valid = false;
            }
        }
        return _valid;
    }

    // Tell a field is wrong
    public void setFieldError(string _fieldCode, string _trCode) {
        // An unknown field code is ignored.
        BSFormField _field = findField(_fieldCode);
        if (_field != null) {
            _field.setError(_trCode);
        }
    }

    // -----------------------------------------------
    // Form contents management
    // -----------------------------------------------

    public void clear() {
        if (m_layout != null) {
            m_layout.emptyLayout(true);
        }
        __stepByStepField = null;
        __fields.Clear();
    }

    /** Add a form field */
    public GameObject addFormField(BSDataFieldDescriptor _field, bool _stepByStepWidget = false, Action _fieldChanged = null) {
        // Step-by-step widgets use the prefab name with "_sbs" appended.
        string _suffix = _stepByStepWidget ? "_sbs" : "";
        GameObject _inst = createFormField(_field.m_prefab, _suffix);
        if (_inst != null) {
            BSFormField _script = _inst.GetComponent<BSFormField>();
            if (_script != null) {

                // Manage form resizing
                if (_stepByStepWidget && m_boundingBox != null) {
                    __stepByStepField = _script;
                    resizeStepByStepField();
                }

                // Init widget properties
                _script.init(_field, _stepByStepWidget);
                _script.setOnChangedCallback(_fieldChanged);
                _script.initStyle();

                // Init content
                _script.initContent(_field.m_value);

                // Insert form in container
                __fields.Add(_script);
            }
        }
        return _inst;
    }

    /** The last instantiated field is in step-by-step mode, meaning it will auto-expand vertically to fill black space */
    protected void resizeStepByStepField() {
        // Are we working on a step by step field?
        if (__stepByStepField == null) {
            return;
        }
        // Compute size
        float _preferredHeight = __stepByStepField.m_preferredHeight;
        float _shownHeight = m_boundingBox.rect.height;
        float _extra = 110;
        _shownHeight -= _extra;

        if (_preferredHeight <= 0 || _preferredHeight < _shownHeight) {
            _preferredHeight = _shownHeight;
        }
        // Update size
        __stepByStepField.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _preferredHeight);
    }

    public void refreshLayout() {
        // The resize runs before repositioning, so the layout places items using the new height.
        if (__stepByStepField != null) {
            resizeStepByStepField();
            this.repositionItems();
        }
    }

    public void repositionItems() {
        if (m_layout != null) {
            m_layout.repositionItems();
        }
    }

    public GameObject addBtnSubmit(string _trCode, Action _callback) {
        GameObject _inst = createFormField("form_btn_submit");
        if (_inst != null) {
            BSTextButton _script = _inst.GetComponent<BSTextButton>();
            if (_script != null) {
                _script.m_trCode = _trCode;
                // The listener is added on top of any listeners the prefab already has.
                _script.onClick.AddListener(() => {
                    _callback();
                });
            }
        }
        return _inst;
    }

    public GameObject addSeparator(string _trCode) {
        GameObject _inst = createFormField("form_separator");
        if (_inst != null) {
            BSText _script = _inst.GetComponentInChildren<BSText>();
            if (_script != null) {
                // Only the first BSText found in the children gets the translation code.
                _script.m_trCode = _trCode;
            }
        }
        return _inst;
    }

    /** A generic method to create a form field widget */
    protected GameObject createFormField(string _prefab, string _suffix="") {
        return addObject(_prefab, ISUIController.PrefabType.Forms, _suffix);
    }

    /** A generic method to create a form object widget */
    public GameObject addObject(string _prefab, ISUIController.PrefabType _type, string _suffix = "") {
        // Without a layout the object is created with a null container and is not added to any
        // layout.
        GameObject _container = null;
        if (m_layout != null) {
            _container = m_layout.gameObject;
        }
        GameObject _inst = ISUIController.Instance.createGameObject(_prefab + _suffix, _type, _container);
        // A missing suffixed prefab is logged and the plain one is used instead, so "X_sbs" falls
        // back to "X".
        if (_inst == null && !string.IsNullOrEmpty(_suffix)) {
            Debug.LogError("Can't find widget '" + _prefab + _suffix + "'!!");
            _inst = ISUIController.Instance.createGameObject(_prefab, _type, _container);
        }
        if (_inst != null) {
            RectTransform _rect = _inst.GetComponent<RectTransform>();
            if (_rect != null && m_layout != null) {
                m_layout.addItem(_rect);
            }
        }
        return _inst;
    }

    public float getScroll() {
        if (m_layout != null) {
            return m_layout.getScrollValue();
        }
        // Reports 0 when there is no layout.
        return 0;
    }

    public void setScroll(float _value) {
        if (m_layout != null) {
            m_layout.setScrollValue(_value);
        }
    }

}
