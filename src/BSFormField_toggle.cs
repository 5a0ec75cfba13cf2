/*
 * Hands value reading and writing to an ISInputToggleSwitch; initStyle makes the switch
 * interactive only when the field is editable, routes its changes to callOnFieldChanged and passes
 * the descriptor's params when a descriptor is set.
 */
using UnityEngine.UI;


//-----------------------------------------------
public class BSFormField_toggle : BSFormField
{
	public ISInputToggleSwitch m_input;

	//-----------------------------------------------
	public override string getValue()
	{
		return m_input.getValue();
	}

	//-----------------------------------------------
	public override void setValue(string _value)
	{
		m_input.setValue(_value);			
	}

	//-----------------------------------------------
	public override void initStyle()
	{
		base.initStyle();

		m_input.m_interactive = m_isEditable;
		m_input.setOnChangeCallback(callOnFieldChanged);

		if (__fieldDescriptor != null)
		{
			m_input.setParams(__fieldDescriptor.m_params);
		}
	}

	//-----------------------------------------------
	public override void initContent(string _value = "")
	{
		base.initContent(_value);

		m_input.setValue(_value);
	}
}
