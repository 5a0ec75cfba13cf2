using UnityEngine;

/// <summary>
/// ImgTiles Plugin interface.
/// Plugins are a set of classes for data & user management.
/// </summary>
public class ISImgTiles : ISPluginInterface
{
	/*******************************************************
	 * CONST
	 */ 

	// Plugin names
	public const string PLUGIN_NAME = "imgtiles";
	/// <summary>
	/// Must differ from the other plugins' short names.
	/// </summary>
	public const string PLUGIN_SHORT_NAME = "it";

	/*******************************************************
	 * CONSTRUCTOR - DESTRUCTOR
	 */ 

	/// <summary>
	/// Initializes a new instance of the <see cref="ISImgTiles"/> class.
	/// </summary>
	public ISImgTiles() : base()
	{
		Debug.Log("[ISImgTiles] creation");
	}

	/*******************************************************
	 * ACCESSORS
	 */ 
	
	/// <summary>
	/// Gets the model.
	/// </summary>
	protected ISImgTilesModel getModel()
	{
		// Null if the model isn't an ISImgTilesModel.
		return __model as ISImgTilesModel;
	}

	/// <summary>
	/// Gets the user.
	/// </summary>
	protected ISImgTilesUser getUser()
	{
		return __user as ISImgTilesUser;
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
		__model = new ISImgTilesModel();
	}

	/// <summary>
	/// Creates the user.
	/// </summary>
	protected override void createUser()
	{
		__user = new ISImgTilesUser(this);
	}

	/*******************************************************
	 * LOGIC
	 */
	
	/// <summary>
	/// Gets the image item.
	/// </summary>
	public ISImgTilesItem getImage(string _type, string _name)
	{
		// Returns null when the type or name is unknown, or either argument is null.
		return getModel().findImage(_type, _name);
	}
}
