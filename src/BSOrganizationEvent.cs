/*
 * Abstract base for events that belong to an organization, layered on BSEntity. It keeps the
 * organization id, test and private flags, raw start and end date strings, and a
 * BSDelegationStatus that holds stored status codes. It reads and writes these through JSON and
 * through string dictionaries. Subclasses turn the strings into dates; those dates plus the stored
 * codes give a display status. That status orders events in CompareTo and also appears in
 * generated ids, which combine the org id, flags, start date and a random letter.
 */
using System.Collections.Generic;

using UnityEngine;

using System;



abstract public class BSOrganizationEvent : BSEntity

{

    /// <summary>
    /// Nothing stores these values: getRealStatus works them out on each call, and CompareTo ranks
    /// them by its own priority instead of this declaration order.
    /// </summary>
    public enum Status

    {

        unknown,

        upcoming,

        onhold,

        live,

        over,

        waitingresults,

        standby

    }



    protected string                     __orgId = "";



    protected bool                       __isTest;

    protected bool                       __isPrivate = true;



    /// <summary>
    /// Only initFromJSON and exportToJSON carry the status codes; getValues and setValues leave
    /// them out, and leave out is_private too.
    /// </summary>
    protected BSDelegationStatus         __status = new BSDelegationStatus();



    protected string                     __dateStartStr;

    protected string                     __dateEndStr;



    public abstract DateTime getDateStart();

    public abstract DateTime getDateEnd();



    public abstract int getYear();





    public BSOrganizationEvent()

    {

    }



    public BSOrganizationEvent(string _orgId, bool _isTest)

    {

        __orgId             = _orgId;

        __isTest            = _isTest;



        // Start and end get the same current-time string, so a new event spans no time until its
        // dates are set.
        __dateStartStr      = ISString.NowToString(true, true, false);

        __dateEndStr        = ISString.NowToString(true, true, false);

    }



    public BSOrganizationEvent(string _id,

                                string _name, string _shortName,

                                string _orgId, 

                                string _dateStart, string _dateEnd,

                                bool _isPrivate = true, bool _isTest = false)

                            : base(_id, _name,_shortName, "","", "","","","")

    {

        __orgId             = _orgId;



        __isPrivate         = _isPrivate;

        __isTest            = _isTest;



        __dateStartStr      = _dateStart;

        __dateEndStr        = _dateEnd;

    }



    public BSOrganizationEvent(JSONObject _json) : base (_json)

    {

    }



    public override void    initFromJSON(JSONObject _json)

    {

        base.initFromJSON(_json);



        __orgId             = ISAWS.GetValueFromJSON(_json, "organization_id");



        // A flag is true only for exactly "1"; any other value, including an empty one, gives
        // false.
        __isTest            = ISAWS.GetValueFromJSON(_json, "is_test") == "1";

        __isPrivate         = ISAWS.GetValueFromJSON(_json, "is_private") == "1";



        __dateStartStr      = ISAWS.GetValueFromJSON(_json, "date_start");

        __dateEndStr        = ISAWS.GetValueFromJSON(_json, "date_end");



        __status.initFromJSON(_json);

    }



    public override JSONObject  exportToJSON()

    {

        JSONObject  rJSON = base.exportToJSON();



        // The event JSON drops the web and social fields that the base export adds.
        rJSON.RemoveField("web_url");

        rJSON.RemoveField("social_fb");

        rJSON.RemoveField("social_tw");

        rJSON.RemoveField("social_in");

        rJSON.RemoveField("social_yt");



        rJSON.AddField("organization_id",   __orgId.ToString());

        rJSON.AddField("is_private",        __isPrivate ? "1" : "0");

        rJSON.AddField("is_test",           __isTest ? "1" : "0");



        // The status and sub-status codes are written as integer strings; initFromJSON hands the
        // same JSON to __status to read them back.
        rJSON.AddField("status",            __status.getStatus()      .ToString());

        rJSON.AddField("status_sub",        __status.getSubStatus()     .ToString());

        rJSON.AddField("status_content",    __status.getStatusContent());



        rJSON.AddField("date_start",        __dateStartStr);

        rJSON.AddField("date_end",          __dateEndStr);



        return rJSON;

    }



