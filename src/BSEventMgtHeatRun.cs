/*
 * Holds one competitor run in a heat: judge scores, an overall run score, timing, a penalty,
 * tricks scored per judge, a crowd vote and a whammy flag, and saves all of it to and from JSON.
 * The run score also serves as the run's state. Negative sentinels mean waiting or cancelled, and
 * any value of 0 or more means validated, which decides whether setJudgeScore accepts input and
 * whether setIsBest can mark the run. Judge scores are combined by CalculateFinalScore.
 * Trick-based modes first build each judge's score with calculateJudgeFinalScore from the
 * per-trick scores. Editing tricks, or changing the penalty, calls reopen, which puts the score
 * back to waiting so the final score has to be worked out again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSEventMgtHeatRun : BSObject
{
    // New way to define scores object
    public const string OBJECT_TYPE = "EventMgtHeatRun";

    // Special scores values
    public const float STATUS_WAITING = -1;
    /// <summary>
    /// Both sentinels are negative so that isValidated (score &gt;= 0) never treats a waiting or
    /// cancelled run as scored.
    /// </summary>
    public const float STATUS_CANCELLED = -2;
    public const float STATUS_EMPTY = -3;

    // Special crowd scores values
    public const float CROWD_EMPTY = -2;
    /// <summary>
    /// CROWD_OPEN marks a crowd vote in progress (isCrowdScoreWaiting, isCrowdExpired), and
    /// CROWD_CLOSING is set by closingCrowdScore. Any other value is the crowd result stored by
    /// setCrowdScore.
    /// </summary>
    public const float CROWD_OPEN = -1;
    public const float CROWD_CLOSING = -100;

    /// <summary>
    /// Position of the run, returned by getIndex and saved as "index".
    /// </summary>
    protected int __index;
    /// <summary>
    /// Can only stay true on a validated run: setIsBest forces it to false otherwise.
    /// </summary>
    protected bool __isBest = false;
    protected bool __isCancelled = false;

    protected bool __interference = false; // Interference flag
    protected bool __isOldInterference = false; // TRUE iff interference were set using setScoreFromInterference

    /// <summary>
    /// Holds either a negative sentinel or the final score. getScore applies interference, clamping
    /// and whammy when the value is read, not when it is stored.
    /// </summary>
    protected float __score = BSEventMgtHeatRun.STATUS_WAITING; // Run global score
    /// <summary>
    /// Only read and written by initFromJSON and exportToJSON here, under the key "yr_score".
    /// </summary>
    protected int __zalnonorScore = 0; // YRI Score
    /// <summary>
    /// Mode passed to CalculateFinalScore. 0 or 3 drop the highest and lowest of more than three
    /// scores, and 2 or 3 sum the scores instead of averaging them.
    /// </summary>
    protected int __judgeTotalCalc = 0; // Compute total of judges only

    /// <summary>
    /// One entry per judge index. -1 is waiting, -2 is cancelled, and only positive values count as
    /// scored in getNbJudgesScore and isEmpty.
    /// </summary>
    protected List<float> __judgeScores = new List<float>(); // Judges scores
    /// <summary>
    /// Expected judge count. The score list can be shorter until setJudgeScore pads it, so code
    /// that checks completeness compares against this count, not the list length.
    /// </summary>
    protected int __nbJudges = 3; // Number of judges

    /// <summary>
    /// A default DateTime means "not set": isStarted and isFinished compare against new DateTime().
    /// start and stop store UTC values.
    /// </summary>
    protected DateTime __start; // Start time
    protected DateTime __finish; // Finish date

    /// <summary>
    /// When greater than 0, getRunTime returns this value without looking at the dates.
    /// </summary>
    protected float __totalTime = 0; // OVERRIDE : time in seconds : total run time (if not 0, override start/finish dates)

    protected float __penalty = 0; // penalty in pts
    /// <summary>
    /// Tells an explicitly set penalty, including 0, apart from no penalty at all. setPenalty
    /// relies on it to decide whether to reopen.
    /// </summary>
    protected bool __penaltySet = false;

    /// <summary>
    /// List order matches each trick's index: addTrickDone uses the count as the new index, and
    /// removeTrickDone renumbers after a removal.
    /// </summary>
    protected List<BSEventMgtHeatRunTrick> __tricks = new List<BSEventMgtHeatRunTrick>();
    /// <summary>
    /// Overall score per judge, indexed by judge. Used only by the TYPE_TRICKS_OVERALL and
    /// TYPE_TRICKS_OVERALL_PTS scoring types.
    /// </summary>
    protected List<int> __tricksOverall = new List<int>();

    protected float __crowdScore = BSEventMgtHeatRun.CROWD_EMPTY;
    protected int __crowdSize = 0;
    protected DateTime __crowdStart;
    /// <summary>
    /// Length of the crowd vote window in seconds, counted from __crowdStart by isCrowdExpired.
    /// </summary>
    protected int __crowdDT;

    /// <summary>
    /// When set, getScore doubles a positive run score.
    /// </summary>
    protected bool __hasWhammy = false;

    /// <summary>
    /// Set only at runtime: it is neither exported nor read from JSON.
    /// </summary>
    protected BSEventMgtHeatParticipant __participant;

    // ----------------------------------
    // INIT
    // ----------------------------------
    public BSEventMgtHeatRun()
    {
    }

    // ----------------------------------
    // INIT
    // ----------------------------------
    public BSEventMgtHeatRun(int _index, int _nbJudges, int _judgeTotalCalc)
    {
        __index = _index;
        __nbJudges = _nbJudges;
        __judgeTotalCalc = _judgeTotalCalc;
    }

    public BSEventMgtHeatRun(JSONObject _json) : base(_json)
    {
    }

    // ----------------------------------
    // COPY
    // ----------------------------------   
    public static BSEventMgtHeatRun CreateFromCopy(BSEventMgtHeatRun _copy)
    {
        // Copies by exporting to JSON and building a new run from that JSON. __participant is not
        // part of the export, so the copy does not keep it.
        return new BSEventMgtHeatRun(_copy.exportToJSON());
    }

    // ----------------------------------
    // CORE
    // ----------------------------------
    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        __index = ISAWS.GetValueFromJSONToInt(_json, "index", 0);
        __isBest = ISAWS.GetValueFromJSONToInt(_json, "is_best", 0) == 1;
        __isCancelled = ISAWS.GetValueFromJSONToInt(_json, "is_cancelled", 0) == 1;

        __interference = ISAWS.GetValueFromJSONToInt(_json, "interference", 0) == 1;
        __isOldInterference = ISAWS.GetValueFromJSONToInt(_json, "old_interference", 0) == 1;
        __score = ISAWS.GetValueFromJSONToFloat(_json, "score", 0);
        __zalnonorScore = ISAWS.GetValueFromJSONToInt(_json, "yr_score", 0);
        __nbJudges = ISAWS.GetValueFromJSONToInt(_json, "nb_judges", 0);
        __judgeTotalCalc = ISAWS.GetValueFromJSONToInt(_json, "judge_total_calc", 0);

        // Judge scores are stored as a '|'-separated string, while the per-judge trick overall
        // scores below use ','.
        string s_scores = ISAWS.GetValueFromJSON(_json, "judge_scores", "");
        __judgeScores = ISString.DeserializeListToFloat(s_scores, '|');

        __start = ISAWS.GetValueFromJSONToDate(_json, "start_date");
        __finish = ISAWS.GetValueFromJSONToDate(_json, "finish_date");

        // The list is cleared first so that loading into an existing run replaces its tricks
        // rather than appending to them.
        __tricks.Clear();
        if (_json.HasField("tricks")) {
            List<JSONObject> json_tricks = _json.GetField("tricks").list;
            for (int i = 0; i < json_tricks.Count; i++) {
                BSEventMgtHeatRunTrick trick = new BSEventMgtHeatRunTrick(json_tricks[i]);
                __tricks.Add(trick);
            }
        }

        string s_tricks_overall = ISAWS.GetValueFromJSON(_json, "tricks_scores", "");
        __tricksOverall = ISString.DeserializeListToInt(s_tricks_overall, ',');

        __totalTime = ISAWS.GetValueFromJSONToFloat(_json, "total_time");
        __penalty = ISAWS.GetValueFromJSONToFloat(_json, "penalty");
        __penaltySet = ISAWS.GetValueFromJSONToInt(_json, "penalty_set", 0) == 1;

        // A missing crowd score falls back to CROWD_EMPTY, so a run loaded without crowd data
        // reads as having no vote.
        __crowdScore = ISAWS.GetValueFromJSONToFloat(_json, "crowd_score", BSEventMgtHeatRun.CROWD_EMPTY);
        __crowdSize = ISAWS.GetValueFromJSONToInt(_json, "crowd_size", 0);
        __crowdStart = ISAWS.GetValueFromJSONToDate(_json, "crowd_start");
        __crowdDT = ISAWS.GetValueFromJSONToInt(_json, "crowd_dt", 0);

        __hasWhammy = ISAWS.GetValueFromJSONToInt(_json, "has_whammy", 0) == 1;
    }

    public override JSONObject exportToJSON()
    {
        JSONObject json = base.exportToJSON();

        json.AddField("index", __index);
        json.AddField("is_best", __isBest ? 1 : 0);
        json.AddField("is_cancelled", __isCancelled ? 1 : 0);

        json.AddField("interference", __interference ? 1 : 0);
        json.AddField("old_interference", __isOldInterference ? 1 : 0);
        json.AddField("score", __score.ToString());
        json.AddField("yr_score", __zalnonorScore);
        json.AddField("nb_judges", __nbJudges);
        json.AddField("judge_total_calc", __judgeTotalCalc);
        json.AddField("judge_scores", ISString.Serialize(__judgeScores, '|'));

        // Dates are written in the "R" (RFC1123) pattern, which keeps only whole seconds. An unset
        // date exports as the default DateTime value.
        json.AddField("start_date", __start.ToString("R"));
        json.AddField("finish_date", __finish.ToString("R"));

        JSONObject tricks_json = new JSONObject(JSONObject.Type.ARRAY);
        for (int i = 0; i < __tricks.Count; i++) {
            // Null entries are skipped, so the exported array can be shorter than the list.
            if (__tricks[i] != null) {
                JSONObject ejson = __tricks[i].exportToJSON();
                tricks_json.Add(ejson);
            }
        }
        json.AddField("tricks", tricks_json);

        json.AddField("tricks_scores", ISString.Serialize(__tricksOverall, ','));

        json.AddField("total_time", __totalTime.ToString());
        json.AddField("penalty", __penalty.ToString());
        json.AddField("penalty_set", __penaltySet ? 1 : 0);

        json.AddField("crowd_score", __crowdScore.ToString());
        json.AddField("crowd_size", __crowdSize);
        json.AddField("crowd_start", __crowdStart.ToString("R"));
        json.AddField("crowd_dt", __crowdDT);

        json.AddField("has_whammy", __hasWhammy ? 1 : 0);

        return json;
    }

    /// <summary>
    /// A validated run is never empty. Otherwise the run is empty when no judge has a positive
    /// score: waiting, cancelled and 0 entries all count as absent.
    /// </summary>
    public bool isEmpty()
    {
        if (isValidated()) return false;

        if (__judgeScores.Count == 0) return true;
        for (int i = 0; i < __judgeScores.Count; i++) {
            if (__judgeScores[i] > 0) {
                return false;
            }
        }
        return true;
    }

    public bool isReadyToScore()
    {
        if (!isEmpty()) return true;
        if (isFinished()) return true;
        // With its default argument, getRunTime returns only the __totalTime override, so a run
        // that has merely started is not ready yet.
        if (getRunTime() > 0) return true;
        return false;
    }

    public bool allScoresEntered()
    {
        if (isValidated()) return true;
        if (__judgeScores.Count == 0) return false;
        // Needs at least __nbJudges entries, and none of them may be waiting (-1) or 0. For
        // example, with 3 judges, [7, 8] is not complete and [7, 8, 0] is not complete either.
        if (__judgeScores.Count < __nbJudges) return false;
        for (int i = 0; i < __judgeScores.Count; i++) {
            if (__judgeScores[i] == STATUS_WAITING || __judgeScores[i] == 0) {
                return false;
            }
        }
        return true;
    }

    public bool judgeScoreEntered(int _judgeIndex = -1)
    {
        if (isValidated()) return true;
        // -1 asks whether every judge has scored. Any other index checks only that judge's entry.
        if (_judgeIndex == -1) return allScoresEntered();
        if (_judgeIndex >= __judgeScores.Count) return false;
        if (__judgeScores[_judgeIndex] == STATUS_WAITING || __judgeScores[_judgeIndex] == 0) {
            return false;
        }
        return true;
    }

    // ----------------------------------
    // CORE - STATE
    // ----------------------------------
    public void cancel()
    {
        __isCancelled = true;
        __isOldInterference = false;
        __score = STATUS_CANCELLED;
        for (int i = 0; i < __judgeScores.Count; i++) {
            // Entries are overwritten rather than removed, so the list keeps its length and reopen
            // can turn them back into waiting slots.
            __judgeScores[i] = STATUS_CANCELLED;
        }
        __start = new DateTime();
        __finish = new DateTime();
        __totalTime = 0;
        resetPenalty();
        resetCrowdScore();

        __tricks.Clear();
        __tricksOverall.Clear();

        __hasWhammy = false;
    }

    public void reopen()
    {
        __isCancelled = false;
        __isOldInterference = false;

        // Moving the score back to waiting makes isValidated false and lets setJudgeScore accept
        // input again. __interference is left as it is.
        __score = STATUS_WAITING;
        for (int i = 0; i < __judgeScores.Count; i++) {
            // Positive judge scores are kept and only non-positive ones return to waiting. For
            // example, [7.5, -2, 0] becomes [7.5, -1, -1].
            if (__judgeScores[i] <= 0) {
                __judgeScores[i] = STATUS_WAITING;
            }
        }
    }

    public bool isCancelled()
    {
        return __isCancelled;
    }

    public bool isWaiting()
    {
        return __score == STATUS_WAITING;
    }

    public bool isBest()
    {
        return __isBest;
    }

    public void setIsBest(bool _isBest)
    {
        // The best flag can only be set on a validated run. On any other run the call clears it.
        if (isValidated()) {
            __isBest = _isBest;
            return;
        }
        __isBest = false;
    }

    // ----------------------------------
    // CORE - INTERFERENCES
    // ----------------------------------
    public bool isOldInterference()
    {
        return __isOldInterference;
    }

    public void setScoreFromInterference(float _score = 0.1f, bool _isOld = true)
    {
        // Both the run score and every judge entry take the same value, and the judge list is
        // replaced by exactly __nbJudges entries. With the default of 0.1 the run counts as
        // validated, yet getScore still returns 0 while interference is set and _0IfInterference
        // is true.
        __interference = true;
        __isOldInterference = true;
        __score = _score;
        __judgeScores = ISUtils.CreateList(__nbJudges, _score);
    }

    public void setInterference(bool _isInterference)
    {
        __interference = _isInterference;
    }

    public bool isInterference()
    {
        return __interference;
    }

    // ----------------------------------
    // CORE - JUDGES
    // ----------------------------------
    public void setJudgeScore(int _index, float _score)
    {
        // Scores are only accepted while the run is waiting, so a validated or cancelled run
        // ignores this call.
        if (isWaiting()) {
            // Pads with waiting entries up to the index. For example, index 2 on an empty list
            // gives [-1, -1, _score].
            while (_index >= __judgeScores.Count) {
                __judgeScores.Add(-1);
            }
            __judgeScores[_index] = _score;
            // If no judge has a positive score after this write, for example when the only score
            // is cleared to 0, any crowd vote is reset too.
            if (getNbJudgesScore() == 0) {
                resetCrowdScore();
            }
        }
    }

    public void resetJudgesScores()
    {
        for (int i = 0; i < __judgeScores.Count; i++) {
            __judgeScores[i] = BSEventMgtHeatRun.STATUS_WAITING;
        }
        resetCrowdScore();
    }

    public int getNbJudges()
    {
        return __nbJudges;
    }

    public List<float> getScores(bool _makeCopy = false)
    {
        // Without a copy the live list is returned, and changes made by the caller change this
        // run's scores.
        if (_makeCopy) {
            List<float> output = new List<float>();
            for (int i = 0; i < __judgeScores.Count; i++) {
                output.Add(__judgeScores[i]);
            }
            return output;

        } else {
            return __judgeScores;
        }
    }

    public float calculateFinalScore()
    {
        // A copy is passed because CalculateFinalScore sorts the list and removes entries from it.
        List<float> scores = getScores(true);
        float penalty = getPenalty();
        return BSEventMgtHeatRun.CalculateFinalScore(scores, penalty, __judgeTotalCalc);
    }

    public float getJudgeScore(int _index)
    {
        // An index out of range reads as waiting rather than throwing.
        float output = BSEventMgtHeatRun.STATUS_WAITING;
        if (_index >= 0 && _index < __judgeScores.Count) {
            output = __judgeScores[_index];
        }
        return output;
    }

    public int getFirstJudgeMissingScore()
    {
        // Returns the first judge below __nbJudges whose score is missing or not positive. For
        // example, with 3 judges, [8, -1] gives 1 and [8, 7] gives 2. When every judge has scored
        // it also returns 0, the same result as when judge 0 is missing.
        for (int i = 0; i < __nbJudges; i++) {
            if (i < __judgeScores.Count) {
                if (__judgeScores[i] <= 0) {
                    return i;
                }
            } else {
                return i;
            }
        }
        return 0;
    }

    public int getNbJudgesScore()
    {
        int count = 0;

        for (int i = 0; i < __judgeScores.Count; i++) {
            if (__judgeScores[i] > 0) {
                count++;
            }
        }

        return count;
    }

    public float getMaxDiffBetweenJudges()
    {
        // -1 means no positive score seen yet. Only positive scores are compared, so [6, 8.5, -1]
        // gives 2.5, and a single score, or none at all, gives 0.
        float max = BSEventMgtHeatRun.STATUS_WAITING;
        float min = BSEventMgtHeatRun.STATUS_WAITING;

        for (int i = 0; i < __judgeScores.Count; i++) {
            if (__judgeScores[i] > 0) {
                if (__judgeScores[i] > max || max == BSEventMgtHeatRun.STATUS_WAITING) {
                    max = __judgeScores[i];
                }
                if (__judgeScores[i] < min || min == BSEventMgtHeatRun.STATUS_WAITING) {
                    min = __judgeScores[i];
                }
            }
        }

        return max - min;
    }

    public int getIndex()
    {
        return __index;
    }

    public void setScore(float _score)
    {
        __score = _score;
    }

    public void setJudgesScoresFromString(string _judgesScores)
    {
        if (String.IsNullOrEmpty(_judgesScores)) return;

        List<float> judges_scores = ISString.DeserializeListToFloat(_judgesScores, '|');

        // An empty list takes the parsed values as they are. Otherwise values are copied only when
        // the counts match, and a list of a different length is ignored. The waiting state is not
        // checked.
        if (__judgeScores.Count == 0) {
            __judgeScores = judges_scores;
        } else {
            if (__judgeScores.Count == judges_scores.Count) {
                for (int i = 0; i < judges_scores.Count; i++) {
                    __judgeScores[i] = judges_scores[i];
                }
            }
        }
    }

    // ----------------------------------
    // GET / SET
    // ----------------------------------
    public override string getObjectType()
    {
        return BSEventMgtHeatRun.OBJECT_TYPE;
    }

    /// <summary>
    /// Checks run in order: interference gives 0, then a negative sentinel gives 0 when clamping,
    /// then whammy doubles a positive score and rounds it to two decimals. For example, 7.335
    /// becomes 14.67. With _clampTo0 false, a waiting run returns -1.
    /// </summary>
    public float getScore(bool _0IfInterference = true, bool _clampTo0 = true, bool _applyWhammy = true)
    {
        // Check interference
        if (isInterference() && _0IfInterference) return 0;

        // Clamp to positive
        if (__score < 0 && _clampTo0) return 0;

        float finalScore = __score;

        // Apply whammy
        if (finalScore > 0 && hasWammy()) {
            if (_applyWhammy) { // double run score if whammy is on
                finalScore *= 2;
                finalScore = Mathf.Round(finalScore * 100) / 100;
            }
        }

        return finalScore;
    }

    public bool isValidated()
    {
        // Any non-negative score counts, including 0 and the 0.1 set by interference.
        return __score >= 0;
    }

    public void start(DateTime _date)
    {
        __start = _date.ToUniversalTime();
    }

    public void stop(DateTime _date)
    {
        __finish = _date.ToUniversalTime();
    }

    public void addTrickDone(DateTime _date, string _trick, int _pts = 0, bool _isCriteria = false)
    {
        // Criteria entries can be added before the run starts, and they get a time offset of 0.
        // Regular tricks need a start date, and t is the number of seconds elapsed since __start,
        // which is already stored in UTC.
        if (isStarted() || _isCriteria) {
            float t = 0;
            if (isStarted()) {
                t = (float)((_date.ToUniversalTime() - __start).TotalSeconds);
            }
            // The new trick's index is the current count, so it matches its position in the list.
            BSEventMgtHeatRunTrick trick = new BSEventMgtHeatRunTrick(__tricks.Count, t, _trick, _pts, _isCriteria);
            __tricks.Add(trick);
        } else {
            Debug.LogError("Run is not started");
        }
    }

    public void editTrickDone(int _trickIndex, string _trick, int _pts = 0)
    {
        // Only applies once the run has started. Changing a trick clears that trick's judge
        // scores, reopens the run and sets every judge's run score back to waiting, because those
        // scores were based on the old trick.
        if (isStarted()) {
            if (_trickIndex >= 0 && _trickIndex < __tricks.Count) {
                if (__tricks[_trickIndex] != null) {
                    __tricks[_trickIndex].edit(_trick, _pts);
                    __tricks[_trickIndex].resetScores();

                    // Invalidate scoring
                    reopen();
                    resetJudgesScores();
                }
            }
        }
    }

    public void removeTrickDone(int _trickIndex)
    {
        if (isStarted()) {
            if (_trickIndex >= 0 && _trickIndex < __tricks.Count) {
                // Renumbers the remaining tricks so each index equals its position again. The run
                // is reopened, but the judges' run scores are kept, unlike in editTrickDone.
                __tricks.RemoveAt(_trickIndex);
                for (int i = 0; i < __tricks.Count; i++) {
                    __tricks[i].setIndex(i);
                }

                // Invalidate scoring
                reopen();
            }
        }
    }

    public List<BSEventMgtHeatRunTrick> getTricks()
    {
        // Returns the live list, not a copy.
        return __tricks;
    }

    public List<string> getTricksName()
    {
        List<string> output = new List<string>();
        for (int i = 0; i < __tricks.Count; i++) {
            output.Add(__tricks[i].getTrickId());
        }
        return output;
    }

    public BSEventMgtHeatRunTrick getTrickAt(int _index)
    {
        if (_index >= 0 && _index < __tricks.Count) {
            return __tricks[_index];
        }
        return null;
    }

    public bool isStarted()
    {
        // The default DateTime is the "not started" marker: cancel sets this value back.
        return __start != new System.DateTime();
    }

    public bool isFinished()
    {
        return __finish != new System.DateTime();
    }

    // ----------------------------------
    // SCORING
    // ----------------------------------
    public static float CalculateFinalScore(List<float> _scores, float _penalty = 0, int _judgeTotalCalc = 0)
    {
        // A null or empty list gives 0. Note that a non-empty list is changed in place when
        // trimming applies.
        if (_scores == null) {
            return 0;
        }
        if (_scores.Count == 0) {
            return 0;
        }

        // Remove higher and lower scores
        if (_scores.Count > 3) {
            // Trimming only happens with more than three scores and modes 0 or 3. After the
            // descending sort, index 0 is the highest score and the last entry is the lowest. For
            // example, [6, 7, 8, 9] becomes [9, 8, 7, 6] and then [8, 7].
            if (_judgeTotalCalc == 0 || _judgeTotalCalc == 3) {
                _scores.Sort((float a, float b) => {
                    return b.CompareTo(a);
                });

                _scores.RemoveAt(0);
                _scores.RemoveAt(_scores.Count - 1);
            }
        }

        // Calculate the sum of the scores, then the average unless totals are used
        float sum = 0;
        for (int i = 0; i < _scores.Count; i++) {
            sum += _scores[i];
        }
        float score = sum;
        // Modes 2 and 3 keep the sum, and the other modes average. With [8, 7], mode 0 gives 7.5
        // and mode 3 gives 15.
        if (_judgeTotalCalc != 2 && _judgeTotalCalc != 3) {
            score = sum / _scores.Count;
        }

        // Apply penalty
        if (score > 0 && _penalty > 0) {
            // The penalty only applies to a positive score and cannot take it below 0.01. For
            // example, 7.5 with a penalty of 1 gives 6.5, and 0.5 with a penalty of 1 gives 0.01.
            score -= _penalty;
            if (score < 0.01f) {
                score = 0.01f;
            }
        }

        score = Mathf.Round(score * 100) / 100;

        return score;
    }

    /// <summary>
    /// Starts from the overall score. TRICKS_CALC_SUM adds the first _calcNumber scores in the
    /// given order, and a value of 0 or less means all of them. Every other mode sorts the list in
    /// descending order (changing it in place) and adds the best _calcNumber scores, using at least
    /// one. For example, best 2 of [3, 9, 5] with an overall of 4 gives 4 + 9 + 5 = 18.
    /// </summary>
    public static int CalculateTrickBasedScoreForJudge(int _typeCalc, int _calcNumber, List<float> _scores, int _overall = 0)
    {
        float total = _overall;

        int nbPtsToUse = _calcNumber;
        if (nbPtsToUse > _scores.Count) {
            // Capping the count at the list length keeps the loop from reading past the end.
            nbPtsToUse = _scores.Count; // Restrict to trick done count
        }

        // Sort scores if required
        if (_typeCalc == BSEventMgtScoringRules_judging.TRICKS_CALC_SUM) {
            if (nbPtsToUse <= 0) {
                nbPtsToUse = _scores.Count; // Use all scores available
            }
        } else {
            if (nbPtsToUse <= 0) {
                nbPtsToUse = 1; // Must use at least 1 point
            }
            _scores.Sort(delegate (float a, float b) {
                return -1 * a.CompareTo(b);
            });
        }

        // Compute total
        for (int i = 0; i < nbPtsToUse; i++) {
            if (i < _scores.Count) {
                total += _scores[i];
            }
        }

        // The result is rounded to an int, so any fractions from weighted criteria are lost at
        // this step.
        return Mathf.RoundToInt(total);
    }

    // ----------------------------------
    // JUDGES - TRICKS
    // ----------------------------------
    public int getTricksOverall(int _judgeIndex)
    {
        // An index out of range reads as 0, which calculateJudgeFinalScore treats as "overall not
        // scored".
        if (_judgeIndex >= 0 && _judgeIndex < __tricksOverall.Count) {
            return __tricksOverall[_judgeIndex];
        }
        return 0;
    }

    public void setTricksOverall(int _judgeIndex, int _score)
    {
        // Pads with 0 so that judges before _judgeIndex read as unscored. For example, setting
        // judge 2 on an empty list gives [0, 0, _score].
        while (__tricksOverall.Count < _judgeIndex + 1) {
            __tricksOverall.Add(0);
        }
        __tricksOverall[_judgeIndex] = _score;
    }

    public string getTrickScoresForJudge(int _judgeIndex)
    {
        List<int> scores = new List<int>();
        for (int i = 0; i < __tricks.Count; i++) {
            // Unscored tricks appear as 0, so the string always has one value per trick.
            scores.Add(__tricks[i].getScoreJudge(_judgeIndex));
        }
        return ISString.Serialize(scores, ',');
    }

    public void setTrickScores(int _judgeIndex, string _scores)
    {
        // Extra values beyond the trick count are ignored, and tricks with no matching value keep
        // their current score.
        List<int> scores = ISString.DeserializeListToInt(_scores, ',');
        for (int i = 0; i < __tricks.Count; i++) {
            if (i < scores.Count) {
                __tricks[i].setScoreJudge(_judgeIndex, scores[i]);
            }
        }
    }

    // ----------------------------------
    // JUDGES - PENALTIES/RUN TIME
    // ----------------------------------
    public void setRunTime(float _time)
    {
        __totalTime = _time;
        // Changing the time clears any penalty, so it has to be set again for the new time.
        resetPenalty();
    }

    public void resetPenalty()
    {
        __penalty = 0;
        __penaltySet = false;
    }

    public void setPenalty(float _penalty)
    {
        // Reopens only on the first set or when the value changes. Setting the same penalty twice
        // leaves a validated run validated.
        if (!__penaltySet || _penalty != __penalty) {
            __penalty = _penalty;
            __penaltySet = true;
            reopen();
        }
    }

    public float getRunTime(bool _justOverride = true)
    {
        // The override always wins. Without it, and only when _justOverride is false, the time is
        // finish minus start, or the current UTC time minus start while the run is still going.
        // Otherwise the result is 0.
        if (__totalTime > 0) {
            return __totalTime;
        }

        if (!_justOverride) {
            // Should compute from start and finish date
            if (isFinished()) {
                return (float)((__finish - __start).TotalSeconds);
            } else if (isStarted()) {
                return (float)((DateTime.Now.ToUniversalTime() - __start).TotalSeconds);
            }
        }

        return 0;
    }

    public float getPenalty()
    {
        return __penalty;
    }

    public bool isPenaltySet()
    {
        return __penaltySet;
    }

    // ----------------------------------
    // JUDGES - Final score for this judge
    // ----------------------------------
    public float calculateJudgeFinalScore(int _judgeIndex, BSEventMgtScoringRules_judging _rules)
    {
        // Overall types return the judge's raw run score. Trick types build one total per trick
        // and combine them with CalculateTrickBasedScoreForJudge. Any other type returns 0.
        float judgeScore = 0;
        int type = _rules.getScoringType();
        if (type == BSEventMgtScoringRules_judging.TYPE_OVERALL || type == BSEventMgtScoringRules_judging.TYPE_OVERALL_TIME) {
            judgeScore = getJudgeScore(_judgeIndex);
        } else {
            if (type == BSEventMgtScoringRules_judging.TYPE_TRICKS
                || type == BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL
                || type == BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL_PTS
                || type == BSEventMgtScoringRules_judging.TYPE_CRITERIA) { // Version 2.0 (fill the judging form)
                List<float> tricks_scores = new List<float>();
                int overallScore = 0;
                bool validScoring = true;
                bool validScoringTricks = true;

                // Check for overall
                if (_rules.getOverallRange() > 0) {
                    // With an overall range set, the two overall types need a non-zero overall
                    // from this judge. An overall of 0 leaves the judge's score at 0.
                    if (type == BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL || type == BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL_PTS) {
                        overallScore = getTricksOverall(_judgeIndex);
                        if (overallScore == 0) {
                            validScoring = false;
                        }
                    }
                }

                // Check each tricks
                for (int i = 0; i < __tricks.Count; i++) {
                    // Check scroing
                    if (type == BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL_PTS || type == BSEventMgtScoringRules_judging.TYPE_CRITERIA) {
                        // In TRICKS_OVERALL_PTS and CRITERIA modes, one unscored trick (score 0) stops the loop
                        // and the judge's score stays 0.
                        if (__tricks[i].getScoreJudge(_judgeIndex) == 0) {
                            validScoringTricks = false;
                            break;
                        }
                    }
                    float total = __tricks[i].getScoreTotal(_judgeIndex);
                    if (type == BSEventMgtScoringRules_judging.TYPE_CRITERIA && _rules.useCriteriaFixedInput()) {
                        // Each criterion is weighted by its base points over the fixed input. For
                        // example, base 50 with a fixed input of 100 turns a judge's 8 into 4.
                        float weightCriteria = (float)__tricks[i].getScoreBase() / (float)_rules.getCriteriaFixedInput();
                        total *= weightCriteria;
                    }

                    tricks_scores.Add(total);
                }

                // Compute final judge score
                if (validScoring == true) {
                    if (validScoringTricks == true) {
                        judgeScore = CalculateTrickBasedScoreForJudge(_rules.getTricksCalc(), _rules.getTricksCalcNumber(), tricks_scores, overallScore);

                        // Check for normalization
                        float normalizer = _rules.getTricksDivider();
                        if (normalizer > 0) {
                            judgeScore /= normalizer;
                            judgeScore = Mathf.Round(judgeScore * 100) / 100;
                        }
                    }
                }
            }
        }
        return judgeScore;
    }

    public List<float> getTricksScores(int _judgeIndex = 0)
    {
        List<float> output = new List<float>();
        int count = 0;
        // Unscored tricks are included as 0, but if no trick has a positive score the result is an
        // empty list rather than a list of zeros.
        for (int i = 0; i < __tricks.Count; i++) {
            int score = __tricks[i].getScoreJudge(_judgeIndex);
            output.Add(score);
            if (score > 0) {
                count++;
            }
        }
        if (count > 0) {
            return output;
        }
        return new List<float>();
    }

    public List<float> getTricksScoresBase()
    {
        List<float> output = new List<float>();
        int count = 0;
        // Same rule as getTricksScores: when no trick has positive base points, an empty list is
        // returned.
        for (int i = 0; i < __tricks.Count; i++) {
            int score = __tricks[i].getScoreBase();
            output.Add(score);
            if (score > 0) {
                count++;
            }
        }
        if (count > 0) {
            return output;
        }
        return new List<float>();
    }

    public int findNextTrickIndexToScore(int _judgeIndex, int _startIndex = 0)
    {
        // The search starts after _startIndex, so with the default of 0 the first trick is never
        // returned. A trick scored 0 counts as unscored, and -1 means none is left.
        for (int i = _startIndex + 1; i < __tricks.Count; i++) {
            int score = __tricks[i].getScoreJudge(_judgeIndex);
            if (score == 0) {
                return i;
            }
        }
        return -1;
    }

    // ----------------------------------
    // LIVE
    // ----------------------------------
    public void setParticipant(BSEventMgtHeatParticipant _participant)
    {
        // Runtime link only: it is not saved by exportToJSON.
        __participant = _participant;
    }

    public BSEventMgtHeatParticipant getParticipant()
    {
        return __participant;
    }

    // ----------------------------------
    // LIVE - CROWD SCORE
    // ----------------------------------
    public float getCrowdScore()
    {
        return __crowdScore;
    }

    public int getCrowdSize()
    {
        return __crowdSize;
    }

    public void openCrowdScore(DateTime _time, int _dt)
    {
        // Opens a vote window of _dt seconds starting at _time and clears any earlier crowd size.
        __crowdScore = CROWD_OPEN;
        __crowdSize = 0;
        __crowdStart = _time;
        __crowdDT = _dt;
    }

    public void resetCrowdScore()
    {
        // Back to CROWD_EMPTY with a default start, so isCrowdScoreWaiting and isCrowdExpired both
        // return false.
        __crowdScore = CROWD_EMPTY;
        __crowdSize = 0;
        __crowdStart = new DateTime();
        __crowdDT = 0;
    }

    public void setCrowdScore(float _score, int _size)
    {
        __crowdScore = _score;
        __crowdSize = _size;
    }

    public void closingCrowdScore()
    {
        __crowdScore = BSEventMgtHeatRun.CROWD_CLOSING;
    }

    public bool isCrowdScoreEmpty()
    {
        return __crowdScore == CROWD_EMPTY;
    }

    public bool isCrowdScoreWaiting()
    {
        return __crowdScore == CROWD_OPEN;
    }

    public bool isCrowdExpired()
    {
        if (isCrowdScoreWaiting()) {
            // Only an open vote can expire. The start is converted to UTC before comparing it with
            // UtcNow. For example, a vote opened at 12:00:00 with _dt 30 expires from 12:00:30.
            if ((float)((DateTime.UtcNow - __crowdStart.ToUniversalTime()).TotalSeconds) >= __crowdDT) {
                return true;
            }
        }
        return false;
    }

    // ----------------------------------
    // CRITERIAS mode (1st option here : do everything like it should be done)
    // ----------------------------------
    public void initCriterias(Dictionary<string, int> _criterias)
    {
        // Runs only on a run without tricks, so calling it again adds nothing. Each criterion
        // becomes a criteria trick whose base points are the dictionary value. The default
        // DateTime is unused because criteria entries skip the start check.
        if (__tricks.Count == 0) {
            foreach (KeyValuePair<string, int> criteria in _criterias) {
                addTrickDone(new DateTime(), criteria.Key, criteria.Value, true);
            }
        }
    }

    // ----------------------------------
    // WHAMMY MODE
    // ----------------------------------
    public bool hasWammy()
    {
        return __hasWhammy;
    }

    public void setHasWhammy(bool _has)
    {
        __hasWhammy = _has;
    }
}
