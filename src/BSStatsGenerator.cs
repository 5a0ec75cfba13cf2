using System.Collections.Generic;
using UnityEngine;

public class BSStatsGenerator
{
    /// <summary>
    /// Single value
    /// </summary>
    public const string STAT_TYPE_SINGLE = "single";
    /// <summary>
    /// Double value
    /// </summary>
    public const string STAT_TYPE_DOUBLE = "double";
    /// <summary>
    /// Percentage with detail
    /// </summary>
    public const string STAT_TYPE_DOUBLE_P = "double_p";
    /// <summary>
    /// Percentage (double_p but in %)
    /// </summary>
    public const string STAT_TYPE_DOUBLE_P100 = "double_p100";
    /// <summary>
    /// Returns percentage of scoring from rivals
    /// </summary>
    public const string STAT_TYPE_DOUBLE_PV = "double_pv";

    /// <summary>
    /// Custom calculations.
    /// </summary>
    public const string STAT_TYPE_CUSTOM = "custom";

    /// <summary>
    /// Key values when accessing the dictionary and we divide keys with
    /// </summary>
    public const char STATS_FIELD_DIVIDE = '/';

    /// <summary>
    /// Rank place of a player
    /// </summary>
    public const string STATS_FIELD_RANK = "rank";

    /// <summary>
    /// Points this user has scored
    /// </summary>
    public const string STATS_FIELD_PTS = "pts";

    /// <summary>
    /// Points scored against this user
    /// </summary>
    public const string STATS_FIELD_PTS_ALLOWED = "pts_allowed";

    /// <summary>
    /// Input level used when telling what input level we used
    /// </summary>
    public const string STATS_FIELD_INPUT_LEVEL = "input_level";


    /// <summary>
    /// Generate statistics for a particular participant in a particular heat.
    /// </summary>
    public static Dictionary<string, float> GenerateStats(BSApp.Sport _sport, int _index, List<BSEventMgtHeatParticipant> _participants, bool _individual = false, int _inputLevel = 0)
    {
        Dictionary<string, float> stats = new Dictionary<string, float>();
        if (!_participants[_index].isBvaldaDorEmpty())
        {
            if (!stats.ContainsKey(STATS_FIELD_INPUT_LEVEL))
            {
                stats.Add(STATS_FIELD_INPUT_LEVEL, _inputLevel);
            }

            BSEventMgtHeatParticipant_bvaldador opponent = null;
            // Only two participants are paired: index 0 maps to 1 and 1 to 0. Any other index
            // gives a negative or unrelated oppIndex, and a negative one fails on the indexer.
            int oppIndex = 1 - _index; //getting to other participant between wave (0) and opponent (1)
            if (oppIndex < _participants.Count && _participants[oppIndex] != null && !_participants[oppIndex].isUserEmpty())
            {
                opponent = _participants[oppIndex].getBvaldaDor();
            }

            // Heats with no opponent still get the participant's own stats, just without the
            // opponent-play entries.
            GenerateStats_ballsport(ref stats, _sport, _participants[_index].getBvaldaDor(), opponent, _individual);
        }
        return stats;
    } // GenerateStats

    public static Dictionary<string, string> GenerateStatsToString(BSApp.Sport _sport, int _index, List<BSEventMgtHeatParticipant> _participants, bool _individual = false, int _inputLevel = 0)
    {
        Dictionary<string, float> stats = GenerateStats(_sport, _index, _participants, _individual, _inputLevel);
        Dictionary<string, string> toString = new Dictionary<string, string>();        
        foreach (var item in stats)
        {
            toString.Add(item.Key, item.Value.ToString());
        } // foreach

        return toString;
    } // GenerateStatsToString

    /// <summary>
    /// Generate statistics for a particular participant in a particular heat.
    /// </summary>
    protected static void GenerateStats_ballsport(ref Dictionary<string, float> _stats, BSApp.Sport _sport, BSEventMgtHeatParticipant_bvaldador _participant, BSEventMgtHeatParticipant_bvaldador _opponent, bool _individual = false)
    {
        // Add, not increment: this must run first on a fresh dictionary, or a second call throws
        // on the duplicate key.
        _stats.Add(STATS_FIELD_PTS_ALLOWED, _participant.getScoreOpponent());

        List<BSEventMgtHeatPlay> plays = _participant.getAllPlays();
        for (int i = 0; i < plays.Count; i++)
        {
            BSStatsPageFactoryData.ProcessPlayForStats(ref _stats, plays[i], _individual);
        }

        if (_opponent != null)
        {
            List<BSEventMgtHeatPlay> oppplays = _opponent.getAllPlays();
            for (int i = 0; i < oppplays.Count; i++)
            {
                BSStatsPageFactoryData.ProcessPlayForStats_opponent(ref _stats, oppplays[i], _individual);
            }
        }
    } // GenerateStats_ballsport

    /// <summary>
    /// Increment a key /_incrementvalue option/ in the stats dictionary.
    /// </summary>
    public static void IncStat(ref Dictionary<string, float> _stats, bool _isIndividual, BSEventMgtHeatPlay _play, string _key, string _keyFilterValue, int _keyFilterInput, int _playerIndex,  float _incrementValue, int _incrementValueInput)
    {
        string key = _key;
        // An explicit filter value takes priority over the one read from the play's additional
        // input; e.g. key "goal" with value "left" becomes "goal_left".
        if (!ISString.IsEmpty(_keyFilterValue))
        {
            key += "_" + _keyFilterValue;
        }
        else if (_keyFilterInput > 0)
        {
            string inputValue = _play.getAdditionalValue(_keyFilterInput);
            if (!ISString.IsEmpty(inputValue))
            {
                key += "_" + inputValue;
            }
        }

        string idPlayer = _play.getPlayerId(_playerIndex, false);
        float incrementValue = _incrementValue;
        if (_incrementValueInput > 0)
        {
            // When set, the increment comes from the play's input field, and a non-numeric input
            // gives ParseFloat's fallback.
            incrementValue = ISString.ParseFloat(_play.getAdditionalValue(_incrementValueInput));
        }

        IncrementStat(ref _stats, key, _isIndividual, idPlayer, incrementValue);
    } // IncStat


