/*
 * List view for spot search; every change of the search value and every press of the search button
 * reload the list through the controller, and clicked items are passed on as BSSpot.
 */
using UnityEngine;

[RequireComponent(typeof(BSSpotSearchController), typeof(BSSpotSearchModel))]
public class BSSpotSearchView : BSAppScreenPageListView
{
    [SerializeField]
    public BSForm m_form = null;

    //--------------------------------------------------------------------------
    // CTRL LINK
    protected BSSpotSearchController getCtrl()
    {
        return __ctrl as BSSpotSearchController;
    }

    //--------------------------------------------------------------------------
    // CONTENT
    protected override string getPrefabName()
    {
        return "list_item_spot";
    }

    //--------------------------------------------------------------------------
    // EVENTS
    public void onSearchValueChanged(string _value)
    {
        // _value is ignored; the controller reads the form itself through getSearchValue.
        onBtnSearch();
    }

    public void onBtnSearch()
    {
        getCtrl().reloadContent(false);
    }

    public string getSearchValue()
    {
        return m_form.getValue("search");
    }

    public override void onItemClicked<T>(T _object)
    {
        // Items that are not BSSpot arrive at the controller as null.
        getCtrl().onItemClicked(_object as BSSpot);
    }
}
