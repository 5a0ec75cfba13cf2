/*
 * Holds one slot of a heat: its position, the linked event participant and a scoring object whose
 * kind decides how the slot is scored and compared. The id is built from the heat id and slot
 * index. The scoring is picked from the rules type at construction or rebuilt from JSON.
 * exportToJSON and initFromJSON share the same keys, and merge relies on that round trip to copy
 * another slot. A forced rank overrides setRank and, when set on the comparing slot, decides the
 * CompareTo_ result. A team lineup is kept as a dictionary that is serialised to one string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//----------------------------------------------------------------------------------------------------------
public class BSEventMgtHeatParticipant : BSObject {
//----------------------------------------------------------------------------------------------------------

    public const string     OBJECT_TYPE = "EventMgtHeatParticipant";

    protected string                                    __heatId;
    /// <summary>
    /// Position in the heat. It forms part of the id and is the last tie-breaker in every
    /// CompareTo_ method.
    /// </summary>
    protected int                                       __index;
    protected string                                    __participantId;
    protected string                                    __participant3rdPartyId;    
    protected int                                       __rank;
    protected bool                                      __isNoShow;                 //Tag only, don't use this to check if participant is null! (See BSEventMgtHeat)
    protected BSOrganizationEventParticipant            __user;
    protected BSEventMgtHeatParticipantScoring          __scoring;
    /// <summary>
    /// Values above 0 mean forced. The -1 default here and 0 read from JSON both mean no forced
    /// rank.
    /// </summary>
    protected int                                       __forcedRank = -1;

    /// <summary>
    /// Keys are the ids that setSubstitution matches, and values are handled by BSUserRoster.
    /// setLineup, setTeamStartersOnCourt and setSubstitution each replace the whole dictionary.
    /// </summary>
    protected Dictionary<string, string>                __lineup = new Dictionary<string, string>();

    //----------------------------------------------------------------------------------------------------------
    public BSEventMgtHeatParticipant() { }

    //----------------------------------------------------------------------------------------------------------
    public BSEventMgtHeatParticipant(string _heatId, int _index, string _participantId,string _participant3rdPartyId, BSEventMgtScoringRules.ScoringType _type = BSEventMgtScoringRules.ScoringType.timing,string _jerseyColor="") : base(CreateId(_heatId,_index)) {

        __heatId = _heatId;
        __index = _index;
        setParticipantId(_participantId, _participant3rdPartyId);

        // Timing, workout and bvaldador get their own scoring classes. Every other type falls back
        // to judging, the only one that takes the jersey colour.
        if (_type == BSEventMgtScoringRules.ScoringType.timing)
            __scoring = new BSEventMgtHeatParticipant_timing();
        else if (_type == BSEventMgtScoringRules.ScoringType.workout)
            __scoring = new BSEventMgtHeatParticipant_workout();
        else if (_type == BSEventMgtScoringRules.ScoringType.bvaldador)
            __scoring = new BSEventMgtHeatParticipant_bvaldador();
        else
            __scoring = new BSEventMgtHeatParticipant_judging(_jerseyColor);

    }

    //----------------------------------------------------------------------------------------------------------  
    public BSEventMgtHeatParticipant(JSONObject _json) : base(_json) { }


    //----------------------------------------------------------------------------------------------------------
    public void merge(BSEventMgtHeatParticipant _other) {

        // Null and self are ignored, so a slot never re-reads its own export.
        if (_other == null) {
            return;
        }

        if (_other == this) {
            return;
        }

        // Copies through a JSON round trip, so the scoring is rebuilt as a new object. The user is
        // replaced only when the other slot has one; otherwise the current user stays.
        JSONObject json = _other.exportToJSON();
        initFromJSON(json);
    }

    //----------------------------------------------------------------------------------------------------------
    public override void initFromJSON(JSONObject _json) {
        base.initFromJSON(_json);

        __heatId = ISAWS.GetValueFromJSON(_json,"heat_id","");
        __index = ISAWS.GetValueFromJSONToInt(_json, "index", 0);        
        __participantId = ISAWS.GetValueFromJSON(_json, "participant_id","");
        __participant3rdPartyId = ISAWS.GetValueFromJSON(_json, "participant_3rd_id", "");
        __rank = ISAWS.GetValueFromJSONToInt(_json, "rank",0);

        // A missing forced_rank reads as 0, which isForcedRank treats the same as the -1 default.
        __forcedRank = ISAWS.GetValueFromJSONToInt(_json,"forced_rank",0);

        __isNoShow = (ISAWS.GetValueFromJSONToInt(_json, "no_show", 0) == 1);

        // Scoring is recreated from the fields that the scoring object wrote into this same JSON
        // in exportToJSON.
        __scoring = BSEventMgtHeatParticipantScoring.CreateScoring(_json);

        // Without a participant field the existing __user is kept, not cleared.
        if (_json.HasField("participant")) {
            JSONObject participant = _json.GetField("participant");
            __user = new BSOrganizationEventParticipant(participant);
        }        

        string lineup = ISAWS.GetValueFromJSON(_json, "lineup", "");
        setLineup(lineup);
    }
    

    //----------------------------------------------------------------------------------------------------------
    public override JSONObject exportToJSON() {

        JSONObject json = base.exportToJSON();        

        json.AddField("heat_id", __heatId);
        json.AddField("index", __index);        
        json.AddField("participant_id", __participantId);
        json.AddField("participant_3rd_id", __participant3rdPartyId);        
        json.AddField("rank", __rank);
        json.AddField("forced_rank",__forcedRank);
        json.AddField("no_show",__isNoShow?1:0);

        // The lineup is flattened to one string with ']' and '[' as separators, the same pair
        // setLineup uses to read it back.
        json.AddField("lineup", ISString.Serialize(__lineup,']','['));
        
        if (__scoring != null) {
            // The scoring adds its own fields directly to this object rather than under a sub-key.
            json = __scoring.exportToJSON(json);
        }

        if (__user != null) {
            json.AddField("participant", __user.exportToJSON());
        }
        
        return json;
    }
    
    //----------------------------------------------------------------------------------------------------------
    public override string getObjectType() {
        return OBJECT_TYPE;
    }

    //----------------------------------------------------------------------------------------------------------
    public void setParticipantId(string _participantId, string _3rdPartyId) {
        __participantId = _participantId;
        __participant3rdPartyId = _3rdPartyId;
    }

    //----------------------------------------------------------------------------------------------------------
    public BSOrganizationEventParticipant getParticipant() {
        return __user;
    }

    //---------------------------------------------------------------------------------------------------------
    public void setIsNoShow(bool _noShow) {
        __isNoShow = _noShow;
    }

    //---------------------------------------------------------------------------------------------------------
    public bool getIsNoShow() {
        return __isNoShow;
    }

    //----------------------------------------------------------------------------------------------------------
    public BSUser getUser() {
        if (__user != null) {
            return __user.getUser();
        } 
        return null;
    }

    //----------------------------------------------------------------------------------------------------------
    public bool isUserEmpty() {
        if (__user == null) {
            return true;
        }
        return __user.isUserEmpty();
    }


    //----------------------------------------------------------------------------------------------------------
    public string getName(bool _short = false,bool _add3rdPartyId=true) {
        // Example: user name "Rider A" with third-party id "42" gives "Rider A (#42)". With no
        // user the result is just "(#42)", and with no id there is no suffix.
        string name = "";
        BSUser user = getUser();
        if (user != null) {
            name = (_short) ? user.getShortName() : user.getName();            
        }
        if (_add3rdPartyId) {
            name = appendBidNumberExtension(name);
        }
        return name;
    }

    //----------------------------------------------------------------------------------------------------------
    public int getSeed() {
        if (__user != null) {
            return __user.getSeed();
        }
        return -1;  // -1 = not defined
    }

    //----------------------------------------------------------------------------------------------------------
    public string appendBidNumberExtension(string _name) {
        string bidNumberExtension = getBidNumberExtension();

        if (!string.IsNullOrEmpty(bidNumberExtension)) {

            // The space is added only when there is a name to separate from the suffix.
            if (!string.IsNullOrEmpty(_name)) {
                _name += " ";
            }
            _name += bidNumberExtension;
        }

        return _name;
    }

    //----------------------------------------------------------------------------------------------------------
    public string getBidNumberExtension() {
        // A null or empty third-party id gives no suffix; otherwise the id is wrapped as "(#id)".
        if (!string.IsNullOrEmpty(__participant3rdPartyId)) {
            return "(#" + __participant3rdPartyId + ")";
        }
        return "";
    }

    //----------------------------------------------------------------------------------------------------------
    public string getCountryCode() {
        BSUser user = getUser();
        if (user != null) {
            return user.getCountryCode();
        }
        return "";
    }

    //----------------------------------------------------------------------------------------------------------
    public void setUser(BSOrganizationEventParticipant _user) {
        __user = _user;
        // A null user clears the link but keeps the previous participant ids.
        if (_user != null) {
            __participantId = _user.getId();
            __participant3rdPartyId = _user.get3rdPartyId();
        }
    }

    //----------------------------------------------------------------------------------------------------------
    public string getHeatId() { return __heatId; }

    //----------------------------------------------------------------------------------------------------------
    public string getParticipantId() { return __participantId; }

    //----------------------------------------------------------------------------------------------------------
    public string getParticipant3rdPartyId() { return __participant3rdPartyId; }


    //----------------------------------------------------------------------------------------------------------
    public string getUserId() {
        if (__user != null) {
            return __user.getIdUser();
        }
        return "";
    }


    //----------------------------------------------------------------------------------------------------------
    public int getIndexInHeat() { return __index; }

    
    //----------------------------------------------------------------------------------------------------------
    public int getRank() { return __rank; }

    //----------------------------------------------------------------------------------------------------------
    public void setRank(int _rank) { 
        // While a forced rank is set, rank updates coming from result sorting are ignored.
        if (!isForcedRank()) {
            __rank = _rank; 
        }
    }

    //----------------------------------------------------------------------------------------------------------
    public void setForcedRank(int _rank, string _moreData="") {
        // Sets the live rank and the forced rank together and lets the scoring keep its own forced
        // data. A rank of 0 or less is stored, but isForcedRank still reports false.
        __rank = _rank;
        __forcedRank = _rank;
        __scoring.setForcedRank(_rank, _moreData);
    }

    //----------------------------------------------------------------------------------------------------------
    public bool isForcedRank() {
        return (__forcedRank > 0);
    }

    //----------------------------------------------------------------------------------------------------------
    public int getForcedRank() {
        return __forcedRank;
    }

    //----------------------------------------------------------------------------------------------------------
    public static string CreateId(string _heatId, int _index) {
        // Example: heat "h1" with index 3 gives "h1_3"; the typed constructor passes this as the
        // object id.
        return _heatId + "_" + _index.ToString();
    }

    //----------------------------------------------------------------------------------------------------------
    public void reset(bool _rankOnly=false) {
                
        // Rank, forced rank, no-show and lineup are cleared in every case; _rankOnly only spares
        // the scoring data.
        __rank = 0;
        __forcedRank = -1;
        __isNoShow = false;

        __lineup.Clear();

        if (__scoring != null && !_rankOnly) {
            __scoring.reset();
        }
    }
    

    //-------------------------------------------------------------------------------------------------------
    public int CompareTo_scoring(BSEventMgtHeatParticipant _bItem) {

        // A null other slot makes this slot compare greater.
        if (_bItem == null) {
            return 1;
        }
        if (this == _bItem) {
            return 0;
        }

        // Only this slot's forced rank is checked. For example, 2 against 5 gives 1, and against
        // an unforced slot (-1 or 0) it gives -1. If only the other slot is forced, scoring
        // decides.
        if (__forcedRank > 0) {
            if (__forcedRank < _bItem.getForcedRank()) {
                return 1;
            }
            return -1;
        }

        int compareTo_step1 = 0;
        // Without judging scoring the comparison goes straight to the index tie-break.
        if (!isJudgingEmpty()) {
            compareTo_step1 = getJudging().CompareTo(_bItem.getJudging());
        }

        if (compareTo_step1 == 0) {
            // Reversed index comparison: index 1 against index 4 gives 1, so the lower index
            // compares greater.
            return _bItem.getIndexInHeat().CompareTo(__index);
        }
        return compareTo_step1;
    }

    //---------------------------------------------------------------------------------------------------------
    public int CompareTo_workout(BSEventMgtHeatParticipant _bItem) {
        
        if (_bItem == null) {
            return 1;
        }
        if (this == _bItem) {
            return 0;
        }

        // Same forced-rank and index rules as CompareTo_scoring, applied to workout scoring. The
        // workout scorer's getResult calls this with swapped arguments.
        if (__forcedRank > 0) {
            if (__forcedRank < _bItem.getForcedRank()) {
                return 1;
            }
            return -1;
        }

        int compareTo_step1 = 0;
        if (!isWorkoutEmpty()) {
            compareTo_step1 = getWorkout().CompareTo(_bItem.getWorkout());
        }

        if (compareTo_step1 == 0) {
            return _bItem.getIndexInHeat().CompareTo(__index);
        }


        return compareTo_step1;
    }

    //---------------------------------------------------------------------------------------------------------
    public int CompareTo_bvaldador(BSEventMgtHeatParticipant _bItem) {

        if (_bItem == null) {
            return 1;
        }
        if (this == _bItem) {
            return 0;
        }

        // Same rules again, this time for bvaldador scoring.
        if (__forcedRank > 0) {
            if (__forcedRank < _bItem.getForcedRank()) {
                return 1;
            }
            return -1;
        }

        int compareTo_step1 = 0;
        if (!isBvaldaDorEmpty()) {
            compareTo_step1 = getBvaldaDor().CompareTo(_bItem.getBvaldaDor());
        }

        if (compareTo_step1 == 0) {
            return _bItem.getIndexInHeat().CompareTo(__index);
        }


        return compareTo_step1;
    }

    //---------------------------------------------------------------------------------------------------------
    public int CompareTo_timing(BSEventMgtHeatParticipant _bItem,BSRaceModel.Sort _sort) {

        // Unlike the other comparisons this one is ascending: a result below 0 puts this slot
        // first, and a null other slot goes after it.
        if (_bItem == null) { 
            return -1;
        }
        if (this == _bItem) {
            return 0;
        }

        // Slots with a user come before empty slots, before forced ranks or times are considered.
        if (_bItem.isUserEmpty() && !isUserEmpty()) {
            return -1;
        }
        if (!_bItem.isUserEmpty() && isUserEmpty()) {
            return 1;
        }

        // Forced 2 against forced 5 gives -1, placing this slot first; against an unforced slot it
        // gives 1.
        if (__forcedRank > 0) {
            if (__forcedRank < _bItem.getForcedRank()) {
                return -1;
            }            
            return 1;
        }


        int compareTo_step1 = 0;
        if (!isTimingEmpty()) {
            compareTo_step1 = getTiming().CompareTo(_bItem.getTiming(),_sort);
        }

        if (compareTo_step1 == 0) {
            // Ties keep heat order, so index 1 against index 4 gives -1.
            return __index.CompareTo(_bItem.getIndexInHeat());
        }
        return compareTo_step1;
    }


    //----------------------------------------------------------------------------------------------------------
    public BSEventMgtHeatParticipant_judging getJudging() {
        if (__scoring != null) {
            // The as cast yields null when the scoring is of another kind, which is what the
            // matching is...Empty check relies on.
            return __scoring as BSEventMgtHeatParticipant_judging;
        }
        return null;
    }

    //----------------------------------------------------------------------------------------------------------
    public BSEventMgtHeatParticipant_timing getTiming() {
        if (__scoring != null) {
            return __scoring as BSEventMgtHeatParticipant_timing;
        }
        return null;
    }

    //----------------------------------------------------------------------------------------------------------
    public BSEventMgtHeatParticipant_workout getWorkout() {
        if (__scoring != null) {
            return __scoring as BSEventMgtHeatParticipant_workout;
        }
        return null;
    }

    //----------------------------------------------------------------------------------------------------------
    public BSEventMgtHeatParticipant_bvaldador getBvaldaDor() {
        if (__scoring != null) {
            return __scoring as BSEventMgtHeatParticipant_bvaldador;
        }
        return null;
    }


    //----------------------------------------------------------------------------------------------------------
    public bool isJudgingEmpty() { return (getJudging() == null); }

    //----------------------------------------------------------------------------------------------------------
    public bool isTimingEmpty() { return (getTiming() == null); }

    //----------------------------------------------------------------------------------------------------------
    public bool isWorkoutEmpty() { return (getWorkout() == null); }

    //----------------------------------------------------------------------------------------------------------
    public bool isBvaldaDorEmpty() { return (getBvaldaDor() == null); }



    //----------------------------------------------------------------------------------------------------------
    public string getScoreStr() { 

        // Checks run in a fixed order: empty user, forced rank, then judging, timing, bvaldador
        // and workout scoring. The first match decides the text.
        if (isUserEmpty()) {
            return "";
        }

        if (isForcedRank()) {
            if (__scoring != null) {
                return __scoring.getForcedScoreStr(); 
            }
            return "--";
        } 
        
        if (!isJudgingEmpty()) {
            return BSAppConfig.FormatScore(getJudging().getTotalPoints());
        }

        if (!isTimingEmpty()) {
            return BSRaceModel.OutputTime(getTiming().getTime(), false, false, true);
        }

        if (!isBvaldaDorEmpty()) {
            return getBvaldaDor().getScore().ToString();
        }

        if (!isWorkoutEmpty()) {
            int nbReps = getWorkout().getNbReps();
            float time = getWorkout().getTime();

            // A workout with no reps and no time shows "--". Otherwise, for example, 12 reps
            // become "12 reps / " followed by the formatted time.
            if (nbReps == 0 && time == 0) {
                return "--";
            }
            return nbReps.ToString()+" reps / " + BSRaceModel.OutputTime(time, false, false, true);
        }

        return "--";
    }



    //BALL SPORT LINE-UP

    //----------------------------------------------------------------------------------------------------------
    public List<BSUserRoster> getRoster(bool _copy= false) {
        if (__user!=null) {
            return __user.getRoster(_copy);
        }
        // Returns a fresh empty list when there is no user, so callers can iterate without a null
        // check.
        return new List<BSUserRoster>();
    }


    //----------------------------------------------------------------------------------------------------------
    public Dictionary<string, string> getLineup(bool _copy = false) { 
        // Without _copy the live dictionary is returned. setLineup and the two lineup edits
        // replace it, so a reference a caller already holds stops tracking later changes.
        if(!_copy)
            return __lineup;        
        else
            return ISUtils.CopyDictionnary(__lineup);        
    }


    //----------------------------------------------------------------------------------------------------------
    public bool isLineupEmpty() {        
        return (__lineup.Count == 0);
    }


    //----------------------------------------------------------------------------------------------------------
    public BSApp.Sport getSport() {
        if (__user != null) {
            return __user.getSport();
        }
        // Slots with no user report surf as their sport.
        return BSApp.Sport.surf;
    }


    //----------------------------------------------------------------------------------------------------------
    public void setLineup(string _lineup) {
        __lineup = ISString.DeserializeDictionary(_lineup, ']', '[');
    }

    //----------------------------------------------------------------------------------------------------------    
    public void setTeamStartersOnCourt() {
        /* Only works for participant type = team */

        Dictionary<string, string> newLineup = new Dictionary<string, string>();

        // Builds a new dictionary instead of writing into the one being enumerated.
        foreach (var kvp in __lineup) {
            newLineup.Add(kvp.Key, BSUserRoster.MoveStarterToCourt(kvp.Value));
        }
        __lineup = newLineup;
    }

    //----------------------------------------------------------------------------------------------------------
    public void setSubstitution(string _id1, string _id2) {

        Dictionary<string, string> newLineup = new Dictionary<string, string>();

        foreach (var kvp in __lineup) {

            string value = kvp.Value;
            // _id1 gets ChangeCourtStart with false and _id2 gets it with true. If both ids are
            // equal only the _id1 change applies, and ids not in the lineup change nothing.
            if ( kvp.Key == _id1) {
                value = BSUserRoster.ChangeCourtStart(kvp.Value, false);
            }
            else if( kvp.Key == _id2) {
                value = BSUserRoster.ChangeCourtStart(kvp.Value, true);
            }

            newLineup.Add(kvp.Key,value);
        }
        __lineup = newLineup;
    }

    //----------------------------------------------------------------------------------------------------------
    public List<string> getAllRuns(string _idPlayerFilter="") {
        return __scoring.getAllRuns(_idPlayerFilter);
    }


    public string getTeamColorPrimary() {
        if(__user != null) {
            return __user.getTeamColorPrimary();
        }
        return "";
    }

    public bool isTeam() {
        // False when there is no user.
        return __user != null && __user.isTeam();
    }
}
