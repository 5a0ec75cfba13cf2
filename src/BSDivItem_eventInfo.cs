/*
 * Event info block that runs the entity info setup from the base class and then shows the event's
 * date interval, or empties the date field when there is none.
 */
using UnityEngine;

public class BSDivItem_eventInfo : BSDivItem_entityInfo
{
    public const string PREFAB_NAME = "div_event_info";

    public BSText m_dates;

    //--------------------------------------------------------------

    protected override void initContent()
    {
        base.initContent();

        setInfo();

        string interval = getItem().getDateInterval();
        if (! string.IsNullOrEmpty(interval))
        {
            m_dates.setText(interval, false);
        }
        else
        {
            m_dates.empty();
        }
    }

    public BSOrganizationEvent getItem()
    {
        return __item as BSOrganizationEvent;
    }
}
