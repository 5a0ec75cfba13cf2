/*
 * Shows a price row for either a MembershipType or an EventDivision, chosen by getObjectType. Each
 * branch gathers a name, price, currency and description. Other object types keep an empty name
 * and description and show the empty-price text. A price of 0 shows the empty-price text, and any
 * other price is formatted with its currency.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSListItem_membershipType : BSListItem
{
	public const string PREFAB_NAME = "list_item_membership_type";

	public BSText m_name;
	public BSText m_price;
	public BSText m_description;

	protected BSObject __item;
	public override void setItem<T>(T _object)
	{
		base.setItem(_object);

		__item = _object as BSObject;

		//Find Type / Label
		string nameDescr = "";
		string priceDescr = "";
		string descr = "";
		int price = 0;
		string currency = "";

		if(__item.getObjectType()=="MembershipType")
		{
			BSMembershipType mbt = __item as BSMembershipType;

			//Find Columns
			nameDescr = mbt.getName();
			price = mbt.getPrice();
			currency = mbt.getCurrency();

			//Find Description with Target / Nb Participants
			//Target
			List<string> targetList = new List<string>();
			if(mbt.isCompetitor())
				targetList.Add(ISLocalization.Localize("common_membership_type_target_competitor"));
			if(mbt.isFan())
				targetList.Add(ISLocalization.Localize("common_membership_type_target_fan"));
			if(mbt.isCredentials())
				targetList.Add(ISLocalization.Localize("common_membership_type_target_credentials"));
			// Targets are joined with " + " and end with ", " so the participant text can follow.
			// Competitor and fan give "competitor + fan, " in localized form.
			if(targetList.Count>0)
				descr = ISString.Serialize(targetList, " + ")+", ";

			//Nb Participants
			string nbKey = "membership_menu_type_participants_limit";
			// %v is filled with the participant count by LocalizeAndReplace, and %m is then
			// replaced with the maximum as text.
			int nbParticipants = mbt.getNbParticipants();
			int registrationMax = mbt.getRegistrationMax();

			//No restriction ... e.g test et unlimited users
			if(registrationMax==0)
			{
				nbKey = nbParticipants>1? "membership_menu_type_participants_nbs" : "membership_menu_type_participants_nb"; // %v
				//  %v  =>  "1 membership" / "%v memberships per team
			}

			//Add To Description & replace %v with Nb Participants!!
			descr += ISLocalization.LocalizeAndReplace(nbKey, nbParticipants)  //%V
							.Replace("%m", registrationMax.ToString()); //%M //NOTE: can be 0 (test / unlimited)
		}
		else if(__item.getObjectType()=="EventDivision")
		{
			BSEventDivision division = __item as BSEventDivision;
			nameDescr = division.getDivisionName();
			price = division.getRegistrationPrice();
			currency = division.getRegistrationPriceCurrency();

			int registrationMax = division.getRegistrationMax();
			// A division maximum of 0 uses the max-empty text. Otherwise the maximum is
			// substituted into the value text.
			descr = registrationMax==0? 
						ISLocalization.Localize("event_reg_prices_item_max_empty")
						: ISLocalization.LocalizeAndReplace("event_reg_prices_item_max_value", registrationMax);

			// When charging is delayed, its note is appended after a comma.
			if(division.getRegistrationIsChargeDelayed())
				descr += ", "+ISLocalization.Localize("event_reg_prices_item_charge_delayed");
		}

		//Add Extra
		priceDescr = price==0? 
						ISLocalization.Localize("event_reg_prices_item_price_empty")
						: ISLocalization.FormatPrice(price, currency);

		//Set UI
		m_name.setText(nameDescr);
		m_price.setText(priceDescr);

		if(m_description!=null)
			m_description.setText(descr);

		setSelected();
	}

	public override BSObject getItem(){ return __item; }
}
