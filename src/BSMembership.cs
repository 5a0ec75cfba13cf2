/*
 * Holds a membership's settings, its registration rules and its types, read from the "divisions"
 * JSON array, and moves them between JSON, form value dictionaries and typed getters. Start and
 * end dates are stored as strings and parsed on each call, while the registration open and close
 * dates and the currency come from the embedded rules object. Types are sorted by sort order on
 * load. Each getTypes call first copies the rules' currency onto every type's price, so findType
 * and getFormFieldsForType see the current currency.
 */
using System;
using System.Collections.Generic;

//! Registration form types and info
public class BSMembership : BSObject
{
	public const string OBJECT_TYPE = "Membership";
	
	protected string __idOrganization = "";
	
	//! Settings
	protected bool __isOpen;
	protected bool __isTest;
	protected string __name = "";
	protected string __dateStartStr;
	protected string __dateEndStr;
	protected string __infoWebUrl = "";
	protected string __infoWhere = "";
	protected string __infoWhen = "";
	protected string __infoRestrictions = "";
	protected string __infoMore = "";
	
	//! Registration
	protected BSDelegationRegistrationRules __regInfo = new BSDelegationRegistrationRules();
	
	//! List of types
	protected List<BSMembershipType> __types = new List<BSMembershipType>();
	
	public BSMembership() {}
	public BSMembership(string _idOrg) { __idOrganization = _idOrg; }
	/// <summary>
	/// Field initializers run before the base constructor, so __regInfo and __types already exist
	/// when base(_json) calls initFromJSON.
	/// </summary>
	public BSMembership(JSONObject _json) : base(_json) {}
	
