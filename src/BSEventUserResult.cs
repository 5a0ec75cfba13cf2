/*
 * Holds one user's result in an event, adding the division id, seed, participant label, rank and
 * prize money to the inherited event data. initFromJSON reads these after the base fields, and
 * exportToJSON writes them back.
 */
using UnityEngine;

/// <summary>
/// Result of a participatioon in an event
/// </summary>
public class BSEventUserResult : BSEvent {
	public const string OBJECT_TYPE = "EventUserResult";

	protected string __idDivision;
	protected int __prizeMoney;
	protected int __seed;
	protected BSOrganizationEventParticipant.Label __label;

	// compte perso
	protected int __rank = -1;

	public BSEventUserResult() {}
	public BSEventUserResult(JSONObject _json) : base(_json) {}

	// --------------------------------------------------------------
	// function initFromJSON
	override public void initFromJSON(JSONObject _json) {
		base.initFromJSON(_json);

		__idDivision = ISAWS.GetValueFromJSON(_json, "id_division", "");
		__seed = ISAWS.GetValueFromJSONToInt(_json, "seed", 0);
		// The label travels as a string: StringToLabel converts it on load, and exportToJSON
		// writes the ToString() form of __label.
		__label = BSOrganizationEventParticipant.StringToLabel(ISAWS.GetValueFromJSON(_json, "label", ""));
		// A missing rank reads as 0, so the -1 initializer remains only on results that were never
		// loaded from JSON.
		__rank = ISAWS.GetValueFromJSONToInt(_json, "rank", 0);
		__prizeMoney = ISAWS.GetValueFromJSONToInt(_json, "prize_money", 0);
	}

	// --------------------------------------------------------------
	// function exportToJSON
	override public JSONObject exportToJSON() {
		JSONObject json = base.exportToJSON();
		json.AddField("id_division", __idDivision);
		// Seed, rank and prize money go in through the integer form of AddField, not as strings.
		json.AddField("seed", __seed);
		json.AddField("label", __label.ToString());
		json.AddField("rank", __rank);
		json.AddField("prize_money", __prizeMoney);
		return json;
	}

	// --------------------------------------------------------------
	// getIdDivision
	public string getIdDivision() {
		return(__idDivision);
	}

	// --------------------------------------------------------------
	// getPrizeMoney
	public int getPrizeMoney() {
		return(__prizeMoney);
	}

	// --------------------------------------------------------------
	// getRank
	public int getRank() {
		return(__rank);
	}

	// --------------------------------------------------------------
	// getSeed
	public int getSeed() {
		return(__seed);
	}

	// --------------------------------------------------------------
	// getObjectType()
	override public string getObjectType() {
		return OBJECT_TYPE;
	}
} // end of BSEventUserResult
