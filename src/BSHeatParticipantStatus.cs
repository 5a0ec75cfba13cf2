/*
 * Extends the participant header with rank, score breakdown, total, priority and the points needed
 * to reach 1st or 2nd. Every text is rebuilt on each update and cleared when the data is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSHeatParticipantStatus : BSHeatParticipantHeader 
{
	public BSText m_rank;
	public BSText m_total;
	public BSText m_scores;
	public BSText m_priority;
	public BSText m_need1;
	public BSText m_need2;

	/// <summary>
	/// Reuses the base jersey colour so rank and priority texts match the name's styling.
	/// </summary>
	protected override string setJerseyColor()
	{
		string color = base.setJerseyColor ();
		m_rank.setStyle (BSHeatStatus.GetTextColorForHeatRiderColor (color));
		m_priority.setStyle (BSHeatStatus.GetTextColorForHeatRiderColor (color));
		return color;
	}

	protected override void updateStatus()
	{
		base.updateStatus ();

		string rank = "";
		string total = "";
		string scores = "";
		string priority = "";
		string styleScore = "txt_title";
		string txtNeedTo1st = "";
		string txtNeedTo2nd = "";
		// Nothing beyond the name and colour is filled unless the rider has both a user and
		// judging data; the empty strings then clear any earlier values.
		if (__item != null && __item.isUserEmpty () == false && __item.isJudgingEmpty () == false) {
			BSEventMgtHeatParticipant_judging judging = __item.getJudging ();
			bool isReferee = BSAppUIConfig.IsJudge ();
			int rankInt = __item.getRank ();
			// Rank, breakdown and total appear only for a ranked rider and are hidden from judges.
			// At least one penalty switches the score style to the waiting colour.
			if (rankInt > 0 && !isReferee) {
				rank = "#" + rankInt.ToString ();
				scores = judging.getScoreCalculation ();
				total = BSAppConfig.FormatScore (judging.getTotalPoints ());
				styleScore = (judging.getNbPenalties () >= 1) ? "status_waiting" : "txt_title";
			}
			if (judging.usePriorities ()) {
				priority = BSHeatParticipantPriorityStatus.FormatPriority (judging.getPriority ());
			}
			if (!isReferee) {
				bool isDifference = judging.needIsDifference ();
				float score1 = judging.getNeed1 ();
				float score2 = judging.getNeed2 ();
				string score1Str = BSAppConfig.FormatScore (score1, isDifference);
				string score2Str = BSAppConfig.FormatScore (score2, isDifference);
				// Rank 2 shows only the need to reach 1st. Any other rank also shows the need to
				// reach 2nd when that value is positive.
				if (rankInt == 2) {
					txtNeedTo1st = ISLocalization.LocalizeAndReplace ("list_item_heat_participant_needs_to_1st_short", score1Str, "%v");
				} else {
					txtNeedTo1st = ISLocalization.LocalizeAndReplace ("list_item_heat_participant_needs_to_1st_short", score1Str, "%v");
					if (score2 > 0) {
						txtNeedTo2nd = ISLocalization.LocalizeAndReplace ("list_item_heat_participant_needs_to_2nd_short", score2Str, "%v");
					} 
				}
			}
		}


		m_rank.setText (rank, false);
		m_scores.setText (scores, false);
		m_total.setText (total, false);
		m_priority.setText (priority, false);
		m_need1.setText (txtNeedTo1st, false);
		m_need2.setText (txtNeedTo2nd, false);
		m_scores.setStyle (styleScore);
		m_total.setStyle (styleScore);
	}
}
