/*
 * A scaled stage whose exercise list repeats __count times. It adds key c to the scaled stage's
 * JSON. getNbStagesTotal returns exercises times repetitions, so 3 exercises with c of 4 gives 12.
 * It gives 0 when c is missing.
 */
using UnityEngine;
public class BSEventMgtWorkoutStage_composed : BSEventMgtWorkoutStage_scaled
{
    public const string OBJECT_TYPE = "EventMgtWorkoutStageComposed";

    protected int __count;

    public BSEventMgtWorkoutStage_composed(int _index, JSONObject _json) : base(_index, _json)
    {
    }
    public override int getType()
    {
        return BSEventMgtWorkoutStage.TYPE_COMPOSED;
    }
    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }


    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        __count = ISAWS.GetValueFromJSONToInt(_json, "c", 0);
    }
    public override JSONObject exportToJSON()
    {
        JSONObject json = base.exportToJSON();
        json.AddField("c", __count);
        return json;
    }

    public int getCount()
    {
        return __count;
    }

    public override int getNbStagesTotal()
    {
        // __exercices comes from the scaled stage's list filled by the base initFromJSON.
        return (__exercices.Count * __count);
    }
}
