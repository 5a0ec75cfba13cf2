using UnityEngine;
using UnityEngine.UI;

/**
 * Set of buttons to go to social media pages.
 */
public class BSSocialMediaLinks: MonoBehaviour {
    /// <summary>Buttons.</summary>
    public BSButton m_btnWeb;
    public BSButton m_btnFacebook;
    public BSButton m_btnInstagram;
    public BSButton m_btnTwitter;
    public BSButton m_btnYouTube;

    /// Set item data.
    protected BSEntity __item;
    //--------------------------------------------------------------------------
    /// <summary>
    /// Set the item data.
    /// Enable / disable a button if an entity has a value.
    /// </summary>
    public void setItem(BSEntity _item) {
        // The item is kept for the click callbacks, so setItem must run before any button is
        // pressed.
        __item = _item;
        // A button is enabled only when its link is non-null and non-empty; every button is reset
        // on each call.
        m_btnWeb.setEnabled(!string.IsNullOrEmpty(_item.getWebUrl()));
        m_btnFacebook.setEnabled(!string.IsNullOrEmpty(_item.getSocialFb()));
        m_btnInstagram.setEnabled(!string.IsNullOrEmpty(_item.getSocialIn()));
        m_btnTwitter.setEnabled(!string.IsNullOrEmpty(_item.getSocialTw()));
        m_btnYouTube.setEnabled(!string.IsNullOrEmpty(_item.getSocialYt()));
    }

    /// <summary>Open redirection to link.</summary>
    protected void openLink(ISUtils.SocialMedia _type, string _id) {
        // Both the entity id and the link value are forwarded, so the opener gets the owner as
        // well as the target.
        BSApp.Instance.openEntitySocialMedia(_type, __item.getId(), _id);
    }

    //--------------------------------------------------------------------------
    // CALLBACKS
    //--------------------------------------------------------------------------
    /// <summary>Open team's website.</summary>
    public void onBtnWeb() {
        this.openLink(ISUtils.SocialMedia.Web, __item.getWebUrl());
    }

    /// <summary>Open team's Facebook page.</summary>
    public void onBtnFacebook() {
        this.openLink(ISUtils.SocialMedia.Facebook, __item.getSocialFb());
    }

    /// <summary>Open team's Instagram page.</summary>
    public void onBtnInstagram() {
        this.openLink(ISUtils.SocialMedia.Instagram, __item.getSocialIn());
    }

    /// <summary>Open team's Twitter page.</summary>
    public void onBtnTwitter() {
        this.openLink(ISUtils.SocialMedia.Twitter, __item.getSocialTw());
    }

    /// <summary>Open team's YouTube page.</summary>
    public void onBtnYouTube() {
        this.openLink(ISUtils.SocialMedia.YouTube, __item.getSocialYt());
    }
}
