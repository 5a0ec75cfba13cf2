using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// ImgTiles model.
/// This class manages the plugin datas to send to server, and receive from client.
/// It can load and save theses datas.
/// </summary>
public class ISImgTilesModel : ISPluginModelInterface
{
	/*******************************************************
	 * VARIABLES
	 */
	
	protected Dictionary<string, Dictionary<string, ISImgTilesItem>> __images;

	/*******************************************************
	 * CONSTRUCTOR - DESTRUCTOR
	 */ 

	/// <summary>
	/// Initializes a new instance of the <see cref="ISImgTilesModel"/> class.
	/// </summary>
	public ISImgTilesModel() : base()
	{
		Debug.Log("[ISImgTilesModel] creation");
	}

	/*******************************************************
	 * PARSER
	 */ 

	/// <summary>
	/// Loads from the data in the XML node.
	/// </summary>
	public override void loadDataFromXML(XmlNode _node)
	{
		Debug.Log("[ISImgTilesModel] loadDataFromXML");
		// Recreated on each load, so earlier data is dropped.
		__images = new Dictionary<string, Dictionary<string, ISImgTilesItem>>();

		for (int i = 0; i < _node.ChildNodes.Count; ++i)
		{
			XmlNode node = _node.ChildNodes[i];
			if (node.Name == "image_type")
			{
				string typeName = node.Attributes["name"].Value;
				// A repeated image_type name throws here, since Add doesn't merge.
				__images.Add(typeName, new Dictionary<string, ISImgTilesItem>());

				for (int j = 0; j < node.ChildNodes.Count; ++j)
				{
					XmlNode imageNode = node.ChildNodes[j];
					if (imageNode.Name == "image")
					{
						ISImgTilesItem item = new ISImgTilesItem();
						item.loadDataFromXML(imageNode);
						// We can't have 2 items with the same code, it shouldn't happen (exception if it does)
						__images[typeName].Add(item.getName(), item);
					}
					else
					{
						Debug.LogWarning("[ISImgTilesModel] loadDataFromXML: unknown image node name=" + imageNode.Name);
					}
				}
			}
			else
			{
				Debug.LogWarning("[ISImgTilesModel] loadDataFromXML: unknown type node name=" + node.Name);
			}
		}
	}

	/// <summary>
	/// Overrides the data set described in argument.
	/// </summary>
	public override void overrideData(string _dataSet, Dictionary<string, string> _attributes)
	{
		// Data set keys look like "type_name", split at the first underscore only, e.g.
		// "icon_big_star" gives type "icon" and name "big_star".
		string[] parts = ISString.SplitFirst(_dataSet, '_');
		// Overrides only edit existing images; an unknown one is logged, never created.
		ISImgTilesItem item = findImage(parts[0], parts[1]);
		if (item != null)
		{
			item.overrideData(_attributes);
			Debug.Log("[ISImgTilesModel] Override Image = " + item.ToString());
		}
		else
		{
			Debug.LogWarning("[ISImgTilesModel] overrideData: can't find image: type=" + parts[0] + ", name=" + parts[1]);
		}
	}

	/*******************************************************
	 * GETTERS
	 */ 
	
	/// <summary>
	/// Finds an image.
	/// </summary>
	public ISImgTilesItem findImage(string _type, string _name)
	{
		// Also guards against SplitFirst giving a null part when there's no underscore.
		if (_type == null || _name == null) return null;
		if (__images.ContainsKey(_type) && __images[_type].ContainsKey(_name))
		{
			return __images[_type][_name];
		}
		return null;
	}
}
