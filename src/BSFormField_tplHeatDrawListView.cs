/*
 * Lists template heat draws as clickable items, narrowed by an optional participant-count dropdown
 * and a search box. init stores the full list, fills the dropdown with an "any" entry followed by
 * each distinct participant count in ascending order, and builds the buttons. Each change to the
 * search text or dropdown rebuilds the items from filterOptions and refreshes the selection.
 * setValue forces the stored value onto a draw id found in the full list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/* Template heat draws are not grouped by stage */
public class BSFormField_tplHeatDrawListView : BSFormField_dropdownListView
{
    public ISDropdown m_participants;
    /// <summary>
    /// Dropdown key meaning no participant filter; when it is selected, filterOptions leaves the
    /// count at -1.
    /// </summary>
    protected const string OPTION_PARTICIPANTS_ANY = "any";
    protected List<BSOrganizationTplHeatDraw> __list = new List<BSOrganizationTplHeatDraw>();
    public void init(List<BSOrganizationTplHeatDraw> _list)
    {
        this.__list = _list;
        this.buildNbParticipantsOptions();
        this.buildBtnList();
    }
    protected void buildNbParticipantsOptions ()
    {
        if (this.m_participants == null)
        {
            return;
        }
        // Collects distinct counts, e.g. draws with 4, 2 and 4 participants yield the options any,
        // 2, 4.
        List<int> participants = new List<int>();
        for (int i = 0; i < this.__list.Count; ++i)
        {
            if (!participants.Contains(this.__list[i].getNbParticipants()))
            {
                participants.Add(this.__list[i].getNbParticipants());
            }
        }
        participants.Sort();
        Dictionary<string, string> options = new Dictionary<string, string>();
        options.Add(OPTION_PARTICIPANTS_ANY, ISLocalization.Localize("eventaction_list_popup_choosetemplate_lbl_participants_any"));
        for (int i = 0; i < participants.Count; ++i)
        {
            options.Add(participants[i].ToString(), participants[i].ToString());
        }
        this.m_participants.initOptions(options);
    }
    protected void buildBtnList()
    {
        List<BSOrganizationTplHeatDraw> options = this.filterOptions();
        this.loadList(options);
    }
    protected void loadList(List<BSOrganizationTplHeatDraw> _options)
    {
        // The layout and items are cleared first so the new buttons replace, rather than add to,
        // those of the previous rebuild.
        this.m_layout.emptyLayout();
        this.__items.Clear();
        for (int i = 0; i < _options.Count; ++i)
        {
            BSListItem item = this.addListItem(_options[i], "list_item_organization_tpl_heatdraw_light");
            if (item != null)
            {
                // The id is copied into a per-iteration local so each click listener passes its
                // own draw's id.
                string idBuf = _options[i].getId();
                item.onClick.AddListener(() => { this.onBtnClicked(idBuf); });
                this.__items.Add(item);
            }
        }
    }
    protected List<BSOrganizationTplHeatDraw> filterOptions()
    {
        if (this.__list == null)
        {
            return new List<BSOrganizationTplHeatDraw>();
        }
        // Without a dropdown, or with "any" chosen, -1 is passed to passFilter; without a search
        // input the filter text is empty.
        int nbParticipants = -1;
        if (this.m_participants != null)
        {
            string valueBuf = this.m_participants.getValue();
            if (valueBuf != OPTION_PARTICIPANTS_ANY)
            {
                nbParticipants = ISString.ParseInt(valueBuf);
            }
        }
        string filter = "";
        if (this.m_searchInput != null)
        {
            // Lowercased so the search text is compared in one case.
            filter = this.m_searchInput.getValue().ToLower();
        }
        List<BSOrganizationTplHeatDraw> result = new List<BSOrganizationTplHeatDraw>();
        for (int i = 0; i < this.__list.Count; ++i)
        {
            if (this.__list[i].passFilter(nbParticipants, filter))
            {
                result.Add(this.__list[i]);
            }
        }
        return result;
    }
    //override
    public override void setValue(string _value)
    {
        // With an empty list the value is kept as given; otherwise an empty or unknown id falls
        // back to the first draw, e.g. "x" not in the list becomes the id of __list[0]. The check
        // uses the full list, not the filtered one.
        if (this.__list.Count > 0)
        {
            if (String.IsNullOrEmpty(_value))
            {
                _value = this.__list[0].getId();
            }
            else
            {
                bool inList = false;
                for (int i = 0; i < this.__list.Count; ++i)
                {
                    if (_value == this.__list[i].getId())
                    {
                        inList = true;
                        break;
                    }
                }
                if (!inList)
                {
                    _value = this.__list[0].getId();
                }
            }
        }
        this.__value = _value;
        this.refreshSelectedItem(true);
    }
    /**
    * Search input value changed
    **/
    public override void onSearchValueChanged(string _value)
    {
        this.buildBtnList();
        this.refreshSelectedItem(false);
    }
    //EVENTS
    public void onDropListValueChanged(int _index)
    {
        this.buildBtnList();
        this.refreshSelectedItem(false);
    }
}
