/// <summary>
/// Shows a list of event actions and passes each button press on to its controller. setStatus shows
/// either the On or the Off version of the create, link, advancement and save buttons. This makes
/// the four steps unlock one after another, in that order.
/// </summary>
public class BSEventActionListView : BSAppScreenPageListView
{
    public BSButton m_btnCreateOff;
    public BSButton m_btnCreateOn;
    public BSButton m_btnLinkOff;
    public BSButton m_btnLinkOn;
    public BSButton m_btnAdvancementOff;
    public BSButton m_btnAdvancementOn;
    public BSButton m_btnSaveOff;
    public BSButton m_btnSaveOn;

    /// <summary>
    /// A controller of another type turns into null here, so the handlers below would throw.
    /// </summary>
    protected BSEventActionListController getCtrl()
    {
        return __ctrl as BSEventActionListController;
    }

    protected override string getPrefabName()
    {
        return "list_item_event_action";
    }

    public void onBtnSave()
    {
        getCtrl().onBtnSave();
    }

    public void onBtnAdd()
    {
        getCtrl().onBtnAdd();
    }

    public void onBtnLink()
    {
        getCtrl().onBtnLink();
    }

    public void onBtnAdvancement()
    {
        getCtrl().onBtnAdvancement();
    }

    /// <summary>
    /// For example, with creation true and link false, create and save show Off, link shows On, and
    /// advancement shows Off.
    /// </summary>
    public void setStatus(bool _creation, bool _link, bool _advancement, bool _canEdit)
    {
        bool createActive = !_creation;
        m_btnCreateOn.gameObject.SetActive(createActive);
        m_btnCreateOff.gameObject.SetActive(!createActive);
        bool linkActive = _creation && !_link;
        m_btnLinkOn.gameObject.SetActive(linkActive);
        m_btnLinkOff.gameObject.SetActive(!linkActive);
        // The Off link button can be clicked only after creation and while editing is allowed; the
        // Off advancement button below follows the same rule.
        m_btnLinkOff.setEnabled(_creation && _canEdit);
        bool advancementActive = _creation && _link && !_advancement;
        m_btnAdvancementOn.gameObject.SetActive(advancementActive);
        m_btnAdvancementOff.gameObject.SetActive(!advancementActive);
        m_btnAdvancementOff.setEnabled(_creation && _canEdit);
        bool saveActive = _creation && _link && _advancement;
        m_btnSaveOn.gameObject.SetActive(saveActive);
        m_btnSaveOff.gameObject.SetActive(!saveActive);
    }
}
