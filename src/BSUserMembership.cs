/*
 * Holds one membership record of a user: ids, code, division, bib number, crew type, team group,
 * order item and creation date, with region, club and active state kept in a
 * BSDelegationMembershipInfo filled from the same JSON object. initFromJSON reads the server
 * object, getValues and setValues exchange the editable subset as strings, and
 * getObjectNamesNeeded lists the names needed for display. CompareTo orders records by creation
 * date with the newest first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BSUserMembership : BSObject
{
    public const string     OBJECT_TYPE         = "UserMembership";

    protected string        __idMembership      = "";
    protected string        __idMembershipType  = "";
    protected string        __code              = "";
    protected string        __idDivision        = "";
    protected string        __bibNumber         = "";
    protected string        __crewType          = "";
    protected string        __teamGroup         = "";
    /// <summary>
    /// Keeps the default DateTime when initFromJSON's ParseDate call falls back, e.g. for a missing
    /// date_creation.
    /// </summary>
    protected DateTime      __dateCreation      = new DateTime();
    protected BSDelegationMembershipInfo __membershipInfo   = new BSDelegationMembershipInfo();
    protected string        __idOrderItem       = "";

    public BSUserMembership()
    {
    }

    public BSUserMembership(JSONObject _json) : base(_json)
    {
    }

    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }

    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);
        __idMembership                  = ISAWS.GetValueFromJSON(_json, "id_membership", "");
        __idMembershipType              = ISAWS.GetValueFromJSON(_json, "id_membership_type", "");
        __code                          = ISAWS.GetValueFromJSON(_json, "membership_code", "");
        __idDivision                    = ISAWS.GetValueFromJSON(_json, "id_division", "");
        // A division id that parses to 0, such as "0", is stored as "" so getObjectNamesNeeded
        // requests no division name.
        if(ISString.ParseInt(__idDivision) == 0)
        {
            __idDivision                = "";
        }
        __bibNumber                     = ISAWS.GetValueFromJSON(_json, "bib_number", "");
        __crewType                      = ISAWS.GetValueFromJSON(_json, "crew_type", "");
        __teamGroup                     = ISAWS.GetValueFromJSON(_json, "teamgroup", "");
        __idOrderItem                   = ISAWS.GetValueFromJSON(_json, "id_order_item", "");
        string dateCreation             = ISAWS.GetValueFromJSON(_json, "date_creation", "");
        __dateCreation                  = ISString.ParseDate(dateCreation, new DateTime());
        // The membership info reads its own fields from the same object.
        __membershipInfo.initFromJSON(_json);
    }

    /// <summary>
    /// Region and club come from the membership info; Add throws if base.getValues already produced
    /// one of these keys.
    /// </summary>
    public override Dictionary<string, string> getValues()
    {
        Dictionary<string, string> values           = base.getValues();
        values.Add("id_region", __membershipInfo.getRegionId());
        values.Add("id_club", __membershipInfo.getClubId());
        values.Add("id_division", __idDivision);
        values.Add("bib_number", __bibNumber);
        values.Add("crew_type", __crewType);
        values.Add("teamgroup", __teamGroup);
        return values;
    }
    
    /// <summary>
    /// Applies only the keys present; unlike initFromJSON, an id_division of "0" is stored as
    /// given.
    /// </summary>
    public override void setValues(Dictionary<string, string> _values)
    {
        base.setValues(_values);
        if(_values.ContainsKey("id_region"))
        {
            __membershipInfo.setRegionId(_values["id_region"]);
        }
        if (_values.ContainsKey("id_club"))
        {
            __membershipInfo.setClubId(_values["id_club"]);
        }
        if (_values.ContainsKey("id_division"))
        {
            __idDivision            = _values["id_division"];
        }
        if (_values.ContainsKey("bib_number"))
        {
            __bibNumber             = _values["bib_number"];
        }
        if (_values.ContainsKey("crew_type"))
        {
            __crewType              = _values["crew_type"];
        }
        if (_values.ContainsKey("teamgroup"))
        {
            __teamGroup             = _values["teamgroup"];
        }
    }

    /// <summary>
    /// Starts from the membership info's list and appends "organization_division:" plus the
    /// division id, e.g. "organization_division:17", when a division is set.
    /// </summary>
    public override List<string> getObjectNamesNeeded()
    {
        List<string> names          = __membershipInfo.getObjectNamesNeeded();

        if (!ISString.IsEmpty(__idDivision))
        {
            names.Add("organization_division:"+__idDivision);
        }
	    return names;
    }

    public BSDelegationMembershipInfo getMembershipInfo()
    {
        return __membershipInfo;
    }

    public string getIdMembership()
    {
        return __idMembership;
    }

    public string getIdMembershipType()
    {
        return __idMembershipType;
    }

    public string getIdDivision()
    {
        return __idDivision;
    }

    public string getCrewType()
    {
        return __crewType;
    }

    public string getTeamGroup()
    {
        return __teamGroup;
    }

    public string getBibNumber()
    {
        return __bibNumber;
    }

    public string getCode()
    {
        return __code;
    }

    public DateTime getDateCreation()
    {
        return __dateCreation;
    }

    /// <summary>
    /// Compares the other item's date against this one, reversing the usual order, so sorting with
    /// it puts the newest membership first; a null argument returns 1.
    /// </summary>
    public int CompareTo(BSUserMembership _bItem)
    {
        if (_bItem == null)
        {
            return 1;
        }
        DateTime dateCreation   = getDateCreation();
        return (_bItem.getDateCreation().CompareTo(dateCreation));
    }

    /// <summary>
    /// Active state is decided by the membership info alone.
    /// </summary>
    public bool isActive()
    {
        return __membershipInfo.isActive();
    }

    public string getIdOrderItem()
    {
        return __idOrderItem;
    }
}
