/*
 * Holds one division of an upcoming event: name, sport and division ids, the participant code, and
 * a registration state parsed through BSOrganizationEventParticipant. The event id is not read
 * from JSON; the owning event passes it to the constructor.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A BrisaTra UserUpcomingEventDivision.
/// </summary>
public class BSUserUpcomingEventDivision : BSObject
{
    
	public const string OBJECT_TYPE = "UserUpcomingEventDivision";

    /// <summary>
    /// Parsed from the "registration" text by BSOrganizationEventParticipant.StringToRegistration,
    /// and only isRegistrationWaiting reads it.
    /// </summary>
    protected BSOrganizationEventParticipant.Registration __registration;

    protected string __idEvent = "";
    protected string __name = "";
    protected string __idSport = "";
    protected string __idDivision = "";
    protected string __confirmationCode = "";
    
    /**
	 * @constructor
     */
    public BSUserUpcomingEventDivision() : base() { }

    /**
	 * @inheritDoc
     */
    public BSUserUpcomingEventDivision(string _idEvent, JSONObject _json) : base(_json) 
    {
        // Assigned after base(_json) has run, and initFromJSON does not touch it, so it keeps the
        // constructor's value.
        __idEvent = _idEvent;
    }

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
        __name = ISAWS.GetValueFromJSON(_json, "name", "");
        __idSport = ISAWS.GetValueFromJSON(_json, "id_sport", "");
        __idDivision = ISAWS.GetValueFromJSON(_json, "id_division", "");
        __registration = BSOrganizationEventParticipant.StringToRegistration ( ISAWS.GetValueFromJSON(_json, "registration", "" ) );
        // The confirmation code comes from the participant_code key, and getCode returns it.
        __confirmationCode = ISAWS.GetValueFromJSON(_json, "participant_code", "");
	}

    public string getIdEvent()
    {
        return __idEvent;
    }

    public string getName()
    {
        return __name;
    }

    public string getCode()
    {
        return __confirmationCode;
    }

    public string getIdDivision()
    {
        return __idDivision;
    }

    public string getIdSport()
    {
        return __idSport;
    }

    public bool isRegistrationWaiting()
    {
        // True only for notconfirmed; every other registration state reads as not waiting.
        return (__registration == BSOrganizationEventParticipant.Registration.notconfirmed);
    }
}
