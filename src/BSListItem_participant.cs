/*
 * Binds a BSOrganizationEventParticipant to a list row. setItem casts the object, loads the user's
 * profile picture, and then takes one of two paths. For an empty user it hides the optional
 * widgets and shows a click-to-edit prompt. Otherwise it builds the seed, the name, a " | "-joined
 * line of team, transponder, roster and registration notes, an age line and the country, and then
 * passes the participant's error code to setErrorStatus. showItems(true) runs on that second path
 * so a row last bound to an empty user gets its widgets back.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSListItem_participant : BSListItem
{
	public const string 			PREFAB_NAME = "list_item_participant";

	public BSText					m_seed;
	public BSImg					m_pic;
	public BSText					m_name;
	public BSText					m_points;
	public BSImgCountry				m_countryImg;
	public BSText					m_info;
	public GameObject				m_statusError;
	public BSText					m_statusErrorTxt;
	public BSText					m_regStatus;

    protected BSOrganizationEventParticipant 	__item = null;

	/// <summary>
	/// Toggles each optional widget except the picture and the name. Each one is null-checked, so a
	/// prefab without a widget still works.
	/// </summary>
	protected void showItems(bool _show)
	{
		if (m_seed != null)
			m_seed.gameObject.SetActive(_show);
		if (m_points != null)
			m_points.gameObject.SetActive(_show);
		if (m_countryImg != null)
			m_countryImg.gameObject.SetActive(_show);
		if (m_info != null)
			m_info.gameObject.SetActive(_show);
		if (m_statusError != null)
			m_statusError.gameObject.SetActive(_show);
		if (m_statusErrorTxt != null)
			m_statusErrorTxt.gameObject.SetActive(_show);
		if (m_regStatus != null)
			m_regStatus.gameObject.SetActive(_show);
	}

	public override void setItem<T>(T _object)
	{
		__item = _object as BSOrganizationEventParticipant;

		m_pic.loadFromS3(__item.getIdUser(), BSImg.S3Image.profile, BSImg.S3Entity.user, null, false, false);

        if (__item.isUserEmpty())
		{
            showItems(false);
            if (m_name != null)
            {
                m_name.setText("list_item_athlete_info_click_to_edit");
            }
            setSelected("");
        }
		else
		{
			showItems(true);

			string				strSeed = "";
			string				strName = "";
			string				strPoints = "";
			string				strInfo = "";
			string				code = "aa";
			// The manual-entry note appears only when the participant is not linked to an order.
			// It is worked out before the user check, so it is still shown when getUser returns
			// null.
			string				registrationStatus = __item.isLinkedToOrder() ? "" : ISLocalization.Localize("list_item_athlete_info_added_manually", "");
            BSUser user = __item.getUser();
			// With no user the defaults stay in place: empty texts and country code "aa". The
			// registration note and the error status are still applied below.
			if (user != null)
			{
				strSeed = __item.getSeed().ToString();

                // Collects every secondary note, not only the team. For example, a team group plus
                // a rented transponder give "<team> | <transponder> (<rent>)" once joined.
                List<string>	teamStrs = new List<string>();
                if (__item.hasTeamGroup())
                {
                    teamStrs.Add(ISLocalization.LocalizeAndReplace("list_item_athlete_info_team", __item.getTeamGroup(), "%v"));
                }
                if (__item.needTransponder())
                {
                    string transponder = __item.getTransponder();
                    string strTransponder = ISLocalization.LocalizeAndReplace("list_item_athlete_info_transponder", transponder, "%v");
                    if (__item.getTransponderRent())
                    {
                        strTransponder = strTransponder + " (" + ISLocalization.Localize("list_item_athlete_info_transponder_rent", "") + ")";
                    }
					teamStrs.Add (strTransponder);
                }
                // Roster size picks one of three keys: 0 gives the empty text, 1 the singular
                // text, and any larger size is put into %v.
                if (user.isTeam())
                {
                    int size = user.getTeamSize();
                    if (size == 0)
                    {
                        teamStrs.Add(ISLocalization.Localize("list_item_athlete_info_roster_empty", ""));
                    }
                    else if (size == 1)
                    {
                        teamStrs.Add(ISLocalization.Localize("list_item_athlete_info_roster_one", ""));
                    }
                    else
                    {
                        teamStrs.Add(ISLocalization.LocalizeAndReplace("list_item_athlete_info_roster_multi", size, "%v"));
                    }
                }
				BSOrganizationEventParticipant.Registration status = __item.getRegistrationStatus ();
				// Only the notconfirmed status adds a note. Its key is built from the enum name,
				// so renaming that enum value changes the key that is looked up.
				if (status == BSOrganizationEventParticipant.Registration.notconfirmed)
				{
					teamStrs.Add (ISLocalization.Localize("common_participant_registration_name_" + status.ToString (), ""));
				}

                strPoints = ISString.Serialize(teamStrs, " | ");

                // A non-empty third-party id goes in front of the name. For example, id "42" and
                // name "Ann" give "#42 Ann".
                string id = __item.get3rdPartyId ();
                if (!string.IsNullOrEmpty (id))
                {
                    strName += "#" + id + " ";
                }
                strName += user.getName();
        
				strInfo = "";
				int age = user.getAge ();
				// An age of zero or below leaves the info text empty.
				if (age > 0)
				{
					strInfo += ISLocalization.LocalizeAndReplace("list_item_athlete_info_age", age.ToString (), "%v");
				}

                code = user.getCountryCode();
			}

			// Unlike in showItems, these widgets are used without null checks, so this prefab
			// needs all of them.
			m_seed.setText(strSeed, false);
			m_name.setText(strName, false);
			m_points.setText(strPoints, false); 
			m_info.setText (strInfo, false);
			m_countryImg.setCountry (code);
			m_regStatus.setText (registrationStatus, false);
            setSelected("");

            setErrorStatus(__item.getError());
        }
	}

	/// <summary>
	/// Maps four known error codes to localization keys. Any other value, including an empty
	/// string, hides the error widget instead of showing text.
	/// </summary>
	public void setErrorStatus(string _error)
	{
		string status = "";
		if (_error == "not_claimed")
		{
			status = "list_item_athlete_error_status_not_claimed";
		}
		else if (_error == "not_verified")
		{
			status = "list_item_athlete_error_status_not_verified";
		}
		else if (_error == "bib_empty")
		{
			status = "list_item_athlete_error_status_bib_empty";
		}
		else if (_error == "bib_duplicate")
		{
			status = "list_item_athlete_error_status_bib_duplicate";
		}
		if (!status.IsEmpty())
		{
			m_statusErrorTxt.setText(status);
			m_statusError.SetActive(true);
		}
		else
		{
			m_statusError.SetActive(false);
		}
	}

	public override BSObject getItem()
	{
		return __item;
	}
}
