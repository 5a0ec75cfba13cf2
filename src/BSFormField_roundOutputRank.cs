/*
 * Lets the user pick one option per output rank from a fixed array of dropdowns. init activates as
 * many dropdowns as the descriptor's m_maxValue asks for, capped at the array length, and hides
 * the rest. The value is the active dropdowns' values joined by commas, in rank order.
 */
using UnityEngine.UI;
using System.Collections.Generic;

//-----------------------------------------------
public class BSFormField_roundOutputRank : BSFormField
{
	public BSFormField_dropdown[]  m_ranks;
	protected              int  __nbRanks;

	//-----------------------------------------------
	public override void init(BSDataFieldDescriptor _field, bool _isStepByStep = false)
	{
		// E.g. m_maxValue 5 with 3 dropdowns gives 3 ranks.
		__nbRanks = _field.m_maxValue;

		if (__nbRanks > m_ranks.Length)
		{
			__nbRanks = m_ranks.Length;
		}

		for (int i = 0; i < __nbRanks; i++)
		{
			// Titles count from 1, so index 0 is titled with rank 1.
			string title = ISLocalization.LocalizeAndReplace("common_form_round_output_rank", i + 1, "%v");
			BSDataFieldDescriptor f = BSDataFieldDescriptor.CreateDropdown("output_" + i, title, _field.m_options);
			m_ranks[i].init(f);
			m_ranks[i].initContent("ranking");
			m_ranks[i].gameObject.SetActive(true);
		}

		for (int i = __nbRanks; i < m_ranks.Length; i++)
		{
			m_ranks[i].gameObject.SetActive(false);
		}

		base.init(_field, _isStepByStep);
	}

	//-----------------------------------------------
	public override string getValue()
	{
		string value = "";
		for (int i = 0; i < __nbRanks; i++)
		{
			if (i < m_ranks.Length && m_ranks[i] != null)
			{
				if (i > 0)
				{
					value += ",";
				}
				value += m_ranks[i].getValue();
			}
		}

		return value;
	}

	//-----------------------------------------------
	public override void setValue(string _value)
	{
		// Parts map to dropdowns by index; parts past the active count still reach hidden
		// dropdowns when the array has them, but getValue reads only the active ones.
		List<string>ranks = ISString.DeserializeList(_value, ',');
		for (int i = 0; i < ranks.Count; i++)
		{
			if (i < m_ranks.Length && m_ranks[i] != null)
			{
				m_ranks[i].setValue(ranks[i]);
			}
		}
	}

	//-----------------------------------------------
	public override void initContent(string _value = "")
	{
		base.initContent(_value);

		setValue(_value);
	}

	//-----------------------------------------------
	public override void setFocusOn()
	{
	}
}
