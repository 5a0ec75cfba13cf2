/*
 * Spreads one table row across its heat columns. For the given participant index (-1 for the
 * header), each column gets the heat at the same position; null heats and unused columns are
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSScreenshotHeatDrawHeatLine : MonoBehaviour {
	public const string PREFAB_NAME_HEADER = "widget_screenshot_heatdraw_heat_header";
	public const string PREFAB_NAME_PARTICIPANT = "widget_screenshot_heatdraw_heat_participant";

	public BSScreenshotHeatDrawHeatItem[] m_heats;

	public void setInfo (int _participantIndex, List<BSEventMgtHeat> _heats) {
		for (int i = 0; i < _heats.Count; ++i) {
			// Heats beyond the available cells are ignored.
			if (i < m_heats.Length) {
				if (_heats [i] != null) {
					m_heats [i].gameObject.SetActive (true);
					m_heats [i].setInfo (_participantIndex, _heats [i]);
				} else {
					m_heats [i].gameObject.SetActive (false);
				}
			}
		}
		// Cells with no matching entry in the list are hidden.
		for (int i = _heats.Count; i < m_heats.Length; ++i) {
			m_heats [i].gameObject.SetActive (false);
		}
	}
}
