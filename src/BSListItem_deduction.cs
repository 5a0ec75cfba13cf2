/*
 * List item showing one heat deduction: the rider's rashguard color, the deduction name, and its
 * value prefixed with a minus sign. initContent stores the deduction and fills the views.
 * setSelected compares the stored item by reference and switches the background between two
 * colors.
 */
using UnityEngine;
using UnityEngine.Events;

/**
* A list item displaying a deduction
**/
public class BSListItem_deduction : BSListItem
{
    public const string PREFAB_NAME = "list_item_deduction";
    public BSImg m_color;
    public BSText m_name;
    public BSText m_value;
    protected BSEventMgtHeatDeduction __item;
    protected bool __isSelected;
    //overrided
    public override void setItem<T>(T _object)
    {
    }
    public override bool setSelected(BSObject _object)
    {
        // Returns whether this row is the selected one, after repainting its background.
        this.__isSelected = (this.getItem() == _object);
        refreshBackground();
        return this.__isSelected;
    }
    protected void refreshBackground()
    {
        string color = "judge_cell_validated";
        if (this.__isSelected)
        {
            color = "judge_cell_ready";
        }
        this.m_background.setColor(color);
    }
    public void initContent(BSEventMgtHeatMgrScoring_judging _heat, BSEventMgtHeatDeduction _deduction)
    {
        this.__item = _deduction;
        refreshBackground();
        string color = _heat.getRashguardColorAt(_deduction.getRiderIndex());
        this.m_color.setColor(color);
        this.m_name.setText(_deduction.getName(), false);
        // A value of 2 shows "-2".
        this.m_value.setText("-" + _deduction.getValue().ToString(), false);
    }
    public override BSObject getItem()
    {
        return this.__item;
    }
}
