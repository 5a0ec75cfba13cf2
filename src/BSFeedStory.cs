/*
 * Loads a feed entry from JSON into typed fields and a loosely typed content dictionary, and reads
 * that content through conversion helpers that fall back to defaults for missing keys. Each load
 * stamps __ts with the time since application start, which CompareTo uses as the last tie-breaker
 * after date, type, trigger, event, division and rank. getObjectNamesNeeded lists the event, users
 * or tour a story refers to. FilterBadges sorts a list with CompareTo and reduces it to badge
 * level-up stories.
 */
using System;
using System.Collections.Generic;

public class BSFeedStory : BSObject
{
    public enum Source
    {
        home,
        user
    }
    public enum Subject
    {
        user,
        organizer
    }

    public const string OBJECT_TYPE = "FeedStory";

    public const string TYPE_BADGE = "badge";
    public const string TYPE_TOUR = "tour";
    public const string TYPE_FOLLOW = "follow";
    public const string TYPE_EVENT = "event";

    public const string TRIGGER_LEVEL_UP = "level_up";
    public const string TRIGGER_WAVE_RESULT = "wave_result";
    public const string TRIGGER_HEAT_RESULT = "heat_result";
    public const string TRIGGER_EVENT_RESULT = "event_result";
    public const string TRIGGER_UPDATE = "update";
    public const string TRIGGER_FINAL = "final";
    public const string TRIGGER_NEW_FOLLOWER = "new_follower";
    public const string TRIGGER_IS_FOLLOWING = "is_following";

    /// <summary>
    /// Seconds since startup at load time, so stories loaded earlier sort first when everything
    /// else ties.
    /// </summary>
    protected float __ts;
    protected DateTime __dateCreation;
    protected BSApp.Sport __sport;
    protected Subject __subject;
    protected string __subjectId;
    protected string __type;
    protected string __trigger;
    protected Dictionary<string, object> __content = new Dictionary<string, object>();


