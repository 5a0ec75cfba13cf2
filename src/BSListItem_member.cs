/*
 * List item showing a member: loads the user's profile image, name and claim status, then a
 * membership summary built from the membership count and the first membership date.
 */
using System;
using UnityEngine;

/**
* A list item displaying a member.
**/
public class BSListItem_member : BSListItem
{
    public const string PREFAB_NAME = "list_item_member";
    public BSText m_name;
    public BSText m_info1;
    public BSText m_info2;
    public BSImg m_profile;
    protected new BSMember __item;
    //overrided
    public override void setItem<T>(T _object)
    {
        this.__item = _object as BSMember;
        BSUser user = this.__item.getUser();
        // Without a user, the name, info labels and image keep their previous content.
        if (user == null)
        {
            return;
        }
        if (this.m_profile != null)
        {
            this.m_profile.loadFromS3(user.getId(), BSImg.S3Image.profile, BSImg.S3Entity.user, null, false, false, false, true);
        }
        string name = user.getName();
        this.m_name.setText(name, false);
        BSUser.ClaimStatus status = user.getClaimStatus();
        // The claim status enum name is appended to the localization key.
        this.m_info1.setText("member_list_user_claim_status_" + status.ToString(), true);
        int membershipsNb = this.__item.getNbMemberships();
        DateTime firstDate = this.__item.getFirstDate();
        // A count of 1 or less picks the singular key; the text then has "%t" replaced by the
        // formatted first date, e.g. 3 memberships use the several key with 3 and that date.
        string membershipDesc = ISLocalization.LocalizeAndReplace(membershipsNb <= 1 ? "member_list_membership_status_one" : "member_list_membership_status_several", membershipsNb).Replace("%t", BSDateTime.FormatDate(firstDate));
        this.m_info2.setText(membershipDesc, false);
    }
    public override BSObject getItem()
    {
        return this.__item;
    }
}
