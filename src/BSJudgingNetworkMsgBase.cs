/*
 * Defines four message types exchanged between the judging server and its clients: interference
 * corrections, priority updates, and the start and stop signals for replay recording. The server
 * also builds the two recording messages itself and sends them on to replay recorders. Each class
 * carries public fields and has three members that work together. Serialize writes the fields to
 * the Mirror wire and Deserialize reads them back in exactly the same order. export copies the
 * fields into a dictionary with snake_case keys, and the server hands that dictionary to its event
 * callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class BSClientMsgInterferenceSet : MessageBase
{
    public string heatId;
    public int riderIndex;
    public int waveIndex;
    public int judgeIndex;
    public int slot;
    public bool confirm;

    /// <summary>
    /// The keys here become the parameter names that server-side listeners read when this message
    /// is turned into a callback event.
    /// </summary>
    public Dictionary<string, object> export()
    {
        Dictionary<string, object> to_return = new Dictionary<string, object>();
        to_return.Add("heat_id", heatId);
        to_return.Add("rider_index", riderIndex);
        to_return.Add("wave_index", waveIndex);
        to_return.Add("judge_index", judgeIndex);
        to_return.Add("slot", slot);
        to_return.Add("confirm", confirm);
        return to_return;
    }

    /// <summary>
    /// The write order must match the read order in Deserialize field for field; adding or
    /// reordering a field means changing both. Integers go through Mirror's packed
    /// (variable-length) encoding, so small indices such as 0 to 127 take a single byte.
    /// </summary>
    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(heatId);
        writer.WritePackedInt32(riderIndex);
        writer.WritePackedInt32(waveIndex);
        writer.WritePackedInt32(judgeIndex);
        writer.WritePackedInt32(slot);
        writer.Write(confirm);
    }

    public override void Deserialize(NetworkReader reader)
    {
        heatId = reader.ReadString();
        riderIndex = reader.ReadPackedInt32();
        waveIndex = reader.ReadPackedInt32();
        judgeIndex = reader.ReadPackedInt32();
        slot = reader.ReadPackedInt32();
        confirm = reader.ReadBoolean();
    }
}

public class BSClientMsgPrioritySet : MessageBase
{
    public string heatId;
    public string priorities;

    /// <summary>
    /// The priorities value is passed through as one opaque string; this class neither parses nor
    /// checks it.
    /// </summary>
    public Dictionary<string, object> export()
    {
        Dictionary<string, object> to_return = new Dictionary<string, object>();
        to_return.Add("heat_id", heatId);
        to_return.Add("priorities", priorities);
        return to_return;
    }

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(heatId);
        writer.Write(priorities);
    }

    public override void Deserialize(NetworkReader reader)
    {
        heatId = reader.ReadString();
        priorities = reader.ReadString();
    }
}

public class BSClientMsgRecordingStart : MessageBase
{
    public int camera;

    /// <summary>
    /// The parameterless constructor lets the receiving side create an empty instance before
    /// Deserialize fills it.
    /// </summary>
    public BSClientMsgRecordingStart() { }

    public BSClientMsgRecordingStart(int _camera)
    {
        camera = _camera;
    }

    public Dictionary<string, object> export()
    {
        Dictionary<string, object> to_return = new Dictionary<string, object>();
        to_return.Add("camera", camera);
        return to_return;
    }

    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedInt32(camera);
    }

    public override void Deserialize(NetworkReader reader)
    {
        camera = reader.ReadPackedInt32();
    }
}

public class BSClientMsgRecordingStop : MessageBase
{
    public string heatId;
    public int camera;
    public int riderIndex;

    public BSClientMsgRecordingStop() { }

    /// <summary>
    /// The parameter order (camera, heat, rider) differs from the wire order (heat, camera, rider),
    /// so callers must follow this signature and not the field layout.
    /// </summary>
    public BSClientMsgRecordingStop(int _camera, string _heatId, int _riderIndex)
    {
        heatId = _heatId;
        camera = _camera;
        riderIndex = _riderIndex;
    }

    public Dictionary<string, object> export()
    {
        Dictionary<string, object> to_return = new Dictionary<string, object>();
        to_return.Add("heat_id", heatId);
        to_return.Add("camera", camera);
        to_return.Add("rider_index", riderIndex);
        return to_return;
    }

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(heatId);
        writer.WritePackedInt32(camera);
        writer.WritePackedInt32(riderIndex);
    }

    public override void Deserialize(NetworkReader reader)
    {
        heatId = reader.ReadString();
        camera = reader.ReadPackedInt32();
        riderIndex = reader.ReadPackedInt32();
    }
}
