/*
 * Shows the rank, name and total score of a BSEventOverallRankingParticipant. If the object is of
 * another type, the cast yields null and the row shows "--" with an empty name and empty points.
 * All three widgets are optional.
 */
using UnityEngine;

public class BSListItem_participantRankingOverall : BSListItem
{
	public const string PREFAB_NAME = "list_item_participant_ranking_overall";

	public BSText					m_rank = null;
	public BSText					m_name = null;
	public BSText					m_points = null;

	protected BSEventOverallRankingParticipant				__item = null;

	public override void setItem<T>(T _object)
	{
		__item = _object as BSEventOverallRankingParticipant;

		string				rank = "--";
		string				strName = "";
		string				strPoints = "";
		if (__item != null)
		{
			rank = __item.getRank().ToString ();
			
			strName = __item.getName ();

			strPoints = __item.getTotalScore().ToString();
		}

		if (m_rank != null)
		{
			m_rank.setText(rank, false); 
		}
		if (m_name != null)
		{
			m_name.setText(strName, false); 
		}
		if (m_points != null)
		{
			m_points.setText(strPoints, false); 
		}
	}
	
	public override BSObject getItem()
	{
		return __item;
	}
}
