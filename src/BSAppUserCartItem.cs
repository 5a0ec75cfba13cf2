/*
 * Holds one shopping-cart line for an app user, filled from a server JSON record by initFromJSON.
 * It records what is bought (an event registration, a membership or a transponder rental), for
 * which organization and athlete, its status, and its amounts. Prices are returned through
 * applyCoupon, which applies a coupon only when it belongs to the same organization as the item.
 * CompareTo groups items by organization name, and getObjectNamesNeeded lists extra ids to resolve
 * for transponder rentals.
 */
using System.Collections.Generic;

public class BSAppUserCartItem : BSObject
{
    /// <summary>
    /// These are the values of __type read from "type"; only event registration and transponder
    /// rental have tests in this class.
    /// </summary>
    public const int TYPE_EVENT_REGISTRATION = 0;
    public const int TYPE_MEMBERSHIP = 1;
    public const int TYPE_TRANSPONDER_RENTAL = 2;

    /// <summary>
    /// Status comes from "ret_status" and defaults to 0 when absent. Each negative value names why
    /// the item cannot be bought.
    /// </summary>
    public const int STATUS_OK = 0;
    public const int STATUS_ALREADY_BOUGHT = -4;
    public const int STATUS_SOLDOUT = -5;
    public const int STATUS_EXPIRED = -6;
    public const int STATUS_MISSING_MEMBERSHIP = -8;

    public const string OBJECT_TYPE = "AppUserCartItem";

    protected int __idAppUser = 0;
    protected int __type = 0;
    protected int __status = 0;
    protected int __price = 0;

    /// <summary>
    /// These amounts are floats read from "amount_paid" and "service_fee", while __price is an int
    /// read from "price".
    /// </summary>
    protected float __priceFinal = 0f;
    protected float __serviceFee = 0f;
    protected bool __isChargeDelayed = false;

    protected string __idOrganization = "";
    protected string __idObject = "";
    protected string __idItem = "";
    protected string __idAthlete = "";
    protected string __organizationName = "";
    protected string __objectName = "";
    protected string __itemName = "";
    protected string __itemP1 = "";
    protected string __itemP2 = "";
    protected string __athleteName = "";
    protected string __athleteInfo = "";
    protected string __currency = "";
    protected string __bibNumber = "";
    protected string __teamGroup = "";
    protected string __crew = "";

    public BSAppUserCartItem() : base()
    {
    }

