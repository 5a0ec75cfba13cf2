/*
 * Holds an event's registration window, currency, fee split, multi-division discount, style
 * colour, required memberships and a list of early-bird discounts, and answers whether
 * registration is currently possible. Values arrive from JSON or a string dictionary and leave the
 * same two ways. Dates stay as strings and are parsed on each status check. The discount objects
 * are held here and are stamped with the currency and an end-date limit every time they are
 * requested.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSDelegationRegistrationRules
{
    protected bool __regActivated;
    protected string __regDateStartStr;
    protected string __regDateEndStr;
    protected int __regDiscountMultiDiv;
    /// <summary>
    /// Stored upper-case because both readers call ToUpper, while getValues writes it lower-case.
    /// </summary>
    protected string __regPriceCurrency = "USD";
    /// <summary>
    /// Defaults to 100 when no value has been supplied.
    /// </summary>
    protected int __regFeeSplitAthlete = 100;
    protected string __regStyleBGColor = "";
    protected string __regRequiredMemberships = "";

    protected List<BSEventRegDiscount> __discounts = new List<BSEventRegDiscount>();

    public BSDelegationRegistrationRules()
    {
    }
    /// <summary>
    /// Overwrites the scalar fields and rebuilds the discount list from scratch.
    /// </summary>
    public void initFromJSON(JSONObject _json)
    {
        __regActivated = ISAWS.GetValueFromJSONToInt(_json, "reg_activated") == 1;
        __regDateStartStr = ISAWS.GetValueFromJSON(_json, "reg_date_start");
        __regDateEndStr = ISAWS.GetValueFromJSON(_json, "reg_date_end");
        __regPriceCurrency = ISAWS.GetValueFromJSON(_json, "reg_currency", "USD").ToUpper();
        __regFeeSplitAthlete = ISAWS.GetValueFromJSONToInt(_json, "reg_fee_splitathlete", 100);
        __regDiscountMultiDiv = ISAWS.GetValueFromJSONToInt(_json, "reg_discount_multidiv");
        __regStyleBGColor = ISAWS.GetValueFromJSON(_json, "reg_style_bgcolor");
        // Normalizes whatever ISString.IsEmpty treats as empty to an empty string.
        if (ISString.IsEmpty(__regStyleBGColor)) __regStyleBGColor = "";
        __regRequiredMemberships = ISAWS.GetValueFromJSON(_json, "reg_require_memberships");

        // discounts
        __discounts.Clear();
        // A missing "discounts" field, or one whose list is null, leaves the discount list empty.
        if (_json.HasField("discounts"))
        {
            List<JSONObject> discountsJson = _json.GetField("discounts").list;
            if (discountsJson != null)
            {
                for (int i = 0; i < discountsJson.Count; i++)
                {
                    BSEventRegDiscount r = new BSEventRegDiscount(discountsJson[i]);
                    __discounts.Add(r);
                }
            }
        }
    }

    public JSONObject exportToJSON(JSONObject _json)
    {
        _json.AddField("reg_activated", __regActivated ? "1" : "0");
        _json.AddField("reg_date_start", __regDateStartStr);
        _json.AddField("reg_date_end", __regDateEndStr);
        _json.AddField("reg_currency", __regPriceCurrency);
        _json.AddField("reg_fee_splitathlete", __regFeeSplitAthlete);
        _json.AddField("reg_discount_multidiv", __regDiscountMultiDiv);
        _json.AddField("reg_style_bgcolor", __regStyleBGColor);
        _json.AddField("reg_require_memberships", __regRequiredMemberships);
        return _json;
    }
    public void setValues(Dictionary<string, string> _values)
    {
        if (_values.ContainsKey("reg_activated")) __regActivated = (_values["reg_activated"] == "1");
        if (_values.ContainsKey("reg_date_start")) __regDateStartStr = _values["reg_date_start"];
        if (_values.ContainsKey("reg_date_end")) __regDateEndStr = _values["reg_date_end"];
        if (_values.ContainsKey("reg_currency")) __regPriceCurrency = _values["reg_currency"].ToUpper();
        if (_values.ContainsKey("reg_fee_splitathlete")) __regFeeSplitAthlete = ISString.ParseInt(_values["reg_fee_splitathlete"]);
        // Cleared first and set only when reg_discount_multidiv_activated is present and parses to
        // 1. This matches the flag getValues derives from a value above 0.
        __regDiscountMultiDiv = 0;
        if (_values.ContainsKey("reg_discount_multidiv_activated") && _values.ContainsKey("reg_discount_multidiv"))
        {
            if (ISString.ParseInt(_values["reg_discount_multidiv_activated"]) == 1)
            {
                __regDiscountMultiDiv = ISString.ParseInt(_values["reg_discount_multidiv"]);
            }
        }
        if (_values.ContainsKey("reg_style_bgcolor")) __regStyleBGColor = _values["reg_style_bgcolor"];
        if (_values.ContainsKey("reg_require_memberships"))
        {
            __regRequiredMemberships = _values["reg_require_memberships"];
            // A value containing "**no**" is stored as empty.
            if (__regRequiredMemberships.Contains("**no**")) __regRequiredMemberships = "";
        }
    }
    public Dictionary<string, string> getValues(Dictionary<string, string> _values)
    {
        _values.Add("reg_activated", __regActivated ? "1" : "0");
        _values.Add("reg_date_start", __regDateStartStr);
        _values.Add("reg_date_end", __regDateEndStr);
        _values.Add("reg_currency", __regPriceCurrency.ToLower());
        _values.Add("reg_fee_splitathlete", __regFeeSplitAthlete.ToString());
        _values.Add("reg_style_bgcolor", __regStyleBGColor);
        _values.Add("reg_require_memberships", __regRequiredMemberships);
        _values.Add("reg_discount_multidiv_activated", (__regDiscountMultiDiv > 0 ? "1" : "0"));
        _values.Add("reg_discount_multidiv", __regDiscountMultiDiv.ToString());
        return _values;
    }

    /// <summary>
    /// Both comparisons are strict, so a current time equal to either the start or the end still
    /// counts as opened. The externe value is never returned here.
    /// </summary>
    public RegistrationStatus getRegistrationStatus()
    {
        if (!__regActivated) return RegistrationStatus.notactivated;
        DateTime now = BSAppConfig.Now();
        DateTime start = getRegistrationDateStart();
        DateTime end = getRegistrationDateEnd();
        if (now < start) return RegistrationStatus.notopened;
        if (now > end) return RegistrationStatus.closed;
        return RegistrationStatus.opened;
    }

    /// <summary>
    /// True both before and during the window, so it covers upcoming registration as well as open
    /// registration.
    /// </summary>
    public bool hasRegistrations()
    {
        RegistrationStatus s = getRegistrationStatus();
        return (s == RegistrationStatus.notopened || s == RegistrationStatus.opened);
    }

    public DateTime getRegistrationDateStart()
    {
        return ISString.ParseDate(__regDateStartStr);
    }

    public DateTime getRegistrationDateEnd()
    {
        return ISString.ParseDate(__regDateEndStr);
    }

    /// <summary>
    /// Stamps the discounts, then returns the internal list itself, so callers see the stored
    /// discount objects and can change them.
    /// </summary>
    public List<BSEventRegDiscount> getRegistrationDiscounts(string _endDate)
    {
        populateDiscounts(_endDate);
        return __discounts;
    }

    protected void populateDiscounts(string _endDate)
    {
        for(int i = 0; i < __discounts.Count; i++)
        {
            __discounts[i].setCurrency(__regPriceCurrency);
            __discounts[i].setDateEndLimit(_endDate);
        }
    }

    /// <summary>
    /// Returns the first discount in list order whose isActive accepts the current time, or null
    /// when none does. When several qualify, the order of the JSON array decides which one is
    /// returned.
    /// </summary>
    public BSEventRegDiscount findActiveEarlyBirdDiscount(string _endDate)
    {
        DateTime now = BSAppConfig.Now();
        List<BSEventRegDiscount> discounts = getRegistrationDiscounts(_endDate);
        for (int i = 0; i < discounts.Count; i++)
        {
            if (discounts[i].isActive(now)) return discounts[i];
        }
        return null;
    }

    public string getCurrency()
    {
        return __regPriceCurrency;
    }

    public enum RegistrationStatus
    {
        notactivated,
        notopened,
        opened,
        closed,
        externe
    }
}
