/*
 * Models the organization settings and profile records that arrive as JSON.
 * BSOrganizationSettingObject holds the organization id, name and sort order and moves them
 * through three paths: JSON in, JSON out, and a flat string dictionary. Every override calls its
 * base first and then adds its own keys, so each subclass builds on what the base already read or
 * wrote. BSOrganizationTplHeatDraw builds on that base. BSOrganizationTplDivision instead derives
 * from BSDivisionObject and hands its delegation rules the same JSON or dictionary container.
 * BSProfileToBack records each loaded profile's display name in the app-wide name cache.
 */
using System.Collections.Generic;

/// <summary>
/// Base for settings that belong to one organization. Subclasses call base first in initFromJSON,
/// exportToJSON, getValues and setValues, and then add their own fields.
/// </summary>
public abstract class BSOrganizationSettingObject : BSObject
{
	protected string __idOrganization = "";
	protected string __name = "";
	protected int __sortOrder = 0;
    #region CONSTRUCTOR
    public BSOrganizationSettingObject(): base()
	{
	}
	
	/// <summary>
	/// Sets only the owning organization. Name and sort order keep their empty/zero defaults until
	/// data is loaded.
	/// </summary>
	public BSOrganizationSettingObject(string _orgId): base()
    {
        __idOrganization = _orgId;
    }
	
	public BSOrganizationSettingObject(JSONObject _json): base( _json )
	{
	}

    /// <summary>
    /// Overwrites all three fields. A key that is absent is read with the default given here, so a
    /// partial JSON resets the missing fields rather than keeping their old values.
    /// </summary>
    public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		__idOrganization = ISAWS.GetValueFromJSON(_json, "id_organization", "");
		__sortOrder = ISAWS.GetValueFromJSONToInt(_json, "sort_order", 0);
		__name = ISAWS.GetValueFromJSON(_json, "name", "");
	}
	#endregion
    public override JSONObject exportToJSON()
    {
        JSONObject obj = base.exportToJSON();

        obj.AddField("id_organization", __idOrganization);
        // Sort order is written as a string, and initFromJSON parses it back to an int, so the two
        // paths round-trip.
        obj.AddField("sort_order", __sortOrder.ToString());
        obj.AddField("name", __name);

        return obj;
    }
    #region Get/Set Values

    override public Dictionary<string, string> getValues()
    {
        Dictionary<string, string> dict = base.getValues();

        // Dictionary.Add throws on a duplicate key, so base.getValues must not already contain
        // these keys.
        dict.Add("id_organization", __idOrganization);
        dict.Add("sort_order", __sortOrder.ToString());
        dict.Add("name", __name);
        
        return dict;
    }

    /// <summary>
    /// Only keys present in _values change a field, and absent keys leave the current value. A
    /// sort_order that cannot be parsed is read with 0 as the fallback.
    /// </summary>
    public override void setValues(Dictionary<string, string> _values)
    {
        base.setValues(_values);

        if (_values.ContainsKey("id_organization")) __idOrganization = _values["id_organization"];
        if (_values.ContainsKey("sort_order")) __sortOrder = ISString.ParseInt(_values["sort_order"], 0);
        if (_values.ContainsKey("name")) __name = _values["name"];
    }
    #endregion
    public string getName() 
	{ 
		return __name;
	}
	public void setName(string _name)
	{
		__name = _name;
	}
	public string getIdOrganization()
	{
		return __idOrganization;
	}
}



/// <summary>
/// Division template owned by an organization. It adds organization id, sort order, internal name
/// and delegation rules on top of BSDivisionObject.
/// </summary>
public class BSOrganizationTplDivision : BSDivisionObject
{
	public const string OBJECT_TYPE = "OrganizationTplDivision";
	protected string __idOrganization = "";
	protected string __internalName = "";
	protected int __sortOrder = 0;
	protected string __nameOrgAgeClass = "";
	/// <summary>
	/// Created per instance, so __rules is never null when the serialization methods hand it the
	/// shared container.
	/// </summary>
	protected BSDelegationRules __rules = new BSDelegationRules();

	public BSOrganizationTplDivision() : base()
	{
	}

	public BSOrganizationTplDivision(JSONObject _json) : base(_json)
	{
	}

	public BSOrganizationTplDivision(string _idOrganization) : base()
	{
		__idOrganization = _idOrganization;
	}

