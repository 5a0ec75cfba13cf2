/*
 * Edits how a round's riders are split into consecutive rank ranges, using an array of
 * text-and-dropdown slots that each hold "count|choice". init gives every slot the same options,
 * and refreshContent titles each visible slot with its rank range and hides the slots after the
 * first one with no count. getValue and setValue join and split slot values with commas. Text
 * edits reach refreshContent through onTxtChanged.
 */
using UnityEngine.UI;
using System.Collections.Generic;

//-----------------------------------------------
public class BSFormField_roundOutputRange : BSFormField
{
	public BSFormField_textAndDropdown[] m_ranges;
	protected			 bool		  	 __internalChange;

	/// <summary>
	/// Set in init from m_maxValue == 1; picks the seeding or the ranking title text.
	/// </summary>
	protected              bool           __isSeeding      = true;
	protected              int            __nbRiders       = -1;

	//-----------------------------------------------
	public override void init(BSDataFieldDescriptor _field, bool _isStepByStep = false)
	{
		__isSeeding = (_field.m_maxValue == 1);
		__nbRiders  = _field.m_minValue;

		for (int i = 0; i < m_ranges.Length; i++)
		{
			if (m_ranges[i] != null)
			{
				BSDataFieldDescriptor f = BSDataFieldDescriptor.CreateTextAndDropdown("output_" + i, "common_form_seeding_output_title", "common_form_seeding_output_todo", _field.m_options, BSFormField.Type.Int, InputField.ContentType.IntegerNumber);
				m_ranges[i].init(f);
				// Each slot starts with count 0 and "ranking" chosen.
				m_ranges[i].initContent("0|ranking");
				m_ranges[i].gameObject.SetActive(true);
			}
		}

		base.init(_field, _isStepByStep);
	}

	//-----------------------------------------------
	protected void refreshContent()
	{
		// Numbers the slots consecutively: counts 3, 2, 0 title slot 0 as 1 to #3, slot 1 as 4 to
		// #5 and slot 2 as 6 to ?, and every later slot is hidden.
		int rankNext = 1;
		bool finished = false;
		int totalPlayers = 0;

		List<string> allRanks = new List<string>();

		for (int i = 0; i < m_ranges.Length; i++)
		{
			if (m_ranges[i] != null)
			{
				if (finished == true)
				{
					m_ranges[i].gameObject.SetActive(false);
				}
				else
				{
					m_ranges[i].gameObject.SetActive(true);
					
					string[] fields = m_ranges[i].getValue().Split('|');

					string title = "";
					string c1 = rankNext.ToString();
					string c2 = "?";
					int playerCount = 0;

					// A value not made of exactly two parts, or one with a count of zero or less,
					// ends the list at this slot.
					if (fields.Length == 2)
					{
						playerCount = ISString.ParseInt(fields[0]);
					}

					if (playerCount > 0)
					{
						c2 = "#" + (rankNext + playerCount - 1);
						rankNext += playerCount;
						totalPlayers += playerCount;
						allRanks.Add(fields[1]);
					}
					else
					{
						finished = true;
					}

					// The start rank replaces %v, and the end rank, or ?, replaces %n.
					title = ISLocalization.LocalizeAndReplace(__isSeeding ? "common_form_seeding_range" : "common_form_ranking_range", c1, "%v").Replace("%n", c2);
					m_ranges[i].setText(title, false);
				}
			}
		}
	}

	//-----------------------------------------------
	public void onTxtChanged(string _txt)
	{
		if (__internalChange)
		{
			return;
		}
		refreshContent();
	}

	//-----------------------------------------------
	public override string getValue()
	{
		string value = "";
		for (int i = 0; i < m_ranges.Length; i++)
		{
			if (m_ranges[i] != null)
			{
				string r = m_ranges[i].getValue();
				string[] fields = r.Split('|');
				// Slots with an empty count are left out; all others, hidden ones and count 0
				// included, are joined, e.g. "3|ranking,2|ranking,0|ranking".
				if (fields[0] != "" && fields.Length == 2)
				{
					if (value != "")
					{
						value += ",";
					}
					value += r;
				}
			}
		}

		return value;
	}

	//-----------------------------------------------
	public override void setValue(string _value)
	{
		// Parts go to slots by index; parts beyond the array are dropped, and slots without a part
		// keep their value.
		List<string>ranges = ISString.DeserializeList(_value, ',');
		for (int i = 0; i < ranges.Count; i++)
		{
			if (i < m_ranges.Length && m_ranges[i] != null)
			{
				m_ranges[i].setValue(ranges[i]);
			}
		}

		refreshContent();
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
