/*
 * Parses per-account data from a JSON record into one of two subclasses. Admin data holds
 * organization ids with access rights; user data holds favorites, counters, athlete claim details
 * and subscription fields. CreateFromJSON chooses the subclass, and the base constructor then runs
 * the overridden initFromJSON. exportToJSON writes a subset of the fields back, and setValues
 * applies profile edits. Both subclasses share the email read by the base class.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BSAppUserData
{
    protected string __email = "";

    /// <summary>
    /// initFromJSON is virtual, so the subclass override runs here, before the subclass constructor
    /// body. This works because C# runs subclass field initializers, such as the organizations
    /// dictionary, before this constructor. Moving them into a constructor body would leave them
    /// null during parsing.
    /// </summary>
    public BSAppUserData(JSONObject _json)
    {
        initFromJSON(_json);
    }

    public virtual void initFromJSON(JSONObject _json)
    {
        __email = ISAWS.GetValueFromJSON(_json, "email", "");
    }

    public abstract JSONObject exportToJSON(JSONObject _json);
    public abstract void setValues(Dictionary<string, string> _values);

    public virtual bool isAdmin()
    {
        return false;
    }

    /// <summary>
    /// Only the field's presence matters. An admin record with an empty organizations array still
    /// yields admin data, and a record lacking the field yields user data.
    /// </summary>
    public static BSAppUserData CreateFromJSON( JSONObject _json )
    {
        if ( _json.HasField("organizations") )
        {
            return new BSAppUserData_admin(_json);
        }

        return new BSAppUserData_user(_json);
    }

    public string getEmail()
    {
        return __email;
    }
}

public class BSAppUserData_admin : BSAppUserData
{
    /// <summary>
    /// Access levels stored per organization. access_rights values are kept as read, without
    /// checking them against these constants.
    /// </summary>
    public const int ACCESS_OWNER = 0;
    public const int ACCESS_ADMIN = 1;
    public const int ACCESS_USER = 2;

    protected bool __emailConfirmed;
    protected Dictionary<string, int> __organizations = new Dictionary<string, int>();    // organization Ids

    public BSAppUserData_admin(JSONObject _json): base(_json)
    {
    }

    public override bool isAdmin()
    {
        return true;
    }

    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        // Only the integer 1 counts as confirmed; a missing field or any other number gives false.
        __emailConfirmed = ( ISAWS.GetValueFromJSONToInt(_json, "email_confirmed", 0) == 1 );

        // Clearing first makes a repeated initFromJSON call replace the organizations instead of
        // merging them.
        __organizations.Clear();
        if ( _json.HasField("organizations") )
        {
            List<JSONObject> orgs = _json.GetField("organizations").list;
            for ( var i=0; i<orgs.Count; i++ )
            {
                // A missing id gives an empty-string key. A repeated id keeps the access rights of
                // its first entry because later duplicates are skipped.
                string idOrg = ISAWS.GetValueFromJSON(orgs[i], "id_organization", "");
                int access = ISAWS.GetValueFromJSONToInt(orgs[i], "access_rights", 0);    // default to OWNER because we might want to modify org when updating from userprofile

                if ( !__organizations.ContainsKey(idOrg) )
                {
                    __organizations.Add(idOrg, access);
                }
            }
        }
    }

    /// <summary>
    /// Appends only the organizations array to the caller's JSON; email and the confirmation flag
    /// are not written. Each entry uses the same two keys that initFromJSON reads, so the output
    /// can be parsed back.
    /// </summary>
    public override JSONObject exportToJSON(JSONObject _json)
    {
        JSONObject orgsJSON = new JSONObject(JSONObject.Type.ARRAY);

        foreach ( KeyValuePair<string, int> pair in __organizations )
        {
            JSONObject orgJSON = new JSONObject();
            orgJSON.AddField("id_organization", pair.Key);
            orgJSON.AddField("access_rights", pair.Value);
            orgsJSON.Add(orgJSON);
        }

        _json.AddField("organizations", orgsJSON);

        return _json;
    }

    public override void setValues(Dictionary<string, string> _values)
    {
        // no user profile for admins
    }

    /// <summary>
    /// Returns a new list of ids only. Access rights are dropped, and changing the list leaves the
    /// dictionary untouched.
    /// </summary>
    public List<string> getOrganizations()
    {
        List<string> orgs = new List<string>();
        foreach ( KeyValuePair<string, int> pair in __organizations )
        {
            orgs.Add(pair.Key);
        }
        return orgs;
    }

    public bool isEmailConfirmed()
    {
        return __emailConfirmed;
    }

    public void setEmailConfirmed(bool _confirmed = true)
    {
        __emailConfirmed = _confirmed;
    }
}

public class BSAppUserData_user : BSAppUserData
{
    public const int SUBSCRIPTION_LEVEL_FREE = 0;
    public const int SUBSCRIPTION_LEVEL_SILVER = 1;
    public const int SUBSCRIPTION_LEVEL_GOLD = 2;

    protected List<string> __favSports = new List<string>();
    protected List<string> __favOrganizers = new List<string>();
    protected List<string> __favAthletes = new List<string>();

    protected int __nbWhatsNew = 0;
    protected int __nbNews = 0;

    protected string __idAthlete = "";

    protected bool __emailVerified = false;

    protected string __firebaseId = "";

    protected string __claimId = "";
    protected string __claimCode = "";
    protected string __claimEmail = "";

    protected int __shoppingCartItems = 0;

    protected string __defaultCurrency = "usd";

    protected bool __subscriptionInit = false;
    protected int __subscriptionLevel = SUBSCRIPTION_LEVEL_FREE;

    protected string __subscriptionSupportId = "";
    protected bool __subscriptionSupportIsOrg = false;

    public BSAppUserData_user(JSONObject _json): base(_json)
    {
    }

    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        // Each favorites field is a comma-separated string turned into a list. A missing field is
        // passed on as an empty string.
        __favSports = ISString.DeserializeList(ISAWS.GetValueFromJSON(_json, "fav_sports", ""), ',');
        __favOrganizers = ISString.DeserializeList(ISAWS.GetValueFromJSON(_json, "fav_organizers", ""), ',');
        __favAthletes = ISString.DeserializeList(ISAWS.GetValueFromJSON(_json, "fav_athletes", ""), ',');

        __nbWhatsNew = ISAWS.GetValueFromJSONToInt(_json, "nb_whatsnew", 0);
        __nbNews = ISAWS.GetValueFromJSONToInt(_json, "nb_news", 0);

        __idAthlete = ISAWS.GetValueFromJSON(_json, "id_athlete", "");

        // The email counts as verified when email_code is missing or empty. A non-empty code means
        // verification is still pending.
        __emailVerified = ISString.IsEmpty( ISAWS.GetValueFromJSON(_json, "email_code", "") );

        __firebaseId = ISAWS.GetValueFromJSON(_json, "firebase_id", "");

        __claimId = ISAWS.GetValueFromJSON(_json, "claim_id", "");
        __claimCode = ISAWS.GetValueFromJSON(_json, "claim_code", "");
        __claimEmail = ISAWS.GetValueFromJSON(_json, "claim_email", "");

        __shoppingCartItems = ISAWS.GetValueFromJSONToInt(_json, "cart_nbitems", 0);

        // This overwrites the "usd" initializer, so a record without default_currency leaves the
        // currency empty.
        __defaultCurrency = ISAWS.GetValueFromJSON(_json, "default_currency", "");

        // As with the other integer flags, only the value 1 makes this true.
        __subscriptionInit = ( ISAWS.GetValueFromJSONToInt(_json, "subscription_init", 0) == 1 );
        __subscriptionLevel = ISAWS.GetValueFromJSONToInt(_json, "subscription_level", 0);

        __subscriptionSupportId = ISAWS.GetValueFromJSON(_json, "subscription_support_id", "");
        __subscriptionSupportIsOrg = ( ISAWS.GetValueFromJSONToInt(_json, "subscription_support_is_org", 0) == 1 );
    }

    /// <summary>
    /// Writes only the three favorites lists (joined with commas) and the athlete id. Counters,
    /// claim and subscription fields are not exported.
    /// </summary>
    public override JSONObject exportToJSON(JSONObject _json)
    {
        _json.AddField("fav_sports", ISString.Serialize(__favSports, ",", false));
        _json.AddField("fav_organizers", ISString.Serialize(__favOrganizers, ",", false));
        _json.AddField("fav_athletes", ISString.Serialize(__favAthletes, ",", false));
        _json.AddField("id_athlete", __idAthlete);

        return _json;
    }

    /// <summary>
    /// Only keys that are present change anything, and favorites values are split on commas as in
    /// initFromJSON. All other keys are ignored.
    /// </summary>
    public override void setValues(Dictionary<string, string> _values)
    {
        if ( _values.ContainsKey("fav_sports") )
        {
            __favSports = ISString.DeserializeList(_values["fav_sports"], ',');
        }

        if ( _values.ContainsKey("fav_organizers") )
        {
            __favOrganizers = ISString.DeserializeList(_values["fav_organizers"], ',');
        }

        if ( _values.ContainsKey("fav_athletes") )
        {
            __favAthletes = ISString.DeserializeList(_values["fav_athletes"], ',');
        }

        if ( _values.ContainsKey("default_currency") )
        {
            __defaultCurrency = _values["default_currency"];
        }
    }

    public string getDefaultCurrency()
    {
        return __defaultCurrency;
    }

    public void setDefaultCurrency( string _currency )
    {
        __defaultCurrency = _currency;
    }

    /// <summary>
    /// The live list is returned, so callers that add or remove ids change this object's favorites
    /// directly.
    /// </summary>
    public List<string> getFavoritesSportGroups()
    {
        return __favSports;
    }

    public List<string> getFavoritesOrganizers()
    {
        return __favOrganizers;
    }

    public List<string> getFavoritesUsers()
    {
        return __favAthletes;
    }

    public bool isFollowingSportGroup( string _id )
    {
        return __favSports.Contains(_id);
    }

    public bool isFollowingOrganizer( string _id )
    {
        return __favOrganizers.Contains(_id);
    }

    public bool isFollowingUser( string _id )
    {
        return __favAthletes.Contains(_id);
    }

    public int getNbWhatsNew()
    {
        return __nbWhatsNew;
    }

    public void setNbWhatsNew( int _nb )
    {
        __nbWhatsNew = _nb;
    }

    public int getNbNews()
    {
        return __nbNews;
    }

    public int getNbShoppingCartItems()
    {
        return __shoppingCartItems;
    }

    public void setNbShoppingCartItems( int _nb )
    {
        __shoppingCartItems = _nb;
    }

    public void setNbNews( int _nb )
    {
        __nbNews = _nb;
    }

    /// <summary>
    /// True only when an email is set and its code was non-empty at load time. An account without
    /// an email never needs verification.
    /// </summary>
    public bool requireEmailVerification()
    {
        if ( ISString.IsEmpty(__email) )
        {
            return false;
        }

        if ( __emailVerified )
        {
            return false;
        }

        return true;
    }

    public bool isFirebaseIdEmpty()
    {
        return ISString.IsEmpty(__firebaseId);
    }

    /// <summary>
    /// The firebase id alone decides this, so it is always the negation of isFirebaseIdEmpty.
    /// </summary>
    public bool isIdentified()
    {
        return !ISString.IsEmpty(__firebaseId);
    }

    public bool hasAthlete()
    {
        return !ISString.IsEmpty(__idAthlete);
    }

    public bool isClaimingAthlete()
    {
        return !ISString.IsEmpty(__claimId);
    }

    public void setIdAthlete( string _id )
    {
        __idAthlete = _id;
    }

    public string getIdAthlete()
    {
        return __idAthlete;
    }

    public string getClaimId()
    {
        return __claimId;
    }

    public string getClaimCode()
    {
        return __claimCode;
    }

    public string getClaimEmail()
    {
        return __claimEmail;
    }

    public int getSubscriptionLevel()
    {
        return __subscriptionLevel;
    }

    public bool isSubscriptionInit()
    {
        return __subscriptionInit;
    }

    public string getSubscriptionSupportId()
    {
        return __subscriptionSupportId;
    }

    public bool getSubscriptionSupportIsOrg()
    {
        return __subscriptionSupportIsOrg;
    }

    /// <summary>
    /// Marks the subscription as initialised and records which id it supports and whether that id
    /// is an organization.
    /// </summary>
    public void updateUserSubscriptionSupport( string _id, bool _isOrg )
    {
        __subscriptionInit = true;
        __subscriptionSupportId = _id;
        __subscriptionSupportIsOrg = _isOrg;
    }
}
