/*
 * Lays out one ranking row across its column cells. Null entries and columns beyond the list are
 * hidden, and extra entries beyond the cells are dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSScreenshotHeatDrawRankingLine : MonoBehaviour {
	public const string PREFAB_NAME = "widget_screenshot_heatdraw_ranking";

	public BSScreenshotHeatDrawRankingItem[] m_participants;

	public void setInfo (List<BSEventMgtSessionParticipantResult> _participants, bool _showBottom) {
		for (int i = 0; i < _participants.Count; ++i) {
			if (i < m_participants.Length) {
				if (_participants [i] != null) {
					m_participants [i].gameObject.SetActive (true);
					// Every visible cell in the row gets the same bottom-frame flag.
					m_participants [i].setInfo (_participants [i], _showBottom);
				} else {
					m_participants [i].gameObject.SetActive (false);
				}
			}
		}
		for (int i = _participants.Count; i < m_participants.Length; ++i) {
			m_participants [i].gameObject.SetActive (false);
		}
	}
}
