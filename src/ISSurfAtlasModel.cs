using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// SurfAtlas model.
/// This class manages the plugin datas to send to server, and receive from client.
/// It can load and save theses datas.
/// </summary>
public class ISSurfAtlasModel : ISPluginModelInterface
{
	/*******************************************************
	 * VARIABLES
	 */
	
	protected Dictionary<int, ISSurfAtlasSpot> __spots;
	protected Dictionary<string, ISSurfAtlasTrick> __tricks;

	/*******************************************************
	 * CONSTRUCTOR - DESTRUCTOR
	 */ 

	/// <summary>
	/// Initializes a new instance of the <see cref="ISSurfAtlasModel"/> class.
	/// </summary>
	public ISSurfAtlasModel() : base()
	{
		Debug.Log("[ISSurfAtlasModel] creation");
	}

	/*******************************************************
	 * PARSER
	 */ 

	/// <summary>
	/// Loads from the data in the XML node.
	/// </summary>
	public override void loadDataFromXML(XmlNode _node)
	{
		Debug.Log("[ISSurfAtlasModel] loadDataFromXML");
		// Recreated on each load, so a reload replaces both sets.
		__spots = new Dictionary<int, ISSurfAtlasSpot>();
		__tricks = new Dictionary<string, ISSurfAtlasTrick>();

		for (int i = 0; i < _node.ChildNodes.Count; ++i)
		{
			XmlNode node = _node.ChildNodes[i];
			if (node.Name == "spots")
			{
				for (int j = 0; j < node.ChildNodes.Count; ++j)
				{
					XmlNode spotNode = node.ChildNodes[j];
					if (spotNode.Name == "spot")
					{
						if (spotNode.Attributes["id"].Value != "")
						{
							ISSurfAtlasSpot item = new ISSurfAtlasSpot();
							item.loadDataFromXML(spotNode);
							// Duplicate spot ids are logged and the first one kept, unlike tricks,
							// where Add throws.
							if (!__spots.ContainsKey(item.getId()))
							{
								__spots.Add(item.getId(), item);
							}
							else
							{
								Debug.LogError("[ISSurfAtlasModel] loadDataFromXML: can't add spot '" + item.getId() + "' because it already exists!");
							}
						}
						else
						{
							Debug.LogWarning("[ISSurfAtlasModel] loadDataFromXML: can't add spot with empty ID");
						}
					}
					else
					{
						Debug.LogWarning("[ISSurfAtlasModel] loadDataFromXML: unknown spot node name=" + spotNode.Name);
					}
				}
			}
			else if (node.Name == "tricks")
			{
				for (int j = 0; j < node.ChildNodes.Count; ++j)
				{
					XmlNode trickNode = node.ChildNodes[j];
					if (trickNode.Name == "trick")
					{
						if (trickNode.Attributes["code"].Value != "")
						{
							ISSurfAtlasTrick item = new ISSurfAtlasTrick();
							item.loadDataFromXML(trickNode);
							// We can't have 2 items with the same code, it shouldn't happen (exception if it does)
							__tricks.Add(item.getCode(), item);
						}
						else
						{
							Debug.LogWarning("[ISSurfAtlasModel] loadDataFromXML: can't add trick with empty CODE");
						}
					}
					else
					{
						Debug.LogWarning("[ISSurfAtlasModel] loadDataFromXML: unknown trick node name=" + trickNode.Name);
					}
				}
			}
			else
			{
				Debug.LogWarning("[ISSurfAtlasModel] loadDataFromXML: unknown child node name=" + node.Name);
			}
		}
	}

