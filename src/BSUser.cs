/*
 * Holds a user or team profile and moves it between a JSON object, read by initFromJSON and
 * written by exportToJSON, and a flat string dictionary, applied by setValues and built by
 * getValues. Each of these calls the base class first, and later steps use __id and __name, which
 * this class does not declare. Disability choices and T-shirt size travel as enum member names,
 * converted by static parsers that fall back to a fixed member on any parse failure. The remaining
 * methods derive display values such as age, short name, claim status, street line and transponder
 * text from the stored fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BSUser : BSEntity
{
    public const string             OBJECT_TYPE                             = "User";

    //team
    protected string                __email;
    protected bool                  __isGhost;
    protected bool                  __isTeam;
    /// <summary>
    /// Set by the parameter constructor only when the user is a team, but initFromJSON assigns it
    /// for every user from team_sport.
    /// </summary>
    protected BSApp.Sport           __teamSport;
    /// <summary>
    /// Read from team_roster_size or set through setTeamSize; this class never recomputes it from
    /// __teamRoster.Count, so the two can differ.
    /// </summary>
    protected int                   __teamSize                  = 0;
    protected List<BSUserRoster>    __teamRoster                = new List<BSUserRoster>();
    protected string                __teamColorPrimary          = "";

    //user
    protected bool                  __mustVerify                = false;
    protected string                __avatarCustomization;
    /// <summary>
    /// Set only through the parameter constructor; when present, getValues lets it add to or
    /// replace the dictionary it returns.
    /// </summary>
    protected BSUserOrigin          __origin                    = null;
    protected int                   __homespotId                = 0;
    /// <summary>
    /// initFromJSON stores only __homespotId, so the spot object is attached separately through
    /// setHomeSpot.
    /// </summary>
    protected ISSurfAtlasSpot       __homespot                  = null;
    /// <summary>
    /// A value above zero is what isVerified treats as a claimed account.
    /// </summary>
    protected int                   __idUser                    = 0;
    protected bool                  __birthdateOk               = false;
    protected string                __phoneNumber               = "";
    protected string                __emergencyName             = "";
    protected string                __emergencyPhoneNumber      = "";
    protected string                __addressValue              = "";
    protected string                __addressCountry            = "";
    protected string                __addressCountryCode        = "";
    protected string                __addressAal1               = "";
    protected string                __addressAal2               = "";
    protected float                 __addressLat                = 0;
    protected float                 __addressLng                = 0;
    protected string                __addressLocality           = "";
    protected string                __addressPostalCode         = "";
    protected string                __addressStreetNumber       = "";
    protected string                __addressRoute              = "";
    protected string                __hometown                  = "";
    protected string                __countryCode;
    /// <summary>
    /// Kept as the date part only: both initFromJSON and setValues cut longer strings to their
    /// first 10 characters, and getAge parses this value.
    /// </summary>
    protected string                __birthdate                 = "0000-00-00 00:00:00"; //Format "1900-09-02"
    protected BSAgeClass.Gender     __gender;
    protected int                   __height                    = 0;
    protected int                   __weight                    = 0;
    /// <summary>
    /// Stance codes for __stance; they are static fields rather than constants, and incoming stance
    /// numbers are stored as read without being checked against them.
    /// </summary>
    public static int STANCE_UNKNOWN             = 0;
    public static int STANCE_GOOFY               = 1;
    public static int STANCE_REGULAR             = 2;
    protected int                   __stance                    = STANCE_UNKNOWN;

    protected string                __sponsors                  = "";
    protected string                __bikeBrand                 = "";
    protected string                __transponder               = "";
    protected bool                  __hasDisability             = false;
    protected List<Disability>      __disabilityList            = new List<Disability>();
    protected string                __disabilityOthers          = "";
    protected SizeTShirt            __sizeTShirt                = SizeTShirt.unknown;
    protected List<BSEventStory>    __stories                   = new List<BSEventStory>();

    protected Dictionary<string, int>   __registrationStatus    = new Dictionary<string, int>();//key is id_division and value is registration status of the division
    /// <summary>
    /// The initializer only holds until initFromJSON runs, which sets false when memberships_ok is
    /// missing because its fallback is 0.
    /// </summary>
    protected bool                  __membershipOk               = true;

    /// <summary>
    /// Result of getClaimStatus, where must_verify is checked before the other two.
    /// </summary>
    public enum ClaimStatus
    {
        must_verify,
        not_claimed,
        claimed
    }

    /// <summary>
    /// Stored and read back as member names by exportDisabilityList and importDisabilityList, so
    /// renaming a member changes which stored names still parse.
    /// </summary>
    public enum Disability
    {
        Amputee,
        CerebralPalsy,
        HearingImpaired,
        MultipleSclerosis,
		PTSD,
        SpinalCordInjury,
        Stroke,
        TraumaticBrainInjury,
        VisuallyImpaired
    }

    /// <summary>
    /// StringToSizeTShirt accepts these numbers as text too, so "5" parses to m just as "m" does.
    /// </summary>
    public enum SizeTShirt
    {
        unknown,    // 0
        xxxs,       // 1
        xxs,        // 2
        xs,         // 3
        s,          // 4
        m,          // 5
        l,          // 6
        xl,         // 7
        xxl,        // 8
        xxxl,       // 9
    }

    public BSUser()
    {

    }

    /// <summary>
    /// Does not go through initFromJSON; unlisted fields keep their initializers, and __teamSport
    /// is converted from _teamSport only when _isTeam is true, otherwise it keeps the enum's
    /// default value.
    /// </summary>
    public BSUser(BSUserOrigin _origin = null, bool _isGhost = false, bool _isTeam = false, string _teamSport = "", string _countryCode = "")
    {
        __origin                 = _origin;
        __isGhost               = _isGhost;
        __isTeam                = _isTeam;
        __countryCode           = _countryCode;

        if (__isTeam)
        {
            __teamSport         = BSApp.StringToSport(_teamSport);
        }
    }

    public BSUser(JSONObject _json) : base(_json)
    {

    }

    /// <summary>
    /// Rebuilds the profile from a server object: each field read here is overwritten using the
    /// fallback passed to its read, and the story and roster lists are cleared before refilling, so
    /// calling it again on the same instance replaces data instead of appending it.
    /// </summary>
    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);
        __email                 = ISAWS.GetValueFromJSON(_json, "email",                    "");
        __homespotId            = ISAWS.GetValueFromJSONToInt(_json, "homespot",            0);
        // Flags arrive as text and only exactly "1" counts as true; "true", "0" or a missing key
        // all give false.
        __isGhost               = (ISAWS.GetValueFromJSON(_json, "is_ghost",                "") == "1");
        __isTeam                = (ISAWS.GetValueFromJSON(_json, "is_team",                 "") == "1");
        __teamSport             = BSApp.StringToSport(ISAWS.GetValueFromJSON(_json, "team_sport", ""));
        __teamSize              = ISAWS.GetValueFromJSONToInt(_json, "team_roster_size",    0);
        __teamColorPrimary      = ISAWS.GetValueFromJSON(_json, "team_color_primary",       "");
        __mustVerify            = (ISAWS.GetValueFromJSON(_json, "must_verify",             "") == "1");
        __avatarCustomization   = ISAWS.GetValueFromJSON(_json, "avatar_customization",     "");
        __idUser                = ISAWS.GetValueFromJSONToInt(_json, "id_user",             0);
        __birthdateOk           = (ISAWS.GetValueFromJSONToInt(_json, "birth_verified",     0) == 1);
        __phoneNumber           = ISAWS.GetValueFromJSON(_json, "phone_number",             "");
        __emergencyName         = ISAWS.GetValueFromJSON(_json, "emergency_name",           "");
        __emergencyPhoneNumber  = ISAWS.GetValueFromJSON(_json, "emergency_phone",          "");
        __addressValue          = ISAWS.GetValueFromJSON(_json, "address_value",            "");
        __addressCountry        = ISAWS.GetValueFromJSON(_json, "address_country",          "");
        __addressCountryCode    = ISAWS.GetValueFromJSON(_json, "address_country_code",     "");
        __addressAal1           = ISAWS.GetValueFromJSON(_json, "address_aal1",             "");
        __addressAal2           = ISAWS.GetValueFromJSON(_json, "address_aal2",             "");
        __addressLat            = ISAWS.GetValueFromJSONToFloat(_json, "address_lat",       0f);
        __addressLng            = ISAWS.GetValueFromJSONToFloat(_json, "address_lng",       0f);
        __addressLocality       = ISAWS.GetValueFromJSON(_json, "address_locality",         "");
        __addressPostalCode     = ISAWS.GetValueFromJSON(_json, "address_postal_code",      "");
        __addressStreetNumber   = ISAWS.GetValueFromJSON(_json, "address_street_number",    "");
        __addressRoute          = ISAWS.GetValueFromJSON(_json, "address_route",            "");
        __hometown              = ISAWS.GetValueFromJSON(_json, "hometown",                 "");
        __countryCode              = ISAWS.GetValueFromJSON(_json, "country_code",                 "");
        __birthdate             = ISAWS.GetValueFromJSON(_json, "birthdate",                "");
        // Trims a timestamp to its date part, e.g. "1990-05-12 08:30:00" becomes "1990-05-12";
        // shorter strings, including the empty fallback, are kept as they are.
        if (!ISString.IsEmpty(__birthdate) && __birthdate.Length >= 10)
        {
            //Strip hours from birthdate

            __birthdate         = __birthdate.Substring(0, 10);
        }
        __weight                = ISAWS.GetValueFromJSONToInt(_json, "weight",              0);
        __height                = ISAWS.GetValueFromJSONToInt(_json, "height",              0);
        __gender                = BSAgeClass.StringToGender(ISAWS.GetValueFromJSON(_json, "gender", ""));
        __sponsors              = ISAWS.GetValueFromJSON(_json, "sponsors",                 "");
        // ISString.RemoveLineFeed is given ", " as the replacement, so a multi-line sponsor list
        // is stored on one line.
        __sponsors              = ISString.RemoveLineFeed(__sponsors, ", ");
        __bikeBrand             = ISAWS.GetValueFromJSON(_json, "bike_brand",               "");
        __transponder           = ISAWS.GetValueFromJSON(_json, "transponder",              "");
        __stance                = ISAWS.GetValueFromJSONToInt(_json, "stance",              0);
        // Must stay after the bike_brand read, since it rewrites an empty or "null" brand to
        // "Other".
        verifyFields();

        __hasDisability                     = (ISAWS.GetValueFromJSONToInt(_json, "disability_on", 0) == 1);
        // Replaces the current disability list from the comma-separated names; see
        // importDisabilityList.
        importDisabilityList(ISAWS.GetValueFromJSON(_json, "disability_list", ""));
        __disabilityOthers                  = ISAWS.GetValueFromJSON(_json, "disability_other", "");

        __sizeTShirt                        = StringToSizeTShirt(ISAWS.GetValueFromJSON(_json, "size_tshirt", ""));

        __stories.Clear();
        if (_json.HasField("stories"))
        {
            var genericsList                = _json.GetField("stories").list;
            if (genericsList != null)
            {
                for (var i = 0; i < genericsList.Count; ++i)
                {
                    var jsonObj             = genericsList[i];
                    BSEventStory story      = new BSEventStory(jsonObj);
                    __stories.Add(story);
                }
            }
        }

        __teamRoster.Clear();
        if (_json.HasField("roster"))
        {
            var genericsList                = _json.GetField("roster").list;
            
            if (genericsList != null)
            {
                for (var i = 0; i < genericsList.Count; ++i)
                {
                    var jsonObj             = genericsList[i];
                    BSUserRoster user       = new BSUserRoster(jsonObj);
                    __teamRoster.Add(user);
                }
            }
        }
        // Replaces the whole map from the registration_status string, with ']' and '[' passed as
        // separators; divisions missing from it later read as status 0.
        __registrationStatus    = ISString.DeserializeDictionaryToInt( ISAWS.GetValueFromJSON(_json, "registration_status", ""), ']', '[');
        __membershipOk          = ( ISAWS.GetValueFromJSONToInt(_json, "memberships_ok", 0) == 1 );

        if (_json.HasField("filters"))
        {
            //Add BSStatsFilterValues to filters 
            BSStatsFilterValues filterValues                = new BSStatsFilterValues(_json.GetField("filters"));
            // Uses __id for the "user:" key, so this step must stay after base.initFromJSON.
            BSApp.SetObjectFilters("user:"+__id, filterValues);
        }

        if (__isTeam)
        {
            // Runs last so the team's name is registered from a fully filled object.
            BSApp.SetObjectName(this);
        }
    }

    protected void verifyFields()
    {
        verifyBikebrand();
    }

    /// <summary>
    /// Maps an empty brand or the text "null" in any letter case to "Other"; only initFromJSON
    /// reaches this through verifyFields, setValues stores bike_brand unchecked.
    /// </summary>
    protected void verifyBikebrand()
    {
        if (ISString.IsEmpty(__bikeBrand) || __bikeBrand.ToLower() == "null")
        {
            __bikeBrand         = "Other";
        }
    }

    /// <summary>
    /// Clears first, then converts each comma-separated item in order; duplicates are kept and any
    /// item Enum.Parse rejects becomes Amputee through StringToDisability.
    /// </summary>
    protected void importDisabilityList(string _str)
    {
        __disabilityList.Clear();
        List<string> list       = ISString.DeserializeList(_str, ',');
        for (int i = 0; i < list.Count; i++)
        {
            __disabilityList.Add(StringToDisability(list[i]));
        }
    }

    /// <summary>
    /// Writes each member's name and joins them through ISString.Serialize with ',', the separator
    /// importDisabilityList splits on.
    /// </summary>
    protected string exportDisabilityList()
    {
        List<string> list       = new List<string>();
        for (int i = 0; i < __disabilityList.Count; i++)
        {
            list.Add(__disabilityList[i].ToString());
        }
        return ISString.Serialize(list, ",", false);
    }

    /// <summary>
    /// Writes the fields under the keys initFromJSON reads; booleans go out as "1" or "0", enums as
    /// member names, most numbers as strings, while team_roster_size and stance are added as ints.
    /// </summary>
    public override JSONObject exportToJSON()
    {
        JSONObject json                     = base.exportToJSON();
        json.AddField("email",              __email);
        json.AddField("country_code",              __countryCode);
        json.AddField("hometown",           __hometown);
        json.AddField("birthdate",          __birthdate);
        json.AddField("gender",             __gender.ToString());
        json.AddField("height",             __height.ToString());
        json.AddField("weight",             __weight.ToString());
        json.AddField("homespot",           __homespotId.ToString());
        json.AddField("is_ghost",           (__isGhost)?"1":"0");
        json.AddField("is_team",            (__isTeam)?"1":"0");
        json.AddField("team_sport",         __teamSport.ToString());
        json.AddField("team_roster_size",   __teamSize);
        json.AddField("team_color_primary", __teamColorPrimary);
        json.AddField("id_user",            __idUser.ToString());
        json.AddField("birth_verified",     __birthdateOk ? "1" : "0");
        json.AddField("phone_number",       __phoneNumber);
        json.AddField("emergency_name",     __emergencyName);
        json.AddField("emergency_phone",    __emergencyPhoneNumber);
        json.AddField("address_value",      __addressValue);
        json.AddField("address_country",    __addressCountry);
        json.AddField("address_country_code", __addressCountryCode);
        json.AddField("address_aal1",       __addressAal1);
        json.AddField("address_aal2",       __addressAal2);
        json.AddField("address_lat",        __addressLat.ToString());
        json.AddField("address_lng",        __addressLng.ToString());
        json.AddField("address_locality",   __addressLocality);
        json.AddField("address_postal_code",    __addressPostalCode);
        json.AddField("address_street_number",  __addressStreetNumber);
        json.AddField("address_route",          __addressRoute);
        json.AddField("sponsors",               __sponsors);
        json.AddField("bike_brand",             __bikeBrand);
        json.AddField("transponder",            __transponder);
        json.AddField("stance",                 __stance);
        json.AddField("disability_on",          __hasDisability ? "1" : "0");
        json.AddField( "disability_list",       exportDisabilityList() );
        json.AddField("disability_other",       __disabilityOthers);
        json.AddField("size_tshirt",            __sizeTShirt.ToString());

        // Null roster entries are skipped, so the array can hold fewer items than __teamRoster,
        // and team_roster_size is written from __teamSize rather than counted here.
        JSONObject jsonRoaster              = new JSONObject(JSONObject.Type.ARRAY);
        for (int i = 0; i < __teamRoster.Count; i++)
        {
            if(__teamRoster[i] != null)
            {
                JSONObject userJson         = __teamRoster[i].exportToJSON();
                jsonRoaster.Add(userJson);
            }
        }
        json.AddField("roster", jsonRoaster);
        
        return json;
    }

    /// <summary>
    /// Extends the base dictionary with Add, which throws on a key already present, so none of
    /// these keys may also come from base.getValues; team_size repeats the team_roster_size value
    /// under a second key.
    /// </summary>
    public override Dictionary<string, string> getValues()
    {
        Dictionary<string, string> values   = base.getValues();
        values.Add("email",                 __email);
        values.Add("hometown",              __hometown);
        values.Add("country_code",              __countryCode);
        values.Add("birthdate",             __birthdate);
        values.Add("gender",                __gender.ToString());
        values.Add("weight",                __weight.ToString());
        values.Add("height",                __height.ToString());
        values.Add("is_ghost",              (__isGhost)?"1":"0");
        values.Add("is_team",               (__isTeam)?"1":"0");
        values.Add("team_sport",            __teamSport.ToString());
        values.Add("team_roster_size",   __teamSize.ToString());
        values.Add("team_color_primary", __teamColorPrimary);
        values.Add("team_size",             __teamSize.ToString());
        values.Add("phone_number",          __phoneNumber);
        values.Add("emergency_name",        __emergencyName);
        values.Add("emergency_phone",       __emergencyPhoneNumber);
        values.Add("address_value",         __addressValue);
        values.Add("address_country",       __addressCountry);
        values.Add("address_country_code", __addressCountryCode);
        values.Add("address_aal1",          __addressAal1);
        values.Add("address_aal2",          __addressAal2);
        values.Add("address_lat",           __addressLat.ToString());
        values.Add("address_lng",           __addressLng.ToString());
        values.Add("address_locality",      __addressLocality);
        values.Add("address_postal_code",   __addressPostalCode);
        values.Add("address_street_number", __addressStreetNumber);
        values.Add("address_route",         __addressRoute);
        values.Add("sponsors",              __sponsors);
        values.Add("bike_brand",            __bikeBrand);
        values.Add("transponder",           __transponder);
        values.Add("stance",                __stance.ToString());
        values.Add("disability_on",         __hasDisability ? "1" : "0");
        values.Add( "disability_list",      exportDisabilityList() );
        values.Add("disability_other",      __disabilityOthers);
        values.Add("size_tshirt",           __sizeTShirt.ToString());
        // The origin may hand back a different dictionary, which then becomes the result.
        if(__origin != null)
        {
            values                          = __origin.addValues(values);
        }
        return values;
    }
    
    /// <summary>
    /// Partial update: only keys present in _values are applied and every other field keeps its
    /// current value; numbers go through ISString.ParseInt or ParseFloat, and size and disability
    /// names through the static enum parsers.
    /// </summary>
    public override void setValues(Dictionary<string, string> _values)
    {
        base.setValues(_values);
        if(_values.ContainsKey("email"))
        {
            __email             = _values["email"];
        }
        if (_values.ContainsKey("country_code"))
        {
            __countryCode             = _values["country_code"];
        }

        if (_values.ContainsKey("hometown"))
        {
            __hometown          = _values["hometown"];
        }
        // Same 10-character trim as initFromJSON, so a stored birthdate never carries a time part.
        if (_values.ContainsKey("birthdate"))
        {
            __birthdate         = _values["birthdate"];
            if(!ISString.IsEmpty(__birthdate) && __birthdate.Length >= 10)
            {
                //Strip hours from birthdate
                __birthdate     = __birthdate.Substring(0, 10);
            }
        }
        if(_values.ContainsKey("height"))
        {
            __height            = ISString.ParseInt(_values["height"]);
        }
        if(_values.ContainsKey("weight"))
        {
            __weight            = ISString.ParseInt(_values["weight"]);
        }
        if(_values.ContainsKey("gender"))
        {
            __gender            = BSAgeClass.StringToGender(_values["gender"]);
        }
        if (_values.ContainsKey("phone_number"))
        {
            __phoneNumber = _values["phone_number"];
        }
        if (_values.ContainsKey("emergency_name"))
        {
            __emergencyName = _values["emergency_name"];
        }
        if (_values.ContainsKey("emergency_phone"))
        {
            __emergencyPhoneNumber = _values["emergency_phone"];
        }
        if (_values.ContainsKey("address_value"))
        {
            __addressValue          = _values["address_value"];
        }
        if (_values.ContainsKey("address_country"))
        {
            __addressCountry        = _values["address_country"];
        }
        if (_values.ContainsKey("address_country_code"))
        {
            __addressCountryCode    = _values["address_country_code"];
        }
        if (_values.ContainsKey("address_aal1"))
        {
            __addressAal1           = _values["address_aal1"];
        }
        if (_values.ContainsKey("address_aal2"))
        {
            __addressAal2           = _values["address_aal2"];
        }
        if (_values.ContainsKey("address_lat"))
        {
            __addressLat            = ISString.ParseFloat(_values["address_lat"]);
        }
        if (_values.ContainsKey("address_lng"))
        {
            __addressLng            = ISString.ParseFloat(_values["address_lng"]);
        }
        if (_values.ContainsKey("address_locality"))
        {
            __addressLocality       = _values["address_locality"];
        }
        if (_values.ContainsKey("address_postal_code"))
        {
            __addressPostalCode     = _values["address_postal_code"];
        }
        if (_values.ContainsKey("address_street_number"))
        {
            __addressStreetNumber   = _values["address_street_number"];
        }
        if (_values.ContainsKey("address_route"))
        {
            __addressRoute          = _values["address_route"];
        }
        if (_values.ContainsKey("sponsors"))
        {
            __sponsors              = _values["sponsors"];
        }
        // Stored as given; the empty-or-"null" to "Other" rule is applied only in initFromJSON.
        if (_values.ContainsKey("bike_brand"))
        {
            __bikeBrand             = _values["bike_brand"];
        }
        if (_values.ContainsKey("transponder"))
        {
            __transponder           = _values["transponder"];
        }
        if (_values.ContainsKey("stance"))
        {
            __stance                = ISString.ParseInt(_values["stance"]);
        }
        if (_values.ContainsKey("disability_on"))
        {
            // Only a value parsing to exactly 1 turns the flag on; anything else turns it off.
            __hasDisability         = ( ISString.ParseInt(_values["disability_on"]) == 1 );
        }
        if (_values.ContainsKey("disability_list"))
        {
            importDisabilityList(_values["disability_list"]);
        }
        if (_values.ContainsKey("disability_other"))
        {
            __disabilityOthers      = _values["disability_other"];
        }
        if (_values.ContainsKey("size_tshirt"))
        {
            __sizeTShirt            = StringToSizeTShirt(_values["size_tshirt"]);
        }
        if (_values.ContainsKey("team_color_primary"))
        {
            __teamColorPrimary      = _values["team_color_primary"];
        }
        // Runs after all fields so a new user without an id gets one built from __name; an
        // existing id is never replaced here.
        if(string.IsNullOrEmpty(__id))
        {
            __id                    = generateId();
            Debug.LogError("We created id => " + __id);
        }
    }

    /// <summary>
    /// Lower-cases the name, converts it with GenerateUserIdFromName and appends "_" and a random
    /// number; Unity's integer Random.Range excludes its upper bound, so the suffix is 1 to 98 and
    /// two users with the same name can receive the same id.
    /// </summary>
    protected string generateId()
    {
        return GenerateUserIdFromName(__name.ToLower()) + "_" + UnityEngine.Random.Range(1, 99);
    }

    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }

    public List<BSEventStory> getStories()
    {
        return __stories;
    }

    /// <summary>
    /// ParseUtcDate is given new DateTime() as its fallback; getting that value back, e.g. for an
    /// empty birthdate, is reported as age 0 instead of an age counted from year 1.
    /// </summary>
    public int getAge()
    {
        DateTime birthdate      = ISString.ParseUtcDate(__birthdate, 0, new DateTime());
        if(birthdate == new DateTime())
        {
            return 0;
        }
        return BSDateTime.GetAge(birthdate, BSAppConfig.Now());
    }

    public BSAgeClass.Gender getGender()
    {
        return __gender;
    }

    public bool hasDisability()
    {
        return __hasDisability;
    }

    public string getCountryCode()
    {
        return __countryCode;
    }

    public string getHometown()
    {
        return __hometown;
    }

    public int getHomeSpotId()
    {
        return __homespotId;
    }

    public ISSurfAtlasSpot getHomeSpot()
    {
        return __homespot;
    }

    public void setHomeSpot(ISSurfAtlasSpot _spot)
    {
        __homespot              = _spot;
    }

    public int getHeight()
    {
        return __height;
    }

    public int getWeight()
    {
        return __weight;
    }

    public string getAvatarCustomization()
    {
        return __avatarCustomization;
    }

    public bool isGhost()
    {
        return __isGhost;
    }

    public bool isTeam()
    {
        return __isTeam;
    }

    /// <summary>
    /// Lower-cases and strips diacritics, then hands ISString.CleanString the regex \W|_ with "_"
    /// as replacement; that pattern matches every character that is not a letter or digit.
    /// </summary>
    public static string GenerateUserIdFromName(string _name)
    {
        return ISString.CleanString(ISString.RemoveDiacritics(_name.ToLower()), "\\W|_", "_");
    }

    /// <summary>
    /// A stored short name of 1 to 5 characters is used first; otherwise a one-word name is
    /// returned whole, and a longer one becomes the upper-cased first character of __name, ". " and
    /// the last word, e.g. "anna maria lopez" gives "A. lopez".
    /// </summary>
    public string getShortName()
    {
        if(!ISString.IsEmpty(__shortName) && __shortName.Length <= 5)
        {
            return __shortName;
        }
        string[] splitedNames       = ISString.GetWords(__name);
        
        if(splitedNames.Length <= 1)
        {
            return __name;
        }
        return __name.Substring(0, 1).ToUpper() + ". " +splitedNames[splitedNames.Length-1];
    }

    public bool isBirthdateVerified()
    {
        return __birthdateOk;
    }

    public bool isVerified()
    {
        return (__idUser > 0);
    }

    public string getAddressValue()
    {
        return __addressValue;
    }

    public bool mustVerify()
    {
        return __mustVerify;
    }

    /// <summary>
    /// must_verify is checked first, so a flagged user reports it even with a positive __idUser;
    /// otherwise __idUser alone decides between not_claimed and claimed.
    /// </summary>
    public ClaimStatus getClaimStatus()
    {
        if(__mustVerify)
        {
            return ClaimStatus.must_verify;
        }
        if(!isVerified())
        {
            return ClaimStatus.not_claimed;
        }
        return ClaimStatus.claimed;
    }

    /// <summary>
    /// A division with no entry returns 0, the same value as a stored status of 0.
    /// </summary>
    public int getRegistrationStatusForDivision(string _divisionId)
    {
        if( __registrationStatus.ContainsKey(_divisionId) )
        {
            return __registrationStatus[_divisionId];
        }
        return 0;
    }
    public bool getMembershipsOk()
    {
        return __membershipOk;
    }
    /// <summary>
    /// True when any division in the map holds the cart status; an empty map gives false.
    /// </summary>
    public bool hasRegistrationInShoppingCart()
    {
        foreach(var item in __registrationStatus)
        {
            if( item.Value == 2 )//2 is the value for "in-shopping-cart" status (value given by backend side script)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Enum.Parse is case-sensitive here and also accepts numeric text, so "4" gives PTSD; any
    /// failure, including null or an unknown name, returns Amputee.
    /// </summary>
    public static Disability StringToDisability(string _value)
    {
        try
        {
            return (Disability)System.Enum.Parse(typeof(Disability), _value);
        }
        catch (Exception e)
        {
            return Disability.Amputee;
        }
    }

    /// <summary>
    /// Same parsing as StringToDisability: "xl" or "7" give xl, and anything Enum.Parse rejects
    /// gives unknown.
    /// </summary>
    public static SizeTShirt StringToSizeTShirt(string _value)
    {
        try
        {
            return (SizeTShirt)System.Enum.Parse(typeof(SizeTShirt), _value);
        }
        catch (Exception e)
        {
            return SizeTShirt.unknown;
        }
    }

    /// <summary>
    /// Splits on single spaces; Split always returns at least one element, so "Mary Ann Lee" gives
    /// "Mary" and an empty name gives "".
    /// </summary>
    public string getFirstName()
    {
        string[]names       = getName().Split(' ');
        
        if (names.Length > 0)
            return (names[0]);

        return "";
    }

    public string getMiddleName()
    {
        return ("");
    }

    /// <summary>
    /// Cuts the first name's length off the front and trims, e.g. "Mary Ann Lee" gives "Ann Lee"; a
    /// one-word name gives "".
    /// </summary>
    public string getLastName()
    {
        string firstName    = getFirstName();

        // Only the leading first name is removed, so a first name repeated inside the surname
        // is kept.
        return (getName().Substring(firstName.Length).Trim());
    }

    /// <summary>
    /// Prefixes the street number when there is one, e.g. "12" and "Main St" give "12 Main St";
    /// without a number only the route is returned.
    /// </summary>
    public string getAddressStreet()
    {
        string street       = __addressRoute;

        if (!ISString.IsEmpty(__addressStreetNumber))
        {
            street          = __addressStreetNumber + " " + street;
        }

        return (street);
    }

    public string getAddressCity()
    {
        return (__addressLocality);
    }

    public string getAddressState()
    {
        return (__addressAal1);
    }

    public string getAddressZip()
    {
        return (__addressPostalCode);
    }

    /// <summary>
    /// With _onlyNumber the number goes through ISString.CleanStringFromNonDigit with an empty
    /// replacement; the stored value is never changed.
    /// </summary>
    public string getPhoneNumber(bool _onlyNumber = false)
    {
        if (_onlyNumber)
            return (ISString.CleanStringFromNonDigit(__phoneNumber, ""));

        return (__phoneNumber);
    }

    /// <summary>
    /// Only swaps separators, e.g. "1990-05-12" becomes "1990/05/12"; the year stays first.
    /// </summary>
    public string getBirthdate()
    {
        return __birthdate.Replace('-', '/');
    }

    public string getBikeBrand()
    {
        return __bikeBrand;
    }

    public string getSponsors()
    {
        return __sponsors;
    }

    /// <summary>
    /// A transponder that ParseInt reads as zero or below, such as "0", is shown as "RENT", or as
    /// "" when _returnEmptyIsRent is true; a positive value is returned exactly as stored.
    /// </summary>
    public string getTransponder(bool _returnEmptyIsRent = false)
    {
        if (ISString.ParseInt(__transponder) <= 0)
        {
            if (_returnEmptyIsRent)
                return ("");
            return ("RENT");
        }
        return (__transponder);
    }

    public string getEmail()
    {
        return (__email);
    }

    public SizeTShirt getTShirt()
    {
        return (__sizeTShirt);
    }

    public string getEmergencyContact()
    {
        return __emergencyName;
    }

    public string getEmergencyPhone()
    {
        return __emergencyPhoneNumber;
    }

    public int getTeamSize()
    {
        return __teamSize;
    }

    /// <summary>
    /// Only changes the stored count; the roster list is not touched.
    /// </summary>
    public void setTeamSize(int _size)
    {
        __teamSize           = _size;
    }

    /// <summary>
    /// Without _copy the live list is returned, so a caller's changes alter this user's roster;
    /// with _copy a new list is built, each entry made by the BSUserRoster constructor that takes
    /// an existing roster entry.
    /// </summary>
    public List<BSUserRoster> getTeamRoster(bool _copy = false)
    {
        if (!_copy)
            return (__teamRoster);
        List<BSUserRoster>  users = new List<BSUserRoster>();
        for(int i = 0;i<__teamRoster.Count;i++)
        {
            BSUserRoster user = new BSUserRoster(__teamRoster[i]);
            users.Add(user);
        }
        return users;
    }

    public BSApp.Sport getSport()
    {
        return __teamSport;
    }

    public string getTeamColorPrimary()
    {
        return (__teamColorPrimary);
    }
}
