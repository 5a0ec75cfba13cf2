/// <summary>
/// Builds one wave-result log record for a single validated run and serialises it for upload. The
/// constructor copies the event, division, spot and wave-direction values from the logger. setData
/// adds the round position, the run's score and the run's index. exportToJSON appends all fields as
/// strings to the base JSON.
/// </summary>
public class BSDataLog_waveResult : BSDataLog
{
    #region VARS_INT

    protected int __spotId;

    protected int __waveDirection;

    protected int __roundHeatIndex;

    protected int __roundNbHeats;

    protected int __roundDepth;

    /// <summary>
    /// The run score returned by getScore in setData, exported as "pts".
    /// </summary>
    protected float __pts;

    /// <summary>
    /// The run's own index from getIndex, exported as "wave_index".
    /// </summary>
    protected int __waveIndex;

    #endregion VARS_INT

    #region VARS_STRING

    protected string __eventId = "";

    protected string __eventDivisionId = "";

    protected string __roundId = "";

    protected string __roundSubEvent = "";

    protected string __roundRealId = "";

    #endregion VARS_STRING

    #region VARS_RESULT

    /// <summary>
    /// These result fields start at -1, and that value is what the export writes for any of them
    /// not set before exportToJSON.
    /// </summary>
    protected int __priority = -1;

    protected int __timer = -1;

    protected int __timerReal = -1;

    protected int __length = -1;

    protected int __direction = -1;

    #endregion VARS_RESULT

    #region FUNCTIONS

    /// <summary>
    /// The logger's identifiers are copied at construction, so later changes to the logger do not
    /// reach a record that already exists.
    /// </summary>
    public BSDataLog_waveResult(BSDataLogger _logger, System.DateTime _tsReal, string _userId, string _roundId) : base(_logger, _tsReal, _userId)
    {
        __eventId = _logger.getEventId();
        __eventDivisionId = _logger.getEventDivisionId();
        __spotId = _logger.getSpotId();
        __waveDirection = _logger.getWaveDirection();
        __roundId = _roundId;
    }

    /// <summary>
    /// Stores where the heat sits in its round, then asks the run for its score with all three
    /// flags set to true and for its index.
    /// </summary>
    public void setData(BSEventMgtHeatRun _run, int _roundHeatIndex, int _roundNbHeats, int _roundDepth, string _roundSubEvent, string _roundRealId)
    {
        __roundHeatIndex = _roundHeatIndex;
        __roundNbHeats = _roundNbHeats;
        __roundDepth = _roundDepth;
        __roundSubEvent = _roundSubEvent;
        __roundRealId = _roundRealId;
        __pts = _run.getScore(true, true, true);
        __waveIndex = _run.getIndex();
    }

    public override DataType getType()
    {
        return DataType.wave_result;
    }

    /// <summary>
    /// Every numeric field is written with ToString, so the receiver gets text values for numbers
    /// as well as for ids.
    /// </summary>
    public override JSONObject exportToJSON()
    {
        JSONObject _json = base.exportToJSON();
        _json.AddField("event_id", __eventId);
        _json.AddField("event_division_id", __eventDivisionId);
        _json.AddField("round_id", __roundId);
        _json.AddField("spot_id", __spotId.ToString());
        _json.AddField("wave_direction", __waveDirection.ToString());
        _json.AddField("round_heat_index", __roundHeatIndex.ToString());
        _json.AddField("round_nb_heats", __roundNbHeats.ToString());
        _json.AddField("round_depth", __roundDepth.ToString());
        _json.AddField("round_subevent", __roundSubEvent);
        _json.AddField("round_real_id", __roundRealId);
        _json.AddField("pts", __pts.ToString());
        _json.AddField("wave_index", __waveIndex.ToString());
        _json.AddField("priority", __priority.ToString());
        _json.AddField("timer", __timer.ToString());
        _json.AddField("timer_real", __timerReal.ToString());
        _json.AddField("length", __length.ToString());
        _json.AddField("direction", __direction.ToString());
        return _json;
    }

    #endregion FUNCTIONS
}
