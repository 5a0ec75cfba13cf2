/*
 * Clickable list row for one heat folder. It stores the folder id, shows a display name, and
 * setActive highlights the row whose id matches. It carries no data object, so setItem ignores its
 * argument and getItem returns null.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;



public class BSListItem_heatFolder : BSListItem
{
    public const string PREFAB_NAME = "list_item_heatfolder";

    public BSText m_name;

    protected string __id;

    public override void setItem<T>(T _object)
    { }

    public override BSObject getItem()
    {
        return null;
    }

    public void init(string _id, string _name)
    {
        __id = _id;

        m_name.setText(_name, false);
    }

    /// <summary>
    /// The view calls this on every row with the selected id. The matching row gets
    /// "status_running" and all others are reset to "bg_page", which clears the previous highlight.
    /// </summary>
    public void setActive(string _id)
    {
        string _style = "bg_page";
        if (_id == __id)
        {
            _style = "status_running";
        }

        m_background.color = ISStylesheet.GetColor(_style);
    }

}
