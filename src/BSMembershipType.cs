/*
 * Describes one type (division) inside a membership: its name, link, flags and participant count,
 * plus an embedded price and a form fields object that read and write their own keys. It moves
 * data between JSON, form dictionaries and getters, and it orders itself by sort order. The back
 * reference to the owning membership is set only by the JSON constructor. The owning membership
 * overwrites the price's currency through setRegistrationPriceCurrency.
 */
using System;
using System.Collections.Generic;

//! Membership type (so a divisions)
public class BSMembershipType : BSObject
{
	public const string OBJECT_TYPE = "MembershipType";
	
	protected BSMembership __membership;
	protected string __idMembership = "";
	protected string __name = "";
	protected string __link = "";
	protected int __sortOrder;
	protected bool __isCompetitor;
	protected bool __isFan;
	protected bool __isCredentials;
	
	protected BSDelegationRegistrationItemPrice __regPrice = new BSDelegationRegistrationItemPrice();
	protected BSDelegationRegistrationFormFields __regFormFields = new BSDelegationRegistrationFormFields(false);
	
	protected int __nbParticipants;
	
	public BSMembershipType() {}
	public BSMembershipType(string _membership) { __idMembership = _membership; }
	/// <summary>
	/// Field initializers run before the base constructor, so __regPrice and __regFormFields exist
	/// when base(_json) calls initFromJSON. __membership is assigned only after parsing has
	/// finished.
	/// </summary>
	public BSMembershipType(BSMembership _membership, JSONObject _json) : base(_json) { __membership = _membership; }
	
	public override string getObjectType() { return OBJECT_TYPE; }
	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
		__idMembership = ISAWS.GetValueFromJSON(_json, "id_membership", "");
		__name = ISAWS.GetValueFromJSON(_json, "name", "");
		__link = ISAWS.GetValueFromJSON(_json, "registration_link", "");
		// sort_order and nb_participants are loaded only from JSON; getValues and setValues do not
		// carry them.
		__sortOrder = ISAWS.GetValueFromJSONToInt(_json, "sort_order", 0);
		__isCompetitor = ISAWS.GetValueFromJSONToInt(_json, "is_competitor", 0) == 1;
		__isFan = ISAWS.GetValueFromJSONToInt(_json, "is_fan", 0) == 1;
		__isCredentials = ISAWS.GetValueFromJSONToInt(_json, "is_credentials", 0) == 1;
		__nbParticipants = ISAWS.GetValueFromJSONToInt(_json, "nb_participants", 0);
		
		__regPrice.initFromJSON(_json);
		__regFormFields.initFromJSON(_json);
	}
	
	public override Dictionary<string, string> getValues()
	{
		var values = base.getValues();
		// The price and the form fields add their own keys first, then this type's keys follow.
		// Any repeated key would make Dictionary.Add throw.
		values = __regPrice.getValues(values);
		values = __regFormFields.getValues(values);
		values.Add("id_membership", __idMembership);
		values.Add("name", __name);
		values.Add("registration_link", __link);
		values.Add("is_competitor", __isCompetitor ? "1" : "0");
		values.Add("is_fan", __isFan ? "1" : "0");
		values.Add("is_credentials", __isCredentials ? "1" : "0");
		return values;
	}
	/// <summary>
	/// id_membership is exported by getValues but not read back here, so form values leave the
	/// owning membership id unchanged.
	/// </summary>
	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);
		if(_values.ContainsKey("name"))				{ __name = _values["name"]; }
		if(_values.ContainsKey("registration_link"))	{ __link = _values["registration_link"]; }
		if(_values.ContainsKey("is_competitor"))		{ __isCompetitor = _values["is_competitor"] == "1"; }
		if(_values.ContainsKey("is_fan"))			{ __isFan = _values["is_fan"] == "1"; }
		if(_values.ContainsKey("is_credentials"))	{ __isCredentials = _values["is_credentials"] == "1"; }
		__regPrice.setValues(_values);
		__regFormFields.setValues(_values);
	}
	
	//! Properties
	public BSMembership getMembership() { return __membership; }
	public string getIdMembership() { return __idMembership; }
	public string getName() { return __name; }
	public string getLink() { return __link; }
	public bool isCompetitor() { return __isCompetitor; }
	public bool isFan() { return __isFan; }
	public bool isCredentials() { return __isCredentials; }
	public int getPrice() { return __regPrice.getPrice(); }
	public string getCurrency() { return __regPrice.getCurrency(); }
	public int getSortOrder() { return __sortOrder; }
	public void setRegistrationPriceCurrency(string _currency)		{ __regPrice.setCurrency(_currency); }
	public void setRegistrationInfo(int _price, int _max)		{ __regPrice.setInfo(_price, _max, false); }
	public int getRegistrationMax() { return __regPrice.getMax(); }
	public int getNbParticipants() { return __nbParticipants; }
	public BSDelegationRegistrationFormFields getFormFields() { return __regFormFields; }

	//! Sorting on sort order
	public int CompareTo(BSMembershipType _bItem)
	{
		// A null argument sorts first; otherwise types sort by ascending sort order, so sort order
		// 1 comes before 3.
		if(_bItem == null)
		{
			return 1;
		}
		
		int sort = getSortOrder();
		int bSort = _bItem.getSortOrder();
		return sort.CompareTo(bSort);
	}
}
