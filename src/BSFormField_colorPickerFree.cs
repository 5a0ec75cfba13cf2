/*
 * Wraps a SimpleColorPicker ColorPicker, reading its color as "#" plus hex and setting it from a
 * parsed hex string.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.SimpleColorPicker.Scripts;

public class BSFormField_colorPickerFree : BSFormField
{
	public ColorPicker m_colorPicker;

	//--------------------------------------------------------------------------

	public override string getValue()
	{
		return "#" + ISUnityUtils.ColorToHex(m_colorPicker.Color);
	}

	public override void setValue(string _value)
	{
		m_colorPicker.SetColor(ISUnityUtils.HexToColor(_value), true, true, true, true);
	}
}
