using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// SurfAtlas Plugin interface.
/// Plugins are a set of classes for data & user management.
/// </summary>
public class ISSurfAtlas : ISPluginInterface
{
	/*******************************************************
	 * CONST
	 */ 

	// Plugin names
	public const string PLUGIN_NAME = "surfatlas";
	/// <summary>
	/// Must differ from the other plugins' short names.
	/// </summary>
	public const string PLUGIN_SHORT_NAME = "sa";

	/*******************************************************
	 * CONSTRUCTOR - DESTRUCTOR
	 */ 

	/// <summary>
	/// Initializes a new instance of the <see cref="ISSurfAtlas"/> class.
	/// </summary>
	public ISSurfAtlas() : base()
	{
		Debug.Log("[ISSurfAtlas] creation");
	}

	/*******************************************************
	 * ACCESSORS
	 */ 
	
	/// <summary>
	/// Gets the model.
	/// </summary>
	protected ISSurfAtlasModel getModel()
	{
		// Null if the model isn't an ISSurfAtlasModel.
		return __model as ISSurfAtlasModel;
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
		__model = new ISSurfAtlasModel();
	}

	/// <summary>
	/// Creates the user.
	/// </summary>
	protected override void createUser()
	{
		__user = new ISSurfAtlasUser(this);
	}

	/*******************************************************
	 * LOGIC
	 */

	/// <summary>
	/// Gets a spot by its id.
	/// </summary>
	public ISSurfAtlasSpot getSpot(int _spotId)
	{
		return getModel().getSpot(_spotId);
	}

	/// <summary>
	/// Gets the trick item.
	/// </summary>
	public ISSurfAtlasTrick getTrick(string _riderId)
	{
		// The argument is looked up as a trick code, whatever its name says.
		return getModel().getTrick(_riderId);
	}

	/// <summary>
	/// Searchs the spots using a search text.
	/// </summary>
	public List<ISSurfAtlasSpot> searchSpots(string _search)
	{
		// An exact name match returns just that spot; otherwise every spot matching the words is
		// returned.
		return getModel().searchSpots(_search);
	}

	/// <summary>
	/// Gets the all spots.
	/// </summary>
	public List<ISSurfAtlasSpot> getAllSpots()
	{
		return getModel().getAllSpots();
	}

	/// <summary>
	/// Gets the all tricks for sport.
	/// </summary>
	public List<ISSurfAtlasTrick> getTricksForSport(string _sportId)
	{
		// Exact, case-sensitive comparison with each trick's sport string.
		return getModel().getTricksForSport(_sportId);
	}
}
