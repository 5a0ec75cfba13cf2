/*
 * Shared base for color fields shown as a fixed row of BSColorButton elements. init reads the
 * options before calling base.init, so the palette, name prefix and color count exist when the
 * subclass setValue runs. "palette" is required and split on commas, while "prefix" and
 * "nb_colors" are optional. initColors paints and shows the buttons in use and hides the rest, and
 * highlight marks the button whose prefixed name matches a color. Start wires each button's click
 * to onColorClicked with its index.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class BSFormField_color : BSFormField
{
	public BSColorButton[] m_colors;

	protected string[] __palette;
	protected string __colorNamePrefix;
	/// <summary>
	/// -1 means no limit other than the colors given and the buttons available.
	/// </summary>
	protected int __nbColors = -1;

	//--------------------------------------------------------------------------

	public override void init(BSDataFieldDescriptor _field, bool _isStepByStep = false)
	{
		// Init variables specific to this color picker.
		__palette = _field.m_options["palette"].Split(',');
		__colorNamePrefix = _field.m_options.ContainsKey("prefix") ? _field.m_options["prefix"] : "";
		__nbColors = _field.m_options.ContainsKey("nb_colors") ? ISString.ParseInt(_field.m_options["nb_colors"]) : -1;

		// Call parent init.
		base.init(_field, _isStepByStep);
	}

	protected void initColors(string[] _colors)
	{
		// Init colors
		int nbColors = __nbColors == -1 ? _colors.Length : __nbColors;
		// The count is capped by both arrays; for example, nb_colors 5 with 3 colors and 4 buttons
		// shows 3 buttons and hides 1.
		if (nbColors >= _colors.Length)
			nbColors = _colors.Length;

		if (nbColors >= m_colors.Length)
			nbColors = m_colors.Length;

		for (int i = 0; i < nbColors; ++i)
		{
			m_colors[i].setColor(createColorName(_colors[i]));
			m_colors[i].gameObject.SetActive(true);
		}

		// Hide unused colors
		for (int i = nbColors; i < m_colors.Length; ++i)
			m_colors[i].gameObject.SetActive(false);
	}

	protected void highlight(string[] _colors, string _color)
	{
		string colorName = createColorName(_color);

		// Identify the index of the _color.
		int index = -1;
		// With no match, index stays -1 and every button is unhighlighted.
		if (_colors != null)
		{
			for (int i = 0; i < _colors.Length; ++i)
			{
				if (colorName == createColorName(_colors[i]))
				{
					index = i;
					break;
				}
			}
		}
		highlight(index);
	}

	protected void highlight(int _index)
	{
		// Highlight the color.
		for (int i = 0; i < m_colors.Length; ++i)
			m_colors[i].highlight(_index == i);
	}

	protected string createColorName(string _color)
	{
		// With prefix "c_", "red" becomes "c_red", while a name already containing "c_" anywhere
		// is returned unchanged.
		if (string.IsNullOrEmpty(__colorNamePrefix))
			return _color;

		if (!_color.Contains(__colorNamePrefix))
			return __colorNamePrefix + _color;

		return _color;
	}

	//--------------------------------------------------------------------------

	public override void initStyle()
	{
		base.initStyle();
	}

	public override void initContent(string _value = "")
	{
		base.initContent(_value);
		setValue(_value);
	}

	public override void setFocusOn()
	{
	}

	//--------------------------------------------------------------------------

	// Use this for initialization
	public void Start () {
		for (int i = 0; i < m_colors.Length; ++i)
			m_colors[i].setCallback(i, onColorClicked);
	}
	
	public virtual void onColorClicked(int _index)
	{
		// The base handler only logs; subclasses override it to react to the click.
		Debug.LogError("color " + _index + " clicked!!");
	}
}
