/*
 * Keeps a registration item's price, a per-currency price table, a maximum count and a
 * delayed-charge flag, and converts them to and from JSON and a string dictionary. setValues
 * treats a "reg_can" flag as the master switch, and getValues recreates that flag from the price.
 * The display currency set by setCurrency is kept only in memory and is not part of either shape.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSDelegationRegistrationItemPrice
{
    protected int __regPrice;
    protected int __regMax;
    protected bool __isChargeDelayed;

    /// <summary>
    /// Serialized and deserialized with ']' and '[' as the separators passed to ISString, so the
    /// read and write calls must keep the same pair.
    /// </summary>
    protected Dictionary<string, int> __regPriceCurrencies = new Dictionary<string, int>();
    protected string __regPriceCurrency = "";

    public BSDelegationRegistrationItemPrice()
    {
    }

    public void initFromJSON(JSONObject _json)
    {
        __regPrice = ISAWS.GetValueFromJSONToInt(_json, "reg_price");
        __regPriceCurrencies = ISString.DeserializeDictionaryToInt(ISAWS.GetValueFromJSON(_json, "reg_price_currencies"), ']', '[');
        __regMax = ISAWS.GetValueFromJSONToInt(_json, "reg_max");
        __isChargeDelayed = ISAWS.GetValueFromJSONToInt(_json, "reg_is_delayed") == 1;
    }
    public JSONObject exportToJSON(JSONObject _json)
    {
        _json.AddField("reg_price", __regPrice.ToString());
        _json.AddField("reg_price_currencies", ISString.Serialize(__regPriceCurrencies, ']', '['));
        _json.AddField("reg_max", __regMax.ToString());
        _json.AddField("reg_is_delayed", (__isChargeDelayed ? "1" : "0"));
        return _json;
    }
    /// <summary>
    /// When reg_can is missing or does not parse to 1, every stored value is wiped and the currency
    /// table is emptied. When it parses to 1, only the keys that are present are applied.
    /// </summary>
    public void setValues(Dictionary<string, string> _values)
    {
        bool can = false;
        if (_values.ContainsKey("reg_can")) can = (ISString.ParseInt(_values["reg_can"]) == 1);
        if (can)
        {
            if (_values.ContainsKey("reg_price")) __regPrice = ISString.ParseInt(_values["reg_price"]);
            if (_values.ContainsKey("reg_price_currencies")) __regPriceCurrencies = ISString.DeserializeDictionaryToInt(_values["reg_price_currencies"], ']', '[');
            if (_values.ContainsKey("reg_max")) __regMax = ISString.ParseInt(_values["reg_max"]);
            if (_values.ContainsKey("reg_is_delayed")) __isChargeDelayed = ISString.ParseInt(_values["reg_is_delayed"]) == 1;
        }
        else
        {
            __regPrice = 0;
            __regMax = 0;
            __isChargeDelayed = false;
            __regPriceCurrencies.Clear();
        }
    }
    public Dictionary<string, string> getValues(Dictionary<string, string> _values)
    {
        // reg_can is "1" only for a price above 0. A free item with a maximum set therefore comes
        // back from setValues with its maximum reset to 0.
        _values.Add("reg_can", (__regPrice > 0 ? "1" : "0"));
        _values.Add("reg_price", __regPrice.ToString());
        _values.Add("reg_price_currencies", ISString.Serialize(__regPriceCurrencies, ']', '['));
        _values.Add("reg_max", __regMax.ToString());
        _values.Add("reg_is_delayed", (__isChargeDelayed ? "1" : "0"));
        return _values;
    }

    public int getPrice()
    {
        return __regPrice;
    }
    public int getMax()
    {
        return __regMax;
    }
    public bool getIsChargeDelayed()
    {
        return __isChargeDelayed;
    }
    public void setInfo(int _price, int _max, bool _isDelayed)
    {
        __regPrice = _price;
        __regMax = _max;
        __isChargeDelayed = _isDelayed;
    }

    public void setCurrency(string _currency)
    {
        __regPriceCurrency = _currency;
    }
    public string getCurrency()
    {
        return __regPriceCurrency;
    }
}
