using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ImgTiles user.
/// This class manages interraction between user & server for these datas.
/// It can set, get, and save values, and CF for all the states.
/// </summary>
public class ISImgTilesUser : ISPluginUserInterface
{
	/*******************************************************
	 * CONSTRUCTOR - DESTRUCTOR
	 */ 

	public ISImgTilesUser(ISPluginInterface _plugin) : base(_plugin)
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
		// Remote value always wins; nothing user-specific is stored.
		return _remoteValue;
	}
}
