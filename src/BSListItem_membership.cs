/*
 * Fills a registration row from a BSRegistrationObjectLight. setItem works out the image source,
 * title, organization line, registration date line and early-bird badge, then applies them to the
 * UI at the end. Memberships load the organizer image by organization id and omit the event dates.
 * Other items load the competition image by their own id.
 */
using UnityEngine;

public class BSListItem_membership : BSListItem 
{
	public const string PREFAB_NAME = "list_item_membership";

	//Img
	public BSImg m_orgImg;

	//Labels
	public BSText m_orgName;
	public BSText m_name;
	public BSText m_dates;
	public GameObject m_discount;

	//Actions
	protected BSRegistrationObjectLight __item;

	public override void setItem<T>(T _object)
	{
		base.setItem(_object);

		__item = _object as BSRegistrationObjectLight;

		//Find other informations for Registration object
		string subEntityId = __item.getId();
		BSImg.S3Entity subEntity = BSImg.S3Entity.competition;
		string orgID = __item.getIdOrganization();
		string orgName = __item.getName();
		// Starts as the organization name. For non-membership items with valid dates, ", " and the
		// formatted date interval are appended below.
		string orgNameDescr = BSApp.GetObjectName("organization:"+orgID);
		string registrationDatesDescr = "";
		bool discount = false;

		//TEST
		if(__item.isTest())
			orgName = "[TEST] "+orgName;

		//specific to Memberships
		if(__item.isMembership())
		{
			subEntityId = orgID;
			subEntity = BSImg.S3Entity.organizer;
		}
		BSDelegationRegistrationRules.RegistrationStatus regStatus = __item.getRegistrationStatus();
		// notactivated and closed leave the date line empty. notopened shows the start date with
		// the not-opened text. Every other status shows the end date with the opened text.
		switch(regStatus)
		{
		case BSDelegationRegistrationRules.RegistrationStatus.notactivated:
		case BSDelegationRegistrationRules.RegistrationStatus.closed:
			break;

		default:
			System.DateTime regDate = (regStatus==BSDelegationRegistrationRules.RegistrationStatus.notopened)?
				__item.getRegistrationDateStart()
				: __item.getRegistrationDateEnd();
			registrationDatesDescr = ISLocalization.LocalizeAndReplace(
					(regStatus==BSDelegationRegistrationRules.RegistrationStatus.notopened)?
						"stact_event_home_registration_notopened"
						: "stact_event_home_registration_opened",
					BSDateTime.FormatDate(regDate)
			);
			break;
		}

		//Check Discount price
		discount = __item.findActiveEarlyBirdDiscount()!=null;

		//Hide Dates in case of Membership
		if(!__item.isMembership() && __item.datesAreValid())
			orgNameDescr += ", "+BSDateTime.FormatDateInterval(__item.getDateStart(), __item.getDateEnd(), true);
		m_discount.SetActive(discount);

		//Set UI
		m_orgImg.loadFromS3(
			subEntityId, BSImg.S3Image.profile, subEntity,
			null, false, true);
		m_orgName.setText(orgNameDescr);
		m_name.setText(orgName);
		m_dates.setText(registrationDatesDescr);
	}

	public override BSObject getItem(){ return __item; }
}
