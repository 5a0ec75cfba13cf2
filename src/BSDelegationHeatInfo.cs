/// <summary>
/// Keeps enough round context of one heat (division, round id, heat count, depth, sub-event,
/// universal id, name override, session index, heat index) to name and identify the heat without
/// holding the round. It is filled from a live BSEventMgtHeat through its round, or from JSON.
/// exportToJSON writes the same nine keys that initFromJSON reads, which is what the copy
/// constructor relies on. Names and ids are rebuilt on request through static helpers of
/// BSEventMgtHeat and BSEventMgtAction_round.
/// </summary>
public class BSDelegationHeatInfo
{
    protected string __idDivision;
    protected string __roundId;
    protected int __roundNbHeats;
    protected int __roundDepth;
    protected string __roundSubEvent;
    protected string __roundUniversalId;
    protected string __roundNameOverride;
    protected int __heatIndex;
    /// <summary>
    /// -1 marks a round that is not a session; see isSession.
    /// </summary>
    protected int __roundSessionIndex = -1;

	public BSDelegationHeatInfo()
	{
	}

    public BSDelegationHeatInfo(BSEventMgtHeat _heat)
    {
        initFromHeat(_heat);
    }

    /// <summary>
    /// Copies through a JSON round trip. A null source leaves the fields as declared, so strings
    /// stay null and the session index stays -1.
    /// </summary>
    public BSDelegationHeatInfo(BSDelegationHeatInfo _copy)
    {
        if (_copy != null)
        {
            initFromJSON(_copy.exportToJSON());
        }
    }

    public BSDelegationHeatInfo(JSONObject _json)
    {
        initFromJSON(_json);
    }

    /// <summary>
    /// __roundNameOverride and __roundSessionIndex are not reset here, so they keep earlier values
    /// if initFromHeat later finds no round.
    /// </summary>
    public void empty()
    {
        __idDivision = "";
        __roundId = "";
        __roundNbHeats = 0;
        __roundDepth = 0;
        __roundSubEvent = "";
        __roundUniversalId = "";
        __heatIndex = 0;
    }

    public bool initFromHeat(BSEventMgtHeat _heat)
    {
        empty();

        // If the heat has no round, the method returns false with the reset fields from empty().
        BSEventMgtAction_round roundToInitFrom = _heat.getRound();
        if (roundToInitFrom != null)
        {
            __idDivision = roundToInitFrom.getEventId();
            __roundId = roundToInitFrom.getId();
            __roundNbHeats = roundToInitFrom.getNbHeats();
            __roundDepth = roundToInitFrom.getRoundDepth("");
            __roundSubEvent = roundToInitFrom.getSubEvent();
            __roundUniversalId = roundToInitFrom.getUniversalRoundId();
            __roundNameOverride = roundToInitFrom.getRoundNameOverrideAt(0);
            __roundSessionIndex = roundToInitFrom.getSessionIndex();
            // Heat index comes from the heat itself; everything else comes from its round.
            __heatIndex = _heat.getIndexInRound();
            return true;
        }
        return false;
    }

    public void initFromJSON(JSONObject _json)
    {
        __idDivision = ISAWS.GetValueFromJSON(_json, "id_division", "");
        __roundId = ISAWS.GetValueFromJSON(_json, "round_id", "");
        // JSON defaults of 1 for heat count and depth differ from the 0 that empty() sets.
        __roundNbHeats = ISAWS.GetValueFromJSONToInt(_json, "round_nb_heats", 1);
        __roundDepth = ISAWS.GetValueFromJSONToInt(_json, "round_depth", 1);
        __roundSubEvent = ISAWS.GetValueFromJSON(_json, "round_sub_event", "");
        __roundUniversalId = ISAWS.GetValueFromJSON(_json, "round_universal_id", "");
        __roundNameOverride = ISAWS.GetValueFromJSON(_json, "round_name_override", "");
        __roundSessionIndex = ISAWS.GetValueFromJSONToInt(_json, "round_session_index", -1);
        __heatIndex = ISAWS.GetValueFromJSONToInt(_json, "heat_index", 0);
    }

    public JSONObject exportToJSON()
    {
        JSONObject ret = new JSONObject();
        ret.AddField("id_division", __idDivision);
        ret.AddField("round_id", __roundId);
        ret.AddField("round_nb_heats", __roundNbHeats);
        ret.AddField("round_depth", __roundDepth);
        ret.AddField("round_sub_event", __roundSubEvent);
        ret.AddField("round_universal_id", __roundUniversalId);
        ret.AddField("round_name_override", __roundNameOverride);
        ret.AddField("round_session_index", __roundSessionIndex);
        ret.AddField("heat_index", __heatIndex);
        return ret;
    }

    /// <summary>
    /// The name override, session index and heat index are not checked; any heat count of 1 or more
    /// passes.
    /// </summary>
    public bool isValid()
    {
        if (string.IsNullOrEmpty(__idDivision)) { return false; }
        if (string.IsNullOrEmpty(__roundId)) { return false; }
        if (__roundNbHeats < 1) { return false; }
        if (string.IsNullOrEmpty(__roundSubEvent)) { return false; }
        if (string.IsNullOrEmpty(__roundUniversalId)) { return false; }
        return true;
    }

    public string getName()
    {
        // Composes the display name from the stored round values and heat index through
        // BSEventMgtHeat.BuildFullName.
        return BSEventMgtHeat.BuildFullName(__heatIndex, __roundNbHeats, __roundDepth, __roundSubEvent, __roundUniversalId, __roundSessionIndex, __roundNameOverride);
    }

    public string getRoundName()
    {
        // Builds the raw round name from the same values minus the heat index, then localizes it.
        return BSEventMgtAction_round.LocalizeName(BSEventMgtAction_round.BuildName(__roundNbHeats, __roundDepth, __roundSubEvent, __roundUniversalId, __roundSessionIndex, __roundNameOverride));
    }

    public string getDivisionId()
    {
        return __idDivision;
    }

    public string getRoundId()
    {
        return __roundId;
    }

    public int getHeatIndex()
    {
        return __heatIndex;
    }

    public int getRoundNbHeats()
    {
        return __roundNbHeats;
    }

    public string getRoundUniversalId()
    {
        return __roundUniversalId;
    }

    public bool isSession()
    {
        // True for any index of 0 or more; -1, the default, means not a session.
        return __roundSessionIndex >= 0;
    }

    public string getHeatId()
    {
        // The heat id is derived from the round id and heat index, so two infos with equal values
        // give the same id.
        return BSEventMgtHeat.CreateId(__roundId, __heatIndex);
    }
}
