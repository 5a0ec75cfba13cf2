/*
 * A single exercise stage, read from the short JSON keys n, r, ut and uv and written back with the
 * same keys. getName builds the display label from the repetitions, the name and an optional unit
 * amount. getNbReps reports the repetition count.
 */
using UnityEngine;
public class BSEventMgtWorkoutStage_exercice : BSEventMgtWorkoutStage
{
    public const string OBJECT_TYPE = "EventMgtWorkoutStageExercice";

    protected int __reps;
    protected int __unitType;
    protected float __unitValue;
    protected string __name = "";

    public BSEventMgtWorkoutStage_exercice(int _index, JSONObject _json) : base(_index, _json)
    {
    }

    public override int getType()
    {
        return BSEventMgtWorkoutStage.TYPE_EXERCICE;
    }
    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }


    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        __name = ISAWS.GetValueFromJSON(_json, "n", "");
        __reps = ISAWS.GetValueFromJSONToInt(_json, "r", 0);
        __unitType = ISAWS.GetValueFromJSONToInt(_json, "ut", 0);
        __unitValue = ISAWS.GetValueFromJSONToFloat(_json, "uv", 0);
    }

    public override JSONObject exportToJSON()
    {
        JSONObject json = base.exportToJSON();
        json.AddField("n", __name);
        json.AddField("r", __reps);
        json.AddField("ut", __unitType);
        json.AddField("uv", __unitValue.ToString());
        return json;
    }

    /// <summary>
    /// For example, reps 10, name "Row", unit calories and value 20 give "10x Row 20 calories".
    /// With reps of 1 or 0 the prefix is dropped. A unit is appended only when it is set and its
    /// value is positive.
    /// </summary>
    public override string getName()
    {
        string name = __name;
        if (__reps > 1)
        {
            name = __reps.ToString() + "x " + __name;
        }

        if (__unitType != BSEventMgtWorkoutStage.UNIT_NONE && __unitValue > 0)
        {

            name += " " +  BSEventMgtWorkoutStage.FormatUnitValue(__unitType, __unitValue);

        }

        return name;
    }
    public override int getNbReps()
    {
        return __reps;
    }
}
