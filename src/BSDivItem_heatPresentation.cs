/*
 * Loads presentation statistics for a heat and shows them through several chart views, one visible
 * at a time and switched by a sub-menu. initData connects the menu, hides every view, then
 * requests the stats using the inherited time and location filters. When the stats arrive, every
 * view receives the same data and the current view is shown, falling back to the first non-null
 * view when no view has been chosen.
 */
using UnityEngine;
using Mirror;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BSDivItem_heatPresentation : BSDivItem_heatData
{
	public const string PREFAB_NAME = "div_heat_presentation";
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	public BSSubMenu m_viewMenu;
	protected string __currentView = "";
	
	public BSStatUIChart[] m_views;
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// PARENT ---
	protected override void initData()
	{
		m_viewMenu.setCallback(showView);
		hideViews();
		
		// The result arrives through the callback; __currentView starts empty, so the first
		// display picks the default view.
		BSStatsAnalyzer.GetStats(getItem(), BSStatsAnalyzer.Stats.Presentation, (BSStatsChartData _stats) => {
			setViewData(_stats);
			showView(__currentView);
		}, __filterTime, __filterLocation);
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// Display views
	protected BSStatUIChart getDefaultView()
	{
		if (m_views == null) { return null; }
		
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
		// An empty name means the first non-null view's type is used; if all views are null,
		// nothing changes.
		if (string.IsNullOrEmpty(_view))
		{
			BSStatUIChart defView = getDefaultView();
			if (defView == null) { return; }
			
			_view = defView.getType();
		}
		
		__currentView = _view;
		m_viewMenu.select(__currentView);
		
		for (int i = 0; i < m_views.Length; i++)
		{
			if (m_views[i] != null)
			{
				// Views are matched by type string, so two views with the same type would both be
				// shown.
				m_views[i].show(m_views[i].getType() == _view);
			}
		}
	}
}
