/*
 * Header cell for one roster member, showing the member's label and an on-court marker; tapping it
 * opens that user's home page. updateContent caches the user for onBtnClick and clears the cell on
 * null, and CreateRosterName builds a "#number (position) name" label.
 */
using UnityEngine;

public class BSHeatUserRoster_headerCell : MonoBehaviour
{
	public BSText		m_name;

	public BSImg		m_status;

	protected BSUser	__user;

	public const string	PREFAB_NAME = "heat_userroster_header_cell";

	public void updateContent(BSUserRoster _user)
	{
		if (_user != null)
		{
			// Cached so onBtnClick opens this member. It is cleared on null, so a reused cell does
			// not open the previous user.
			__user = _user.getUser();
			
			string	name = CreateRosterName(_user);
			
			// The name is built already, so translation is turned off.
			setLabel(name, false);

			if (_user.isOnCourt())
			{
				m_status.gameObject.SetActive(true);
				m_status.setColor("aqua_green");
			}
			else
			{
				m_status.gameObject.SetActive(false);
			}
		}
		else
		{
			__user = null;

			m_name.empty();
			
			m_status.gameObject.SetActive(false);
		}
	}

	public void onBtnClick()
	{
		if (__user != null)
			BSAppUI.GetInstance().showPage_user_home(__user);
	}

	public void setLabel(string _label, bool _translate = true)
	{
		m_name.setText(_label, _translate);
	}

	// ABBREVIATE NAME

	public static string	CreateRosterName(BSUserRoster _user, bool _abbreviate = true, bool _addNumber = true, bool _addPosition = true)
	{
		// Example: number 7, position code p and name N give "#7 (" + the localized text for
		// "common_team_position_abbr_" + p + ") " + the abbreviated N. A negative number or an
		// empty position leaves that part out.
		string	name = "";
		
		if (_user != null)
		{
			if (_addNumber)
			{
				int	number = _user.getNumber();
				
				if (number >= 0)
					name += "#"+number.ToString()+" ";
			}

			if (_addPosition)
			{
				string position = _user.getPosition();
				
				if (!ISString.IsEmpty(position))
					name += "("+ISLocalization.Localize("common_team_position_abbr_"+position)+") ";
			}

			if (_abbreviate)
				name += ISString.AbbreviateName(_user.getName());
			else
				name += _user.getName();
		}

		return name;
	}
}
