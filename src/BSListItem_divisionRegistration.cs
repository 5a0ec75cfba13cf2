using UnityEngine;
using System.Collections.Generic;
using System;

using Mirror;

/// <summary>
/// Row for one registration offer; setItem must run before init, which reads __item.
/// </summary>
public class BSListItem_divisionRegistration : BSListItem {

	/*
		Text item displayed in BSList for a BSDivisionObject:
		 - Division full name
		 - Restrictions I.E : "Female - 16+"
		 - Price + currency : "30€"
		 - Registration max: "23/150"
		 - Early bird: "19€ until XXXX"
    */

    public const string PREFAB_NAME = "list_item_division_registration";

	public BSText m_name;
	public BSText m_description;
	public BSText m_price;
    public BSText m_maxStatus;
    public BSText m_earlyBird;

    public GameObject m_matchOk;
    public BSText m_matchError;

    protected BSRegistrationItem __item;

    public override void setItem<T>(T _object) {
        base.setItem(_object);
        __item = _object as BSRegistrationItem;

		// The cast result is used unchecked, so the item must be a BSRegistrationItem.
		string name = __item.getName();
		m_name.setText(name, false);

		// display the age class - sport - gender combination:
		string description = "";
		if( __item.hasAgeClassAndSport() ){
			description = BSDivisionObject.GetDivisionRestrictions(__item.getAgeClass(), __item.getSport());
		}else{
			// empty age class and sport meens this is a registration only (membership for example)
			List<string> list = new List<string>();
			if( __item.isCompetitor() ) {
				list.Add(ISLocalization.Localize("common_membership_type_target_competitor", ""));
			}
			if( __item.isFan() ) {
				list.Add(ISLocalization.Localize("common_membership_type_target_fan", ""));
			}
			if( __item.isCredentials() ) {
				list.Add(ISLocalization.Localize("common_membership_type_target_credentials", ""));
			}
			// Joins the matching target labels, so a competitor and fan offer reads as two labels
			// with " + " between.
			description = ISString.Serialize(list, " + ", false);
		}
		m_description.setText(description, false);
        
		// display the price:
		float priceInt = __item.getPriceOriginal();
        m_price.setText(ISLocalization.FormatPrice(priceInt, __item.getCurrency()), false);

        // display the max and current number of participants
        int max = __item.getRegistrationMax();
        string statusStr = "";
		// A max of zero or less means no limit and leaves the status blank; with max 150 and 23
		// registered it shows "23 / 150", and at 150 or more it shows sold out.
		if (max > 0) {
			int count = __item.getNbParticipants();
			if (count >= max) {
                statusStr = ISLocalization.Localize("stact_event_registration_list_item_soldout", "");
            } else {
                statusStr = count.ToString() + " / " + max.ToString();
            }
        }
        m_maxStatus.setText(statusStr, false);

        // clear before init
        m_earlyBird.empty();

        // set matching checkmark to valid as default
        m_matchOk.SetActive(true);
        m_matchError.gameObject.SetActive(false);
	}

    /// <summary>
    /// A default discount end date means no early-bird offer.
    /// </summary>
    public void init(DateTime _discountEnd, BSUser _user) {

        // display price early bird if there is discount
        if( _discountEnd!=default(DateTime) ) {
            string priceFinal = ISLocalization.FormatPrice(__item.getPriceFinal(), __item.getCurrency());
            // The price goes into %v and the end date into %d.
            string strEarlyBird = ISLocalization.LocalizeAndReplace("stact_event_registration_list_item_earlybird", priceFinal, "%v").Replace("%d", BSDateTime.FormatDate(_discountEnd, false));
            m_earlyBird.setText(strEarlyBird, false);
        } else {
            m_earlyBird.empty();
        }

        // check if the division matches the user infos:
        int infoStatus = 0; // match
        string infoErrorStr = "";
        if (_user != null) {
            infoStatus = _user.getRegistrationStatusForDivision(__item.getId());
            // A user status of 0 is refined by the profile check; any non-zero status from the
            // user is kept as is.
            if (infoStatus == 0 && !__item.userMatches(_user)) {
                infoStatus = -1; // does not match
            }
        }
        
        // The early-bird line is only shown when the row is a valid choice for the user.
        m_earlyBird.gameObject.SetActive(infoStatus == 0);
        m_matchOk.SetActive(infoStatus == 0);
        m_matchError.gameObject.SetActive(infoStatus != 0);

        // select info error string
        if (infoStatus != 0) {
            if (infoStatus == -1) {
                infoErrorStr = "stact_event_registration_list_item_nomatch";
            } else if (infoStatus == 1) {
                infoErrorStr = "stact_event_registration_list_item_registered";
            } else if (infoStatus == 2) {
                infoErrorStr = "stact_event_registration_list_item_incart";
            }
            // A status other than -1, 1 or 2 leaves the key empty.
            m_matchError.setText(infoErrorStr, true);
        }
    }

	// we need to return the objectId for BSList system
	public override BSObject getItem () {
		return __item;
	}
}
