/*
 * Holds an upcoming event read from JSON: name, organization id, start and end date strings, a
 * test flag and a list of divisions. Each division is built as a BSUserUpcomingEventDivision that
 * carries this event's __id. Dates stay as the raw strings and are parsed only when getDateStart
 * or getDateEnd is called, and CompareTo orders events by the raw start string.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// A BrisaTra UserUpcomingEvent.
/// </summary>
public class BSUserUpcomingEvent : BSObject
{
    
	public const string OBJECT_TYPE = "UserUpcomingEvent";

    protected string __name = "";
    protected string __idOrganization = "";
    protected string __dateStart = "";
    protected string __dateEnd = "";
    protected bool __isTest;
    /// <summary>
    /// Filled only by initFromJSON; getDivisions hands out this list itself, so changes a caller
    /// makes show up here.
    /// </summary>
    protected List<BSUserUpcomingEventDivision> __divisions = new List<BSUserUpcomingEventDivision>();


    /**
	 * @constructor
     */
    public BSUserUpcomingEvent () : base() { }

    /**
	 * @inheritDoc
     */
    public BSUserUpcomingEvent( JSONObject _json ) : base(_json) { }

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
        __idOrganization = ISAWS.GetValueFromJSON(_json, "id_organization", "");
        __dateStart = ISAWS.GetValueFromJSON(_json, "date_start", "");
        __dateEnd = ISAWS.GetValueFromJSON(_json, "date_end", "");
        __isTest = (ISAWS.GetValueFromJSONToInt(_json, "is_test", 0) == 1);

        // Cleared first so that calling initFromJSON again replaces the divisions instead of
        // appending to them.
        __divisions.Clear();
        if(_json.HasField("divisions"))
        {
            List<JSONObject> divsJSON = _json.GetField("divisions").list;
            // A null list leaves the event with no divisions.
            if (divsJSON != null)
            {
                for (int i = 0; i < divsJSON.Count; i++)
                {
                    // Divisions are built after the base fields are read, and each receives this
                    // event's __id as its event id.
                    BSUserUpcomingEventDivision tmpDivision = new BSUserUpcomingEventDivision(__id, divsJSON[i]);
                    __divisions.Add(tmpDivision);

                    Debug.LogError("Create division: " + tmpDivision.getId());
                }
            }
        }
	}

    public string getName()
    {
        return __name;
    }

    public bool isTest()
    {
        return __isTest;
    }

    public string getDateStartStr()
    {
        return __dateStart;
    }

    public DateTime getDateStart()
    {
        // Parsed on every call; the stored value stays a string.
        return ISString.ParseDate(__dateStart);
    }

    public DateTime getDateEnd()
    {
        return ISString.ParseDate(__dateEnd);
    }

    public string getIdOrganization()
    {
        return __idOrganization;
    }

    /**
	* @inheritDoc
	*/
    public override List<string> getObjectNamesNeeded()
    {
        List<string> output = base.getObjectNamesNeeded();
        // Requests the owning organization by id, even when the id is empty.
        output.Add("organization:" + __idOrganization);
        return output;
    }

    /*
	 * Sorting 
	 */
    public int CompareTo( BSUserUpcomingEvent _bItem )
    {
        if (_bItem == null)
        {
            return 1;
        }
        else
        {
            string myDate = getDateStartStr();
            // Compares the start strings as text in ascending order, which matches date order only
            // when all of them share one fixed-width format; a null argument returns 1.
            return (myDate.CompareTo(_bItem.getDateStartStr()));
        }
    }

    public List<BSUserUpcomingEventDivision> getDivisions()
    {
        return __divisions;
    }
}
