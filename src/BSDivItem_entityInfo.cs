/*
 * Info block for a BSEntity that shows its web link, its social links and a follow control.
 * initContent fills the optional fields and calls updateFollow, which recomputes the follower
 * label and decides which of the follow or unfollow buttons is visible. Both button handlers call
 * the app's follow service, adjust the local follower count on success and then refresh through
 * updateFollow. getType maps the entity's object type to the S3Entity kind used for following.
 */
using UnityEngine;

public class BSDivItem_entityInfo : BSDivItem_namedInfo
{
    public const string PREFAB_NAME = "div_entity_info";

    public BSText m_url;
    public BSSocialMediaLinks m_socialMedia;
    public GameObject m_btnFollow;
    public GameObject m_btnUnfollow;
    public BSText m_lblFollow;
    

    //--------------------------------------------------------------

    public BSEntity getItem()
    {
        return __item as BSEntity;
    }

    protected override void initContent()
    {
        setInfo();
        if (m_url != null)
        {
            m_url.setText(getItem().getWebUrl(), false);
        }
        if (m_socialMedia != null)
        {
            m_socialMedia.setItem(getItem());
        }

        updateFollow();
    }

    protected void updateFollow()
    {
        // The follow section is updated only when m_btnFollow is assigned; m_lblFollow and
        // m_btnUnfollow are then used without checks.
        if (m_btnFollow != null)
        {
            int nbFollowers = getItem().getNbFollowers();
            // Negative counts are shown as 0.
            if (nbFollowers < 0) {
                nbFollowers = 0;
            }
            string key;
            // The singular label covers 0 and 1 follower and the plural label anything above 1;
            // the count replaces the %v placeholder.
            if (nbFollowers > 1)
                key = "stact_common_lbl_followers";
            else
                key = "stact_common_lbl_follower";
            m_lblFollow.setTextAndReplace(key, nbFollowers, "%v");
            bool isFollowing = BSApp.Instance.isFollowing(getType(), getItem().getId());
            m_btnUnfollow.SetActive(isFollowing);
            m_btnFollow.SetActive(!isFollowing);
        }
    }

    public BSImg.S3Entity getType()
    {
        BSEntity item = getItem();
        if (item == null)
        {
            return BSImg.S3Entity.user;
        }
        if (item.getObjectType() == "Event")
            return BSImg.S3Entity.competition;
        if (item.getObjectType() == "Organization")
            return BSImg.S3Entity.organizer;

        return BSImg.S3Entity.user;
    }

    public void onBtnFollow()
    {
        // The callback refreshes the buttons whatever the error code, so a failed request redraws
        // the display from the unchanged count and follow state.
        BSApp.Instance.follow(getType(), getItem().getId(), delegate(int _error)
        {
            if (_error == 0)
            {
                getItem().incrementFollowers(1);
                BSApp.Instance.checkForPushNotification(getItem().getName(), getType() == BSImg.S3Entity.organizer);
            }

            updateFollow();
        });
    }

    public void onBtnUnfollow()
    {
        BSApp.Instance.unfollow(getType(), getItem().getId(), delegate(int _error)
        {
            if (_error == 0)
            {
                getItem().incrementFollowers(-1);
            }

            updateFollow();
        });
    }
}
