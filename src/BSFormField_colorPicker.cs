/*
 * Single-choice color field: init paints the palette buttons, and the value is one palette entry.
 * setValue highlights the button whose prefixed name matches the value, and clicking a button
 * selects its palette entry.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BSFormField_colorPicker : BSFormField_color
{
	protected string __color;

	//--------------------------------------------------------------------------

	public override void init(BSDataFieldDescriptor _field, bool _isStepByStep = false)
	{
		base.init(_field, _isStepByStep);
		initColors(__palette);
	}

	/// <summary>
	/// Returns the stored entry as set, without applying the prefix.
	/// </summary>
	public override string getValue() { return __color; }

	public override void setValue(string _value)
	{
		__color = _value;
		highlight(__palette, __color);
	}

	public override void onColorClicked(int _index)
	{
		setValue(__palette[_index]);
	}
}
