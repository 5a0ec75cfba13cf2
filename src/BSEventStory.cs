/*
 * Models a generated highlight for one event division in one of three categories: a participant
 * achievement, a heat outcome or a single run. The static factories build each kind from division,
 * heat and participant objects. Participant stories carry one integer, while heat and run stories
 * carry a string dictionary of round details. initFromJSON and exportToJSON convert between that
 * state and JSON, choosing the content shape from the category, and export also writes a range key
 * derived from the same content. getDivisionFullName, getRangeKey and CompareTo all read the round
 * keys that EventHeat and EventRun write.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BSEventStory : BSObject
{
    /// <summary>
    /// The category fixes the content shape and the range key format: event_participant uses
    /// __contentInt, and the other two use __content.
    /// </summary>
    public enum Category
    {
        event_participant,
        event_heat,
        event_run
    }
    /// <summary>
    /// Types are stored in JSON by name through ToString, so renaming a value changes the stored
    /// text, and older entries then fail to parse and load as flawless.
    /// </summary>
    public enum Type
    {
        flawless,
        wildcard,
        trial,
        perfect, domination, close, buzzer_beater, highscoring, comboed
    }
    public const string OBJECT_TYPE = "EventStory";

    protected Category __category;
    protected Type __type;
    protected DateTime __dateCreation;
    protected string __sportId;
    protected string __eventId;
    protected string __eventDivisionId;
    /// <summary>
    /// The first main user identifies participant and run stories in the range key and is what
    /// getUserId returns; the other list holds secondary riders.
    /// </summary>
    protected List<string> __userIdsMain = new List<string>();
    protected List<string> __userIdsOther = new List<string>();
    /// <summary>
    /// Used only by event_participant stories: heats won for flawless, and a rank for wildcard and
    /// trial.
    /// </summary>
    protected int __contentInt;
    /// <summary>
    /// Stays null until addContentValue runs or a non-participant story is loaded; getString and
    /// getInt return their defaults while it is null.
    /// </summary>
    protected Dictionary<string, string> __content;

    public BSEventStory()
    {

    }
    /// <summary>
    /// Takes the event id, division id and sport from the division and passes the division id to
    /// the base constructor; the factories add users and content afterwards.
    /// </summary>
    public BSEventStory(Category _category, Type _type, BSEventDivision _division, DateTime _date) : base(_division.getId())
    {
        __category = _category;
        __type = _type;
        __dateCreation = _date;
        __eventId = _division.getEventId();
        __eventDivisionId = _division.getId();
        __sportId = _division.getSport().ToString();
    }
    public BSEventStory(JSONObject _json) : base(_json)
    {

    }

    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        // A missing or unknown category or type falls back to event_participant or flawless
        // through the parsers below.
        __category = StringToCategory(ISAWS.GetValueFromJSON(_json, "category"));
        __type = StringToType(ISAWS.GetValueFromJSON(_json, "type"));
        __dateCreation = ISString.ParseUtcDate(ISAWS.GetValueFromJSON(_json, "date_creation"));
        __sportId = ISAWS.GetValueFromJSON(_json, "sport_id");
        __eventId = ISAWS.GetValueFromJSON(_json, "event_id");
        __eventDivisionId = ISAWS.GetValueFromJSON(_json, "eventdivision_id");
        __userIdsMain = ISString.DeserializeList(ISAWS.GetValueFromJSON(_json, "user_ids_main"));
        __userIdsOther = ISString.DeserializeList(ISAWS.GetValueFromJSON(_json, "user_ids_others"));

        JSONObject content = _json.GetField("content");
        // Content is read as an integer or as a dictionary depending on the category parsed above,
        // matching the shape exportToJSON writes.
        if (__category == Category.event_participant)
        {
            __contentInt = ISAWS.GetValueFromJSONToInt(content, "int_value");
        }
        else
        {
            __content = ISAWS.GetValueFromJSONToStringDictionnary(content);
        }
    }
    public override JSONObject exportToJSON()
    {
        JSONObject json = base.exportToJSON();

        // The range key is rebuilt on every export from category, type, users and content, so
        // participant and run stories need a main user by this point or indexing the list throws.
        json.AddField("range_key", getRangeKey());
        json.AddField("category", __category.ToString());
        json.AddField("type", __type.ToString());
        json.AddField("date_creation", ISString.DateToString(__dateCreation, true, true, false));
        json.AddField("sport_id", __sportId);
        json.AddField("event_id", __eventId);
        json.AddField("eventdivision_id", __eventDivisionId);
        json.AddField("user_ids_main", ISString.Serialize(__userIdsMain));
        json.AddField("user_ids_others", ISString.Serialize(__userIdsOther));
        JSONObject content = new JSONObject();
        // Participant stories write only int_value, as a string; for the other categories each
        // content pair becomes a field, and a null dictionary gives an empty content object.
        if(__category == Category.event_participant)
        {
            content.AddField("int_value", __contentInt.ToString());
        }
        else
        {
            if (__content != null)
            {
                foreach (KeyValuePair<string, string> pair in __content)
                {
                    content.AddField(pair.Key, pair.Value);
                }
            }
        }
        json.AddField("content", content);
        return json;
    }
    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }
    /// <summary>
    /// Inserts or replaces the value for the key, creating the dictionary on first use.
    /// </summary>
    public void addContentValue(string _key, string _value)
    {
        if (__content == null) __content = new Dictionary<string, string>();
        if (!__content.ContainsKey(_key))
        {
            __content.Add(_key, _value);
        }
        else
        {
            __content[_key] = _value;
        }
    }

    /// <summary>
    /// Joins the category and type names, e.g. event_heat and close give event_heat_close.
    /// </summary>
    public string getCode()
    {
        return __category.ToString() + "_" + __type.ToString();
    }
    public string getEventId()
    {
        return __eventId;
    }
    public string getDivisionId()
    {
        return __eventDivisionId;
    }
    public Category getCategory()
    {
        return __category;
    }
    public string getString(string _key, string _default = "")
    {
        if (__content == null) return _default;
        if (__content.ContainsKey(_key)) return __content[_key];
        return _default;
    }
    /// <summary>
    /// Converts the stored string with ISString.ParseInt; a missing key or a null dictionary
    /// returns the default.
    /// </summary>
    public int getInt(string _key, int _default = 0)
    {
        if (__content == null) return _default;
        if (__content.ContainsKey(_key)) return ISString.ParseInt(__content[_key]);
        return _default;
    }
    public DateTime getDateCreation()
    {
        return __dateCreation;
    }
    /// <summary>
    /// Starts from the division name and, for heat and run stories, appends the heat name built
    /// from the round keys in content.
    /// </summary>
    public string getDivisionFullName()
    {
        string result = BSDivisionObject.GetDivisionNameFromId(__eventId, __eventDivisionId);

        if (hasHeatInformation())
        {
            int index = getInt("round_heat_index");
            int nbHeats = getInt("round_nb_heats");
            int depth = getInt("round_depth");
            string subevent = getString("round_subevent");
            string round_id = getString("round_universal_id");
            // The factories in this class write neither round_name_override nor
            // round_session_index, so unless loaded from JSON these read as empty and 0.
            string name_override = getString("round_name_override");
            int indexSession = getInt("round_session_index");

            result += " - " + BSEventMgtHeat.BuildFullName(index, nbHeats, depth, subevent, round_id, indexSession, name_override);
        }

        return result;
    }
    public bool hasHeatInformation()
    {
        return (__category == Category.event_heat || __category == Category.event_run);
    }
    public bool hasRunInformation()
    {
        return (__category == Category.event_run);
    }
    /// <summary>
    /// Builds a key from the story's subject. For example, a heat story of type close with round_id
    /// r1 and heat index 2 gives event_heat:close:r1:2, and a perfect run story for user u7 on wave
    /// 3 of that heat gives event_run:perfect:r1:2:u7:3.
    /// </summary>
    protected string getRangeKey()
    {
        string key = __category.ToString() + ":" + __type.ToString() + ":";
        if (__category == Category.event_participant)
        {
            key += __userIdsMain[0];
        }
        else if (__category == Category.event_heat)
        {
            key += getString("round_id") + ":" + getString("round_heat_index");
        }
        else if (__category == Category.event_run)
        {
            key += getString("round_id") + ":" + getString("round_heat_index") + ":" + __userIdsMain[0] + ":" + getString("wave_index");
        }
        else
        {
            // Reached only for a category value outside the three named ones; appends the creation
            // date and a random number from 0 to 499.
            key += ISString.DateToString(__dateCreation, true, true, false) + "." + UnityEngine.Random.Range(0, 500).ToString();
        }
        return key;
    }
    /// <summary>
    /// Adds a main user by default; pass false for a secondary user. Duplicates are not checked.
    /// </summary>
    public void addUser(string _id, bool _isMain = true)
    {
        if (_isMain)
        {
            __userIdsMain.Add(_id);
        }
        else
        {
            __userIdsOther.Add(_id);
        }
    }
    public void setContentInt(int _content)
    {
        __contentInt = _content;
    }
    /// <summary>
    /// Returns the first main user, or an empty string when there is none.
    /// </summary>
    public string getUserId()
    {
        if (__userIdsMain.Count > 0) return __userIdsMain[0];
        return "";
    }

    /// <summary>
    /// Participant factories each store one main user and one integer; the event_participant
    /// category means the content is that integer, not a dictionary.
    /// </summary>
    public static BSEventStory EventParticipant_flawless(BSEventDivision _division, DateTime _date, BSOrganizationEventParticipant _participant, int _nbHeatsWon)
    {
        BSEventStory result = new BSEventStory(Category.event_participant, Type.flawless, _division, _date);
        result.addUser(_participant.getIdUser());
        result.setContentInt(_nbHeatsWon);
        return result;
    }
    public static BSEventStory EventParticipant_wildcard(BSEventDivision _division, DateTime _date, BSOrganizationEventParticipant _participant, int _rank)
    {
        BSEventStory result = new BSEventStory(Category.event_participant, Type.wildcard, _division, _date);
        result.addUser(_participant.getIdUser());
        result.setContentInt(_rank);
        return result;
    }
    public static BSEventStory EventParticipant_trial(BSEventDivision _division, DateTime _date, BSOrganizationEventParticipant _participant, int _rank)
    {
        BSEventStory result = new BSEventStory(Category.event_participant, Type.trial, _division, _date);
        result.addUser(_participant.getIdUser());
        result.setContentInt(_rank);
        return result;
    }

    public static BSEventStory EventHeat_perfect(BSEventDivision _division, DateTime _date, BSEventMgtHeat _heat, List<BSEventMgtHeatParticipant> _riders)
    {
        return EventHeat(_division, _date, _heat, _riders, Type.perfect);
    }
    public static BSEventStory EventHeat_domination(BSEventDivision _division, DateTime _date, BSEventMgtHeat _heat, List<BSEventMgtHeatParticipant> _riders)
    {
        return EventHeat(_division, _date, _heat, _riders, Type.domination);
    }
    public static BSEventStory EventHeat_comboed(BSEventDivision _division, DateTime _date, BSEventMgtHeat _heat, List<BSEventMgtHeatParticipant> _riders)
    {
        return EventHeat(_division, _date, _heat, _riders, Type.comboed);
    }
    public static BSEventStory EventHeat_close(BSEventDivision _division, DateTime _date, BSEventMgtHeat _heat, List<BSEventMgtHeatParticipant> _riders)
    {
        return EventHeat(_division, _date, _heat, _riders, Type.close);
    }
    public static BSEventStory EventHeat_buzzer_beater(BSEventDivision _division, DateTime _date, BSEventMgtHeat _heat, List<BSEventMgtHeatParticipant> _riders)
    {
        return EventHeat(_division, _date, _heat, _riders, Type.buzzer_beater);
    }
    public static BSEventStory EventHeat_highscoring(BSEventDivision _division, DateTime _date, BSEventMgtHeat _heat, List<BSEventMgtHeatParticipant> _riders)
    {
        return EventHeat(_division, _date, _heat, _riders, Type.highscoring, 2);
    }
    /// <summary>
    /// The first _nbMain riders become main users without checks, so the list must hold at least
    /// that many non-null entries. Later riders are added as secondary users only when non-null
    /// with a non-empty id. Example: riders A, B, C with _nbMain 2 give main A, B and other C.
    /// </summary>
    public static BSEventStory EventHeat(BSEventDivision _division, DateTime _date, BSEventMgtHeat _heat, List<BSEventMgtHeatParticipant> _riders, Type _type, int _nbMain = 1)
    {
        BSEventStory result = new BSEventStory(Category.event_heat, _type, _division, _date);
        for (int i = 0; i < _nbMain; i++)
        {
            result.addUser(_riders[i].getUserId());
        }
        for (int i = _nbMain; i < _riders.Count; i++)
        {
            if (_riders[i] != null && _riders[i].getUserId() != "")
            {
                result.addUser(_riders[i].getUserId(), false);
            }
        }
        // These round keys feed getDivisionFullName and CompareTo, and round_id also goes into the
        // range key.
        result.addContentValue("round_heat_index", _heat.getIndexInRound().ToString());
        result.addContentValue("round_nb_heats", _heat.getRound().getNbHeats().ToString());
        result.addContentValue("round_depth", _heat.getRound().getRoundDepth("").ToString());
        result.addContentValue("round_subevent", _heat.getRound().getSubEvent());
        result.addContentValue("round_universal_id", _heat.getUniversalRoundId());
        result.addContentValue("round_id", _heat.getRoundId());

        return result;
    }
    /// <summary>
    /// Stores one main user, wave_index and the same round keys as EventHeat; wave_index and
    /// round_id complete the run range key.
    /// </summary>
    public static BSEventStory EventRun_perfect(BSEventDivision _division, DateTime _date, BSEventMgtHeat _heat, BSEventMgtHeatParticipant _participant, int _runIndex)
    {
        BSEventStory result = new BSEventStory(Category.event_run, Type.perfect, _division, _date);
        result.addUser(_participant.getUserId());
        result.addContentValue("wave_index", _runIndex.ToString());
        result.addContentValue("round_heat_index", _heat.getIndexInRound().ToString());
        result.addContentValue("round_nb_heats", _heat.getRound().getNbHeats().ToString());
        result.addContentValue("round_depth", _heat.getRound().getRoundDepth("").ToString());
        result.addContentValue("round_subevent", _heat.getRound().getSubEvent());
        result.addContentValue("round_universal_id", _heat.getUniversalRoundId());
        result.addContentValue("round_id", _heat.getRoundId());
        return result;
    }
    /// <summary>
    /// Enum.Parse matches names case-sensitively; any parse failure, including null input, returns
    /// event_participant.
    /// </summary>
    public static Category StringToCategory(string _value)
    {
        try { return (Category)(Enum.Parse(typeof(Category), _value)); }
        catch { return Category.event_participant; }
    }
    /// <summary>
    /// Same parsing rule; failures return flawless.
    /// </summary>
    public static Type StringToType(string _value)
    {
        try { return (Type)(Enum.Parse(typeof(Type), _value)); }
        catch { return BSEventStory.Type.flawless; }
    }
    /// <summary>
    /// Lists the event and every main and secondary user as prefixed names such as event:id and
    /// user:id, keeping duplicates.
    /// </summary>
    public override List<string> getObjectNamesNeeded()
    {
        List<string> list = new List<string>();
        list.Add("event:" + __eventId);

        for (int i = 0; i < __userIdsMain.Count; i++)
        {
            list.Add("user:" + __userIdsMain[i]);
        }
        for (int i = 0; i < __userIdsOther.Count; i++)
        {
            list.Add("user:" + __userIdsOther[i]);
        }
        return list;
    }

    /// <summary>
    /// Sorts newer stories first by creation date. On equal dates, participant stories come before
    /// heat and run stories. Stories from the same round put the higher heat index first; otherwise
    /// round universal ids are compared as strings. Two participant stories on the same date
    /// compare equal, since both read an empty round id and heat index 0.
    /// </summary>
    public int CompareTo(BSEventStory _bItem)
    {
        if (_bItem == null) return 1;
        DateTime date1 = getDateCreation();
        DateTime date2 = _bItem.getDateCreation();

        //If we're on the same date, we need to check extra parameters
        if (date1 == date2)
        {
            Category category1 = getCategory();
            Category category2 = _bItem.getCategory();
            if (category1 == Category.event_participant && category2 != Category.event_participant) return -1;
            else if (category2 == Category.event_participant && category1 != Category.event_participant) return 1;
            string universalId1 = getString("round_universal_id");
            string universalId2 = _bItem.getString("round_universal_id");
            if (universalId1 == universalId2)
            {
                int heatIndex1 = getInt("round_heat_index");
                int heatIndex2 = _bItem.getInt("round_heat_index");
                if (heatIndex1 > heatIndex2) return -1;
                else if (heatIndex1 < heatIndex2) return 1;
                else return 0;
            }
            return universalId1.CompareTo(universalId2);
        }
        return date2.CompareTo(date1);
    }
}
