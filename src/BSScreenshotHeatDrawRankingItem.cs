/*
 * Shows one session-ranking cell with rank, name, country and score. A null participant or user
 * leaves the matching texts empty rather than keeping old values.
 */
using UnityEngine;

public class BSScreenshotHeatDrawRankingItem : MonoBehaviour {
	public BSText m_rank;
	public BSText m_name;
	public BSText m_info;
	public BSText m_score;
	public GameObject m_frameBottom;

	public void setInfo (BSEventMgtSessionParticipantResult _participant, bool _showBottom) {
		string rank = "";
		string name = "";
		string info = "";
		string score = "";
		// A null participant still sets every text and the frame, so a reused cell never shows
		// stale data.
		if (_participant != null) {
			rank = _participant.getRank ().ToString ();
			score = _participant.getScoreStr("");
			BSUser user = _participant.getUser ();
			if (user != null) {
				name = user.getName ();
				info = BSApp.Instance.getCountryName (user.getCountryCode (), true);
			}
		}
		m_rank.setText (rank);
		m_name.setText (name);
		m_info.setText (info);
		m_score.setText (score);
		m_frameBottom.SetActive (_showBottom);
	}
}