    public BSFeedStory()
    {

    }
    public BSFeedStory(JSONObject _json) : base(_json)
    {

    }

    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        __ts = UnityEngine.Time.realtimeSinceStartup;
        __dateCreation = ISAWS.GetValueFromJSONToDate(_json, "date_creation");
        __sport = BSApp.StringToSport(ISAWS.GetValueFromJSON(_json, "sport_id"));
        __subject = StringToSubject(ISAWS.GetValueFromJSON(_json, "subject"));
        __subjectId = ISAWS.GetValueFromJSON(_json, "subject_id");
        __type = ISAWS.GetValueFromJSON(_json, "type");
        __trigger = ISAWS.GetValueFromJSON(_json, "trigger");
        __content = ISAWS.GetValueFromJSONToDictionnary(_json, "content");
    }
    public override JSONObject exportToJSON()
    {
        // Writes only what the base export writes; none of the fields read in initFromJSON are
        // added back.
        return base.exportToJSON();
    }
    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }
    public DateTime getDateCreation()
    {
        return __dateCreation;
    }
    public override List<string> getObjectNamesNeeded()
    {
        List<string> list = new List<string>();
        // Heat-result stories reference the event and each user in the comma-separated
        // heat_ranking. Event results reference only the event, and tour stories only the tour;
        // other combinations need nothing.
        if (__type == TYPE_EVENT && __trigger == TRIGGER_HEAT_RESULT)
        {
            list.Add("event:" + toString("event_id"));
            string[] ranks = toList("heat_ranking");
            for (int i = 0; i < ranks.Length; i++)
            {
                list.Add("user:" + ranks[i]);
            }
        }
        else if (__type == TYPE_EVENT && __trigger == TRIGGER_EVENT_RESULT)
        {
            list.Add("event:" + toString("event_id"));
        }
        else if (__type == TYPE_TOUR)
        {
            list.Add("tour:" + toString("tour_id"));
        }
        return list;
    }
    public string getType()
    {
        return __type;
    }
    public string getTrigger()
    {
        return __trigger;
    }
    public float getTS()
    {
        return __ts;
    }
    public BSApp.Sport getSport()
    {
        return __sport;
    }
    public string getSubjectId()
    {
        return __subjectId;
    }
    public string toString(string _field, string _default = "")
    {
        if (__content.ContainsKey(_field))
        {
            return __content[_field].ToString();
        }
        return _default;
    }
    public int toInt(string _field, int _default = 0)
    {
        if (__content.ContainsKey(_field))
        {
            return ISString.ParseInt(__content[_field].ToString());
        }
        return _default;
    }
    public float toFloat(string _field, float _default = 0f)
    {
        if (__content.ContainsKey(_field))
        {
            return ISString.ParseFloat(__content[_field].ToString());
        }
        return _default;
    }
    /// <summary>
    /// True only when the stored value's text is exactly 1.
    /// </summary>
    public bool toBool(string _field, bool _default = false)
    {
        if (__content.ContainsKey(_field))
        {
            return __content[_field].ToString() == "1";
        }
        return _default;
    }
    /// <summary>
    /// Splits the value's text on commas without trimming, e.g. a,b,c gives three ids; a missing
    /// key gives an empty array.
    /// </summary>
    public string[] toList(string _field)
    {
        if (__content.ContainsKey(_field))
        {
            return __content[_field].ToString().Split(new char[] { ',' });
        }
        return new string[] { };
    }
    public static Subject StringToSubject(string _value)
    {
        try { return (Subject)(Enum.Parse(typeof(Subject), _value)); }
        catch { return Subject.user; }
    }

    /// <summary>
    /// Orders newer stories first. On equal dates, different types rank badge, then tour, then
    /// event; within one type, differing triggers put a tour final and an event result first. Event
    /// stories then compare by event id, division id and, for event results, rank ascending, with
    /// __ts breaking any remaining tie.
    /// </summary>
    public int CompareTo(BSFeedStory _bItem)
    {
        if (_bItem == null) return 1;
        var date1 = getDateCreation();
        var date2 = _bItem.getDateCreation();

        //If we're on the same date, we need to check extra parameters
        if (date1 == date2)
        {
            string type1 = getType();
            string type2 = _bItem.getType();


            string trigger1 = getTrigger();
            string trigger2 = _bItem.getTrigger();
            if (type1 != type2)
            {
                if (type1 == TYPE_BADGE) return -1;
                else if (type2 == TYPE_BADGE) return 1;
                if (type1 == TYPE_TOUR) return -1;
                else if (type2 == TYPE_TOUR) return 1;
                if (type1 == TYPE_EVENT) return -1;
                else if (type2 == TYPE_EVENT) return 1;
            }else if (trigger1 != trigger2)
            {
                if(type1 == TYPE_TOUR)
                {
                    //Tour final ranking before update ranking
                    if(trigger1 == TRIGGER_FINAL) return -1;
                    if(trigger2 == TRIGGER_FINAL) return 1;
                }
                else if(type1 == TYPE_EVENT)
                {
                    //Event ranking before heat result
                    if (trigger1 == TRIGGER_EVENT_RESULT) return -1;
                    if (trigger2 == TRIGGER_EVENT_RESULT) return 1;
                }
            }


            string evId1 = "", evId2 = "";
            string evDivId1 = "", evDivId2 = "";
            int rank1 = 0, rank2 = 0;

            if(type1 == TYPE_EVENT)
            {
                evId1 = toString("event_id", "");
                evId2 = _bItem.toString("event_id", "");
                evDivId1 = toString("eventdivision_id", "");
                evDivId2 = _bItem.toString("eventdivision_id", "");
                if(trigger1 == TRIGGER_EVENT_RESULT)
                {
                    rank1 = toInt("rank", 0);
                    rank2 = _bItem.toInt("rank", 0);
                }
            }

            // Each id is compared only when this story's value is non-empty, and rank only when it
            // is non-zero. For example, two event results on the same date, event and division
            // with ranks 3 and 1 put rank 1 first.
            if (!string.IsNullOrEmpty(evId1) && evId1 != evId2) return evId1.CompareTo(evId2);
            if (!string.IsNullOrEmpty(evDivId1) && evDivId1 != evDivId2) return evDivId1.CompareTo(evDivId2);
            if (rank1 != 0 && rank1 != rank2) return rank1.CompareTo(rank2);

            return __ts.CompareTo(_bItem.getTS());
        }
        return date2.CompareTo(date1);
    }

    /// <summary>
    /// Sorts the caller's list in place, then keeps only badge level-up stories; of consecutive
    /// ones sharing the same badge value, only the first is kept. Example: after sorting, level-up
    /// stories with levels 5, 5, 4 give two results, the first 5 and the 4.
    /// </summary>
    public static List<BSFeedStory> FilterBadges(List<BSFeedStory> _stories)
    {
        _stories.Sort((BSFeedStory a, BSFeedStory b) => {
            return a.CompareTo(b);
        });
        List<BSFeedStory> toReturn = new List<BSFeedStory>();
        int i = 0;
        while(i < _stories.Count)
        {
            string type =_stories[i].getType() ;
            string trigger = _stories[i].getTrigger();
            if(type == TYPE_BADGE && trigger == TRIGGER_LEVEL_UP)
            {
                 toReturn.Add(_stories[i]);
                // The level is read from the content key named by TYPE_BADGE, that is badge.
                string level = _stories[i].toString(TYPE_BADGE);
                do
                {
                    i++;
                } while (i < _stories.Count && _stories[i].getType() == TYPE_BADGE && _stories[i].getTrigger() == TRIGGER_LEVEL_UP && _stories[i].toString(TYPE_BADGE) == level);
            }
            else
            {
                i++;
            }
        }
        
        return toReturn;
    }
}
