/*
 * Holds how riders in a heat are identified, the jersey colour sets for heats of 2 to 10 riders,
 * the judge count and two feature flags. The constructor builds default colour sets, and
 * initFromJSON or setValues then overwrite them, first by per-size keys and then by a single
 * pipe-separated value. getJerseyColors picks the set for a heat size and builds one for sizes
 * outside the stored range. getJerseyColor returns one rider's entry with the "jersey_" prefix
 * that FormatJerseyColor adds.
 */
using System;
using System.Collections.Generic;

public class BSDelegationRules
{
    public const int PARTICIPANT_IDENTIFICATION_COLOR = 0;
    public const int PARTICIPANT_IDENTIFICATION_NUMBER = 1;
    public const int PARTICIPANT_IDENTIFICATION_COLOR_NUMBER = 2;
    public const int PARTICIPANT_IDENTIFICATION_LANE = 3;
    public const int PARTICIPANT_IDENTIFICATION_NAME = 4;

    /// <summary>
    /// These bounds give the heat sizes that have a stored colour set. The set for size n lives at
    /// index n - JERSEY_COLORS_MIN, so the list holds 9 entries.
    /// </summary>
    public const int JERSEY_COLORS_MIN = 2;
    public const int JERSEY_COLORS_MAX = 10;

    protected int __participantIdentification;
    /// <summary>
    /// Each entry is an ordered colour array in which position k is the colour for the rider at
    /// index k.
    /// </summary>
    protected List<string[]> __jerseyColors;
    protected bool __useTeamGroup;
    protected bool __useTransponder;
    protected int __nbJudges = 3;

    public BSDelegationRules()
    {
        initJerseyColors();
    }

    /// <summary>
    /// Example: size 2 gives [red, white], size 4 gives [red, white, yellow, blue], and size 10
    /// takes the first ten of the eleven names, leaving out grey.
    /// </summary>
    protected void initJerseyColors()
    {
        if (__jerseyColors == null)
        {
            __jerseyColors = new List<string[]>();
        }
        __jerseyColors.Clear();
        string[] colors = "red,white,yellow,blue,black,green,pink,orange,teal,gold,grey".Split(',');
        for(int i = JERSEY_COLORS_MIN; i <= JERSEY_COLORS_MAX; i++)
        {
            string str = "";
            for(int j = 0; j < i; j++)
            {
                if (j > 0) str += ",";
                str += colors[j];
            }
            __jerseyColors.Add(str.Split(','));
        }
    }

    public void initFromJSON(JSONObject _json)
    {
        __nbJudges = ISAWS.GetValueFromJSONToInt(_json, "nb_judges", 3);
        __participantIdentification = ISAWS.GetValueFromJSONToInt(_json, "participant_identification");
        initJerseyColors();
        // An absent per-size key falls back to all eleven colour names rather than only the first
        // i.
        for(int i = JERSEY_COLORS_MIN; i <= JERSEY_COLORS_MAX; i++)
        {
            string str = ISAWS.GetValueFromJSON(_json, "jersey_colors_" + i.ToString(), "red,white,yellow,blue,black,green,pink,orange,teal,gold,grey");
            __jerseyColors[i - JERSEY_COLORS_MIN] = str.Split(',');
        }
        // Applied after the per-size keys, so when present it wins for every size it covers.
        string jc = ISAWS.GetValueFromJSON(_json, "jersey_colors");
        if(!ISString.IsEmpty(jc))
        {
            setJerseyColors(jc);
        }
        __useTeamGroup = ISAWS.GetValueFromJSONToInt(_json, "use_teamgroup") == 1;
        __useTransponder = ISAWS.GetValueFromJSONToInt(_json, "use_transponder") == 1;
    }

    /// <summary>
    /// Group k of the pipe-separated value replaces the set at index k, which is heat size k + 2.
    /// Groups beyond the ninth are ignored, and sets that get no group keep their old value.
    /// </summary>
    protected void setJerseyColors(string _value)
    {
        string[] colors = _value.Split('|');
        for (int i = 0; i < colors.Length; i++)
        {
            if (i < __jerseyColors.Count)
            {
                __jerseyColors[i] = colors[i].Split(',');
            }
        }
    }

    /// <summary>
    /// Inverse of setJerseyColors: each set is joined with commas, then the sets are joined with
    /// '|'.
    /// </summary>
    protected string getJerseyColorsValue()
    {
        List<string> lists = new List<string>();
        for (int i = 0; i < __jerseyColors.Count; i++)
        {
            lists.Add(ISString.Serialize(__jerseyColors[i], ','));
        }
        return ISString.Serialize(lists, "|");
    }