	public override string getObjectType()
	{
		return OBJECT_TYPE;
	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		__idOrganization = ISAWS.GetValueFromJSON(_json, "id_organization", "");
		__sortOrder = ISAWS.GetValueFromJSONToInt(_json, "sort_order", 0);
		__internalName = ISAWS.GetValueFromJSON(_json, "internal_name", "");
		__nameOrgAgeClass = ISAWS.GetValueFromJSON(_json, "name_org_ageclass", "");

		// The rules are read from the same top-level JSON object as the division, not from a
		// nested field.
		__rules.initFromJSON(_json);
	}

	public override JSONObject exportToJSON()
	{
		JSONObject obj = base.exportToJSON();

		obj.AddField("id_organization", __idOrganization);
		obj.AddField("sort_order", __sortOrder.ToString());
		obj.AddField("internal_name", __internalName);

		// The same container is passed to __rules so its fields sit beside the division's. The
		// returned object is kept as the result.
		obj = __rules.exportToJSON(obj);

		return obj;
	}

	public override Dictionary<string, string> getValues()
	{
		Dictionary<string, string> dict = base.getValues();

		dict.Add("id_organization", __idOrganization);
		dict.Add("sort_order", __sortOrder.ToString());
		dict.Add("internal_name", __internalName);

		dict = __rules.getValues(dict);

		return dict;
	}

	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);

		if (_values.ContainsKey("id_organization")) __idOrganization = _values["id_organization"];
		if (_values.ContainsKey("sort_order")) __sortOrder = ISString.ParseInt(_values["sort_order"], 0);

		// Runs after base.setValues so that the internal name takes whatever name the base just
		// applied. The dictionary's "internal_name" entry is never read here.
		__internalName = __name;

		__rules.setValues(_values);
	}

	public string getInternalName() { return __internalName; }
	public string getOrgAgeClassName() { return __nameOrgAgeClass; }
	public string getIdOrganization() { return __idOrganization; }
	public void setIdOrganization(string _id) { __idOrganization = _id; }
	
	/// <summary>
	/// Builds a new list in the input order and leaves _list unchanged. An empty input gives an
	/// empty list.
	/// </summary>
	public static List<BSOrganizationTplDivision> FilterDivisionsWithGames(List<BSOrganizationTplDivision> _list)
	{
		List<BSOrganizationTplDivision> l = new List<BSOrganizationTplDivision>();

		for (int i = 0; i < _list.Count; ++i )
		{
			if (BSApp.IsSportGameBased(_list[i].getSport()))
			{
				l.Add(_list[i]);
			}
		}

		return l;
	}
}


public class BSOrganizationTplHeatDraw : BSOrganizationSettingObject
{
	// Constants
	public const string OBJECT_TYPE = "OrganizationTplHeatDraw";

	// Members
	protected string __description = "";
	protected BSEventMgtScoringRules.ScoringType __scoringType;
	protected bool __isPublic = false;
	protected int __nbParticipantsHeatDraw = 0;
	protected int __creationStatus = 0;

	// Methods
	public BSOrganizationTplHeatDraw() : base() { }

	public BSOrganizationTplHeatDraw(JSONObject _json) : base(_json) { }

	public BSOrganizationTplHeatDraw(string _idOrganization) : base(_idOrganization) { }

	public override string getObjectType()
	{
		return OBJECT_TYPE;
	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		__description = ISAWS.GetValueFromJSON(_json, "description", "");

		string scoringType = ISAWS.GetValueFromJSON(_json, "scoring_type", "");
		__scoringType = BSEventMgtScoringRules.StringToScoringType(scoringType);

		// Only the integer 1 counts as public; 0, a missing key or any other number gives false.
		// Export writes "1" or "0" to match.
		__isPublic = ISAWS.GetValueFromJSONToInt(_json, "is_public", 0) == 1;

		__nbParticipantsHeatDraw = ISAWS.GetValueFromJSONToInt(_json, "nb_participants_heatdraw", 0);
		__creationStatus = ISAWS.GetValueFromJSONToInt(_json, "creation_status", 0);
	}

	public override JSONObject exportToJSON()
	{
		JSONObject obj = base.exportToJSON();

		obj.AddField("description", __description);
		obj.AddField("scoring_type", __scoringType.ToString());
		obj.AddField("is_public", __isPublic ? "1" : "0");
		obj.AddField("nb_participants_heatdraw", __nbParticipantsHeatDraw.ToString());
		obj.AddField("creation_status", __creationStatus);

		return obj;
	}