    /// <summary>
    /// Stored codes decide first, in the order finished, running, on hold. Only when none holds
    /// does the clock decide: before start gives upcoming, after end gives waitingresults,
    /// otherwise standby. A time exactly equal to start or end counts as standby.
    /// </summary>
    public Status getRealStatus()

    {

        if (__status.isFinished())

        {

            return Status.over;

        }

        else if (__status.isRunning())

        {

            return Status.live;

        }

        else if (__status.isOnHold())

        {

            return Status.onhold;

        }

        else

        {

            DateTime now = BSAppConfig.Now();

            if (now < getDateStart())   return Status.upcoming;

            if (now > getDateEnd())     return Status.waitingresults;

            return Status.standby;

        }

    }



    public bool isPendingValidation()

    {

        // This checks the raw stored codes, not the derived status, so the dates play no part.
        return getStatus() == BSDelegationStatus.STATUS_FINISHED && getSubStatus() == BSDelegationStatus.STATUS_SUB_FINISHED_PENDING;

    }



    public bool isFinishedAndValidated()

    {

        return getStatus() == BSDelegationStatus.STATUS_FINISHED && getSubStatus() == BSDelegationStatus.STATUS_SUB_FINISHED_VALIDATED;

    }



    public bool isRunningOrOnHold()

    {

        Status rStatus = getRealStatus();

        // This uses the derived status, so a finished flag outranks a running flag here.
        return rStatus == Status.live || rStatus == Status.onhold;

    }



    public bool getIsPrivate()   { return __isPrivate; }

    public bool getIsTest()      { return __isTest; }



    virtual public bool isTour() { return false; }





    virtual public string getDateInterval()

    {

        DateTime dtStart = getDateStart();

        DateTime dtEnd   = getDateEnd();

        // An empty string comes back only when both dates are default; if just one is unset, the
        // interval is still formatted.
        if (dtStart == default(DateTime) && dtEnd == default(DateTime))

        {

            return "";

        }

        return BSDateTime.FormatDateInterval(dtStart, dtEnd, true);

    }



    public void              setOrganizationId(string _orgId)

    {

        __orgId = _orgId;

    }



    public string             getOrganizationId()

    {

        return __orgId;

    }



    public void updateStatus(int _status = 0, string _statusContent = "", int _subStatus = 0)

    {

        __status.updateStatus(_status, _statusContent, _subStatus);

    }



    public bool isFinished() { return __status.isFinished(); }

    public bool isRunning()  { return __status.isRunning(); }



    public int getStatus()   { return __status.getStatus(); }

    public int getSubStatus() { return __status.getSubStatus(); }

    public string getStatusContent() { return __status.getStatusContent(); }





    /// <summary>
    /// The base dictionary must not already hold these keys, because Dictionary.Add throws on a
    /// duplicate key.
    /// </summary>
    override public Dictionary<string, string>  getValues()

    {

        Dictionary<string, string> rDico = base.getValues();



        rDico.Add("is_test",        __isTest ? "1" : "0");

        rDico.Add("organization_id",   __orgId);



        rDico.Add("date_start",     __dateStartStr);

        rDico.Add("date_end",       __dateEndStr);



        return rDico;

    }



    /// <summary>
    /// Keys that are missing leave their fields as they were, so a partial dictionary updates only
    /// what it names.
    /// </summary>
    override public void    setValues(Dictionary<string, string> _values)

    {

        base.setValues(_values);



        if (_values.ContainsKey("is_test"))             __isTest            = _values["is_test"] == "1";

        if (_values.ContainsKey("organization_id"))     __orgId             = _values["organization_id"];



        if (_values.ContainsKey("date_start"))          __dateStartStr      = _values["date_start"];

        if (_values.ContainsKey("date_end"))            __dateEndStr        = _values["date_end"];



    }



    protected void   createId()

    {

        // An existing id is kept, so calling this twice does not change the id.
        if (ISString.IsEmpty(__id))

        {

            __id = generateId();

        }

    }



    /// <summary>
    /// The id is built as lowercase org id, "s" for a tour, "t" for a test event, then year minus
    /// 2000, month and day as two digits each. Test events also add hour and minute. A random
    /// letter goes last, and the parts go to Serialize with an empty separator. The year stays two
    /// digits only for years 2000 through 2099.
    /// </summary>
    protected virtual string generateId()