    public JSONObject exportToJSON(JSONObject _json)
    {
        _json.AddField("nb_judges", __nbJudges);
        _json.AddField("participant_identification", __participantIdentification);
        _json.AddField("jersey_colors", getJerseyColorsValue());
        if (__jerseyColors != null)
        {
            for (int i = JERSEY_COLORS_MIN; i <= JERSEY_COLORS_MAX; i++)
            {
                // Strips any "jersey_" prefix so the per-size values hold bare colour names. The
                // combined jersey_colors value keeps entries as stored.
                _json.AddField("jersey_colors_" + i.ToString(),ISString.Serialize(__jerseyColors[i - JERSEY_COLORS_MIN],',').Replace("jersey_", ""));
            }
        }
        _json.AddField("use_teamgroup", (this.__useTeamGroup ? "1" : "0"));
        _json.AddField("use_transponder", (this.__useTransponder ? "1" : "0"));
        return _json;
    }
    public void setValues(Dictionary<string, string> _values)
    {
        if (_values.ContainsKey("nb_judges")) __nbJudges = ISString.ParseInt(_values["nb_judges"]);
        if (_values.ContainsKey("participant_identification")) __participantIdentification = ISString.ParseInt(_values["participant_identification"]);
        if (_values.ContainsKey("jersey_colors")) setJerseyColors(_values["jersey_colors"]);
        if (_values.ContainsKey("use_teamgroup")) __useTeamGroup = (ISString.ParseInt(_values["use_teamgroup"]) == 1);
        if (_values.ContainsKey("use_transponder")) __useTransponder = (ISString.ParseInt(_values["use_transponder"]) == 1);
    }
    public Dictionary<string, string> getValues(Dictionary<string, string> _values)
    {
        _values.Add("nb_judges", __nbJudges.ToString());
        _values.Add("participant_identification", __participantIdentification.ToString());
        _values.Add("jersey_colors", getJerseyColorsValue());
        _values.Add("use_teamgroup", (this.__useTeamGroup ? "1" : "0"));
        _values.Add("use_transponder", (this.__useTransponder ? "1" : "0"));
        if (__jerseyColors != null)
        {
            for (int i = JERSEY_COLORS_MIN; i <= JERSEY_COLORS_MAX; i++)
            {
                _values.Add("jersey_colors_" + i.ToString(), ISString.Serialize(__jerseyColors[i - JERSEY_COLORS_MIN], ',').Replace("jersey_", ""));
            }
        }
        return _values;
    }

    public bool useTeamGroup()
    {
        return __useTeamGroup;
    }
    public bool useTransponder()
    {
        return __useTransponder;
    }
    /// <summary>
    /// Number, lane and name identification use no colours. Colour (0) and colour-plus-number (2)
    /// are the modes that keep them.
    /// </summary>
    public bool dontUseColors()
    {
        return __participantIdentification == PARTICIPANT_IDENTIFICATION_NUMBER
            || __participantIdentification == PARTICIPANT_IDENTIFICATION_LANE
            || __participantIdentification == PARTICIPANT_IDENTIFICATION_NAME;
    }
    /// <summary>
    /// True for number (1) and colour-plus-number (2) identification.
    /// </summary>
    public bool bibNumberRequired()
    {
        return (__participantIdentification == PARTICIPANT_IDENTIFICATION_COLOR_NUMBER
            || __participantIdentification == PARTICIPANT_IDENTIFICATION_NUMBER);
    }

    public string getJerseyColor(int _riderIndex, int _nbRidersInHeat)
    {
        if (dontUseColors()) return "";

        string color = "jersey_white";
        string[] colors = getJerseyColors(_nbRidersInHeat);
        // A rider index outside the set falls back to white.
        if (_riderIndex >= 0 && _riderIndex < colors.Length) color = FormatJerseyColor(colors[_riderIndex]);
        return color;
    }
    public string[] getJerseyColors(int _nbRidersInHeat)
    {
        // When colours are not used, returns blank names, one per rider.
        if (dontUseColors()) return ISUtils.CreateArray(_nbRidersInHeat, "");

        int iColors = _nbRidersInHeat - JERSEY_COLORS_MIN;
        if (iColors >= 0 && iColors < __jerseyColors.Count) return __jerseyColors[iColors];

        // For sizes outside 2 to 10, a single rider gets the first colour of the 2-rider set.
        // Larger heats copy the 10-rider set and fill the remaining places with the first names
        // not yet used, or white. Example with the default sets: 12 riders get red through gold,
        // then grey for the eleventh place and white for the twelfth, since every name is already
        // taken by then.
        string[] colors = new string[_nbRidersInHeat];
        if (_nbRidersInHeat == 1)
        {
            colors[0] = __jerseyColors[0][0];
        }
        else
        {
            string[] last = __jerseyColors[__jerseyColors.Count-1];
            for (int i = 0; i < last.Length && i < colors.Length; i++) colors[i] = last[i];
            string[] all = "red,white,yellow,blue,black,green,pink,orange,teal,gold,grey".Split(',');
            for (int i = last.Length; i < colors.Length; i++)
            {
                string t = "white";
                for (int j=0; j< all.Length; j++)
                {
                    if (!ISUtils.ArrayContains(colors, all[j]))
                    {
                        t = all[j];
                        break;
                    }
                }
                colors[i] = t;
            }
        }
        return colors;
    }

    /// <summary>
    /// Matches exact bare names only, so a prefixed name such as "jersey_red" returns false.
    /// </summary>
    public static bool ColorExists(string _color)
    {
        string[] all = "red,white,yellow,blue,black,green,pink,orange,teal,gold,grey".Split(',');
        for (int j = 0; j < all.Length; j++)
        {
            if (_color == all[j]) return true;
        }
        return false;
    }

    public int getNbJudges()
    {
        return __nbJudges;
    }

    /// <summary>
    /// Adds the "jersey_" prefix unless the name already contains it, so "red" becomes
    /// "jersey_red". Empty input is returned unchanged.
    /// </summary>
    public static string FormatJerseyColor(string _color)
    {
        if (!ISString.IsEmpty(_color))
        {
            if (!_color.Contains("jersey_"))
            {
                _color = "jersey_" + _color;
            }
        }
        return _color;
    }

    public void setParticipantIdentification(int _value)
    {
        __participantIdentification = _value;
    }
}
