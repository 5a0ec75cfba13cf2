using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// This matches different filter options.
/// </summary>
public class BSStatsFilter
{
    /// <summary>
    /// Prefix for an overall ranking id in the division filter.
    /// </summary>
    public const string FILTER_PREFIX_OVERALL_RANKING = "__overall__";

    /// <summary>
    /// The list of Filter options
    /// </summary>
    public enum Filter
    {
        sport,
        datatype,
        time,
        organizer,
        division,
        location,
        area,
    } // Filter

    /// <summary>
    /// Current filter.
    /// </summary>
    protected Dictionary<Filter, Dictionary<string, string>> __filters = new Dictionary<Filter, Dictionary<string, string>>();

    /// <summary>
    /// Values for filters.
    /// </summary>
    protected Dictionary<Filter, string> __values = new Dictionary<Filter, string>();

    /// <summary>
    /// Flag indicates whether the filter has been initialized from cache.
    /// </summary>
    protected bool __initFromCache;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public BSStatsFilter()
    {

    } // ctor

    /// <summary>
    /// Copy ctor.
    /// </summary>
    public BSStatsFilter(BSStatsFilter _copy)
    {
        // The copy gets its own inner dictionaries, so initValues or setValue on either filter
        // never changes the other's value lists.
        __initFromCache = _copy.isInitFromCache();
        
        foreach (KeyValuePair<Filter, Dictionary<string, string>> filter in _copy.getAllFilters())
        {
            Dictionary<string, string> newFilter = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> value in filter.Value)
            {
                newFilter.Add(value.Key, value.Value);
            } // foreach

            __filters.Add(filter.Key, newFilter);
        } // foreach

