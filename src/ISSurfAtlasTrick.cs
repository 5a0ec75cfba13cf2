using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Class where we keep everything about a Trick.
/// </summary>
public class ISSurfAtlasTrick
{
	/*******************************************************
	 * CONST
	 */ 

	public enum Physics
	{
		face = 0,
		air = 1
	}

	/*******************************************************
	 * VARIABLES
	 */

	protected string __code;
	/// <summary>
	/// Defaults to face when no physics attribute is given.
	/// </summary>
	protected Physics __physics;
	protected string __trName = "";
	protected string __defaultName = "";
	protected string __sport = "";
	protected string __category = "";

	/*******************************************************
	 * CONSTRUCTOR - DESTRUCTOR
	 */ 
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ISSurfAtlasTrick"/> class.
	/// </summary>
	public ISSurfAtlasTrick() : base()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ISSurfAtlasTrick"/> class.
	/// </summary>
	public ISSurfAtlasTrick(Dictionary<string, string> _attributes) : this()
	{
		// All keys are optional; callers use isValid before storing the result.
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

		if (_attributes.ContainsKey("sport"))
		{
			__sport = _attributes["sport"];
		}

		if (_attributes.ContainsKey("physics"))
		{
			__physics = StringToPhysics(_attributes["physics"]);
		}

		if (_attributes.ContainsKey("category"))
		{
			__category = _attributes["category"];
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
		// Every attribute is required here.
		__code = _node.Attributes["code"].Value;
		__trName = _node.Attributes["name"].Value;
		__defaultName = _node.Attributes["default_name"].Value;
		__sport = _node.Attributes["sport"].Value;
		__physics = StringToPhysics(_node.Attributes["physics"].Value);
		__category = _node.Attributes["category"].Value;
	}

	/// <summary>
	/// Overrides the item attributes.
	/// </summary>
	public void overrideData(Dictionary<string, string> _attributes)
	{
		// Code and translated name stay fixed; unknown keys are ignored.
		foreach(KeyValuePair<string, string> attributePair in _attributes)
		{
			switch (attributePair.Key)
			{
			case "sport":
				__sport = attributePair.Value;
				break;
			case "physics":
				__physics = StringToPhysics(attributePair.Value);
				break;
			case "default_name":
				__defaultName = attributePair.Value;
				break;
			case "category":
				__category = attributePair.Value;
				break;
			}
		}
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents the current <see cref="ISSurfAtlasTrick"/>.
	/// </summary>
	public override string ToString()
	{
		return "Trick '" + __code + "': name=" + __trName + ", sport=" + __sport + ", physics=" + __physics;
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
		if (string.IsNullOrEmpty(__defaultName) && string.IsNullOrEmpty(__trName)) { return false; }
		if (string.IsNullOrEmpty(__sport)) { return false; }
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
	/// Gets the sport.
	/// </summary>
	public string getSport()
	{
		return __sport;
	}

	/// <summary>
	/// Gets the default name.
	/// </summary>
	public string getDefaultName()
	{
		return __defaultName;
	}

	/// <summary>
	/// Converts the string to physics.
	/// </summary>
	public static Physics StringToPhysics(string _value)
	{
		try
		{
			// Case-sensitive; "Air" or an empty value falls back to face.
			return (Physics)Enum.Parse(typeof(Physics), _value);
		}
		catch
		{
			return Physics.face;
		}
	}

	/// <summary>
	/// Gets the category.
	/// </summary>
	public string getCategory()
	{
		return __category;
	}

	/// <summary>
	/// Comparison function. Used to sort by category then default_name in trick book.
	/// </summary>
	public int CompareToCategory(ISSurfAtlasTrick _bItem)
	{
		string leftCategory = this.getCategory();
		string rightCategory = _bItem.getCategory();
		// Sorts by category, then default name; an item with a null field throws.
		if (leftCategory == rightCategory)
		{
		    string leftItemDefaultName = this.getDefaultName();
		    string rightItemDefaultName = _bItem.getDefaultName();
		    return leftItemDefaultName.CompareTo(rightItemDefaultName);
		}
		else
		{
			return leftCategory.CompareTo(rightCategory);
		}
    }
}
