/// <summary>
/// Defines the server-to-client messages: stop notices, connect, disconnect and error markers,
/// judge identification replies, new feed events and the heat setup. Simple messages write their
/// fields one by one through Mirror. The feed event and the heat setup carry their content as JSON
/// instead. BSServerMsgNewEvent keeps its event as JSON text. BSServerMsgHeatSet sends itself as a
/// single length-prefixed UTF-8 JSON blob, and each BSServerMsgHeatSetScoring entry inside it is
/// built from one scoring operator. On the receiving side the same JSON pair (exportToJSON /
/// initFromJSON) rebuilds the objects, so keys must stay in sync between the two methods.
/// </summary>
public class BSServerMsgStop : Mirror.MessageBase
{
    public int status;
    public int subStatus;
    public string statusContent;

    public BSServerMsgStop() { }

    public BSServerMsgStop(int _status, int _subStatus, string _statusContent)
    {
        status = _status;
        subStatus = _subStatus;
        statusContent = _statusContent;
    }

    public System.Collections.Generic.Dictionary<string, object> export()
    {
        System.Collections.Generic.Dictionary<string, object> to_return = new System.Collections.Generic.Dictionary<string, object>();
        to_return.Add("status", status);
        to_return.Add("sub_status", subStatus);
        to_return.Add("content", statusContent);
        return to_return;
    }

    public override void Serialize(Mirror.NetworkWriter writer)
    {
        // Both integers are packed and written before the content string; Deserialize reads them
        // in that same order.
        writer.WritePackedInt32(status);
        writer.WritePackedInt32(subStatus);
        writer.Write(statusContent);
    }

    public override void Deserialize(Mirror.NetworkReader reader)
    {
        status = reader.ReadPackedInt32();
        subStatus = reader.ReadPackedInt32();
        statusContent = reader.ReadString();
    }
}

/// <summary>
/// This message and the two below carry no fields, so the message type alone conveys the meaning.
/// </summary>
public class BSServerMsgOnConnect : Mirror.MessageBase
{
    public BSServerMsgOnConnect() { }
}

public class BSServerMsgOnDisconnect : Mirror.MessageBase
{
    public BSServerMsgOnDisconnect() { }
}

public class BSServerMsgOnError : Mirror.MessageBase
{
    public BSServerMsgOnError() { }
}

public class BSServerMsgJudgeId : Mirror.MessageBase
{
    public int id;
    public bool versionOk;

    public BSServerMsgJudgeId() { }

    public override void Serialize(Mirror.NetworkWriter writer)
    {
        // id is written before versionOk, and Deserialize reads them in that order.
        writer.WritePackedInt32(id);
        writer.Write(versionOk);
    }

    public override void Deserialize(Mirror.NetworkReader reader)
    {
        id = reader.ReadPackedInt32();
        versionOk = reader.ReadBoolean();
    }
}

public class BSServerMsgNewEvent : Mirror.MessageBase
{
    /// <summary>
    /// The event travels as JSON text so that it can be written as a single string on the wire.
    /// </summary>
    public string __eventJSON;

    public BSServerMsgNewEvent() { }

    public BSServerMsgNewEvent(BSEventMgtFeedEvent _event)
    {
        JSONObject _eventJSON = _event.exportToJSON();
        __eventJSON = _eventJSON.ToString();
    }

    /// <summary>
    /// Each call parses the stored JSON into a new event object, so changes made to the returned
    /// object are not kept in this message.
    /// </summary>
    public BSEventMgtFeedEvent getEvent()
    {
        return new BSEventMgtFeedEvent(new JSONObject(__eventJSON));
    }

    public System.Collections.Generic.Dictionary<string, object> export()
    {
        System.Collections.Generic.Dictionary<string, object> to_return = new System.Collections.Generic.Dictionary<string, object>();
        // Because export goes through getEvent, the callback dictionary receives a freshly parsed
        // event rather than the JSON string.
        to_return.Add("event", getEvent());
        return to_return;
    }

