/*
 * Parses a JSON report into a header (data type, user id, team flag, sport) and an ordered list of
 * rows, then answers aggregate queries over those rows. Every query reads a named field from each
 * row's string-keyed data log through the row's toFloat, toInt or toString accessors, so the rows
 * must first be loaded through initFromJSON or the JSON constructor. Counting and averaging
 * helpers return 0 when no row qualifies. getRivalries tallies wins, losses and ties against each
 * other participant. fillColumns builds table columns of formatted cells with a best-row flag,
 * plus optional total and average cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BSStatsDataLogReport
{
    /// <summary>
    /// Keys looked up in each row's data log; a column whose stat key equals the rank key gets the
    /// win/loss treatment in fillColumns.
    /// </summary>
    public const string EVENT_RESULT_FIELD_RANK				= "rank";
    public const string EVENT_RESULT_FIELD_PRIZEMONEY		= "prize_money";
    public const string EVENT_RESULT_FIELD_NB_PARTICIPANTS	= "nb_participants";
    public const string EVENT_RESULT_FIELD_FLAWLESS			= "flawless";
    public const string EVENT_RESULT_FIELD_ROUND			= "round_id";

    /// <summary>
    /// The runs key holds '|'-separated run entries in a row's data log, and the shot prefix
    /// selects the entries that getHeatRuns_shots reads.
    /// </summary>
    public const string HEAT_RESULT_RUNS					= "runs";
    public const string HEAT_RESULT_RUNS_PREFIX_SHOT		= "shot";


    protected BSDataLog.DataType                         __type;
    protected string                                     __userId;
    protected bool                                       __userIsTeam;

    protected BSApp.Sport                                 __sportId;

    protected List<BSStatsDataLogReportRow>				__rows = new List<BSStatsDataLogReportRow>();

    // -------------------------------------------------------
    // constructor
    // -------------------------------------------------------
    public BSStatsDataLogReport()
    {
    }

    public BSStatsDataLogReport( JSONObject _json )
    {
        initFromJSON( _json );
    }

    // -------------------------------------------------------
    // initFromJSON
    // -------------------------------------------------------
    public void initFromJSON( JSONObject _json )
    {
        // Missing keys fall back to an empty string, which is passed to the enum converters as is;
        // the team flag is true only when user_is_team equals 1.
        __type     = BSDataLog.StringToDataType(                      ISAWS.GetValueFromJSON( _json, "data_type", "" ));
        __userId   =                                                  ISAWS.GetValueFromJSON( _json, "user_id", "" );
        __userIsTeam = ( ISAWS.GetValueFromJSONToInt( _json, "user_is_team", 0 ) == 1 );

        __sportId   = BSApp.StringToSport(                            ISAWS.GetValueFromJSON( _json, "sport_id", "" ));
        
        // Clearing first makes a repeated initFromJSON replace the rows instead of appending to
        // them.
        __rows.Clear();

        if( _json.HasField( "content" ))
        {
            // If content is absent or its list is null, the report keeps no rows and isEmpty
            // returns true.
            List<JSONObject> rowsJSON = _json.GetField("content").list;

            if( rowsJSON != null )
            {
                for( int i = 0; i < rowsJSON.Count; i ++ )
                {
                    // Each content element becomes one row in JSON order; that index is the row
                    // order used by getRowNames and fillColumns.
                    BSStatsDataLogReportRow row = new BSStatsDataLogReportRow( rowsJSON[ i ] );
                    __rows.Add( row );
                }
            }
        }
    }

    // -------------------------------------------------------
    // getObjectNames
    // -------------------------------------------------------
    public List<string> getObjectNames()
    {
        // Concatenates the "user:" keys of every result, row by row; the same user appearing in
        // several rows is listed each time.
        List<string> objects = new List<string>();

        for( int i = 0; i < __rows.Count; i++ )
        {
            objects.AddRange( __rows[ i ].getObjectNames() );
        }
        return objects;
    }

    // -------------------------------------------------------
    // getRowNames
    public List<string> getRowNames(bool _addTotal = false, bool _addAvg = false, bool _buildComplete = false)
    {
        // Builds one label per row in row order, then the total and average keys, matching the
        // order in which fillColumns appends its cells, so the lists line up when both calls get
        // the same flags. _buildComplete picks the "A VS B" form; otherwise the label is the first
        // opponent who is not __userId.
        List<string> rowNames = new List<string>();

        for( int i = 0; i < __rows.Count; i++ )
        {
            string rowName = (_buildComplete) ?
                             __rows[ i ].buildCompleteName() :
                             __rows[ i ].buildNameFromOpponents( __userId );
            rowNames.Add( rowName );
        }

        if(_addTotal)
        {
            rowNames.Add("stats_row_name_total");
        }
        if(_addAvg)
        {
            rowNames.Add("stats_row_name_avg");
        }


        return rowNames;
    }

    public BSApp.Sport getSport()
    {
        return __sportId;
    }

    public string getUserId()
    {
        return __userId;
    }

    public bool getUserIsTeam()
    {
        return __userIsTeam;
    }

    public BSDataLog.DataType getType()
    {
        return __type;
    }

    public bool isEmpty()
    {
        return (__rows.Count == 0);
    }

    public int countRows()
    {
        return __rows.Count;
    }

    /// <summary>
    /// Rows lacking _field read as 0 through toInt's default, so a _value of 0 also counts the rows
    /// that miss the field.
    /// </summary>
    public int countIfEquals( string _field, int _value )
    {
        int count = 0;

        for( int i = 0; i < __rows.Count; i++ )
        {
            if( __rows[ i ].toInt(_field) == _value )
            {
                count ++;
            }
        }

        return count;
    }

    /// <summary>
    /// Missing fields read as 0 and are therefore counted only when _value is negative.
    /// </summary>
    public int countIfMoreThan( string _field, int _value )
    {
        int count = 0;

        for( int i = 0; i < __rows.Count; i++ )
        {
            if( __rows[ i ].toInt(_field)  > _value )
            {
                count ++;
            }
        }

        return count;
    }

    /// <summary>
    /// Missing fields read as an empty string, so comparing with "" counts them.
    /// </summary>
    public int countIfEquals( string _field, string _value )
    {
        int count = 0;

        for( int i = 0; i < __rows.Count; i++ )
        {
            if( __rows[ i ].toString(_field)  == _value )
            {
                count ++;
            }
        }

        return count;
    }

    /// <summary>
    /// Missing fields read as an empty string and are counted unless _options contains "".
    /// </summary>
    public int countIfNotIn( string _field, List<string> _options )
    {
        int count = 0;

        for( int i = 0; i < __rows.Count; i++ )
        {
            string value = __rows[ i ].toString(_field);

            if( !_options.Contains( value ) )
            {
                count ++;
            }
        }

        return count;
    }

    /// <summary>
    /// A default of -10000 separates missing fields from real values, so those rows are left out of
    /// both total and count; for example 3, missing and 5 average to 4.
    /// </summary>
    public float avg( string _field )
    {
        float total = 0;
        float count = 0;

        for( int i = 0; i < __rows.Count; i++ )
        {
            float v = __rows[i].toFloat( _field, -10000 );
            if(v == -10000)
            {
                continue;
            }

            total += v;
            count += 1;
        }

        // An empty report, or one where every row is skipped, yields 0 rather than dividing by
        // zero.
        if( count > 0 )
        {
            return total / count;
        }
        return 0;
    }

    /// <summary>
    /// Averages _field over rows whose _fieldToCompare equals _value and whose _field is not
    /// negative. Missing fields read as 0 and so pass the filter as zeros. For example, the rows
    /// (cmp 1, f 4), (cmp 1, f -1) and (cmp 2, f 8) with _value 1 average to 4.
    /// </summary>
    public float avgIfOtherEquals( string _field, string _fieldToCompare, float _value )
    {
        float total = 0;
        float count = 0;

        for( int i = 0; i < __rows.Count; i++ )
        {
            if( __rows[i].toFloat( _fieldToCompare) == _value
                && __rows[i].toFloat( _field ) >= 0)
            {
                total += __rows[ i ].toFloat( _field);
                count += 1;
            }
        }

        if( count > 0 )
        {
            return total / count;
        }
        return 0;
    }

    /// <summary>
    /// Same filtering as avgIfOtherEquals, but a row's compared field must be strictly greater than
    /// _value.
    /// </summary>
    public float avgIfOtherMoreThan( string _field, string _fieldToCompare, float _value )
    {
        float total = 0;
        float count = 0;

        for( int i = 0; i < __rows.Count; i++ )
        {
            if( __rows[i].toFloat( _fieldToCompare) > _value
                && __rows[i].toFloat( _field ) >= 0)
            {
                total += __rows[ i ].toFloat( _field);
                count += 1;
            }
        }

        if( count > 0 )
        {
            return total / count;
        }
        return 0;
    }

    /// <summary>
    /// Only values strictly above _value enter the average; missing fields read as 0, so they count
    /// only when _value is negative.
    /// </summary>
    public float avgIfMoreThan( string _field, float _value )
    {
        float total = 0;
        float count = 0;

        for( int i = 0; i < __rows.Count; i++ )
        {
            float rowField = __rows[ i ].toFloat( _field );
            if( rowField > _value )
            {
                total += rowField;
                count += 1;
            }
        }

        if( count > 0 )
        {
            return total / count;
        }
        return 0;
    }

    /// <summary>
    /// Missing fields add 0, while a ratio field whose denominator is not positive adds -1.
    /// </summary>
    public float sum( string _field )
    {
        float res = 0;

        for( int i = 0; i < __rows.Count; i++ )
        {
            res += __rows[ i ].toFloat( _field);
        }

        return res;
    }

    /// <summary>
    /// Starts from 0, so the result is never negative; an empty report or one with only negative
    /// values gives 0.
    /// </summary>
    public float max( string _field )
    {
        float res = 0;
        for( int i = 0; i < __rows.Count; i++ )
        {
            float v = __rows[ i ].toFloat( _field );
            if( v > res )
            {
                res = v;
            }
        }

        return res;
    }
    /// <summary>
    /// Largest per-row value of _field1 minus _field2, floored at 0; for example the rows (10, 4)
    /// and (7, 9) give 6.
    /// </summary>
    public float maxDifference( string _field1, string _field2 )
    {
        float res = 0;
        for( int i = 0; i < __rows.Count; i++ )
        {
            float f1 = __rows[ i ].toFloat( _field1 );
            float f2 = __rows[ i ].toFloat( _field2 );
            float v = f1 - f2;
            if( v > res )
            {
                res = v;
            }
        }

        return res;
    }

    /// <summary>
    /// Skips rows where the user's own data log rank is missing, then compares that rank with every
    /// other participant's result rank, a lower number meaning a better place. The dictionary gives
    /// lookup by user id, and the list keeps first-seen order for sorting. Returns at most _nb
    /// rivals after sorting by _sort.
    /// </summary>
    public List<BSStatsDataHeatRival> getRivalries(int _nb = 3,
                                                   BSStatsDataHeatRival.Sort _sort = BSStatsDataHeatRival.Sort.highest_total)
    {
        Dictionary<string, BSStatsDataHeatRival> scores = new Dictionary<string, BSStatsDataHeatRival>();
        List<BSStatsDataHeatRival> scoresOrderable = new List<BSStatsDataHeatRival>();

        for( int i = 0; i < __rows.Count; i++ )
        {
            List<BSStatsDataLogReportRowResult> results = __rows[ i ].getResults();
            // The row's data log rank, which is -1 when the key is absent.
            var rank = __rows[ i ].getRank();

            // if user has no results, leave
            if( rank == -1 )
                continue;

            for( int j = 0; j < results.Count; j++ )
            {
                string userId = results[ j ].getIdUser();

                // Results belonging to the report's own user are skipped, so the user never counts
                // as their own rival.
                if( userId != __userId )
                {
                    BSStatsDataHeatRival row = null;
                    if( scores.ContainsKey( userId ) )
                    {
                        row = scores[ userId ];
                    }
                    else
                    {
                        row = new BSStatsDataHeatRival( userId, __userId );
                        scores.Add( userId, row );

                        scoresOrderable.Add( row );
                    }

                    var otherRank = results[ j ].getRank();
                    // For example, user rank 2 against rank 3 is a win and against rank 1 a loss;
                    // a result with no rank reads 0, which counts as a loss.
                    if( rank == otherRank )
                    {
                        row.addTie( 1 );
                    }
                    else if( rank < otherRank )
                    {
                        row.addWin( 1 );
                    }
                    else
                    {
                        row.addLoss( 1 );
                    }
                }
            }
        }

        // List.Sort is not stable, so rivals that compare equal may come out in any order.
        scoresOrderable.Sort( delegate ( BSStatsDataHeatRival _a, BSStatsDataHeatRival _b )
        {
            return _a.CompareTo( _b, _sort );
        } );

        int nb = _nb;

        // Clamping keeps GetRange from throwing when there are fewer rivals than requested.
        if( nb > scoresOrderable.Count )
        {
            nb = scoresOrderable.Count;
        }

        return scoresOrderable.GetRange( 0, nb );
    }

    /// <summary>
    /// Each _fields entry is a spec: index 0 is the column name, 1 the format passed to
    /// CalculateStatFromValues, 2 the stat key and 3 the key of its paired max value. For each spec
    /// it appends one column with one cell per row in row order, then the optional total and
    /// average cells, and flags the best row cell.
    /// </summary>
    public void fillColumns( List<List<string>> _fields,
                             ref List<string> _columnNames,
                             ref List<List<string>> _columnsValues,
                             ref List<List<bool>> _columnsIsBest,
                             bool _addTotal = false,
                             bool _addAvg = false)
    {
        // The caller's lists are reused, and anything they held before is discarded.
        _columnNames.Clear();
        _columnsValues.Clear();
        _columnsIsBest.Clear();

        for( int i = 0; i < _fields.Count; i++ )
        {
            _columnNames.Add( _fields[ i ][0] );
            _columnsValues.Add( new List<string>() );
            _columnsIsBest.Add( new List<bool>() );

            float bestScore = -1;
            int bestIndex = -1;

            float totalSum = 0;
            float totalMax = 0;

            // if the stat to compute is "rank", we need to do a "win/loss" instead of averages
            bool rankCase = _fields[i][2] == EVENT_RESULT_FIELD_RANK;
            // Rank columns also keep every rank for BuildWinLossRecord, and count as wins the rows
            // whose rank is exactly 1.
            List<float> ranks = new List<float>();
            int nbWins = 0;

            for( int j = 0; j < __rows.Count; j++ )
            {
                Dictionary<string, float> dataLog = __rows[ j ].getDataLog();
                float stat = BSStatsGenerator.GetStat(dataLog, _fields[i][2]);
                float max =  BSStatsGenerator.GetStat(dataLog, _fields[i][3]);

                if (rankCase)
                {
                    ranks.Add(stat);
                    if (stat == 1)
                    {
                        nbWins++;
                    }
                }

                string name = "";
                // The numeric value written back by CalculateStatFromValues drives the best-row
                // choice, while name becomes the cell text.
                float steatValue = -1;
                BSStatsGenerator.CalculateStatFromValues( _fields[ i ][ 1 ],
                                                          stat, max,
                                                          ref name, ref steatValue, rankCase );

                totalSum += stat;
                totalMax += max;

                _columnsValues[i].Add(name);
                _columnsIsBest[i].Add(false);

                // Only positive values can be best, and the strict comparison keeps the earlier
                // row on ties; when no value is positive, no cell is flagged.
                if(steatValue > 0 && steatValue > bestScore)
                {
                    bestScore = steatValue;
                    bestIndex = j;
                }
            }

            if( bestIndex >= 0)
            {
                _columnsIsBest[i][bestIndex] = true;
            }

            // Compute Total
            if( _addTotal )
            {
                // Summing ranks has no meaning, so rank columns show a wins-losses record built
                // from the collected ranks.
                string name       = "";
                if (!rankCase)
                {
                    float steatValue = -1;
                    BSStatsGenerator.CalculateStatFromValues(_fields[i][1],
                                                              totalSum, totalMax,
                                                              ref name, ref steatValue, false);
                }
                else
                {
                    name = BuildWinLossRecord(ranks);
                }
                _columnsValues[i].Add(name);
                _columnsIsBest[i].Add(false);

            }

            // Compute Avg
            if( _addAvg)
            {
                string name = "";
                float steatValue = -1;
                if (!rankCase)
                {
                    // Divides the summed stat and max by the row count; the guard leaves both at 0
                    // for an empty report.
                    float avgSum = 0;
                    float avgMax = 0;
                    if (__rows.Count > 0)
                    {
                        avgSum = totalSum / __rows.Count;
                        avgMax = totalMax / __rows.Count;
                    }
                    BSStatsGenerator.CalculateStatFromValues(_fields[i][1],
                                                             avgSum, avgMax,
                                                             ref name, ref steatValue, false);
                }
                else
                {
                    // For rank columns the average cell is formatted from wins against the row
                    // count, for example 3 wins over 4 rows.
                    BSStatsGenerator.CalculateStatFromValues("double_p100",
                                                              nbWins, __rows.Count,
                                                              ref name, ref steatValue, false);
                }


                // Total and average cells are never flagged as best.
                _columnsValues[i].Add(name);
                _columnsIsBest[i].Add(false);
            }


        }
    }

    /// <summary>
    /// Appends to the caller's lists without clearing them. Each shot entry starts with a location
    /// number before its first '_'. Location 1 goes to _location1 and location 2 to _location2,
    /// each with that number and its '_' removed, while other locations are dropped; for example
    /// "1_a_b" adds "a_b" to _location1.
    /// </summary>
    public void getHeatRuns_shots(ref List<string> _location1, ref List<string> _location2)
    {
        for( int i = 0; i < __rows.Count; i++ )
        {
            List<string> runs = __rows[ i ].getRunData( HEAT_RESULT_RUNS_PREFIX_SHOT );
            for( int j = 0; j < runs.Count; j++ )
            {
                string[] datas = runs[ j ].Split( '_' );
				if( datas.Length > 0 )
				{
					int location = ISString.ParseInt( datas[ 0 ] );
					if( location == 1 )
					{
                        // Only the leading location prefix is removed.
                        _location1.Add( runs[ j ].Substring( runs[ j ].IndexOf( '_' ) + 1 ) );
					}
					else if( location == 2 )
					{
                        _location2.Add( runs[ j ].Substring( runs[ j ].IndexOf( '_' ) + 1 ) );
					}
				}
            }
        }
    }

    /// <summary>
    /// Rank 1 counts as a win, -10000 as a default, and any value above 1 as a loss; other values
    /// are ignored. For example, the ranks 1, 3, 1 and -10000 give "2 - 1 - 1", and the third part
    /// appears only when there is at least one default.
    /// </summary>
    public static string BuildWinLossRecord(List<float> _ranks)
    {
        int nbWins = 0;
        int nbLoss = 0;
        int nbDefault = 0;

        for (int i = 0; i < _ranks.Count; ++i)
        {
            if (_ranks[i] == 1)
            {
                nbWins += 1;
            }
            else if (_ranks[i] == -10000)
            {
                nbDefault += 1;
            }
            else if (_ranks[i] > 1)
            {
                nbLoss += 1;
            }
        }

        string res = nbWins.ToString() + " - " + nbLoss.ToString();

        if (nbDefault > 0)
        {
            res = res + " - " + nbDefault.ToString();
        }

        return res;
    }
}
