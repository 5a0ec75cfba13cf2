/*
 * Shows per-player statistics for one team of a heat at a time. A sub-menu lists the teams by
 * participant name, one column holds a header cell per player, and another holds the stat columns.
 * updateContent connects the size handler and menu once, then calls refresh; choosing a menu entry
 * changes __currentIndex and refreshes again. Cells and columns are reused by position across
 * refreshes, and each layout is emptied only when fewer items are needed. The element's height is
 * the name column's height plus 100.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Mirror;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BSDivItem_heatTeamIndStats : BSDivItem_heatWidgetUpdate
{
	public const string PREFAB_NAME = "div_heat_team_individual_stats";
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	public BSSubMenu m_viewMenu;
	
	public ISUIVerticalLayout m_names;
	protected List<BSHeatUserRoster_headerCell> __names = new List<BSHeatUserRoster_headerCell>();
	
	public ISUIVerticalLayout m_stats;
	protected List<BSHeatLapSheet_line> __stats = new List<BSHeatLapSheet_line>();
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// PARENT ---
	protected bool __isInit = false;
	/// <summary>
	/// This is the team index, and the menu keys are the same number as a string, such as "0" or
	/// "1".
	/// </summary>
	protected int __currentIndex = 0;
	protected override void updateContent()
	{
		if (__isInit == false)
		{
			__isInit = true;
			m_names.onSizeChanged += onLayoutSizeChanged;
			m_viewMenu.setCallback(showView);
		}
		refresh();
	}
	protected void refresh()
	{
		m_viewMenu.select(__currentIndex.ToString());
		
		//
		{
			List<BSEventMgtHeatParticipant> participants = getItem().getParticipants();
			for (int i = 0; i < participants.Count; i++)
			{
				// Titles are set again on each refresh, so changed participant names are picked
				// up.
				m_viewMenu.setMenuTitle(i.ToString(), participants[i].getName(false, true), false);
			}
			
			BSEventMgtHeatParticipant participant = null;
			// An index past the end leaves no participant and an empty player list, so only the
			// blank header cell remains filled.
			if (__currentIndex < participants.Count)
			{
				participant = participants[__currentIndex];
			}
			
			List<BSUserRoster> participantPlayers = new List<BSUserRoster>();
			if (participant != null)
			{
				participantPlayers = BSPlayConfiguration.BuildFinalLineup(participants[__currentIndex].getRoster(), participants[__currentIndex].getLineup());
			}
			
			//
			initHeader(participantPlayers);
			initStats(getItem().getSport(), __currentIndex, participants, participantPlayers);
		}
	}
	
	public void showView(string _view)
	{
		// Converts the menu key back into the team index; selecting the current team does nothing.
		int newIndex = _view.ParseInt();
		if (newIndex != __currentIndex)
		{
			__currentIndex = newIndex;
			refresh();
		}
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	public void onLayoutSizeChanged(float _newHeight)
	{
		// A fixed 100 is added to the name column height; a 300 column makes the element 400 tall.
		_newHeight += 100.0f;
		((RectTransform)transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _newHeight);
		callSizeChanged(_newHeight);
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	protected void initHeader(List<BSUserRoster> _players)
	{
		// Cell 0 is a blank header and each player gets one more cell, so n players need n+1
		// cells. With 5 cells and 3 players, 3 < 4 and the cells are rebuilt; with 4 players they
		// are all reused.
		if (_players.Count < (__names.Count-1))
		{
			m_names.emptyLayout(false);
			__names.Clear();
		}
		
		if (__names.Count == 0)
		{
			initName(0, null);
		}
		
		//
		for (int i = 0; i < _players.Count; i++)
		{
			initName(i+1, _players[i]);
		}
	}
	protected void initName(int _index, BSUserRoster _participant)
	{
		BSHeatUserRoster_headerCell elt = null;
		// initName is called in ascending order, so an index past the end is always exactly the
		// next one to create.
		if (_index >= __names.Count)
		{
			// CREATE NEW LINE
			elt = addParticipantName();
		}
		else
		{
			// UPDATE LINE
			elt = __names[_index];
		}
		
		elt.updateContent(_participant);
	}
	protected BSHeatUserRoster_headerCell addParticipantName()
	{
		GameObject obj = ISUIController.Instance.createGameObject("heat_userroster_header_cell", ISUIController.PrefabType.Widget, m_names.gameObject);
		if (obj != null)
		{
			BSHeatUserRoster_headerCell elt = obj.GetComponent<BSHeatUserRoster_headerCell>();
			if (elt != null)
			{
				m_names.addItem(obj);
				__names.Add(elt);
				return elt;
			}
		}
		return null;
	}
	
	protected void initStats(BSApp.Sport _sport, int _index, List<BSEventMgtHeatParticipant> _participants, List<BSUserRoster> _players)
	{
		List<string> headers					= new List<string>();
		
		List<List<string>> statScoresPerPlayer	= new List<List<string>>();
		List<List<bool>> statBests				= new List<List<bool>>();
		
		// Empty bvaldador data leaves headers empty, which clears every column.
		if ((_index < _participants.Count) && !_participants[_index].isBvaldaDorEmpty())
		{
			BSStatsAnalyzer.GetTeamIndividualStats(_sport, _index, _participants, _players, ref headers, ref statScoresPerPlayer, ref statBests);
		}
		
		//
		if (headers.Count < __stats.Count)
		{
			m_stats.emptyLayout();
			__stats.Clear();
		}
		
		//
		for (int i = 0; i < headers.Count; i++)
		{
			// The score and best lists are read at the same index as the headers, one entry per
			// column.
			initStatColumnAt(i, headers[i], statScoresPerPlayer[i], statBests[i]);
		}
	}
	protected void initStatColumnAt(int _index, string _lbl, List<string> _scores, List<bool> _isBest)
	{
		BSHeatLapSheet_line elt = null;
		if (_index >= __stats.Count)
		{
			// CREATE NEW LINE
			elt = addStatsColumn();
		}
		else
		{
			// UPDATE LINE
			elt = __stats[_index];
		}
		
		elt.updateContent(_lbl, _scores, _isBest);
	}
	protected BSHeatLapSheet_line addStatsColumn()
	{
		GameObject obj = ISUIController.Instance.createGameObject("heat_lapsheet_line", ISUIController.PrefabType.Widget, m_stats.gameObject);
		if (obj != null)
		{
			BSHeatLapSheet_line elt = obj.GetComponent<BSHeatLapSheet_line>();
			if (elt != null)
			{
				m_stats.addItem(obj);
				__stats.Add(elt);
				return elt;
			}
		}
		return null;
	}
}
