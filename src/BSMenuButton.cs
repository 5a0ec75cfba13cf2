using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button displayed in the footer menu.
/// </summary>
public class BSMenuButton: BSToggleButton {
    /// <summary>References to sub-components.</summary>
    [Tooltip("Circle with the number of features.")]
    public GameObject m_notification;
    [Tooltip("Displayed number of features.")]
    public BSText m_notificationValue;

    /// <summary>Exclude the notification from color switching and hide it.</summary>
    protected override void Awake() {
        // Base Awake runs first so the navigation setup stays in place before the exclusions are
        // added.
        base.Awake();

        // Mark internal elements to avoid color switching.
        __toAvoid.Add("notif_bg");
        __toAvoid.Add("notif_value");

        // Hide initially.
        if (m_notification != null) {
            // Hidden until setNotifications passes a positive count.
            m_notification.SetActive(false);
        }
    }

    /// <summary>Display notification bubble with a number.</summary>
    public void setNotifications(int _number) {
        if (m_notification != null) {
            // Zero and negative counts hide the bubble; m_notificationValue must be set whenever
            // m_notification is.
            m_notification.SetActive(_number > 0);

            // If the number is bigger than 9, it displays 9+.
            string txt = _number.ToString();
            // Any count of 10 or more shows "9+" so the text fits the circle.
            if (_number >= 10) {
                txt = "9+";
            }
            m_notificationValue.setText(txt, false);
        }
    }
}
