/*
 * Turns a JSON object from the API into raw string lists, one per member of BSStatsFilter.Filter,
 * which BSStatsFilter's initValues_*_fromFilters methods then turn into selectable options. The
 * constructor runs initFromJSON, which adds an entry for every enum member. Members whose field is
 * missing get an empty list, so lookups for those filters return empty lists rather than null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class for stats filter values received from the API.
/// </summary>
public class BSStatsFilterValues
{
    /// <summary>
    /// Current filter.
    /// </summary>
    protected Dictionary<BSStatsFilter.Filter, List<string>> __filters = new Dictionary<BSStatsFilter.Filter, List<string>>();
    
    /// <summary>
    /// Ctor.
    /// </summary>
    public BSStatsFilterValues(JSONObject _json)
    {
        initFromJSON(_json);
    } // ctor

    /// <summary>
    /// Must run only once per instance: __filters.Add throws if a filter key is already present.
    /// </summary>
    public void initFromJSON(JSONObject _json)
    {
        System.Array filterValues = BSStatsFilter.Filter.GetValues(typeof(BSStatsFilter.Filter));
        
        for (int i = 0; i < filterValues.Length; i++)
        {
            List<string> stats = new List<string>();
            if (_json.HasField(filterValues.GetValue(i).ToString()))
            {
                List<JSONObject> values = _json.GetField(filterValues.GetValue(i).ToString()).list;
                for (int j = 0; j < values.Count; j++)
                {
                    // Numeric entries become their text form and string entries are kept as they
                    // are, so id and year lists come out as strings either way; entries of any
                    // other kind are dropped.
                    if (values[j].IsNumber)
                    {
                        stats.Add(values[j].n.ToString());
                    }
                    else if (values[j].IsString)
                    {
                        stats.Add(values[j].str);
                    }
                }
            }

            __filters.Add((BSStatsFilter.Filter)filterValues.GetValue(i), stats);
        } // for i
    } // initFromJSON

    /// <summary>
    /// Gets a raw filter.
    /// </summary>
    public List<string> getFilters(BSStatsFilter.Filter _type)
    {
        if (__filters.ContainsKey(_type))
        {
            return __filters[_type];
        }
        else
        {
            // Reached only for a filter with no entry.
            return null;
        }
    } // getFilters


    //-------------------------------------------------------

    public List<string> getSport() { return getFilters(BSStatsFilter.Filter.sport); }
    public List<string> getDataType() { return getFilters(BSStatsFilter.Filter.datatype); }
    public List<string> getTime() { return getFilters(BSStatsFilter.Filter.time); }
    public List<string> getOrganizer() { return getFilters(BSStatsFilter.Filter.organizer); }
    public List<string> getDivision() { return getFilters(BSStatsFilter.Filter.division); }
    public List<string> getLocation() { return getFilters(BSStatsFilter.Filter.location); }
} // BSStatsFilterValues
