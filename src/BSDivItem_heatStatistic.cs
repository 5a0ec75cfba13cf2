/*
 * Base for heat statistic panels. Each subclass supplies getStats for one kind of statistic, and
 * this base passes the result to every chart view and shows one view at a time through an optional
 * sub-menu. Awake connects the menu and hides all views. Each updateContent fetches the stats
 * again and re-shows __currentView, so the chosen view survives updates.
 */
using System;
using UnityEngine;
using Mirror;
using UnityEngine.Networking;
using UnityEngine.UI;

public abstract class BSDivItem_heatStatistic : BSDivItem_heatWidgetUpdate
{
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	public BSSubMenu m_viewMenu;
	protected string __currentView = "";
	
	public BSStatUIChart[] m_views;
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// PARENT ---
	public void Awake()
	{
		// The menu is optional here; without it, views are still shown but no selection is drawn.
		if (m_viewMenu != null)
		{
			m_viewMenu.setCallback(showView);
		}
		hideViews();
	}
	
	protected override void updateContent()
	{
		getStats((BSStatsChartData _stats) => {
			setViewData(_stats);
			showView(__currentView);
		});
	}
	
	protected abstract void getStats(System.Action<BSStatsChartData> _callback);
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// Display views
	protected BSStatUIChart getDefaultView()
	{
		for (int i = 0; i < m_views.Length; i++)
		{
			if (m_views[i] != null)
			{
				return m_views[i];
			}
		}
		return null;
	}
	protected void hideViews()
	{
		for (int i = 0; i < m_views.Length; i++)
		{
			if (m_views[i] != null)
			{
				m_views[i].show(false);
			}
		}
	}
	
	protected void setViewData(BSStatsChartData _data)
	{
		for (int i = 0; i < m_views.Length; i++)
		{
			if (m_views[i] != null)
			{
				m_views[i].setData(_data);
			}
		}
	}
	public void showView(string _view)
	{
		// An empty name falls back to the first non-null view's type; if all are null, nothing
		// changes.
		if (string.IsNullOrEmpty(_view))
		{
			BSStatUIChart defView = getDefaultView();
			if (defView == null) { return; }
			
			_view = defView.getType();
		}
		
		__currentView = _view;
		if (m_viewMenu != null)
		{
			m_viewMenu.select(__currentView);
		}
		
		for (int i = 0; i < m_views.Length; i++)
		{
			if (m_views[i] != null)
			{
				m_views[i].show(m_views[i].getType() == _view);
			}
		}
	}
}