    {

        List<string>    lParts = new List<string>();

        lParts.Add(__orgId.ToLower());



        if (isTour()) lParts.Add("s"); //tOur

        if (__isTest) lParts.Add("t"); //teSt



        DateTime    dtStart = ISString.ParseUtcDate(__dateStartStr);

        // A start string that is empty or fails to parse falls back to the current UTC time, so
        // the id then carries today's date.
        if (dtStart == default(DateTime)) dtStart = System.DateTime.UtcNow;



        lParts.Add((dtStart.Year - 2000).ToString("00"));       //date

        lParts.Add(dtStart.Month.ToString("00"));

        lParts.Add(dtStart.Day.ToString("00"));



        if (__isTest)               //if test add h:mm//

        {

            lParts.Add(dtStart.Hour.ToString("00"));

            lParts.Add(dtStart.Minute.ToString("00"));

        }



        // Random.Range with int bounds excludes the maximum, so the index is 0 to 24. Two events
        // with the same prefix therefore get equal ids with odds of one in 25.
        string[] lLetters = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "x", "y", "z" };

        string   randLetter = lLetters[UnityEngine.Random.Range(0, lLetters.Length)];



        lParts.Add(randLetter);



        return ISString.Serialize(lParts, "", false);

    }



    public string getDateStartStr() { return __dateStartStr; }



    /// <summary>
    /// The argument's string is compared with this one's, so a list sorted with this goes latest
    /// start string first. A null argument ranks before this event.
    /// </summary>
    public int CompareToDateStart( BSOrganizationEvent _bItem)

    {

        if (_bItem == null) return 1;

        return _bItem.getDateStartStr().CompareTo(getDateStartStr());

    }



    /// <summary>
    /// Events that differ in status sort live, on hold, standby, waitingresults, upcoming, and over
    /// last. Events with the same status sort by date. For example, a live event against an
    /// upcoming one returns -1, so the live event comes first.
    /// </summary>
    public int CompareTo(BSOrganizationEvent _bItem)

    {

        if (_bItem == null) return 1;



        Status      rStatus0    = getRealStatus();

        Status      rStatus1    = _bItem.getRealStatus();



        if (rStatus0 == rStatus1)

        {

            if (rStatus0 == Status.over)

            {

                DateTime    dt0 = getDateEnd();

                DateTime    dt1 = _bItem.getDateEnd();

                // A default DateTime is the smallest value, so when only one end date is unset
                // that event sorts last among finished events. When both are unset, the names
                // decide.
                if (dt0 == default(DateTime) && dt1 == default(DateTime)) return getName().CompareTo(_bItem.getName());

                return dt1.CompareTo(dt0);      //last one first

            }

            else

            {

                DateTime    dt0 = getDateStart();

                DateTime    dt1 = _bItem.getDateStart();

                // With ascending start dates, an event whose start is unset sorts ahead of dated
                // events with the same status.
                if (dt0 == default(DateTime) && dt1 == default(DateTime)) return getName().CompareTo(_bItem.getName());

                return dt0.CompareTo(dt1);      //first one first

            }

        }



        else if (rStatus0 == Status.live)   return -1;

        else if (rStatus1 == Status.live)   return 1;



        else if (rStatus0 == Status.onhold)   return -1;

        else if (rStatus1 == Status.onhold)   return 1;



        else if (rStatus0 == Status.standby)   return -1;

        else if (rStatus1 == Status.standby)   return 1;



        else if (rStatus0 == Status.waitingresults)   return -1;

        else if (rStatus1 == Status.waitingresults)   return 1;



        else if (rStatus0 == Status.upcoming)   return -1;

        else if (rStatus1 == Status.upcoming)   return 1;



        // This is reached only when neither status is among the five above, for example over
        // against unknown; it then falls back to enum declaration order.
        return rStatus0.CompareTo(rStatus1);

    }





    override public List<string> getObjectNamesNeeded()

    {

        List<string> rRet = base.getObjectNamesNeeded();

        // The organization is requested only when an org id is set, as "organization:" followed by
        // that id.
        if (!ISString.IsEmpty(__orgId))    rRet.Add("organization:" + __orgId);

        return rRet;

    }

}
