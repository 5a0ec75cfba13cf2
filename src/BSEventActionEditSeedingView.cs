/*
 * Shows seeding settings and a list of heats, and forwards save, seed clicks and setting changes
 * to its controller. initSettings sets the controls under a flag, so the change handlers ignore
 * those updates made in code and only user edits reach settingsChanged.
 */
using System.Collections.Generic;

public class BSEventActionEditSeedingView : BSAppScreenPageListView
{
	public BSTextButton m_save;

	public ISDropdown m_type;
	public ISDropdown m_order;
	public ISInputToggle m_swap;

	public ISUIVerticalLayout m_listHeats;
	
	protected bool __settingsChanging;
	
	protected BSEventActionEditSeedingController getCtrl()
	{
		return __ctrl as BSEventActionEditSeedingController;
	}
	
	public void initLists(Dictionary<string, string> _types, Dictionary<string, string> _orders)
	{
		m_type.initOptions(_types);
		m_order.initOptions(_orders);
	}
	
	public void onBtnSave()
	{
		getCtrl().onBtnSave();
	}
	
	/// <summary>
	/// Rebuilds the whole heat list, restoring the scroll offset read before emptying so the list
	/// does not jump back to the top.
	/// </summary>
	public void setHeats(List<BSEventMgtActionHeat> _heats)
	{
		float scrollPos = getScrollPosition();
		
		m_listHeats.emptyLayout();
		__items.Clear();
		
		addItems(_heats, "list_item_seeding_heat", m_listHeats);
		
		// Callbacks are attached after addItems creates the items, and each item is cast to a
		// seeding heat item.
		for(int i=0; i<__items.Count; i++)
		{
			(__items[i] as BSListItem_seedingHeat).setCallback(onSeedClicked);
		}
		
		setScrollPosition(scrollPos);
	}
	
	public void onSeedClicked(BSEventMgtActionSeed _seed)
	{
		getCtrl().onSeedClicked(_seed);
	}
	
	public void setSaveActive(bool _active)
	{
		m_save.setEnabled(_active);
	}
	
	public void initSettings(string _type, string _order, bool _swap, bool _orderActivated = true, bool _swapActivated = true)
	{
		__settingsChanging = true;
		m_type.setValue(_type);
		m_order.setValue(_order);
		m_swap.setValue(_swap);
		
		// These only lock the controls; they still show the values just set.
		m_order.interactable = _orderActivated;
		m_swap.interactable = _swapActivated;
		
		__settingsChanging = false;
	}

	protected void settingsChanged()
	{
		if(!__settingsChanging)
		{
			getCtrl().settingsChanged(
				m_type.getValue(),
				m_order.getValue(),
				m_swap.isOn);
		}
	}

	public void onDropdownChanged(int _value)
	{
		settingsChanged();
	}
	
	public void onToggleChanged(bool _value)
	{
		settingsChanged();
	}
}
