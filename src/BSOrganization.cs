/*
 * Extends an entity with an organization's payment, email, currency, hierarchy and feature
 * settings, read from flat JSON fields and moved to and from form value dictionaries. Loading also
 * builds the event list and, when a "filters" field exists, registers a filter set with BSApp
 * under "organization:<id>". Only the editable settings pass through getValues and setValues.
 * Counts, hierarchy ids and the region, club and validated flags come from JSON alone. The next
 * event is held apart from the list and updated one candidate at a time.
 */
using System;
using System.Collections.Generic;

//! Organization entity
public class BSOrganization : BSEntity
{
	public const string OBJECT_TYPE = "Organization";
	
	protected int __nbMemberships;
	protected int __nbRegistrations;
	
	protected BSEvent __nextEvent;
	protected bool __isRegion;
	protected bool __isClub;
	protected bool __useMemberships;
	protected bool __useTours;
	protected bool __useRegistration;
	protected bool __isValidated;
	protected List<BSEvent> __events = new List<BSEvent>();
	
	//! Special
	protected string __stripeId = "";
	protected string __sendEmailFrom = "";
	protected string __sendEmailName = "";
	protected string __sendEmailCopyTo = "";
	protected string __defaultCurrency = "usd";
	protected string __regStyleBGColor = "";
	protected string __rootId = "";
	protected string __parentId = "";
	protected string __sports = "";
	
	public BSOrganization() {}
	public BSOrganization(JSONObject _json)
		: base(_json) {}
	public BSOrganization(string _handle, string _name, string _shortName,
		string _description = "", string _url = "", string _fb = "", string _tw = "", string _in = "", string _yt = "")
		: base(_handle, _name, _shortName, _description, _url, _fb, _tw, _in, _yt) {}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
		
		__stripeId = ISAWS.GetValueFromJSON(_json, "stripe_user_id", "");
		__sendEmailFrom = ISAWS.GetValueFromJSON(_json, "sendemail_from", "");
		__sendEmailName = ISAWS.GetValueFromJSON(_json, "sendemail_name", "");
		__sendEmailCopyTo = ISAWS.GetValueFromJSON(_json, "sendemail_copyto", "");
		// Currency is held upper-case. A missing field yields an empty string, which replaces the
		// initial "usd".
		__defaultCurrency = ISAWS.GetValueFromJSON(_json, "default_currency", "").ToUpper();
		__regStyleBGColor = ISAWS.GetValueFromJSON(_json, "reg_style_bgcolor", "");
		
		// Counts are supplied with the loaded data and are never written back by getValues.
		__nbMemberships = ISAWS.GetValueFromJSONToInt(_json, "nb_memberships", 0);
		__nbRegistrations = ISAWS.GetValueFromJSONToInt(_json, "nb_registrations", 0);
		__rootId = ISAWS.GetValueFromJSON(_json, "root_id", "");
		__parentId = ISAWS.GetValueFromJSON(_json, "parent_id", "");
		__isRegion = ISAWS.GetValueFromJSONToInt(_json, "is_region", 0) == 1;
		__isClub = ISAWS.GetValueFromJSONToInt(_json, "is_club", 0) == 1;
		__useMemberships = ISAWS.GetValueFromJSONToInt(_json, "use_memberships", 0) == 1;
		__useTours = ISAWS.GetValueFromJSONToInt(_json, "use_tours", 0) == 1;
		__useRegistration = ISAWS.GetValueFromJSONToInt(_json, "use_registration", 0) == 1;
		__isValidated = ISAWS.GetValueFromJSONToInt(_json, "is_validated", 0) == 1;
		__sports = ISAWS.GetValueFromJSON(_json, "sports", "");
		
