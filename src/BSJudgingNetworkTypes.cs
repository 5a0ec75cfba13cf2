/*
 * Mirror message types exchanged between judging clients and the server. The empty ones carry
 * nothing but their type. The others write their fields by hand in Serialize and read them back in
 * Deserialize, so both methods must keep the same field order and encoding, and a new field has to
 * go in at the same position in both. export turns a received message into the dictionary handed
 * to event callbacks, with snake_case keys.
 */
using System.Collections.Generic;
using Mirror;

public class BSClientMsgOnConnect : MessageBase
{
    
}
public class BSClientMsgOnDisconnect : MessageBase
{
    
}
public class BSClientMsgPing : MessageBase
{

}
public class BSClientMsgStop : MessageBase
{

}


/// <summary>
/// Sent by the client after connecting; the server compares version with its own to fill versionOk
/// in its reply.
/// </summary>
public class BSClientMsgIdentification : MessageBase
{
    public string name;
    public int type;
    public int judgeIndex;
    public int version;

    /// <summary>
    /// Integers use Mirror's packed, variable-length form, so small values such as role and judge
    /// index can take fewer bytes than a fixed 4-byte int.
    /// </summary>
    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(name);
        writer.WritePackedInt32(type);
        writer.WritePackedInt32(judgeIndex);
        writer.WritePackedInt32(version);
    }
    public override void Deserialize(NetworkReader reader)
    {
        name = reader.ReadString();
        type = reader.ReadPackedInt32();
        judgeIndex = reader.ReadPackedInt32();
        version = reader.ReadPackedInt32();
    }
}
/// <summary>
/// The score here is an integer; BSClientMsgScoreSet carries a float under the same key.
/// </summary>
public class BSClientMsgTrickOverallSet : MessageBase
{
    public string heatId;
    public int riderIndex;
    public int waveIndex;
    public int judgeIndex;
    public int score;

    /// <summary>
    /// Values are boxed, so readers of this dictionary must cast "score" to int, not float.
    /// </summary>
    public Dictionary<string, object> export()
    {
        Dictionary<string, object> _score = new Dictionary<string, object>();
        _score.Add("heat_id", heatId);
        _score.Add("rider_index", riderIndex);
        _score.Add("wave_index", waveIndex);
        _score.Add("judge_index", judgeIndex);
        _score.Add("score", score);
        return _score;
    }

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(heatId);
        writer.WritePackedInt32(riderIndex);
        writer.WritePackedInt32(waveIndex);
        writer.WritePackedInt32(judgeIndex);
        writer.WritePackedInt32(score);
    }
    public override void Deserialize(NetworkReader reader)
    {
        heatId = reader.ReadString();
        riderIndex = reader.ReadPackedInt32();
        waveIndex = reader.ReadPackedInt32();
        judgeIndex = reader.ReadPackedInt32();
        score = reader.ReadPackedInt32();
    }
}

/// <summary>
/// scores travels as one string and is exported unchanged.
/// </summary>
public class BSClientMsgTrickScoresSet : MessageBase
{
    public string heatId;
    public int riderIndex;
    public int waveIndex;
    public int judgeIndex;
    public string scores;

    public Dictionary<string, object> export()
    {
        Dictionary<string, object> _score = new Dictionary<string, object>();
        _score.Add("heat_id", heatId);
        _score.Add("rider_index", riderIndex);
        _score.Add("wave_index", waveIndex);
        _score.Add("judge_index", judgeIndex);
        _score.Add("scores", scores);
        return _score;
    }

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(heatId);
        writer.WritePackedInt32(riderIndex);
        writer.WritePackedInt32(waveIndex);
        writer.WritePackedInt32(judgeIndex);
        writer.Write(scores);
    }
    public override void Deserialize(NetworkReader reader)
    {
        heatId = reader.ReadString();
        riderIndex = reader.ReadPackedInt32();
        waveIndex = reader.ReadPackedInt32();
        judgeIndex = reader.ReadPackedInt32();
        scores = reader.ReadString();
    }
}

/// <summary>
/// The float score is written as a fixed-size single and must be read back with ReadSingle, not
/// with a packed read.
/// </summary>
public class BSClientMsgScoreSet : MessageBase
{
    public string heatId;
    public int riderIndex;
    public int waveIndex;
    public int judgeIndex;
    public float score;

    /// <summary>
    /// The exported "score" is a boxed float, e.g. 7.5f, unlike the int of the trick overall
    /// message.
    /// </summary>
    public Dictionary<string, object> export()
    {
        Dictionary<string, object> _score = new Dictionary<string, object>();
        _score.Add("heat_id", heatId);
        _score.Add("rider_index", riderIndex);
        _score.Add("wave_index", waveIndex);
        _score.Add("judge_index", judgeIndex);
        _score.Add("score", score);
        return _score;
    }

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(heatId);
        writer.WritePackedInt32(riderIndex);
        writer.WritePackedInt32(waveIndex);
        writer.WritePackedInt32(judgeIndex);
        writer.Write(score);
    }
    public override void Deserialize(NetworkReader reader)
    {
        heatId = reader.ReadString();
        riderIndex = reader.ReadPackedInt32();
        waveIndex = reader.ReadPackedInt32();
        judgeIndex = reader.ReadPackedInt32();
        score = reader.ReadSingle();
    }
}

/// <summary>
/// Carries the rider, wave and slot of one wave plus a second rider, wave and slot;
/// sendMessage_interferenceAdd defaults the second rider and wave to -1.
/// </summary>
public class BSClientMsgInterferenceAdd : MessageBase
{
    public string heatId;
    public int riderIndex;
    public int waveIndex;
    public int judgeIndex;
    public int slot;
    public bool isPriority;
    public int otherRider;
    public int otherWave;
    public int otherSlot;

    public Dictionary<string, object> export()
    {
        Dictionary<string, object> _score = new Dictionary<string, object>();
        _score.Add("heat_id", heatId);
        _score.Add("rider_index", riderIndex);
        _score.Add("wave_index", waveIndex);
        _score.Add("judge_index", judgeIndex);

        _score.Add("slot", slot);
        _score.Add("is_priority", isPriority);
        _score.Add("other_rider", otherRider);
        _score.Add("other_wave", otherWave);
        _score.Add("other_slot", otherSlot);
        return _score;
    }

    /// <summary>
    /// isPriority is written as a single bool between packed ints, so Deserialize must read it at
    /// exactly this position; reading it anywhere else would misread every field after it.
    /// </summary>
    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(heatId);
        writer.WritePackedInt32(riderIndex);
        writer.WritePackedInt32(waveIndex);
        writer.WritePackedInt32(judgeIndex);

        writer.WritePackedInt32(slot);
        writer.Write(isPriority);
        writer.WritePackedInt32(otherRider);
        writer.WritePackedInt32(otherWave);
        writer.WritePackedInt32(otherSlot);
    }

    /// <summary>
    /// Reads follow the write order above: heat id, three packed ints, slot, the bool, then the
    /// three other* ints.
    /// </summary>
    public override void Deserialize(NetworkReader reader)
    {
        heatId = reader.ReadString();
        riderIndex = reader.ReadPackedInt32();
        waveIndex = reader.ReadPackedInt32();
        judgeIndex = reader.ReadPackedInt32();

        slot = reader.ReadPackedInt32();
        isPriority = reader.ReadBoolean();
        otherRider = reader.ReadPackedInt32();
        otherWave = reader.ReadPackedInt32();
        otherSlot = reader.ReadPackedInt32();
    }
}
