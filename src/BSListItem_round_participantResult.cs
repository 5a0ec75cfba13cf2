/*
 * Result row for a session participant, built on the participantScore base with data type "total".
 * The name gets the participant's team group, cut to 10 characters, in parentheses. The rank
 * appears only once results exist. The score takes the style "score_interference" when the
 * selected score is flagged.
 */
using UnityEngine;

public class BSListItem_round_participantResult : BSListItem_participantScore
{
	public const string PREFAB_NAME = "list_item_round_participant_result";

	protected BSEventMgtSessionParticipantResult __item = null;

	public override void setItem<T>(T _object)
	{
		__item = _object as BSEventMgtSessionParticipantResult;
		__dataType = "total";
		refresh();
	}

	protected override void refreshName()
	{
		if (m_name == null)
		{
			return;
		}
		string		name = "n/a";
		if (__item != null)
		{
			name = __item.getName();
			BSOrganizationEventParticipant participant = __item.getParticipant();
			if (participant != null)
			{
				string team = ISString.EnsureMaxLength(participant.getTeamGroup(), 10, "...");
				if (!team.IsEmpty())
				{
					name += " (" + team + ")";
				}
			}
		}
		m_name.setText(name, false);
	}

	protected override void refreshRank()
	{
		if (m_rank == null)
		{
			return;
		}
		string		rank = "--";
		if (__item != null)
		{
			int r = __item.getRank();
			// The rank is read but shown only when getNbResults is above zero, so a participant
			// with no results shows "--".
			if (__item.getNbResults() > 0)
			{
				rank = r.ToString();
			}
		}
		m_rank.setText(rank, false);
	}
	
	protected override void refreshScore()
	{
		if (m_score == null)
		{
			return;
		}
		string 		score = "--";
		bool 		interference = false;
		if (__item != null)
		{
			score = __item.getScoreStr(__dataType);
			interference = __item.isScoreInterference(__dataType);
		}
		m_score.setText(score, false);
		// The style is set on every refresh, so a reused row loses an earlier interference style
		// once its score is no longer flagged.
		m_score.setStyle(interference ? "score_interference" : "score_normal");
	}

	public override BSObject getItem()
	{
		return __item;
	}
}
