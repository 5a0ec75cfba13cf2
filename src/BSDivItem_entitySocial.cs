/*
 * Row of four social media buttons for a BSEntity. Each button is enabled only when its matching
 * social id is non-empty, and each click handler passes that id, together with the entity id, to
 * the app's social media opener.
 */
using UnityEngine;

public class BSDivItem_entitySocial : BSDivItem
{
    public const string PREFAB_NAME = "div_entity_social";

    public BSButton m_fb;
    public BSButton m_tw;
    public BSButton m_in;
    public BSButton m_yt;

    //--------------------------------------------------------------

    protected override void initContent()
    {
        m_fb.setEnabled(!string.IsNullOrEmpty(getItem().getSocialFb()));
        m_tw.setEnabled(!string.IsNullOrEmpty(getItem().getSocialTw()));
        m_in.setEnabled(!string.IsNullOrEmpty(getItem().getSocialIn()));
        m_yt.setEnabled(!string.IsNullOrEmpty(getItem().getSocialYt()));
    }

    public BSEntity getItem()
    {
        return __item as BSEntity;
    }

    //--------------------------------------------------------------

    protected void open(ISUtils.SocialMedia _type, string _socialId)
    {
        BSApp.Instance.openEntitySocialMedia(_type, getItem().getId(), _socialId);
    }

    public void onBtnFb()
    {
        open(ISUtils.SocialMedia.Facebook, getItem().getSocialFb());
    }

    public void onBtnTw()
    {
        open(ISUtils.SocialMedia.Twitter, getItem().getSocialTw());
    }

    public void onBtnIn()
    {
        open(ISUtils.SocialMedia.Instagram, getItem().getSocialIn());
    }

    public void onBtnYt()
    {
        open(ISUtils.SocialMedia.YouTube, getItem().getSocialYt());
    }
}
