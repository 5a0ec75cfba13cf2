/*
 * Form list row with one title, translated by default, and an id given through setId that getId
 * returns; no BSObject is attached.
 */
using UnityEngine;

//-----------------------------------------------
//-----------------------------------------------
public class BSFormListTitleToggle : BSListItem
{
	public const string PREFAB_NAME = "form_list_row_toggle_title";
	
	[SerializeField] public BSText		 m_title;

	/// <summary>
	/// Stays empty until setId is called.
	/// </summary>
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
