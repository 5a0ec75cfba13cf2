/*
 * Form list row for a country: setContent stores the id, shows the flag image for that id and
 * shows the name untranslated; getId returns the stored id, and no BSObject is attached.
 */
using UnityEngine;

//-----------------------------------------------
//-----------------------------------------------
public class BSFormListCountryToggle : BSListItem
{
	public const string PREFAB_NAME = "form_list_row_toggle_country";
	
	[SerializeField] public BSText		 m_title;
	[SerializeField] public BSImgCountry m_img;

	protected        string            	 __id     = "";

	//-----------------------------------------------
	public void setContent(string _id, string _name)
	{
		// The id also serves as the country code for the image.
		__id   = _id;
		m_img.setCountry(_id);
		m_title.setText(_name, false);
	}

	//---------------------------------------
	override public void setItem<T>(T _object)
	{
	}

	//---------------------------------------
	override public BSObject getItem()
	{
		return null;
	}

	//---------------------------------------
	override public string getId()
	{
		return __id;
	}

}
