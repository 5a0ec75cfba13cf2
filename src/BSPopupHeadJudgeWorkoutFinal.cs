/// <summary>
/// Edits a workout's final result (reps, time and tie-breaker time) and returns the edited values
/// through a callback. init shows the reps as given and formats both times with
/// BSRaceModel.OutputTime. callCallback parses the fields back, reps with ISString.ParseInt and
/// times with BSRaceModel.ParseTime, so both time fields round-trip through the same model. Close
/// reports false and Yes reports true, both with the current field values.
/// </summary>
public class BSPopupHeadJudgeWorkoutFinal : ISPopupModule
{
    public const string PARAM_CALLBACK = "callback";
    public const string PARAM_VALUE_REPS = "value_reps";
    public const string PARAM_VALUE_TIME = "value_time";
    public const string PARAM_VALUE_TIME_TIEBREAKER = "value_time_tiebreaker";
    
    public BSFormField_text m_inputReps;
    public BSFormField_text m_inputTime;
    public BSFormField_text m_inputTimeTieBreaker;
    protected System.Action<bool, int, float, float> __callback;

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

    protected override void init(System.Collections.Generic.Dictionary<string, object> _params)
    {
        // Retrieve params
        __callback = _params[PARAM_CALLBACK] as System.Action<bool, int, float, float>;

        // Direct unboxing: reps must be a boxed int and both times boxed floats, or the cast
        // throws.
        int reps = (int)_params[PARAM_VALUE_REPS];
        float time = (float)_params[PARAM_VALUE_TIME];
        float timeTieBreaker = (float)_params[PARAM_VALUE_TIME_TIEBREAKER];
        m_inputReps.setValue(reps);
        m_inputTime.setValue(BSRaceModel.OutputTime(time, false, false, true));
        m_inputTimeTieBreaker.setValue(BSRaceModel.OutputTime(timeTieBreaker, false, false, true));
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

    public void onBtnYes()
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
        if (__callback != null)
        {
            // The values are read from the fields after closePopup has run, and unparsable reps
            // become 0.
            int reps = ISString.ParseInt(m_inputReps.getValue(), 0);
            float time = BSRaceModel.ParseTime(m_inputTime.getValue());
            float timeTieBreaker = BSRaceModel.ParseTime(m_inputTimeTieBreaker.getValue());
            ISEventProcessor.QueueEvent(
                __callback,
                _ok,
                reps,
                time,
                timeTieBreaker);
        }
    }

    protected override void closePopup()
    {
        hide();
    }
}
