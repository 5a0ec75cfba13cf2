using UnityEngine;
using System;

public class BSListItem_eventRegDiscount : BSListItem {

    /*
        Text item displayed in BSList for a BSEventRegDiscount
         - Value with type: "15€" or "-15%"
         - Name: "Early bird"
         - Dates: "Until XXXX"
    */

    public const string PREFAB_NAME = "list_item_event_reg_discount";

    public BSText m_name;
    public BSText m_type;
    public BSText m_value;
    public BSText m_dates;

    protected BSEventRegDiscount __item;

    public override void setItem<T>(T _object) {
        __item = _object as BSEventRegDiscount;

        // setup discount name
        string name = __item.getName();
        m_name.setText(name, false);

        // setup type (-X or flat)
        m_type.setText("common_registration_discount_type_" + __item.getType(), true);
        m_value.setText(__item.getValueStr(), false);

        DateTime start = __item.getDateStart();
        DateTime end = __item.getDateEnd();
        string date = "";
        // Missing start or end dates are the default value; either can be absent, giving before,
        // after or always text.
        if (start != default(DateTime) && end != default(DateTime)) {
            date = BSDateTime.FormatDateInterval(start, end, true);
        } else if (start != default(DateTime)) {
            date = ISLocalization.LocalizeAndReplace("event_reg_discount_list_item_date_after", BSDateTime.FormatDate(start, true), "%v");
        } else if (end != default(DateTime)) {
            date = ISLocalization.LocalizeAndReplace("event_reg_discount_list_item_date_before", BSDateTime.FormatDate(end, true), "%v");
        } else {
            date = ISLocalization.Localize("event_reg_discount_list_item_date_all", "");
        }
        // The date text is already built, so it is passed without the localize flag.
        m_dates.setText(date, false);
    }

    // we need to return the objectId for BSList system
    public override BSObject getItem() {
        return __item;
    }
}