        // Selected values are plain strings, so copying the entries is enough to separate them
        // from the source.
        foreach (KeyValuePair<Filter, string> value in _copy.getAllValues())
        {
            __values.Add(value.Key, value.Value);
        } // foreach
    } // ctor

	//-------------------------------------------------------
	// Getters / Setters
	//-------------------------------------------------------
    public Dictionary<Filter, Dictionary<string, string>> getAllFilters()
    {
        // Returns the live dictionary, not a copy; callers that modify it change this filter.
        return __filters;
    }

    public Dictionary<Filter, string> getAllValues()
    {
        return __values;
    }

    public int getNbFilters()
    {
        return __filters.Count;
    }

    public bool isInitFromCache()
    {
        return __initFromCache;
    }

    public void setInitFromCache(bool _true)
    {
        __initFromCache = _true;
    }

    /// <summary>
    /// Builds a name from the selected filter values.
    /// </summary>
    public string buildName()
    {
        List<string> values = new List<string>();
        // Names follow the dictionary's insertion order, which is the order the filters were first
        // initialised, not the enum order.
        foreach (var filter in __filters)
        {
            string key = getValue(filter.Key, "");
            // A filter left on "all" adds nothing to the name, and neither does a selected key no
            // longer among the options; if every filter is skipped the name is "n/a".
            if (filter.Value.ContainsKey(key) && key != "all") 
            {
                values.Add(filter.Value[key]);
            }
        }

        if (values.Count > 0)        
        {
            return ISString.Serialize(values, ", ");
        }
        else
        {
            return "n/a";
        }
    } // buildName

    protected void reset()
    {
        __filters.Clear();
        __values.Clear();
    } // reset

    /// <summary>
    /// Returns all available filters used with the stats.
    /// </summary>
    public List<BSObjectBasic> getAvailableFilters()
    {
        List<BSObjectBasic> outList = new List<BSObjectBasic>();
        // Walks the enum in declared order, so the list shows filters in that fixed order whatever
        // order they were initialised in.
        System.Array filterValues = Filter.GetValues(typeof(Filter));
        for (int i = 0; i < filterValues.Length; i++)
        {
            Filter val =  (Filter)filterValues.GetValue(i);
            if (__filters.ContainsKey(val))
            {
                outList.Add(new BSObjectBasic(val.ToString(), ISLocalization.Localize("stats_filter_" + val.ToString()+"_title"), getValueName(val)));
            }
        }

        return outList;
    }

    /// <summary>
    /// Returns all available values for a filter.
    /// </summary>
    public List<BSObjectBasic> getAvailableFilterValues(string _filter)
    {
        // An unknown filter name parses as sport, so a misspelt name returns the sport options
        // instead of an empty list.
        Filter filter = StringToFilter(_filter);

        List<BSObjectBasic> outList = new List<BSObjectBasic>();
        
        if (__filters.ContainsKey(filter))
        {
            foreach (var item in __filters[filter])
            {
                outList.Add(new BSObjectBasic(item.Key, item.Value, _filter));
            }
        }

        return outList;
    }

    /// <summary>
    /// Returns true if there are some available values for the filter.
    /// </summary>
    public bool hasValuesForFilter(Filter _filter)
    {
        // initValues stores the caller's dictionary as given, so a null one can get in; this check
        // also guards against it.
        return __filters.ContainsKey(_filter) && __filters[_filter] != null && __filters[_filter].Count > 0;
    }

    /// <summary>
    /// Sets available values and checks a default one. If a default one is not set, it will use the first one.
    /// </summary>
    public void initValues(Filter _filter, Dictionary<string, string> _values, string _default = "")
    {        
        // The caller's dictionary is stored by reference, not copied, so later changes to it show
        // up in the options.
        if (!__filters.ContainsKey(_filter))
        {
            __filters.Add(_filter, _values);
        }
        else
        {
            __filters[_filter] = _values;
        }
        
        // First tries the requested default without forcing; if it isn't an option, falls back to
        // the first entry. With an empty dictionary the previous selection is kept even though it
        // is no longer valid.
        if (!setValue(_filter, _default, false) && _values.Count > 0)
        {
            // "First" is index 0 in the dictionary's enumeration order, which for a dictionary
            // only ever added to is insertion order, e.g. "all" for time, organizer and location.
            _default = ISUtils.GetAt(_values, 0, "");
            setValue(_filter, _default, false);
        }        
    } // initValues

    /// <summary>
    /// Returns true if value is available for filter.
    /// </summary>
    public bool isValueAvailable(Filter _filter, string _value)
    {
        if (!__filters.ContainsKey(_filter))
        {
            return false;
        }

        return __filters[_filter].ContainsKey(_value);
    }

    /// <summary>
    /// Set value for a filter. Returns false if not successfull.
    /// </summary>
    public bool setValue(Filter _filter, string _value, bool _force = false)
    {
        // With _force the value is stored even if it isn't one of the options; getValueName then
        // returns "" for it.
        if (!_force && !isValueAvailable(_filter, _value))
        {
            return false;
        }

        if (!__values.ContainsKey(_filter))
        {
            __values.Add(_filter, _value);
        }
        else
        {
            __values[_filter] = _value;
        }

        return true;
    } // setValue


    /// <summary>
    /// Set value for a filter given by its name.
    /// </summary>
    public void setValue(string _type, string _value)
    {
        // Never forced, so an unavailable value is silently ignored, and an unknown filter name
        // falls back to the sport filter.
        setValue(StringToFilter(_type), _value);
    } // setValue

    public Dictionary<string, string> getFilters(Filter _type)
    {
        if (__filters.ContainsKey(_type))
        {
            return __filters[_type];
        }
        else
        {
            return null;
        }
    } // getFilters


    /// <summary>
    /// Gets value for a filter.
    /// </summary>
    public string getValue(Filter _type, string _default = "")
    {
        if (__values.ContainsKey(_type))
        {
            return __values[_type];
        }
        else
        {
            return _default;
        }
    } // getValue

    /// <summary>
    /// Gets value for a filter.
    /// </summary>
    public int getValueToInt(Filter _type, int _default = 0)
    {
        if (__values.ContainsKey(_type))
        {
            // Parses the stored value, not the default: a selected key such as "y_2020" or "all"
            // isn't a plain number and gives whatever ParseInt returns on failure.
            return ISString.ParseInt(__values[_type], 0, false);            
        }
        else
        {
            return _default;
        }
    } // getValueToInt

    /// <summary>
    /// Gets value name for a filter.
    /// </summary>
    public string getValueName(Filter _type)
    {
        if (__filters.ContainsKey(_type))
        {
            string val = getValue(_type);
            if (__filters[_type].ContainsKey(val))
            {
                return __filters[_type][val];
            }
        }
            
        // Empty when the filter has no options or the selected key isn't among them.
        return "";        
    } // getValueName

    /// <summary>
    /// Gets value name for a filter.
    /// </summary>
    public string getValueName(string _type)
    {
        return getValueName(StringToFilter(_type));
    } // getValueName

    /// <summary>
    /// Gets value for a filter given by its name.
    /// </summary>
    public string getValue(string _type, string _default = "")
    {
        return getValue(StringToFilter(_type), _default);
    } // getValue

    /// <summary>
    /// Sets available values for event/tour/heat to the string dict. 
    /// Also checks a default one. If a default one is not set, it will use the first one.
    /// </summary>
    public void initValues_dataType_default(string _default = "")
    {
        Dictionary<string, string> types = new Dictionary<string, string>();
        types.Add(BSDataLog.DataType.tour_result.ToString(), ISLocalization.Localize("stact_user_stats_filter_datatype_btn_tour"));
        types.Add(BSDataLog.DataType.event_result.ToString(), ISLocalization.Localize("stact_user_stats_filter_datatype_btn_event"));
        types.Add(BSDataLog.DataType.heat_result.ToString(), ISLocalization.Localize("stact_user_stats_filter_datatype_btn_heat"));

        initValues(Filter.datatype, types, _default);
    } // initValues_dataType_default

    /// <summary>
    /// Sets available values for number of areas to the string dict. Also checks a default one.
    /// </summary>
    public void initValues_area(int _nbAreas, int _selectedArea = 1)
    {
        Dictionary<string, string> areas = new Dictionary<string, string>();
        // Area keys start at 1, so the default of 1 exists whenever _nbAreas >= 1; with 0 areas
        // the options are empty and any earlier selection stays.
        for (int i = 1; i <= _nbAreas; i++)
        {
            areas.Add(i.ToString(), ISLocalization.LocalizeAndReplace("event_schedule_selection_area_number", i, "%v"));
        }

        initValues(Filter.area, areas, _selectedArea.ToString());
    } // initValues_area

    /// <summary>
    /// Sets available values for sports to the string dict. 
    /// Also checks a default one. If a default one is not set, it will use the first one.
    /// </summary>
    public void initValues_sport_all(string _default = "")
    {        
        initValues(Filter.sport, BSApp.Instance.getOptionsForSports(), _default);
    } // initValues_sport_all

    /// <summary>
    /// Sets available values for sport to the string dict. 
    /// </summary>
    public void initValues_sport_fromFilters(BSStatsFilterValues _filters, string _default = "")
    {
        Dictionary<string, string> sports = new Dictionary<string, string>();
        List<string> stats = _filters.getSport();
        for (int i = 0; i < stats.Count; i++)
        {
            // Dictionary.Add throws on a duplicate key, so a repeated sport in the API list aborts
            // the whole call.
            sports.Add(stats[i], ISLocalization.Localize("common_sport_name_" + stats[i]));
        }

        initValues(Filter.sport, sports, _default);
    } // initValues_sport_fromFilters


    /// <summary>
    /// Sets available values for datatypes to the string dict. 
    /// </summary>
    public void initValues_dataType_allDataLog(string _default = "")
    {
        initValues(Filter.datatype, ISString.EnumToOptions<BSDataLog.DataType>("common_datalog_type_", true), _default);    
    } // initValues_dataType_allDataLog

    /// <summary>
    /// Sets available values for years to the string dict. 
    /// </summary>
    public void initValues_time_years(int _start, int _end)
    {        
        Dictionary<string, string> years = new Dictionary<string, string>();        
        years.Add("all", ISLocalization.Localize("stats_filter_time_all"));
        // Newest year first, e.g. _start 2019 and _end 2021 give all, y_2021, y_2020, y_2019; the
        // default "" isn't a key, so "all" is selected.
        for (int i = _end; i >= _start; i--)
        {
            years.Add("y_" + i.ToString(), i.ToString());
        }
        
        initValues(Filter.time, years, "");    
    } // initValues_time_years

    /// <summary>
    /// Sets available values for years to the string dict - from json. 
    /// </summary>
    public void initValues_time_fromFilters(BSStatsFilterValues _filters)
    {
        Dictionary<string, string> filter = new Dictionary<string, string>();
        filter.Add("all", ISLocalization.Localize("stats_filter_time_all"));
        List<string> years = _filters.getTime();
        // A string comparison in descending order; this matches numeric order only while all years
        // have the same number of digits.
        years.Sort((a, b) => -1*a.CompareTo(b));
        for (int i = 0; i < years.Count; i++)
        {
            // Drops entries that don't parse to a year after 1900, such as empty or non-numeric
            // values from the JSON.
            if (ISString.ParseInt(years[i]) > 1900)
            {
                filter.Add("y_" + years[i], years[i]);
            }                            
        }

        initValues(Filter.time, filter, "");
    } // initValues_time_fromFilters

    /// <summary>
    /// Sets available values for organizers to the string dict. 
    /// </summary>
    public void initValues_organizers(List<string> _organizers)
    {
        Dictionary<string, string> organizers = new Dictionary<string, string>();
        organizers.Add("all", ISLocalization.Localize("stats_filter_organizer_all"));
        for (int i = 0; i < _organizers.Count; i++)
        {
            // Falls back to the raw id when no display name is found.
            string name = BSApp.GetObjectName("organization:" + _organizers[i]);
            if (string.IsNullOrEmpty(name))
                name = _organizers[i];
            // The "o_" prefix keeps organizer ids apart from the reserved "all" key; a duplicate
            // id throws.
            organizers.Add("o_" + _organizers[i], name);
        }
        
        initValues(Filter.organizer, organizers, "");    
    } // initValues_organizers

    /// <summary>
    /// Sets available values for organizers to the string dict. 
    /// </summary>
    public void initValues_organizers_fromFilters(BSStatsFilterValues _filters)
    {
        initValues_organizers(_filters.getOrganizer());          
    } // initValues_organizers_fromFilters

    /// <summary>
    /// Sets available values for divisions to the string dict. 
    /// </summary>
    public void initValues_divisions_all(string _default = "")
    {
        Dictionary<string, string> divisions = new Dictionary<string, string>();
        divisions.Add("all", ISLocalization.Localize("stats_filter_division_all"));
        foreach (var division in BSApp.Instance.getOptionsForDivisions())
        {
            divisions.Add("d_" + division.Key, division.Value);
        }

        initValues(Filter.division, divisions, _default);    
    } // initValues_divisions_all

    /// <summary>
    /// Sets available values for divisions to the string dict. 
    /// </summary>
    public void initValues_divisions_fromFilters(BSStatsFilterValues _filters, string _default = "")
    {
        Dictionary<string, string> divisions = new Dictionary<string, string>();
        divisions.Add("all", ISLocalization.Localize("stats_filter_division_all"));
        List<string> divFromJson = _filters.getDivision();
        for (int i = 0; i < divFromJson.Count; i++)
        {
            divisions.Add("d_" + divFromJson[i], BSApp.GetDivisionFullName(divFromJson[i]));
        }

        initValues(Filter.division, divisions, _default);
    } // initValues_divisions_fromFilters


    /// <summary>
    /// Sets available values for divisions to the string dict based on the event data. 
    /// </summary>
    public void initValues_divisions_fromEvent(BSEvent _event, string _default = "")
    {
        if (_event == null)
            return;

        List<BSEventDivision> divisions = _event.getDivisions();
        initValues_divisions_fromEvent(divisions, _default);
    } // initValues_divisions_fromEvent


    /// <summary>
    /// Sets available values for divisions to the string dict based on the divisions data. 
    /// </summary>
    public void initValues_divisions_fromEvent(List<BSEventDivision> _divisions, string _default = "", List<BSEventOverallRanking> _rankings = null)
    {
        if (_divisions == null)
            return;

        Dictionary<string, string> divisions = new Dictionary<string, string>();

        if (_rankings != null)
        {
            for (int i = 0; i < _rankings.Count; i++)
            {
                // Overall rankings come first and get positional ids, so GetOverallRankingIndex
                // maps a selection back to its index in _rankings; e.g. "__overall__2" is the
                // third ranking.
                divisions.Add(FILTER_PREFIX_OVERALL_RANKING + i.ToString(), _rankings[i].getName());
            }
        } // if

        for (int i = 0; i < _divisions.Count; i++)
        {            
            // Division ids are used without a prefix here, unlike the "d_" keys in the other
            // division builders, so a division id equal to an overall ranking id would throw on
            // Add.
            divisions.Add(_divisions[i].getId(), _divisions[i].getDivisionName());
        }
        
        initValues(Filter.division, divisions, _default);   
    } // initValues_divisions_fromEvent

    /// <summary>
    /// Sets available values for divisions to the string dict based on the tour data. 
    /// </summary>
    public void initValues_divisions_fromTour(BSTour _tour, string _default = "")
    {
        if (_tour == null)
            return;

        List<BSTourDivision> divisions = _tour.getDivisions();
        initValues_divisions_fromTour(divisions, _default);        
    } // initValues_divisions_fromTour

    /// <summary>
    /// Sets available values for divisions to the string dict based on the tour divisions data. 
    /// </summary>
    public void initValues_divisions_fromTour(List<BSTourDivision> _divisions, string _default = "")
    {
        if (_divisions == null)
            return;

        Dictionary<string, string> divisions = new Dictionary<string, string>();
        for (int i = 0; i < _divisions.Count; i++)
        {
            divisions.Add(_divisions[i].getId(), _divisions[i].getDivisionName());
        }

        initValues(Filter.division, divisions, _default);        
    } // initValues_divisions_fromTour

    /// <summary>
    /// Returns true if the string id applies to an overall ranking.
    /// </summary>
    public static bool IsFilterOverallRanking(string _id)
    {
        return _id.StartsWith(FILTER_PREFIX_OVERALL_RANKING);
    } // IsFilterOverallRanking

    /// <summary>
    /// Returns an index for an overall ranking extracted from the division's id.
    /// </summary>
    public static int GetOverallRankingIndex(string _id)
    {
        // Removes every occurrence of the prefix, not just the leading one; a string without a
        // parsable index gives ParseInt's fallback of 0.
        _id = _id.Replace(FILTER_PREFIX_OVERALL_RANKING, "");
        return ISString.ParseInt(_id, 0, false);
    } // GetOverallRankingIndex


    /// <summary>
    /// Sets available values for divisions to the string dict based on all tours. 
    /// </summary>
    public void initValues_divisions_fromTours(List<BSTour> _tours, string _default = "")
    {
        if (_tours == null)
            return;

        Dictionary<string, string> divisions = new Dictionary<string, string>();
        // Sorts the caller's list in place, newest start date first, so the caller's order changes
        // and the newest tour's divisions come first and become the default.
        _tours.Sort((a, b) => b.getDateStart().CompareTo(a.getDateStart()));
        for (int j = 0; j < _tours.Count; j++)
        {
            List<BSTourDivision> cDivs = _tours[j].getDivisions();
            for (int i = 0; i < cDivs.Count; i++)
            {
                // Division ids must be unique across all tours, or Add throws.
                divisions.Add(cDivs[i].getId(), _tours[j].getName() + " - " + cDivs[i].getDivisionName());
            }    
        } // for j

        initValues(Filter.division, divisions, _default);
    } // initValues_divisions_fromTours

    /// <summary>
    /// Sets available values for locations to the string dict. 
    /// </summary>
    public void initValues_locations_all(List<string> _filterIds = null)
    {
        Dictionary<string, string> locations = new Dictionary<string, string>();
        locations.Add("all", ISLocalization.Localize("stats_filter_location_all"));

        bool checkIds = false;
        // A null or empty list means no restriction: every spot except id 0 is added.
        if (_filterIds != null)
        {
            checkIds = _filterIds.Count > 0;
        }

        List<ISSurfAtlasSpot> spots = BSApp.Instance.getAllSpots();
        for (int i = 0; i < spots.Count; i++)
        {
            if (spots[i].getId() != 0) //Skip "N/A spot"
            {
                //if int list then make sure we only add based on our filter
                bool add = true;
                if (checkIds)
                {
                    string cid = spots[i].getId().ToString();
                    // Ids are compared as decimal strings, so the filter list must use the same
                    // format, e.g. "12" and not "s_12".
                    add = _filterIds.Contains(cid);
                } // checkIds

                if (add)
                {
                    locations.Add("s_" + spots[i].getId().ToString(), spots[i].getShortName());
                } // if add
            }
        }


        initValues(Filter.location, locations, "");
    } // initValues_locations_all


    /// <summary>
    /// Sets available values for locations to the string dict - from json. 
    /// </summary>
    public void initValues_locations_fromFilters(BSStatsFilterValues _filters)
    {
        initValues_locations_all(_filters.getLocation());
    } // initValues_locations_fromFilters

    //-------------------------------------------------------

    public Dictionary<string, string> getSport() { return getFilters(Filter.sport); }
    public Dictionary<string, string> getDataType() { return getFilters(Filter.datatype); }
    public Dictionary<string, string> getTime() { return getFilters(Filter.time); }
    public Dictionary<string, string> getOrganizer() { return getFilters(Filter.organizer); }
    public Dictionary<string, string> getDivision() { return getFilters(Filter.division); }
    public Dictionary<string, string> getLocation() { return getFilters(Filter.location); }

    /// <summary>
    /// Returns ranking options based on data type.
    /// </summary>
    public static Dictionary<string, string> GetRankingOptionsForDataType(string _dataType)
    {
        string[] rankings = new string[0];
        // An unknown data type gives an empty dictionary.
        if (_dataType == BSDataLog.DataType.heat_result.ToString())
        {
            rankings = new string[] { "sum", "sum_rank_1", "rank_avg", "victory_rate", "advance_rate", "nb_inter_sum", "nb_inter_avg", "pts_sum", "pts_max", "pts_avg", "pts_sum_1", "pts_sum_2", "best_1_avg", "best_2_avg", "nb_runs_sum", "nb_runs_avg", "priority_rate", "length_sum", "buzzer_beater_w" };
        }
        else if (_dataType == BSDataLog.DataType.event_result.ToString())
        {
            rankings = new string[] { "sum", "sum_rank_1", "sum_rank_2", "rank_avg", "victory_rate", "flawless_sum", "nb_riders_beat_sum", "strength_avg", "strength_max", "round_sum_m1", "cash_sum" };
        }
        else if (_dataType == BSDataLog.DataType.tour_result.ToString())
        {
            rankings = new string[] { "sum", "sum_rank_1", "sum_rank_2", "rank_avg", "victory_rate", "nb_riders_beat_sum", "strength_avg", "strength_max" };
        }
        else if (_dataType == BSDataLog.DataType.wave_result.ToString())
        {
            rankings = new string[] { "sum", "pts_sum", "pts_avg", "pts_sum_1", "pts_sum_2", "length_sum", "length_max", "length_avg", "dir_0_sum", "dir_1_sum" };
        }


        Dictionary<string, string> options = new Dictionary<string, string>();
        for (int i = 0; i < rankings.Length; i++)
        {
            // Localization keys combine the lowercased data type and the ranking id, e.g.
            // "ranking_filter_heat_result_pts_sum" when the data type string is "heat_result".
            options.Add(rankings[i], ISLocalization.Localize("ranking_filter_" + _dataType.ToLower()+"_" + rankings[i]));
        }

        return options;
    } // GetRankingOptionsForDataType

    public static string GetRankingSortOrder(string _dataType, string _ranking)
    {
        string sortOrder = "desc";
        if (_dataType == BSDataLog.DataType.heat_result.ToString())
        {
            if (_ranking == "rank_avg")
            {
                // For an average rank a lower number is better, so it sorts ascending; all other
                // rankings sort descending.
                sortOrder = "asc";
            }
        }
        else if (_dataType == BSDataLog.DataType.event_result.ToString() || _dataType == BSDataLog.DataType.tour_result.ToString())
        {
            if (_ranking == "rank_avg")
            {
                sortOrder = "asc";
            }
        }
        return sortOrder;
    }

    public static Filter StringToFilter(string _value)
    {
        try {
            // Enum.Parse is case-sensitive here, and null or unknown names fall back to sport
            // instead of throwing.
            return (Filter)System.Enum.Parse(typeof(Filter), _value);
        } catch {
            return Filter.sport;
        } // catch
    } // StringToFilter
} // BSStatsFilter
