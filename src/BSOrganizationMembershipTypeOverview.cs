/*
 * Read-only summary of one membership type built directly from JSON: its id (defaulting to "all"),
 * its display name and its member count.
 */
using UnityEngine;

public class BSOrganizationMembershipTypeOverview {
    // Data
    protected string __id;
    protected string __name;
    protected int __count;

	//
	// Constructor
	//
	public BSOrganizationMembershipTypeOverview(JSONObject _json) {
        __id = ISAWS.GetValueFromJSON(_json, "id", "all");
        __name = ISAWS.GetValueFromJSON(_json, "name", "");
        __count = ISAWS.GetValueFromJSONToInt(_json, "count", 0);
	}

    public string getId() {
        return __id;
    }
    public string getName() {
        return __name;
    }
    public int getCount() {
        return __count;
    }
}
