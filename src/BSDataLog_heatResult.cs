/// <summary>
/// Builds one heat-result log record for a single participant and serialises it for upload. The
/// constructor copies the event, division, spot and wave-direction values from the logger. setData
/// then fills the round position and the judging statistics. exportToJSON adds every field to the
/// base JSON as a string. Result fields start at -1 and keep that value in the export whenever
/// setData has no data to replace them.
/// </summary>
public class BSDataLog_heatResult : BSDataLog
{
    #region VARS_INT

    protected int __spotId;

    protected int __waveDirection;

    protected int __roundHeatIndex;

    protected int __roundNbHeats;

    protected int __roundDepth;

    protected int __buzzerBeater;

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
    /// Each result field starts at -1, so a participant with a forced rank, or with no judging, is
    /// exported with "-1" for the scores, run count and interferences.
    /// </summary>
    protected int __rank = -1;

    protected int __advance = -1;

    protected int __length = -1;

    protected string __heatRanking = "";

    protected float __best1 = -1;

    protected float __best2 = -1;

    protected float __winsBy = -1;

    protected int __nbRuns = -1;

    protected int __nbInterferences = -1;

    protected int __priorityLength = -1;

    #endregion VARS_RESULT

    #region FUNCTIONS

    /// <summary>
    /// The logger's identifiers are copied when the record is built, so the record keeps them even
    /// if the logger is later reset or given new values by init.
    /// </summary>
    public BSDataLog_heatResult(BSDataLogger _logger, System.DateTime _tsReal, string _userId, string _roundId) : base(_logger, _tsReal, _userId)
    {
        __eventId = _logger.getEventId();
        __eventDivisionId = _logger.getEventDivisionId();
        __spotId = _logger.getSpotId();
        __waveDirection = _logger.getWaveDirection();
        __roundId = _roundId;
    }

    public void setData(int _rank, int _advance, BSEventMgtHeatParticipant _heatParticipant, int _length, int _buzzerBeater, string _heatRanking, int _roundHeatIndex, int _roundNbHeats, int _roundDepth, string _roundSubEvent, string _roundRealId)
    {
        __rank = _rank;
        __advance = _advance;
        __length = _length;
        __buzzerBeater = _buzzerBeater;
        __heatRanking = _heatRanking;
        __roundHeatIndex = _roundHeatIndex;
        __roundNbHeats = _roundNbHeats;
        __roundDepth = _roundDepth;
        __roundSubEvent = _roundSubEvent;
        __roundRealId = _roundRealId;
        // Judging data is read only when judging exists. If the rank is forced (getForcedRank
        // other than -1), the best scores, run count, interferences and wins-by margin stay -1,
        // but the priority length is still stored.
        BSEventMgtHeatParticipant_judging _judging = _heatParticipant.getJudging();
        if (_judging != null)
        {
            if (_heatParticipant.getForcedRank() == -1)
            {
                __best1 = _judging.getBest(0);
                __best2 = _judging.getBest(1);
                __nbRuns = _judging.getNbRunsDone();
                __nbInterferences = _judging.getNbInterferences();
                // Only the winner gets a wins-by value, taken from getNeed1. For example, rank 2
                // leaves __winsBy at -1 even when judging is present.
                if (__rank == 1)
                {
                    __winsBy = _judging.getNeed1();
                }
            }
            __priorityLength = _judging.getPriorityLength();
        }
    }

    public override DataType getType()
    {
        return DataType.heat_result;
    }

    /// <summary>
    /// Every number is written as its ToString text rather than as a JSON number, so -1
    /// placeholders export as "-1". Float values follow the current culture's formatting.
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
        _json.AddField("rank", __rank.ToString());
        _json.AddField("advance", __advance.ToString());
        _json.AddField("best_1", __best1.ToString());
        _json.AddField("best_2", __best2.ToString());
        _json.AddField("wins_by", __winsBy.ToString());
        _json.AddField("nb_runs", __nbRuns.ToString());
        _json.AddField("nb_inter", __nbInterferences.ToString());
        _json.AddField("length", __length.ToString());
        _json.AddField("priority_length", __priorityLength.ToString());
        _json.AddField("buzzer_beater", __buzzerBeater.ToString());
        _json.AddField("heat_ranking", __heatRanking);
        return _json;
    }

    #endregion FUNCTIONS
}
