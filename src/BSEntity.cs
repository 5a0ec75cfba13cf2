/*
 * Adds a web link, four social handles and a follower count to a named object. On JSON import, a
 * link field whose text is "null" in any case becomes empty, and export writes the fields back
 * under the same keys. On the form path, getFields offers the link fields only when editing an
 * existing entity, while getValues and setValues carry them every time. The follower count moves
 * only through JSON and incrementFollowers, never through the form values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public abstract class BSEntity : BSNamedObject
{
	protected string __webUrl;
	protected string __socialFb;
	protected string __socialTw;
	protected string __socialIn;
	protected string __socialYt;
	protected int __nbFollowers;

	public BSEntity() : base ()
	{
	}

	/// <summary>
	/// The follower count keeps the int default of 0.
	/// </summary>
	public BSEntity(string _handle, string _name, string _shortName, string _description = "", string _url = "", string _fb = "", string _tw = "", string _in = "", string _yt = "") : base(_handle, _name, _shortName, _description)
	{
		__webUrl = _url;
		__socialFb = _fb;
		__socialTw = _tw;
		__socialIn = _in;
		__socialYt = _yt;
	}

	public BSEntity(JSONObject _json) : base(_json)
	{
	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		__webUrl = ISAWS.GetValueFromJSON(_json, "web_url");
		// Compares case-insensitively, so "NULL" or "Null" also becomes empty.
		if (__webUrl.ToLower() == "null") {
			__webUrl = "";
		}
		__socialFb = ISAWS.GetValueFromJSON(_json, "social_fb");
		if (__socialFb.ToLower() == "null") {
			__socialFb = "";
		}
		__socialTw = ISAWS.GetValueFromJSON(_json, "social_tw");
		if (__socialTw.ToLower() == "null") {
			__socialTw = "";
		}
		__socialIn = ISAWS.GetValueFromJSON(_json, "social_in");
		if (__socialIn.ToLower() == "null") {
			__socialIn = "";
		}
		__socialYt = ISAWS.GetValueFromJSON(_json, "social_yt");
		if (__socialYt.ToLower() == "null") {
			__socialYt = "";
		}
		// Read as an integer. The export below adds it as a number, not as text like the other
		// fields.
		__nbFollowers = ISAWS.GetValueFromJSONToInt(_json, "nb_followers");
	}

	public override JSONObject exportToJSON()
	{
		JSONObject _json = base.exportToJSON();
		_json.AddField ("web_url", __webUrl);
		_json.AddField ("social_fb", __socialFb);
		_json.AddField ("social_tw", __socialTw);
		_json.AddField ("social_in", __socialIn);
		_json.AddField ("social_yt", __socialYt);
		_json.AddField ("nb_followers", __nbFollowers);
		return _json;
	}

	/// <summary>
	/// A new entity gets only the base fields. The five link fields appear only when an existing
	/// entity is edited.
	/// </summary>
	public override List<BSDataFieldDescriptor> getFields(bool _isNew = false, string _page = "")
	{
		List<BSDataFieldDescriptor> _fields = base.getFields (_isNew, _page);
		if (!_isNew) {
			_fields.Add (BSDataFieldDescriptor.CreateText ("web_url", "common_form_entity_weburl_title", "common_form_entity_weburl_todo", BSFormField.Type.Url, InputField.ContentType.Standard, true, "", true));
			_fields.Add (BSDataFieldDescriptor.CreateText ("social_fb", "common_form_entity_fb_title", "common_form_entity_fb_todo", BSFormField.Type.SocialMediaHandle, InputField.ContentType.Standard, true, "", true));
			_fields.Add (BSDataFieldDescriptor.CreateText ("social_tw", "common_form_entity_tw_title", "common_form_entity_tw_todo", BSFormField.Type.SocialMediaHandle, InputField.ContentType.Standard, true, "", true));
			_fields.Add (BSDataFieldDescriptor.CreateText ("social_in", "common_form_entity_in_title", "common_form_entity_in_todo", BSFormField.Type.SocialMediaHandle, InputField.ContentType.Standard, true, "", true));
			_fields.Add (BSDataFieldDescriptor.CreateText ("social_yt", "common_form_entity_yt_title", "common_form_entity_yt_todo", BSFormField.Type.SocialMediaHandle, InputField.ContentType.Standard, true, "", true));
		}
		return _fields;
	}



	public override Dictionary<string, string> getValues ()
	{
		Dictionary<string, string> _values = base.getValues ();
		_values.Add ("web_url", __webUrl);
		_values.Add ("social_fb", __socialFb);
		_values.Add ("social_tw", __socialTw);
		_values.Add ("social_in", __socialIn);
		_values.Add ("social_yt", __socialYt);
		return _values;
	}

	/// <summary>
	/// A missing key leaves its field unchanged. nb_followers is not read here, so the form cannot
	/// change the count.
	/// </summary>
	public override void setValues (Dictionary<string, string> _values)
	{
		base.setValues (_values);
		if (_values.ContainsKey ("web_url")) {
			__webUrl = _values ["web_url"];
		}
		if (_values.ContainsKey ("social_fb")) {
			__socialFb = _values ["social_fb"];
		}
		if (_values.ContainsKey ("social_tw")) {
			__socialTw = _values ["social_tw"];
		}
		if (_values.ContainsKey ("social_in")) {
			__socialIn = _values ["social_in"];
		}
		if (_values.ContainsKey ("social_yt")) {
			__socialYt = _values ["social_yt"];
		}
	}





	/// <summary>
	/// Replaces the description and the link together. Omitting _url clears the link to empty.
	/// </summary>
	public void setInfo(string _description, string _url = "")
	{
		__description = _description;
		__webUrl = _url;
	}

	public void setSocial(string _fb, string _tw, string _in, string _yt)
	{
		__socialFb = _fb;
		__socialTw = _tw;
		__socialIn = _in;
		__socialYt = _yt;
	}

	public virtual string getWebUrl()
	{
		return __webUrl;
	}
	public string getSocialFb()
	{
		return __socialFb;
	}
	public string getSocialTw()
	{
		return __socialTw;
	}

	public string getSocialIn()
	{
		return __socialIn;
	}
	public string getSocialYt()
	{
		return __socialYt;
	}
	public int getNbFollowers()
	{
		return __nbFollowers;
	}
	/// <summary>
	/// A negative increment lowers the count, with zero as the floor. For example, 2 with -5 gives
	/// 0.
	/// </summary>
	public void incrementFollowers(int _increment)
	{
		__nbFollowers += _increment;
		if (__nbFollowers < 0) {
			__nbFollowers = 0;
		}
	}

}
