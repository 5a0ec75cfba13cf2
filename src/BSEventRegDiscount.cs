/*
 * Models a registration discount attached to an event or a membership. It has a type, a value that
 * is either a percentage or a fixed amount, and an optional start and end date held as strings. It
 * converts to and from JSON and a string dictionary used for editing. In the dictionary,
 * date_start_same and date_end_same flag a missing bound, and setValues uses them to keep or reset
 * the dates. A date string that does not parse becomes default(DateTime), which isActive and
 * setDateEndLimit read as no bound, and calculateNewPrice applies the value to a price with a
 * floor of 1 and rounding to cents.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSEventRegDiscount : BSObject {
	public const int OBJECT_TYPE_EVENT = 0;
	public const int OBJECT_TYPE_MEMBERSHIP = 1;
	public const string OBJECT_TYPE = "EventRegDiscount";

	/// <summary>
	/// Discount type constant; isActive compares __type with the requested type.
	/// </summary>
	public const int TYPE_EARLY_BIRD = 0;

	protected int __objectType;		// OBJECT_TYPE_EVENT / OBJECT_TYPE_MEMBERSHIP
	protected int __type;
	protected int __value;

	protected string __idEvent = "";
	protected string __name = "";
	protected string __dateStartStr = "0000-00-00 00:00:00";
	protected string __dateEndStr = "0000-00-00 00:00:00";

	/// <summary>
	/// Percent by default, matching the default of 1 that initFromJSON uses for value_is_pourcent.
	/// </summary>
	protected bool __isPourcent = true;
	/// <summary>
	/// Not loaded from JSON or from dictionaries; it stays empty until setCurrency is called and
	/// only prefixes fixed values in getValueStr.
	/// </summary>
	protected string __currency = "";

	public BSEventRegDiscount() {}

	/// <summary>
	/// Links the discount to an event or a membership by id.
	/// </summary>
	public BSEventRegDiscount(string _id, int _objectType=OBJECT_TYPE_EVENT) {
		setIdEvent(_id, _objectType);
	}

	public BSEventRegDiscount(JSONObject _json) : base(_json) {}

	// --------------------------------------------------------------
	override public void initFromJSON(JSONObject _json) {
		base.initFromJSON(_json);

		__objectType = ISAWS.GetValueFromJSONToInt(_json, "object_type", OBJECT_TYPE_EVENT);
		__idEvent = ISAWS.GetValueFromJSON(_json, "id_event", "");
		__name = ISAWS.GetValueFromJSON(_json, "name", "");
		__type = ISAWS.GetValueFromJSONToInt(_json, "type", TYPE_EARLY_BIRD);
		// A missing date becomes an empty string; if that does not parse, getDateStart and
		// getDateEnd give default(DateTime).
		__dateStartStr = ISAWS.GetValueFromJSON(_json, "date_start", "");
		__dateEndStr = ISAWS.GetValueFromJSON(_json, "date_end", "");
		__isPourcent = (ISAWS.GetValueFromJSONToInt(_json, "value_is_pourcent", 1) == 1);
		__value = ISAWS.GetValueFromJSONToInt(_json, "value", 0);
	}

	// --------------------------------------------------------------
	override public JSONObject exportToJSON() {
		JSONObject ret = base.exportToJSON();
		ret.AddField("object_type", __objectType.ToString());
		ret.AddField("id_event", __idEvent);
		ret.AddField("name", __name);
		ret.AddField("type", __type.ToString());
		ret.AddField("date_start", __dateStartStr);
		ret.AddField("date_end", __dateEndStr);
		ret.AddField("value_is_pourcent", __isPourcent ? "1" : "0");
		ret.AddField("value", __value.ToString());
		return ret;
	}

	// --------------------------------------------------------------
	override public string getObjectType() {
		return OBJECT_TYPE;
	}


	// --------------------------------------------------------------
	// getValues()
	override public Dictionary<string, string> getValues() {
		Dictionary<string, string> ret = base.getValues();
		ret.Add("object_type", __objectType.ToString());
		ret.Add("id_event", __idEvent);
		ret.Add("name", __name);
		ret.Add("type", __type.ToString());
		ret.Add("date_start", __dateStartStr);
		ret.Add("date_end", __dateEndStr);
		ret.Add("value_is_pourcent", __isPourcent ? "1" : "0");
		ret.Add("value", __value.ToString());
		// Set to "1" when the start string gives default(DateTime), that is, when there is no
		// start bound; setValues reads the flag back.
		ret.Add("date_start_same", getDateStart() == default(System.DateTime) ? "1":"0");		// ceci est juste une vue d'écran
		ret.Add("date_end_same", getDateEnd() == default(System.DateTime) ? "1":"0");			// ceci est juste une vue d'écran
		return ret;
	}

	// --------------------------------------------------------------
	// setValues()
	override public void setValues(Dictionary<string, string> _values) {
		// Fields whose key is missing keep their current value, except the two dates handled
		// below.
		base.setValues(_values);

		if(_values.ContainsKey("id_event")) {
			__idEvent = _values["id_event"];
		}

		if(_values.ContainsKey("name")) {
			__name = _values["name"];
		}

		if(_values.ContainsKey("type")) {
			__type = ISString.ParseInt(_values["type"]);
		}

		if(_values.ContainsKey("value_is_pourcent")) {
			__isPourcent = (_values["value_is_pourcent"] == "1");
		}

		if(_values.ContainsKey("value")) {
			__value = ISString.ParseInt(_values["value"]);
		}

		// A missing flag counts as true, which resets the date. A date is kept only with
		// date_start_same "0" and a date_start key; flag "1" with any date_start gives the
		// placeholder.
		bool dateStartSame = true;
		if(_values.ContainsKey("date_start_same")) {
			dateStartSame = ISString.ParseInt(_values["date_start_same"]) == 1;
		}

		bool dateEndSame = true;
		if(_values.ContainsKey("date_end_same")) {
			dateEndSame = ISString.ParseInt(_values["date_end_same"]) == 1;
		}

		if(dateStartSame == false && _values.ContainsKey("date_start")) {
			__dateStartStr = _values["date_start"];
		} else {
			__dateStartStr = "0000-00-00 00:00:00";
		}

		// The end date follows the same rule, using date_end_same.
		if(dateEndSame == false && _values.ContainsKey("date_end")) {
			__dateEndStr = _values["date_end"];
		} else {
			__dateEndStr = "0000-00-00 00:00:00";
		}
	}

	// --------------------------------------------------------------
	// setIdEvent
	public void setIdEvent(string _id, int _objectType=OBJECT_TYPE_EVENT) {
		__idEvent = _id;
		__objectType = _objectType;
	}

	// --------------------------------------------------------------
	// getIdEvent
	public string getIdEvent() {
		return(__idEvent);
	}

	// --------------------------------------------------------------
	// getItemType
	public int getItemType() {
		return(__objectType);
	}

	// --------------------------------------------------------------
	// getName
	public string getName() {
		return(__name);
	}

	// --------------------------------------------------------------
	// setName
	public void setName(string _name) {
		__name = _name;
	}

	// --------------------------------------------------------------
	// getType
	public int getType() {
		return(__type);
	}

	// --------------------------------------------------------------
	// getValueStr
	public string getValueStr() {
		// 20 percent gives "20%"; a fixed 10 with currency "$" gives "$10", or "10" if no currency
		// was set.
		if(__isPourcent == true) {
			return(__value.ToString() + "%");
		}
		return(__currency + __value.ToString());
	}

	// --------------------------------------------------------------
	// setCurrency
	public void setCurrency(string _currency) {
		__currency = _currency;
	}

	// --------------------------------------------------------------
	// setDateEndLimit
	public void setDateEndLimit(string _time) {
		// Fills in the end date only when none parses yet; an existing end date is kept.
		if(getDateEnd() == default(System.DateTime)) {
			__dateEndStr = _time;
		}
	}

	// --------------------------------------------------------------
	// getDateStart
	public System.DateTime getDateStart() {
		return(ISString.ParseDate(__dateStartStr, default(System.DateTime)));
	}

	// --------------------------------------------------------------
	// getDateEnd
	public System.DateTime getDateEnd() {
		return(ISString.ParseDate(__dateEndStr, default(System.DateTime)));
	}

	// --------------------------------------------------------------
	// isActive
	public bool isActive(System.DateTime _now, int _type=-1) {
		// _type -1 matches any discount type. Bounds are inclusive, so _now equal to the start or
		// the end still counts as active, and a default date means no bound on that side.
		if((_type == -1 || _type == __type)) {
			System.DateTime dateStart = getDateStart();
			if(dateStart != default(System.DateTime)) {
				if(_now < dateStart) {
					return false;
				}
			}

			System.DateTime dateEnd = getDateEnd();
			if(dateEnd != default(System.DateTime)) {
				if(_now > dateEnd) {
					return false;
				}
			}
		
			return true;
		}
		return false;
	}

	// --------------------------------------------------------------
	// getDiscountValue()
	public float getDiscountValue(float _price) {
		// As a percentage, price 50 with value 20 gives 10; as a fixed amount, the value is
		// returned as is, whatever the price.
		if(__isPourcent == true) {
			return(_price * __value / 100f);
		}
		return(__value);
	}

	// --------------------------------------------------------------
	// calculateNewPrice()
	public float calculateNewPrice(float _price) {
		// Clamped to at least 1 before rounding: price 50 with a fixed 60 off gives -10, which is
		// raised to 1. Rounding to cents then turns 19.996 into 20.
		float ret = _price - getDiscountValue(_price);
		if(ret < 1) {
			ret = 1;
		}

		// cut after two digits
		ret = Mathf.Round(ret * 100) / 100;

		return(ret);
	}

} // end of BSEventRegDiscount
