/*
 * Holds the on/off switches for the optional fields a registration form asks for, plus a
 * transponder price, terms text and two comma-separated choice lists, and converts them between
 * two shapes. initFromJSON and exportToJSON map the fields to and from a JSONObject. setValues and
 * getValues map them to and from a string dictionary that carries extra "_activated" flags for the
 * price and the terms. Booleans travel as "1" or "0" in both shapes. The t-shirt flag's key
 * depends on the isEvent flag given to the constructor, so an instance must be read and written
 * with the same setting.
 */
using System.Collections.Generic;

public class BSDelegationRegistrationFormFields
{
    protected bool __formTShirt;
    protected bool __formAddress;
    protected bool __formEmergency;
    protected bool __formSponsors;
    protected bool __formBikebrand;
    protected bool __formTransponder;
    protected int __formTransponderPrice;
    protected bool __formDisability;
    protected bool __needTeamGroup;
    protected bool __needRegion;
    protected bool __needClub;
    protected bool __needClass;
    protected bool __needCrew;
    /// <summary>
    /// Read only by getFieldCodeTShirt and fixed at construction.
    /// </summary>
    protected bool __isEvent = true;

    protected List<string> __needClassList = new List<string>();
    protected List<string> __needCrewList = new List<string>();
    protected string __terms = "";

    public BSDelegationRegistrationFormFields(bool _isEvent)
    {
        __isEvent = _isEvent;
    }

    /// <summary>
    /// Overwrites every field. A flag becomes true only when its value reads as the integer 1, so a
    /// value that is absent or different gives false. Missing list keys default to an empty string
    /// before the comma split.
    /// </summary>
    public void initFromJSON(JSONObject _json)
    {
        __formTShirt = ISAWS.GetValueFromJSONToInt(_json, getFieldCodeTShirt()) == 1;
        __formAddress = ISAWS.GetValueFromJSONToInt(_json, "form_address") == 1;
        __formEmergency = ISAWS.GetValueFromJSONToInt(_json, "form_emergency") == 1;
        __formSponsors = ISAWS.GetValueFromJSONToInt(_json, "form_sponsors") == 1;
        __formBikebrand = ISAWS.GetValueFromJSONToInt(_json, "form_bikebrand") == 1;
        __formTransponder = ISAWS.GetValueFromJSONToInt(_json, "form_transponder") == 1;
        __formTransponderPrice = ISAWS.GetValueFromJSONToInt(_json, "form_transponder_price");
        __formDisability = ISAWS.GetValueFromJSONToInt(_json, "form_disability") == 1;
        __needTeamGroup = ISAWS.GetValueFromJSONToInt(_json, "need_teamgroup") == 1;
        __needRegion = ISAWS.GetValueFromJSONToInt(_json, "need_region") == 1;
        __needClub = ISAWS.GetValueFromJSONToInt(_json, "need_club") == 1;
        __needClass = ISAWS.GetValueFromJSONToInt(_json, "need_class") == 1;
        __needCrew = ISAWS.GetValueFromJSONToInt(_json, "need_crew") == 1;
        __terms = ISAWS.GetValueFromJSON(_json, "reg_terms", "");
        __needClassList = ISString.DeserializeList(ISAWS.GetValueFromJSON(_json, "need_class_list", ""), ',');
        __needCrewList = ISString.DeserializeList(ISAWS.GetValueFromJSON(_json, "need_crew_list", ""), ',');
    }

    /// <summary>
    /// Adds every field to the given object and returns the same object. Flags are written as the
    /// strings "1" and "0", while the transponder price is added as a number.
    /// </summary>
    public JSONObject exportToJSON(JSONObject _json)
    {
        _json.AddField(getFieldCodeTShirt(), __formTShirt ? "1" : "0");
        _json.AddField("form_address", __formAddress ? "1" : "0");
        _json.AddField("form_emergency", __formEmergency ? "1" : "0");
        _json.AddField("form_sponsors", __formSponsors ? "1" : "0");
        _json.AddField("form_bikebrand", __formBikebrand ? "1" : "0");
        _json.AddField("form_transponder", __formTransponder ? "1" : "0");
        _json.AddField("form_transponder_price", __formTransponderPrice);
        _json.AddField("form_disability", __formDisability ? "1" : "0");
        _json.AddField("need_teamgroup", __needTeamGroup ? "1" : "0");
        _json.AddField("need_region", __needRegion ? "1" : "0");
        _json.AddField("need_club", __needClub ? "1" : "0");
        _json.AddField("need_class", __needClass ? "1" : "0");
        _json.AddField("need_crew", __needCrew ? "1" : "0");
        _json.AddField("reg_terms", __terms);
        _json.AddField("need_class_list", ISString.Serialize(__needClassList, ","));
        _json.AddField("need_crew_list", ISString.Serialize(__needCrewList, ","));
        return _json;
    }

