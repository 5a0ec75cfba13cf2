/*
 * Writes a round's title block. The first line is the round name, with a results suffix for
 * session rounds; the second is event and division. The third is a comma-joined list of heat
 * count, heat duration when set, and a non-elimination label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSScreenshotHeatDrawRoundHeader : MonoBehaviour {
	public const string PREFAB_NAME = "widget_screenshot_heatdraw_round_header";

	public BSText m_name;
	public BSText m_infoTop;
	public BSText m_infoBottom;

	public void setInfo (BSEventMgtAction_round _round, string _eventName, string _divisionName) {
		string name = _round.getRoundName ();
		if (_round.isRoundWithSessions ()) {
			name += " | " + ISLocalization.Localize ("admin_screenshot_heatdraw_round_header_suffix_results");
		}
		m_name.setText (name);
		m_infoTop.setText (_eventName + " | " + _divisionName);
		List<string> strings = new List<string> ();
		int nbHeats = _round.getNbHeats ();
		// Picks the plural key only when there are more than one heat, so 0 and 1 both use the
		// singular key.
		strings.Add (ISLocalization.LocalizeAndReplace(nbHeats > 1 ? "admin_screenshot_heatdraw_round_header_nb_heats" : "admin_screenshot_heatdraw_round_header_nb_heat", nbHeats));
		int duration = _round.getHeatDuration ();
		// A zero or negative duration leaves the minutes part out of the list.
		if (duration > 0) {
			strings.Add (ISLocalization.LocalizeAndReplace("common_timespan_minutes", duration));
		}
		// Only a rank-to-advance of exactly -3 adds this label.
		if (_round.getRankToAdvance () == -3) {
			strings.Add (ISLocalization.Localize("admin_screenshot_heatdraw_round_header_non_elimination"));
		}
		m_infoBottom.setText (strings, ", ");
	}
}
