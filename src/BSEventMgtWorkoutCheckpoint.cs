/*
 * Stores one workout checkpoint: a rep count and the time since start, saved under the keys reps
 * and dt. It also holds a heat participant reference that is not serialized. CreateFromCopy
 * duplicates a checkpoint by exporting its JSON and reading it back into a new object, so the copy
 * has no participant set.
 */
using UnityEngine;

public class BSEventMgtWorkoutCheckpoint : BSObject
{
    public const string OBJECT_TYPE = "EventMgtWorkoutCheckpoint";

	protected int __nbReps = 0;
    protected float __dtFromStart = 0;


    protected BSEventMgtHeatParticipant __participant;

    public BSEventMgtWorkoutCheckpoint()
    {        
    }
    public BSEventMgtWorkoutCheckpoint(JSONObject _json) : base(_json)
    {
    }
    public static BSEventMgtWorkoutCheckpoint CreateFromCopy(BSEventMgtWorkoutCheckpoint _copy)
    {
        // Only the exported fields are carried over; __participant is not in the JSON.
        return new BSEventMgtWorkoutCheckpoint(_copy.exportToJSON());
    }

    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        __nbReps = ISAWS.GetValueFromJSONToInt(_json, "reps", 0);
        __dtFromStart = ISAWS.GetValueFromJSONToFloat(_json, "dt", 0);
    }
    public override JSONObject exportToJSON()
    {
        JSONObject json = base.exportToJSON();
        json.AddField("reps", __nbReps);
        // dt is written as a string and read back with GetValueFromJSONToFloat.
        json.AddField("dt", __dtFromStart.ToString());
        return json;
    }


    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }

    public void setScore(int _reps, float _dt)
    {
        __nbReps = _reps;
        __dtFromStart = _dt;
    }
    public int getNbReps()
    {
        return __nbReps;
    }
    public float getDTFromStart()
    {
        return __dtFromStart;
    }

    /// <summary>
    /// The participant is only kept in memory and is never exported.
    /// </summary>
    public void setParticipant(BSEventMgtHeatParticipant _participant)
    {
        __participant = _participant;
    }
    public BSEventMgtHeatParticipant getParticipant()
    {
        return __participant;
    }
}
