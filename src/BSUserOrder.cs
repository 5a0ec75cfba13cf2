/*
 * Holds a purchase record read from JSON. initFromJSON fills the confirmation number, athlete ids,
 * order kind, status flags, creation date, and paid and refunded amounts, and it builds a
 * BSDelegationMembershipInfo from the same JSON object. The order kind text becomes a Type through
 * StringToType, and the is* and get* methods only read the fields set there. getObjectNamesNeeded
 * lists the user plus whatever the membership info needs, and CompareTo orders records by creation
 * date, newest first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// A BrisaTra UserOrder.
/// </summary>
public class BSUserOrder : BSObject
{
    /// <summary>
    /// Order kinds; unknown is what StringToType returns when the JSON text matches no other
    /// member.
    /// </summary>
    public enum Type
    {
        unknown,
        membership,
        event_entry,
        transponder_rental
    }

	public const string OBJECT_TYPE = "UserOrder";

    protected string __confirmationNumber = "";
    protected string __idAthlete = "";
    protected string __idAthleteEntry = "";
    protected Type __type;
    protected DateTime __dateCreation;
    protected float __amountPaid;
    protected float __amountRefunded;
    protected string __amountCurrency = "";
    protected bool __isCancelled;
    protected bool __isTest;
    protected bool __isDelayed;

    /// <summary>
    /// Built from the whole order JSON rather than from a nested field, so it reads its values from
    /// the same object as the order.
    /// </summary>
    protected BSDelegationMembershipInfo __membershipInfo;


    /**
	 * @constructor
     */
    public BSUserOrder() : base() { }

    /**
	 * @inheritDoc
     */
    public BSUserOrder(JSONObject _json) : base(_json) { }

    /*
	 * @inheritDoc
     */
    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }

	/**
	 * @inheritDoc *
	 */
	public override void initFromJSON( JSONObject _json )
    {
        base.initFromJSON(_json);

        __confirmationNumber = ISAWS.GetValueFromJSON(_json, "confirmation_number", "");
        __idAthlete = ISAWS.GetValueFromJSON(_json, "id_athlete", "");
        __idAthleteEntry = ISAWS.GetValueFromJSON(_json, "id_athlete_entry", "");

        __type = StringToType(ISAWS.GetValueFromJSON(_json, "type", ""));

        // Only the integer 1 counts as true; 0, a missing key and any other number all give false.
        __isCancelled = (ISAWS.GetValueFromJSONToInt(_json, "is_cancelled", 0) == 1);
        __isTest = (ISAWS.GetValueFromJSONToInt(_json, "is_test", 0) == 1);
        // The JSON key here is is_charge_delayed, and isDelayed exposes it.
        __isDelayed = (ISAWS.GetValueFromJSONToInt(_json, "is_charge_delayed", 0) == 1);

        string tmpDate = ISAWS.GetValueFromJSON(_json, "date_creation", "");
        __dateCreation = ISString.ParseUtcDate(tmpDate);

        __amountPaid = ISAWS.GetValueFromJSONToFloat(_json, "amount_paid", 0f);
        __amountRefunded = ISAWS.GetValueFromJSONToFloat(_json, "amount_refunded", 0f);
        __amountCurrency = ISAWS.GetValueFromJSON(_json, "amount_currency", "");

        __membershipInfo = new BSDelegationMembershipInfo(_json);
	}

    /// <summary>
    /// Enum.Parse is case-sensitive here, so "membership" maps but "Membership" throws and falls to
    /// unknown; empty or null input also ends in unknown, while a numeric string such as "2" parses
    /// to event_entry.
    /// </summary>
    public static Type StringToType ( string _value )
    {
        try
        {
            return (Type)System.Enum.Parse(typeof(Type), _value );
        }
        catch
        {
            return Type.unknown;
        }
    }

	/**
	 * @inheritDoc *
	 */
	public override List<string> getObjectNamesNeeded()
	{
		List<string> output = base.getObjectNamesNeeded();
		// The user id is added even when it is empty, which gives just "user:".
		output.Add("user:" + __idAthlete );

        // Membership names are appended after the base and user names, so the list keeps that
        // order.
        List<string> p1 = __membershipInfo.getObjectNamesNeeded();
        output.AddRange(p1);

		return output;
	}

    public bool isMembership()
    {
        return (__type == Type.membership);
    }

    public bool isEventEntry()
    {
        return (__type == Type.event_entry);
    }

    public bool isTransponderRental()
    {
        return (__type == Type.transponder_rental);
    }

    public Type getType()
    {
        return __type;
    }

    public bool isTest()
    {
        return __isTest;
    }

    public bool isCancelled()
    {
        return __isCancelled;
    }

    public bool isDelayed()
    {
        return __isDelayed;
    }

    public BSDelegationMembershipInfo getMembershipInfo()
    {
        return __membershipInfo;
    }

    /// <summary>
    /// Returns only the paid amount; refunds are kept apart in getAmountRefunded and are not
    /// subtracted.
    /// </summary>
    public float getAmount()
    {
        return __amountPaid;
    }

    public float getAmountRefunded()
    {
        return __amountRefunded;
    }

    public string getCurrency()
    {
        return __amountCurrency;
    }

    public DateTime getDateCreation()
    {
        return __dateCreation;
    }

    public string getIdAthlete()
    {
        return __idAthlete;
    }

    public string getConfirmationNumber()
    {
        return __confirmationNumber;
    }

    /*
	 * Sorting 
	 */
    public int CompareTo(BSUserOrder _bItem)
    {
        if (_bItem == null)
        {
            return 1;
        }
        else
        {
            DateTime otherDate = getDateCreation();
            // The other order's date is compared against this one, reversing the usual order, so a
            // list sorted with this puts the newest order first; a null argument returns 1,
            // placing null before every real order.
            return (_bItem.getDateCreation().CompareTo(otherDate));
        }

    }
}
