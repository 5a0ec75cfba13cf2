/*
 * Shows one rider's final result: profile picture, name, ordinal rank and an optional rashguard
 * colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSHeatParticipantResult : MonoBehaviour 
{
	public BSImg m_profilePic;
	public BSImg m_rashguardColor;
	public BSText m_name;
	public BSText m_score;

	public void setRider(string _id, string _name, int _rank, float _score = 1f, string _rashguardColor = "")
	{
		m_profilePic.loadFromS3 (_id, BSImg.S3Image.profile, BSImg.S3Entity.user);

		m_name.setText (_name, false);
		m_score.setText (ISLocalization.FormatNumberWithOrdinalSuffix (_rank), false);


		// The colour swatch is shown only for a non-empty colour name.
		if (!string.IsNullOrEmpty (_rashguardColor)) {
			m_rashguardColor.setColor (_rashguardColor);
			m_rashguardColor.gameObject.SetActive (true);
		} else {
			m_rashguardColor.gameObject.SetActive (false);
		}
	}
}
