/*
 * Holds one membership record read from JSON: the member object id, the organization, region and
 * club ids it belongs to, a name with four free info strings, and UTC start and end dates.
 * getObjectNamesNeeded turns the non-empty relational ids into reference keys the caller can
 * resolve before using the record. Region and club can be changed after parsing through setters,
 * and isActive compares only the end date with the current UTC time.
 */
using System;
using System.Collections.Generic;

/// =========================================================================
/// Class defining a member of a division, either a skater or a region, and their relationnal context (start/end dates, region, club).
/// =========================================================================
public class BSDelegationMembershipInfo
{
    // Content
	protected string __id = "";
    protected string __idOrganization = "";
    protected string __idRegion = "";
    protected string __idClub = "";

    protected string __name = "";
    protected string __info1 = "";
    protected string __info2 = "";
    protected string __info3 = "";
    protected string __info4 = "";

    /// <summary>
    /// Both dates are parsed as UTC; when no date is read they hold default(DateTime).
    /// </summary>
    protected DateTime __dateStart; // UTC. First day as member
    protected DateTime __dateEnd;   // UTC. Last day as member

    public BSDelegationMembershipInfo()
    {
    }

    public BSDelegationMembershipInfo(JSONObject _json)
    {
        initFromJSON(_json);
    }

    public void initFromJSON(JSONObject _json)
    {
        // Delegated object id
        __id = ISAWS.GetValueFromJSON(_json, "id_object", "");

        // Relational ids
        __idOrganization = ISAWS.GetValueFromJSON(_json, "id_organization", "");
        __idRegion = ISAWS.GetValueFromJSON(_json, "id_region", "");
        __idClub = ISAWS.GetValueFromJSON(_json, "id_club", "");
        
        // Object info
        __name = ISAWS.GetValueFromJSON(_json, "name", "");
        __info1 = ISAWS.GetValueFromJSON(_json, "info_1", "");
        __info2 = ISAWS.GetValueFromJSON(_json, "info_2", "");
        __info3 = ISAWS.GetValueFromJSON(_json, "info_3", "");
        __info4 = ISAWS.GetValueFromJSON(_json, "info_4", "");

        // Dates
        string dateStart = ISAWS.GetValueFromJSON(_json, "date_start", "");
        // Missing or empty date strings are passed on as "", with default(DateTime) as the last
        // argument to ISString.ParseUtcDate.
        __dateStart = ISString.ParseUtcDate(dateStart, 0, default(DateTime));
        string dateEnd = ISAWS.GetValueFromJSON(_json, "date_end", "");
        __dateEnd = ISString.ParseUtcDate(dateEnd, 0, default(DateTime));
    }

    /// -------------------------------------------------------------------------
    /// Get the referential needed to process this info.
    /// -------------------------------------------------------------------------
    public List<string> getObjectNamesNeeded()
    {
        List<string> requires = new List<string>();

        // Organization
        if(!ISString.IsEmpty(__idOrganization))
        {
            // Region and club ids below use the same "organization:" prefix, so all three are
            // requested as organizations.
            requires.Add("organization:" + __idOrganization);
        }

        // Region
        if (!ISString.IsEmpty(__idRegion))
        {
            requires.Add("organization:" + __idRegion);
        }

        // Club
        if (!ISString.IsEmpty(__idClub))
        {
            requires.Add("organization:" + __idClub);
        }

        // Empty ids are skipped, so the list may be empty; equal ids for organization, region or
        // club produce repeated entries.
        return requires;
    }

    public string getOrganizationId() { return __idOrganization; }

    public string getRegionId() { return __idRegion; }
    /// <summary>
    /// Overrides the parsed region; getObjectNamesNeeded uses the new value on its next call.
    /// </summary>
    public void setRegionId(string _value) { __idRegion = _value; }

    public string getClubId() { return __idClub; }
    public void setClubId(string _value) { __idClub = _value; }

    public string getName() { return __name; }
    public string getInfo1() { return __info1; }
    public string getInfo2() { return __info2; }
    public string getInfo3() { return __info3; }
    public string getInfo4() { return __info4; }

    public DateTime getDateStart() { return __dateStart; }
    public DateTime getDateEnd() { return __dateEnd; }
    /// <summary>
    /// The start date is not checked; a record with no end date is never active, because
    /// default(DateTime) is earlier than the current time.
    /// </summary>
    public bool isActive() { return (DateTime.UtcNow < __dateEnd); }
}
