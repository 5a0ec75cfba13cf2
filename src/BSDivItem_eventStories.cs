/*
 * Vertical list of event stories. setStories clears the list, stores a single click callback and
 * adds one row per story, and each row's click forwards its story to that callback. initContent
 * does nothing, so content comes only from setStories.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSDivItem_eventStories : BSDivItem
{
    public const string PREFAB_NAME = "div_event_stories";

    public ISUIVerticalLayout m_list;

    protected System.Action<BSEventStory> __callback;

    //--------------------------------------------------------------

    protected override void initContent()
    {
    }

    public void setStories(List<BSEventStory> _stories, System.Action<BSEventStory> _callback, bool _showEventName=false)
    {
        __callback = _callback;

        // Clearing first makes each call replace the list instead of appending to it; an empty
        // list leaves the block empty.
        m_list.emptyLayout();

        for(int i=0; i<_stories.Count; i++)
        {
            addStory(_stories[i], _showEventName);
        }
    }

    protected void addStory(BSEventStory _story, bool _showEventName=false)
    {
        GameObject newItem = ISUIController.Instance.createGameObject("list_item_event_story", ISUIController.PrefabType.ListItem, m_list.gameObject);
        if (newItem != null)
        {
            BSListItem_eventStory itemContent = newItem.GetComponent<BSListItem_eventStory>();
            // A created object without a BSListItem_eventStory component is not added through
            // addItem and gets no click handler.
            if (itemContent != null)
            {
                m_list.addItem(newItem, true, ISUIListItem.Type.item, "");

                itemContent.setShowEventName(_showEventName);

                itemContent.setItem(_story);
                itemContent.onClick.AddListener(() =>
                {
                    onItemClicked(_story);
                });
            }
        }
    }

    public void onItemClicked(BSEventStory _story)
    {
        if (__callback != null)
        {
            __callback(_story);
        }
    }
}
