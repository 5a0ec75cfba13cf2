/*
 * Display record for one row of a reward table. BSOrganizationReward.getRewards builds it with a
 * 1-based rank, the amount, the ratio to the top amount, and the change in that ratio from the
 * rank above.
 */
using UnityEngine;

public class BSOrganizationRewardRank : BSObject {
    public const string OBJECT_TYPE = "OrganizationRewardRank";

	protected int __rank;
    protected int __value;

    // Helper for GUI UX
    protected float __ratioFromTop;
    /// <summary>
    /// When built by getRewards, this is 0 for rank 1 and zero or negative after that, since the
    /// values are sorted in descending order.
    /// </summary>
    protected float __ratioDiffFromPrevious;

    /**
	 * Constructors
	 */
    // Default constructor
    public BSOrganizationRewardRank() { }

    // Custom
    public BSOrganizationRewardRank(int _rank, int _value, float _fromTop, float _fromPrevious) {
        __rank = _rank;
        __value = _value;
        __ratioFromTop = _fromTop;
        __ratioDiffFromPrevious = _fromPrevious;
    }

    // Local constructor
	public BSOrganizationRewardRank(JSONObject _json) : base(_json) { }

	/**
	 * Object specific methods
	 */

    // Object type
    public override string getObjectType() {
        return OBJECT_TYPE;
    }

    // Getters
    public int getRank() {
        return __rank;
    }
    public int getValue() {
        return __value;
    }

    public float getRatioFromTop() {
        return __ratioFromTop;
    }
    public float getRatioDiffFromPrevious() {
        return __ratioDiffFromPrevious;
    }
}
