/*
 * The base for a statistics block that holds one stats page. setData stores the page, configures
 * the optional paywall from the page's subscription level and title key, then calls the subclass's
 * initContent to build the view. An optional separator can be toggled. Rival clicks are forwarded
 * as user ids to the compare callback set by setCompareCallback.
 */
using UnityEngine;
using System;

public abstract class BSStatItem : MonoBehaviour
{
    //--------------------------
    // CONSTANTS
    //--------------------------
    //--------------------------
    // PUBLIC MEMBERS
    //--------------------------
    public GameObject m_separator;
    public BSPayWall m_paywall;
    //--------------------------
    // PROTECTED MEMBERS
    //--------------------------
    protected BSStatsPage __data;

    protected Action<string> __compareCallback;

    public void showSeparator(bool _show)
    {
        if(m_separator != null) m_separator.SetActive(_show);
    }
    
    public void setData(BSStatsPage _data)
    {
        __data = _data;

        if(m_paywall != null)
        {
            m_paywall.setSubscriptionLevel(__data.getSubscriptionLevel());
            // The origin is the title key without "stats_" and "_title", for example
            // "stats_speed_title" gives "speed".
            m_paywall.m_origin = __data.getTitleTr().Replace("stats_", "").Replace("_title", "");
        }
        
        // This runs last, so subclasses can rely on __data and the paywall already being set.
        initContent();
    }

    public virtual BSStatsPage getData()
    {
        return __data;
    }

    protected abstract void initContent();

    public void setCompareCallback(Action<string> _callback)
    {
        __compareCallback = _callback;
    }

    public void onRivalClicked(string _userId)
	{
		if(__compareCallback != null) __compareCallback(_userId);
	}
}