	/// <summary>
	/// Overrides the data set described in argument.
	/// </summary>
	public override void overrideData(string _dataSet, Dictionary<string, string> _attributes)
	{
		// Data set keys are "spot_<id>" or "trick_<code>"; other prefixes are ignored.
		string[] parts = ISString.SplitFirst(_dataSet, '_');
		if (parts[0] == "spot")
		{
			int spotId = ISString.ParseInt(parts[1]);
			// Unknown spots aren't created from overrides.
			ISSurfAtlasSpot item = getSpot(spotId);
			if (item != null)
			{
				item.overrideData(_attributes);
				Debug.Log("[ISSurfAtlasModel] Override Spot = " + item.ToString());
			}
			return;
		}
		else if (parts[0] == "trick")
		{
			string trickCode = parts[1];
			ISSurfAtlasTrick item = getTrick(trickCode);
			if (item != null)
			{
				item.overrideData(_attributes);
				Debug.Log("[ISSurfAtlasModel] Override Trick = " + item.ToString());
			}
			else
			{
				// Unknown tricks are created from the attributes, and added only if code, a name
				// and sport are present.
				item = new ISSurfAtlasTrick(_attributes);
				if (item.isValid())
				{
					// The code comes from the attributes, not from the data set suffix, so the two
					// can differ.
					__tricks.Add(item.getCode(), item);
				}
			}
			return;
		}
	}

	/*******************************************************
	 * GETTERS
	 */ 

	/// <summary>
	/// Gets a spot by its id.
	/// </summary>
	public ISSurfAtlasSpot getSpot(int _spotId)
	{
		if (__spots.ContainsKey(_spotId))
		{
			return __spots[_spotId];
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Gets the trick item.
	/// </summary>
	public ISSurfAtlasTrick getTrick(string _id)
	{
		if (__tricks.ContainsKey(_id))
		{
			return __tricks[_id];
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Searchs a spot using its name (exact match only).
	/// </summary>
	public ISSurfAtlasSpot searchSpot(string _name)
	{
		foreach (KeyValuePair<int, ISSurfAtlasSpot> spotPair in __spots)
		{
			// Case-insensitive full match; the first spot in dictionary order wins if names
			// repeat.
			if (spotPair.Value.getName().ToLower() == _name.ToLower())
			{
				return spotPair.Value;
			}
		}
		return null;
	}

	/// <summary>
	/// Searchs the spots using a search text.
	/// </summary>
	public List<ISSurfAtlasSpot> searchSpots(string _search)
	{
		List<ISSurfAtlasSpot> spots = new List<ISSurfAtlasSpot>();
		ISSurfAtlasSpot exactSpot = searchSpot(_search);
		if (exactSpot != null)
		{
			spots.Add(exactSpot);
		}
		else
		{
			// Lower-cased before splitting so the word match doesn't depend on case.
			_search = _search.ToLower();
			string[] words = ISString.GetWords(_search);
			foreach (KeyValuePair<int, ISSurfAtlasSpot> spotPair in __spots)
			{
				if (spotPair.Value.matchesSearch(words))
				{
					spots.Add(spotPair.Value);
				}
			}
		}
		return spots;
	}

	/// <summary>
	/// Gets the all spots.
	/// </summary>
	public List<ISSurfAtlasSpot> getAllSpots()
	{
		// A new list each call; dictionary order, not sorted.
		List<ISSurfAtlasSpot> spots = new List<ISSurfAtlasSpot>();
		foreach (KeyValuePair<int, ISSurfAtlasSpot> spotPair in __spots)
		{
			spots.Add(spotPair.Value);
		}
		return spots;
	}

	/// <summary>
	/// Gets the all tricks for sport.
	/// </summary>
	public List<ISSurfAtlasTrick> getTricksForSport(string _sportId)
	{
		List<ISSurfAtlasTrick> tricks = new List<ISSurfAtlasTrick>();
		foreach (KeyValuePair<string, ISSurfAtlasTrick> trickPair in __tricks)
		{
			// A trick with an empty sport never matches a non-empty id.
			if (trickPair.Value.getSport() == _sportId)
			{
				tricks.Add(trickPair.Value);
			}
		}
		return tricks;
	}
}
