/*
 * Holds the three filter buttons of the event list and forwards their clicks to the controller's
 * changeFilter with the matching filter code; list items use the "list_item_event" prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSAdminEventsView : BSAppScreenPageListView
{
    #region UI

    public BSMenuButton m_btnLive;
    public BSMenuButton m_btnFinished;
    public BSMenuButton m_btnTest;    

    #endregion

    protected override string getPrefabName()
    {
        return "list_item_event";
    }

    //get the controller
    protected BSAdminEventsController getCtrl()
    {
        return __ctrl as BSAdminEventsController;
    }

    public void onBtnLive()
    {
        getCtrl().changeFilter(BSAdminEventsController.FILTER_LIVE);
    }

    public void onBtnFinished()
    {
        getCtrl().changeFilter(BSAdminEventsController.FILTER_FINISHED);
    }

    public void onBtnTest()
    {
        getCtrl().changeFilter(BSAdminEventsController.FILTER_TEST);
    }

    /// <summary>
    /// Every button gets the same filter code; which one shows as selected is left to each button's
    /// setSelected.
    /// </summary>
    public void selectFilter(string _filter)
    {
        m_btnLive.setSelected(_filter);
        m_btnFinished.setSelected(_filter);
        m_btnTest.setSelected(_filter);
    }
}
