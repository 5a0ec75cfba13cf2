/*
 * Wraps a surf atlas spot as a named object, or builds one from a handle and names or from JSON;
 * only the atlas constructor keeps the spot itself for getSpot.
 */
using UnityEngine;

public class BSSpot:BSNamedObject
{
	public const string OBJECT_TYPE = "Spot";

	protected ISSurfAtlasSpot __spot;

	// --------------------------------------------------------------------------------------------------
	public BSSpot()
		:base()
	{
	}
		
	public BSSpot(string _handle, string _name, string _shortName)
		:base(_handle, _name, _shortName, "")
	{
	}

	/// <summary>
	/// The atlas id becomes the handle and the spot name fills both the name and the short name.
	/// </summary>
	public BSSpot(ISSurfAtlasSpot _spot)
		:base(_spot.getId().ToString(), _spot.getName(), _spot.getName(), "")
	{
		__spot = _spot;
	}

	// --------------------------------------------------------------------------------------------------
	public BSSpot(JSONObject _json)
	: base(_json)
	{
	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
	}

	public override JSONObject exportToJSON()
	{
		return base.exportToJSON();
	}
	// --------------------------------------------------------------------------------------------------

	public override string getObjectType() { return OBJECT_TYPE; }

	public ISSurfAtlasSpot getSpot() { return __spot; }
}
