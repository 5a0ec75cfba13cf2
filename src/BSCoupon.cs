using UnityEngine;

/// =========================================================================
/// Class that defines a coupon.
/// =========================================================================
public class BSCoupon : BSObject
{
    // Constants
    public const string OBJECT_TYPE = "Coupon";

    // Attributes
    protected string __code = "";
    protected float __value = 0;
    protected bool __isPercent = true;
    protected string __idOrganization = "";
    protected int __error = 0;   // 0: ok, 1: not found, 2: already used, 3: expired, 4: org not the same

    // Internal usage
    protected float __valueUsed = 0;


    public BSCoupon()
        : base()
    {
    }

    public BSCoupon(JSONObject _json)
        : base(_json)
    {
    }


    public override string getObjectType() { return OBJECT_TYPE; }
    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        __code = ISAWS.GetValueFromJSON(_json, "code", "");
        __value = ISAWS.GetValueFromJSONToFloat(_json, "value", 0);
		// Compared as a string, so only "1" means percent. Any other value, or a missing key,
		// makes the coupon a fixed amount even though the field defaults to true.
		__isPercent = ISAWS.GetValueFromJSON(_json, "value_is_pourcent", "") == "1";
		__idOrganization = ISAWS.GetValueFromJSON(_json, "id_organization", "");
        __error = ISAWS.GetValueFromJSONToInt(_json, "error", 0);
    }


    public string getCode() { return __code; }
    public string getValueStr() { return __isPercent ? __value.ToString("0.##") + "%" : __value.ToString("0.##"); }
	public int getError() { return __error; }
	public string getOrganizationId() { return __idOrganization; }

	public void reset()
	{
		__valueUsed = 0;	// In case we apply the code again
	}
    
    /// <summary>
    /// Returns the discounted price, which is never negative. Fixed-amount coupons spend their
    /// value across calls, so call reset() before applying the same coupon again.
    /// </summary>
    public float applyToPrice(float _price)
    {
		float delta = 0;
        if (__isPercent)
        {
            // A percent value of 25 on a price of 80 gives a delta of 20. Each call is independent
            // of earlier ones.
            delta = _price * __value / 100;
        }
        else
        {
            // Only the unspent part of a fixed amount applies, e.g. value 30 with 10 already used
            // gives 20.
            delta = __value - __valueUsed;      // if partially used
        }

        // Make sure we're not ending with a negative price
		if (delta > _price)
		{
			delta = _price;
        }

		// Round to cents
		delta = Mathf.Round(delta * 100) / 100;

        // Register used value
        if(!__isPercent)
        {
            // The rounded delta is recorded, so the amount used matches exactly what was taken off
            // the prices.
            __valueUsed += delta;
        }
		
        return _price - delta;
    }
}
