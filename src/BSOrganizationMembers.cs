/*
 * Holds one page of an organization's member listing parsed from JSON: the selected
 * membership-type filter, the current page number and page count, the membership types with their
 * counts, and the members. initFromJSON clears both lists before refilling them, so loading
 * another page replaces the previous contents instead of appending. The getters return the live
 * lists, not copies.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSOrganizationMembers : BSObject {
    // Object type
    public const string OBJECT_TYPE = "OrganizationMembers";

    // Pagination
    protected int __pageNumber;
    /// <summary>
    /// Total number of pages, read from "page_nb", while __pageNumber comes from "page"; both
    /// default to 0.
    /// </summary>
    protected int __pageNb;

    // Filters
    protected string __idMembershipType = "all";

    // Data
    protected List<BSOrganizationMembershipTypeOverview> __memberships = new List<BSOrganizationMembershipTypeOverview>();
    protected List<BSMember> __members = new List<BSMember>();

    /**
     * Constructor
     */

    // Null constructor
    public BSOrganizationMembers() : base() { }

    // Local constructor
    public BSOrganizationMembers(JSONObject _json) : base(_json) { }


    /**
     * Utils
     */

    public override string getObjectType() {
        return OBJECT_TYPE;
    }
    public override void initFromJSON(JSONObject _json) {
        base.initFromJSON(_json);
        // The filter falls back to "all", the same id a membership type overview gets when its own
        // id is missing.
        __idMembershipType = ISAWS.GetValueFromJSON(_json, "selected", "all");

        __pageNumber = ISAWS.GetValueFromJSONToInt(_json, "page", 0);
        __pageNb = ISAWS.GetValueFromJSONToInt(_json, "page_nb", 0);

        __memberships.Clear();
        if (_json.HasField("memberships")) {
            List<JSONObject> jsonMemberships = _json.GetField("memberships").list;
            if (jsonMemberships != null) {
                for (int i = 0; i < jsonMemberships.Count; i++) {
                    BSOrganizationMembershipTypeOverview membership = new BSOrganizationMembershipTypeOverview(jsonMemberships[i]);
                    __memberships.Add(membership);
                }
            }
        }

        __members.Clear();
        if (_json.HasField("members")) {
            List<JSONObject> jsonMembers = _json.GetField("members").list;
            if (jsonMembers != null) {
                for (int i = 0; i < jsonMembers.Count; i++) {
                    BSMember member = new BSMember(jsonMembers[i]);
                    __members.Add(member);
                }
            }
        }
    }

    public List<BSMember> getMembers() {
        return __members;
    }
    public List<BSOrganizationMembershipTypeOverview> getMemberships() {
        return __memberships;
    }
    public string getIdMembershipType() {
        return __idMembershipType;
    }
    public int getPage() {
        return __pageNumber;
    }
    public int getPageNb() {
        return __pageNb;
    }
}
