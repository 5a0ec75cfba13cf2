/*
 * Stores one trick or criterion in a run: its code, the seconds since the run started, its base
 * points and one integer score per judge index, all saved to and from JSON. The judge list grows
 * on demand, and a score of 0 means "not scored", which the run relies on when it looks for the
 * next trick to score and when it checks that every trick is scored. getScoreTotal adds base
 * points to a regular trick, while a criterion's base points are only used by the run as a weight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSEventMgtHeatRunTrick : BSObject
{
    // New way to define scores object
    public const string OBJECT_TYPE = "EventMgtHeatRunTrick";

    // Special tricks
    public const string TRICK_CRASH = "__crash__";
    /// <summary>
    /// Together with TRICK_CRASH, these codes are recognised by IsSpecialTrick, and these three by
    /// IsNewTrick.
    /// </summary>
    public const string TRICK_NEW_1 = "__new_1__";
    public const string TRICK_NEW_2 = "__new_2__";
    public const string TRICK_NEW_3 = "__new_3__";

    protected int __index;
    protected float __dtFromStart;
    protected string __trick = "";

    /// <summary>
    /// Added to each judge's score for a regular trick. For a criterion it is the weight numerator
    /// used by the run.
    /// </summary>
    protected int __basePts = 0;

    /// <summary>
    /// Indexed by judge. Missing entries read as 0 through getScoreJudge.
    /// </summary>
    protected List<int> __judgesScores = new List<int>();

    protected bool __isCriteria = false;

    // ----------------------------------
    // INIT
    // ----------------------------------
    public BSEventMgtHeatRunTrick()
    {
    }

    // ----------------------------------
    // INIT
    // ----------------------------------
    public BSEventMgtHeatRunTrick(int _index, float _dt, string _trick, int _pts = 0, bool _isCriteria = false)
    {
        __index = _index;
        __dtFromStart = _dt;
        __isCriteria = _isCriteria;

        // The constructor shares edit so that the code and base points are set the same way on
        // creation and on later changes.
        edit(_trick, _pts);
    }

    public BSEventMgtHeatRunTrick(JSONObject _json) : base(_json)
    {
    }

    // ----------------------------------
    // CORE
    // ----------------------------------
    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        __isCriteria = ISAWS.GetValueFromJSONToInt(_json, "is_criteria") == 1;
        __index = ISAWS.GetValueFromJSONToInt(_json, "index");
        __trick = ISAWS.GetValueFromJSON(_json, "trick");
        __dtFromStart = ISAWS.GetValueFromJSONToFloat(_json, "dt");
        __basePts = ISAWS.GetValueFromJSONToInt(_json, "base_pts", 0);

        string scores = ISAWS.GetValueFromJSON(_json, "scores");
        // Scores are stored as a ','-separated string of integers.
        __judgesScores = ISString.DeserializeListToInt(scores, ',');
    }

    public override JSONObject exportToJSON()
    {
        JSONObject json = base.exportToJSON();
        json.AddField("is_criteria", __isCriteria ? 1 : 0);
        json.AddField("index", __index);
        json.AddField("trick", __trick);
        json.AddField("dt", __dtFromStart.ToString());
        json.AddField("base_pts", __basePts);
        json.AddField("scores", ISString.Serialize(__judgesScores, ','));

        return json;
    }

    // ----------------------------------
    // GET / SET
    // ----------------------------------
    public override string getObjectType()
    {
        return BSEventMgtHeatRunTrick.OBJECT_TYPE;
    }

    public void edit(string _trick, int _pts = 0)
    {
        __trick = _trick;
        __basePts = _pts;
    }

    public bool isCriteria()
    {
        return __isCriteria;
    }

    public void setIndex(int _index)
    {
        __index = _index;
    }

    public void resetScores()
    {
        // After clearing, every judge reads 0, so the trick shows as unscored for all of them.
        __judgesScores.Clear();
    }

    public int getIndex()
    {
        return __index;
    }

    public float getDT()
    {
        return __dtFromStart;
    }

    public string getTrickId()
    {
        return __trick;
    }

    public int getScoreBase()
    {
        return __basePts;
    }

    public int getScoreJudge(int _judgeIndex)
    {
        if (_judgeIndex >= 0 && _judgeIndex < __judgesScores.Count) {
            return __judgesScores[_judgeIndex];
        }
        return 0;
    }

    public void setScoreJudge(int _judgeIndex, int _score)
    {
        // Pads with 0 so that earlier judges read as unscored. For example, judge 1 on an empty
        // list gives [0, _score].
        while (__judgesScores.Count < _judgeIndex + 1) {
            __judgesScores.Add(0);
        }
        __judgesScores[_judgeIndex] = _score;
    }

    public int getScoreTotal(int _judgeIndex)
    {
        // A criterion's total is the judge's score alone, while a regular trick adds its base
        // points. For example, base 5 plus a judge's 3 gives 8.
        if (__isCriteria) {
            return getScoreJudge(_judgeIndex);
        }
        return __basePts + getScoreJudge(_judgeIndex);
    }

    // ----------------------------------
    // SPECIAL TRICKS
    // ----------------------------------
    public static bool IsSpecialTrick(string _code)
    {
        // Crash and the three new-trick codes are the only special codes.
        if (_code == TRICK_CRASH) return true;
        if (BSEventMgtHeatRunTrick.IsNewTrick(_code)) return true;
        return false;
    }

    public static bool IsNewTrick(string _code)
    {
        if (_code == TRICK_NEW_1) return true;
        if (_code == TRICK_NEW_2) return true;
        if (_code == TRICK_NEW_3) return true;
        return false;
    }
}
