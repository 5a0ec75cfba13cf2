/*
 * Shows a BSRankingUser's picture, rank, name and preformatted score. The name is looked up by
 * adding the prefix "user:" to the user id. When the prefab has no m_rank, the rank goes in front
 * of the name as "#rank ". m_name and m_score are used without null checks, so the prefab needs
 * both.
 */
using UnityEngine;

public class BSListItem_rankingUser : BSListItem
{
	public const string 			PREFAB_NAME = "list_item_ranking_user";

	public BSImg					m_pic = null;
	public BSText					m_rank = null;
	public BSText					m_name = null;
	public BSText					m_score = null;

	protected BSRankingUser			__item = null;

	public override void setItem<T>(T _object)
	{
		__item = _object as BSRankingUser;

		string			name = __item.getUserId ();
		int				rank = __item.getRank ();
		string 			scoreStr = __item.getScoreToString();

		string			rankStr = "";
		string			userName = "";
		if (m_rank != null)
		{
			rankStr = rank.ToString();
			userName = BSApp.GetObjectName("user:" + name);
		}
		else
		{
			userName = "#" + rank.ToString () + " " + BSApp.GetObjectName("user:" + name);
		}

		if(m_pic != null)
		{
			m_pic.loadFromS3(name, BSImg.S3Image.profile, BSImg.S3Entity.user, null, false, true);
		}
		if (m_rank != null)
		{
			m_rank.setText(rankStr, false);
		}
		m_name.setText( userName, false);
		m_score.setText(scoreStr, false);
	}

	public override BSObject getItem()
	{
		return __item;
	}
}
