using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Class where we keep everything about a currency.
/// </summary>
public class ISCountryCurrency
{
	/*******************************************************
	 * VARIABLES
	 */

	protected string __code = null;
	/// <summary>
	/// Translated name; either it or the default name must be non-empty for isValid.
	/// </summary>
	protected string __trName = "";
	protected string __defaultName = "";
	protected bool __isZeroDecimal = false;
	protected bool __isNoAmex = false;

	/*******************************************************
	 * CONSTRUCTOR - DESTRUCTOR
	 */ 
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ISCountryCurrency"/> class.
	/// </summary>
	public ISCountryCurrency() : base()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ISCountryCurrency"/> class.
	/// </summary>
	public ISCountryCurrency(Dictionary<string, string> _attributes) : this()
	{
		// Every key is optional; missing ones keep their field defaults, so the result must be
		// checked with isValid.
		if (_attributes.ContainsKey("code"))
		{
			__code = _attributes["code"];
		}

		if (_attributes.ContainsKey("name"))
		{
			__trName = _attributes["name"];
		}

		if (_attributes.ContainsKey("default_name"))
		{
			__defaultName = _attributes["default_name"];
		}

		if (_attributes.ContainsKey("zero_decimal"))
		{
			// Only the exact string "1" counts as true; "true" or "yes" give false.
			__isZeroDecimal = _attributes["zero_decimal"] == "1";
		}

		if (_attributes.ContainsKey("no_amex"))
		{
			__isNoAmex = _attributes["no_amex"] == "1";
		}
	}

	/*******************************************************
	 * PARSER
	 */ 
		
	/// <summary>
	/// Loads from the data in the XML node.
	/// </summary>
	public void loadDataFromXML(XmlNode _node)
	{
		// Every attribute is required here; a missing one throws a NullReferenceException.
		__code = _node.Attributes["code"].Value;
		__trName = _node.Attributes["name"].Value;
		__defaultName = _node.Attributes["default_name"].Value;
		__isZeroDecimal = _node.Attributes["zero_decimal"].Value == "1";
		__isNoAmex = _node.Attributes["no_amex"].Value == "1";
	}

	/// <summary>
	/// Overrides the item attributes.
	/// </summary>
	public void overrideData(Dictionary<string, string> _attributes)
	{
		// Code and translated name can't be overridden, so the dictionary key stays consistent;
		// unknown keys are ignored.
		foreach(KeyValuePair<string, string> attributePair in _attributes)
		{
			switch (attributePair.Key)
			{
			case "zero_decimal":
				__isZeroDecimal = attributePair.Value == "1";
				break;
			case "no_amex":
				__isNoAmex = attributePair.Value == "1";
				break;
			case "default_name":
				__defaultName = attributePair.Value;
				break;
			}
		}
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents the current <see cref="ISCountryCurrency"/>.
	/// </summary>
	public override string ToString()
	{
		return "Currency '" + __code + "': name=" + __trName;
	}

	/*******************************************************
	 * GETTERS
	 */ 

	/// <summary>
	/// Checks if the item is valid.
	/// </summary>
	public bool isValid()
	{
		if (string.IsNullOrEmpty(__code)) { return false; }
		// A currency is usable with either name, but needs at least one.
		if (string.IsNullOrEmpty(__defaultName) && string.IsNullOrEmpty(__trName)) { return false; }
		return true;
	}

	/// <summary>
	/// Gets the code.
	/// </summary>
	public string getCode()
	{
		return __code;
	}

	/// <summary>
	/// Gets the tr name.
	/// </summary>
	public string getTrName()
	{
		return __trName;
	}

	/// <summary>
	/// Gets the default name.
	/// </summary>
	public string getDefaultName()
	{
		return __defaultName;
	}
}
