/*
 * Models event and membership registrations loaded from JSON. BSRegistrationObjectLight carries
 * the basic data: type, activation, event and registration dates, info texts and discounts. From
 * these it derives the registration status by comparing the parsed dates with BSAppConfig.Now.
 * BSRegistrationObject extends it with the list of purchasable BSRegistrationItem entries,
 * required memberships, early-bird and transponder pricing, and the terms text. It hands its
 * currency down to each item it creates. Each item reports its price, capacity and which extra
 * form fields or choices a registrant must fill in. BSRegistrationRequiredMembership is a small
 * named entry listed by the full object.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Full registration record. It rebuilds its items and required memberships from JSON on each load,
/// after the base has read the light fields.
/// </summary>
public class BSRegistrationObject : BSRegistrationObjectLight
{
	public const string OBJECT_TYPE = "RegistrationObject";

	// Members
	protected List<BSRegistrationItem> __items = new List<BSRegistrationItem>();
	protected List<BSRegistrationRequiredMembership> __requiredMemberships = new List<BSRegistrationRequiredMembership>();

	protected int __earlyBirdId = 0;
	protected int __earlyBirdDiscount = 0;
	protected float __transponderPrice = 0f;
	protected string __currency = "usd";
	protected string __rulebookURL = "";
	protected string __rulebookLabel = "";
	protected string __earlyBirdDateEnd = "";
	protected string __regTerms = "";
	// Methods

	public BSRegistrationObject()
	{
	}

	public BSRegistrationObject(JSONObject _json) : base(_json)
	{
	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		// Read before the divisions loop, because each item created there is given this currency.
		// Items do not read a currency from their own JSON.
		__currency = ISAWS.GetValueFromJSON(_json, "currency", "usd");

		__rulebookURL = ISAWS.GetValueFromJSON(_json, "info_rulebook_fileurl", "");
		__rulebookLabel = ISAWS.GetValueFromJSON(_json, "info_rulebook_label", "");
		
		__earlyBirdId = ISAWS.GetValueFromJSONToInt(_json, "early_bird_id", 0);
		__earlyBirdDiscount = ISAWS.GetValueFromJSONToInt(_json, "early_bird_discount", 0);
		__earlyBirdDateEnd = ISAWS.GetValueFromJSON(_json, "early_bird_end", "");
		__transponderPrice = ISAWS.GetValueFromJSONToFloat(_json, "transponder_price", 0);
		__regTerms = ISAWS.GetValueFromJSON(_json, "reg_terms", "");

		// Clearing first means a second initFromJSON replaces the items rather than appending
		// duplicates. A missing or non-list "divisions" field leaves the list empty.
		__items.Clear();
		if (_json.HasField("divisions"))
		{
			List<JSONObject> l = _json.GetField("divisions").list;
			if (l != null)
			{
				for (int i = 0; i < l.Count; ++i)
				{
					BSRegistrationItem d = new BSRegistrationItem(l[i]);
					d.setCurrency(__currency); // need the currency set properly
					__items.Add(d);
				}
			}
		}

		// Built the same way as the items: cleared, then filled in array order from
		// "required_memberships".
		__requiredMemberships.Clear();
		if (_json.HasField("required_memberships"))
		{
			List<JSONObject> l = _json.GetField("required_memberships").list;
			if (l != null)
			{
				for (int i = 0; i < l.Count; ++i)
				{
					BSRegistrationRequiredMembership m = new BSRegistrationRequiredMembership(l[i]);
					__requiredMemberships.Add(m);
				}
			}
		}
	}

	/// <summary>
	/// Linear search by id that returns the first match, or null when no item has that id.
	/// </summary>
	public BSRegistrationItem findItem(string _id)
	{
		for (int i = 0; i < __items.Count; ++i)
		{
			if (__items[i].getId() == _id) return __items[i];
		}
		return null;
	}

	/// <summary>
	/// With no filter this returns the internal list itself, so changes made by the caller alter
	/// this object. With a filter, the result keeps the __items order and skips ids that match no
	/// item.
	/// </summary>
	public List<BSRegistrationItem> getItems(List<string> _filter = null)
	{
		if (_filter == null) return __items;

		List<BSRegistrationItem> l = new List<BSRegistrationItem>();

		for (int i = 0; i < __items.Count; ++i)
		{
			if (_filter.Contains(__items[i].getId())) l.Add(__items[i]);
		}

		return l;
	}

	/// <summary>
	/// Maps membership id to name. When two entries share an id, the first one's name wins and
	/// later ones are dropped.
	/// </summary>
	public Dictionary<string, string> getRequiredMemberships()
	{
		Dictionary<string, string> r = new Dictionary<string, string>();

		for (int i = 0; i < __requiredMemberships.Count; ++i)
		{
			string id = __requiredMemberships[i].getId();
			if (!r.ContainsKey(id))
			{
				r.Add(id, __requiredMemberships[i].getName());
			}
		}

		return r;
	}

	/// <summary>
	/// Returns the default DateTime when there is no early bird (id 0 or less).
	/// </summary>
	public System.DateTime getEarlyBirdEnd()
	{
		System.DateTime ret = new System.DateTime();

		if (__earlyBirdId > 0)
		{
			ret = ISString.ParseDate(__earlyBirdDateEnd);
			// An end date that is empty or cannot be parsed compares equal to the default
			// DateTime; the registration end date is then used instead. Example: early_bird_id 3
			// with early_bird_end "" gives the reg_date_end value.
			if (ret == new System.DateTime()) ret = getRegistrationDateEnd();
		}

		return ret;
	}

	public bool hasTransponderPrice()
	{
		return __transponderPrice > 0f;
	}

	public float getTransponderPrice()
	{
		return __transponderPrice;
	}

	public override string getObjectType()
	{
		return OBJECT_TYPE;
	}

	public bool needRegTermsAndUse()
	{
		return !ISString.IsEmpty(__regTerms);
	}

	/// <summary>
	/// Fills the terms template by plain text replacement of each bracketed placeholder, and stamps
	/// [today] with the current local date. Placeholders that are not listed stay as written.
	/// </summary>
	public string getTermsAndUse(BSUser _user)
	{
		return __regTerms.Replace("[fullname]", _user.getName())
					    .Replace("[birthdate]", _user.getBirthdate())
					    .Replace("[address]", _user.getAddressValue())
					    .Replace("[phone]", _user.getPhoneNumber(false))
					    .Replace("[email]", _user.getEmail())
					    .Replace("[parent]", _user.getEmergencyContact())
					    .Replace("[today]", ISString.DateToString(System.DateTime.Now, false, false, false));
	}


}




/// <summary>
/// One purchasable registration option: prices, capacity, participant role flags, and the extra
/// form fields or choices required to register.
/// </summary>
public class BSRegistrationItem : BSObject
{
	public const int BIB_ALGO_NONE = 0;
	public const int BIB_ALGO_PREFERRED = 1;

	public const string OBJECT_TYPE = "RegistrationItem";

	// Members
	protected string __name = "";
	protected string __idDivision = "";
	protected string __idSport = "";
	protected int __slotTaken = 0;
	/// <summary>
	/// 0 means no capacity limit; see isSoldOut.
	/// </summary>
	protected int __slotMax = 0;
	protected float __priceOriginal = 0f;
	protected float __priceFinal = 0f;
	protected float __serviceFee = 0f;
	protected bool __isDelayed = false;
	protected bool __isCompetitor = false;
	protected bool __isCredentials = false;
	protected bool __isFan = false;
	protected string __currency = "";

	protected bool __formTShirt = false;
	protected bool __formDisability = false;
	protected bool __formAddress = false;
	protected bool __formEmergency = false;
	protected bool __formSponsors = false;
	protected bool __formBikebrand = false;
	protected bool __formTransponder = false;

	protected Dictionary<string, string> __needRegion;
	protected Dictionary<string, string> __needDivision;
	protected List<string> __needCrew;
	protected bool __needTeamGroup = false;

	protected int __bibAlgo = BIB_ALGO_NONE;
	protected int __bibMax = 0;


	// Methods

	public BSRegistrationItem() : base() { }


	public BSRegistrationItem(JSONObject _json) : base(_json) { }

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		__name = ISAWS.GetValueFromJSON(_json, "name", "");
		__idDivision = ISAWS.GetValueFromJSON(_json, "id_division", "");
		__idSport = ISAWS.GetValueFromJSON(_json, "id_sport", "");

		__slotTaken = ISAWS.GetValueFromJSONToInt(_json, "slot_taken", 0);
		__slotMax = ISAWS.GetValueFromJSONToInt(_json, "slot_max", 0);
		__priceOriginal = ISAWS.GetValueFromJSONToFloat(_json, "price_original", 0f);
		__priceFinal = ISAWS.GetValueFromJSONToFloat(_json, "price_final", 0f);
		__serviceFee = ISAWS.GetValueFromJSONToFloat(_json, "service_fee", 0f);

		__isDelayed = ISAWS.GetValueFromJSONToInt(_json, "is_charge_delayed", 0) == 1;
		__isCompetitor = ISAWS.GetValueFromJSONToInt(_json, "is_competitor", 0) == 1;
		__isCredentials = ISAWS.GetValueFromJSONToInt(_json, "is_credentials", 0) == 1;
		__isFan = ISAWS.GetValueFromJSONToInt(_json, "is_fan", 0) == 1;

		// Form flags are true only for the text "true" in any letter case. Other values, including
		// "1", count as false.
		__formTShirt = ISAWS.GetValueFromJSON(_json, "form_tshirt", "").ToLower() == "true";
		__formDisability = ISAWS.GetValueFromJSON(_json, "form_disability", "").ToLower() == "true";
		__formAddress = ISAWS.GetValueFromJSON(_json, "form_address", "").ToLower() == "true";
		__formEmergency = ISAWS.GetValueFromJSON(_json, "form_emergency", "").ToLower() == "true";
		__formSponsors = ISAWS.GetValueFromJSON(_json, "form_sponsors", "").ToLower() == "true";

		__formBikebrand = ISAWS.GetValueFromJSON(_json, "form_bikebrand", "").ToLower() == "true";
		__formTransponder = ISAWS.GetValueFromJSON(_json, "form_transponder", "").ToLower() == "true";

		// The region and division choices are decoded as dictionaries using ']' and '[' as
		// delimiters, and the crew choices with the default list format. The need* checks below
		// treat an empty result as "not required".
		__needRegion = ISString.DeserializeDictionary(ISAWS.GetValueFromJSON(_json, "need_region", ""), ']', '[');
		__needDivision = ISString.DeserializeDictionary(ISAWS.GetValueFromJSON(_json, "need_division", ""), ']', '[');
		__needCrew = ISString.DeserializeList(ISAWS.GetValueFromJSON(_json, "need_crew", ""));
		__needTeamGroup = ISAWS.GetValueFromJSON(_json, "need_teamgroup", "").ToLower() == "true";


		// Only BIB_ALGO_PREFERRED makes needRegBIBNumber true; any other value, including an
		// unknown one, means no bib entry is asked for.
		__bibAlgo = ISAWS.GetValueFromJSONToInt(_json, "bib_creation_algo", BIB_ALGO_NONE);
		__bibMax = ISAWS.GetValueFromJSONToInt(_json, "bib_max", 0);
	}


	public void setCurrency(string _currency) { __currency = _currency; }
	public string getCurrency() { return __currency; }

	public string getName() { return __name; }

	public int getRegistrationMax() { return __slotMax; }
	public int getNbParticipants() { return __slotTaken; }

	public float getPriceOriginal() { return __priceOriginal; }
	public float getPriceFinal() { return __priceFinal; }

	/// <summary>
	/// True only when the final price is strictly below the original. A final price above the
	/// original is not reported as a discount.
	/// </summary>
	public bool hasDiscount()
	{
		return getPriceFinal() < getPriceOriginal();
	}

	/// <summary>
	/// A maximum of 0 or less means unlimited, so the item is never sold out. Example: max 50 with
	/// 50 taken is sold out; 49 taken is not.
	/// </summary>
	public bool isSoldOut()
	{
		int max = getRegistrationMax();

		return max > 0 && getNbParticipants() >= max;
	}

	public bool isChargeDelayed() { return __isDelayed; }

	public bool isCompetitor() { return __isCompetitor; }
	public bool isCredentials() { return __isCredentials; }
	public bool isFan() { return __isFan; }


	/// <summary>
	/// Both the division code and the sport id must be non-empty before getAgeClass and getSport
	/// are meaningful.
	/// </summary>
	public bool hasAgeClassAndSport()
	{
		return !ISString.IsEmpty(__idDivision) && !ISString.IsEmpty(__idSport);
	}

	public BSAgeClass getAgeClass()
	{
		return BSAgeClass.CreateFromCode(__idDivision);
	}

	public BSApp.Sport getSport()
	{
		return BSApp.StringToSport(__idSport);
	}

	public bool userMatches(BSUser _user)
	{
		return true;
	}

	public override string getObjectType()
	{
		return OBJECT_TYPE;
	}


	// REQUIRED INFORMATION

	public bool needFormTShirt() { return __formTShirt; }
	public bool needFormAddress() { return __formAddress; }
	public bool needFormEmergency() { return __formEmergency; }
	public bool needFormSponsors() { return __formSponsors; }
	public bool needFormBikeBrand() { return __formBikebrand; }
	public bool needFormTransponder() { return __formTransponder; }

	/// <summary>
	/// Required only when the decoded region choices exist and hold at least one entry.
	/// needRegDivision and needRegCrew follow the same rule.
	/// </summary>
	public bool needRegRegion()
	{
		if (__needRegion == null) return false;
		if (__needRegion.Count == 0) return false;

		return true;
	}
	public bool needRegDivision()
	{
		if (__needDivision == null) return false;
		if (__needDivision.Count == 0) return false;

		return true;
	}
	public bool needRegCrew()
	{
		if (__needCrew == null) return false;
		if (__needCrew.Count == 0) return false;

		return true;
	}
	public bool needRegTeamGroup() { return __needTeamGroup; }
	public bool needRegBIBNumber() { return __bibAlgo == BIB_ALGO_PREFERRED; }
	public int getBibMax() { return __bibMax; }



	/// <summary>
	/// Returns the stored dictionary itself, which may be null if the item was never loaded from
	/// JSON.
	/// </summary>
	public Dictionary<string, string> getOptionsForRegion()
	{
		return __needRegion;
	}

	public Dictionary<string, string> getOptionsForDivision()
	{
		return __needDivision;
	}

	public List<string> getCrewOptions()
	{
		return __needCrew;
	}


}

/// <summary>
/// Basic registration data shared by event and membership registrations: dates as raw strings,
/// activation, info texts and discounts. Dates are parsed on each call rather than cached.
/// </summary>
public class BSRegistrationObjectLight : BSObject
{
	public const string OBJECT_TYPE = "RegistrationObjectLight";
	public const string TYPE_EVENT = "0";
	public const string TYPE_MEMBERSHIP = "1";

	// Members
	protected bool __isActivated = false;
	protected bool __isTest = false;
	protected string __type = TYPE_EVENT;
	protected string __name = "";
	protected string __idOrganization = "";
	protected string __dateStartStr;
	protected string __dateEndStr;
	protected string __regDateStartStr;
	protected string __regDateEndStr;
	protected int __regMultiDivDiscount = 0;
	protected string __infoWebUrl = "";
	protected string __infoWhere = "";
	protected string __infoWhen = "";
	protected string __infoRestrictions = "";
	protected string __infoMore = "";

	protected List<BSEventRegDiscount> __discounts = new List<BSEventRegDiscount>();

	// Methods

	public BSRegistrationObjectLight() : base() { }

	public BSRegistrationObjectLight(JSONObject _json) : base(_json) { }

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		// A missing type becomes "", which isMembership treats as an event, unlike the field's
		// TYPE_EVENT initializer.
		__type = ISAWS.GetValueFromJSON(_json, "type", "");
		__isTest = ISAWS.GetValueFromJSONToInt(_json, "is_test", 0) == 1;
		__isActivated = ISAWS.GetValueFromJSONToInt(_json, "reg_activated", 0) == 1;
		__name = ISAWS.GetValueFromJSON(_json, "name", "");
		__idOrganization = ISAWS.GetValueFromJSON(_json, "id_organization", "");

		__dateStartStr = ISAWS.GetValueFromJSON(_json, "date_start", "");
		__dateEndStr = ISAWS.GetValueFromJSON(_json, "date_end", "");
		__regDateStartStr = ISAWS.GetValueFromJSON(_json, "reg_date_start", "");
		__regDateEndStr = ISAWS.GetValueFromJSON(_json, "reg_date_end", "");

		__regMultiDivDiscount = ISAWS.GetValueFromJSONToInt(_json, "reg_discount_multidiv", 0);

		__infoWebUrl = ISAWS.GetValueFromJSON(_json, "info_web_url", "");
		__infoWhen = ISAWS.GetValueFromJSON(_json, "info_when", "");
		__infoWhere = ISAWS.GetValueFromJSON(_json, "info_where", "");
		__infoRestrictions = ISAWS.GetValueFromJSON(_json, "info_restrictions", "");
		__infoMore = ISAWS.GetValueFromJSON(_json, "info_more", "");

		// Discounts are rebuilt on each load. Their end-date limit is applied later by
		// populateDiscounts, not here.
		__discounts.Clear();
		if (_json.HasField("discounts"))
		{
			List<JSONObject> l = _json.GetField("discounts").list;
			if (l != null)
			{
				for (int i = 0; i < l.Count; ++i)
				{
					BSEventRegDiscount d = new BSEventRegDiscount(l[i]);
					__discounts.Add(d);
				}
			}
		}
	}

	public override string getObjectType()
	{
		return OBJECT_TYPE;
	}

	public bool isTest() { return __isTest; }

	public bool hasMultiDivDiscount() { return __regMultiDivDiscount > 0; }
	public int getMultiDivDiscount() { return __regMultiDivDiscount; }

	public bool isMembership()
	{
		return __type == TYPE_MEMBERSHIP;
	}

	public string getType() // staging purposes
	{
		return __type;
	}

	public string getIdOrganization()
	{
		return __idOrganization;
	}

	public string getName()
	{
		return __name;
	}

	/// <summary>
	/// Asks for the owning organization's name using the same "organization:" key prefix that
	/// profile loading writes into the name cache.
	/// </summary>
	public override List<string> getObjectNamesNeeded()
	{
		List<string> l = base.getObjectNamesNeeded();

		l.Add("organization:" + __idOrganization);

		return l;
	}

	/// <summary>
	/// Checks activation first, so an inactive registration reports notactivated whatever its
	/// dates. Otherwise the current app time is placed against the parsed registration window.
	/// </summary>
	public BSDelegationRegistrationRules.RegistrationStatus getRegistrationStatus()
	{
		if (!__isActivated)
		{
			return BSDelegationRegistrationRules.RegistrationStatus.notactivated;
		}

		System.DateTime timeNow = BSAppConfig.Now();

		System.DateTime dateStart = getRegistrationDateStart();
		System.DateTime dateEnd = getRegistrationDateEnd();

		// Both bounds are inclusive: a time exactly equal to the start or the end is still opened.
		// Unparsable dates compare as the default DateTime.
		if (timeNow < dateStart) return BSDelegationRegistrationRules.RegistrationStatus.notopened;
		if (timeNow > dateEnd) return BSDelegationRegistrationRules.RegistrationStatus.closed;

		return BSDelegationRegistrationRules.RegistrationStatus.opened;
	}

	/// <summary>
	/// True while registration is upcoming or running; false once closed or when not activated.
	/// </summary>
	public bool hasRegistrations()
	{
		BSDelegationRegistrationRules.RegistrationStatus rs = getRegistrationStatus();

		return rs == BSDelegationRegistrationRules.RegistrationStatus.notopened ||
				rs == BSDelegationRegistrationRules.RegistrationStatus.opened;
	}

	public System.DateTime getRegistrationDateStart()
	{
		return ISString.ParseDate(__regDateStartStr);
	}

	public System.DateTime getRegistrationDateEnd()
	{
		return ISString.ParseDate(__regDateEndStr);
	}
    
    public System.DateTime getDateStart()
    {
        return ISString.ParseDate(__dateStartStr);
    }

    public System.DateTime getDateEnd()
    {
        return ISString.ParseDate(__dateEndStr);
    }

    /// <summary>
    /// Only the event start date is checked; an unparsable or empty date_start compares equal to
    /// the default DateTime and gives false.
    /// </summary>
    public bool datesAreValid()
    {
        return getDateStart() != new System.DateTime();
    }

	/// <summary>
	/// Applies the registration end date as each discount's end limit before returning the internal
	/// list, so callers always see limits matching the current __regDateEndStr.
	/// </summary>
	public List<BSEventRegDiscount> getRegistrationDiscounts()
	{
		populateDiscounts();
		return __discounts;
	}

	protected void populateDiscounts()
	{
		for (int k = 0; k < __discounts.Count; ++k)
		{
			__discounts[k].setDateEndLimit(__regDateEndStr);
		}
	}

	/// <summary>
	/// Returns the first discount active at the current app time, in the order received, or null
	/// when none is active.
	/// </summary>
	public BSEventRegDiscount findActiveEarlyBirdDiscount()
	{
		System.DateTime timeNow = BSAppConfig.Now();

		List<BSEventRegDiscount> l = getRegistrationDiscounts();

		for (int i = 0; i < l.Count; ++i)
		{
			if (l[i].isActive(timeNow))
			{
				return l[i];
			}

		}

		return null;
	}

	public string getWebUrl()
	{
		return __infoWebUrl;
	}

	public bool isActivated()
	{
		return __isActivated;
	}


	/// <summary>
	/// The web URL is not counted; only the four info texts decide whether there is info to show.
	/// </summary>
	public bool hasInfo()
	{
		return !ISString.IsEmpty(__infoWhere) || !ISString.IsEmpty(__infoWhen) || !ISString.IsEmpty(__infoRestrictions) || !ISString.IsEmpty(__infoMore);
	}

	public string getInfoWhere()
	{
		return __infoWhere;
	}

	public string getInfoWhen()
	{
		return __infoWhen;
	}

	public string getInfoRestrictions()
	{
		return __infoRestrictions;
	}

	public string getInfoMore()
	{
		return __infoMore;
	}
}

/// <summary>
/// A membership that must be held before registering. It carries a name, a type id and name, and a
/// registration link.
/// </summary>
public class BSRegistrationRequiredMembership : BSObject
{
	public const string OBJECT_TYPE = "RegistrationRequiredMembership";

	// Members
	protected int __idType = 0;
	protected string __name = "";
	protected string __nameType = "";
	protected string __url = "";

	// Methods
	public BSRegistrationRequiredMembership() : base() { }

	public BSRegistrationRequiredMembership(JSONObject _json) : base(_json) { }

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		__name = ISAWS.GetValueFromJSON(_json, "name", "");
		__idType = ISAWS.GetValueFromJSONToInt(_json, "type_id", 0);
		__nameType = ISAWS.GetValueFromJSON(_json, "type_name", "");
		__url = ISAWS.GetValueFromJSON(_json, "registration_link", "");
	}

	public string getName() { return __name; }

	public override string getObjectType()
	{
		return OBJECT_TYPE;
	}
}
