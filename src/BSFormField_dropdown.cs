/*
 * Dropdown field with two modes, selected by m_maxValue == -9999. In single selection it uses
 * m_dropdown. In multi-selection the value is a comma-separated list of option keys, shown as
 * localized labels in m_multiValue and edited in a popup. Option labels are localized once in init
 * and, in single mode, loaded into the dropdown before base.init sets the value. setValue wraps
 * dropdown updates in __manualChanged so onValueChanged queues the change callback only for user
 * edits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BSFormField_dropdown : BSFormField
{
	public GameObject m_multi;	// [optional] for multi selection only
	public BSText m_multiValue;		// [optional] for multi selection only
	public ISDropdown m_dropdown;
	public BSText m_value;	// [optional] for single selection only

	protected Dictionary<string, string> __options = new Dictionary<string, string>();

	protected string __value = "";
	/// <summary>
	/// True only during a programmatic dropdown update, so the change event it fires is ignored.
	/// </summary>
	protected bool __manualChanged;
	protected bool __isMultiSelection;

	//--------------------------------------------------------------------------

	public override void init(BSDataFieldDescriptor _field, bool _isStepByStep = false)
	{
		__isMultiSelection = _field.m_maxValue == -9999;

		//---

		__options = processOptions(_field.m_options);
		if (m_multi != null)
			m_multi.SetActive(__isMultiSelection);
		m_dropdown.gameObject.SetActive(!__isMultiSelection);

		if (!__isMultiSelection)
			m_dropdown.initOptions(__options);

		base.init(_field, _isStepByStep);
	}

	protected void setVisibility()
	{
		if (m_multi != null)
			m_multi.SetActive(__isMultiSelection);
		m_dropdown.gameObject.SetActive(!__isMultiSelection);
	}

	protected Dictionary<string, string> processOptions(Dictionary<string, string> _options)
	{
		Dictionary<string, string> localizedOptions = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> kvp in _options)
			localizedOptions.Add(kvp.Key, ISLocalization.Localize(kvp.Value));
		return localizedOptions;
	}

	public override string getValue()
	{
		// Multi-selection
		if (__isMultiSelection)
		{
			return __value;
		}
		else	// Single selection
		{
			return m_dropdown.getValue();
		}
	}

	public override void setValue(string _value)
	{
		// Visibility is reapplied on every set, including the set Awake triggers before init has
		// chosen a mode.
		setVisibility();

		// Multi-selection
		if (__isMultiSelection)
		{
			__value = _value;

			List<string> options = ISString.DeserializeList(__value, ',');
			for (int i = 0; i < options.Count; i++)
			{
				// Keys without an option are shown raw; with option a→"Apple", "a,x" displays
				// "Apple, x".
				if (__options.ContainsKey(options[i]))
					options[i] = __options[options[i]];
			}

			string text = ISString.Serialize(options, ", ", false);
			if (m_multiValue != null)
				m_multiValue.setText(text, false);
		}
		else	// Single selection
		{
			__manualChanged = true;
			m_dropdown.setValue(_value);
			__manualChanged = false;
		}
	}

	//--------------------------------------------------------------------------

	public override void initStyle()
	{
		base.initStyle();
		// A non-editable field disables the dropdown.
		m_dropdown.interactable = m_isEditable;
		// m_value is optional, so it is styled only when assigned.
		if (m_value != null)
			m_value.setStyle("form_content");
		if (m_multiValue != null)
			m_multiValue.setStyle("form_content");
	}

	public override void initContent(string _value = "")
	{
		base.initContent(_value);
		setValue(_value);
	}

	//--------------------------------------------------------------------------

	public override void setFocusOn()
	{
	}

	public void initOptions(Dictionary<string, string> _options)
	{
		m_dropdown.initOptions(_options);
	}

	//--------------------------------------------------------------------------

	public void onValueChanged()
	{
		if (!__manualChanged)
		{
			callOnFieldChanged();
		}
	}

	public void onBtnEditMulti()
	{
		// The descriptor receives the current multi value so the popup opens with that selection.
		__fieldDescriptor.m_value = __value;
		BSAppUI.GetInstance().popupInputDropDown(m_trTitle, __fieldDescriptor, (bool _ok, string _selection) =>
		{
			if (_ok)
			{
				setValue(_selection);
				// __manualChanged is false here, so this queues the change callback after the
				// popup's selection is applied.
				onValueChanged();
			}
		});
	}
}
