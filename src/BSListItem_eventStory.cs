/*
 * Fills a list row for a BSEventStory: an icon chosen by the story code, the event name or the
 * user name, a title and a description localized from keys built on the code, and the division
 * name.
 */
using UnityEngine;

public class BSListItem_eventStory : BSListItem {

    public const string PREFAB_NAME = "list_item_event_story";

    public GameObject m_icon;
    public BSText m_name;
    public BSText m_subtitle;
    public BSText m_type;
    public BSText m_division;

    /// <summary>
    /// Read only when setItem runs initContent, so setShowEventName must be called before setItem
    /// to affect the row.
    /// </summary>
    protected bool __showEventName;
    protected BSEventStory __item;

    public override void setItem<T>(T _object) {
        __item = _object as BSEventStory;
        initContent();
    }

    public void setShowEventName(bool _show) {
        __showEventName = _show;
    }

    protected virtual void initContent() {

        string code = __item.getCode();
        string userId = __item.getUserId();
        string eventId = __item.getEventId();

        // show the appropriate icon
        ISUnityUtils.ShowChildWithName(m_icon, code);

        // show event name or user name
        string name = __showEventName ? BSApp.GetObjectName("event:" + eventId) : BSApp.GetObjectName("user:" + userId);
        m_name.setText(name, false);

        // event story type + description
        m_type.setText("stact_common_event_story_title_" + code, true);
        m_subtitle.setText("stact_common_event_story_description_" + code, true);

        // division name
        string division = __item.getDivisionFullName();
        m_division.setText(division, false);
    }

    // we need to return the objectId for BSList system
    public override BSObject getItem() {
        return __item;
    }

}
