/*
 * Editable list of colors stored as a comma-separated string, one entry per button of the base
 * color row. setValue splits the string and, when nb_colors is positive and smaller, keeps only
 * the first nb_colors entries. getValue joins the entries back with the name prefix applied.
 * Clicking a button opens the color picker for that entry, and a confirmed color replaces it in
 * place.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BSFormField_colorList : BSFormField_color
{
	protected string[] __colors;

	//--------------------------------------------------------------------------

	public override string getValue()
	{
		string[] colorNames = new string[__colors.Length];
		for (int i = 0; i < __colors.Length; ++i)
			colorNames[i] = createColorName(__colors[i]);
		return ISString.Serialize(colorNames, ',');
	}

	public override void setValue(string _value)
	{
		__colors = _value.Split(',');

		// Allow to use less colors than available.
		if (__nbColors > 0 && __nbColors < __colors.Length)
		{
			string[] colors = new string[__nbColors];
			for (int i = 0; i < __nbColors; ++i)
				colors[i] = __colors[i];
			__colors = colors;	
		}

		initColors(__colors);
	}

	public override void onColorClicked(int _index)
	{
		BSAppUI.GetInstance().popupInputColorPicker
		(
			"common_form_rashguard_color_picker_title",
			"common_form_rashguard_color_picker_field_title",
			(bool _ok, string _newColor) =>
			{
				if (_ok)
				{
					resetError();
					// The entry is replaced directly, so getValue reflects it without another call
					// to setValue.
					__colors[_index] = _newColor;
					m_colors[_index].setColor(createColorName(_newColor));
				}
			},
			__colors[_index]
		);
	}
}
