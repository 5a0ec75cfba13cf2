/*
 * Shows a header made of one widget per heat participant. updateStatus reads the participant count
 * and rebuilds every widget whenever that count differs from the number of widgets held. It then
 * gives widget i participant i, and while the heat is unfinished it runs again every
 * REFRESH_UI_HEATS seconds. The widget prefab is the normal or the light variant, with the
 * landscape suffix added when m_isLandscape is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Mirror;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BSDivItem_heatRidersHeader : BSDivItem
{
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// PREFABS ---
	public const string PREFAB_NAME_STATUS = "div_heat_riders_header";
	public const string PREFAB_NAME_LIGHT = "div_heat_riders_header_light";

	//----------------------------------------------------------------------------------------------------------------------------------------------
	// VIEW ATTRIBUTES ---
	public bool m_isLandscape;
	public bool m_useLightHeader;
	public ISUIVerticalLayout m_widgets;
	
	/// <summary>
	/// Widget i shows participant i; clear empties this list together with the layout so the two
	/// stay in step.
	/// </summary>
	protected List<BSHeatParticipantHeader> __riders = new List<BSHeatParticipantHeader>();
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	public BSEventMgtHeat getItem()
	{
		return __item as BSEventMgtHeat;
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	protected override void initContent()
	{
		updateStatus();
	}
	protected void clear()
	{
		m_widgets.emptyLayout();
		__riders.Clear();
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	public void fixSize()
	{
		m_widgets.fixOffset(0.0f, 0.0f);
	}
	protected void buildRiders(int _count)
	{
		// Any change in count rebuilds all widgets, even when only one would be added.
		clear();
		
		for (int i = 0; i < _count; i++)
		{
			addRiderWidget();
		}
	}
	protected string getRiderWidgetPrefab()
	{
		// The landscape suffix goes on after the light or normal choice, so both variants have a
		// landscape form.
		string w = "widget_heat_participant_header";
		if (m_useLightHeader)
		{
			w = "widget_heat_participant_header_light";
		}
		
		if (m_isLandscape)
		{
			w += ISUIController.Instance.m_prefabLandscape;
		}
		return w;
	}
	protected void addRiderWidget()
	{
		GameObject widget = ISUIController.Instance.createGameObject(getRiderWidgetPrefab(), ISUIController.PrefabType.Widget, m_widgets.gameObject, -1, false);
		if (widget != null)
		{
			m_widgets.addItem(widget, true);
			
			BSHeatParticipantHeader status = widget.GetComponent<BSHeatParticipantHeader>();
			// A widget without this component stays in the layout but is not added to the list.
			if (status != null)
			{
				__riders.Add(status);
			}
		}
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	protected void updateStatus()
	{
		// With no item the count is 0, so any existing widgets are cleared and none are made.
		int nbParticipants = 0;
		if (getItem() != null)
		{
			nbParticipants = getItem().getNbParticipants();
		}
		
		if (nbParticipants != __riders.Count)
		{
			buildRiders(nbParticipants);
		}
		
		//
		for  (int i = 0; i < nbParticipants; i++)
		{
			BSEventMgtHeatParticipant participant = getItem().getParticipant(i);
			
			__riders[i].setRider(participant);
		}
		
		//
		if (getItem() != null)
		{
			if (!getItem().isFinished())
			{
				// The loop stops once the heat is finished or the item is gone.
				Invoke("updateStatus", BSAppConfig.REFRESH_UI_HEATS);
			}
		}
	}
	
	/// <summary>
	/// The extension is appended only for the status header: with _useLight set it is ignored and
	/// PREFAB_NAME_LIGHT comes back unchanged.
	/// </summary>
	public static string GetPrefabName(string _extension, bool _useLight = false)
	{
		string w = PREFAB_NAME_STATUS;
		if (_useLight)
		{
			w = PREFAB_NAME_LIGHT;
		}
		else
		{
			w += _extension;
		}
		return w;
	}
}
