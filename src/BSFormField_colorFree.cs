/*
 * Free color field holding one Color, shown in the optional m_color image and read back as "#"
 * plus ISUnityUtils.ColorToHex. The button opens a free color picker popup seeded with the current
 * value, and only a confirmed choice is written back through setValue.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BSFormField_colorFree : BSFormField
{
	public BSImg m_color;

	/// <summary>
	/// Stays white until setValue parses a hex string.
	/// </summary>
	protected Color __value = Color.white;

	//--------------------------------------------------------------------------

	public override void initContent(string _value = "")
	{
		base.initContent(_value);
		setValue(_value);
	}

	//--------------------------------------------------------------------------

	public override string getValue()
	{
		return "#" + ISUnityUtils.ColorToHex(__value);
	}

	public override void setValue(string _value)
	{
		__value = ISUnityUtils.HexToColor(_value);

		// Update color.
		if (m_color != null)
			m_color.setColor(__value);
	}

	//--------------------------------------------------------------------------

	public override void setFocusOn()
	{
	}

	//--------------------------------------------------------------------------

	public void onBtnClick()
	{
		BSAppUI.GetInstance().popupInputColorPickerFree
		(
			"common_form_popup_input_color_title",
			__fieldDescriptor.m_trTitle,
			getValue(),
			(bool _ok, string _newColor) =>
			{
				if (_ok)
				{
					setValue(_newColor);
				}
			}
		);
	}
}
