using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Class where we keep everything about an image in tiles.
/// </summary>
public class ISImgTilesItem
{
	/*******************************************************
	 * VARIABLES
	 */

	protected string __name = null;
	/// <summary>
	/// Set only from XML or an override; stays null until then.
	/// </summary>
	protected string __tile;
	protected int __index = 0;
	protected int __channel = 0;

	/*******************************************************
	 * CONSTRUCTOR - DESTRUCTOR
	 */ 
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ISImgTilesItem"/> class.
	/// </summary>
	public ISImgTilesItem() : base()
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
		__name = _node.Attributes["name"].Value;
		__tile = _node.Attributes["tile_name"].Value;
		// Index of the image inside its tile.
		__index = ISString.ParseInt(_node.Attributes["tile_index"].Value);
		__channel = ISString.ParseInt(_node.Attributes["channel"].Value);
	}

	/// <summary>
	/// Overrides the item attributes.
	/// </summary>
	public void overrideData(Dictionary<string, string> _attributes)
	{
		// The name is the dictionary key in the model, so it isn't overridable; unknown keys are
		// ignored.
		foreach(KeyValuePair<string, string> attributePair in _attributes)
		{
			switch (attributePair.Key)
			{
			case "channel":
				__channel = ISString.ParseInt(attributePair.Value);
				break;
			case "tile_name":
				__tile = attributePair.Value;
				break;
			case "tile_index":
				__index = ISString.ParseInt(attributePair.Value);
				break;
			}
		}
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents the current <see cref="ISImgTilesItem"/>.
	/// </summary>
	public override string ToString()
	{
		// Used in the override log line.
		return "Image '" + __name + "': tile=" + __tile + ", channel=" + __channel;
	}

	/*******************************************************
	 * GETTERS
	 */ 

	/// <summary>
	/// Gets the name.
	/// </summary>
	public string getName()
	{
		return __name;
	}

	/// <summary>
	/// Gets the tile.
	/// </summary>
	public string getTileName()
	{
		return __tile;
	}

	/// <summary>
	/// Gets the tile index.
	/// </summary>
	public int getTileIndex()
	{
		return __index;
	}

	/// <summary>
	/// Gets the channel.
	/// </summary>
	public int getChannel()
	{
		return __channel;
	}
}
