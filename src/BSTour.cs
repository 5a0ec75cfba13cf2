/*
 * Models a tour: a named organization event that spans whole calendar years and holds its events
 * and tour divisions. initFromJSON lets the base read the shared fields and derives the start and
 * end years from the date strings. It then rebuilds the division and event lists from the nested
 * JSON arrays. setValues follows the same order before creating the id. The year range drives the
 * reported dates and the interval label, and updateNextEvent keeps a running pick of the upcoming
 * event.
 */
using System.Collections.Generic;

using UnityEngine;

public class BSTour : BSOrganizationEvent
{
	public const int STATUS_FINISHED = -1;
	public const int STATUS_DRAFT = 0;
	public const int STATUS_PUBLIC = 1;

    public const string OBJECT_TYPE = "Tour";

	protected int __yearStart = 2017;
	protected int __yearEnd = 2017;
	protected int __nbEvents;
    protected int __nbDivisions;

    protected List<BSEvent> __events = new List<BSEvent>();
    protected List<BSTourDivision> __divisions = new List<BSTourDivision>();

    protected BSEvent __nextEvent;

    // --------------------------------------------------------------------------------------------------
    public BSTour() { }
	public BSTour(string _organizationId, bool _isTest)
		:base(_organizationId, _isTest)
	{
	}

	public BSTour(JSONObject _json) : base(_json) { }

	public BSTour(string _hashtag, string _name, string _shortName, string _orgId, string _dateStart, string _dateEnd, bool _isPrivate=true)
		:base(_hashtag, _name, _shortName, _orgId, _dateStart, _dateEnd, _isPrivate, false)
	{
		__orgId = _orgId;
		initYears();
	}
	
	protected void initYears()
	{
		// A result of 0 means no year could be read from the date string, so that year falls back
		// to 2018.
		__yearStart = ISString.GetYearFromDate(__dateStartStr);
		if (__yearStart == 0) { __yearStart = 2018; }
		__yearEnd = ISString.GetYearFromDate(__dateEndStr);
		if (__yearEnd == 0) { __yearEnd = 2018; }
	}

	public override void initFromJSON(JSONObject _json)
	{
		// Base first, because initYears reads the date strings the base sets.
		base.initFromJSON(_json);
		initYears();
		// These counts come straight from JSON and are kept apart from the lists below, which may
		// be empty while the counts are not.
		__nbEvents = ISAWS.GetValueFromJSONToInt(_json, "nb_events", 0);
        __nbDivisions = ISAWS.GetValueFromJSONToInt(_json, "nb_divisions", 0);

		// Lists are cleared before rebuilding so a reload never duplicates entries; a missing or
		// non-array field leaves them empty.
		__divisions.Clear();
		if (_json.HasField("divisions"))
		{
			List<JSONObject> jItems = _json.GetField("divisions").list;
			if (jItems != null)
			{
				for (int i = 0; i < jItems.Count; i++)
				{
                    BSTourDivision bItem = new BSTourDivision(jItems[i]);
                    __divisions.Add(bItem);
				}
			}
		}

		__events.Clear();
		if (_json.HasField("events"))
		{
			List<JSONObject> jItems = _json.GetField("events").list;
			if (jItems != null)
			{
				for (int i = 0; i < jItems.Count; i++)
				{
					BSEvent bItem = new BSEvent(jItems[i]);
					__events.Add(bItem);
				}
			}
		}
	}

	public override JSONObject exportToJSON()
	{
		// Only the years are added; events and divisions are not written back.
		JSONObject jResult = base.exportToJSON();
		jResult.AddField("year_start", __yearStart);
		jResult.AddField("year_end", __yearEnd);

		return jResult;
	}

	public override Dictionary<string, string> getValues()
	{
		Dictionary<string, string> values = base.getValues();
		values.Add("year_start", __yearStart.ToString());
		values.Add("year_end", __yearEnd.ToString());

		return values;
	}

	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);
		initYears();
		// createId runs after initYears, once the base has applied the new values and the years
		// match them.
		createId();
	}

	
	/// <summary>
	/// Dates widen to whole years: years 2019 and 2020 give 1 January 2019 00:00 to 31 December
	/// 2020 23:59:59.
	/// </summary>
	public override System.DateTime getDateStart() { return new System.DateTime(__yearStart, 1, 1); }
	public override System.DateTime getDateEnd() { return new System.DateTime(__yearEnd, 12, 31, 23, 59, 59); }

	public override bool isTour() { return true; }

	public List<BSEvent> getEvents() { return __events; }
	public List<BSTourDivision> getDivisions() { return __divisions; }

    public void updateNextEvent(BSEvent _event)
    {
        // __nextEvent starts null; each call passes the current pick and the candidate to
        // BSEvent.ChooseClosest with the app's current time and keeps its answer.
        __nextEvent = BSEvent.ChooseClosest(BSAppConfig.Now(), __nextEvent, _event);
    }

    public void setNbEvents(int _num) { __nbEvents = _num; }

    public BSEvent getNextEvent() { return __nextEvent; }


    // --------------------------------------------------------------------------------------------------
    public override string getObjectType() { return OBJECT_TYPE; }
	public override int getYear() { return __yearStart; }
	public int getYearEnd() { return __yearEnd; }

	public override string getDateInterval()
	{
	    string year = __yearStart.ToString();
	    // A tour from 2019 to 2020 gives "2019 - 2020"; a single-year tour gives just "2019".
	    if (__yearEnd != __yearStart) { year += " - " + __yearEnd; }
	    return year;
    }

    public int getNbEvents() { return __nbEvents; }
    public int getNbDivisions() { return __nbDivisions; }
    
    // --------------------------------------------------------------------------------------------------
    public void sortDivisions()
    {
	    __divisions.Sort((a, b) => a.CompareTo(b));
    }
    
    public BSTourDivision getDivision(string _id)
    {
        for (int d = 0; d < __divisions.Count; d++)
        {
            // Linear search by id that returns null when nothing matches; findDivision does the
            // same.
            if (__divisions[d].getId() == _id) { return __divisions[d]; }
        }
        return null;
    }

    public BSTourDivision findDivision(string _id)
    {
        for (int d = 0; d < __divisions.Count; d++)
        {
            if (_id == __divisions[d].getId()) { return __divisions[d]; }
        }
        return null;
    }

    public BSTourDivision getDivisionAt(int _index)
    {
        // Out-of-range indexes give null rather than throwing.
        if (_index >= 0 && _index < __divisions.Count) return __divisions[_index];
        return null;
    }

    public void addDivision(BSTourDivision _division)
    {
        __divisions.Add(_division);
    }

    public bool isDivisionFinished(string _id)
    {
        // An id with no matching division counts as finished.
        var div = findDivision(_id);
        return (div == null || div.isFinished());
    }
}