    /// <summary>
    /// Increment a key /_value option/ in the stats dictionary.
    /// </summary>
    protected static void IncrementStat(ref Dictionary<string, float> _stats, string _key, bool _isIndividual = false, string _idPlayer = "", float _value = 1)
    {
        // Individual stats get a per-player suffix, e.g. "goal:<player id>"; ids without "player:"
        // are counted on the team key.
        if (_isIndividual && _idPlayer.Contains("player:"))
        {
            _key += ":" + BSEventMgtHeatPlay.ExtractPlayerId(_idPlayer);            
        }
        
        if (_stats.ContainsKey(_key))
        {
            _stats[_key] += _value;
        }
        else
        {
            _stats.Add(_key, _value);
        }
    } // IncrementStat

    /// <summary>
    /// Returns a value for the particular key.
    /// </summary>
    public static float GetStat(Dictionary<string, float> _stats, string _key, float _default = 0)
    {
        if (_stats.ContainsKey(_key))
        {
            return _stats[_key];
        }
        else
            return _default;
    } // GetStat

    /// <summary>
    /// Format a percentage value.
    /// </summary>
    public static string GetPercentage(Dictionary<string, float> _stats, string _key1, string _key2)
    {
        float v1 = GetStat(_stats, _key1);
        float v2 = GetStat(_stats, _key2);
        // A zero denominator shows 0% instead of dividing by zero; e.g. 3 of 4 gives "3/4 (75%)".
        float percent = v2 == 0 ? 0 : v1 / v2 * 100;
        return v1.ToString("0") + "/" + v2.ToString("0") + " (" + percent.ToString("0") + "%)";
    } // GetPercentage

    /// <summary>
    /// Calculates a stat to be displayed - has its own type.
    /// </summary>
    public static void CalculateStat(Dictionary<string, float> _stats, string _type, string _field1, string _field2, ref string _scoreStr, ref float _score, string _playerSuffix = "")
    {        
        float value1 = BSStatsGenerator.GetStat(_stats, _field1 + _playerSuffix, 0);
        float value2 = BSStatsGenerator.GetStat(_stats, _field2 + _playerSuffix, 0);
        // Only the rank field gets win/loss wording; the player suffix isn't taken into account
        // for this check.
        bool value1IsRank = _field1 == BSStatsGenerator.STATS_FIELD_RANK;           
        CalculateStatFromValues(_type, value1, value2, ref _scoreStr, ref _score, value1IsRank);
    } // CalculateStat

    /// <summary>
    /// Calculates a stat from given values.
    /// </summary>
    public static void CalculateStatFromValues(string _type, float _value1, float _value2, ref string _scoreStr, ref float _score, bool _value1IsRank = false)
    {        
        string scoreStr = "";
        float score = -1;
        if (_type == STAT_TYPE_CUSTOM)
        {
            score = _value1;
            if (_value1IsRank)
            {
                // Rank 1 reads as a win and any other rank as a loss; score is then set to 0, so
                // it doesn't sort by rank.
                if (score == 1)
                {
                    scoreStr = ISLocalization.Localize("stats_field_value_win");
                }
                else
                {
                    scoreStr = ISLocalization.Localize("stats_field_value_loss");
                }

                score = 0;
            }
        }
        else if (_type == STAT_TYPE_SINGLE)
        {
            score = _value1;
            scoreStr = score.ToString("0.#");
        }
        else
        {
            float _v1 = _value1;
            float _v2 = _value2;
            if (_type == STAT_TYPE_DOUBLE)
            {
                scoreStr = _v1.ToString() + "/" + _v2.ToString();
                // Sorts by the second value only, the first is just displayed.
                score = _v2;
            }
            else if (_type == STAT_TYPE_DOUBLE_P || _type == STAT_TYPE_DOUBLE_P100)
            {
                if (_v2 > 0)
                {
                    score = _v1 / _v2;
                    if (_type == STAT_TYPE_DOUBLE_P)
                    {
                        // Format ".000" drops the leading zero, e.g. 3/4 shows ".750".
                        scoreStr = score.ToString(".000");
                    }
                    else
                    {
                        scoreStr = (score * 100).ToString("0.#") + "%";
                    }
                }
                else
                {
                    // Score stays -1 when there is no denominator, so these rows sort below any
                    // real ratio.
                    scoreStr = "-";
                }
            }
            else
            {
                // Covers double_pv and any unknown type: "v1/v2 (pct%)", e.g. 3/4 gives "3/4
                // (75%)"; with no denominator the score is 0, not -1.
                scoreStr = _v1.ToString() + "/" + _v2.ToString();
                if (_v2 > 0)
                {
                    score = _v1 / _v2;
                    scoreStr += " (" + (score * 100).ToString("0") + "%)";
                }
                else
                    score = 0;


            }
        }

        _scoreStr = scoreStr;
        _score = score;
    } // CalculateStatFromValues
} // BSStatsGenerator
