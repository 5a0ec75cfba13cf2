/*
 * Adds a name, short name and description to the base object and carries them through JSON import
 * and export and form value dictionaries. Name changes go through setName, which also passes the
 * object to BSApp.SetObjectName. Names are stored as given but title-cased when read or handed to
 * forms. matchesSearch tests the title-cased, lower-cased name against space-separated words.
 */
using System.Collections.Generic;

//! Common fields for objects with a title and a longer description
public abstract class BSNamedObject : BSObject
{
	protected string __name = "";
	protected string __shortName = "";
	protected string __description = "";
	
	public BSNamedObject() {}
	public BSNamedObject(string _id, string _name, string _shortName, string _description = "")
		: base(_id)
	{
		setName(_name);
		__shortName = _shortName;
		__description = _description;
	}
	public BSNamedObject(JSONObject _json) : base(_json) {}
	
	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
		setName(ISAWS.GetValueFromJSON(_json, "name", ""));
		__shortName = ISAWS.GetValueFromJSON(_json, "shortname", "");
		__description = ISAWS.GetValueFromJSON(_json, "description", "");
	}
	public override JSONObject exportToJSON()
	{
		var json = base.exportToJSON();
		// JSON export writes the raw stored name, whereas getValues writes the title-cased form.
		json.AddField("name", __name);
		json.AddField("shortname", __shortName);
		json.AddField("description", __description);
		return json;
	}
	
	public void setName(string _name) { __name = _name; BSApp.SetObjectName(this); }
	public void setDescription(string _description) { __description = _description; }
	
	public string getName() { return ISString.ToTitleCase(__name); }
	public string getShortName() { return __shortName; }
	public string getDescription() { return __description; }
	
	public override Dictionary<string, string> getValues()
	{
		var values = base.getValues();
		values.Add("name", ISString.ToTitleCase(__name));
		values.Add("shortname", __shortName);
		values.Add("description", __description);
		return values;
	}
	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);
		// Form edits go through setName so the app name registry sees the new name.
		if(_values.ContainsKey("name"))			{ setName(_values["name"]); }
		if(_values.ContainsKey("shortname"))	{ __shortName = _values["shortname"]; }
		else									{ __shortName = __name; }
		if(_values.ContainsKey("description"))	{ __description = _values["description"]; }
	}
	
	//! Test text match with the searched words
	public bool matchesSearch(string _search)
	{
		// Splits on single spaces only, so consecutive spaces produce empty words, which are
		// passed on as they are.
		string[] words = _search.Split(new char[] { ' ' });
		return ISString.MatchesSearch(getName().ToLower(), words, true, true);
	}
}
