/*
 * Shows a roster entry: picture, jersey number, name, position, inactive status and game status.
 * Two prefabs share this class, and m_displayFullPosition picks the full or the abbreviated
 * position key. All texts stay empty when getUser returns null, and every text widget is optional.
 */
using UnityEngine;

public class BSListItem_roster : BSListItem
{
	public const string 			PREFAB_NAME = "list_item_roster";
	public const string 			PREFAB_NAME_LIGHT = "list_item_roster_light";

	public BSText					m_number = null;
	public BSImg					m_pic = null;
	public BSText					m_name = null;
	public BSText					m_position = null;
	public BSText					m_status = null;
	public BSText					m_gameStatus = null;
	public bool						m_displayFullPosition = true;

	protected BSUserRoster			__item = null;

	public override void setItem<T>(T _object)
	{
		__item = _object as BSUserRoster;

		if(m_pic != null)
		{
			// The picture comes from the user id for user entries and from the team id otherwise.
			// Both are loaded as user profile images.
			if (__item.getUserIsUser ())
			{
				m_pic.loadFromS3 (__item.getIdUser (), BSImg.S3Image.profile, BSImg.S3Entity.user, null, false, false);
			}
			else
			{
				m_pic.loadFromS3 (__item.getIdTeam (), BSImg.S3Image.profile, BSImg.S3Entity.user, null, false, false);
			}
		}
		
		string 	number = "";
		string 	name = "";
		string 	position = "";
		string 	status = "";
		string 	gameStatus = "";
		if (__item.getUser() != null)
		{
			int	n =	__item.getNumber();		
			// Number 0 shows "#0"; only negative numbers hide it.
			if (n >= 0)
			{
				number = "#" + n.ToString ();
			}

			name = __item.getName();

			string p =	__item.getPosition();		
			if (!p.IsEmpty())
			{
				if (m_displayFullPosition)
				{
					// Position keys are built from the raw position value, so that value must
					// match a localization key suffix.
					position = ISLocalization.Localize("common_team_position_" + p);
				}
				else
				{
					position = ISLocalization.Localize("common_team_position_abbr_" + p);
				}
			}
			
			if (!__item.isActive())
			{
				status = ISLocalization.Localize("roster_list_list_item_status_inactive");
			}
			
			int	s =	__item.getGameStatus();
			// -1 means no game status; any other value is appended to
			// "common_roster_game_status_".
			if (s != -1)
			{
				gameStatus = ISLocalization.Localize("common_roster_game_status_" + s);
			}
		}

		if (m_number != null)
		{
			m_number.setText(number, false); 
		}
		if (m_name != null)
		{
			m_name.setText(name, false); 
		}
		if (m_position != null)
		{
			m_position.setText(position, false); 
		}
		if (m_status != null)
		{
			m_status.setText(status, false); 
		}
		if (m_gameStatus != null)
		{
			m_gameStatus.setText(gameStatus, false); 
		}
	}
	
	public override BSObject getItem()
	{
		return __item;
	}
}
