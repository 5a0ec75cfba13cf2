/*
 * A stage made of a list of exercises stored as the JSON array x. initFromJSON rebuilds the list
 * and gives each exercise its array position as its index. exportToJSON writes the exercises back
 * in the same order. getName joins the exercise names with " | ", and getNbReps returns 0 for the
 * stage itself.
 */
using System.Collections.Generic;
using UnityEngine;
public class BSEventMgtWorkoutStage_scaled : BSEventMgtWorkoutStage
{
    public const string OBJECT_TYPE = "EventMgtWorkoutStageScaled";

    protected List<BSEventMgtWorkoutStage_exercice> __exercices = new List<BSEventMgtWorkoutStage_exercice>();

    public BSEventMgtWorkoutStage_scaled(int _index, JSONObject _json) : base(_index, _json)
    {
    }

    public override int getType()
    {
        return BSEventMgtWorkoutStage.TYPE_SCALED;
    }
    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }

    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        // Clearing first means reading JSON again replaces the list instead of adding to it.
        __exercices.Clear();

        if (_json.HasField("x"))
        {
            // A missing x key or a null list leaves the exercise list empty.
            List<JSONObject> exercicesJSON = _json.GetField("x").list;
            if (exercicesJSON != null)
            {
                for (int i = 0; i < exercicesJSON.Count; i++)
                {
                    BSEventMgtWorkoutStage_exercice exercice = new BSEventMgtWorkoutStage_exercice(i, exercicesJSON[i]);
                    __exercices.Add(exercice);
                }
            }
        }
    }
    public override JSONObject exportToJSON()
    {
        JSONObject json = base.exportToJSON();

        JSONObject exercicesJSON = new JSONObject(JSONObject.Type.ARRAY);
        for (int i = 0; i < __exercices.Count; i++)
        {
            exercicesJSON.Add(__exercices[i].exportToJSON());
        }
        json.AddField("x", exercicesJSON);

        return json;
    }

    public List<BSEventMgtWorkoutStage_exercice> getExercices()
    {
        // Returns the list itself, so changes made by callers show up in getName, getNbStagesTotal
        // and exportToJSON.
        return __exercices;
    }

    public override string getName()
    {
        List<string> names = new List<string>();
        for (int i = 0; i < __exercices.Count; i++)
        {
            names.Add(__exercices[i].getName());
        }
        return ISString.Serialize(names, " | ", false);
    }
    public override int getNbReps()
    {
        return 0;
    }
}