    /// <summary>
    /// This is a partial update: a flag or list whose key is absent keeps its current value. The
    /// transponder price and the terms are cleared first, though, and come back only when their
    /// "_activated" partner is present and parses to 1.
    /// </summary>
    public void setValues(Dictionary<string, string> _values)
    {
        if (_values.ContainsKey(getFieldCodeTShirt())) __formTShirt = (_values[getFieldCodeTShirt()] == "1");
        if (_values.ContainsKey("form_address")) __formAddress = (_values["form_address"] == "1");
        if (_values.ContainsKey("form_emergency")) __formEmergency = (_values["form_emergency"] == "1");
        if (_values.ContainsKey("form_sponsors")) __formSponsors = (_values["form_sponsors"] == "1");
        if (_values.ContainsKey("form_bikebrand")) __formBikebrand = (_values["form_bikebrand"] == "1");
        if (_values.ContainsKey("form_transponder")) __formTransponder = (_values["form_transponder"] == "1");
        if (_values.ContainsKey("form_disability")) __formDisability = (_values["form_disability"] == "1");
        __formTransponderPrice = 0;
        // Example: activated "1" with price "25" sets 25. Activated "0", or a missing price key,
        // leaves 0 even if a price was stored before.
        if (_values.ContainsKey("form_transponder_price_activated") && _values.ContainsKey("form_transponder_price"))
        {
            if (ISString.ParseInt(_values["form_transponder_price_activated"]) == 1)
            {
                __formTransponderPrice = ISString.ParseInt(_values["form_transponder_price"]);
            }
        }
        if (_values.ContainsKey("need_teamgroup")) __needTeamGroup = (_values["need_teamgroup"] == "1");
        if (_values.ContainsKey("need_region")) __needRegion = (_values["need_region"] == "1");
        if (_values.ContainsKey("need_club")) __needClub = (_values["need_club"] == "1");
        if (_values.ContainsKey("need_class")) __needClass = (_values["need_class"] == "1");
        if (_values.ContainsKey("need_crew")) __needCrew = (_values["need_crew"] == "1");
        // Same reset-then-gate pattern as the price: reg_terms is kept only when
        // reg_terms_activated parses to 1.
        __terms = "";
        if (_values.ContainsKey("reg_terms_activated") && _values.ContainsKey("reg_terms"))
        {
            if (ISString.ParseInt(_values["reg_terms_activated"]) == 1)
            {
                __terms = _values["reg_terms"];
            }
        }
        if (_values.ContainsKey("need_class_list")) __needClassList = ISString.DeserializeList(_values["need_class_list"], ',');
        if (_values.ContainsKey("need_crew_list")) __needCrewList = ISString.DeserializeList(_values["need_crew_list"], ',');
    }

    /// <summary>
    /// Uses Dictionary.Add, so the passed dictionary must not already hold any of these keys, or an
    /// ArgumentException is thrown. The activation flags are derived rather than stored: a price
    /// above 0 or non-empty terms give "1", so feeding the result back to setValues restores the
    /// same price and terms.
    /// </summary>
    public Dictionary<string, string> getValues(Dictionary<string, string> _values)
    {
        _values.Add(getFieldCodeTShirt(), __formTShirt ? "1" : "0");
        _values.Add("form_address", __formAddress ? "1" : "0");
        _values.Add("form_emergency", __formEmergency ? "1" : "0");
        _values.Add("form_sponsors", __formSponsors ? "1" : "0");
        _values.Add("form_bikebrand", __formBikebrand ? "1" : "0");
        _values.Add("form_transponder", __formTransponder ? "1" : "0");
        _values.Add("form_disability", __formDisability ? "1" : "0");
        _values.Add("form_transponder_price_activated", (__formTransponderPrice > 0 ? "1" : "0"));
        _values.Add("form_transponder_price", __formTransponderPrice.ToString());
        _values.Add("need_teamgroup", __needTeamGroup ? "1" : "0");
        _values.Add("need_region", __needRegion ? "1" : "0");
        _values.Add("need_club", __needClub ? "1" : "0");
        _values.Add("need_class", __needClass ? "1" : "0");
        _values.Add("need_crew", __needCrew ? "1" : "0");
        _values.Add("reg_terms_activated", (!ISString.IsEmpty(__terms) ? "1" : "0"));
        _values.Add("reg_terms", __terms);
        _values.Add("need_class_list", ISString.Serialize(__needClassList, ","));
        _values.Add("need_crew_list", ISString.Serialize(__needCrewList, ","));
        return _values;
    }

    /// <summary>
    /// Events use "reg_require_tshirt" and other owners use "form_tshirt". All four conversion
    /// methods get the key from here, so it stays consistent across them.
    /// </summary>
    protected string getFieldCodeTShirt()
    {
        if (__isEvent) return "reg_require_tshirt";
        else return "form_tshirt";
    }
}
