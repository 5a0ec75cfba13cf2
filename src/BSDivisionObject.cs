/*
 * Base classes for competition divisions. Each division pairs a sport with an age class parsed
 * from a code string, and adds an optional display name, an org age-class reference and a team
 * flag. State comes in through initFromJSON or setValues and goes out through exportToJSON or
 * getValues, while setDivision keeps the code and its parsed BSAgeClass in step. Static helpers
 * build localized names from the sport, the age class and an increment, which is the number after
 * the last '*' in an id. BSDivisionObjectStatus adds a participant count and a status object, and
 * delegates the status calls to that object.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BSDivisionObject : BSObject
{
	protected BSApp.Sport __sport;
	/// <summary>
	/// Age-class code string. Set it only through setDivision, so that __division is always the
	/// parsed form of this code.
	/// </summary>
	protected string __divisionId;
	protected BSAgeClass __division;
	protected bool __isTeam;

	protected string __name = ""; // can override the displayed name of a tournament category
	protected string __idOrgAgeClass = ""; // info on the filtered list of age classes available at an event or course

	public BSDivisionObject() : base () {
		// Goes through setDivision so the id and the parsed age class start out in step.
		setDivision ("");
	}

	public BSDivisionObject(JSONObject _json) : base (_json) {
	}
	/// <summary>
	/// Reads the base fields first, then this class's keys. id_division goes through setDivision so
	/// the parsed age class follows the code. is_team counts as true only when it reads as the
	/// integer 1.
	/// </summary>
	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		__name = ISAWS.GetValueFromJSON(_json, "name");
		setDivision (ISAWS.GetValueFromJSON(_json, "id_division"));
		__idOrgAgeClass = ISAWS.GetValueFromJSON(_json, "id_org_ageclass");
	    __sport = BSApp.StringToSport(ISAWS.GetValueFromJSON(_json, "id_sport"));
	    __isTeam = ISAWS.GetValueFromJSONToInt(_json, "is_team") == 1;
	}
	/// <summary>
	/// Builds the age-class code from gender and bounds, then stores it like any other code.
	/// </summary>
	protected void setDivision(BSAgeClass.Gender _gender, int _ageMin, int _ageMax)
	{
		string _id = BSAgeClass.CreateCode (_gender, _ageMin, _ageMax);
		setDivision (_id);
	}
	/// <summary>
	/// This is the one place in this class where __divisionId and __division are assigned together.
	/// The constructor, initFromJSON and setValues all route age-class changes through here.
	/// </summary>
	protected void setDivision(string _universalAgeClassId)
	{
		__divisionId = _universalAgeClassId;
		__division = BSAgeClass.CreateFromCode(__divisionId);
	}

	/// <summary>
	/// The keys mirror initFromJSON. is_team is written as the string "1" or "0", which
	/// initFromJSON reads back as an integer.
	/// </summary>
	public override JSONObject exportToJSON()
	{
		JSONObject _json = base.exportToJSON();
		_json.AddField ("name", __name);
		_json.AddField ("id_division", __divisionId);
		_json.AddField ("id_sport", __sport.ToString());
		_json.AddField ("id_org_ageclass", __idOrgAgeClass);
		_json.AddField ("is_team", __isTeam ? "1" : "0");
		return _json;
	}
	/// <summary>
	/// A non-empty custom name wins. Otherwise the name is built from the sport, the age class and
	/// the increment in this object's id, so an id ending in "*2" adds " #2".
	/// </summary>
	public virtual string getDivisionName()
	{
		if (!string.IsNullOrEmpty (__name)) {
			return __name;
		}
		return GetDivisionName (__division, __sport, getIncrement());
	}
	public void setDivisionName(string _name)
	{
		__name = _name;
	}
    /// <summary>
    /// Joins the sport's enum name and the division code with an underscore. For example, sport
    /// surf with code C gives "surf_C".
    /// </summary>
    public string getDivisionSportCode()
    {
        return getSport().ToString() + "_" + getDivisionId();
    }

	public string getIdOrgAgeClass()
	{
		return __idOrgAgeClass;
	}
	public BSApp.Sport getSport()
	{
		return __sport;
	}
	public string getDivisionId()
	{
		return __divisionId;
	}
	public BSAgeClass getDivisionInfo()
	{
		return __division;
	}


	public bool needsDisability()
	{
		return SportHasDisability (__sport);
	}
	/// <summary>
	/// Any sport whose enum name contains "adaptive" counts, so adaptive sports need no separate
	/// list here.
	/// </summary>
	public static bool SportHasDisability(BSApp.Sport _sport)
	{
		return _sport.ToString().Contains ("adaptive");
	}

	/// <summary>
	/// Uses the same precedence as getDivisionName, for callers that hold raw strings instead of an
	/// object.
	/// </summary>
	public static string GetRealDivisionName(string _name, string _divisionId, string _sport, int _increment = 0)
	{
		if (!_name.IsEmpty ()) {
			return _name;
		}
		return GetDivisionName (_divisionId, _sport, _increment);
	}

	public static string GetDivisionName(string _divisionId, string _sport, int _increment = 0)
	{
		return GetDivisionName (BSAgeClass.CreateFromCode (_divisionId), _sport, _increment);
	}
	public static string GetDivisionName(BSAgeClass _division, BSApp.Sport _sport, int _increment = 0)
	{
		return GetDivisionName (_division, _sport.ToString (), _increment);
	}
	/// <summary>
	/// Builds "&lt;localized sport&gt; / &lt;age class&gt;" and appends " #n" only when the
	/// increment is positive. With a null age class the " / " separator is still added, with
	/// nothing after it.
	/// </summary>
	public static string GetDivisionName(BSAgeClass _division, string _sport, int _increment = 0)
	{
		string _fullname = "";

		_fullname += ISLocalization.Localize ("common_sport_name_" + _sport);
		_fullname += " / ";
		if (_division != null) {
			_fullname += GetAgeClassName (_division);
		}
		if (_increment > 0) {
			_fullname += " #" + _increment;
		}

		return _fullname;
	}

	/// <summary>
	/// Builds a localization key from gender and range. Gender is coed by default, otherwise
	/// girls/women or boys/men depending on isYoung. Range adds _range, _under or _above. For
	/// example, a young women's class under 16 gives "common_ageclass_girls_under". %v is replaced
	/// with ageMin and %m with ageMax. For an "under" class, ageMin carries the upper bound and
	/// ageMax stays 0.
	/// </summary>
	public static string GetAgeClassName(BSAgeClass _class, bool _fullDescription = false)
	{
		string _gender = "coed";
		if (_class.getGender() == BSAgeClass.Gender.woman) {
			_gender = _class.isYoung() ? "girls" : "women";
		}
		else if (_class.getGender() == BSAgeClass.Gender.man) {
			_gender = _class.isYoung() ? "boys" : "men";
		}

		int ageMin = 0;
		int ageMax = 0;
		string _range = "";
		if (_class.isRange()) {
			_range = "_range";
			ageMin = _class.getAgeMin();
			ageMax = _class.getAgeMax();
		}
		else if (_class.isUnder()) {
			_range = "_under";
			ageMin = _class.getAgeMax();
		}
		else if (_class.isAbove()) {
			_range = "_above";
			ageMin = _class.getAgeMin();
		}

		return ISLocalization.LocalizeAndReplace((_fullDescription ? "common_ageclass_full_" : "common_ageclass_") + _gender + _range, ageMin, "%v").Replace("%m", ""+ageMax);
	}

	public int getIncrement() {
		return ExtractIncrement (getId ());
	}
	/// <summary>
	/// Parses the text after the last '*' as the increment, so "abc*3" gives 3. An id without '*'
	/// gives 0.
	/// </summary>
	public static int ExtractIncrement(string _id) {
		int increment = 0;
		if (_id.Contains ("*")) {
			string[] _ids = _id.Split ('*');
			increment = ISString.ParseInt(_ids [_ids.Length - 1]);
		}
		return increment;
	}

	// repairs the name of a division object from its id
	public static string GetDivisionNameFromId(string _eventId, string _divisionId, string _delimiterEvent = "_")
	{
		// Worked example with event "e" and id "e_surf_C*2": removing "e_" leaves "surf_C*2", the
		// sport code found is "surf", removing "surf_" leaves "C*2", the increment is 2, and
		// removing "*2" leaves the age-class code "C". Replace removes every occurrence of each
		// piece, not only a leading one.
		_divisionId = _divisionId.Replace (_eventId + _delimiterEvent, "");
		string _sportCode = GetSportCodeFromDivisionId (_divisionId);
		_divisionId = _divisionId.Replace (_sportCode + "_", "");
		int _increment = ExtractIncrement (_divisionId);
		if (_increment > 0) {
			_divisionId = _divisionId.Replace ("*"+_increment, "");
		}
		BSApp.Sport _sport = BSApp.StringToSport (_sportCode);
		return GetDivisionName (BSAgeClass.CreateFromCode (_divisionId), _sport, _increment);
	}
	public static string GetSportCodeFromDivisionId(string _divisionId)
	{
		return _divisionId.FindEnumInString<BSApp.Sport> ();
	}

	public string getSportName()
	{
		return ISLocalization.Localize ("common_sport_name_" + __sport.ToString ());
	}



    /// <summary>
    /// Returns -1 to put this item first. A null other item sorts after this one. Within the same
    /// sport, a missing age class on the other item puts this first, and that check runs before
    /// this item's own. Across sports the fixed order is surf, bodyboard, longboard, dk,
    /// paddleboard, standup_bb, then the six adaptive sports as listed. Two sports that are both
    /// outside the list compare equal.
    /// </summary>
    public int CompareTo(BSDivisionObject _bItem)
    {
        if (_bItem == null) return -1;
        BSApp.Sport _sport2 = _bItem.getSport();

        // sorting by sport code
        if (_sport2 == __sport)
        {
            // sorting by ageclass
            if (_bItem.getDivisionInfo() == null) return -1;
            if (__division == null) return 1;
            return __division.CompareTo(_bItem.getDivisionInfo());

        }

        // standard surfing first
        if (__sport == BSApp.Sport.surf) return -1;
        if (_sport2 == BSApp.Sport.surf) return 1;
        
        if (__sport == BSApp.Sport.bodyboard) return -1;
        if (_sport2 == BSApp.Sport.bodyboard) return 1;
        if (__sport == BSApp.Sport.longboard) return -1;
        if (_sport2 == BSApp.Sport.longboard) return 1;
        if (__sport == BSApp.Sport.dk) return -1;
        if (_sport2 == BSApp.Sport.dk) return 1;
        if (__sport == BSApp.Sport.paddleboard) return -1;
        if (_sport2 == BSApp.Sport.paddleboard) return 1;
        if (__sport == BSApp.Sport.standup_bb) return -1;
        if (_sport2 == BSApp.Sport.standup_bb) return 1;
        
        // adaptive next
        if (__sport == BSApp.Sport.adaptive_surf_stand) return -1;
        if (_sport2 == BSApp.Sport.adaptive_surf_stand) return 1;
        if (__sport == BSApp.Sport.adaptive_surf_kneel) return -1;
        if (_sport2 == BSApp.Sport.adaptive_surf_kneel) return 1;
        if (__sport == BSApp.Sport.adaptive_surf_upright) return -1;
        if (_sport2 == BSApp.Sport.adaptive_surf_upright) return 1;
        if (__sport == BSApp.Sport.adaptive_surf_prone) return -1;
        if (_sport2 == BSApp.Sport.adaptive_surf_prone) return 1;
        if (__sport == BSApp.Sport.adaptive_surf_assist) return -1;
        if (_sport2 == BSApp.Sport.adaptive_surf_assist) return 1;
        if (__sport == BSApp.Sport.adaptive_surf_vi) return -1;
        if (_sport2 == BSApp.Sport.adaptive_surf_vi) return 1;

        return 0;
    }

	/// <summary>
	/// Flattens the age class into gender and bounds for the form. __division's getters are called
	/// directly here. Dictionary.Add throws if the base already added any of these keys.
	/// </summary>
	public override Dictionary<string, string> getValues ()
	{
		Dictionary<string, string> _values = base.getValues ();
		_values.Add ("name", __name);
		_values.Add ("id_sport", __sport.ToString ());
		_values.Add ("id_division", __divisionId);
		_values.Add ("id_org_ageclass", __idOrgAgeClass);
		_values.Add ("is_team", __isTeam ? "1" : "0");
		_values.Add ("ageclass_gender", __division.getGender().ToString());
		_values.Add ("ageclass_age_min", __division.getAgeMin().ToString());
		_values.Add ("ageclass_age_max", __division.getAgeMax().ToString());

		return _values;
	}

	/// <summary>
	/// Only keys that are present change state. The three age-class fields apply only together,
	/// with clamping: a minimum outside 0..98 becomes 0 and a maximum outside 1..99 becomes 99, so
	/// min 120 with max 0 gives 0..99.
	/// </summary>
	public override void setValues (Dictionary<string, string> _values)
	{
		base.setValues (_values);
		// Captures the code before the age-class fields can replace it. The id_division check
		// below then compares against the value the form was loaded with.
		string _divisionId = __divisionId;
		if (_values.ContainsKey ("name")) {
			__name = _values ["name"];
		}
		if (_values.ContainsKey ("id_sport")) {
			__sport = BSApp.StringToSport(_values ["id_sport"]);
		}
		if (_values.ContainsKey ("id_org_ageclass")) {
			__idOrgAgeClass = _values ["id_org_ageclass"];
		}
		if (_values.ContainsKey ("is_team")) {
			__isTeam = _values ["is_team"].ParseInt () == 1;
		}
		if (_values.ContainsKey ("ageclass_gender") && _values.ContainsKey ("ageclass_age_min") && _values.ContainsKey ("ageclass_age_max") ) {
			int _ageMin = _values ["ageclass_age_min"].ParseInt ();
			int _ageMax = _values ["ageclass_age_max"].ParseInt (99);
			if (_ageMin < 0 || _ageMin > 98) {
				_ageMin = 0;
			}
			if (_ageMax < 1 || _ageMax > 99) {
				_ageMax = 99;
			}
			string _id = BSAgeClass.CreateCode (BSAgeClass.StringToGender(_values ["ageclass_gender"]), _ageMin, _ageMax);
			setDivision (_id);
		}
		// An age class chosen by its code (the new event division form's "id_division") wins over
		// the age class fields, which then hold the division as it was.
		if (_values.ContainsKey ("id_division") && _values ["id_division"] != _divisionId) {
			setDivision (_values ["id_division"]);
		}
	}


	public bool isTeam()
	{
		return __isTeam;
	}

	/// <summary>
	/// Timed sports map to timing, crossfit to workout, and the listed team ball sports to
	/// bvaldador. Every other sport falls back to judging.
	/// </summary>
	public static BSEventMgtScoringRules.ScoringType GetPreferredScoringType(BSApp.Sport _sport)
	{
		switch (_sport) {
		case BSApp.Sport.paddleboard:
		case BSApp.Sport.mtb:
		case BSApp.Sport.mx_offroad:
		case BSApp.Sport.moto_superx:
		case BSApp.Sport.moto_motox:
		case BSApp.Sport.moto_ax:
		case BSApp.Sport.sup_race:
		case BSApp.Sport.kite_race:
		case BSApp.Sport.windsurf_race:
		case BSApp.Sport.atv:
		case BSApp.Sport.utv:
		case BSApp.Sport.parkour_speed:
			return BSEventMgtScoringRules.ScoringType.timing;
		case BSApp.Sport.crossfit:
			return BSEventMgtScoringRules.ScoringType.workout;

		case BSApp.Sport.basketball:
		case BSApp.Sport.basketball3:
		case BSApp.Sport.soccer:
		case BSApp.Sport.soccer3:
		case BSApp.Sport.soccer5:
		case BSApp.Sport.soccer7:
		case BSApp.Sport.soccer9:
		case BSApp.Sport.rugby:
		case BSApp.Sport.rugbyleague:
		case BSApp.Sport.rugby7:
		case BSApp.Sport.hockey:
		case BSApp.Sport.handball:
		case BSApp.Sport.football:
		case BSApp.Sport.football7:
		case BSApp.Sport.footballflag:
			return BSEventMgtScoringRules.ScoringType.bvaldador;

		default:
			return BSEventMgtScoringRules.ScoringType.judging;
		}
	}

	public BSEventMgtScoringRules.ScoringType getPreferredScoringType()
	{
		return BSDivisionObject.GetPreferredScoringType (__sport);
	}



	/// <summary>
	/// Holds the same twelve sports as the timing branch of GetPreferredScoringType, as enum name
	/// strings, in a new array on each call. Keep both lists in step when adding a sport.
	/// </summary>
	public static string[] GetSportsWithTiming()
	{
		return new string[] { 
			BSApp.Sport.mtb.ToString(), 
			BSApp.Sport.mx_offroad.ToString(), 
			BSApp.Sport.moto_superx.ToString(), 
			BSApp.Sport.moto_motox.ToString(), 
			BSApp.Sport.moto_ax.ToString(), 
			BSApp.Sport.atv.ToString(), 
			BSApp.Sport.utv.ToString(), 
			BSApp.Sport.sup_race.ToString(), 
			BSApp.Sport.paddleboard.ToString(), 
			BSApp.Sport.kite_race.ToString(), 
			BSApp.Sport.windsurf_race.ToString(), 
			BSApp.Sport.parkour_speed.ToString()
		};
	}

	/// <summary>
	/// Holds exactly the sports whose preferred scoring type is not judging: the timing list,
	/// crossfit, and the fifteen team sports.
	/// </summary>
	public static string[] GetSportsWithoutJudges()
	{
		return new string[] { 
			BSApp.Sport.mtb.ToString(), 
			BSApp.Sport.mx_offroad.ToString(), 
			BSApp.Sport.moto_superx.ToString(), 
			BSApp.Sport.moto_motox.ToString(), 
			BSApp.Sport.moto_ax.ToString(), 
			BSApp.Sport.atv.ToString(), 
			BSApp.Sport.utv.ToString(), 
			BSApp.Sport.sup_race.ToString(), 
			BSApp.Sport.paddleboard.ToString(), 
			BSApp.Sport.kite_race.ToString(), 
			BSApp.Sport.windsurf_race.ToString(), 
			BSApp.Sport.crossfit.ToString(),				
			BSApp.Sport.basketball.ToString(),
			BSApp.Sport.basketball3.ToString(),
			BSApp.Sport.soccer.ToString(),
			BSApp.Sport.soccer3.ToString(),
			BSApp.Sport.soccer5.ToString(),
			BSApp.Sport.soccer7.ToString(),
			BSApp.Sport.soccer9.ToString(),
			BSApp.Sport.rugby.ToString(),
			BSApp.Sport.rugbyleague.ToString(),
			BSApp.Sport.rugby7.ToString(),
			BSApp.Sport.hockey.ToString(),
			BSApp.Sport.handball.ToString(),
			BSApp.Sport.football.ToString(),
			BSApp.Sport.football7.ToString(),
			BSApp.Sport.footballflag.ToString(),
			BSApp.Sport.parkour_speed.ToString()
		};
	}

	/// <summary>
	/// Produces text like "&lt;Sport&gt;, &lt;full age class text, lowercased&gt;". The lowercased
	/// disability text is added only when SportHasDisability is true for the sport.
	/// </summary>
	public static string GetDivisionRestrictions(BSAgeClass _class, BSApp.Sport _sport)
	{
		string _restrictions = ISLocalization.Localize ("common_sport_name_" + _sport.ToString());
		_restrictions += ", " + GetAgeClassName (_class, true).ToLower();
		if (SportHasDisability (_sport)) {
			_restrictions += ", " + ISLocalization.Localize ("common_sport_with_disability").ToLower();
		}
		return _restrictions;
	}

}

/// <summary>
/// Adds a participant count and a status to a division. The status object is created with the
/// instance, so initFromJSON fills it in place.
/// </summary>
public abstract class BSDivisionObjectStatus : BSDivisionObject
{
	protected int __nbParticipants; //number of people who are competing
	protected BSDelegationStatus __status = new BSDelegationStatus(); //status of the tournament

	public BSDivisionObjectStatus() : base () {
	}
	public BSDivisionObjectStatus(JSONObject _json) : base (_json) {
	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		__nbParticipants = ISAWS.GetValueFromJSONToInt(_json, "nb_participants");
		__status.initFromJSON (_json);
	}

	/// <summary>
	/// Writes status and sub-status as integer text, plus the status content.
	/// </summary>
	public override JSONObject exportToJSON()
	{
		JSONObject _json = base.exportToJSON();
		_json.AddField ("nb_participants", __nbParticipants.ToString());
		_json.AddField ("status", __status.getStatus().ToString());
		_json.AddField ("status_sub", __status.getSubStatus().ToString());
		_json.AddField ("status_content", __status.getStatusContent());
		return _json;
	}



	/// <summary>
	/// Both tour flags default to false for subclasses to override.
	/// </summary>
	public virtual bool isTour()
	{
		return false;
	}

	public virtual bool isTourDivisionStop()
	{
		return false;
	}

	public int getNbParticipants()
	{
		return __nbParticipants;
	}
	/// <summary>
	/// Adds with no floor, so a negative _nb can take the count below zero, unlike the follower
	/// count in BSEntity.
	/// </summary>
	public void addParticipants(int _nb = 1)
	{
		__nbParticipants += _nb;
	}
	public void setNbParticipants(int _nb)
	{
		__nbParticipants = _nb;
	}

	public int getStatus()
	{
		return __status.getStatus ();
	}
	public int getSubStatus()
	{
		return __status.getSubStatus();
	}
	public string getStatusContent()
	{
		return __status.getStatusContent();
	}
	public bool isRunning()
	{
		return __status.isRunning ();
	}
	public bool isFinished()
	{
		return __status.isFinished ();
	}
	/// <summary>
	/// Calling this with no arguments sets status 0, empty content and sub-status 0.
	/// </summary>
	public void updateStatus(int _status = 0, string _statusContent = "", int _subStatus = 0)
	{
		__status.updateStatus (_status, _statusContent, _subStatus);
	}

}
