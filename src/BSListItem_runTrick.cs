/*
 * Shows one run trick: its 1-based order ("#1" for index 0), the elapsed time formatted by
 * FormatTime, and the trick name. highlight switches the background color style between
 * menu_button_selected and white.
 */
using UnityEngine;

public class BSListItem_runTrick : BSListItem
{
	public const string		PREFAB_NAME = "list_item_runtrick";

	public BSText			m_order = null;
	public BSText			m_time = null;
	public BSText			m_name = null;

	protected BSEventMgtHeatRunTrick __item = null;

	public override void setItem<T>(T _object)
	{
		__item = _object as BSEventMgtHeatRunTrick;
		m_order.setText("#" + (__item.getIndex()+1).ToString(), false);
		float dt = __item.getDT();
		m_time.setText(ISString.FormatTime(dt, true), false);
		m_name.setText(BSApp.GetTrickName(__item.getTrickId()), false);
	}

	public void highlight(bool _highlight)
	{
		string style = _highlight ? "menu_button_selected" : "white";
		m_background.setColor(style);
	}

	public override BSObject getItem()
	{
		return __item;
	}
}
