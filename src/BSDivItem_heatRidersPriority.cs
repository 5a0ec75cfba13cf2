/*
 * Shows one priority row of a heat: a label with the row's priority and one widget per participant
 * that marks whether that participant currently holds this priority. setIndex stores the index, an
 * extra index and a category name, then calls updateStatus. updateStatus cancels pending Invokes,
 * redraws the label and widgets, and schedules itself again every REFRESH_UI_HEATS seconds while
 * the heat is unfinished. Widgets are rebuilt whenever the participant count changes, and a widget
 * click reports the rider index together with this row's index to the callback. The label, rider
 * update and prefab choice are virtual so a subclass can reuse the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Mirror;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BSDivItem_heatRidersPriority : BSDivItem
{
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// PREFABS ---
	public const string PREFAB_NAME = "div_heat_riders_priority";

	//----------------------------------------------------------------------------------------------------------------------------------------------
	// VIEW ATTRIBUTES ---
	public BSText m_index;
	public bool m_isLandscape;
	public ISUIVerticalLayout m_widgets;
	
	protected List<BSHeatParticipantPriorityStatus> __riders = new List<BSHeatParticipantPriorityStatus>();
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	protected System.Action<int, int> __callback;
	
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
		// The widgets are offset by the label's size, using its height in landscape and its width
		// otherwise, so they start after the index label.
		float w = 0.0f;
		if (m_isLandscape)
		{
			w = m_index.GetComponent<RectTransform>().rect.height;
		}
		else
		{
			w = m_index.GetComponent<RectTransform>().rect.width;
		}
		
		m_widgets.fixOffset(w, 0.0f);
	}
	protected void buildRiders(int _count)
	{
		clear();
		
		for (int i = 0; i < _count; i++)
		{
			addRiderWidget();
		}
	}
	protected virtual string getRiderWidgetPrefab()
	{
		string w = "widget_heat_participant_status_priority";
		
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
			
			BSHeatParticipantPriorityStatus status = widget.GetComponent<BSHeatParticipantPriorityStatus>();
			if (status != null)
			{
				__riders.Add(status);
			}
		}
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	public void setCallback(System.Action<int, int> _callback)
	{
		__callback = _callback;
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	protected int __index = -1;
	protected int __extraIndex = -1;
	protected string __categoryName = "";
	public void setIndex(int _index, int _extraIndex = -1, string _categoryName = "")
	{
		__index = _index;
		__extraIndex = _extraIndex;
		__categoryName = _categoryName;
		updateStatus();
	}
	protected void updateStatus()
	{
		// With no method name, every pending Invoke on this component is cancelled, so calls from
		// setIndex and from the timer never leave two loops running.
		CancelInvoke();
		
		updateIndex();
		updateRiders();
		
		if (!getItem().isFinished())
		{
			Invoke("updateStatus", BSAppConfig.REFRESH_UI_HEATS);
		}
	}
	protected virtual void updateIndex()
	{
		string idxStr = BSHeatParticipantPriorityStatus.FormatPriority(__index);
		m_index.setText(idxStr);
	}
	protected virtual void updateRiders()
	{
		int nbParticipants = getItem().getNbParticipants();
		if (nbParticipants != __riders.Count)
		{
			buildRiders(nbParticipants);
		}
		
		// A first pass counts the participants at this priority, so each widget knows how many
		// share it when the second pass sets it.
		int nbPrioritySameIndex = 0;
		for (int i = 0; i < nbParticipants; i++)
		{
			BSEventMgtHeatParticipant participant = getItem().getParticipant(i);
			BSEventMgtHeatParticipant_judging judging = participant == null ? null : participant.getJudging();
			// A participant without judging counts as priority 0. For example, with __index 1 and
			// priorities [1, 2, 1], the count is 2 and widgets 0 and 2 are marked active.
			int priorityIdx = judging == null ? 0 : judging.getPriority();
			if (priorityIdx == __index)
			{
				// Count how many participants have same priority (needs for display and colors).
				nbPrioritySameIndex++;
			}
		}
		for (int i = 0; i < nbParticipants; i++)
		{
			BSEventMgtHeatParticipant participant = getItem().getParticipant(i);
			BSEventMgtHeatParticipant_judging judging = participant == null ? null : participant.getJudging();
			int priorityIdx = judging == null ? 0 : judging.getPriority();
			string jerseyColor = judging == null ? "" : judging.getJerseyColor();
			
			if (__riders[i] != null)
			{
				__riders[i].setPriorityActive((priorityIdx == __index), __index, nbPrioritySameIndex);
				__riders[i].setRiderIndex(i, jerseyColor);
				__riders[i].setCallback(onRiderClicked);
			}
		}
	}
	public void onRiderClicked(int _riderIndex)
	{
		if (__callback != null)
		{
			// The rider index is sent together with this row's index, so one handler can serve
			// many rows.
			__callback(_riderIndex, __index);
		}
	}
	
	/// <summary>
	/// Both arguments are ignored here and the same name is always returned; the runs subclass
	/// hides this method with its own.
	/// </summary>
	public static string GetPrefabName(int _nbRiders, int _nbRunMax)
	{
		return PREFAB_NAME;
	}
}
