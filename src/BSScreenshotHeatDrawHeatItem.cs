/*
 * Fills one heat's cell in a heat-draw table row. Participant index -1 writes the column header;
 * any other index writes that participant's jersey colour, seed, name, country and, once the heat
 * is finished, rank and score. It also shows a bottom frame under the last participant row.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSScreenshotHeatDrawHeatItem : MonoBehaviour {
	public BSText[] m_txt;
	public GameObject m_frameBottom;

	public void setInfo (int _participantIndex, BSEventMgtHeat _heat) {
		// Every slot starts empty, so any value skipped below shows as blank text. The fixed
		// indices 0 to 5 need m_txt to hold at least six texts.
		List<string> strings = ISUtils.CreateList (m_txt.Length, "");
		if (_participantIndex == -1) { // Header
			// The heat number is shown 1-based, so index 0 in the round displays as 1.
			strings [0] = ISLocalization.LocalizeAndReplace("admin_screenshot_heatdraw_heat_header_name", (_heat.getIndexInRound () + 1));
			strings [1] = _heat.getIndexUniversal().ToString ();
			strings [2] = ISLocalization.Localize ("admin_screenshot_heatdraw_heat_header_lbl_name");
			strings [3] = ISLocalization.Localize ("admin_screenshot_heatdraw_heat_header_lbl_info");
			strings [4] = ISLocalization.Localize ("admin_screenshot_heatdraw_heat_header_lbl_position");
			strings [5] = ISLocalization.Localize ("admin_screenshot_heatdraw_heat_header_lbl_score");
		} else {
			BSEventMgtHeatParticipant participant = _heat.getParticipant (_participantIndex);
			if (participant != null) {
				if (!participant.isJudgingEmpty ()) {
					string color = participant.getJudging ().getJerseyColor ();
					if (!ISString.IsEmpty (color)) {
						strings [0] = ISLocalization.Localize ("common_color_" + color);
					}
				}
				if (!participant.isUserEmpty ()) {
					strings [2] = participant.getName (false, true);
					strings [3] = BSApp.Instance.getCountryName (participant.getCountryCode (), true);
					// Rank and score stay blank until the heat is finished.
					if (_heat.isFinished ()) {
						strings [4] = participant.getRank().ToString ();
						strings [5] = participant.getScoreStr();
					}
				}
			}
			// The seed is looked up by index on its own, so slot 1 can be filled even when no
			// participant exists at that index.
			BSEventMgtActionSeed seed = _heat.getParticipantSeed (_participantIndex);
			if (seed != null) {
				strings [1] = seed.ToString (false);
			}
		}
		for (int i = 0; i < m_txt.Length; ++i) {
			m_txt [i].setText (strings [i]);
		}
		// With 4 participants, only index 3 gets the frame. With zero participants, -1 equals 0 -
		// 1, so the header row gets it.
		bool hasBottom = (_participantIndex == (_heat.getNbParticipants () - 1));
		m_frameBottom.SetActive (hasBottom);
	}
}