	public override string getObjectType() { return OBJECT_TYPE; }
	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
		__idOrganization = ISAWS.GetValueFromJSON(_json, "id_organization", "");
		__name = ISAWS.GetValueFromJSON(_json, "name", "");
		__isOpen = ISAWS.GetValueFromJSONToInt(_json, "is_open", 0) == 1;
		__isTest = ISAWS.GetValueFromJSONToInt(_json, "is_test", 0) == 1;
		__dateStartStr = ISAWS.GetValueFromJSON(_json, "date_start", "");
		__dateEndStr = ISAWS.GetValueFromJSON(_json, "date_end", "");
		// The rules object reads its own keys from the same flat JSON object, not from a nested
		// field.
		__regInfo.initFromJSON(_json);
		__infoWebUrl = ISAWS.GetValueFromJSON(_json, "info_web_url", "");
		__infoWhen = ISAWS.GetValueFromJSON(_json, "info_when", "");
		__infoWhere = ISAWS.GetValueFromJSON(_json, "info_where", "");
		__infoRestrictions = ISAWS.GetValueFromJSON(_json, "info_restrictions", "");
		__infoMore = ISAWS.GetValueFromJSON(_json, "info_more", "");
		// Cleared first so a repeated load replaces the types. A missing field, or one with no
		// list, leaves the list empty.
		__types.Clear();
		if(_json.HasField("divisions"))
		{
			List<JSONObject> jDivisions = _json.GetField("divisions").list;
			if(jDivisions != null)
			{
				for(int i=0; i<jDivisions.Count; ++i)
				{
					// Each type gets a back reference to this membership.
					BSMembershipType type = new BSMembershipType(this, jDivisions[i]);
					__types.Add(type);
				}
				__types.Sort(delegate(BSMembershipType _a, BSMembershipType _b) {
					return _a.CompareTo(_b);
				});
			}
		}
	}
	
	public override Dictionary<string, string> getValues()
	{
		var values = base.getValues();
		// The rules add their keys to the same dictionary. The keys added below must not already
		// be present, since Dictionary.Add throws on a duplicate key.
		values = __regInfo.getValues(values);
		values.Add("name", __name);
		values.Add("is_test", __isTest ? "1" : "0");
		values.Add("is_open", __isOpen ? "1" : "0");
		values.Add("id_organization", __idOrganization);
		values.Add("date_start", __dateStartStr);
		values.Add("date_end", __dateEndStr);
		values.Add("info_web_url", __infoWebUrl);
		values.Add("info_where", __infoWhere);
		values.Add("info_when", __infoWhen);
		values.Add("info_restrictions", __infoRestrictions);
		values.Add("info_more", __infoMore);
		return values;
	}
	/// <summary>
	/// Only keys present in the dictionary are applied, so a partial form update leaves the other
	/// fields unchanged. The flags become true only for the exact string "1".
	/// </summary>
	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);
		if(_values.ContainsKey("name"))					{ __name = _values["name"]; }
		if(_values.ContainsKey("is_open"))				{ __isOpen = _values["is_open"] == "1"; }
		if(_values.ContainsKey("is_test"))				{ __isTest = _values["is_test"] == "1"; }
		if(_values.ContainsKey("id_organization"))		{ __idOrganization = _values["id_organization"]; }
		if(_values.ContainsKey("date_start"))			{ __dateStartStr = _values["date_start"]; }
		if(_values.ContainsKey("date_end"))				{ __dateEndStr = _values["date_end"]; }
		__regInfo.setValues(_values);
		if(_values.ContainsKey("info_web_url"))			{ __infoWebUrl = _values["info_web_url"]; }
		if(_values.ContainsKey("info_where"))			{ __infoWhere = _values["info_where"]; }
		if(_values.ContainsKey("info_when"))			{ __infoWhen = _values["info_when"]; }
		if(_values.ContainsKey("info_restrictions"))	{ __infoRestrictions = _values["info_restrictions"]; }
		if(_values.ContainsKey("info_more"))			{ __infoMore = _values["info_more"]; }
	}
	//! Get object names needed to avoid error
	public override List<string> getObjectNamesNeeded()
	{
		List<string> names = new List<string>();
		// A membership with no organization id needs nothing; otherwise it needs the
		// "organization:<id>" entry.
		if(!ISString.IsEmpty(__idOrganization))
			names.Add("organization:" + __idOrganization);
		return names;
	}
	
	//! Properties
	public bool getIsTest() { return __isTest; }
	public string getName() { return __name; }
	public string getOrganizationId() { return __idOrganization; }
	public void setOrganizationId(string _id) { __idOrganization = _id; }
	/// <summary>
	/// Parsed from the stored string on every call, so a date changed by setValues shows up
	/// immediately.
	/// </summary>
	public DateTime getDateStart() { return ISString.ParseDate(__dateStartStr); }
	public DateTime getDateEnd() { return ISString.ParseDate(__dateEndStr); }
	public DateTime getDateOpen() { return __regInfo.getRegistrationDateStart(); }
	public DateTime getDateClose() { return __regInfo.getRegistrationDateEnd(); }
	
	//! Find form fields for a type
	public BSDelegationRegistrationFormFields getFormFieldsForType(string _id)
	{
		BSMembershipType type = findType(_id);
		if(type != null)
		{
			return type.getFormFields();
		}
		return null;
	}
	
	//! Find a type (division) by id
	public BSMembershipType findType(string _id)
	{
		List<BSMembershipType> types = getTypes();
		for(int i=0; i<types.Count; ++i)
		{
			if(types[i].getId() == _id)
				return types[i];
		}
		return null;
	}
	public List<BSMembershipType> getTypes()
	{
		populateTypes();
		return __types;
	}
	/// <summary>
	/// Copies the rules' currency onto every type's price. It runs on each getTypes call, so types
	/// follow any later change to the rules.
	/// </summary>
	protected void populateTypes()
	{
		// Fill currency
		string currency = __regInfo.getCurrency();
		for(var i=0; i<__types.Count; ++i)
		{
			__types[i].setRegistrationPriceCurrency(currency);
		}
	}
	
	//! Sorting on organization, then latest registration opening first
	public int CompareTo(BSMembership _bItem)
	{
		// A null argument sorts before this item.
		if(_bItem == null)
		{
			return 1;
		}
		
		string orgId = getOrganizationId();
		string bOrgId = _bItem.getOrganizationId();
		// Within one organization, the later opening date comes first because the operands are
		// swapped. If this item opens 1 March and the other opens 1 April, bOpen.CompareTo(open)
		// is positive and this item sorts after the other.
		if(orgId == bOrgId)
		{
			DateTime open = getDateOpen();
			DateTime bOpen = _bItem.getDateOpen();
			return bOpen.CompareTo(open);
		}
		else
		{
			// Different organizations sort by comparing their id strings.
			return orgId.CompareTo(bOrgId);
		}
	}

	public string formatDateInterval()
	{
		string res = "";
		// Test memberships get an empty interval string.
		if(!getIsTest())
		{
			DateTime start = getDateStart();
			DateTime end = getDateEnd();
			res = BSDateTime.FormatDateInterval(start, end, true);
		}
		return res;
	}
	/// <summary>
	/// Returns 2 for a test membership or once the start date is reached, 5 once the end date has
	/// passed, and 1 before the start. The end check runs before the start check, so an ended
	/// non-test membership reports 5. A test membership reports 2 whatever its dates.
	/// </summary>
	public int getStatus()
	{
		if(__isTest)
			return 2;
		
		DateTime now = BSAppConfig.Now();
		if(getDateEnd() < now)
			return 5;
		else if(now >= getDateStart())
			return 2;
		else
			return 1;
	}
	public bool isOver()	{ return getStatus() == 5; }
	public string getWebUrl()	{ return __infoWebUrl; }
	public bool hasInfo()
	{
		// True when any of the four text fields is non-empty; the web url is not counted.
		return !ISString.IsEmpty(__infoWhere) || !ISString.IsEmpty(__infoWhen) || !ISString.IsEmpty(__infoRestrictions) || !ISString.IsEmpty(__infoMore);
	}
	public string getInfoWhere() { return __infoWhere; }
	public string getInfoWhen() { return __infoWhen; }
	public string getInfoRestrictions() { return __infoRestrictions; }
	public string getInfoMore() { return __infoMore; }
	
	//! Is the membership private (not open)
	public bool getIsPrivate()	{ return !__isOpen; }
	//! Registration status
	public BSDelegationRegistrationRules.RegistrationStatus getRegistrationStatus() { return __regInfo.getRegistrationStatus(); }


}
