/*
 * Form list row for an organizer: setContent keeps the id, loads that organizer's profile image
 * from S3 and shows the name untranslated. getId returns the stored id, and the row carries no
 * BSObject.
 */
using UnityEngine;

//-----------------------------------------------
//-----------------------------------------------
public class BSFormListOrganizerToggle : BSListItem
{
	public const string PREFAB_NAME = "form_list_row_toggle_organizer";
	
	[SerializeField] public BSText		 m_title;
	[SerializeField] public BSImg		 m_img;

	protected        string            	 __id     = "";

	//-----------------------------------------------
	public void setContent(string _id, string _name)
	{
		__id = _id;
		m_img.loadFromS3(_id, BSImg.S3Image.profile, BSImg.S3Entity.organizer, null, false, true, false, true);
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
