/*
 * Stores an organization's reward table as a list of integers, typed as prize money or points by
 * the two constants. The values are kept positive and sorted from highest to lowest, because
 * filterValues runs after loading from JSON and after each addReward or setReward; list index plus
 * one is therefore the rank. getRewards turns the list into rank objects with ratios for display.
 * The list travels as comma-separated text in JSON and in the edit values.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSOrganizationReward : BSOrganizationSettingObject {
    public const int TYPE_PRIZE_MONEY = 0;
    public const int TYPE_POINTS = 1;

    public const string OBJECT_TYPE = "OrganizationReward";

    protected int __type;
    protected List<int> __values = new List<int>();

    /**
	 * Default constructor
	 */
	public BSOrganizationReward() { }

    /**
     * Constructors
     */
    public BSOrganizationReward(string _orgId) : base(_orgId) { }
    public BSOrganizationReward(JSONObject _json) : base(_json) { }

    /**
     * Object specific methods
     */

    // Initialization
    public override void initFromJSON(JSONObject _json) {
        base.initFromJSON(_json);
        __type = ISAWS.GetValueFromJSONToInt(_json, "type", 0);

        string rewardsStr = ISAWS.GetValueFromJSON(_json, "rewards", "");
        __values = ISString.DeserializeListToInt(rewardsStr, ',');

        filterValues();
    }

    // To json
    public override JSONObject exportToJSON() {
        // Necessary fields
        JSONObject json = base.exportToJSON();

        // Values to json
        json.AddField("type", __type.ToString());
        json.AddField("rewards", ISString.Serialize(__values, ','));
        return json;
    }

    // To values
    public override Dictionary<string, string> getValues() {
        Dictionary<string, string> values = base.getValues();

        values.Add("type", __type.ToString());
        values.Add("rewards", ISString.Serialize(__values, ','));

        return values;
    }

    // From values
    public override void setValues(Dictionary<string, string> _values) {
        base.setValues(_values);

        // Only the type is read back here; the reward list changes through addReward and
        // setReward.
        if (_values.ContainsKey("type")) {
            __type = ISString.ParseInt(_values["type"], 0);
        }
    }

    public string exportValues() {
        return ISString.Serialize(__values, ',');
    }

    // Get object type
    public override string getObjectType() {
        return OBJECT_TYPE;
    }

    /**
     * Custom
     */
    protected void filterValues() {
        // Drops zeros and negatives and sorts the rest in descending order, so [10, 0, 50, -5]
        // becomes [50, 10]. An empty list is left as it is.
        if (__values.Count > 0) {
            List<int> filter = new List<int>();
            for (int i = 0; i < __values.Count; i++) {
                if (__values[i] > 0) {
                    filter.Add(__values[i]);
                }
            }

            __values = filter;
            __values.Sort(delegate (int x, int y) {
                return y.CompareTo(x);
            });
        }
    }

    // SETTERS
    public void setIdOrganization(string _id) {
        __idOrganization = _id;
    }

    // GETTERS
    public int getType() {
        return __type;
    }
    public int getNbValues() {
        return __values.Count;
    }
    /// <summary>
    /// Ranks are 1-based. Each ratio is the value divided by the top value, and each diff is the
    /// change from the previous ratio, starting from 1.0. Example: [100, 50, 20] gives ratios 1.0,
    /// 0.5 and 0.2, and diffs 0, -0.5 and -0.3.
    /// </summary>
    public List<BSOrganizationRewardRank> getRewards() {
        List<BSOrganizationRewardRank> ranks = new List<BSOrganizationRewardRank>();
        float previousRatio = 1.0f;
        for (int i = 0; i < __values.Count; i++) {
            float ratioFromTop = __values[i] / (float) __values[0];
            float ratioDiffFromPrevious = ratioFromTop - previousRatio;

            BSOrganizationRewardRank rank = new BSOrganizationRewardRank(i + 1, __values[i], ratioFromTop, ratioDiffFromPrevious);
            ranks.Add(rank);
            previousRatio = ratioFromTop;
        }

        return ranks;
    }

    public void addReward(int _value) {
        __values.Add(_value);
        filterValues();
    }

    /// <summary>
    /// An out-of-range index is ignored. Because the list is filtered again, a value of 0 removes
    /// the entry, and a new value can move to another index.
    /// </summary>
    public void setReward(int _index, int _value) {
        if (_index >= 0 && _index < __values.Count) {
            __values[_index] = _value;
            filterValues();
        }
    }
}
