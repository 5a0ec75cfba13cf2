/*
 * Draws a titled separator that carries no value: getValue returns an empty string, setValue does
 * nothing, and initStyle only applies m_styleValue to the title when one is assigned.
 */
using UnityEngine.UI;

//-----------------------------------------------
public class BSFormField_separator : BSFormField
{
	public string		  m_styleValue = "form_content_separator";

	//-----------------------------------------------
	public override string getValue()
	{
		return "";
	}

	//-----------------------------------------------
	public override void setValue(string _value)
	{
	}

	//-----------------------------------------------
	public override void initStyle()
	{
		if (m_title != null)
		{
			m_title.setStyle(m_styleValue);
		}
	}
}
