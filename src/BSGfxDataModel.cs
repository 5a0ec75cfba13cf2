/*
 * Parses a "feed" XML document into one event model made of divisions, then attaches each parsed
 * athlete to the division whose name equals the athlete's division text. Most lookups scan the
 * divisions in list order and return the first match. Every constructor call stores the new object
 * in a static field. The static local-path helpers read that object's id, so they return "" until
 * a model with a non-empty id exists. getAvailableValuesForOption turns the loaded data into
 * key/label dictionaries, and findRiderResult, findRiderScore and getRunLabelsFromResultId split
 * those keys back apart. getAssetsToDownload maps local png paths to S3 image URLs.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class BSGfxDataModel
{
	/// <summary>
	/// Set by every constructor call, so it points at the most recently constructed model, which
	/// the static path helpers read.
	/// </summary>
	static public BSGfxDataModel Instance;


	protected BSGfxTemplate.Id __template;
	
	protected System.DateTime __dateUpdate;
	
	protected string __id = "";
	protected string __orgId = "";
	/// <summary>
	/// Defaults to 1 and sets how many entries the "area" option list gets.
	/// </summary>
	protected int __nbAreas = 1;

	/// <summary>
	/// Heat ids that findActiveHeat resolves through findHeat; the B id is used when _useB is true.
	/// </summary>
	protected string __activeHeat = "";
	protected string __activeHeatB = "";

	protected string __name = "";
	protected string __locationSpot = "";
	protected string __locationRegion = "";
	
	/// <summary>
	/// Filled by readDivisions in document order; the find methods scan it in this order and return
	/// the first hit.
	/// </summary>
	protected List<BSGfxDataDivision> __divisions = new List<BSGfxDataDivision>();
	

	/// <summary>
	/// Registers itself as Instance so GetLocalPathToImgRoot can read this model's event id.
	/// </summary>
	public BSGfxDataModel() : base()
	{
		Instance = this;
	}


	/// <summary>
	/// Only the division list is emptied; the scalar fields are overwritten by the next
	/// loadFromXML.
	/// </summary>
	public void clear()
	{
		__divisions.Clear();
	}


	public bool isValid()
	{
		return ! ISString.IsEmpty(__id);
	}

	/// <summary>
	/// Returns 0 on success, -2 when there is no root element, -3 when the root is not "feed", and
	/// -4 when parsing finished but the id attribute is empty; in the -4 case the parsed data stays
	/// loaded.
	/// </summary>
	public int loadFromXML(XmlDocument _xml)
	{
		if (_xml.DocumentElement == null) return -2;
        if (_xml.DocumentElement.Name != 	"feed") return -3;

        // Placed after the root checks, so a rejected document leaves the previous divisions
        // untouched, while an accepted one replaces them instead of appending.
        clear();
		
        __id 			= ISXmlUtils.GetAttribute(_xml.DocumentElement, "id", "");
        __orgId 			= ISXmlUtils.GetAttribute(_xml.DocumentElement, "org_id", "");

        __name 			= ISXmlUtils.GetAttribute(_xml.DocumentElement, "name", "");
        __activeHeat 	= ISXmlUtils.GetAttribute(_xml.DocumentElement, "active_heat", "");
        __activeHeatB 	= ISXmlUtils.GetAttribute(_xml.DocumentElement, "active_heat_b", "");

        string template = ISXmlUtils.GetAttribute(_xml.DocumentElement, "template", "");
	    // An empty or unknown template string becomes BSGfxTemplate.Id.empty.
	    __template = StringToTemplateId(template);

        __dateUpdate = ISXmlUtils.GetAttributeToDateTime(_xml.DocumentElement, "timeupdated", new System.DateTime(), true);
        __nbAreas = ISXmlUtils.GetAttributeToInt(_xml.DocumentElement, "nb_areas", 1);

        __locationSpot = ISXmlUtils.GetAttribute(_xml.DocumentElement, "location_spot", "");
        __locationRegion = ISXmlUtils.GetAttribute(_xml.DocumentElement, "location_region", "");

        // Divisions must be read before users, because readUsers looks up each user's division by
        // name.
        readDivisions(_xml.DocumentElement);
        readUsers(_xml.DocumentElement);
		
		if (! isValid()) return -4;
        return 0;
	}


	protected void readDivisions(XmlElement _elm)
	{
		// GetElementsByTagName matches descendants at any depth, so every "results" element
		// anywhere under the root becomes a division.
		XmlNodeList nodesDivisions = _elm.GetElementsByTagName("results");
		for (int i = 0; i < nodesDivisions.Count; i++)
		{
			XmlElement elem = (XmlElement) nodesDivisions.Item(i);
			if (elem != null)
			{
				BSGfxDataDivision division = new BSGfxDataDivision(elem);
				__divisions.Add(division);
			}
		}
	}

	protected void readUsers(XmlElement _elm)
	{
		// A user with an empty id, or whose division text matches no division name, is dropped.
		XmlNodeList nodesUsers = _elm.GetElementsByTagName("athlete");
		for (int i = 0; i < nodesUsers.Count; i++)
		{
			XmlElement elem = (XmlElement) nodesUsers.Item(i);
			if (elem != null)
			{
				BSGfxDataUser user = new BSGfxDataUser(elem);
				if (! ISString.IsEmpty(user.getId()))
				{
					string div = user.getDivision();
					// The name comparison is exact and case-sensitive; with duplicate division
					// names only the first one receives the user.
					BSGfxDataDivision divisionParent = findDivision(div);
					if (divisionParent != null)
					{
						divisionParent.addUser(user);
					}
				}
			}
		}
	}

	protected BSGfxDataDivision findDivision(string _name)
	{
		for (int i = 0; i < __divisions.Count; i++)
		{
			if (__divisions[i].getName() == _name)
			{
				return __divisions[i];
			}
		}
		return null;
	}


	public BSGfxTemplate.Id getTemplate()
	{
		return __template;
	}

	public string getId()
	{
		return __id;
	}

	/// <summary>
	/// Returns the first active round found across divisions in list order, or null.
	/// </summary>
	public BSGfxDataRoundWithSession findActiveRoundWithSessions()
	{
		for (int i = 0; i < __divisions.Count; i++)
		{
			BSGfxDataRoundWithSession round = __divisions[i].findActiveRoundWithSessions();
			if (round != null) return round;
		}
		return null;
	}

	public BSGfxDataRoundWithSession findRoundWithSessions(string _id)
	{
		for (int i = 0; i < __divisions.Count; i++)
		{
			BSGfxDataRoundWithSession round = __divisions[i].findRoundWithSessions(_id);
			if (round != null) return round;
		}
		return null;
	}

	public BSGfxDataRoundSession findActiveSession()
	{
		for (int i = 0; i < __divisions.Count; i++)
		{
			BSGfxDataRoundSession session = __divisions[i].findActiveSession();
			if (session != null) return session;
		}
		return null;
	}

	/// <summary>
	/// Resolves the stored active heat id, or the B id when _useB is true, across all divisions;
	/// returns null when no heat has that id.
	/// </summary>
	public BSGfxDataHeat findActiveHeat(int _area = 1, bool _useB = false)
	{
		if (_useB) return findHeat(__activeHeatB);
		return findHeat(__activeHeat);
	}

	/// <summary>
	/// Only the primary active heat is searched, not the B one.
	/// </summary>
	public BSGfxDataHeatParticipant findParticipantFromRealIdInActiveHeat(string _realUserId, int _area = 1)
	{
		var heat = findActiveHeat(_area);
		if (heat == null) return null;
		return heat.findParticipantFromRealId(_realUserId);
	}

	public BSGfxDataDivision findDivisionWithHeat(string _id)
	{
		for (int i = 0; i < __divisions.Count; i++)
		{
			if (__divisions[i].findHeat(_id) != null) return __divisions[i];
		}
		return null; 
	}

	/// <summary>
	/// Gives "division name | heat full name", for example "Open | F" for a heat whose full name is
	/// F in division Open; the prefix is left out when no division claims the heat, and the result
	/// is "" when there is no active heat.
	/// </summary>
	public string getActiveHeatFullName(int _area = 1)
	{
		string name = "";
		BSGfxDataHeat heat = findActiveHeat(_area);
		if (heat != null)
		{
			string divName = "";
			BSGfxDataDivision div = findDivisionWithHeat(heat.getId());
			if (div != null) divName = div.getName()+" | ";
			name = divName+heat.getFullName();
		}
		return name;
	}

	public BSGfxDataHeat findHeat(string _id)
	{
		for (int i = 0; i < __divisions.Count; i++)
		{
			BSGfxDataHeat heat = __divisions[i].findHeat(_id);
			if (heat != null) return heat;
		}
		return null;
	}

	public BSGfxDataUser findRider(string _id)
	{
		for (int i = 0; i < __divisions.Count; i++)
		{
			BSGfxDataUser user = __divisions[i].findRider(_id);
			if (user != null) return user;
		}
		return null;
	}

	/// <summary>
	/// _id is split on ':' and needs exactly three parts, "type:eventId:participantId", as built by
	/// the rider_result option lists; "heat:h12:p3" looks for p3 in heat h12, "round:r1:p3" looks
	/// for p3 in round r1, and anything else yields null.
	/// </summary>
	public BSGfxDataParticipantResult findRiderResult(string _id)
	{
		List<string> parts = ISString.DeserializeList(_id, ':');
		if (parts.Count == 3)
		{
			string type = parts[0];
			string eventId = parts[1];
			string participantId = parts[2];
			if (type == "heat")
			{
				BSGfxDataHeat heat = findHeat(eventId);
				if (heat != null)
				{
					return heat.findParticipant(participantId);
				}
			}
			else if (type == "round")
			{
				BSGfxDataRoundWithSession heat = findRoundWithSessions(eventId);
				if (heat != null)
				{
					return heat.findParticipant(participantId);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Expects three parts with no type prefix, "heatId:participantId:runIndex", as built by
	/// getAvailableValuesForOption_riderScoresForHeat; "h12:p3:2" returns run index 2 of p3 in heat
	/// h12.
	/// </summary>
	public BSGfxDataHeatParticipantRun findRiderScore(string _id)
	{
		List<string> parts = ISString.DeserializeList(_id, ':');
		if (parts.Count == 3)
		{
			string heatId = parts[0];
			string participantId = parts[1];
			int runIndex = ISString.ParseInt(parts[2]);
			BSGfxDataHeat heat = findHeat(heatId);
			if (heat != null)
			{
				BSGfxDataHeatParticipant res = heat.findParticipant(participantId);
				if (res != null)
				{
					return res.findRunWithIndex(runIndex);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Only the first two parts are read, so both rider-result keys and shorter "heat:id" strings
	/// work; an unmatched id still gets padded placeholder labels.
	/// </summary>
	public List<string> getRunLabelsFromResultId(string _id, int _nbRunMax = -1)
	{
		List<string> labels = new List<string>();
		List<string> parts = ISString.DeserializeList(_id, ':');
		if (parts.Count >= 2)
		{
			if (parts[0] == "heat")
			{
				BSGfxDataHeat heat = findHeat(parts[1]);
				if (heat != null)
				{
					labels = heat.getRunLabels();
				}
			}
			else if (parts[0] == "round")
			{
				BSGfxDataRoundWithSession heat = findRoundWithSessions(parts[1]);
				if (heat != null)
				{
					labels = heat.getRunLabels();
				}
			}
		}
		// FillLabels appends to the list it receives; for a heat or round that list is the one
		// returned by its getRunLabels, which for a round is the round's stored label list.
		labels = FillLabels(labels, _nbRunMax);
		return labels;
	}

	/// <summary>
	/// Appends localized run labels numbered from _labels.Count+1 up to _nb; 2 labels with _nb 4
	/// gains labels for runs 3 and 4, and _nb -1 or any value not above the count adds nothing.
	/// </summary>
	static public List<string> FillLabels(List<string> _labels, int _nb)
	{
		for (int i = _labels.Count; i < _nb; i++)
		{
			_labels.Add(ISLocalization.LocalizeAndReplace("gfx_stact_v2_rider_score_run_prefix", (i + 1), "%v"));
		}
		return _labels;
	}

	/// <summary>
	/// Enum.Parse here is case-sensitive and throws on empty or unknown names, which the catch
	/// turns into empty.
	/// </summary>
	static public BSGfxTemplate.Id StringToTemplateId(string _value)
	{
		try
		{
			return (BSGfxTemplate.Id) System.Enum.Parse(typeof(BSGfxTemplate.Id), _value);
		}
		catch { return BSGfxTemplate.Id.empty; }
	}


	/// <summary>
	/// Keys are local png paths and values are S3 URLs: first the competition and organizer profile
	/// images, then the profile image of each division's user ids, skipping repeated paths.
	/// </summary>
	public Dictionary<string, string> getAssetsToDownload()
	{
		Dictionary<string, string> assets = new Dictionary<string, string>();
		addAssetToDownload(ref assets, __id, BSImg.S3Entity.competition, BSImg.S3Image.profile);
		addAssetToDownload(ref assets, __orgId, BSImg.S3Entity.organizer, BSImg.S3Image.profile);
		for (int i = 0; i < __divisions.Count; i++)
		{
			List<string> userIds = __divisions[i].getUserIds();
			for (int j = 0; j < userIds.Count; j++)
			{
				addAssetToDownload(ref assets, userIds[j]);
			}
		}
		return assets;
	}

	protected void addAssetToDownload(ref Dictionary<string, string> _assets, string _id,
									BSImg.S3Entity _entity = BSImg.S3Entity.user,
									BSImg.S3Image _type = BSImg.S3Image.profile)
	{
		string localPath = GetLocalPathToAsset(_id, _entity, _type);
		// An empty path means there is no model instance or event id to build it under.
		if (ISString.IsEmpty(localPath)) return;
		if (_assets.ContainsKey(localPath)) return;
		string cloudUrl = BSAppConfig.CreateS3ImageURL(_id, _type, _entity, true, -1, true);
		_assets.Add(localPath, cloudUrl);
	}

	static public string GetLocalPathToAsset(string _id,
											BSImg.S3Entity _entity = BSImg.S3Entity.user,
											BSImg.S3Image _type = BSImg.S3Image.profile)
	{
		// Enum ToString yields the member name, so a user profile with id u7 maps to root +
		// "user/profile/u7.png".
		return GetLocalPathToImg(""+_entity.ToString()+"/"+_type.ToString()+"/"+_id);
	}

	static public string GetLocalPathToImg(string _path)
	{
		if (ISString.IsEmpty(_path)) return "";
		string pathRoot = GetLocalPathToImgRoot();
		if (ISString.IsEmpty(pathRoot)) return "";
		pathRoot += _path;
		pathRoot += ".png";
		return pathRoot;
	}

	/// <summary>
	/// Returns persistentDataPath + "/gfx_assets/" + event id + "/", with a trailing slash so
	/// callers can append relative paths; logs an error and returns "" when there is no instance or
	/// id.
	/// </summary>
	static public string GetLocalPathToImgRoot()
	{
		if (Instance == null)
		{
			Debug.LogError("Model instance is null");
			return "";
		}
		string eventId = Instance.getId();
		if (ISString.IsEmpty(eventId))
		{
			Debug.LogError("Event is null");
			return "";
		}
		return ""+Application.persistentDataPath+"/gfx_assets/"+eventId+"/";
	}


	/// <summary>
	/// Dispatches on the option name, and an unknown name gets an empty dictionary; _p1 is passed
	/// only to the page list.
	/// </summary>
	public Dictionary<string, string> getAvailableValuesForOption(string _option, string _p1 = "")
	{
		if (_option == "area") return getAvailableValuesForOption_area();
		if (_option == "page") return getAvailableValuesForOption_page(_p1);
		if (_option == "heat_future") return getAvailableValuesForOption_heat(true);
		if (_option == "heat_past") return getAvailableValuesForOption_heat(false);
		if (_option == "rider") return getAvailableValuesForOption_rider();
		if (_option == "rider_result_heat") return getAvailableValuesForOption_riderResultHeat();
		if (_option == "rider_result_session") return getAvailableValuesForOption_riderResultSession();
		if (_option == "rider_score") return getAvailableValuesForOption_riderScores(false);
		if (_option == "rider_score_crowd") return getAvailableValuesForOption_riderScores(true); // only scores with a crowd score
		if (_option == "custom_file") return getAvailableValuesForOption_customFile();
		return new Dictionary<string, string>();
	}

	/// <summary>
	/// The "" entry is a blank first choice; keys have the form "heat:heatId:participantId", and B
	/// heat entries get a "B | " label prefix.
	/// </summary>
	protected Dictionary<string, string> getAvailableValuesForOption_riderResultHeat()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("", "");
		BSGfxDataHeat heat = findActiveHeat(1, false);
		getAvailableValuesForOption_riderResultHeatAppend(heat, ref dic, "");
		BSGfxDataHeat heatB = findActiveHeat(1, true);
		getAvailableValuesForOption_riderResultHeatAppend(heatB, ref dic, "B | ");
		return dic;
	}

	protected void getAvailableValuesForOption_riderResultHeatAppend(BSGfxDataHeat _heat, ref Dictionary<string, string> _options, string _prefixName = "")
	{
		if (_heat != null)
		{
			string prefix = "heat:"+_heat.getId()+":";
			var list = _heat.getParticipants(true);
			for (int j = 0; j < list.Count; j++)
			{
				string key = prefix + list[j].getIdParticipant();
				string value = _prefixName+"#"+list[j].getRank()+" "+list[j].getName(); // with rank
				// Dictionary.Add throws ArgumentException on a duplicate key, which happens if
				// both active ids resolve to the same heat.
				_options.Add(key, value);
			}
		}
	}

	/// <summary>
	/// Uses the first active round across divisions, with keys "round:roundId:participantId" that
	/// findRiderResult reads back.
	/// </summary>
	protected Dictionary<string, string> getAvailableValuesForOption_riderResultSession()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("", "");
		BSGfxDataRoundWithSession round = findActiveRoundWithSessions();
		if (round != null)
		{
			string prefix = "round:"+round.getId()+":";
			var list = round.getRanking();
			for (int j = 0; j < list.Count; j++)
			{
				string key = prefix + list[j].getIdParticipant();
				string value = "#"+list[j].getRank()+" "+list[j].getName(); // with rank
				dic.Add(key, value);
			}
		}
		return dic;
	}

	/// <summary>
	/// Keys "heatId:participantId:runIndex" match what findRiderScore parses; in crowd mode, runs
	/// with a crowd score of 0 or less are left out.
	/// </summary>
	protected Dictionary<string, string> getAvailableValuesForOption_riderScores(bool _onlyWithCrowdScoreValid = false)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("", "");
		BSGfxDataHeat heat = findActiveHeat(1, false);
		getAvailableValuesForOption_riderScoresForHeat(heat, ref dic, _onlyWithCrowdScoreValid, "");
		BSGfxDataHeat heatB = findActiveHeat(1, true);
		getAvailableValuesForOption_riderScoresForHeat(heatB, ref dic, _onlyWithCrowdScoreValid, "B | ");
		return dic;
	}

	protected void getAvailableValuesForOption_riderScoresForHeat(BSGfxDataHeat _heat, ref Dictionary<string, string> _options, bool _onlyWithCrowdScoreValid = false, string _prefixName = "")
	{
		if (_heat != null)
		{
			string prefix = _heat.getId()+":";
			var list = _heat.getParticipants(true);
			for (int j = 0; j < list.Count; j++)
			{
				string prefix2 = prefix + list[j].getIdParticipant()+":";
				var list2 = list[j].getRuns();
				// Walks the runs from last to first, so they are listed in reverse of getRuns
				// order.
				for (int k = list2.Count - 1; k >= 0; k--)
				{
					bool valid = true;
					if (_onlyWithCrowdScoreValid && list2[k].getCrowdScore() <= 0) valid = false;
					if (valid)
					{
						string key = prefix2 + list2[k].getIndex();
						// The "0.##" format drops trailing zeros, so a score of 7.50 gives "Name |
						// label (7.5)", with "B | " in front for the B heat.
						string value = _prefixName+list[j].getName()+" | "+list2[k].getLabel()+" ("+list2[k].getScore().ToString("0.##")+")";
						_options.Add(key, value);
					}
				}
			}
		}
	}

	/// <summary>
	/// Lists png files in the event's custom/ folder; the key is the file name with ".png" removed,
	/// and the label is that key with underscores turned into spaces, passed through
	/// UppercaseWords.
	/// </summary>
	protected Dictionary<string, string> getAvailableValuesForOption_customFile()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("", "");
		List<string> files = ISUtils.FolderListFiles(GetLocalPathToImgRoot() + "custom/", "*.png", false);
		for (int j = 0; j < files.Count; j++)
		{
			string key = files[j].Replace(".png", "");
			string value = ISString.UppercaseWords(key.Replace("_", " "));
			dic.Add(key, value);
		}
		return dic;
	}

	/// <summary>
	/// Keys run from "1" to __nbAreas with labels "#1" and so on; a value of 0 or less gives an
	/// empty dictionary.
	/// </summary>
	protected Dictionary<string, string> getAvailableValuesForOption_area()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		for (int i = 1; i <= __nbAreas; i++)
		{
			dic.Add(i.ToString(), "#"+i);
		}
		return dic;
	}

	/// <summary>
	/// Five fixed pages with zero-based keys and one-based labels: key "0" shows "#1", up to key
	/// "4" showing "#5".
	/// </summary>
	protected Dictionary<string, string> getAvailableValuesForOption_page(string _p1 = "")
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		for (int i = 1; i <= 5; i++)
		{
			dic.Add((i-1).ToString(), "#"+i);
		}
		return dic;
	}

	/// <summary>
	/// Keys are heat ids, and the division prefix is added only when there is more than one
	/// division; the same heat id in two divisions would make Add throw.
	/// </summary>
	protected Dictionary<string, string> getAvailableValuesForOption_heat(bool _future)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("", "");
		for (int i = 0; i < __divisions.Count; i++)
		{
            List<BSGfxDataHeat> heats = __divisions[i].getHeats(_future);
            for (int j = 0; j < heats.Count; j++)
            {
				string value = "";
				if (__divisions.Count > 1) value += __divisions[i].getName()+" | ";
				value += heats[j].getFullName();
            	dic.Add(heats[j].getId(), value);
            }
		}
		return dic;
	}

	/// <summary>
	/// Riders of active heat A come first, labeled "ACTIVE | ", then riders of heat B not already
	/// added, then every remaining division user; the ContainsKey checks keep each user id to one
	/// entry.
	/// </summary>
	protected Dictionary<string, string> getAvailableValuesForOption_rider()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("", "");
		// Add riders of the active heats first
		BSGfxDataHeat heatA = findActiveHeat(1, false);
		if (heatA != null)
		{
			List<BSGfxDataHeatParticipant> participants = heatA.getParticipants(false);
			for (int i = 0; i < participants.Count; i++)
			{
				BSGfxDataUser user = participants[i].getUser();
				if (user != null)
				{
					dic.Add(user.getId(), "ACTIVE | "+user.getName());
				}
			}
		}
		BSGfxDataHeat heatB = findActiveHeat(1, true);
		if (heatB != null)
		{
			List<BSGfxDataHeatParticipant> participants = heatB.getParticipants(false);
			for (int i = 0; i < participants.Count; i++)
			{
				BSGfxDataUser user = participants[i].getUser();
				if (user != null && ! dic.ContainsKey(user.getId()))
				{
					dic.Add(user.getId(), "ACTIVE B | "+user.getName());
				}
			}
		}
		for (int i = 0; i < __divisions.Count; i++)
		{
			List<BSGfxDataUser> users = __divisions[i].getUsers(true);
			for (int j = 0; j < users.Count; j++)
			{
				string key = users[j].getId();
				if ( ! dic.ContainsKey(key))
				{
					string value = "";
					if (__divisions.Count > 1) value += __divisions[i].getName()+" | ";
					value += users[j].getName();
					dic.Add(key, value);
				}
			}
		}
		return dic;
	}

	public string getLocationSpot()
	{
		return __locationSpot;
	}

	/// <summary>
	/// Compares case-insensitively against "unknown", so an empty spot still counts as valid.
	/// </summary>
	public bool isLocationValid()
	{
		return __locationSpot.ToLower() != "unknown";
	}

	public string getLocationRegion()
	{
		return __locationRegion;
	}

	public string getName()
	{
		return __name;
	}
}
