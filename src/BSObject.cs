using System;
using UnityEngine.UI;
using System.Collections.Generic;

//! Base object with id
public abstract class BSObject : ISPluginObject
{
	public abstract string getObjectType();
	
	protected string __id = "";
	
	public BSObject() {}
	/// <summary>
	/// Calls the virtual initFromJSON from the constructor, so derived overrides run before derived
	/// constructors' bodies.
	/// </summary>
	public BSObject(JSONObject _json) { initFromJSON(_json); }
	public BSObject(string _id) { __id = _id; }
	
	public virtual void initFromJSON(JSONObject _json)
	{
		__id = ISAWS.GetValueFromJSON(_json, "id", "");
	}
	public virtual JSONObject exportToJSON()
	{
		JSONObject json = new JSONObject();
		json.AddField("id", __id);
		return json;
	}
	
	//! Basic fields
	public string getId()		{ return __id; }
	public void setId(string _id)	{ __id = _id; }
	public override string ToString() { return getObjectType() + " " + "id=" + __id; }
	
	//! Form descriptor used in creator
	public virtual List<BSDataFieldDescriptor> getFields(bool _isNew = false, string _page = "")
	{
		List<BSDataFieldDescriptor> fields = new List<BSDataFieldDescriptor>();
		// The id field is offered only when creating an object; existing ids are not editable.
		if(_isNew)
		{
			fields.Add(BSDataFieldDescriptor.CreateText("id"
				, "common_form_id_title", "common_form_id_todo"
				, BSFormField.Type.ObjectId, InputField.ContentType.Standard, false, "", true));
		}
		return fields;
	}
	//! Form values -> to fill objects from form, saves and updates 
	public virtual Dictionary<string, string> getValues()
	{
		var dico = new Dictionary<string,string>();
		dico.Add("id", __id);
		return dico;
	}
	public virtual void setValues(Dictionary<string, string> _values)
	{
		// Ids coming from forms are lower-cased; ids from JSON and constructors keep their case.
		if(_values.ContainsKey("id")) { __id = _values["id"].ToLower(); }
	}
	
	//! Required objects each object has references to other objects, this is mean to minimize those reference errors
	public virtual List<string> getObjectNamesNeeded() { return new List<string>(); }
}