	public override Dictionary<string, string> getValues()
	{
		Dictionary<string, string> dict = base.getValues();

		dict.Add("description", __description);
		dict.Add("scoring_type", __scoringType.ToString());
		dict.Add("is_public", __isPublic ? "1" : "0");

		return dict;
	}

	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);

		if (_values.ContainsKey("description")) __description = _values["description"];

		// The scoring type is parsed with StringToScoringType and exported with ToString, so the
		// round trip relies on these two agreeing on the enum names.
		if (_values.ContainsKey("scoring_type")) __scoringType = BSEventMgtScoringRules.StringToScoringType(_values["scoring_type"]);

		if (_values.ContainsKey("is_public")) __isPublic = _values["is_public"] == "1";
	}

	public string getDescription()
	{
		return __description;
	}

	public bool isPublic()
	{
		return __isPublic;
	}

	public bool isCompleted()
	{
		// True only when the creation status equals 2; every other status, including the default
		// 0, counts as not completed.
		return __creationStatus == 2;
	}

	public BSEventMgtScoringRules.ScoringType getScoringType() { return __scoringType; }

	public int getNbParticipants()
	{
		return __nbParticipantsHeatDraw;
	}

	/// <summary>
	/// Filters heat-draw templates by participant count and by text. Passing 0 or less for
	/// _nbParticipants disables the count check, and an empty _content disables the text check.
	/// </summary>
	public bool passFilter(int _nbParticipants, string _content)
	{
		// Example: a template with 8 participants fails a filter for 6, but passes a filter for 0.
		if (_nbParticipants > 0 && __nbParticipantsHeatDraw != _nbParticipants)
		{
			return false;
		}

		if (!ISString.IsEmpty(_content))
		{
			// Only the name and description are lowered, so _content matches only if the caller
			// already lower-cased it.
			if (__name.ToLower().Contains(_content)) return true;
			if (__description.ToLower().Contains(_content)) return true;
            
			return false;
		}

		return true;
	}

	public void setIdOrganization(string _id) { __idOrganization = _id; }
}

/// <summary>
/// Lightweight profile of a user or organization. On load it records a display name in the app-wide
/// cache.
/// </summary>
public class BSProfileToBack : BSEntity
{
	// Members
	protected bool __isOrganization = false;
	protected bool __isTeam = false;
	protected BSApp.Sport __teamSport;

	// Following
	protected bool __isFollowing = false;

	// Methods

	public BSProfileToBack() : base() { }

	public BSProfileToBack(JSONObject _json) : base(_json) { }

	public override string getObjectType()
	{
		// The object type is derived from the is_organization flag; every non-organization
		// profile, including teams, reports "User".
		if (__isOrganization) return "Organization";
		return "User";
	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		__isOrganization = ISAWS.GetValueFromJSONToInt(_json, "is_organization", 0) == 1;
		__isTeam = ISAWS.GetValueFromJSONToInt(_json, "is_team", 0) == 1;
		// The sport is read whatever the team flag says, but it only affects the cached name when
		// __isTeam is true.
		__teamSport = BSApp.StringToSport(ISAWS.GetValueFromJSON(_json, "team_sport", ""));

		string s = "";
		string fullName = __name;

		// The cache key is "organization:" or "user:" followed by the lower-cased id. The name is
		// cached as a side effect of every JSON load.
		if (__isOrganization) s = "organization:" + __id.ToLower();
		else
		{
			s = "user:" + __id.ToLower();
			if (__isTeam)
			{
				// A team's cached name gets the localized sport name in parentheses, looked up
				// under "common_sport_name_" plus the enum's ToString.
				fullName += " (" + ISLocalization.Localize("common_sport_name_" + __teamSport.ToString(), "") + ")";
			}
		}

		BSApp.Instance.setObjectNameInCache(s, fullName);
	}

	// Following

	public void setIsFollowing(bool _following = true)
	{
		__isFollowing = _following;
	}

	public bool getIsFollowing()
	{
		return __isFollowing;
	}

	public bool isOrganization()
	{
		return __isOrganization;
	}
	public bool isTeam()
	{
		return __isTeam;
	}

	public BSApp.Sport getSport()
	{
		return __teamSport;
	}

	/// <summary>
	/// Orders profiles that are followed before those that are not, and then by name. A null
	/// argument sorts this instance first.
	/// </summary>
	public int CompareTo(BSProfileToBack _bItem)
	{
		if (_bItem == null) return -1;

		bool isIFollowing = getIsFollowing();
		bool isBFollowing = _bItem.getIsFollowing();

		if (isIFollowing && !isBFollowing) return -1;
		if (!isIFollowing && isBFollowing) return 1;

		return getName().CompareTo(_bItem.getName());
	}
}