    public override void Serialize(Mirror.NetworkWriter writer)
    {
        writer.Write(__eventJSON);
    }

    public override void Deserialize(Mirror.NetworkReader reader)
    {
        __eventJSON = reader.ReadString();
    }
}

/// <summary>
/// This is not a Mirror message on its own; it only crosses the network as one element of the
/// scoring array inside BSServerMsgHeatSet's JSON.
/// </summary>
public class BSServerMsgHeatSetScoring
{
    public string __eventId;
    public string __divisionId;
    public string __divisionName;
    public string __roundId;
    public string __roundName;
    public JSONObject __heatJSON;

    public BSServerMsgHeatSetScoring() { }

    public BSServerMsgHeatSetScoring(BSAdminAppScoringCtrl _scoring)
    {
        __eventId = _scoring.getIdEvent();
        __divisionId = _scoring.getIdDivision();
        __divisionName = _scoring.getNameDivision();
        __roundId = _scoring.getIdRound();
        __roundName = _scoring.getRoundName();
        BSEventMgtHeat _heat = _scoring.getHeat();
        // An operator with no heat leaves __heatJSON null, and getHeat then returns null as well.
        if(_heat != null)
        {
            __heatJSON = _heat.exportToJSON();
        }
        else
        {
            __heatJSON = null;
        }
    }

    public BSEventMgtHeat getHeat()
    {
        if(__heatJSON == null)
        {
            return null;
        }
        BSEventMgtHeat to_return = new BSEventMgtHeat(__heatJSON);
        // Every rebuilt heat has its duration-update time set to the moment of reading, not the
        // moment of sending, so each call to getHeat or export restamps it.
        to_return.setLastDurationUdpateToUTCNow();
        return to_return;
    }

    public System.Collections.Generic.Dictionary<string, object> export()
    {
        System.Collections.Generic.Dictionary<string, object> to_return = new System.Collections.Generic.Dictionary<string, object>();
        to_return.Add("heat", getHeat());
        to_return.Add("event_id", __eventId);
        to_return.Add("division_id", __divisionId);
        to_return.Add("division_name", __divisionName);
        to_return.Add("round_id", __roundId);
        to_return.Add("round_name", __roundName);
        return to_return;
    }

    public JSONObject exportToJSON()
    {
        JSONObject to_return = new JSONObject();
        to_return.AddField("event_id", __eventId);
        to_return.AddField("division_id", __divisionId);
        to_return.AddField("division_name", __divisionName);
        to_return.AddField("round_id", __roundId);
        to_return.AddField("round_name", __roundName);
        to_return.AddField("heat", __heatJSON);
        return to_return;
    }

    public void initFromJSON(JSONObject _json)
    {
        // Missing string keys fall back to empty strings. The heat field is taken as raw JSON and
        // is only parsed later by getHeat.
        __eventId = ISAWS.GetValueFromJSON(_json, "event_id", "");
        __divisionId = ISAWS.GetValueFromJSON(_json, "division_id", "");
        __divisionName = ISAWS.GetValueFromJSON(_json, "division_name", "");
        __roundId = ISAWS.GetValueFromJSON(_json, "round_id", "");
        __roundName = ISAWS.GetValueFromJSON(_json, "round_name", "");
        __heatJSON = _json.GetField("heat");
    }
}

public class BSServerMsgHeatSet : Mirror.MessageBase
{
    /// <summary>
    /// The constructor sets this to 0; the server overwrites it for each recipient just before
    /// sending.
    /// </summary>
    public int __judgeIndex;

    public System.Collections.Generic.List<BSServerMsgHeatSetScoring> __scoring = new System.Collections.Generic.List<BSServerMsgHeatSetScoring>();
    public float __configSpread;
    public int __configDisplayName;
    public bool __configHideName;

    public BSServerMsgHeatSet() { }

