using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Country Plugin interface.
/// Plugins are a set of classes for data & user management.
/// </summary>
public class ISCountry : ISPluginInterface
{
	/*******************************************************
	 * CONST
	 */ 

	// Default values
	public const string DEFAULT_COUNTRY = "aa";

	// Plugin names
	public const string PLUGIN_NAME = "country";
	/// <summary>
	/// The short name is the key prefix the plugin is registered under, so it must stay unique
	/// among plugins.
	/// </summary>
	public const string PLUGIN_SHORT_NAME = "cy";

	/*******************************************************
	 * CONSTRUCTOR - DESTRUCTOR
	 */ 

	/// <summary>
	/// Initializes a new instance of the <see cref="ISCountry"/> class.
	/// </summary>
	public ISCountry() : base()
	{
		Debug.Log("[ISCountry] creation");
	}

	/*******************************************************
	 * ACCESSORS
	 */ 
	
	/// <summary>
	/// Gets the model.
	/// </summary>
	protected ISCountryModel getModel()
	{
		// Returns null if the base class holds a model of another type; every call below relies on
		// createModel having run.
		return __model as ISCountryModel;
	}

	/// <summary>
	/// Gets the user.
	/// </summary>
	protected ISCountryUser getUser()
	{
		return __user as ISCountryUser;
	}	

	/// <summary>
	/// Gets the plugin name.
	/// </summary>
	public override string getName()
	{
		return PLUGIN_NAME;
	}

	/// <summary>
	/// Gets the plugin short name.
	/// </summary>
	public override string getShortName()
	{
		return PLUGIN_SHORT_NAME;
	}

	/*******************************************************
	 * FACTORY
	 */ 

	/// <summary>
	/// Creates the model.
	/// </summary>
	protected override void createModel()
	{
		__model = new ISCountryModel();
	}

	/// <summary>
	/// Creates the user.
	/// </summary>
	protected override void createUser()
	{
		__user = new ISCountryUser(this);
	}

	/*******************************************************
	 * LOGIC
	 */
	
	/// <summary>
	/// Gets the countries.
	/// </summary>
	public Dictionary<string, string> getCountries()
	{
		// Returns the model's own dictionary, so callers that edit it change the loaded data; code
		// keys, name values.
		return getModel().getCountries();
	}

	/// <summary>
	/// Gets the countries dictionary (value is code, key is name ready for autocomplete).
	/// </summary>
	public Dictionary<string, string> getCountriesDictionary()
	{
		// Built fresh on every call, so edits to the result don't reach the model.
		return getModel().getCountriesDictionary();
	}

	/// <summary>
	/// Gets the currencies, if we have any.
	/// </summary>
	public Dictionary<string, ISCountryCurrency> getCurrencies()
	{
		return getModel().getCurrencies();
	}

	/// <summary>
	/// Gets the name of the country.
	/// </summary>
	public string getCountryName(string _countryCode)
	{
		// Unknown codes fall back to the DEFAULT_COUNTRY entry instead of returning null.
		return getModel().getCountryName(_countryCode);
	}
}
