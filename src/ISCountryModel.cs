using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Country model.
/// This class manages the plugin datas to send to server, and receive from client.
/// It can load and save theses datas.
/// </summary>
public class ISCountryModel : ISPluginModelInterface
{
	/*******************************************************
	 * VARIABLES
	 */
	
	protected Dictionary<string, string> __countries;
	protected Dictionary<string, ISCountryCurrency> __currencies;

	/*******************************************************
	 * CONSTRUCTOR - DESTRUCTOR
	 */ 

	/// <summary>
	/// Initializes a new instance of the <see cref="ISCountryModel"/> class.
	/// </summary>
	public ISCountryModel() : base()
	{
		Debug.Log("[ISCountryModel] creation");
	}

	/*******************************************************
	 * PARSER
	 */ 

	/// <summary>
	/// Loads from the data in the XML node.
	/// </summary>
	public override void loadDataFromXML(XmlNode _node)
	{
		Debug.Log("[ISCountryModel] loadDataFromXML");
		// Both collections are recreated, so a second load replaces earlier data instead of
		// merging.
		__countries = new Dictionary<string, string>();
		__currencies = new Dictionary<string, ISCountryCurrency>();

		for (int i = 0; i < _node.ChildNodes.Count; ++i)
		{
			XmlNode node = _node.ChildNodes[i];
			if (node.Name == "countries")
			{
				for (int j = 0; j < node.ChildNodes.Count; ++j)
				{
					XmlNode countryNode = node.ChildNodes[j];
					if (countryNode.Name == "country")
					{
						string code = countryNode.Attributes["code"].Value;
						string name = countryNode.Attributes["name"].Value;
						// A missing attribute throws before this check; it only rejects empty
						// values.
						if (code != "" && name != "")
						{
							// A duplicate country code keeps the last name read.
							if (__countries.ContainsKey(code)) __countries[code] = name;
							else __countries.Add(code, name);
						}
						else
						{
							Debug.LogWarning("[ISCountryModel] loadDataFromXML: can't add country with empty CODE or empty NAME");
						}
					}
					else
					{
						Debug.LogWarning("[ISCountryModel] loadDataFromXML: unknown country node name=" + countryNode.Name);
					}
				}
			}
			else if (node.Name == "currencies")
			{
				for (int j = 0; j < node.ChildNodes.Count; ++j)
				{
					XmlNode currencyNode = node.ChildNodes[j];
					if (currencyNode.Name == "currency")
					{
						// The code is checked before parsing, so rows with an empty code are
						// skipped instead of added.
						if (currencyNode.Attributes["code"].Value != "")
						{
							ISCountryCurrency item = new ISCountryCurrency();
							item.loadDataFromXML(currencyNode);
							// We can't have 2 currencies with the same code, it shouldn't happen (exception if it does)
							__currencies.Add(item.getCode(), item);
						}
						else
						{
							Debug.LogWarning("[ISCountryModel] loadDataFromXML: can't add currency with empty CODE");
						}
					}
					else
					{
						Debug.LogWarning("[ISCountryModel] loadDataFromXML: unknown currency node name=" + currencyNode.Name);
					}
				}
			}
			else
			{
				Debug.LogWarning("[ISCountryModel] loadDataFromXML: unknown child node name=" + node.Name);
			}
		}
	}

	/// <summary>
	/// Overrides the data set described in argument.
	/// </summary>
	public override void overrideData(string _dataSet, Dictionary<string, string> _attributes)
	{
	}

	/*******************************************************
	 * GETTERS
	 */ 
	
	/// <summary>
	/// Gets the currencies.
	/// </summary>
	public Dictionary<string, ISCountryCurrency> getCurrencies()
	{
		return __currencies;
	}

	/// <summary>
	/// Gets the countries.
	/// </summary>
	public Dictionary<string, string> getCountries()
	{
		return __countries;
	}

	/// <summary>
	/// Gets the countries dictionary (value is code, key is name ready for autocomplete).
	/// </summary>
	public Dictionary<string, string> getCountriesDictionary()
	{
		// Keys are localized names in lower case, for case-insensitive autocomplete lookup.
		Dictionary<string, string> countries = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> countryPair in __countries)
		{
			string name = ISLocalization.Localize(countryPair.Value, "");
			// Add throws if two countries localize to the same name, e.g. two empty translations.
			countries.Add(name.ToLower(), countryPair.Key);
		}
		return countries;
	}

	/// <summary>
	/// Gets the name of the country.
	/// </summary>
	public string getCountryName(string _countryCode)
	{
		if (__countries.ContainsKey(_countryCode))
		{
			return __countries[_countryCode];
		}
		else
		{
			// Throws KeyNotFoundException if the data has no DEFAULT_COUNTRY entry.
			return __countries[ISCountry.DEFAULT_COUNTRY];
		}
	}
}
