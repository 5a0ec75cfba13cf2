/*
 * Represents a saved payment card built from a JSON record. initFromJSON first lets the base class
 * read its part, then fills the brand, country, expiry, last digits, holder name and default flag,
 * and joins five address parts into one display string. exportToJSON adds nothing to the base
 * export, so none of these card fields are written back by this class. The getters format the
 * stored values for display, such as a masked number and a "month / year" expiry.
 */
using System.Collections.Generic;

/// =========================================================================
/// Class that defines a user's payment method (i.e. a credit card).
/// =========================================================================
public class BSAppUserPaymentCard : BSObject
{
	// Constants
    public const string OBJECT_TYPE = "AppUserPaymentCard";

	// Attributes
	protected string __brand = "";
	protected string __countryCode = "";
	protected string __last4 = "";
	protected string __name = "";
	protected string __address = "";
    /// <summary>
    /// Expiry parts are plain integers and are read with 0 as the default, so an absent expiry
    /// shows as "0 / 0".
    /// </summary>
    protected int __expMonth;
    protected int __expYear;
    protected bool __isDefault;


    public BSAppUserPaymentCard()
        : base()
    {
    }

    public BSAppUserPaymentCard(JSONObject _json)
        : base(_json)
    {
    }


    public override string getObjectType() { return OBJECT_TYPE; }
    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

		__brand = ISAWS.GetValueFromJSON(_json, "brand", "");
        __countryCode = ISAWS.GetValueFromJSON(_json, "country", "");
        __expMonth = ISAWS.GetValueFromJSONToInt(_json, "exp_month", 0);
        __expYear = ISAWS.GetValueFromJSONToInt(_json, "exp_year", 0);
        __last4 = ISAWS.GetValueFromJSON(_json, "last4", "");
		__name = ISAWS.GetValueFromJSON(_json, "name", "");
        // The flag is true only when is_default reads as the integer 1; 0, 2 or an absent key all
        // give false.
        __isDefault = ISAWS.GetValueFromJSONToInt(_json, "is_default", 0) == 1;

        // Build address
		List<string> address = new List<string>();
		address.Add(ISAWS.GetValueFromJSON(_json, "address_line1", "").Trim());
		address.Add(ISAWS.GetValueFromJSON(_json, "address_city", "").Trim());
		address.Add(ISAWS.GetValueFromJSON(_json, "address_state", "").Trim());
		address.Add(ISAWS.GetValueFromJSON(_json, "address_zip", "").Trim());
		address.Add(ISAWS.GetValueFromJSON(_json, "address_country", "").Trim());
        __address = ISString.Serialize(address, ", ", true);
    }

    public override JSONObject exportToJSON()
    {
        // Only the base fields are exported; brand, digits, expiry, name, address and the default
        // flag parsed above are not added.
        return base.exportToJSON();
    }


    public string getBrand() { return __brand; }
    /// <summary>
    /// Lower-cases the brand and replaces only spaces, e.g. "American Express" becomes
    /// "american_express".
    /// </summary>
    public string getBrandCode() { return __brand.ToLower().Replace(" ", "_"); }
    /// <summary>
    /// With last4 "4242" this gives "XXXX-4242"; an empty last4 gives "XXXX-".
    /// </summary>
    public string getNumbers() { return "XXXX-" + __last4; }
    /// <summary>
    /// Numbers are not zero-padded, so month 3 prints as "3", not "03".
    /// </summary>
    public string getExpiration() { return __expMonth.ToString() + " / " + __expYear.ToString(); }
    public string getName() { return __name; }
	public string getAddress() { return __address; }
    public bool isDefault() { return __isDefault; }

	public override string ToString()
	{
        // Joins brand, masked number and expiry with " - ", e.g. "Visa - XXXX-4242 - 3 / 0" when
        // no year was read.
        return getBrand() + " - " + getNumbers() + " - " + getExpiration();
	}
}