    public BSAppUserCartItem(JSONObject _json) : base(_json)
    {
    }

    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }
    public override void initFromJSON(JSONObject _json)
    {
        // Base fields are read first. Most keys fall back to 0 or "" when missing; price,
        // amount_paid, service_fee and is_charge_delayed use the helpers' own defaults.
        base.initFromJSON(_json);

        __idAppUser = ISAWS.GetValueFromJSONToInt(_json, "id_app_user", 0);
        __type = ISAWS.GetValueFromJSONToInt(_json, "type", 0);
        __idOrganization = ISAWS.GetValueFromJSON(_json, "id_organization", "");
        __idObject = ISAWS.GetValueFromJSON(_json, "id_object", "");
        __idItem = ISAWS.GetValueFromJSON(_json, "id_item", "");
        __idAthlete = ISAWS.GetValueFromJSON(_json, "id_athlete", "");
        __organizationName = ISAWS.GetValueFromJSON(_json, "organization_name", "");
        __objectName = ISAWS.GetValueFromJSON(_json, "object_name", "");
        __itemName = ISAWS.GetValueFromJSON(_json, "item_name", "");
        __itemP1 = ISAWS.GetValueFromJSON(_json, "item_p1", "");
        __itemP2 = ISAWS.GetValueFromJSON(_json, "item_p2", "");
        __athleteName = ISAWS.GetValueFromJSON(_json, "athlete_name", "");
        __athleteInfo = ISAWS.GetValueFromJSON(_json, "athlete_info", "");
        __status = ISAWS.GetValueFromJSONToInt(_json, "ret_status", 0);
        __price = ISAWS.GetValueFromJSONToInt(_json, "price");
        __priceFinal = ISAWS.GetValueFromJSONToFloat(_json, "amount_paid");
        __serviceFee = ISAWS.GetValueFromJSONToFloat(_json, "service_fee");
        // Stored in upper case, so "eur" becomes "EUR".
        __currency = ISAWS.GetValueFromJSON(_json, "currency", "").ToUpper();
        __bibNumber = ISAWS.GetValueFromJSON(_json, "bib_number", "");
        __teamGroup = ISAWS.GetValueFromJSON(_json, "teamgroup", "");
        __crew = ISAWS.GetValueFromJSON(_json, "crew_type", "");
        // Only an exact 1 counts as delayed; 0, 2 or a missing field gives false.
        __isChargeDelayed = ISAWS.GetValueFromJSONToInt(_json, "is_charge_delayed") == 1;
    }

    /// <summary>
    /// Returns only what the base exports; none of this class's cart fields are added.
    /// </summary>
    public override JSONObject exportToJSON()
    {
        return base.exportToJSON();
    }

    public string getObjectId()
    {
        return __idObject;
    }
    public string getAthleteId()
    {
        return __idAthlete;
    }

    public string getOrganizationId()
    {
        return __idOrganization;
    }
    public string getOrganizationName()
    {
        return __organizationName;
    }
    public string getObjectName()
    {
        return __objectName;
    }

    public string getAthleteName()
    {
        return __athleteName;
    }
    public string getAthleteInfo()
    {
        return __athleteInfo;
    }
    public string getBibNumber()
    {
        return __bibNumber;
    }
    public string getCrew()
    {
        return __crew;
    }
    public string getTeamgroup()
    {
        return __teamGroup;
    }

    public int getType()
    {
        return __type;
    }
    public bool isEventRegistration()
    {
        return __type == TYPE_EVENT_REGISTRATION;
    }
    public bool isTransponderRental() 
    {
        return __type == TYPE_TRANSPONDER_RENTAL;
    }

    public string getItemName()
    {
        return __itemName;
    }

    public string getItemP1()
    {
        return __itemP1;
    }
    public string getItemP2()
    {
        return __itemP2;
    }

    public string getCurrency()
    {
        return __currency;
    }
    /// <summary>
    /// Without a coupon, the stored amount is returned unchanged.
    /// </summary>
    public float getPriceFinal(BSCoupon _coupon = null)
    {
        return applyCoupon(__priceFinal, _coupon);
    }
    public float getServiceFee(BSCoupon _coupon = null)
    {
        return applyCoupon(__serviceFee, _coupon);
    }
    /// <summary>
    /// A coupon from a different organization id is dropped and the price is returned as is.
    /// Otherwise the result is whatever the coupon's applyToPrice gives for that amount.
    /// </summary>
    protected float applyCoupon(float _price, BSCoupon _coupon = null)
    {
        if(_coupon != null)
        {
            if(_coupon.getOrganizationId() != getOrganizationId())
            {
                _coupon = null;
            }
        }
        return _coupon == null ? _price : _coupon.applyToPrice(_price);
    }

    public int getStatus() 
    {
        return __status;
    }
    public bool getIsChargeDelayed()
    {
        return __isChargeDelayed;
    }

    /// <summary>
    /// Orders by ascending organization name. Items with the same name are ordered by descending
    /// final price without any coupon, so a 30 item precedes a 10 one. A null argument returns 1.
    /// </summary>
    public int CompareTo(BSAppUserCartItem _bItem)
    {
        if (_bItem == null) return 1;
        string _orgaName = getOrganizationName();
        string _orgaNameTo = _bItem.getOrganizationName();
        if (_orgaName == _orgaNameTo)
        {
            float _one = getPriceFinal();
            float _two = _bItem.getPriceFinal();
            return _two.CompareTo(_one);
        }
        return _orgaName.CompareTo(_orgaNameTo);
    }

    public override List<string> getObjectNamesNeeded()
    {
        List<string> _strings = base.getObjectNamesNeeded();

        // Only transponder rentals add names, appended after the base list as "event:" plus the
        // object id, "organization:" plus the organization id, and "user:" plus the athlete id.
        if (isTransponderRental())
        {
            _strings.Add("event:" + getObjectId());
            _strings.Add("organization:" + getOrganizationId());
            _strings.Add("user:" + getAthleteId());
        }
        
        return _strings;
    }
}
