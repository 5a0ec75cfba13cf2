/*
 * Pairs the inherited text input with a dropdown and stores both as "text|choice", e.g.
 * "3|ranking"; the dropdown can be changed only when the field is editable.
 */
using UnityEngine.UI;
using System.Collections.Generic;

//-----------------------------------------------
public class BSFormField_textAndDropdown : BSFormField_text
{
	public ISDropdown m_dropdown;
	public BSText m_value;

	//-----------------------------------------------
	public override void init(BSDataFieldDescriptor _field, bool _isStepByStep = false)
	{
		m_dropdown.initOptions(_field.m_options, false);

		base.init(_field, _isStepByStep);
	}

	//-----------------------------------------------
	public override string getValue()
	{
		return m_input.getValue() + "|" + m_dropdown.getValue();
	}

	//-----------------------------------------------
	public override void setValue(string _value)
	{
		// Input that doesn't split into exactly two parts leaves both controls unchanged.
		List<string> values = ISString.DeserializeList(_value, '|');
		
		if (values.Count == 2)
		{
			m_input.setValue(values[0]);
			m_dropdown.setValue(values[1]);
		}
	}

	//-----------------------------------------------
	public override void initStyle()
	{
		base.initStyle();
		m_dropdown.interactable = m_isEditable;
		m_value.setStyle("form_content");
	}

	//-----------------------------------------------
	public override void initContent(string _value = "")
	{
		// The base passes the whole string to the text input, then setValue splits it across both
		// controls.
		base.initContent(_value);
		setValue(_value);
	}
}
