using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Country user.
/// This class manages interraction between user & server for these datas.
/// It can set, get, and save values, and CF for all the states.
/// </summary>
public class ISCountryUser : ISPluginUserInterface
{
	/*******************************************************
	 * CONSTRUCTOR - DESTRUCTOR
	 */ 

	public ISCountryUser(ISPluginInterface _plugin) : base(_plugin)
	{
	}
	
	/*******************************************************
	 * INIT & FILL
	 */ 

	/// <summary>
	/// Reset all datas to default (called at first launch, or when we wipe user memory)
	/// </summary>
	public override void reset()
	{
	}

	/// <summary>
	/// Loads initial/default values
	/// </summary>
	public override void loadDefault()
	{
	}

	/// <summary>
	/// Load player datas, standard way (loading string dictionary which content is from our server (parse)
	/// </summary>
	public override void load(Dictionary<string, string> _data)
	{
	}

	/// <summary>
	/// Export user data.
	/// </summary>
	public override void export(ref Dictionary<string, string> _data)
	{
	}
	
	/*******************************************************
	 * FIREBASE
	 */ 

	/// <summary>
	/// Merges the conflict.
	/// </summary>
	public override string mergeConflict(string _keySuffix, string _remoteValue)
	{
		// Remote value always wins; this plugin keeps no user state of its own.
		return _remoteValue;
	}
}
