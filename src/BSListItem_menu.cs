/*
 * Plain menu row. init sets the title and shows the child of m_icon whose name matches the
 * MenuIcon value's name, such as "edit". setItem only stores the object.
 */
using UnityEngine;

public class BSListItem_menu : BSListItem
{
	public const string PREFAB_NAME = "list_item_menu";

	public enum MenuIcon
	{
		none = 0,
		heats = 1,
		edit = 2,
		location = 3,
		view = 4,
		podium= 5,
		delete= 6,
		users = 7,
		feed = 8,
		locked = 9,
		unlocked = 10,
		play = 11,
		pause = 12,
		schedule = 13,
		print = 14
	}

	public GameObject	m_icon;
	public BSText		m_title;

	protected BSObject __item;

	//Implements BSListItem
	public override void setItem<T>(T _object) 
	{ 
		__item = _object as BSObject; 
	}

	public virtual void init(string _trTitle, MenuIcon _icon=MenuIcon.none)
	{
		m_title.setText(_trTitle, true);
		ISUnityUtils.ShowChildWithName(m_icon, _icon.ToString());
	}

	public override BSObject getItem(){ return __item; }
}
