/*
 * List item for a registration order. It loads the athlete's profile image and name, a type or
 * division line, and a line with date, confirmation number and amount. setItem fills these through
 * virtual setters, then builds a status message from cancellation and refunded amount. The error
 * block is shown only when that message is non-empty.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/**
* A list item displaying an event.
**/
public class BSListItem_userOrder_event : BSListItem
{
    public const string PREFAB_NAME = "list_item_userorder_event";
    public BSText m_name;
    public BSText m_info1;
    public BSText m_info2;
    public BSImg m_profile;
    public GameObject m_statusError;
    public BSText m_statusErrorTxt;
    protected BSUserOrder __item;
    //overrided
    public override void setItem<T>(T _object)
    {
        this.__item = _object as BSUserOrder;
        this.setProfileImg();
        this.setName();
        this.setInfo1();
        this.setInfo2();
        string error = "";
        float refunded = this.__item.getAmountRefunded();
        if (this.__item.isCancelled())
        {
            error = ISLocalization.Localize("event_reg_orders_list_item_is_cancelled");
        }
        if (refunded > 0f)
        {
            string refundedStr = ISLocalization.FormatPrice(refunded, this.__item.getCurrency());
            refundedStr = ISLocalization.LocalizeAndReplace("event_reg_orders_list_item_refunded", refundedStr);
            // A cancelled and refunded order joins both texts with ", "; a refund alone shows only
            // the refund text.
            if (!ISString.IsEmpty(error))
            {
                error += ", ";
            }
            error += refundedStr;
        }
        this.m_statusErrorTxt.setText(error, false);
        // With neither cancellation nor refund, the error block is hidden.
        this.m_statusError.SetActive(!ISString.IsEmpty(error));
    }
    protected virtual void setProfileImg()
    {
        if (this.m_profile != null)
        {
            this.m_profile.loadFromS3(this.__item.getIdAthlete(), BSImg.S3Image.profile, BSImg.S3Entity.user, null, false, true, false, true);
        }
    }
    protected virtual void setName()
    {
        // The name is looked up by "user:" plus the athlete id.
        string name = BSApp.GetObjectName("user:" + this.__item.getIdAthlete());
        this.m_name.setText(name, false);
    }
    protected virtual void setInfo1()
    {
        BSUserOrder.Type type = this.__item.getType();
        string type1 = "";
        // Transponder rentals get a fixed label. Memberships and event entries show the division
        // name, left empty without membership info; other types show nothing.
        if (type == BSUserOrder.Type.transponder_rental)
        {
            type1 = ISLocalization.Localize("event_reg_orders_list_item_type_transponder_rental");
        }
        else if (type == BSUserOrder.Type.membership || type == BSUserOrder.Type.event_entry)
        {
            BSDelegationMembershipInfo membershipInfo = this.__item.getMembershipInfo();
            if (membershipInfo != null)
            {
                // The info fields are passed in the order 1, 3, 2.
                string division = BSDivisionObject.GetRealDivisionName(membershipInfo.getInfo1(), membershipInfo.getInfo3(), membershipInfo.getInfo2());
                type1 = division;
            }
        }
        // Delayed orders get " | " and the pending text appended, even when the type text is
        // empty.
        if (this.__item.isDelayed())
        {
            type1 = type1 + " | " + ISLocalization.Localize("event_reg_orders_list_item_pending_confirmation");
        }
        this.m_info1.setText(type1, false);
    }
    protected virtual void setInfo2()
    {
        // Builds e.g. "<date and time> - #<confirmation> - <price>".
        string type2 = BSDateTime.FormatDateAndTime(this.__item.getDateCreation());
        type2 = type2 + " - #" + this.__item.getConfirmationNumber();
        type2 = type2 + " - " + ISLocalization.FormatPrice(this.__item.getAmount(), this.__item.getCurrency());
        this.m_info2.setText(type2, false);
    }
    public override BSObject getItem()
    {
        return this.__item;
    }
}
