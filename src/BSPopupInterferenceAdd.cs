/*
 * Collects a new interference for a heat: the offending rider and wave, a priority flag and,
 * optionally, the rider who was interfered with. init builds both rider pickers from the heat's
 * rashguard colors and both wave dropdowns from one option set. On OK, callCallback decodes the
 * selections into indices and asks the heat's judging object to add the interference. A failed
 * attempt shows an error and leaves the popup open, while success or Close hides it and queues the
 * callback.
 */
using System.Collections.Generic;

public class BSPopupInterferenceAdd : ISPopupModule {

    public const string PARAM_CALLBACK = "callback";
    public const string PARAM_HEAT = "heat";

    public BSFormField_colorPicker m_rider;
    public ISDropdown m_wave;
    public UnityEngine.UI.Toggle m_isPriority;

    public UnityEngine.UI.Toggle m_otherOk;
    public BSFormField_colorPicker m_otherRider;
    public ISDropdown m_otherWave;

    public BSText m_error;

    protected System.Action<bool, Dictionary<string, object>> __callback;
    protected BSEventMgtHeat __heat;
    /// <summary>
    /// Judging object of __heat; both init and callCallback read the rashguard color list from it.
    /// </summary>
    protected BSEventMgtHeatMgrScoring_judging __heatJudging;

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
        __heat = _params[PARAM_HEAT] as BSEventMgtHeat;
        __heatJudging = null;
        if(__heat != null)
        {
            __heatJudging = __heat.getJudging();
        }

        // Reset
        m_error.empty();

        // Init inputs
        string[] _colorList = __heatJudging.getRashguardColors();
        string _colorListStr = ISString.Serialize(_colorList, ',');

        // The two pickers default to the first and second color, so the color list needs at least
        // two entries.
        BSDataFieldDescriptor _field = BSDataFieldDescriptor.CreateColorPicker(
            "rider",
            "headjudge_scoring_interference_add_form_rider",
            _colorListStr,
            "jersey_",
            _colorList[0]);
        BSDataFieldDescriptor _field2 = BSDataFieldDescriptor.CreateColorPicker(
            "other_rider",
            "headjudge_scoring_interference_add_form_other_rider",
            _colorListStr,
            "jersey_",
            _colorList[1]);
        m_rider.init(_field, false);
        m_otherRider.init(_field2, false);

        Dictionary<string, string> _options = new Dictionary<string, string>();

        // Option keys are "wave_slot", where slot -1 means before, 0 during and 1 after. Wave
        // indices are zero-based and labels one-based. The loop covers waves 0 to 20, giving 43
        // options; for example "3_1" is labelled as after wave 4.
        _options.Add("0_-1", ISLocalization.LocalizeAndReplace("common_interference_before", 1, "%v"));
        for(int i = 0; i <= 20; i++)
        {
            _options.Add(i.ToString() + "_0", ISLocalization.LocalizeAndReplace("common_interference_during", i + 1, "%v"));
            _options.Add(i.ToString() + "_1", ISLocalization.LocalizeAndReplace("common_interference_after", i + 1, "%v"));
        }
        m_wave.initOptions(_options, false);
        m_wave.setValue("0_0");

        m_otherWave.initOptions(_options, false);
        m_otherWave.setValue("0_0");

        m_isPriority.isOn = false;
        m_otherOk.isOn = true;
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
        Dictionary<string, object> _callback_params = new Dictionary<string, object>();
        bool _success = true;

        if (_ok)
        {
            string[] _colorList = __heatJudging.getRashguardColors();

            string _rider = m_rider.getValue();
            // Rider indices are positions in the rashguard color list, looked up by the chosen
            // color value.
            int _riderIndex = ISUtils.Find(_colorList, _rider);
            
            // "0_-1" splits into wave 0 and slot -1; parse failures fall back to 0.
            string[] _arr = m_wave.getValue().Split('_');
            int _waveIndex = ISString.ParseInt(_arr[0], 0);
            int _slot = ISString.ParseInt(_arr[1], 0);
            bool _isPriority = m_isPriority.isOn;

            // Values sent when no other rider is involved: rider -1, wave -1 and slot 0.
            int _otherRiderIndex = -1;
            int _otherWaveIndex = -1;
            int _otherSlot = 0;
            if (m_otherOk.isOn)
            {
                string _otherRider = m_otherRider.getValue();
                _arr = m_otherWave.getValue().Split('_');
                _otherRiderIndex = ISUtils.Find(_colorList, _otherRider);
                _otherWaveIndex = ISString.ParseInt(_arr[0], 0);
                _otherSlot = ISString.ParseInt(_arr[1], 0);
            }

            string _status = __heatJudging.tryToAddInterference(
                _riderIndex,
                _waveIndex,
                _slot,
                _isPriority,
                _otherRiderIndex,
                _otherWaveIndex,
                _otherSlot);
            // Any other status is appended to headjudge_scoring_interference_add_ to pick the
            // error text, and the popup stays open.
            if(_status != "success")
            {
                m_error.setText("headjudge_scoring_interference_add_" + _status, true);
                _success = false;
            }
            else
            {
                _callback_params.Add("heat_id", __heat.getId());
                _callback_params.Add("rider_index", _riderIndex);
                _callback_params.Add("wave_index", _waveIndex);
                _callback_params.Add("slot", _slot);
                _callback_params.Add("is_priority", _isPriority);
                _callback_params.Add("other_rider", _otherRiderIndex);
                _callback_params.Add("other_wave", _otherWaveIndex);
                _callback_params.Add("other_slot", _otherSlot);
            }
        }

        // On cancel _success stays true, so the popup closes and the callback gets false with an
        // empty dictionary.
        if(_success)
        {
            // Close select menu
            closePopup();

            // Notify callback
            if (__callback != null)
            {
                ISEventProcessor.QueueEvent(
                    __callback,
                    _ok,
                    _callback_params);
            }
        }
    }

    protected override void closePopup()
    {
        hide();
    }
}
