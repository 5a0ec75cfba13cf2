/*
 * Lets the user build an ordered sequence of trick keys and returns it through a queued callback.
 * init reads the callback, a key-to-label dictionary of available tricks and an optional starting
 * sequence from the parameter dictionary, then wires and fills both list views. A click on the
 * available list appends that key. A click on the final list removes the entry at that position.
 * Both actions rebuild the final list through refreshFinalTricks. Cancel and OK both hide the
 * popup first and then queue the callback with a copy of the sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * We have base class
 */
public class BSPopupInputTricks : ISPopupModule
{
    public const string                                                                 PARAM_CALLBACK      = "callback";
    public const string                                                                 PARAM_AVAILABLE     = "available";
    public const string                                                                 PARAM_FINAL         = "final";

    public BSFormField_dropdownListView                                                 m_listAvailable;
    public BSFormField_dropdownListView                                                 m_listFinal;

    /// <summary>
    /// Receives the OK flag and the chosen sequence; when absent or of another delegate type it
    /// stays null and nothing is reported.
    /// </summary>
    protected System.Action<bool, List<string>>                                         __callback;
    /// <summary>
    /// Maps trick key to display label, and also supplies the labels shown in the final list.
    /// </summary>
    protected Dictionary<string, string>                                                __availableTricks;
    /// <summary>
    /// Chosen keys in order; the same key may appear several times because each available-list
    /// click appends without checking.
    /// </summary>
    protected List<string>                                                              __finalTricks       = new List<string>();

    /**
     * Get the popup name
     * @return The popup name
     */
    public override string getName() { return ""; }

    protected override void init(Dictionary<string, object> _params)
    {
        __callback = _params.ContainsKey(PARAM_CALLBACK) ? (_params[PARAM_CALLBACK] as System.Action<bool, List<string>>) : null;
        // An absent entry becomes an empty dictionary, so the label lookup in refreshFinalTricks
        // still has something to search.
        __availableTricks = _params.ContainsKey(PARAM_AVAILABLE) ? (_params[PARAM_AVAILABLE] as Dictionary<string, string>) : new Dictionary<string, string>();
        // Clearing first stops a reopened popup from keeping the previous sequence when no final
        // list is passed.
        __finalTricks.Clear();
        if (_params.ContainsKey(PARAM_FINAL))
        {
            List<string> tmp = (_params[PARAM_FINAL] as List<string>);
            if (tmp != null)
            {
                // Copied so that later adds and removes here leave the caller's list unchanged.
                __finalTricks = ISUtils.CopyList(tmp);
            }
        }

        m_listAvailable.setCallbackClicked(onListAvailableClicked);
        m_listFinal.setCallbackClicked(onListFinalClicked);

        m_listAvailable.setDeactivateSelection(true);
        m_listFinal.setDeactivateSelection(true);

        m_listAvailable.initUI();
        m_listFinal.initUI();

        BSDataFieldDescriptor dd = BSDataFieldDescriptor.CreateDropdown(PARAM_AVAILABLE, "popup_input_tricks_lbl_tricks_available", __availableTricks, _type: BSFormField.Type.ListTitle, _isOption: true);
        m_listAvailable.init(dd, false);

        refreshFinalTricks();
    }

    protected void refreshFinalTricks()
    {
        // Keys are list positions, not trick keys, so a click on the final list reports an index
        // and duplicates can coexist; for example, ["a","b"] with labels {"a":"Alpha"} gives
        // {"0":"1. Alpha","1":"2. b"}.
        Dictionary<string, string> finalTricksDico = new Dictionary<string, string>();
        for(int i=0; i<__finalTricks.Count; i++)
        {
            string key = i.ToString();
            string val = __finalTricks[i];
            if (__availableTricks.ContainsKey(val))
            {
                val = __availableTricks[val];
            }
            val = (i + 1).ToString() + ". " + val;  // add order
            finalTricksDico.Add(key, val);
        }
        BSDataFieldDescriptor dd = BSDataFieldDescriptor.CreateDropdown(PARAM_FINAL, "popup_input_tricks_lbl_tricks_final", finalTricksDico, _type: BSFormField.Type.ListTitle, _isOption: true);
        m_listFinal.init(dd, false);
    }

    public void onListAvailableClicked(string _trickKey)
    {
        __finalTricks.Add(_trickKey);
        refreshFinalTricks();
        m_listFinal.scrollToBottom();
    }

    public void onListFinalClicked(string _index)
    {
        // The string comes from the position keys built in refreshFinalTricks; anything outside
        // the current range is ignored.
        int index = ISString.ParseInt(_index);
        if (index >= 0 && index < __finalTricks.Count)
        {
            __finalTricks.RemoveAt(index);
            refreshFinalTricks();
        }
    }

    /**
     * Cancel button tapped/clicked
     */
    public override void onBtnClose()
    {
        callCallback(false);
    }

    /**
     * OK button tapped/clicked
     */
    public void onBtnOk()
    {
        callCallback(true);
    }

    protected void callCallback(bool _ok)
    {
        // The popup is hidden before the callback is queued, and the callback runs later through
        // ISEventProcessor rather than inline.
        closePopup();
        if (__callback != null)
        {
            // Passes a copy rather than the live list, so the next init cannot alter the caller's
            // result.
            ISEventProcessor.QueueEvent(__callback, _ok, ISUtils.CopyList(__finalTricks));
        }
    }

    /**
     * Close the popup
     */
    protected override void closePopup()
    {
        hide();
    }
}