    /// <summary>
    /// One scoring entry is created per operator, in list order. The UI configuration is captured
    /// once, at construction time.
    /// </summary>
    public BSServerMsgHeatSet(System.Collections.Generic.List<BSAdminAppScoringCtrl> _operators, BSAppUIConfig _uiConfig)
    {
        __judgeIndex = 0;
        __configSpread = _uiConfig.getSpread();
        __configDisplayName = _uiConfig.getDisplayName();
        __configHideName = _uiConfig.getHideName();

        __scoring.Clear();
        for (int i = 0; i < _operators.Count; i++)
        {
            BSServerMsgHeatSetScoring newOne = new BSServerMsgHeatSetScoring(_operators[i]);
            __scoring.Add(newOne);
        }
    }

    public System.Collections.Generic.Dictionary<string, object> export()
    {
        System.Collections.Generic.Dictionary<string, object> to_return = new System.Collections.Generic.Dictionary<string, object>();

        System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> _scoring = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
        for (int i = 0; i < __scoring.Count; i++)
        {
            _scoring.Add(__scoring[i].export());
        }

        to_return.Add("scoring", _scoring);
        to_return.Add("judge_index", __judgeIndex);
        to_return.Add("spread", __configSpread);
        to_return.Add("display_name", __configDisplayName);
        to_return.Add("hide_name", __configHideName);
        return to_return;
    }

    public void initFromJSON(JSONObject _json)
    {
        __judgeIndex = ISAWS.GetValueFromJSONToInt(_json, "judge_index", 0);
        __configSpread = ISAWS.GetValueFromJSONToFloat(_json, "spread", 0.0f);
        __configDisplayName = ISAWS.GetValueFromJSONToInt(_json, "display_name", 0);
        // Only an integer value of exactly 1 gives true; a missing key defaults to 0 and therefore
        // false.
        __configHideName = (ISAWS.GetValueFromJSONToInt(_json, "hide_name", 0) == 1);

        __scoring.Clear();
        if (_json.HasField("scoring"))
        {
            System.Collections.Generic.List<JSONObject> data = _json.GetField("scoring").list;
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    BSServerMsgHeatSetScoring newOne = new BSServerMsgHeatSetScoring();
                    newOne.initFromJSON(data[i]);
                    __scoring.Add(newOne);
                }
            }
        }
    }

    public JSONObject exportToJSON()
    {
        JSONObject to_return = new JSONObject();
        to_return.AddField("judge_index", __judgeIndex);
        to_return.AddField("spread", __configSpread);
        to_return.AddField("display_name", __configDisplayName);
        // The flag is written as the string "1" or "0". For example, a true value goes out as "1"
        // and initFromJSON reads it back as true.
        to_return.AddField("hide_name", __configHideName?"1":"0");

        // The array keeps the order of __scoring, and initFromJSON rebuilds the entries in that
        // same order.
        JSONObject _scoring = new JSONObject(JSONObject.Type.ARRAY);
        for (int i = 0; i < __scoring.Count; i++)
        {
            _scoring.Add(__scoring[i].exportToJSON());
        }
        to_return.AddField("scoring", _scoring);

        return to_return;
    }

    /// <summary>
    /// The method reads a length-prefixed byte block, decodes it as UTF-8 and parses it as JSON.
    /// initFromJSON then overwrites every field and clears the previous scoring list.
    /// </summary>
    public override void Deserialize(Mirror.NetworkReader reader)
    {
        byte[] data = reader.ReadBytesAndSize();
        JSONObject _json = new JSONObject(System.Text.Encoding.UTF8.GetString(data));
        initFromJSON(_json);
    }

    public override void Serialize(Mirror.NetworkWriter writer)
    {
        // The whole message, including every heat, is sent as one JSON string. Its size therefore
        // grows with the number of operators and with the size of each heat's JSON.
        string data = exportToJSON().ToString();
        byte[] encodedText = System.Text.Encoding.UTF8.GetBytes(data);
        UnityEngine.Debug.LogError("Writing heat set with " + encodedText.Length + " bytes");
        writer.WriteBytesAndSize(encodedText);
    }
}
