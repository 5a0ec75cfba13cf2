/*
 * Form field that stores a roster size as an integer, shows it with a label chosen by the count,
 * and opens the roster list page when its button is clicked.
 */
using UnityEngine;

/**
* Form field showing the roster size and opening the roster list.
**/
public class BSFormField_roster : BSFormField
{
    public BSText m_lbl;
    protected int __size;
    public override void initContent(string _value = "")
    {
        base.initContent(_value);
        this.setValue(_value);
    }
    public override string getValue()
    {
        return this.__size.ToString();
    }
    public override void setValue(string _value)
    {
        // The parsed number is what getValue returns, e.g. "3" shows the multi label with 3
        // substituted, while "0" and "1" use their own fixed labels.
        this.__size = ISString.ParseInt(_value);
        if (this.m_lbl != null)
        {
            if (this.__size == 0)
            {
                this.m_lbl.setText("list_item_athlete_info_roster_empty", true);
            }
            else if (this.__size == 1)
            {
                this.m_lbl.setText("list_item_athlete_info_roster_one", true);
            }
            else
            {
                this.m_lbl.setTextAndReplace("list_item_athlete_info_roster_multi", this.__size);
            }
        }
    }
    /// <summary>
    /// Focus requests are ignored for this field.
    /// </summary>
    public override void setFocusOn() { }
    public void onBtnClick()
    {
        string parentId = "";
        // Without an "id" entry in the descriptor params, the roster list opens with an empty
        // parent id.
        if (this.__fieldDescriptor.m_params.ContainsKey("id"))
        {
            parentId = this.__fieldDescriptor.m_params["id"];
        }
        BSAdminAppUI.GetInstance().showPage_roster_list(parentId);
    }
}
