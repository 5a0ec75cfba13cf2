using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Point marking a shot location on the court.
/// </summary>
public class BSCourtLocatorPoint : MonoBehaviour {
    public const string PREFAB_NAME = "court_locator_point";

    public BSImg m_img;
    public BSImg m_imgMissed;

    /// <summary>Display if the shot was made or not.</summary>
    public void setShotMade(bool _made) {
        if (m_img != null && m_imgMissed != null) {
            // With both images set, only one is shown; the colours are applied each call as well.
            m_img.gameObject.SetActive(_made);
            m_img.setColor("raceflag_green");
            m_imgMissed.gameObject.SetActive(!_made);
            m_imgMissed.setColor("raceflag_red");
        } else if (m_img != null) {
            // With a single image, the result is shown only by its colour.
            m_img.setColor(_made ? "raceflag_green" : "raceflag_red");
        }
    }
}
