/*
 * Minimal round row that shows only the round name, or "n/a" when the object is not a
 * BSEventMgtAction_round.
 */
using UnityEngine;

public class BSListItem_roundLight : BSListItem
{
	public const string 			PREFAB_NAME = "list_item_round_light";

	public BSText					m_name = null;

	protected BSEventMgtAction_round				__item = null;

	public override void setItem<T>(T _object)
	{
		__item = _object as BSEventMgtAction_round;

		string				round = "n/a";
		if (__item != null)
		{
			round = __item.getRoundName();
		}
		m_name.setText(round); 
	}
	
	public override BSObject getItem()
	{
		return __item;
	}
}
