using UnityEngine;
using UnityEngine.UI;

/**
 * Generates a paywall to upgrade the subscription plan.
 */
public class BSPayWall: MonoBehaviour {
    /// <summary>Plans to compare.</summary>
    public enum SubscriptionLevel { Free, Silver, Gold }

    // Public properties.
    public BSTextButton m_btn;
    /// <summary>
    /// Defaults to Silver, so a wall placed in a scene without a later setSubscriptionLevel call
    /// asks for the Silver plan.
    /// </summary>
    public SubscriptionLevel m_level = SubscriptionLevel.Silver;
    public string m_origin = "";

    //--------------------------------------------------------------------------
    /// <summary>Map of subscription levels to integers, used by the data model.</summary>
    protected int convertLevel(SubscriptionLevel _level) {
        // Gold maps to 2, Silver to 1, and anything else to 0; this must stay the inverse of the
        // int overload below.
        if (_level == SubscriptionLevel.Gold) {
            return 2;
        } else if (_level == SubscriptionLevel.Silver) {
            return 1;
        }
        return 0;
    }

    /// <summary>Map of subscription to levels.</summary>
    protected SubscriptionLevel convertLevel(int _level) {
        // Any value other than 1 or 2, including negatives, falls back to Free.
        if (_level == 2) {
            return SubscriptionLevel.Gold;
        } else if (_level == 1) {
            return SubscriptionLevel.Silver;
        }
        return SubscriptionLevel.Free;
    }

    /// <summary>Set the user subscription plan to compare paywall against it.</summary>
    public void setSubscriptionLevel(int _level) {
        // Visibility is recomputed right away so the wall reflects the new level without waiting
        // for another Awake.
        m_level = convertLevel(_level);
        this.setVisibility();
    }

    /// <summary>
    /// Show the paywall if the user doesn't have the set plan.
    /// i.e. If the set level is gold and the user has silver the wall is visible.
    /// </summary>
    protected void setVisibility() {
        // The wall starts visible and is hidden only when the user already holds the required plan
        // or none is required.
        bool visible = true;

        if (m_level == SubscriptionLevel.Gold && BSApp.UserHasGold()) {
            visible = false;
        }
        if (m_level == SubscriptionLevel.Silver && BSApp.UserHasSilver()) {
            visible = false;
        } else if (m_level == SubscriptionLevel.Free) {
            visible = false;
        }

        // Deactivating the object also hides the button, but the button text is still updated
        // below.
        this.gameObject.SetActive(visible);

        // Customize the message of the button.
        if (m_btn != null) {
            // Generic upgrade key, kept only for Free since Silver and Gold swap in their own
            // keys.
            string txtCode = "stact_subscription_paywall_btn_upgrade";
            if (m_level == SubscriptionLevel.Silver) {
                txtCode = "stact_subscription_paywall_btn_upgrade_silver";
            } else if (m_level == SubscriptionLevel.Gold) {
                txtCode = "stact_subscription_paywall_btn_upgrade_gold";
            }
            // Storing the code as well keeps BSTextButton.Start from localizing its old m_trCode
            // over this text.
            m_btn.m_trCode = txtCode;
            m_btn.setText(txtCode);
        }
    }

    //--------------------------------------------------------------------------
    // COMPONENT METHODS
    //--------------------------------------------------------------------------
    /// <summary>Manage visibility.</summary>
    public void Awake() {
        this.setVisibility();
    }

    /// <summary>Open subscription screen.</summary>
    public void onBtnClick() {
        // m_origin is passed through untouched so the subscription popup knows which screen opened
        // it.
        BSAppUI.OpenSubscriptionPopup(m_origin);
    }
}
