/*
 * Extends the user profile with a search similarity score and display strings for the person's
 * past events, both read in initFromJSON after the base user fields. Neither is added by
 * exportToJSON, which returns the base export unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BSUserFindResult : BSUser
{
    public const string     OBJECT_TYPE         = "UserFindResult";

    protected float         __similarity        = 0.0f;
    protected List<string>  __pastEvents        = new List<string>();
    
    public BSUserFindResult()
    {

    }

    public BSUserFindResult(JSONObject _json) : base(_json)
    {

    }

    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON( _json );
        __similarity = ISAWS.GetValueFromJSONToFloat(_json, "similarity", 0f);

        //Import past events
        __pastEvents.Clear();
        if (_json.HasField("events"))
        {
            var genericsList = _json.GetField("events").list;
            if (genericsList != null)
            {
                for (var i = 0; i < genericsList.Count; ++i)
                {
                    var jsonObj         = genericsList[i];
                    string eventName    = ISAWS.GetValueFromJSON(jsonObj, "event_name", "");
                    string orgName      = ISAWS.GetValueFromJSON(jsonObj, "org_name", "");
                    int eventYear       = ISAWS.GetValueFromJSONToInt(jsonObj, "event_year", 0);
                    // The org name is prefixed only when the event name does not already contain
                    // it, ignoring case, and an empty org name always counts as contained; e.g.
                    // "Spring Open", "City Club", 2019 gives "CITY CLUB Spring Open (2019)".
                    bool separateOrgName= !eventName.ToLower().Contains(orgName.ToLower());
                    string pastEvent    = eventName + " (" + eventYear.ToString() + ")";
                    if(separateOrgName)
                    {
                        pastEvent       = orgName.ToUpper() + " " + pastEvent;
                    }
                    __pastEvents.Add(pastEvent);
                }
            }
        }
    }

    public override JSONObject exportToJSON()
    {
        return base.exportToJSON();
    }

    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }
    
    public string getSimilarityStr()
    {
        // Up to two decimals with trailing zeros dropped: 0.8567 gives "0.86" and 1 gives "1".
        return __similarity.ToString("0.##");
    }

    public List<string> getPastEvents()
    {
        return __pastEvents;
    }
}
