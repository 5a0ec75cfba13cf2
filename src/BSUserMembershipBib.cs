/*
 * Holds one bib assignment row: athlete id, name, membership name, bib number, region and division
 * read from JSON, plus an error flag that only setHasError changes. getObjectNamesNeeded adds the
 * region and division names needed for display, and getName title-cases the stored name on each
 * call.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSUserMembershipBib : BSObject
{
    public const string     OBJECT_TYPE         = "UserMembershipBib";

    /// <summary>
    /// Not read from JSON; stays false until setHasError is called.
    /// </summary>
    protected bool          __hasError          = false;
    protected string        __idAthlete         = "";
    protected string        __name              = "";
    protected string        __membershipName    = "";
    protected string        __bibNumber         = "";
    protected string        __idRegion          = "";
    protected string        __idDivision        = "";
    
    public BSUserMembershipBib()
    {
    }

    public BSUserMembershipBib(JSONObject _json) : base(_json)
    {
    }

    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }

    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);
        __idAthlete             = ISAWS.GetValueFromJSON(_json, "athlete_id", "");
        __name                  = ISAWS.GetValueFromJSON(_json, "name", "");
        __membershipName        = ISAWS.GetValueFromJSON(_json, "membership_name", "");
        __bibNumber             = ISAWS.GetValueFromJSON(_json, "bib_number", "");
        __idRegion               = ISAWS.GetValueFromJSON(_json, "id_region", "");
        __idDivision            = ISAWS.GetValueFromJSON(_json, "id_division", "");
        // A division id that parses to 0 becomes "" so no division name is requested.
        if (ISString.ParseInt(__idDivision) == 0)
        {
            __idDivision        = "";
        }
    }

    /// <summary>
    /// Adds "organization:" plus the region id and "organization_division:" plus the division id to
    /// the base list, each only when that id is not empty.
    /// </summary>
    public override List<string> getObjectNamesNeeded()
    {
        List<string> names      = base.getObjectNamesNeeded();
        if (!ISString.IsEmpty(__idRegion))
        {
            names.Add("organization:"+__idRegion);
        }
        if (!ISString.IsEmpty(__idDivision))
        {
            names.Add("organization_division:" + __idDivision);
        }
        return names;
    }

    public string getIdRegion()
    {
        return __idRegion;
    }

    public string getIdDivision()
    {
        return __idDivision;
    }

    public string getBibNumber()
    {
        return __bibNumber;
    }

    /// <summary>
    /// Title-cases on every call; the stored name keeps its original casing.
    /// </summary>
    public string getName()
    {
        return ISString.ToTitleCase(__name);
    }

    public string getMembershipName()
    {
        return (__membershipName);
    }

    public void setHasError(bool _error)
    {
        __hasError               = _error;
    }

    public bool getHasError()
    {
        return (__hasError);
    }
}
