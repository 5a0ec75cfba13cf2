/*
 * Live feed of event updates for one heat or a whole division, shown as list items in m_layout.
 * initContent derives a filter from the item, clears the list and calls refresh, which requests
 * feed events with the highest event index added so far and, while the heat is unfinished,
 * schedules itself again through Invoke. addFeedEvents turns new events into rows, merges linked
 * events into the rows they point to, and resizes all items one frame later. Enabling the object
 * resets and refreshes it; disabling it cancels the pending refresh and clears the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BSDivItem_eventFeed : BSDivItem
{
    public const string PREFAB_NAME = "div_event_feed";

    public ISUIVerticalLayout m_layout;

    public bool m_changeSize = true;
    public bool m_mergeLinkedEvents = true;
    public bool m_showPlaysOnly;

    protected string __divisionId = "";
    protected int __nbEvents = 0;
    /// <summary>
    /// Stays -1 until the first event is added, and returns to -1 after each reset.
    /// </summary>
    protected int __lastEventIndex = -1;
    /// <summary>
    /// 1 selects the whole division feed; 2 restricts the feed to one heat, identified by its round
    /// id and its index in the round.
    /// </summary>
    protected int __filterType = 1;
    protected string __filterRoundId = "";
    protected int __filterHeatIndex;
    protected int __filterRiderIndex;
    protected int __filterWaveIndex;
    protected bool __showAds;
    protected System.Action<BSEventMgtFeedEvent> __callback;

    //--------------------------------------------------------------

    public void OnEnable()
    {
        reset();
        refresh();
    }

    public void OnDisable()
    {
        // Stops the self-rescheduling poll that refresh starts.
        CancelInvoke("refresh");
        reset();
    }

    public void setCallback(System.Action<BSEventMgtFeedEvent> _callback)
    {
        __callback = _callback;
    }

    protected void reset()
    {
        __lastEventIndex = -1;
        __nbEvents = 0;
        m_layout.emptyLayout(true);
    }

    //--------------------------------------------------------------

    protected override void initContent()
    {
        // Only a heat item sets __divisionId; for any other item it keeps its current value, which
        // is empty at start, and refresh then returns at once.
        if (__item != null)
        {
            if (__item.getObjectType() == "EventMgtHeat")
            {
                __filterType = 2; // heat only
                BSEventMgtHeat heat = __item as BSEventMgtHeat;
                __divisionId = heat.getDivisionId();
                __filterRoundId = heat.getRoundId();
                __filterHeatIndex = heat.getIndexInRound();
            }
            else
            {
                __filterType = 1; // all
            }
        }

        reset();

        m_layout.onSizeChanged += onLayoutSizeChanged;

        refresh();
    }

    public void onLayoutSizeChanged(float _newHeight)
    {
        // Heights of zero or less are ignored; with m_changeSize off, the block keeps its own size
        // and raises no size change.
        if (m_changeSize && _newHeight > 0)
        {
            GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _newHeight);
            callSizeChanged(_newHeight);
        }
    }

    //--------------------------------------------------------------

    protected void refresh()
    {
        if (string.IsNullOrEmpty(__divisionId)) { return; }

        if (gameObject == null) { return; }
        // An inactive object neither fetches nor reschedules, so polling stops until OnEnable
        // calls refresh again.
        if (! gameObject.activeSelf) { return; }

        BSEventMgtHeat heat = __item as BSEventMgtHeat;
        // Heat state is read once per request. An unfinished heat polls again after
        // REFRESH_UI_HEATS_FEED seconds, and the same flag is passed to the fetch.
        bool heatfinished = heat.isFinished();
        BSApp.Instance.getFeedEvents(__divisionId, delegate (List<BSEventMgtFeedEvent> _events)
        {
            // The callback can arrive after the component has been destroyed, and Unity's
            // overloaded equality makes this check catch that case.
            if (this == null)
            {
                return;
            }

            if (gameObject == null)
            {
                return;
            }

            addFeedEvents(_events);

            if (!heatfinished)
            {
                Invoke("refresh", BSAppConfig.REFRESH_UI_HEATS_FEED);
            }
        }, __lastEventIndex, __filterType, __filterRoundId, __filterHeatIndex, __filterRiderIndex, __filterWaveIndex, ! heatfinished, false);
    }

    public void addFeedEvents(List<BSEventMgtFeedEvent> _events)
    {
        if (_events.Count > 0)
        {
            List<BSEventMgtFeedEvent> linkedEvents = new List<BSEventMgtFeedEvent>();
            // Events are walked from last to first, so rows are added in the reverse of the
            // received order.
            for (int i = _events.Count - 1; i >= 0; i--)
            {
                bool addEvent = true;
                if (m_showPlaysOnly && _events[i].getType() != BSEventMgtFeedEvent.TYPE_BVALDADOR_ADD_PLAY)
                {
                    addEvent = false;
                }
                if (addEvent)
                {
                    // With merging on, linked events get no row of their own; they are held back
                    // until all regular rows exist, so that their target row can be found.
                    if (_events[i].isLinked() && m_mergeLinkedEvents)
                    {
                        linkedEvents.Add(_events[i]);
                        continue;
                    }
                    else
                    {
                        addFeedEvent(_events[i]);
                    }
                }
            }

            BSEventMgtHeat currentHeat = getCurrentHeat();
            for (int i=0; i<linkedEvents.Count; i++)
            {
                string linkedId = linkedEvents[i].getLinkedId();
                BSListItem_feed_event linkedItem = findFeedItem(linkedId);
                // A linked event whose target row is not in the list is dropped.
                if (linkedItem != null)
                {
                    linkedItem.mergeWithLinkedEvent(currentHeat, linkedEvents[i]);
                }
            }
            resizeAllItems();
        }
    }

    protected BSListItem_feed_event findFeedItem(string _id)
    {
        ISUIListItem fi = m_layout.findItem(_id);
        if (fi != null)
        {
            return fi.getTransform().GetComponent<BSListItem_feed_event>();
        }
        return null;
    }

    public void addFeedEvent(BSEventMgtFeedEvent _event)
    {
        // Alternating background: the 1st, 3rd and 5th events get it, because __nbEvents is even
        // just before each of them is added.
        createFeedListItem(_event, (__nbEvents % 2 == 0));

        if (_event.getIndex() > __lastEventIndex)
        {
            __lastEventIndex = _event.getIndex();
        }

        __nbEvents++;
        // With ads enabled, an ad is inserted after every 10th event, for example after events 10,
        // 20 and 30.
        if (__nbEvents % 10 == 0 && __showAds)
        {
            BSAppUI.GetInstance().insertAd(m_layout);
        }
    }

    public void setAdVisibility(bool _show)
    {
        __showAds = _show;
    }

    protected BSEventMgtHeat getCurrentHeat()
    {
        // Only the heat filter has a current heat; the division feed passes null to its list
        // items.
        if (__filterType == 2)
        {
            return __item as BSEventMgtHeat;
        }
        return null;
    }

    protected void createFeedListItem(BSEventMgtFeedEvent _event, bool _showBackground)
    {
        if (this == null) { return; }
        if (m_layout == null) { return; }

        GameObject newItem = ISUIController.Instance.createGameObject("list_item_feed_event", ISUIController.PrefabType.ListItem, m_layout.gameObject);
        if (newItem != null)
        {
            bool ok = true;
            BSListItem_feed_event newItemScript = newItem.GetComponent<BSListItem_feed_event>();
            if (newItemScript != null)
            {
                newItemScript.showBackground(_showBackground);
                newItemScript.setItem(_event);
                BSEventMgtHeat heat = getCurrentHeat();
                ok = newItemScript.setContent(heat);
            }
            if (ok)
            {
                RectTransform newItemRect = newItem.GetComponent<RectTransform>();
                if (newItemRect != null)
                {
                    m_layout.addItem(newItemRect, true, ISUIListItem.Type.item, _event.getId(), "", true, "");
                }

                newItemScript.onClick.AddListener(() =>
                {
                    onFeedItemClicked(_event);
                });
            }
            else
            {
                // An item whose setContent returns false is destroyed, so it never takes a place
                // in the layout.
                Destroy(newItem);
            }
        }
    }

    public void onFeedItemClicked(BSEventMgtFeedEvent _event)
    {
        if (__callback != null)
        {
            __callback(_event);
        }
    }

    protected void resizeAllItems()
    {
        StartCoroutine(resizeAllItems_afterWait());
    }

    protected IEnumerator resizeAllItems_afterWait()
    {
        // Waiting one frame lets the newly added items lay out before each one measures itself and
        // the layout repositions them.
        yield return 0;

        List<ISUIListItem> items = m_layout.getItems();
        for (int i = 0; i < items.Count; i++)
        {
            BSListItem item = items[i].getTransform().GetComponent<BSListItem>();
            if (item != null)
            {
                item.autoResize();
            }
        }
        m_layout.repositionItems();
    }
}
