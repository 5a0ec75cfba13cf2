/*
 * Form list row that shows a translated title and an image named by the same code, and reports an
 * id that is set separately through setId.
 */
using UnityEngine;

//-----------------------------------------------
//-----------------------------------------------
public class BSFormListBgImgToggle : BSListItem
{
	public const string PREFAB_NAME = "form_list_row_toggle_bgimg";
	
	[SerializeField] public BSText		 m_title;
	[SerializeField] public BSImg		 m_img;

	protected        string            	 __id     = "";

	//-----------------------------------------------
	public void setId(string _id)
	{
		__id = _id;
	}

	//-----------------------------------------------
	public void setContent(string _titleCode, bool _translate = true)
	{
		m_title.setText(_titleCode, _translate);
		// The image is loaded from images/forms/ plus the untranslated title code, e.g. the code
		// "beach" loads images/forms/beach.
		m_img.loadImage("images/forms/" + _titleCode, true, true, false);
	}

	//---------------------------------------
	override public void setItem<T>(T _object)
	{
	}

	//---------------------------------------
	override public BSObject getItem()
	{
		// Rows carry no BSObject; their identity comes from getId.
		return null;
	}

	//---------------------------------------
	override public string getId()
	{
		return __id;
	}

}
