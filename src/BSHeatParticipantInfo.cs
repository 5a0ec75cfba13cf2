/*
 * Fills a participant card with profile picture, seed, age and rashguard colour. It falls back to
 * defaults when any link from heat rider to participant to user is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSHeatParticipantInfo : MonoBehaviour {
	public BSImg m_color;
	public BSImg m_profilePic;
	public BSText m_seed;
	public BSText m_info;

	public void setRider(BSEventMgtHeatParticipant _rider)
	{
		BSOrganizationEventParticipant participant = null;
		BSUser user = null;
		if (_rider != null && !_rider.isUserEmpty ()) {
			participant = _rider.getParticipant ();
			if (participant != null) {
				user = participant.getUser ();
			}
		}
		// Details are shown only when both the participant and its user resolved; otherwise the
		// default picture is loaded, "n/a" is shown and the colour swatch is hidden.
		if (participant != null && user != null) {
			m_profilePic.loadFromS3 (user.getId (), BSImg.S3Image.profile, BSImg.S3Entity.user);

			m_seed.setTextAndReplace ("list_item_athlete_info_seed", participant.getSeed().ToString(), "%v");

			int age = user.getAge ();
			// An age of 0 or less is treated as unknown and clears the info text.
			if (age > 0) {
				m_info.setTextAndReplace ("list_item_athlete_info_age", age.ToString(), "%v");
			} else {
				m_info.empty ();
			}

			BSAppUI.InitRashguardColor (_rider, m_color);
		} else {
			m_profilePic.loadDefault (BSImg.S3Image.profile, BSImg.S3Entity.user);
			m_seed.setText ("n/a", false);
			m_info.empty ();
			m_color.gameObject.SetActive (false);
		}
	}
}
