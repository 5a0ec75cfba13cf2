/*
 * Shows a message with yes and no buttons and reports the answer through a queued callback, with
 * closing counted as no. init needs "callback" and "text" entries. An optional "use_scroll" flag
 * moves the message into a scrolling text area, but only when both scroll objects are assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * We have base class
 */
public class BSPopupQuestion : ISPopupModule
{
    public BSText                               m_text;
    public BSText                               m_textScroll;
    public UnityEngine.UI.Scrollbar             m_scrollbar;
    public GameObject                           m_scroll;

    protected System.Action<bool>               __callback;

    /**
     * Get the popup name
     * @return The popup name
     */
    public override string getName() { return "popup_question"; }

    /**
     * Cancel button tapped/clicked
     */
    public override void onBtnClose()
    {
        onBtnNo();
    }

    // require this method to init popup
    protected override void init(Dictionary<string, object> _params)
    {
        // The indexer throws if "callback" is missing; a delegate of another type becomes null,
        // and the answer is then dropped.
        __callback = _params["callback"] as System.Action<bool>;
        // The cast throws if the entry is present but not a bool.
        bool useScroll = (_params.ContainsKey("use_scroll") ? (bool)_params["use_scroll"] : false);
        // Falls back to plain text whenever either scroll object is unassigned.
        if (m_scroll == null || m_textScroll == null)
        {
            useScroll = false;
        }

        string message = _params["text"] as string;
        if (useScroll)
        {
            m_text.empty();
            m_textScroll.setText(message, true);
            m_scroll.SetActive(true);
            if (m_scrollbar != null)
            {
                // Resets the scroll position on each opening so an earlier scroll does not carry
                // over.
                m_scrollbar.value = 1f;
            }
        }
        else
        {
            m_text.setText(message, true);
            if (m_scroll != null)
            {
                m_scroll.SetActive(false);
            }
        }
    }

    /**
     * Yes button tapped/clicked
     */
    public void onBtnYes()
    {
        callCallback(true);
    }

    /**
     * No button tapped/clicked
     */
    public void onBtnNo()
    {
        callCallback(false);
    }

    protected void callCallback(bool _answer)
    {
        // Hides the popup before queueing, so the callback runs after it is closed.
        closePopup();
        if (__callback != null)
        {
            ISEventProcessor.QueueEvent(__callback, _answer);
        }
    }
}
