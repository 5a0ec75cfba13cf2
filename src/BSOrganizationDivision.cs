/*
 * Adds an age class to an organization setting. The age class is stored as a code string, built
 * into a BSAgeClass lazily by getAgeClass, and cached until the code changes. Forms see it as four
 * separate fields, and setValues rebuilds the code only when all four are present.
 */
using System;
using System.Collections.Generic;

//! Division info inside an organization
public class BSOrganizationDivision : BSOrganizationSettingObject
{
	public const string OBJECT_TYPE = "OrganizationDivision";
	
	protected BSAgeClass __ageClass;
	protected string __idAgeClass = "";
	
	public BSOrganizationDivision() {}
	public BSOrganizationDivision(string _orgId) : base(_orgId) {}
	public BSOrganizationDivision(JSONObject _json) : base(_json) {}
	
	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
		__idAgeClass = ISAWS.GetValueFromJSON(_json, "id_age_class", "");
		// Dropping the cache makes the next getAgeClass rebuild the age class from the new code.
		__ageClass = null;
	}
	public override JSONObject exportToJSON()
	{
		var json = base.exportToJSON();
		json.AddField("id_age_class", __idAgeClass);
		return json;
	}
	
	public override Dictionary<string, string> getValues()
	{
		var values = base.getValues();
		BSAgeClass aClass = getAgeClass();
		// The four values are read from the age class built from the current code, which
		// getAgeClass must be able to produce.
		values.Add("ageclass_gender", aClass.getGender().ToString());
		values.Add("ageclass_age_min", aClass.getAgeMin().ToString());
		values.Add("ageclass_age_max", aClass.getAgeMax().ToString());
		values.Add("ageclass_age_type", aClass.getRangeType().ToString());
		return values;
	}
	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);
		// Read age category
		if( _values.ContainsKey("ageclass_age_type")
			&& _values.ContainsKey("ageclass_gender")
			&& _values.ContainsKey("ageclass_age_min")
			&& _values.ContainsKey("ageclass_age_max")
		  )
		{
			// Defaults of 0 and 99 apply when min or max fail to parse. An "under" range forces
			// the minimum to 0 and an "above" range forces the maximum to 99; for example, type
			// under with min 10 and max 14 yields the code for 0 to 14. The range type itself is
			// not passed to CreateCode.
			int fromAge = ISString.ParseInt(_values["ageclass_age_min"], 0);
			int toAge = ISString.ParseInt(_values["ageclass_age_max"], 99);
			int rangeType = ISString.ParseInt(_values["ageclass_age_type"], BSAgeClass.TYPE_RANGE);
			if(rangeType == BSAgeClass.TYPE_UNDER)			{ fromAge = 0; }
			else if(rangeType == BSAgeClass.TYPE_ABOVE) 	{ toAge = 99; }
			
			__idAgeClass = BSAgeClass.CreateCode(
				BSAgeClass.StringToGender(_values["ageclass_gender"]),
				fromAge, toAge);
			__ageClass = null; // Will be recreated on getter
		}
	}
	
	public override string getObjectType() { return OBJECT_TYPE; }
	
	//! Properties
	public string getAgeClassId() { return __idAgeClass; }
	public BSAgeClass getAgeClass() { if(__ageClass == null) { __ageClass = BSAgeClass.CreateFromCode(__idAgeClass); } return __ageClass; }
}
