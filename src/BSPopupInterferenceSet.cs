/*
 * Shows one interference to a judge and records that judge's yes or no on it. init sets up the
 * judge selector, either a dropdown of every judge or a fixed label depending on PARAM_JUDGE_EDIT.
 * It also shows the rider's rashguard color and details, plus the other rider when there is one.
 * callCallback reads the judge choice, closes the popup and sends a dictionary identifying heat,
 * judge, rider, wave and slot along with the answer.
 */
using System.Collections.Generic;

public class BSPopupInterferenceSet : ISPopupModule {

    public const string PARAM_CALLBACK = "callback";
    public const string PARAM_HEAT = "heat";
    public const string PARAM_INTERFERENCE = "interference";
    public const string PARAM_JUDGE_INDEX = "judge";
    public const string PARAM_JUDGE_EDIT = "judge_canedit";

    public ISDropdown m_judgeDropdown;
    public BSText m_judgeInfo;
    public BSImg m_color;
    public BSText m_info;
    public UnityEngine.GameObject m_other;
    public BSImg m_otherColor;
    public BSText m_otherInfo;

    protected System.Action<bool, Dictionary<string, object>> __callback;
    protected BSEventMgtHeatInterference __interference;
    protected int __judgeIndex;
    protected bool __canChangeJudge;

    /// <summary>
    /// Stays empty when no heat is passed; it is sent as heat_id.
    /// </summary>
    protected string __heatId = "";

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
        __judgeIndex = (int)_params[PARAM_JUDGE_INDEX];
        __interference = _params[PARAM_INTERFERENCE] as BSEventMgtHeatInterference;
        BSEventMgtHeat _heat = _params[PARAM_HEAT] as BSEventMgtHeat;
        BSEventMgtHeatMgrScoring_judging _scoring = null;
        if(_heat != null)
        {
            __heatId = _heat.getId();
            _scoring = _heat.getJudging();
        }
        __canChangeJudge = (bool)_params[PARAM_JUDGE_EDIT];

        // Exactly one of the dropdown and the fixed label is shown.
        m_judgeInfo.gameObject.SetActive(!__canChangeJudge);
        m_judgeDropdown.gameObject.SetActive(__canChangeJudge);

        if (__canChangeJudge)
        {
            Dictionary<string, string> options = new Dictionary<string, string>();
            // Dropdown keys are zero-based judge indices and labels are one-based, e.g. key "0"
            // shows judge number 1.
            for (int i = 0; i < _scoring.getNbJudges(); i++)
            {
                options.Add(i.ToString(), ISLocalization.LocalizeAndReplace("headjudge_scoring_ask_score_judge_number", i + 1, "%v"));
            }
            m_judgeDropdown.initOptions(options, false);
            m_judgeDropdown.setValue(__judgeIndex.ToString());
        }
        else
        {
            m_judgeInfo.setTextAndReplace("headjudge_scoring_ask_score_judge_number", __judgeIndex + 1, "%v");
        }

        string[] _colorList = _scoring.getRashguardColors();

        int _riderIndex = __interference.getRiderIndex();
        // The rider index addresses the rashguard color list, so it must lie within that list's
        // range.
        m_color.setColor(_colorList[_riderIndex]);

        m_info.setText(__interference.getInfoDetailed());

        int _otherIndex = __interference.getRiderIndex(true);
        // A negative other-rider index means there is no second rider, and the other block is
        // hidden.
        if (_otherIndex >= 0)
        {
            m_otherColor.setColor(_colorList[_otherIndex]);
            m_otherInfo.setText(__interference.getWaveInfo(true));
            m_other.SetActive(true);
        }
        else
        {
            m_other.SetActive(false);
        }
    }

    //###
    // ---
    // USER INPUTS
    // Methods used to manage user inputs (keyboard and click)
    // ---
    //###

    public override void onBtnClose()
    {
        // Close sends _ok false; Yes and No both send _ok true and differ only in the confirm
        // value.
        callCallback(false, false);
    }

    public void onBtnYes()
    {
        callCallback(true, true);
    }

    public void onBtnNo()
    {
        callCallback(true, false);
    }

    //###
    // ---
    // DESTROY
    // Methods used to destroy the module
    // ---
    //###

    protected void callCallback(bool _ok, bool _yes)
    {
        // The dropdown value is read before the popup closes; an unparsable value becomes judge 0.
        if (__canChangeJudge)
        {
            __judgeIndex = ISString.ParseInt(m_judgeDropdown.getValue(), 0);
        }

        // Close select menu
        closePopup();

        // Notify callback
        if (__callback != null)
        {
            Dictionary<string, object> _callback_params = new Dictionary<string, object>();
            _callback_params["heat_id"] = __heatId;
            _callback_params["confirm"] = _yes;
            _callback_params["judge_index"] = __judgeIndex;
            _callback_params["rider_index"] = __interference.getRiderIndex();
            // The interference's run is sent under the wave_index key.
            _callback_params["wave_index"] = __interference.getRun();
            _callback_params["slot"] = __interference.getSlot();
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
