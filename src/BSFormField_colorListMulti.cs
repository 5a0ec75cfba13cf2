/*
 * Groups several BSFormField_colorList children and joins their values with "|". Child i edits a
 * list of nb_colors_min + i colors, and the number of children used is max − min + 1, capped at
 * the children available. Both "nb_colors_min" and "nb_colors_max" options are required. init
 * reuses and mutates the same descriptor for every child, rewriting its title from the
 * comma-separated "titles" option and its "nb_colors" option, so the descriptor ends with the last
 * child's values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BSFormField_colorListMulti : BSFormField
{
	public BSFormField_colorList[] m_colorLists;

	protected int __nbColorsMin = 2;
	protected int __nbColorsMax = 10;
	protected string __defaultColors = "";

	//--------------------------------------------------------------------------

	public override void init(BSDataFieldDescriptor _field, bool _isStepByStep = false)
	{
		__nbColorsMin = ISString.ParseInt(_field.m_options["nb_colors_min"]);
		__nbColorsMax = ISString.ParseInt(_field.m_options["nb_colors_max"]);
		// The descriptor value becomes the fallback for any child that setValue finds no "|"
		// segment for.
		__defaultColors = _field.m_value;

		// base.init already runs setValue here, before the children below receive their own init.
		base.init(_field, _isStepByStep);

		int nbColors = getNbColors();
		List<string> titles = ISString.DeserializeList(_field.m_options["titles"], ',');

		for (int i = 0; i < m_colorLists.Length; ++i)
		{
			_field.m_trTitle = i < titles.Count ? titles[i] : "";

			if (!_field.m_options.ContainsKey("nb_colors"))
				_field.m_options.Add("nb_colors", (__nbColorsMin + i).ToString());
			else
				_field.m_options["nb_colors"] = (__nbColorsMin + i).ToString();

			m_colorLists[i].init(_field, _isStepByStep);

			m_colorLists[i].gameObject.SetActive(i < nbColors);
		}
	}

	protected int getNbColors()
	{
		// For example, min 2 and max 10 give 9 children, or fewer if fewer are assigned.
		int nbColors = __nbColorsMax - __nbColorsMin + 1;
		if (nbColors >= m_colorLists.Length)
			nbColors = m_colorLists.Length;

		return nbColors;
	}

	public override string getValue()
	{
		List<string> colors = new List<string>();
		int nbColors = getNbColors();
		for (int i = 0; i < nbColors; ++i)
			colors.Add(m_colorLists[i].getValue());
		// Two children produce a value such as "a,b|a,b,c".
		return ISString.Serialize(colors, "|", false);
	}

	public override void setValue(string _value)
	{
		string[] values = _value.Split('|');

		int nbColors = getNbColors();
		for (int i = 0; i < nbColors; ++i)
		{
			string value = __defaultColors;
			if (i < values.Length)
				value = values[i];
			m_colorLists[i].setValue(value);
			m_colorLists[i].gameObject.SetActive(true);
		}

		// Hide unused options
		for (int i = nbColors; i < m_colorLists.Length; ++i)
			m_colorLists[i].gameObject.SetActive(false);
	}

	public override void initContent(string _value = "")
	{
		// Children are reset first, so the parent's setValue below is the last write to them.
		for (int i = 0; i < m_colorLists.Length; ++i)
			m_colorLists[i].initContent("");

		base.initContent(_value);
		setValue(_value);
	}
}
