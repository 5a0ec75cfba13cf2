/*
 * Base class for workout stages built from JSON. CreateFromJSON reads key t and builds an
 * exercise, scaled or composed stage. It returns null when t is missing or unknown. exportToJSON
 * writes t back from getType(), so the same factory can rebuild the stage. Each stage keeps a
 * position index passed in by the caller rather than read from the JSON. FormatUnitValue renders
 * an amount with its unit for stage names.
 */
using UnityEngine;

public abstract class BSEventMgtWorkoutStage : BSObject
{
    public const int TYPE_EXERCICE = 0;
    public const int TYPE_SCALED = 1;
    public const int TYPE_COMPOSED = 2;

    public const int UNIT_NONE = 0;
    public const int UNIT_WEIGHT_LBS = 1;
    public const int UNIT_DIST_YDS = 2;
    public const int UNIT_DIST_FT = 3;
    public const int UNIT_DIST_MILES = 4;
    public const int UNIT_ENGY_CAL = 5;



    /// <summary>
    /// The stage's position in its parent list. Only the constructor sets it, and it is not
    /// exported.
    /// </summary>
    protected int __index;

    public BSEventMgtWorkoutStage(int _index, JSONObject _json) : base(_json)
    {
        __index = _index;
    }

    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);
    }
    public override JSONObject exportToJSON()
    {
        JSONObject json = base.exportToJSON();
        json.AddField("t", getType());
        return json;
    }

    public int getIndex()
    {
        return __index;
    }
    public bool isComposed()
    {
        return (getType() == TYPE_COMPOSED);
    }
    /// <summary>
    /// A plain stage counts as 1; composed stages override this as exercises times repetitions.
    /// </summary>
    public virtual int getNbStagesTotal()
    {
        return 1;
    }


    public abstract int getType();
    public abstract string getName();
    public abstract int getNbReps();


    public static BSEventMgtWorkoutStage CreateFromJSON(int _index, JSONObject _json)
    {
        int stageType = ISAWS.GetValueFromJSONToInt(_json, "t", -1);
        if (stageType == TYPE_EXERCICE)
        {
            return new BSEventMgtWorkoutStage_exercice(_index, _json);
        }
        if (stageType == TYPE_SCALED)
        {
            return new BSEventMgtWorkoutStage_scaled(_index, _json);
        }
        if (stageType == TYPE_COMPOSED)
        {
            return new BSEventMgtWorkoutStage_composed(_index, _json);
        }
        // Callers must handle null for a missing or unrecognised t.
        return null;
    }

    public static string FormatUnitValue(int _unit, float _value)
    {

        // The value keeps up to two decimals with trailing zeros dropped, so 2.5 gives "2.5" and 3
        // gives "3".
        string valueStr = _value.ToString("0.##");

        if (_unit == UNIT_WEIGHT_LBS)
        {
            // Units are plural only above 1: 1 gives "1lb", 0.5 gives "0.5lb" and 2 gives "2lbs".
            // Feet never change, miles and calories get a space before them, and unknown units or
            // UNIT_NONE add no suffix.
            if (_value > 1)
            {
                valueStr += "lbs";
            } else
            {
                valueStr += "lb";
            }
        }
        else if (_unit == UNIT_DIST_YDS)
        {
            if (_value > 1)
            {
                valueStr += "yds";
            }
            else
            {
                valueStr += "yd";
            }
        }
        else if (_unit == UNIT_DIST_FT)
        {
            valueStr += "ft";
        }
        else if (_unit == UNIT_DIST_MILES)
        {
            if (_value > 1)
            {
                valueStr += " miles";
            }
            else
            {
                valueStr += " mile";
            }
        }
        else if (_unit == UNIT_ENGY_CAL)
        {
            if (_value > 1)
            {
                valueStr += " calories";
            }
            else
            {
                valueStr += " calorie";
            }
        }


        return valueStr;
    }
}
