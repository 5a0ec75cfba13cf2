/// <summary>
/// Abstract base for scoring rule sets: each subclass reports its ScoringType through getType, and
/// the is* helpers, the JSON export and the factory all branch on that value. CreateFromJSON reads
/// the scoring_type name, builds the matching subclass through CreateFromType, then lets that
/// instance read its own fields with initFromJSON. exportRulesToJSON writes the type tag through
/// the base exportToJSON, which overrides extend. The virtual accessors return empty, zero or
/// pass-through results unless a subclass overrides them.
/// </summary>
public abstract class BSEventMgtScoringRules
{
    public enum ScoringType
    {
        /// <summary>
        /// With None at -1, the rest number from zero: judging 0, timing 1, workout 2, bvaldador 3.
        /// </summary>
        None = -1,
        judging,
        timing,
        workout,
        bvaldador
    }
    public abstract ScoringType getType();

    public BSEventMgtScoringRules()
    {

    }

    public bool isTiming() { return this.getType() == ScoringType.timing; }
    public bool isJudging() { return this.getType() == ScoringType.judging; }
    public bool isWorkout() { return this.getType() == ScoringType.workout; }
    public bool isBvaldador() { return this.getType() == ScoringType.bvaldador; }

    public virtual void initFromJSON(JSONObject _json)
    {

    }

    public JSONObject exportRulesToJSON()
    {
        JSONObject _json = new JSONObject();
        exportToJSON(_json);
        return _json;
    }


    public virtual JSONObject exportToJSON(JSONObject _json)
    {
        // Written as the enum name, for example "timing", which StringToScoringType parses back on
        // import.
        _json.AddField("scoring_type", getType().ToString());
        return _json;
    }


    public virtual string getCategoryNamesToString()
    {
        return "";
    }

    public virtual void setValues(System.Collections.Generic.Dictionary<string, string> _values)
    {
    }

    /// <summary>
    /// Hands back the same dictionary it received, so overrides can call base and then add their
    /// own entries.
    /// </summary>
    public virtual System.Collections.Generic.Dictionary<string, string> getValues(System.Collections.Generic.Dictionary<string, string> _values)
    {
        return _values;
    }

    public virtual int getHeatDuration()
    {
        return 0;
    }
    public virtual int getHeatDurationEstimated()
    {
        return 0;
    }
    public virtual void setHeatDuration(int _duration)
    {

    }


    public static BSEventMgtScoringRules CreateFromJSON(JSONObject _json)
    {
        BSEventMgtScoringRules _rules = CreateFromType(StringToScoringType(ISAWS.GetValueFromJSON(_json, "scoring_type", "")));
        _rules.initFromJSON(_json);

        return _rules;
    }
    public static BSEventMgtScoringRules CreateFromType(ScoringType _type)
    {

        switch (_type)
        {
            case ScoringType.timing: return new BSEventMgtScoringRules_timing();
            case ScoringType.workout: return new BSEventMgtScoringRules_workout();
            case ScoringType.bvaldador: return new BSEventMgtScoringRules_bvaldador();
            // The default label shares the judging case, so None and any other unlisted value
            // build judging rules.
            default:
            case ScoringType.judging: return new BSEventMgtScoringRules_judging();

        }



    }


    public static ScoringType StringToScoringType(string _value)
    {
        try
        {
            // Enum.Parse accepts names or numbers: "workout" or "2" gives workout, and "-1" gives
            // None, which CreateFromType turns into judging rules.
            return (ScoringType)System.Enum.Parse(typeof(ScoringType), _value);
        }
        catch
        {
            // An empty or unrecognised string makes Enum.Parse throw, so the fallback is judging.
            return ScoringType.judging;
        }


    }


}
