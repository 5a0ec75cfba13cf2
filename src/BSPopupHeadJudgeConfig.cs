/*
 * Shows a head-judge settings form filled from a parameter dictionary and returns the edited
 * settings through a callback. init reads every setting from _params under the PARAM_ keys and
 * pushes it into a toggle, dropdown or text widget. callCallback reads the same widgets back into
 * a new dictionary under the same keys, with the types init expects (bool, int or float) but
 * without a callback entry. OK and Close both return the current widget values; only the bool
 * argument tells them apart.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BSPopupHeadJudgeConfig : ISPopupModule
{
    public const string PARAM_CALLBACK = "callback";
    public const string PARAM_AUTO_VALIDATION = "auto_validation";
    public const string PARAM_AUTO_PRINT = "auto_print";
    public const string PARAM_PRINT_COPIES = "print_copies";
    public const string PARAM_AUTO_START_NEXT = "auto_start_next";
    public const string PARAM_SPREAD = "spread";
    public const string PARAM_DISPLAY_NAME = "display_name";
    public const string PARAM_HIDE_NAME = "hide_name";
    public const string PARAM_PLAY_HORN = "play_horn";
    
    public Toggle m_autoValidation;
    public Toggle m_autoStartNext;
    public Toggle m_autoPrint;
    public ISDropdown m_nbPrintCopies;
    public ISInputText m_spread;
    public ISDropdown m_displayName;
    public Toggle m_hideName;
    public Toggle m_playHorn;

    /// <summary>
    /// Caller's callback from PARAM_CALLBACK; it gets the OK flag and the settings dictionary.
    /// </summary>
    protected System.Action<bool, Dictionary<string, object>> __callback;

    //###
    // ---
    // INIT
    // Methods used to initialize the module
    // ---
    //###

    public override string getName()
    {
        return ""; // Singleton popup
    }

    protected override void init(Dictionary<string, object> _params)
    {
        // Retrieve params
        __callback = _params[PARAM_CALLBACK] as System.Action<bool, Dictionary<string, object>>;
        // Each value is unboxed with a direct cast, so every key must be present and hold exactly
        // the expected type. A missing key throws KeyNotFoundException, and a boxed double under
        // PARAM_SPREAD throws InvalidCastException.
        m_autoValidation.isOn = (bool)_params[PARAM_AUTO_VALIDATION];
        m_autoStartNext.isOn = (bool)_params[PARAM_AUTO_START_NEXT];
        m_autoPrint.isOn = (bool)_params[PARAM_AUTO_PRINT];
        // The copy dropdown covers the interval 1 to 8, and the stored int is selected by its
        // string form, e.g. 2 selects "2".
        m_nbPrintCopies.initOptionsForInterval(1, 8, "", false);
        m_nbPrintCopies.setValue(((int)_params[PARAM_PRINT_COPIES]).ToString());
        m_spread.setValue(((float)_params[PARAM_SPREAD]).ToString(), false);
        Dictionary<string, string> options = new Dictionary<string, string>();
        // Display name modes use the keys "0" for abbreviated and "1" for full; callCallback
        // parses the selected key back to that int.
        options.Add(0.ToString(), ISLocalization.Localize("common_display_name_type_abbr"));
        options.Add(1.ToString(), ISLocalization.Localize("common_display_name_type_full"));
        m_displayName.initOptions(options, false);
        m_displayName.setValue(((int)_params[PARAM_DISPLAY_NAME]).ToString());
        m_hideName.isOn = (bool)_params[PARAM_HIDE_NAME];
        m_playHorn.isOn = (bool)_params[PARAM_PLAY_HORN];
    }

    //###
    // ---
    // USER INPUTS
    // Methods used to manage user inputs (keyboard and click)
    // ---
    //###

    public override void onBtnClose()
    {
        callCallback(false);
    }

    public void onBtnOk()
    {
        callCallback(true);
    }

    //###
    // ---
    // DESTROY
    // Methods used to destroy the module
    // ---
    //###

    protected void callCallback(bool _ok)
    {
        // Close select menu
        closePopup();

        // Notify callback
        if(__callback != null)
        {
            Dictionary<string, object> _callback_params = new Dictionary<string, object>();
            _callback_params.Add(PARAM_AUTO_VALIDATION, m_autoValidation.isOn);
            _callback_params.Add(PARAM_AUTO_START_NEXT, m_autoStartNext.isOn);
            _callback_params.Add(PARAM_AUTO_PRINT, m_autoPrint.isOn);
            // Text values are parsed with 0 as the fallback, so an empty or unparsable entry is
            // returned as 0 instead of failing.
            _callback_params.Add(PARAM_PRINT_COPIES, ISString.ParseInt(m_nbPrintCopies.getValue(), 0));
            _callback_params.Add(PARAM_SPREAD, ISString.ParseFloat(m_spread.getValue(), 0));
            _callback_params.Add(PARAM_DISPLAY_NAME, ISString.ParseInt(m_displayName.getValue(), 0));
            _callback_params.Add(PARAM_HIDE_NAME, m_hideName.isOn);
            _callback_params.Add(PARAM_PLAY_HORN, m_playHorn.isOn);
            ISEventProcessor.QueueEvent(
                __callback,
                _ok,
                _callback_params);
        }
    }

    protected override void closePopup()
    {
        hide();
    }
}
