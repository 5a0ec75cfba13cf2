/*
 * Base for heat widgets whose data can be filtered to everything, to the current event year or to
 * the current event spot. initContent reads the year and spot from the app, labels the year
 * button, runs the initContent_raw hook and selects filter 0. Every filter change rebuilds the two
 * filter strings, highlights the matching button and calls the subclass's initData.
 */
using UnityEngine;

public abstract class BSDivItem_heatData : BSDivItem_heatWidget
{
    public BSTextButton m_filterAll;
    public BSTextButton m_filterTime;
    public BSTextButton m_filterLocation;

    protected int __filter;
    protected string __filterTime = "";
    protected string __filterLocation = "";
    protected int __eventYear;
    protected int __eventLocationId;

    protected abstract void initData();

    protected override void initContent()
    {
        __eventYear = BSApp.Instance.getCurrentEventYear();
        __eventLocationId = BSApp.Instance.getCurrentEventSpotId();

        m_filterTime.setText(__eventYear.ToString(), false);

        initContent_raw();

        changeFilter(0);
    }

    protected virtual void initContent_raw()
    {
    }

    protected void changeFilter(int _filter)
    {
        // The filters are exclusive: 1 sets only the time string and 2 only the location string,
        // with the other left as "all"; filter 0 leaves both as "all".
        __filter = _filter;
        if (__filter == 1)
        {
            __filterTime = "y_" + __eventYear.ToString();
        }
        else
        {
            __filterTime = "all";
        }
        if (__filter == 2)
        {
            __filterLocation = "s_" + __eventLocationId.ToString();
        }
        else
        {
            __filterLocation = "all";
        }
        m_filterAll.changeColor((__filter == 0) ? "menu_button_selected" : "menu_button");
        m_filterTime.changeColor((__filter == 1) ? "menu_button_selected" : "menu_button");
        m_filterLocation.changeColor((__filter == 2) ? "menu_button_selected" : "menu_button");

        initData();
    }

    public void onFilterAll()
    {
        changeFilter(0);
    }

    public void onFilterTime()
    {
        changeFilter(1);
    }

    public void onFilterLocation()
    {
        changeFilter(2);
    }
}
