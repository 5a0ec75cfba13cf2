/*
 * Fills one rider's result block on the heat-result screen. It writes the name and ordinal rank,
 * then, only when judging data exists, colour, total score, three stats lines and one row per run.
 * The header and score rows are sized to the judge count before runs are written, and leftover
 * rows are reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSScreenshotHeatResultRiderScores : MonoBehaviour {
	public BSText m_color;
	public BSText m_name;
	public BSText m_rank;
	public BSText m_scoreCalc;
	public BSText m_scoreTotal;
	public BSText m_stats1;
	public BSText m_stats2;
	public BSText m_stats3;
	public BSScreenshotHeatResultRiderScoresLine m_header;
	public BSScreenshotHeatResultRiderScoresLine[] m_scores;

	public void setRider (int _nbJudges, BSEventMgtHeatParticipant _rider) {
		// Name
		string name = BSAppUI.FormatHeatParticipantName (_rider, true);
		m_name.setText (name);
		m_rank.setText (ISLocalization.FormatNumberWithOrdinalSuffix (_rider.getRank ()));
		BSEventMgtHeatParticipant_judging judging = _rider.getJudging ();
		// Without judging data only the name and rank are refreshed; colour, scores and stats keep
		// whatever they showed before.
		if (judging != null) {
			string color = judging.getJerseyColor ();
			if (!string.IsNullOrEmpty (color)) {
				m_color.setText ("common_color_" + color, true);
				m_color.gameObject.SetActive (true);
			} else {
				m_color.gameObject.SetActive (false);
			}
			// Score
			string scoreCalc = "";
			// The calculation is shown only when more than one run counts, and it is wrapped in
			// parentheses when not empty.
			if (judging.getNbRunsToCount () > 1) {
				scoreCalc = judging.getScoreCalculation ();
				if (!ISString.IsEmpty (scoreCalc)) {
					scoreCalc = "(" + scoreCalc + ")";
				}
			}
			m_scoreCalc.setText (scoreCalc);
			// "0.##" keeps up to two decimals: 8 shows "8", 7.5 shows "7.5", 7.456 shows "7.46".
			m_scoreTotal.setText (judging.getTotalPoints ().ToString ("0.##"), true);
			// Stats line 1
			int nbWaves = judging.getNbRunsDone ();
			// The singular key is used for 0 or 1 runs, the plural key above that.
			m_stats1.setTextAndReplace (nbWaves > 1 ? "admin_screenshot_heatresult_stats_waves_surfed" : "admin_screenshot_heatresult_stats_wave_surfed", nbWaves.ToString ());
			// Stats line 2
			string line2 = "";
			int nbInterf = judging.getNbInterferences ();
			if (nbInterf >= 1) {
				line2 = ISLocalization.LocalizeAndReplace (nbInterf > 1 ? "admin_screenshot_heatresult_stats_interferences" : "admin_screenshot_heatresult_stats_interference", nbInterf);
			}
			int nbDeductions = judging.getNbDeductions ();
			if (nbDeductions >= 1) {
				line2 = ISString.Append (line2, ISLocalization.LocalizeAndReplace (nbDeductions > 1 ? "admin_screenshot_heatresult_stats_deductions" : "admin_screenshot_heatresult_stats_deduction", nbDeductions), ", ");
			}
			m_stats2.setText (line2);
			// Stats line 3
			string line3 = ISLocalization.LocalizeAndReplace ("admin_screenshot_heatresult_stats_average", judging.getAverage ().ToString ("0.##"));
			int priority = judging.getPriorityLength ();
			if (priority > 0) {
				line3 += ", " + ISLocalization.LocalizeAndReplace("", ISString.FormatTime (priority, true));
			}
			m_stats3.setText (line3);

			// Scores
			m_header.setNbJudges (_nbJudges, true);
			for (int i = 0; i < m_scores.Length; ++i) {
				m_scores [i].setNbJudges (_nbJudges, false);
			}
			List<BSEventMgtHeatRun> runs = judging.getRuns (true);
			for (int i = 0; i < runs.Count; ++i) {
				if (i < m_scores.Length && m_scores [i] != null) {
					// The interference is matched by the run's position in the list.
					BSEventMgtHeatInterference interference = judging.findInterference (i);
					m_scores [i].setRun (runs [i], interference);
				}
			}
			// Rows past the last run are reset, so a rider with fewer runs shows no leftover data.
			for (int i = runs.Count; i < m_scores.Length; ++i) {
				if (m_scores [i] != null) {
					m_scores [i].reset ();
				}
			}
		}
	}
}
