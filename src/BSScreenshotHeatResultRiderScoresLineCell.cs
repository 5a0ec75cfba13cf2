/*
 * One text cell of a rider score line, with an interference marker whose visible child is chosen
 * by type name.
 */
using UnityEngine;

public class BSScreenshotHeatResultRiderScoresLineCell : MonoBehaviour
{
    #region UI

    public const string PREFAB_NAME = "screenshot_riderscore_linecell";

    public BSText m_lbl;
    public GameObject m_interference;

    #endregion

    public void reset()
    {
        m_lbl.empty();
        m_interference.SetActive(false);
    }

    public void setText(string _txt, bool _translate = true)
    {
        m_lbl.setText(_txt, _translate);
    }

    /// <summary>
    /// Hiding skips the child selection; showing activates the marker and then the child named
    /// _type.
    /// </summary>
    public void showInterference(bool _show, string _type = "")
    {
        m_interference.SetActive(_show);
        if (_show)
        {
            ISUnityUtils.ShowChildWithName(m_interference, _type);
        }
    }
}
