using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Class where we keep everything about a Spot.
/// </summary>
public class ISSurfAtlasSpot : ISPluginObject
{
	/*******************************************************
	 * CONST
	 */ 

	// Spot types
	public const int TYPE_UNKNOWN = 0;
	public const int TYPE_WAVE = 1;
	public const int TYPE_TRAIL = 2;
	public const int TYPE_RACETRACK = 3;
	public const int TYPE_SKATEPARK = 4;
	public const int TYPE_STADIUM = 5;

	/*******************************************************
	 * VARIABLES
	 */

	protected int __id;
	protected int __type;
	protected string __name;
	protected string __city;
	protected string __region;
	protected string __countryCode;
	protected string __timezoneName;
	protected float __lat;
	protected float __lon;
	/// <summary>
	/// Kept as raw integer codes from the XML.
	/// </summary>
	protected int __breakingWay;
	protected int __bottom;
	protected int __offshoreWind;

	/*******************************************************
	 * CONSTRUCTOR - DESTRUCTOR
	 */ 
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ISSurfAtlasSpot"/> class.
	/// </summary>
	public ISSurfAtlasSpot() : base()
	{
	}

	/*******************************************************
	 * PARSER
	 */ 
		
	/// <summary>
	/// Loads from the data in the XML node.
	/// </summary>
	public void loadDataFromXML(XmlNode _node)
	{
		// Every attribute is required; a missing one throws NullReferenceException.
		__id = ISString.ParseInt(_node.Attributes["id"].Value);
		__type = ISString.ParseInt(_node.Attributes["type"].Value);
		__name = _node.Attributes["name"].Value;
		__city = _node.Attributes["city"].Value;
		__region = _node.Attributes["region"].Value;
		__countryCode = _node.Attributes["country"].Value;
		__timezoneName = _node.Attributes["timezone"].Value;
		__lat = ISString.ParseFloat(_node.Attributes["lat"].Value);
		__lon = ISString.ParseFloat(_node.Attributes["lon"].Value);
		__breakingWay = ISString.ParseInt(_node.Attributes["breaking_way"].Value);
		__bottom = ISString.ParseInt(_node.Attributes["bottom"].Value);
		__offshoreWind = ISString.ParseInt(_node.Attributes["offshore_wind"].Value);
	}

	/// <summary>
	/// Overrides the item attributes.
	/// </summary>
	public void overrideData(Dictionary<string, string> _attributes)
	{
		foreach(KeyValuePair<string, string> attributePair in _attributes)
		{
			switch (attributePair.Key)
			{
			// Only the display name is overridable; the id is the dictionary key.
			case "new_name":
				__name = attributePair.Value;
				break;
			}
		}
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents the current <see cref="ISSurfAtlasSpot"/>.
	/// </summary>
	public override string ToString()
	{
		return "Spot '" + __id + "': name=" + __name + ", location=" + __city + ", " + __region + ", " + __countryCode + ", timezone=" + __timezoneName;
	}

	/*******************************************************
	 * GETTERS
	 */ 

	/// <summary>
	/// Gets the identifier.
	/// </summary>
	public int getId()
	{
		return __id;
	}

	/// <summary>
	/// Gets the name.
	/// </summary>
	public string getName()
	{
		return __name;
	}

	/// <summary>
	/// Gets the city.
	/// </summary>
	public string getCity()
	{
		return __city;
	}

	/// <summary>
	/// Gets the region.
	/// </summary>
	public string getRegion()
	{
		return __region;
	}

	/// <summary>
	/// Gets the full name.
	/// </summary>
	public string getFullName()
	{
		// Empty city or region still leave their separators, e.g. "Spot, , ".
		return __name + ", " + __city + ", " + __region;
	}

	/// <summary>
	/// Gets the short name.
	/// </summary>
	public string getShortName()
	{
		return __name + " (" + __countryCode + ")";
	}

	/// <summary>
	/// Gets the country code.
	/// </summary>
	public string getCountryCode()
	{
		return __countryCode;
	}

	/// <summary>
	/// Gets the type.
	/// </summary>
	public int getType()
	{
		return __type;
	}

	/// <summary>
	/// Gets the breaking way.
	/// </summary>
	public int getBreakingWay()
	{
		return __breakingWay;
	}

	/// <summary>
	/// Gets the timezone.
	/// </summary>
	public TimeZoneInfo getTimeZoneInfo()
	{
		// Falls back to UTC when the id isn't known on this platform.
		TimeZoneInfo tzi = TimeZoneInfo.Utc;
		try
		{
			tzi = TimeZoneInfo.FindSystemTimeZoneById(__timezoneName);
		}
		catch
		{
			Debug.LogWarning("Error getting the timezone '" + __timezoneName + "'");
		}
		return tzi;
	}

	/// <summary>
	/// Matchests the search.
	/// </summary>
	public bool matchesSearch(string[] _words)
	{
		// Any one of name, city or region matching is enough.
		if (ISString.MatchesSearch(__name, _words, true)) return true;
		if (ISString.MatchesSearch(__city, _words, true)) return true;
		if (ISString.MatchesSearch(__region, _words, true)) return true;
		return false;
	}
}
