/*
 * Renders a single-page result sheet for one judged heat. It fills header texts, then one summary
 * line per rider with a user, then one detailed score block per participant. The callback gets 1
 * page, or 0 when the heat or its judging is missing. MakeParams builds the dictionary that
 * renderContent reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSScreenshotScreen_heatResult : BSScreenshotScreen {
	public const string ID = "heat_result";

	protected const string PARAM_HEAT = "heat";
	protected const string PARAM_DIVISION_NAME = "division_name";
	protected const string PARAM_EVENT_NAME = "event_name";

	public BSText m_eventName;
	public BSText m_date;
	public BSText m_info;
	public BSText[] m_riderSummary;
	public RectTransform m_ridersLayout;
	public BSScreenshotHeatResultRiderScores[] m_riders;
	
	public override string getId () {
		return ID;
	}
	
	public override void renderContent (Dictionary<string, object> _params, Action<int> _callback) {
		BSEventMgtHeat heat = (_params.ContainsKey (PARAM_HEAT) ? _params [PARAM_HEAT] as BSEventMgtHeat : null);
		BSEventMgtHeatMgrScoring_judging judging = (heat != null ? heat.getJudging () : null);
		string eventName = (_params.ContainsKey (PARAM_EVENT_NAME) ? _params [PARAM_EVENT_NAME] as string : "");
		string divisionName = (_params.ContainsKey (PARAM_DIVISION_NAME) ? _params [PARAM_DIVISION_NAME] as string : "");
		if (heat == null || judging == null) {
			ISEventProcessor.QueueEvent (_callback, 0);
			return;
		}
		m_eventName.setText (eventName);
		int duration = heat.getDuration ();
		if (duration == 0) {
			// A zero duration falls back to the remaining time divided by 60 and rounded; for
			// example, 1200 gives 20.
			duration = Mathf.RoundToInt (heat.getTimeRemainingToInt () / 60f);
		}
		// The start date is converted to local time and formatted with the "G" pattern, then
		// joined to minutes and rider count with " | ".
		string date = heat.getStartDate ().ToLocalTime ().ToString ("G") + " | " + ISLocalization.LocalizeAndReplace ("common_timespan_minutes", duration) + " | " + heat.getNbParticipantsValid () + " " + ISLocalization.Localize ("admin_screenshot_heatresult_date_nb_riders");
		// The judge count is appended only when there is more than one judge.
		if (judging.getNbJudges () > 1) {
			date += " | " + judging.getNbJudges () + " " + ISLocalization.Localize ("admin_screenshot_heatresult_date_nb_judges");
		}
		m_date.setText(date);
		string info = heat.getFullName () + " | " + divisionName;
		m_info.setText(info);
		displaySummary (heat.getResult(), judging.getScoreMax());
		int nbJudges = judging.getNbJudges ();
		// With a single judge, the column count comes from getTricksCalcNumber instead.
		if (nbJudges == 1) {
			nbJudges = judging.getTricksCalcNumber ();
		}
		displayScores (nbJudges, heat.getParticipants (true));
		ISEventProcessor.QueueEvent (_callback, 1);
	}

	protected void displaySummary (List<BSEventMgtHeatParticipant> _participants, float _scoreMax) {
		// nbUsed is the next free summary slot. Null or user-empty participants are skipped, so
		// slot numbers can differ from participant positions, and filling stops once slots run
		// out.
		int nbUsed = 0;
		for (int i = 0; i < _participants.Count; ++i) {
			if (_participants [i] != null && !_participants [i].isUserEmpty () && 
				nbUsed < m_riderSummary.Length && m_riderSummary[nbUsed] != null) {
				BSEventMgtHeatParticipant_judging judgingParticipant = _participants [i].getJudging ();
				m_riderSummary [nbUsed].gameObject.SetActive (true);
				string txt = "";
				txt += ISLocalization.FormatNumberWithOrdinalSuffix (_participants [i].getRank ()) + ": ";
				if (judgingParticipant != null) {
					string color = judgingParticipant.getJerseyColor ();
					if (!String.IsNullOrEmpty (color)) {
						txt += ISLocalization.Localize ("common_color_" + color).ToUpper () + " -- ";
					}
				}
				txt += BSAppUI.FormatHeatParticipantName (_participants [i], true);
				if (judgingParticipant != null) {
					txt += " -- " + ISLocalization.LocalizeAndReplace ("admin_screenshot_heatresult_summary_overallscore", judgingParticipant.getTotalPoints ().ToString ("0.##"));
				} else {
					// A participant without judging data still shows an overall score of "0".
					txt += " -- " + ISLocalization.LocalizeAndReplace ("admin_screenshot_heatresult_summary_overallscore", "0");
				}
				txt += " -- " + BSListItem_heat_participant.GetNeedsStr (_participants [i], _scoreMax, false);
				m_riderSummary [nbUsed].setText (txt);
				nbUsed++;
			}
		}
		// Unused summary slots are hidden.
		for (int i = nbUsed; i < m_riderSummary.Length; ++i) {
			if (m_riderSummary [i] != null) {
				m_riderSummary [i].gameObject.SetActive (false);
			}
		}
	}

	protected void displayScores (int _nbJudges, List<BSEventMgtHeatParticipant> _participants) {
		for (int i = 0; i < _participants.Count; ++i) {
			// Here participant i always maps to block i, with no skipping; participants beyond the
			// blocks are dropped.
			if (i < m_riders.Length && m_riders[i] != null) {
				m_riders [i].gameObject.SetActive(true);
				m_riders [i].setRider (_nbJudges, _participants [i]);
			}
		}
		for (int i = _participants.Count; i < m_riders.Length; ++i) {
			if (m_riders [i] != null) {
				m_riders [i].gameObject.SetActive(false);
			}
		}
		// Forces the layout to recompute now, so the activated blocks are sized before the
		// callback runs.
		LayoutRebuilder.ForceRebuildLayoutImmediate (m_ridersLayout);
	}

	public static Dictionary<string, object> MakeParams (BSEventMgtHeat _heat, string _eventName, string _divisionName) {
		Dictionary<string, object> ret = new Dictionary<string, object> ();
		ret.Add (PARAM_HEAT, _heat);
		ret.Add (PARAM_EVENT_NAME, _eventName);
		ret.Add (PARAM_DIVISION_NAME, _divisionName);
		return ret;
	}
}
