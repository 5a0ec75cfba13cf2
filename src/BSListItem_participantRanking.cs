/*
 * Fills a ranking row from a BSOrganizationEventParticipant, and every widget is optional. The
 * widgets present in the prefab change the text. Without m_rank, the rank is folded into the name
 * as "#r ". With m_rank but no m_seed, the seed goes in front of the name in parentheses. Team,
 * prize money, tour points, age and country are worked out only when the participant has a user.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSListItem_participantRanking : BSListItem
{
	public const string PREFAB_NAME = "list_item_participant_ranking";

	public BSImg					m_pic = null;
	public BSText					m_rank = null;
	public BSText					m_seed = null;
	public BSText					m_name = null;
	public BSText					m_points = null;
	public BSImgCountry				m_countryImg = null;
	public BSText					m_info = null;
	public BSText					m_prizemoney = null;

	protected BSOrganizationEventParticipant				__item = null;

	public override void setItem<T>(T _object)
	{
		__item = _object as BSOrganizationEventParticipant;

		if (m_pic != null)
		{
			m_pic.loadFromS3(__item.getIdUser(), BSImg.S3Image.profile, BSImg.S3Entity.user, null, false, true);
		}

		// "--" stays when there is no user or the rank is negative.
		string				rank = "--";
		string				preRank = "";
		string				strSeed = "";
		string				strName = "";
		string				strPoints = "";
		string				strInfo = "";
		string				prizemoney = "";
		string				code = "aa";
		BSUser user = __item.getUser();
		if (user != null)
		{
			int	r = __item.getRank();
			// Rank 0 is displayed; only negative ranks count as unranked.
			if (r >= 0)
			{
				if (m_rank != null)
				{
					preRank = "";
					rank = r.ToString();
				}
				else
				{
					preRank = "#" + r.ToString() + " ";
				}
			}

			int	s = __item.getSeed();
			if (s > 0)
			{
				strSeed = s.ToString();
				// Example with rank 3 and seed 5, m_rank present and m_seed absent: the rank
				// widget shows "3" and the name starts with "(5) ". Without m_rank the name starts
				// with "#3 " and the seed goes only to m_seed.
				if (m_rank != null && m_seed == null)
				{
					preRank = "(" + strSeed + ") " + preRank;
				}
			}
			
			strName += user.getName();

			// The team group is cut to 10 characters by EnsureMaxLength, with "..." as the marker,
			// before being added in parentheses.
			string team = ISString.EnsureMaxLength(__item.getTeamGroup(), 10, "...");
			if (!team.IsEmpty())
			{
				strName += " (" + team + ")";
			}

			int	pm = __item.getPrizeMoney();
			if (pm > 0)
			{
				prizemoney = "$" + pm.ToString ();
			}
			
			Dictionary<string, int> scores = __item.getTourPoints ();
			// One tour gives a bare "N pts". Several tours are each labelled with the division's
			// full name from the cache and joined with ", ". No tours leaves the points empty.
			if (scores.Count == 1)
			{
				strPoints = scores.getValueAt(0) + " pts";
			}
			else if (scores.Count > 1)
			{
				List<string>		scoreStrs = new List<string> ();
				foreach (KeyValuePair<string, int> score in scores)
				{
					string name = BSApp.GetTourDivisionFullNameFromCache (score.Key);
					scoreStrs.Add ( name + ": " + score.Value.ToString() + " pts" );
				}
				strPoints = ISString.Serialize (scoreStrs, ", ");
			}
			
			strInfo = "";
			int age = user.getAge ();
			if (age > 0)
			{
				strInfo += ISLocalization.LocalizeAndReplace("list_item_athlete_info_age", age.ToString (), "%v");
			}
			
			code = user.getCountryCode();
		}

		if (m_rank != null)
		{
			m_rank.setText(rank, false); 
		}
		if (m_name != null)
		{
			m_name.setText(preRank + strName, false); 
		}
		if (m_seed != null)
		{
			m_seed.setText(strSeed, false); 
		}
		if (m_points != null)
		{
			m_points.setText(strPoints, false); 
		}
		if (m_info != null)
		{
			m_info.setText(strInfo, false); 
		}
		if (m_countryImg != null)
		{
			m_countryImg.setCountry (code);
		}
		if (m_prizemoney != null)
		{
			m_prizemoney.setText(prizemoney, false);
		}
	}
	
	public override BSObject getItem()
	{
		return __item;
	}
}
