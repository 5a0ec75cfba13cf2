/*
 * Lets a stat item show one of several chart views built from the same data, with a sub-menu
 * choosing which one is visible. Awake wires the menu to showView and hides every view, so nothing
 * shows until data arrives. On each data load, initContent passes the first chart entry to every
 * non-null view and then re-applies the remembered view name. showView keeps __currentView, the
 * menu highlight and the active state of the views in step.
 */
using UnityEngine;

public abstract class BSStatItem_multiViews : BSStatItem 
{
    public BSSubMenu m_viewMenu;
    public BSStatUIChart[] m_views;

    /// <summary>
    /// Name of the view on screen, compared with each view's getType(); empty until a view is first
    /// shown.
    /// </summary>
    protected string __currentView = "";
    
    //===============================================================================================
	public void Awake()
	{
        // The menu reports a selection by calling showView with the chosen view's type string.
        m_viewMenu.setCallback(showView);

        hideViews();
	}

    //===============================================================================================
    protected override void initContent()
    {
        BSStatsChartData chart = __data.getChartDataAt(0);

        if(chart == null) {
            hideViews();
            return;
        }
        setViewData(chart);
        // On the first load __currentView is still empty, so showView falls back to the first
        // non-null view; after that the user's choice survives data refreshes.
        showView(__currentView);//Refresh current view
    }

    //===============================================================================================
    protected BSStatUIChart getDefaultView()
    {
        for(int i=0;i< m_views.Length; i++)
        {
            if(m_views[i] != null)
            {
                return m_views[i];
            }
        }
        return null;
    }
	
    //===============================================================================================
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

    //===============================================================================================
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

    //===============================================================================================
    public void showView(string _view)
    {
        if (string.IsNullOrEmpty(_view))
        {//No view forced: auto find
            BSStatUIChart view = getDefaultView();
            if(view == null)
            {
                return;//No available view
            }
            _view = view.getType();
        }

        __currentView = _view;
        // The menu highlight is set before the views are toggled, so the menu and the visible view
        // always name the same type.
        m_viewMenu.select(__currentView);

        for (int i = 0; i < m_views.Length; i++)
        {
            if (m_views[i] != null)
            {
                m_views[i].show(m_views[i].getType() == _view);
            }
        }
    }

}