		// Cleared before parsing so a reload replaces the events instead of appending them. Events
		// keep their JSON order.
		__events.Clear();
		if(_json.HasField("events"))
		{
			List<JSONObject> jEvents = _json.GetField("events").list;
			if(jEvents != null)
			{
				for(int i=0; i<jEvents.Count; ++i)
				{
					BSEvent event_ = new BSEvent(jEvents[i]);
					__events.Add(event_);
				}
			}
		}
		
		// Member filters
		if(_json.HasField("filters"))
		{
			BSStatsFilterValues finfo = new BSStatsFilterValues(_json.GetField("filters"));
			// Uses __id after base.initFromJSON has set it, so the filter key matches this
			// organization's id.
			BSApp.SetObjectFilters("organization:" + __id, finfo);
		}
	}
	
	//! Form values
	public override Dictionary<string, string> getValues()
	{
		var dico = base.getValues();
		dico.Add("sendemail_from", __sendEmailFrom);
		dico.Add("sendemail_name", __sendEmailName);
		dico.Add("sendemail_copyto", __sendEmailCopyTo);
		// Lower-cased for the form, and setValues upper-cases it again, so "EUR" becomes "eur" and
		// then "EUR".
		dico.Add("default_currency", __defaultCurrency.ToLower());
		dico.Add("reg_style_bgcolor", __regStyleBGColor);
		
		dico.Add("use_memberships", __useMemberships ? "1" : "0");
		dico.Add("use_tours", __useTours ? "1" : "0");
		dico.Add("use_registration", __useRegistration ? "1" : "0");
		dico.Add("sports", __sports);
		
		return dico;
	}
	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);
		if(_values.ContainsKey("sendemail_from"))	{ __sendEmailFrom = _values["sendemail_from"]; }
		if(_values.ContainsKey("sendemail_name"))	{ __sendEmailName = _values["sendemail_name"]; }
		if(_values.ContainsKey("sendemail_copyto"))	{ __sendEmailCopyTo = _values["sendemail_copyto"]; }
		if(_values.ContainsKey("default_currency"))	{ __defaultCurrency = _values["default_currency"].ToUpper(); }
		if(_values.ContainsKey("reg_style_bgcolor"))	{ __regStyleBGColor = _values["reg_style_bgcolor"]; }
		if(_values.ContainsKey("use_memberships"))	{ __useMemberships = _values["use_memberships"] == "1"; }
		if(_values.ContainsKey("use_tours")) 		{ __useTours = _values["use_tours"] == "1"; }
		if(_values.ContainsKey("use_registration"))	{ __useRegistration = _values["use_registration"] == "1"; }
		if(_values.ContainsKey("sports")) 			{ __sports = _values["sports"]; }
	}
	
	//! Events
	public void updateNextEvent(BSEvent _event)		{ __nextEvent = BSEvent.ChooseClosest(BSAppConfig.Now(), __nextEvent, _event); }
	
	//! Access
	public BSEvent getNextEvent() { return __nextEvent; }
	public int getNbMemberships() { return __nbMemberships; }
	public int getNbRegistrations() { return __nbRegistrations; }
	public List<BSEvent> getEvents() { return __events; }
	
	public override string getObjectType() { return OBJECT_TYPE; }

	/// <summary>
	/// True once a Stripe user id has been loaded from JSON; setValues never changes it.
	/// </summary>
	public bool isConnectedToStripe() { return !ISString.IsEmpty(__stripeId); }
	
	public string getRootId()
	{
		// Falls back to this organization's own id when no root id was loaded, so a top-level
		// organization is its own root.
		if(!ISString.IsEmpty(__rootId))	{ return __rootId; }
		else							{ return __id; }
	}
	//! Is this organization known to have a parent
	public bool hasParent() { return __isRegion || __isClub; }
	public bool useMemberships() { return __useMemberships; }
	public bool useTours() { return __useTours; }
	public bool useRegistration() { return __useRegistration; }
	//! Is this organization attached to an admin validator
	public bool isValidated() { return __isValidated; }
	//! Get sports (and games) played at this organization
	public string getSports() { return __sports; }
}
