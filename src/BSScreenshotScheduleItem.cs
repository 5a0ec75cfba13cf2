/*
 * Schedule row for a screenshot that shows a time, a division and an optional heat, with no text
 * translated.
 */
using UnityEngine;

public class BSScreenshotScheduleItem : MonoBehaviour
{
    #region UI
    public const string PREFAB_NAME = "widget_screenshot_schedule_item";

    public BSText m_time;
    public BSText m_division;
    public BSText m_heat;
    #endregion

    public void setInfo(int _time, string _division, string _heat = "")
    {
        // The integer time is turned into text by ISLocalization.FormatTimeFromInt; an empty heat
        // clears that label.
        string timeTxt = ISLocalization.FormatTimeFromInt(_time);
        m_time.setText(timeTxt, false);

        m_division.setText(_division, false);

        m_heat.setText(_heat, false);
    }
}
