/*
 * Builds the lists of field descriptors that admin edit forms are drawn from, one list per kind of
 * object. GetFieldsForObject reads the object's type string and passes the work to one builder per
 * type. Each builder creates a new list, appends separators, text, number, date, dropdown and
 * toggle descriptors in display order, and returns the list. Fields depend on one another through
 * addCondition and addLinkedValue, which name other fields by key, so a key string must match the
 * key of the field it points to. Extra inputs come from the _page string, the optional _moreData
 * dictionary keyed by the MORE_PARAMS constants, and app singletons; shared helpers add
 * registration, more-info and scoring-rule fields to a list passed in.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// Create Fields to display on a Form
/// </summary>
public class BSAdminFormBuilder
{
    /// <summary>
    /// Page identifiers that builders compare against _page. The empty default reaches each
    /// builder's general form. The organization builder treats any value other than
    /// FORM_PAGE_ORG_PAYMENT_CONFIG as its profile page, and the user builder branches on the
    /// address, emergency and more pages. Changing one of these strings changes which branch a
    /// caller lands in.
    /// </summary>
    public const string FORM_PAGE_DEFAULT                       = "";
    public const string FORM_PAGE_ORG_INFO                      = "form_page_org_info";
    public const string FORM_PAGE_ORG_PAYMENT_CONFIG            = "form_page_org_payment_config";
    public const string FORM_PAGE_USER_INFO                     = "form_page_user_info";
    public const string FORM_PAGE_USER_ADDRESS                  = "form_page_user_address";
    public const string FORM_PAGE_USER_EMERGENCY                = "form_page_user_emergency";
    public const string FORM_PAGE_USER_MORE                     = "form_page_user_more";
    public const string FORM_PAGE_USER_PERSONAL                 = "form_page_user_personal";
    public const string FORM_PAGE_USER_SOCIAL                   = "form_page_user_social";

    /// <summary>
    /// Keys into _moreData. Each reader expects a particular value type:
    /// MORE_PARAMS_USER_ROSTER_SPORT a boxed BSApp.Sport, the three participant keys boxed bools,
    /// and MORE_PARAMS_USER_MEMBERSHIP_INFO a BSRegistrationItem. The tour stop, prize money and
    /// registration membership keys expect a Dictionary&lt;string,string&gt; of options.
    /// MORE_PARAMS_EVENT_DONT_ASK_TYPE is only tested for presence, and its value is never read.
    /// </summary>
    public const string MORE_PARAMS_ORG_LIST_AGE_CLASSES        = "org_age_classes";
    public const string MORE_PARAMS_TOURDIVISIONSTOP_EVENTS     = "tourdivisionstop_events";
    public const string MORE_PARAMS_TOURDIVISIONSTOP_REWARDS    = "tourdivisionstop_rewards";
    public const string MORE_PARAMS_EVENTDIVISION_PRIZEMONEY    = "eventdivision_prizemoney";
    public const string MORE_PARAMS_USER_MEMBERSHIP_INFO        = "user_membership_info";
    public const string MORE_PARAMS_EVENT_REG_MEMBERSHIPS       = "event_reg_memberships";
    public const string MORE_PARAMS_EVENT_DONT_ASK_TYPE         = "event_dont_ask_type";
    public const string MORE_PARAMS_USER_ROSTER_SPORT           = "user_roster_sport";
    public const string MORE_PARAMS_PARTICIPANT_USE_NUMBER      = "participant_use_number";
    public const string MORE_PARAMS_PARTICIPANT_USE_TRANSPONDER = "participant_use_transponder";
    public const string MORE_PARAMS_PARTICIPANT_USE_TEAMGROUP   = "participant_use_teamgroup";

    /// <summary>
    /// Create a list of Fields adapted to the current BSObject
    /// </summary>
    /// <param name="_object">current object</param>
    /// <param name="_isNew">the object is a new one? data will not be pre-filled</param>
    /// <param name="_page">page to edit</param>
    public static List<BSDataFieldDescriptor> GetFieldsForObject(BSObject _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT, Dictionary<string,object> _moreData = null)
    {
        // Dispatches on the string from getObjectType, so _object must not be null. Each case
        // narrows with 'as', so an object whose type string does not match its class reaches the
        // builder as null. _moreData goes only to the roster, participant, user membership,
        // template division, event, tour stop and event division builders; the other builders
        // never receive it, even when the caller supplies it.
        switch ( _object.getObjectType() )
        {                        
            case "UserRoster":
                return GetFieldsForObject_userRoster( _object as BSUserRoster, _isNew, _page, _moreData );

            case "OrganizationEventParticipant":
                return GetFieldsForObject_eventParticipant( _object as BSOrganizationEventParticipant, _isNew, _page, _moreData );

            case "UserMembership":
                return GetFieldsForObject_userMembership( _object as BSUserMembership, _isNew, _page, _moreData  );

            case "OrganizationReward":
                return GetFieldsForObject_organizationReward( _object as BSOrganizationReward, _isNew, _page );

            case "OrganizationTplHeatDraw":
                return GetFieldsForObject_organizationTplHeatDraw( _object as BSOrganizationTplHeatDraw, _isNew, _page );

            case "OrganizationTplDivision":
                return GetFieldsForObject_organizationTplDivision( _object as BSOrganizationTplDivision, _isNew, _page, _moreData );
                
            case "OrganizationDivision":
                return GetFieldsForObject_organizationDivision( _object as BSOrganizationDivision, _isNew, _page );
                
            case "Event":
                return GetFieldsForObject_event( _object as BSEvent, _isNew, _page, _moreData );
            
            case "Tour":
                return GetFieldsForObject_tour( _object as BSTour, _isNew, _page );

            case "TourDivision":
                return GetFieldsForObject_tourDivision( _object as BSTourDivision, _isNew, _page );

            case "TourDivisionStop":
                return GetFieldsForObject_tourDivisionStop( _object as BSTourDivisionStop, _isNew, _page, _moreData );

            case "EventDivision":
                return GetFieldsForObject_eventDivision( _object as BSEventDivision, _isNew, _page, _moreData );
            
            case "EventMgtActionRound":
                return GetFieldsForObject_eventActionRound( _object as BSEventMgtAction_round, _isNew, _page );

            case "EventMgtActionSeeding":
                return GetFieldsForObject_eventActionSeeding( _object as BSEventMgtAction_seeding, _isNew, _page );
                
            case "User":
                return GetFieldsForObject_user( _object as BSUser, _isNew, _page );

            case "CrewMember":
                return GetFieldsForObject_crewMember( _object as BSCrewMember, _isNew, _page );
                
            case "Organization":
                return GetFieldsForObject_organization( _object as BSOrganization, _isNew, _page );
                
            case "EventRegDiscount":
                return GetFieldsForObject_eventRegDiscount( _object as BSEventRegDiscount, _isNew, _page );
                
            case "Membership":
                return GetFieldsForObject_membership( _object as BSMembership, _isNew, _page );
                
            case "MembershipType":
                return GetFieldsForObject_membershipType( _object as BSMembershipType, _isNew, _page );
        }

        // A type string with no case is logged as an error and gives an empty list rather than an
        // exception, so the caller gets a form with no fields and no crash.
        UnityEngine.Debug.LogError( "UNKNOWN TYPE: " + _object.getObjectType() );
        return new List<BSDataFieldDescriptor>();
    }
    
        
    #region fields
    ///////////////////////////////////////////////////////////////////////
    // Fields

    protected static List<BSDataFieldDescriptor> GetFieldsForObject_userRoster(BSUserRoster _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT, Dictionary<string,object> _moreData = null)
    {
        // Roster entry form: a separator, an active toggle and a number field always appear, and a
        // position dropdown is added when the chosen sport defines positions.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();

        p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
            "user_roster_edit_form_separator" ) );

        p_fields.Add( BSDataFieldDescriptor.CreateToggle(
            "participant_is_active", 
            "user_roster_edit_form_is_active", 
            false) );

        // The number defaults to 0. Its fourth argument is false, while the transponder number in
        // the participant form passes true in the same position.
        p_fields.Add( BSDataFieldDescriptor.CreateInt(
            "participant_number", 
            "user_roster_edit_form_number",
            "user_roster_edit_form_number_todo", 
            false, 
            0 ) );
        // The sport starts as surf and is replaced only when _moreData is given and holds
        // MORE_PARAMS_USER_ROSTER_SPORT. The stored object is unboxed with a cast, so a value that
        // is not a boxed BSApp.Sport, or its underlying integer, throws instead of falling back to
        // surf.
        BSApp.Sport sport = BSApp.Sport.surf;
        if ( _moreData != null && _moreData.ContainsKey( MORE_PARAMS_USER_ROSTER_SPORT ) )
        {
            sport = (BSApp.Sport) _moreData[ MORE_PARAMS_USER_ROSTER_SPORT ];
        }
        
        Dictionary<string, string> p_positions = BSApp.Instance.getOptionsForSportPositions( sport );
        // The position dropdown is added only when getOptionsForSportPositions returns at least
        // one entry. A sport with no positions gives a three-field form: separator, active toggle
        // and number.
        if ( p_positions.Count > 0 )
        {
            p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                "participant_position", 
                "user_roster_edit_form_position", 
                p_positions ) );
        }

        return p_fields;
    }

    protected static List<BSDataFieldDescriptor> GetFieldsForObject_eventParticipant(BSOrganizationEventParticipant _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT, Dictionary<string,object> _moreData = null)
    {
        // Participant form: after the separator, each optional field is switched on by its own
        // flag in _moreData, so the caller decides which identifiers an event uses.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();

        p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
            "participant_edit_form_separator" ) );

        // Without _moreData, the form is just the separator. None of the optional fields is added
        // by default.
        if ( _moreData == null )
        {
            return p_fields;
        }

        // Each flag must be present and true. The value is unboxed with (bool), so a stored null
        // or non-bool throws rather than counting as false. The three flags are independent, so
        // any mix of race number, transponder and team group can appear, always in that order.
        if ( _moreData.ContainsKey( MORE_PARAMS_PARTICIPANT_USE_NUMBER ) && (bool) _moreData[ MORE_PARAMS_PARTICIPANT_USE_NUMBER ] == true )
        {

            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "participant_id_3rd_party", 
                "participant_edit_form_race_number",
                "participant_edit_form_race_number_todo", 
                BSFormField.Type.StandardText,
                UnityEngine.UI.InputField.ContentType.Standard,
                true ) );
        }

        // The transponder is an integer field with default 0, while the race number above and the
        // team group below are free text fields.
        if ( _moreData.ContainsKey( MORE_PARAMS_PARTICIPANT_USE_TRANSPONDER ) && (bool) _moreData[ MORE_PARAMS_PARTICIPANT_USE_TRANSPONDER ] == true )
        {

            p_fields.Add( BSDataFieldDescriptor.CreateInt(
                "participant_transponder", 
                "participant_edit_form_transponder",
                "participant_edit_form_transponder_todo", 
                true, 
                0 ) );
        }

        if ( _moreData.ContainsKey( MORE_PARAMS_PARTICIPANT_USE_TEAMGROUP ) && (bool) _moreData[ MORE_PARAMS_PARTICIPANT_USE_TEAMGROUP ] == true )
        {

            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "participant_teamgroup", 
                "participant_edit_form_teamgroup",
                "participant_edit_form_teamgroup_todo", 
                BSFormField.Type.StandardText,
                UnityEngine.UI.InputField.ContentType.Standard,
                true ) );
        }

        return p_fields;
    }

    /// <summary>
    /// Data Membership
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_userMembership(BSUserMembership _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT, Dictionary<string,object> _moreData = null)
    {
        // Registration form for a membership: which fields appear depends entirely on what the
        // registration item passed in _moreData requires.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();

        // input
        BSRegistrationItem p_regItem = _moreData != null && _moreData.ContainsKey( MORE_PARAMS_USER_MEMBERSHIP_INFO ) ? _moreData[ MORE_PARAMS_USER_MEMBERSHIP_INFO ] as BSRegistrationItem : null;
        // A null dictionary, a missing key or a value of another type all leave p_regItem null,
        // because the 'as' cast gives null on a type mismatch. All three return an empty list with
        // no separator.
        if ( p_regItem == null )
        {
            return p_fields;
        }

        // Each need* check adds its own field, so the form holds only the parts this registration
        // item asks for. The order is region, division, crew, team group and bib number, and any
        // of them can be absent.
        if ( p_regItem.needRegRegion() )
        {
            Dictionary<string, string> p_options = p_regItem.getOptionsForRegion( );
            p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                "id_region", 
                "athlete_edit_reg_region_title", 
                p_options ) );
        }

        // Division options come from the registration item itself, not from the app-wide division
        // list used by the event division form.
        if ( p_regItem.needRegDivision() )
        {
            Dictionary<string, string> p_options = p_regItem.getOptionsForDivision( );
            p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                "id_division", 
                "athlete_edit_reg_division_title", 
                p_options ) );
        }

        // Crew roles arrive as plain keys. An empty list skips the crew dropdown even when
        // needRegCrew is true, so the form never shows a crew picker with no choices.
        if ( p_regItem.needRegCrew() )
        {
            //  options for roles for crew
            List<string> p_crewEnabled = p_regItem.getCrewOptions();
            if ( p_crewEnabled.Count > 0 )
            {
                Dictionary<string, string> p_options = new Dictionary<string,string>( );            
                for ( int i=0; i<p_crewEnabled.Count; i++ )
                {
                    // Each role key is used as-is for the option value, and its label is localized
                    // from common_crew_name_ plus the key. Dictionary.Add throws on a repeated
                    // key, so getCrewOptions must not return the same role twice.
                    p_options.Add( p_crewEnabled[i], ISLocalization.Localize("common_crew_name_" + p_crewEnabled[i]) );
                }
                p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                    "crew_type", 
                    "athlete_edit_reg_crew_title", 
                    p_options ) );
            }
        }

        // Team group is free text, and its last argument is false where the participant form's
        // team group passes true.
        if ( p_regItem.needRegTeamGroup() )
        {
            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "teamgroup", 
                "athlete_edit_reg_teamgroup_title", 
                "athlete_edit_reg_teamgroup_todo", 
                BSFormField.Type.StandardText,
                UnityEngine.UI.InputField.ContentType.Standard,
                false ) );
        }

        if ( p_regItem.needRegBIBNumber() )
        {
            // The bib range has a fixed minimum of 1, and its maximum comes from getBibMax. Any
            // maximum at or below the minimum falls back to 999. For example, getBibMax 0 or 1
            // gives 1..999, while 250 gives 1..250. CreateInt takes the maximum before the
            // minimum.
            int p_bibMin = 1;
            int p_bibMax = p_regItem == null ? 999 : p_regItem.getBibMax();
            if ( p_bibMax <= p_bibMin )
            {
                p_bibMax = 999;
            }
            
            p_fields.Add( BSDataFieldDescriptor.CreateInt(
                "bib_number", 
                "athlete_edit_reg_bib_title",
                "athlete_edit_reg_bib_todo", 
                false, 
                0,
                true, 
                p_bibMax,
                p_bibMin) );
        }

        return p_fields;
    }

    /// <summary>
    /// Data Rating Type (Membership Type)
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_membershipType(BSMembershipType _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT)
    {
        // Membership type form: name, registration link, three role flags, and a price section
        // when the organization uses registration.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();

        p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
            "common_form_membership_type_info_sep" ) );

        p_fields.Add( BSDataFieldDescriptor.CreateText(
            "name", 
            "membership_type_add_form_name", 
            "common_form_object_name_todo", 
            BSFormField.Type.Name ) );

        p_fields.Add( BSDataFieldDescriptor.CreateLongText(
            "registration_link", 
            "membership_type_add_form_url", 
            "common_form_entity_weburl_todo",
            BSFormField.Type.Url ) );

        // The competitor, fan and credentials flags are three separate toggles. Nothing here makes
        // them exclusive, so any combination can be saved.
        p_fields.Add( BSDataFieldDescriptor.CreateToggle(
            "is_competitor", 
            "membership_type_add_form_is_competitor", 
            false ) );

        p_fields.Add( BSDataFieldDescriptor.CreateToggle(
            "is_fan", 
            "membership_type_add_form_is_fan", 
            false ) );

        p_fields.Add( BSDataFieldDescriptor.CreateToggle(
            "is_credentials", 
            "membership_type_add_form_is_credentials", 
            false ) );

        // The registration section is added only when the current organization uses registration.
        // Without it the form ends after the three role toggles.
        if ( BSAdminApp.Instance.currentOrganizationUseRegistration() == true )
        {
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_membership_type_registration_sep" ) );

            p_fields.Add( BSDataFieldDescriptor.CreateToggle(
                "reg_can", 
                "event_reg_prices_lbl_reg_can", 
                false ) );

            // Price default 1, maximum position -1, minimum 1. It shows only while reg_can is 1,
            // the same pairing the event division form uses for its own reg_price.
            BSDataFieldDescriptor p_mainField = BSDataFieldDescriptor.CreateInt(
                "reg_price", 
                "event_reg_prices_lbl_price", 
                "common_form_transponder_price_todo",
                false, 
                1, true, -1, 1 );
            p_mainField.addCondition( "reg_can", "1" );
            p_fields.Add( p_mainField );
        }

        return p_fields;
    }

    /// <summary>
    /// Data Rating Organization
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_membership(BSMembership _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT)
    {
        // Membership form: name, a date range, more-info fields with membership-specific titles,
        // then the registration fields when the organization uses them.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();
        BSDataFieldDescriptor p_mainField = null;

        p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
            "common_form_membership_info_sep" ) );

        p_fields.Add( BSDataFieldDescriptor.CreateText(
            "name", 
            "membership_add_form_name", 
            "common_form_object_name_todo", 
            BSFormField.Type.Name ) );

        // Both dates depend on is_test being 0. The end date is also linked to date_start through
        // addLinkedValue with an empty value, the pattern used by the event, tour and registration
        // date pairs.
        p_mainField = BSDataFieldDescriptor.CreateDate("date_start", "membership_add_form_start", BSFormField.Type.Date);
        p_mainField.addCondition( "is_test", "0" );
        p_fields.Add( p_mainField );

        p_mainField = BSDataFieldDescriptor.CreateDate("date_end", "membership_add_form_end", BSFormField.Type.Date);
        p_mainField.addCondition( "is_test", "0" );
        p_mainField.addLinkedValue( "date_start", "" );
        p_fields.Add( p_mainField );

        p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
            "common_form_membership_more_info_sep" ) );

        p_fields = AddFieldsForMoreInfo( p_fields, "_membership" );

        if ( BSAdminApp.Instance.currentOrganizationUseRegistration() == true )
        {
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_membership_registration_sep" ) );

            
            // AddFieldsForRegistration is called here without _moreData, while the event form
            // passes its own extra data. The required-memberships selector therefore has no
            // options supplied from this form.
            p_fields = AddFieldsForRegistration( p_fields );
        }
        return p_fields;
    }

    /// <summary>
    /// Data Discount
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_eventRegDiscount(BSEventRegDiscount _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT)
    {
        // Discount form. Both dates can follow the event's own dates through their 'same' toggles
        // or be set explicitly.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();
        BSDataFieldDescriptor p_mainField = null;

        // Fee type
        Dictionary<string, string> p_options = new Dictionary<string, string>();
        // Only the early-bird type is offered; its label key is the shared prefix plus the type's
        // integer.
        p_options.Add( BSEventRegDiscount.TYPE_EARLY_BIRD.ToString( ), "common_registration_discount_type_" + BSEventRegDiscount.TYPE_EARLY_BIRD.ToString( ) );
        p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
            "type", 
            "event_reg_discount_add_form_type", 
            p_options ) );

        // Dates / period
        p_fields.Add( BSDataFieldDescriptor.CreateToggle(
            "date_start_same", 
            "event_reg_discount_add_form_date_start_ok", 
            false, 
            true ) );
        // Each date picker shows only while its 'same' toggle is 0. Turning a toggle on hides its
        // picker, and the start and end toggles work independently.
        p_mainField = BSDataFieldDescriptor.CreateDate("date_start", "event_reg_discount_add_form_date_start", BSFormField.Type.Date);
        p_mainField.addCondition( "date_start_same", "0" );
        p_fields.Add( p_mainField );

        // The end toggle mirrors the start toggle, with the same default false and trailing true.
        p_fields.Add( BSDataFieldDescriptor.CreateToggle(
            "date_end_same", 
            "event_reg_discount_add_form_date_end_ok", 
            false, 
            true ) );
        p_mainField = BSDataFieldDescriptor.CreateDate("date_end", "event_reg_discount_add_form_date_end", BSFormField.Type.Date);
        p_mainField.addCondition( "date_end_same", "0" );
        p_fields.Add( p_mainField ); 

        // Discount
        p_fields.Add( BSDataFieldDescriptor.CreateInt(
            "value", 
            "event_reg_discount_add_form_value",
            "event_reg_discount_add_form_value_todo", 
            true, 
            10, true, 99, 1 ) );

        // Generic name
        p_fields.Add( BSDataFieldDescriptor.CreateText(
            "name", 
            "event_reg_discount_add_form_name", 
            "common_form_object_name_todo", 
            BSFormField.Type.Name ) );            
        // The final order is type, start toggle and date, end toggle and date, value, then name.
        // The value defaults to 10, with 99 in the maximum position and 1 in the minimum.
        return p_fields;
    }

    /// <summary>
    /// Data Reward Organization
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_organizationReward(BSOrganizationReward _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT)
    {
        // Reward form: a type and a name for a new reward, only the name when editing.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();

        // The reward type is chosen only when creating, so an existing reward's form shows just
        // the name. Option keys are the TYPE_ constants as strings, so the saved value parses back
        // to those integers.
        if ( _isNew )
        {
            Dictionary<string, string> p_options = new Dictionary<string, string>();
            p_options.Add( (BSOrganizationReward.TYPE_PRIZE_MONEY).ToString( ), "common_reward_type_prizemoney" );
            p_options.Add( (BSOrganizationReward.TYPE_POINTS).ToString( ), "common_reward_type_points" );
            p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                "type", 
                "org_reward_add_form_type", 
                p_options ) );
        }

        p_fields.Add( BSDataFieldDescriptor.CreateText(
            "name", 
            "org_reward_add_form_name", 
            "common_form_object_name_todo", 
            BSFormField.Type.Name ) );
        
        return p_fields;
    }

    /// <summary>
    /// Data Heat Draw template
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_organizationTplHeatDraw(BSOrganizationTplHeatDraw _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT)
    {
        // Heat draw template form: name, description, a scoring type when new, and a public flag.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();

        p_fields.Add( BSDataFieldDescriptor.CreateText(
            "name", 
            "org_tpl_heatdraw_add_form_name", 
            "common_form_object_name_todo", 
            BSFormField.Type.Name ) );

        p_fields.Add( BSDataFieldDescriptor.CreateText(
            "description", 
            "org_tpl_heatdraw_add_form_description", 
            "common_form_description_todo", 
            BSFormField.Type.StandardText ) );

        // The scoring type is offered only on creation. The keys come from ScoringType through the
        // enum's ToString, so they are member names such as judging rather than numbers.
        if ( _isNew )
        {
            Dictionary<string, string> p_options = new Dictionary<string, string>();
            p_options.Add( BSEventMgtScoringRules.ScoringType.judging.ToString( ), "common_scoring_type_judging" );
            p_options.Add( BSEventMgtScoringRules.ScoringType.timing.ToString( ), "common_scoring_type_timing" );
            p_options.Add( BSEventMgtScoringRules.ScoringType.workout.ToString(), "common_scoring_type_workout" );
            p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                "scoring_type", 
                "org_tpl_heatdraw_add_form_scoring_type", 
                p_options ) );
        }

        // The public toggle is always present, for new and existing templates alike.
        p_fields.Add( BSDataFieldDescriptor.CreateToggle(
            "is_public", 
            "org_tpl_heatdraw_add_form_is_public", 
            false ) );
        
        return p_fields;
    }

    /// <summary>
    /// Data age category templatising
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_organizationTplDivision(BSOrganizationTplDivision _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT, Dictionary<string,object> _moreData = null)
    {
        // Division template form: sport, team flag, gender and age bounds, name, identification
        // method and team group and transponder flags. _object and _moreData are not read.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();

        // sport
        Dictionary<string, string> p_options = BSAdminApp.Instance.getAvailableSportsForOrg( );
        // The sport list is limited to the sports of the current organization, while the event
        // division form uses the app-wide getOptionsForSports.
        p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
            "id_sport", 
            "org_tpl_division_add_form_sport", 
            p_options ) );            

        // team?
        p_fields.Add( BSDataFieldDescriptor.CreateToggle(
                "is_team", 
                "org_tpl_division_add_form_is_team", 
                false ) );

        // gender
        p_options = BSApp.Instance.getOptionsForGender( true );
        // This form calls getOptionsForGender with true, as do the organization division and game
        // division forms; the individual user form calls it with false.
        p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
            "ageclass_gender", 
            "org_ageclass_add_form_field_gender", 
            p_options ) );
        
        // age range
        p_options = BSApp.Instance.getOptionsForAgeLimitMin();
        // The age bounds here are two plain dropdowns with no age type selector. In the
        // organization division form each bound is tied to ageclass_age_type instead.
        BSDataFieldDescriptor p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "ageclass_age_min", 
            "org_ageclass_add_form_field_age_min", 
            p_options );
        p_fields.Add( p_mainField );
        p_options = BSApp.Instance.getOptionsForAgeLimitMax();
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "ageclass_age_max", 
            "org_ageclass_add_form_field_age_max", 
            p_options );
        p_fields.Add( p_mainField );
        
        // name
        p_fields.Add( BSDataFieldDescriptor.CreateText(
            "name", 
            "org_tpl_division_add_form_name", 
            "common_form_object_name_todo", 
            BSFormField.Type.Name ) );

        // identification
        p_options = new Dictionary<string, string>();
        p_options.Add( (BSDelegationRules.PARTICIPANT_IDENTIFICATION_COLOR).ToString(),        "common_participant_identification_type_color");
        p_options.Add( (BSDelegationRules.PARTICIPANT_IDENTIFICATION_NUMBER).ToString(),       "common_participant_identification_type_number");
        p_options.Add( (BSDelegationRules.PARTICIPANT_IDENTIFICATION_COLOR_NUMBER).ToString(), "common_participant_identification_type_color_number");
        p_options.Add( (BSDelegationRules.PARTICIPANT_IDENTIFICATION_LANE).ToString(),         "common_participant_identification_type_lane");
        p_options.Add( (BSDelegationRules.PARTICIPANT_IDENTIFICATION_NAME).ToString(),         "common_participant_identification_type_name");
        // The identification dropdown is built from the five BSDelegationRules identification
        // constants, keyed by their string forms. The event division form rebuilds the same option
        // set, so a new identification type needs adding in both places.
        p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
            "participant_identification", 
            "org_tpl_division_add_form_identification", 
            p_options, 
            false,
            "",
            true ) );         
       
        p_fields.Add( BSDataFieldDescriptor.CreateToggle(
            "use_teamgroup", 
            "org_tpl_division_add_form_use_teamgroup", 
            false ) );
            
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "use_transponder", 
            "org_tpl_division_add_form_use_transponder", 
            false );
        // The transponder toggle depends on id_sport taking one of the values from
        // GetSportsWithTiming. It appears only after a timing sport is picked in the dropdown at
        // the top of this form.
        p_mainField.addCondition( "id_sport", BSDivisionObject.GetSportsWithTiming() );
        p_fields.Add( p_mainField );
                
        return p_fields;
    }

    /// <summary>
    /// Jersey colors selection, from 2 to 10 colors
    /// </summary>
    protected static BSDataFieldDescriptor CreateJerseyColorsField()
    {
        // The color list is passed both ways: split into an array of eleven names, and as the
        // original comma-joined string. The "jersey_" prefix is passed along with them.
        string p_colorList = "red,white,yellow,blue,black,green,pink,orange,teal,gold,grey";
        string[] p_colors = p_colorList.Split( ',' );
        int p_min = 2;
        int p_max = 10;
        List<string> p_labels = new List<string>();
        // The loop builds one label per allowed count, from p_min to p_max inclusive, so nine
        // labels for 2 to 10. Each is made by LocalizeAndReplace with the count, so the first
        // label is built with 2 and the last with 10.
        for ( int i=p_min; i<=p_max; i++ )
        {
            p_labels.Add( ISLocalization.LocalizeAndReplace("common_form_jersey_colors_multi", i) );
        }
        return BSDataFieldDescriptor.CreateColorListMulti(
            "jersey_colors", 
            "org_tpl_division_add_form_jersey_colors", 
            p_labels, 
            p_min, 
            p_max, 
            p_colors, 
            p_colorList, 
            "jersey_", 
            false, 
            true );
    }

    /// <summary>
    /// Data age division
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_organizationDivision(BSOrganizationDivision _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT)
    {
        // Organization division form: gender, age type, age bounds tied to that type, and name.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();
        BSDataFieldDescriptor p_mainField = null;
   
        // gender
        Dictionary<string, string> p_options = BSApp.Instance.getOptionsForGender( true );
        p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
            "ageclass_gender", 
            "org_ageclass_add_form_field_gender", 
            p_options ) );
        
        // age type
        p_options = new Dictionary<string, string>();
        // Age type keys are the BSAgeClass TYPE_ constants as strings. The min and max conditions
        // below build their comparison values with "" + the same constants, so both sides stay in
        // the same string form.
        p_options.Add( (BSAgeClass.TYPE_RANGE).ToString( ),  "org_ageclass_add_age_type_range" );
        p_options.Add( (BSAgeClass.TYPE_UNDER).ToString( ),  "org_ageclass_add_age_type_under" );
        p_options.Add( (BSAgeClass.TYPE_ABOVE).ToString( ),  "org_ageclass_add_age_type_above" );
        p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
            "ageclass_age_type", 
            "org_ageclass_add_form_field_age_type", 
            p_options ) );


        // age range
        p_options = BSApp.Instance.getOptionsForAgeLimitMin();
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "ageclass_age_min", 
            "org_ageclass_add_form_field_age_min", 
            p_options );
        // The minimum age shows according to the age type, with the trailing true flag applied
        // against the "under" (TYPE_UNDER) type. The maximum age below is paired with the "above" (TYPE_ABOVE)
        // type the same way, so a range (TYPE_RANGE) shows both.
        p_mainField.addCondition( "ageclass_age_type", "" + BSAgeClass.TYPE_UNDER, true );
        p_fields.Add( p_mainField );

        p_options = BSApp.Instance.getOptionsForAgeLimitMax();
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "ageclass_age_max", 
            "org_ageclass_add_form_field_age_max", 
            p_options );
        p_mainField.addCondition( "ageclass_age_type", "" + BSAgeClass.TYPE_ABOVE, true );
        p_fields.Add( p_mainField );
        
        // name
        p_fields.Add( BSDataFieldDescriptor.CreateText(
            "name", 
            "org_ageclass_add_form_field_name", 
            "common_form_object_name_todo", 
            BSFormField.Type.Name ) );
            
        return p_fields;
    }

    /// <summary>
    /// Data Organization
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_organization(BSOrganization _object, bool _isNew  = false, string _page = FORM_PAGE_ORG_INFO)
    {
        // Organization form in two variants chosen by _page. The method's default of
        // FORM_PAGE_ORG_INFO applies only to direct callers, because GetFieldsForObject always
        // passes its own _page.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();

        // The payment config page builds its own set of fields. Any other _page value, including
        // the empty default from the dispatcher, builds the profile form in the else branch.
        if ( _page == FORM_PAGE_ORG_PAYMENT_CONFIG )
        {
            // email sender
            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "sendemail_from", 
                "common_form_org_sendemail_from_title", 
                "common_form_org_sendemail_from_todo", 
                BSFormField.Type.Email,
                UnityEngine.UI.InputField.ContentType.EmailAddress,
                false ) );

            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "sendemail_name", 
                "common_form_org_sendemail_name_title", 
                "common_form_org_sendemail_name_todo", 
                BSFormField.Type.StandardText,
                UnityEngine.UI.InputField.ContentType.Standard,
                false ) );

            // The copy-to address is a standard text field rather than an email field like the
            // sender, and its last argument is true where the sender and sender name pass false.
            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "sendemail_copyto", 
                "common_form_org_sendemail_copyto_title", 
                "common_form_org_sendemail_copyto_todo", 
                BSFormField.Type.StandardText,
                UnityEngine.UI.InputField.ContentType.Standard,
                true ) );

            // currency
            Dictionary<string, string> p_options = BSApp.Instance.getOptionsForCurrencies();
            // Currency options come from the app, the same source the registration helper uses for
            // reg_currency.
            p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                "default_currency", 
                "common_form_org_default_currency_title", 
                p_options ) );

            // style
            p_fields.Add( BSDataFieldDescriptor.CreateColorFree(
                "reg_style_bgcolor", 
                "common_form_org_default_style_bgcolor_title", 
                "#FFFFFF" ) ); 
        }
        else
        {
            // picture profile
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_picture_profile_sep" ) );

            // Organization pictures use the organizer entity of BSImg.S3Entity. The user, event
            // and tour forms each pass their own entity value.
            p_fields.Add( BSDataFieldDescriptor.CreateProfilePicture(
                "common_form_org_picture_profile", 
                BSImg.S3Entity.organizer) );

            // picture banner
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_picture_banner_sep" ) );

            p_fields.Add( BSDataFieldDescriptor.CreateBannerPicture(
                "common_form_org_picture_banner", 
                BSImg.S3Entity.organizer) );

            // base info
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_org_name_sep" ) );

            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "name", 
                "common_form_org_name_title", 
                "common_form_object_name_todo", 
                BSFormField.Type.Name ) );

            // sports
            Dictionary<string, string> p_options = BSApp.Instance.getOptionsForSportGroups( ); 
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_org_sport_sep" ) );

            // Sports are a multi-selection over the app's sport groups, so an organization can
            // hold several, unlike the single sport dropdowns of the division forms.
            p_fields.Add( BSDataFieldDescriptor.CreateMultiSelection(
                "sports", 
                "common_form_org_sport_sub_title", 
                p_options, BSFormField.Type.ListTitle) );

            // description
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_org_description_sep" ) );

            p_fields.Add( BSDataFieldDescriptor.CreateLongText(
                "description", 
                "common_form_org_description_title", 
                "common_form_org_description_todo", 
                BSFormField.Type.StandardText) );

            // social
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_social_media_sep" ) );

            // The web link and the four social handles all pass true in the last CreateText
            // argument, in the same order the user and team forms use.
            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "web_url", 
                "common_form_entity_weburl_title", 
                "common_form_entity_weburl_todo", 
                BSFormField.Type.Url,
                UnityEngine.UI.InputField.ContentType.Standard,
                true ) );

            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "social_fb", 
                "common_form_entity_fb_title", 
                "common_form_entity_fb_todo", 
                BSFormField.Type.SocialMediaHandle,
                UnityEngine.UI.InputField.ContentType.Standard,
                true ) );

            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "social_in", 
                "common_form_entity_in_title", 
                "common_form_entity_in_todo", 
                BSFormField.Type.SocialMediaHandle,
                UnityEngine.UI.InputField.ContentType.Standard,
                true ) );

            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "social_tw", 
                "common_form_entity_tw_title", 
                "common_form_entity_tw_todo", 
                BSFormField.Type.SocialMediaHandle,
                UnityEngine.UI.InputField.ContentType.Standard,
                true ) );

            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "social_yt", 
                "common_form_entity_yt_title", 
                "common_form_entity_yt_todo", 
                BSFormField.Type.SocialMediaHandle,
                UnityEngine.UI.InputField.ContentType.Standard,
                true ) );
        }


        return p_fields;
    }

    /// <summary>
    /// Data Crew Member
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_crewMember(BSCrewMember _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT)
    {
        // Crew member form: a type, then sub-type and index dropdowns that each show for one type.
        // Which types and sub-types are offered depends on the platform.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();
        BSDataFieldDescriptor p_mainField = null;

        // p_isMac is true on macOS, Windows or in the editor, while p_isWin is true only on
        // Windows or in the editor. So the graphics type is offered on all three, while replay
        // recorder and viewer need Windows or the editor.
        bool p_isMac    = (ISUnityUtils.IsMac() || ISUnityUtils.IsWindows() || ISUnityUtils.IsEditor() );
        bool p_isWin    = (ISUnityUtils.IsWindows() || ISUnityUtils.IsEditor() );
        
        // type
        Dictionary<string, string> p_options = new Dictionary<string, string>();
        // Type keys are CrewMemberType values cast to int before ToString, so they read as numbers
        // rather than enum names. Every type condition below builds its comparison value the same
        // way with "" + (int).
        p_options.Add( ((int)BSCrewMember.CrewMemberType.name).ToString(),                       "judge_client_type_manager");
        p_options.Add( ((int)BSCrewMember.CrewMemberType.judge).ToString(),                      "judge_client_type_judge");
        p_options.Add( ((int)BSCrewMember.CrewMemberType.casterBeach).ToString(),                "judge_client_type_beach");
        p_options.Add( ((int)BSCrewMember.CrewMemberType.group_priority).ToString(),             "judge_client_type_group_priority");
        p_options.Add( ((int)BSCrewMember.CrewMemberType.group_replay).ToString(),               "judge_client_type_group_replay");
        if ( p_isMac )
            p_options.Add( ((int)BSCrewMember.CrewMemberType.gfx).ToString(),                    "judge_client_type_gfx");
        p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
            "type", 
            "common_form_event_crew_type_title", 
            p_options, 
            BSFormField.Type.ListBgImg,
            false ) );

        // Subtype for PRIORITY
        p_options = new Dictionary<string, string>();
        p_options.Add(((int)BSCrewMember.CrewMemberSubType.priority).ToString(),                 "judge_client_type_priority");
        p_options.Add(((int)BSCrewMember.CrewMemberSubType.priority_light).ToString(),           "judge_client_type_priority_led");
        // Two dropdowns share the sub_type key, one for the priority group and one for the replay
        // group. Each is tied to its own type value, so only the one for the selected type is in
        // play, and the saved sub_type depends on that choice.
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "sub_type", 
            "common_form_event_crew_type_priority_title", 
            p_options, 
            BSFormField.Type.ListTitleDescription,
            false );
        p_mainField.addCondition("type", "" + (int)BSCrewMember.CrewMemberType.group_priority);
        p_fields.Add( p_mainField );

        // Subtype for REPLAY
        p_options = new Dictionary<string, string>();
        p_options.Add(((int)BSCrewMember.CrewMemberSubType.replay_control).ToString(),           "judge_client_type_replay_ctrl");
        // Recorder and viewer are added only on Windows or in the editor. Elsewhere,
        // replay_control is the only replay sub-type offered.
        if ( p_isWin )
        {
            p_options.Add(((int)BSCrewMember.CrewMemberSubType.replay_recorder).ToString(), "judge_client_type_replay_recorder");
            p_options.Add(((int)BSCrewMember.CrewMemberSubType.replay_viewer).ToString(),   "judge_client_type_replay_viewer");
        }
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "sub_type", 
            "common_form_event_crew_type_replay_title", 
            p_options, 
            BSFormField.Type.ListTitleDescription,
            false );
        p_mainField.addCondition("type", "" + (int)BSCrewMember.CrewMemberType.group_replay);
        p_fields.Add( p_mainField );

        // index for Judges
        p_options = new Dictionary<string, string>();
        // Judge index options run from 1 to NB_JUDGES_MAX, keyed by the plain number as a string.
        // For a maximum of 3 this gives keys "1", "2" and "3", each with a label localized with
        // that number.
        for ( int i=1; i<=BSAdminAppConfig.NB_JUDGES_MAX; i++ )
        {
            p_options.Add( "" + i, ISLocalization.LocalizeAndReplace("common_form_event_crew_judge_index_lbl", i) );
        }
        p_mainField = BSDataFieldDescriptor.CreateDropdown( 
            "index", 
            "common_form_event_crew_judge_index_title", 
            p_options,
            BSFormField.Type.ListTitle,
            false );
        p_mainField.addCondition("type", "" + (int)BSCrewMember.CrewMemberType.judge );
        p_fields.Add( p_mainField );

        // index for Cameras
        p_options = new Dictionary<string, string>();
        for ( int i=1; i<=BSAdminAppConfig.NB_CAMERA_MAX; i++ )
        {
            p_options.Add( "" + i, ISLocalization.LocalizeAndReplace("common_form_event_crew_camera_index_lbl", i) );
        }
        // The camera index reuses the index key with its own range from 1 to NB_CAMERA_MAX. It
        // shows for the replay group only when sub_type is control or recorder, so the viewer
        // sub-type gets no index.
        p_mainField = BSDataFieldDescriptor.CreateDropdown( 
            "index", 
            "common_form_event_crew_camera_index_title", 
            p_options,
            BSFormField.Type.ListTitle,
            false );
        p_mainField.addCondition("type", "" + (int)BSCrewMember.CrewMemberType.group_replay);
        p_mainField.addCondition("sub_type", new string[] { "" + (int)BSCrewMember.CrewMemberSubType.replay_control, "" + (int)BSCrewMember.CrewMemberSubType.replay_recorder });
        p_fields.Add( p_mainField );

        return p_fields;
    }

    /// <summary>
    /// Data User
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_user(BSUser _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT)
    {
        // User form. It branches first on whether the user is a team, then, for individuals, on
        // _isNew and _page.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();

        // Profile and banner pictures are offered only for a saved user, for teams and individuals
        // alike.
        if (_isNew == false)
        {
            // picture profile
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_picture_profile_sep" ) );

            p_fields.Add( BSDataFieldDescriptor.CreateProfilePicture(
                "common_form_user_picture_profile", 
                BSImg.S3Entity.user) );

            // picture banner
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_picture_banner_sep" ) );

            p_fields.Add( BSDataFieldDescriptor.CreateBannerPicture(
                "common_form_user_picture_banner", 
                BSImg.S3Entity.user) );
        }

        
        // Teams get name, short name, country and a primary color. A saved team also gets its
        // roster and links. Individuals follow the else branch below.
        if ( _object.isTeam() )
        {
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_team_info_sep" ) );

            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "name", 
                "common_form_team_name_title", 
                "common_form_object_name_todo", 
                BSFormField.Type.Name ) );

            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "shortname", 
                "common_form_org_shortname_title", 
                "common_form_org_shortname_todo", 
                BSFormField.Type.Name ) );

            Dictionary<string, string> p_options = BSApp.Instance.getOptionsForCountries( );
            p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                "country_code", 
                "common_form_country_title", 
                p_options,
                BSFormField.Type.ListCountry ) );

            p_fields.Add( BSDataFieldDescriptor.CreateColorFree(
                "team_color_primary", 
                "common_form_team_color_primary_title", 
                "#FFFFFF" ) ); 

            if ( _isNew == false )
            {            
                p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                    "common_form_team_roster_sep" ) );
                // The roster field is keyed team_size and is given the team's id from getId, so it
                // can only be built for a saved team, which the surrounding _isNew check ensures.
                p_fields.Add( BSDataFieldDescriptor.CreateRoster(
                    "team_size", 
                    "common_form_team_roster_title", 
                    _object.getId()  ) );
            
                p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                    "common_form_user_social_sep" ) );

                p_fields.Add( BSDataFieldDescriptor.CreateText(
                        "web_url", 
                        "common_form_entity_weburl_title", 
                        "common_form_entity_weburl_todo", 
                        BSFormField.Type.Url,
                        UnityEngine.UI.InputField.ContentType.Standard,
                        true ) );

                p_fields.Add( BSDataFieldDescriptor.CreateText(
                    "social_fb", 
                    "common_form_entity_fb_title", 
                    "common_form_entity_fb_todo", 
                    BSFormField.Type.SocialMediaHandle,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    true ) );

                p_fields.Add( BSDataFieldDescriptor.CreateText(
                    "social_in", 
                    "common_form_entity_in_title", 
                    "common_form_entity_in_todo", 
                    BSFormField.Type.SocialMediaHandle,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    true ) );

                p_fields.Add( BSDataFieldDescriptor.CreateText(
                    "social_tw", 
                    "common_form_entity_tw_title", 
                    "common_form_entity_tw_todo", 
                    BSFormField.Type.SocialMediaHandle,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    true ) );

                p_fields.Add( BSDataFieldDescriptor.CreateText(
                    "social_yt", 
                    "common_form_entity_yt_title", 
                    "common_form_entity_yt_todo", 
                    BSFormField.Type.SocialMediaHandle,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    true ) );
            }
        }
        else
        {
            // Individual users always get name, gender, birthdate and country, whatever the page.
            // Page-specific fields follow after them.
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_user_info_sep" ) );

            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "name", 
                "common_form_user_name_title", 
                "common_form_object_name_todo", 
                BSFormField.Type.Name ) );

            Dictionary<string, string> p_options = BSApp.Instance.getOptionsForGender( false );
            p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                "gender", 
                "common_form_gender_title", 
                p_options ) );
            
            // Birthdate starts from default(DateTime) and passes 2 as its last argument, where the
            // event dates pass 1 or 0 depending on _isNew.
            p_fields.Add( BSDataFieldDescriptor.CreateDate(
                "birthdate", 
                "common_form_birthdate_title", 
                BSFormField.Type.Date,
                default(DateTime),
                false,
                2 ) );

            p_options = BSApp.Instance.getOptionsForCountries( );
            p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                "country_code", 
                "common_form_country_title", 
                p_options,
                BSFormField.Type.ListCountry ) );

            // The social and body data section is shown for saved users on any page other than
            // address, emergency and more. Those pages are reached through the else-if chain for
            // new and saved users alike.
            if ( _isNew == false && _page != FORM_PAGE_USER_ADDRESS && _page != FORM_PAGE_USER_EMERGENCY && _page != FORM_PAGE_USER_MORE )
            {            
                p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                    "common_form_user_social_sep" ) );
                p_fields.Add( BSDataFieldDescriptor.CreateText(
                    "web_url", 
                    "common_form_entity_weburl_title", 
                    "common_form_entity_weburl_todo", 
                    BSFormField.Type.Url,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    true ) );

                p_fields.Add( BSDataFieldDescriptor.CreateText(
                    "social_fb", 
                    "common_form_entity_fb_title", 
                    "common_form_entity_fb_todo", 
                    BSFormField.Type.SocialMediaHandle,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    true ) );

                p_fields.Add( BSDataFieldDescriptor.CreateText(
                    "social_in", 
                    "common_form_entity_in_title", 
                    "common_form_entity_in_todo", 
                    BSFormField.Type.SocialMediaHandle,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    true ) );

                p_fields.Add( BSDataFieldDescriptor.CreateText(
                    "social_tw", 
                    "common_form_entity_tw_title", 
                    "common_form_entity_tw_todo", 
                    BSFormField.Type.SocialMediaHandle,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    true ) );

                p_fields.Add( BSDataFieldDescriptor.CreateText(
                    "social_yt", 
                    "common_form_entity_yt_title", 
                    "common_form_entity_yt_todo", 
                    BSFormField.Type.SocialMediaHandle,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    true ) );

                // Body data fields follow the links on the same default page: height, weight and
                // stance dropdowns from app option lists.
                p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                    "common_form_user_bio_sep" ) );

                // Size
                p_options = BSApp.Instance.getOptionsForHeight( );
                p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                    "height", 
                    "athlete_edit_height_title", 
                    p_options ) );

                // Weight
                p_options = BSApp.Instance.getOptionsForWeight( );
                p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                    "weight", 
                    "athlete_edit_weight_title", 
                    p_options ) );

                // Stance
                p_options = BSApp.Instance.getOptionsForStance( );
                p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                    "stance", 
                    "athlete_edit_stance_title", 
                    p_options ) );
            }
            else if ( _page == FORM_PAGE_USER_ADDRESS )
            {                
                // Address page: a phone field with no placeholder key, and a composite address
                // field seeded with the user's getAddressValue.
                p_fields.Add( BSDataFieldDescriptor.CreateText(
                    "phone_number", 
                    "athlete_edit_phone_number_title", 
                    "", 
                    BSFormField.Type.StandardText,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    false ) );

                p_fields.Add( BSDataFieldDescriptor.CreateAddress(
                    "address", 
                    "athlete_edit_address_title", 
                    true,
                    _object.getAddressValue() ) );
            }                
            else if ( _page == FORM_PAGE_USER_EMERGENCY )
            {
                // Emergency page: a contact name and a phone number. The phone has an empty
                // placeholder key, like the phone on the address page.
                p_fields.Add( BSDataFieldDescriptor.CreateText(
                    "emergency_name", 
                    "athlete_edit_emergency_name_title", 
                    "athlete_edit_emergency_name_todo", 
                    BSFormField.Type.StandardText,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    true ) );

                p_fields.Add( BSDataFieldDescriptor.CreateText(
                    "emergency_phone", 
                    "athlete_edit_emergency_phone_title", 
                    "", 
                    BSFormField.Type.StandardText,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    true ) );
            }
            else if ( _page == FORM_PAGE_USER_MORE )
            {                
                // More page: sponsors text, a bike brand dropdown and a transponder text field.
                // Note that the transponder is text here but an integer in the participant form.
                p_fields.Add( BSDataFieldDescriptor.CreateText(
                    "sponsors", 
                    "athlete_edit_sponsors_title", 
                    "athlete_edit_sponsors_todo", 
                    BSFormField.Type.StandardText,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    true ) );

                p_options = BSApp.Instance.getOptionsForBikeBrand( );
                p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                    "bike_brand", 
                    "athlete_edit_bike_brand_title", 
                    p_options ) );

                p_fields.Add( BSDataFieldDescriptor.CreateText(
                    "transponder", 
                    "athlete_edit_transponder_title", 
                    "athlete_edit_transponder_todo", 
                    BSFormField.Type.StandardText,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    true ) );
            }
        }

        return p_fields;
    }

    /// <summary>
    /// Data Seeding Action
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_eventActionSeeding(BSEventMgtAction_seeding _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT)
    {
        // Seeding form: a single range-output field listing the event's actions from BSHeatDrawMgr
        // for this event and action id. It passes false as the last argument, where the round
        // links page passes true.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();

        // previous round output on this page
        Dictionary<string, string> p_options = BSHeatDrawMgr.Instance.getActionsForEventAsOptions( _object.getEventId(), _object.getId(), false );
        p_fields.Add( BSDataFieldDescriptor.CreateRoundOutputRange(
            "output", 
            "common_form_seeding_output_title", 
            p_options, 
            true) );

        return p_fields;
    }

    /// <summary>
    /// Data Round Action
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_eventActionRound(BSEventMgtAction_round _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT)
    {
        // Round form in two parts: the settings on any page except "links", and the output mapping
        // on "links".
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();
        BSDataFieldDescriptor p_mainField = null;
        
        // Any _page other than "links" builds the settings, including the empty default.
        if ( _page != "links" )
        {
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "eventaction_summary_section_title_info" ) );
            // name
            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "internal_name", 
                "common_form_internal_name_title", 
                "common_form_internal_name_todo", 
                BSFormField.Type.StandardText, 
                UnityEngine.UI.InputField.ContentType.Standard, 
                false ) );

            p_fields.Add( BSDataFieldDescriptor.CreateText(
                "round_name", 
                "common_form_round_name_title", 
                "common_form_round_name_todo", 
                BSFormField.Type.StandardText, 
                UnityEngine.UI.InputField.ContentType.Standard, 
                true ) );

            // session
            if (_object.isSession() && !_isNew)
            {
                // A saved session round gets a reseed toggle. Its own heat and scoring fields are
                // added only when the parent round exists and has separate session rules;
                // otherwise the form ends after the reseed toggle.
                p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                    "eventaction_summary_section_title_seeding" ) );

                p_fields.Add( BSDataFieldDescriptor.CreateToggle(
                    "session_reseed",
                    "common_form_session_reseed_title",
                    false ) );

                BSEventMgtAction_round p_parent = _object.getSessionParent();
                if (p_parent != null && p_parent.getSessionSeparateRules())
                {
                    p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                        "eventaction_summary_section_title_heat" ) );
                    p_fields.Add( BSDataFieldDescriptor.CreateInt(
                        "nb_heats", 
                        "common_form_nb_heats_title", 
                        "common_form_nb_heats_todo", 
                        false, 
                        1, 
                        true, 
                        -1, 
                        1) );
                    // Riders per heat: default 2, maximum -1 in the maximum position, minimum 2.
                    // The same values are used for the non-session copy further down.
                    int p_nbPlayersPerHeatMax = -1;
                    p_fields.Add( BSDataFieldDescriptor.CreateInt(
                        "nb_riders_per_heat", 
                        "common_form_nb_riders_title", 
                        "common_form_nb_riders_todo", 
                        false, 
                        2, 
                        true, 
                        p_nbPlayersPerHeatMax, 
                        2) );
                    // The scoring-rule fields are appended to the same list according to the kind
                    // of the round's rules object.
                    p_fields = GetFieldsForScoringRules(_object.getRules(), p_fields, _isNew, _page );
                }
            }
            else
            {
                // generic data for any round
                Dictionary<string, string> p_options = new Dictionary<string, string>();
                // Sub-event keys are plain words, main, trial and repechage, not numbers.
                p_options.Add( "main", "common_sub_event_main" );
                p_options.Add( "trial", "common_sub_event_trial" );
                p_options.Add( "repechage", "common_sub_event_repechage" );
                p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                    "sub_event", 
                    "common_form_sub_event_title", 
                    p_options, 
                    false, 
                    "",
                    true ) );

                p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                    "eventaction_summary_section_title_session" ) );

                p_fields.Add( BSDataFieldDescriptor.CreateToggle(
                    "session_active",
                    "common_form_session_active_title",
                    false ) );
                // The session count defaults to 0 and shows only while session_active is 1.
                p_mainField = BSDataFieldDescriptor.CreateInt(
                    "session_nb",
                    "common_form_nb_sessions_title",
                    "common_form_nb_sessions_todo" ,
                    true, 
                    0 );
                p_mainField.addCondition( "session_active", "1" );
                p_fields.Add( p_mainField  );
                
                p_options = new Dictionary<string, string>();
                // The calculation keys are the CALC_TYPE constants as strings, listed in the order
                // score, average, rank and round rank.
                p_options.Add( (BSEventMgtAction_round.CALC_TYPE_SCORE).ToString(),  "common_session_calc_0" );
                p_options.Add( (BSEventMgtAction_round.CALC_TYPE_SCORE_AVG).ToString(),  "common_session_calc_2" );
                p_options.Add( (BSEventMgtAction_round.CALC_TYPE_RANK).ToString(),  "common_session_calc_1" );
                p_options.Add( (BSEventMgtAction_round.CALC_TYPE_ROUND_RANK).ToString(),  "common_session_calc_3" );
                p_mainField = BSDataFieldDescriptor.CreateDropdown( 
                    "session_calc",
                    "common_form_session_calc_title",
                    p_options,
                    false,
                    "",
                    true );
                p_mainField.addCondition( "session_active", "1" );
                p_fields.Add( p_mainField  );
                
                p_mainField = BSDataFieldDescriptor.CreateInt(
                    "session_param",
                    "common_form_session_param_best_title",
                    "common_form_session_param_best_todo" ,
                    false, 
                    1, true, -1, 1);
                p_mainField.addCondition( "session_active", "1" );
                // session_param appears twice with different editors. The integer "best" editor is
                // tied to the score-based calculations (0 and 2), and the text "rank"
                // editor below to the rank-based ones (1 and 3). Both are meant to fill the same key
                // depending on session_calc, so keep their session_calc value sets from
                // overlapping.
                p_mainField.addCondition( "session_calc", new string[] { "" + BSEventMgtAction_round.CALC_TYPE_SCORE, "" + BSEventMgtAction_round.CALC_TYPE_SCORE_AVG } );
                p_fields.Add( p_mainField  );

                // The double-high toggle uses the same score-based set of session_calc values as
                // the integer session_param, so the two appear together.
                p_mainField = BSDataFieldDescriptor.CreateToggle(
                    "session_doublehigh",
                    "common_form_session_param_doublehigh_title",
                    false );
                p_mainField.addCondition( "session_active", "1" );
                p_mainField.addCondition( "session_calc", new string[] { "" + BSEventMgtAction_round.CALC_TYPE_SCORE, "" + BSEventMgtAction_round.CALC_TYPE_SCORE_AVG } );
                p_fields.Add( p_mainField  );
                
                p_mainField = BSDataFieldDescriptor.CreateText(
                    "session_param", 
                    "common_form_session_param_rank_title", 
                    "common_form_session_param_rank_todo", 
                    BSFormField.Type.StandardText,
                    UnityEngine.UI.InputField.ContentType.Standard,
                    true );
                p_mainField.addCondition( "session_active", "1" );
                p_mainField.addCondition( "session_calc", new string[] { "" + BSEventMgtAction_round.CALC_TYPE_RANK, "" + BSEventMgtAction_round.CALC_TYPE_ROUND_RANK } );
                p_fields.Add( p_mainField  );

                // Shown only while sessions are active. The heat count, riders per heat and every
                // scoring-rule field appended later carry a condition on this key with the true
                // flag.
                p_mainField = BSDataFieldDescriptor.CreateToggle(
                    "session_separate_rules",
                    "common_form_session_separate_rules_title",
                    false );
                p_mainField.addCondition( "session_active", "1" );
                p_fields.Add( p_mainField  );
                
                p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                    "eventaction_summary_section_title_heat" ) );
                // Heat count default 1, maximum position -1, minimum 1.
                p_mainField = BSDataFieldDescriptor.CreateInt(
                    "nb_heats",
                    "common_form_nb_heats_title",
                    "common_form_nb_heats_todo" ,
                    false, 
                    1, 
                    true, 
                    -1, 
                    1 );
                p_mainField.addCondition( "session_separate_rules", "1", true );
                p_fields.Add( p_mainField );

                int p_nbPlayersPerHeatMax = -1;
                p_mainField = BSDataFieldDescriptor.CreateInt(
                    "nb_riders_per_heat",
                    "common_form_nb_riders_title",
                    "common_form_nb_riders_todo" ,
                    false, 
                    2, 
                    true, 
                    p_nbPlayersPerHeatMax, 
                    2);
                p_mainField.addCondition( "session_separate_rules", "1", true );
                p_fields.Add( p_mainField ); 

                p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                    "eventaction_summary_section_title_seeding" ) );
                // reseed_use_trial_rank shows only while reseed is 1, and
                // seeding_out_pts_compareall only while seeding_out_pts is 1.
                p_fields.Add( BSDataFieldDescriptor.CreateToggle(
                    "reseed",
                    "common_form_round_reseed_title",
                    false ) );

                p_mainField = BSDataFieldDescriptor.CreateToggle(
                    "reseed_use_trial_rank",
                    "common_form_reseed_use_trial_rank_title",
                    false );
                p_mainField.addCondition( "reseed", "1" );
                p_fields.Add( p_mainField  );

                p_fields.Add( BSDataFieldDescriptor.CreateToggle(
                    "seeding_out_pts",
                    "common_form_round_usepts_title",
                    false ) );

                p_mainField = BSDataFieldDescriptor.CreateToggle(
                    "seeding_out_pts_compareall",
                    "common_form_round_usepts_compareall_title",
                    false );
                p_mainField.addCondition( "seeding_out_pts", "1" );
                p_fields.Add( p_mainField  );
                
                p_fields = GetFieldsForScoringRules(_object.getRules(), p_fields, _isNew, _page );
            }
        }
        else 
        {
            // Output links are built only for saved rounds that are not sessions. New rounds and
            // sessions get an empty list on the links page.
            if ( !_isNew && _object.isSession() == false )
            {
                // get outputs
                Dictionary<string, string> p_optionsTo = BSHeatDrawMgr.Instance.getActionsForEventAsOptions( _object.getEventId(), _object.getId(), true );
                // Rounds whose result comes from heat rank get a rank-based output sized by
                // participants per heat. The others get a range-based output sized by the round's
                // total player count from getNbPlayers.
                int p_inHeat = _object.getNbParticipantsPerHeat();

                if ( _object.resultOutputFromHeatRank() == true )
                {                    
                    // The title is localized with the round's internal name substituted. Each
                    // branch uses its own title key.
                    string p_qTitle = ISLocalization.LocalizeAndReplace("common_form_round_output_title", _object.getInternalName());
                    p_fields.Add( BSDataFieldDescriptor.CreateRoundOutputRank(
                        "output", 
                        p_qTitle, 
                        p_optionsTo, 
                        p_inHeat) );
                }
                else
                {
                    string p_qTitle = ISLocalization.LocalizeAndReplace("common_form_round_range_output_title", _object.getInternalName());
                    p_fields.Add( BSDataFieldDescriptor.CreateRoundOutputRange(
                        "output", 
                        p_qTitle, 
                        p_optionsTo, 
                        false,
                        _object.getNbPlayers()) );
                }
            }
        }

        return p_fields;
    }

    /// <summary>
    /// Data Tour stop
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_tourDivisionStop(BSTourDivisionStop _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT, Dictionary<string,object> _moreData = null)
    {
        // Tour stop form: an event division on creation, a points reward, and a rating.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();
        Dictionary<string, string> p_options;

        // The event division choice appears only on creation, and only if _moreData supplies
        // options under MORE_PARAMS_TOURDIVISIONSTOP_EVENTS. The 'as' cast turns a value of
        // another type into null, which skips the field.
        if ( _isNew )
        {
            p_options = ISUtils.FindInDictionary(_moreData, MORE_PARAMS_TOURDIVISIONSTOP_EVENTS) as Dictionary<string, string>;
            if (p_options != null)
            {
                // divisions
                p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                    "id_eventdivision", 
                    "tour_division_stop_add_form_division", 
                    p_options ) );             
            }
        }

        // The reward dropdown appears for new and existing stops alike, whenever options are
        // supplied.
        p_options = ISUtils.FindInDictionary(_moreData, MORE_PARAMS_TOURDIVISIONSTOP_REWARDS) as Dictionary<string, string>;
        if (p_options != null)
        {
            // points
            p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                "id_reward_points", 
                "tour_division_stop_add_form_reward", 
                p_options ) );            
        }

        // rating
        p_fields.Add( BSDataFieldDescriptor.CreateInt(
            "rating", 
            "tour_division_stop_add_form_rating",
            "tour_division_stop_add_form_rating_todo", 
            false, 
            1, true, -1, 1 ) );
                
        // The rating is always the last field, default 1, maximum position -1, minimum 1.
        return p_fields;
    }    

    /// <summary>
    /// Data Tour division
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_tourDivision(BSTourDivision _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT)
    {
        // Tour division form: name, how many stops count, and an optional rating split.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();
        BSDataFieldDescriptor p_mainField = null;

        p_fields.Add( BSDataFieldDescriptor.CreateText(
            "name", 
            "tour_division_edit_form_name", 
            "common_form_division_name_todo", 
            BSFormField.Type.Name,
            UnityEngine.UI.InputField.ContentType.Standard,
            true, "", true ) );

        // Stops to count: default 1, maximum position -1, minimum 1.
        p_fields.Add( BSDataFieldDescriptor.CreateInt(
            "nb_stops_tocount", 
            "tour_division_edit_form_nbstopstocount",
            "tour_division_edit_form_nbstopstocount_todo", 
            false, 
            1, true, -1, 1 ) ); 
                    
        // rating_split controls two fields: the rating threshold and the number of stops counted
        // below it. Both show only while it is 1, and both have default 1 and minimum 1.
        p_fields.Add( BSDataFieldDescriptor.CreateToggle(
            "rating_split", 
            "tour_division_edit_form_rating_split", 
            false,
            true  ) ); 

        p_mainField = BSDataFieldDescriptor.CreateInt(
            "rating_threshold", 
            "tour_division_edit_form_rating_threshold",
            "tour_division_edit_form_rating_threshold_todo", 
            false, 
            1, true, -1, 1 );
        p_mainField.addCondition( "rating_split", "1" );
        p_fields.Add( p_mainField ); 

        p_mainField = BSDataFieldDescriptor.CreateInt(
            "nb_stops_tocount_below", 
            "tour_division_edit_form_nbstopstocount_below",
            "tour_division_edit_form_nbstopstocount_below_todo", 
            false, 
            1, true, -1, 1 );
        p_mainField.addCondition( "rating_split", "1" );
        p_fields.Add( p_mainField ); 
        
        return p_fields;
    }
    
    /// <summary>
    /// Data Event division
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_eventDivision(BSEventDivision _object, bool _isNew  = false, string _page = FORM_PAGE_DEFAULT, Dictionary<string,object> _moreData = null)
    {
        // Event division form. Sport, division and team flag come first on creation, each in its
        // own _isNew block in that order, followed by fields shown for every division.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();
        BSDataFieldDescriptor p_mainField = null;

        if ( _isNew )
        {
            // sport
            Dictionary<string, string> p_optionsSports = BSApp.Instance.getOptionsForSports( ); 
            p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                "id_sport", 
                "common_form_sport_title", 
                p_optionsSports ) );             
        }

        if ( _isNew )
        {            
            // constraint
            Dictionary<string, string> p_optionsDivision = BSApp.Instance.getOptionsForDivisions( ); 
            p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
                "id_division", 
                "common_form_division_title", 
                p_optionsDivision ) );             
        }

        if ( _isNew )
        {
            p_fields.Add( BSDataFieldDescriptor.CreateToggle(
                "is_team", 
                "org_tpl_division_add_form_is_team", 
                false ) );
        }
        
        // name
        p_fields.Add( BSDataFieldDescriptor.CreateText(
            "name", 
            "common_form_division_name_title", 
            "common_form_division_name_todo", 
            BSFormField.Type.Name,
            UnityEngine.UI.InputField.ContentType.Standard,
            true, "", true ) );

        // identification
        Dictionary<string, string> p_options = new Dictionary<string, string>();
        p_options.Add( (BSDelegationRules.PARTICIPANT_IDENTIFICATION_COLOR).ToString(),        "common_participant_identification_type_color");
        p_options.Add( (BSDelegationRules.PARTICIPANT_IDENTIFICATION_NUMBER).ToString(),       "common_participant_identification_type_number");
        p_options.Add( (BSDelegationRules.PARTICIPANT_IDENTIFICATION_COLOR_NUMBER).ToString(), "common_participant_identification_type_color_number");
        p_options.Add( (BSDelegationRules.PARTICIPANT_IDENTIFICATION_LANE).ToString(),         "common_participant_identification_type_lane");
        p_options.Add( (BSDelegationRules.PARTICIPANT_IDENTIFICATION_NAME).ToString(),         "common_participant_identification_type_name");
        p_fields.Add( BSDataFieldDescriptor.CreateDropdown(
            "participant_identification", 
            "common_form_participant_identification_title", 
            p_options, 
            false,
            "",
            true ) );         

        p_fields.Add( BSDataFieldDescriptor.CreateToggle(
            "use_teamgroup", 
            "org_tpl_division_add_form_use_teamgroup", 
            false ) );

        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "use_transponder", 
            "org_tpl_division_add_form_use_transponder", 
            false );
        // As in the template form, the transponder toggle depends on id_sport being one of the
        // timing sports from GetSportsWithTiming.
        p_mainField.addCondition("id_sport", BSDivisionObject.GetSportsWithTiming());
        p_fields.Add( p_mainField );
        
        // Jersey colors show only for the color or color-and-number identification types, the two
        // constants listed in the condition.
        p_mainField = CreateJerseyColorsField();
        p_mainField.addCondition( "participant_identification", new string[] { "" + BSDelegationRules.PARTICIPANT_IDENTIFICATION_COLOR, "" + BSDelegationRules.PARTICIPANT_IDENTIFICATION_COLOR_NUMBER } );
        p_fields.Add( p_mainField );

        p_fields.Add( BSDataFieldDescriptor.CreateToggle(
            "has_prize_money", 
            "common_form_has_prize_money_title", 
            false ) );
        // Prize money: default 0, maximum position -1, minimum 0, shown only while has_prize_money
        // is 1. The reward dropdown below uses the same condition and is added only when _moreData
        // supplies options.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "prize_money", 
            "common_form_prize_money_title", 
            "common_form_prize_money_todo",
            true, 
            0, true, -1, 0  );
        p_mainField.addCondition("has_prize_money", "" + 1);
        p_fields.Add( p_mainField );

        p_options = ISUtils.FindInDictionary(_moreData, MORE_PARAMS_EVENTDIVISION_PRIZEMONEY) as Dictionary<string, string>;
        if ( p_options != null )
        {
            p_mainField = BSDataFieldDescriptor.CreateDropdown(
                "id_reward_prizemoney", 
                "common_form_prize_money_reward_title", 
                p_options);
            p_mainField.addCondition("has_prize_money", "" + 1);
            p_fields.Add( p_mainField );            
        }

        // registration
        bool p_showRegistration = false;
        // Registration pricing needs a current event that is not over and whose registration
        // status converts to a non-zero int. With no current event the section is skipped.
        BSEvent p_event = BSAdminApp.Instance.getCurrentEvent();
        if ( p_event != null )
        {
            p_showRegistration = p_event.getRealStatus() != BSOrganizationEvent.Status.over && (int) p_event.getRegistrationStatus() != 0;
        }

        if ( p_showRegistration )
        {
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "event_reg_prices_form_separator" ) );

            p_fields.Add( BSDataFieldDescriptor.CreateToggle(
                "reg_can", 
                "event_reg_prices_lbl_reg_can", 
                false ) );

            // reg_price (default 1, minimum 1), reg_is_delayed and reg_max (default 0, minimum 0)
            // all show only while reg_can is 1.
            p_mainField = BSDataFieldDescriptor.CreateInt(
                "reg_price", 
                "event_reg_prices_lbl_price", 
                "common_form_transponder_price_todo",
                false, 
                1, true, -1, 1 );
            p_mainField.addCondition( "reg_can", "1" );
            p_fields.Add( p_mainField );

            p_mainField = BSDataFieldDescriptor.CreateToggle(
                "reg_is_delayed", 
                "event_reg_prices_lbl_delayed_charge", 
                false );
            p_mainField.addCondition( "reg_can", "1" );
            p_fields.Add( p_mainField );

            p_mainField = BSDataFieldDescriptor.CreateInt(
                "reg_max", 
                "event_reg_prices_lbl_max", 
                "", 
                false,
                0, true, -1, 0 );
            p_mainField.addCondition( "reg_can", "1" );
            p_fields.Add( p_mainField );
        }
        
        return p_fields;
    }


    /// <summary>
    /// Add fields for Registration
    /// </summary>
    protected static List<BSDataFieldDescriptor> AddFieldsForRegistration(List<BSDataFieldDescriptor> _fields, Dictionary<string,object> _moreData = null)
    {
        // Appends the event registration setup to the list passed in and returns that same list.
        BSDataFieldDescriptor p_mainField = null;

        // Every field added here needs is_test 0 and event_type equal to BSEvent.TYPE_TOURNAMENT.
        // All fields except reg_activated also need reg_activated 1, so the whole section opens
        // from that toggle.
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "reg_activated", 
            "common_form_reg_activated_title", 
            false );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        _fields.Add( p_mainField );

        // The required-memberships selector is added only when _moreData yields a non-empty
        // options dictionary under MORE_PARAMS_EVENT_REG_MEMBERSHIPS.
        Dictionary<string, string> p_memberships = ISUtils.FindInDictionary(_moreData, MORE_PARAMS_EVENT_REG_MEMBERSHIPS) as Dictionary<string, string>;
        if (p_memberships != null && p_memberships.Count > 0)
        {
            p_mainField = BSDataFieldDescriptor.CreateMultiSelection(
                "reg_require_memberships", 
                "common_form_reg_required_memberships_title", 
                p_memberships, 
                BSFormField.Type.ListTitle
                );
            p_mainField.addCondition( "is_test", "" + 0 );
            p_mainField.addCondition( "reg_activated", "" + 1 );
            p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
            _fields.Add( p_mainField );
        }

        p_mainField = BSDataFieldDescriptor.CreateDate(
            "reg_date_start", 
            "common_form_reg_date_start_title", 
            BSFormField.Type.Date);
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        _fields.Add( p_mainField );

        p_mainField = BSDataFieldDescriptor.CreateDate(
            "reg_date_end", 
            "common_form_reg_date_end_title", 
            BSFormField.Type.Date);
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        // The end date is linked to reg_date_start, the same way event dates are linked to
        // date_start.
        p_mainField.addLinkedValue( "reg_date_start", "" );
        _fields.Add( p_mainField );

        Dictionary<string, string> p_options = BSApp.Instance.getOptionsForCurrencies();
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "reg_currency", 
            "common_form_reg_currency_title", 
            p_options, 
            BSFormField.Type.ListTitle);
        p_mainField.addCondition( "is_test", "" + 0 );        
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        _fields.Add( p_mainField );
        
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "reg_discount_multidiv_activated", 
            "common_form_reg_discount_multidiv_activated_title", 
            false );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        _fields.Add( p_mainField );

        // Multi-division discount: default 0, maximum 100, minimum 1. It needs
        // reg_discount_multidiv_activated at 1 on top of the three shared conditions.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "reg_discount_multidiv", 
            "common_form_reg_discount_multidiv_title",
            "common_form_reg_discount_multidiv_todo", 
            false, 
            0, true, 100, 1 );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        p_mainField.addCondition( "reg_discount_multidiv_activated", "" + 1 );
        _fields.Add( p_mainField );

        // Here the registration background color is free text, while the organization payment page
        // uses a color picker under the same reg_style_bgcolor key.
        p_mainField = BSDataFieldDescriptor.CreateText(
            "reg_style_bgcolor", 
            "common_form_reg_style_bgcolor_title", 
            "common_form_reg_style_bgcolor_todo", 
            BSFormField.Type.StandardText,
            UnityEngine.UI.InputField.ContentType.Standard,
            true );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        _fields.Add( p_mainField );
        
        return _fields;
    }

    /// <summary>
    /// Appends toggles that choose which extra inputs the registration form asks for: terms,
    /// t-shirt, address, emergency contact, sponsors, bike brand, transponder and team group. Each
    /// field needs is_test 0, reg_activated 1 and the tournament event type, and some need more.
    /// </summary>
    protected static List<BSDataFieldDescriptor> AddFieldsForRegistrationFormFields(List<BSDataFieldDescriptor> _fields)
    {
        BSDataFieldDescriptor p_mainField = null;
        
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "reg_terms_activated", 
            "common_form_reg_field_terms_activated_title", 
            false );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        _fields.Add( p_mainField );

        // The terms text shows only while reg_terms_activated is 1. It is a fourth condition on
        // top of the shared three.
        p_mainField = BSDataFieldDescriptor.CreateLongText(
            "reg_terms", 
            "common_form_reg_field_terms_title", 
            "common_form_reg_field_terms_todo", 
            BSFormField.Type.StandardText, UnityEngine.UI.InputField.ContentType.Standard, 
            false );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        p_mainField.addCondition( "reg_terms_activated", "" + 1 );
        _fields.Add( p_mainField );

        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "reg_require_tshirt", 
            "common_form_reg_field_form_tshirt_title", 
            false );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        _fields.Add( p_mainField );
        
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "form_address", 
            "common_form_reg_field_form_address_title", 
            false );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        _fields.Add( p_mainField );
        
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "form_emergency", 
            "common_form_reg_field_form_emergency_title", 
            false );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        _fields.Add( p_mainField );
        
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "form_sponsors", 
            "common_form_reg_field_form_sponsors_title", 
            false );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        _fields.Add( p_mainField );
        
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "form_bikebrand", 
            "common_form_reg_field_form_bikebrand_title", 
            false );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        _fields.Add( p_mainField );
        
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "form_transponder", 
            "common_form_reg_field_form_transponder_title", 
            false );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        _fields.Add( p_mainField );
        
        // The transponder price is two levels deep. The price toggle needs form_transponder at 1,
        // and the price itself, default 0, needs both form_transponder and
        // form_transponder_price_activated at 1.
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "form_transponder_price_activated", 
            "common_form_transponder_price_activated_title", 
            false );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        p_mainField.addCondition( "form_transponder", "" + 1 );
        _fields.Add( p_mainField );
            
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "form_transponder_price", 
            "common_form_transponder_price_title", 
            "common_form_transponder_price_todo",
            false, 
            0 );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        p_mainField.addCondition( "form_transponder", "" + 1 );
        p_mainField.addCondition( "form_transponder_price_activated", "" + 1 );
        _fields.Add( p_mainField );
        
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "need_teamgroup", 
            "common_form_reg_field_need_teamgroup_title", 
            false );
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "reg_activated", "" + 1 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        _fields.Add( p_mainField );
        
        
        return _fields;
    }

    /// <summary>
    /// Appends a web link and four long-text info fields. _trSuffix is appended only to the title
    /// keys, so the default empty suffix, as the event form uses it, keeps the plain keys.
    /// </summary>
    protected static List<BSDataFieldDescriptor> AddFieldsForMoreInfo(List<BSDataFieldDescriptor> _fields, string _trSuffix = "")
    {
        _fields.Add( BSDataFieldDescriptor.CreateText(
                "info_web_url", 
                "common_form_entity_weburl_title" + _trSuffix, 
                "common_form_entity_weburl_todo", 
                BSFormField.Type.Url,
                UnityEngine.UI.InputField.ContentType.Standard,
                true ) );

        _fields.Add( BSDataFieldDescriptor.CreateLongText(
            "info_where", 
            "common_form_info_where_title" + _trSuffix, 
            "",
            BSFormField.Type.StandardText ) );

        _fields.Add( BSDataFieldDescriptor.CreateLongText(
            "info_when", 
            "common_form_info_when_title" + _trSuffix, 
            "",
            BSFormField.Type.StandardText ) );

        _fields.Add( BSDataFieldDescriptor.CreateLongText(
            "info_restrictions", 
            "common_form_info_restrictions_title" + _trSuffix, 
            "",
            BSFormField.Type.StandardText ) );

        _fields.Add( BSDataFieldDescriptor.CreateLongText(
            "info_more", 
            "common_form_info_more_title" + _trSuffix, 
            "",
            BSFormField.Type.StandardText ) );

        return _fields;
    }

    /// <summary>
    /// Data Event
    /// </summary>
    /// <returns>The object fields.</returns>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_event(BSEvent _object, bool _isNew = false, string _page = FORM_PAGE_DEFAULT, Dictionary<string,object> _moreData = null)
    {
        // Event form. The type choice, test flag and game division fields appear only on creation,
        // while pictures and more-info appear only for a saved event.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();
        BSDataFieldDescriptor p_mainField = null;

        if ( _isNew )
        {
            // The type toggle is asked only when _moreData lacks MORE_PARAMS_EVENT_DONT_ASK_TYPE
            // and the organization has at least one sport with a game. Both conditions must hold.
            if ( (_moreData == null || !_moreData.ContainsKey(MORE_PARAMS_EVENT_DONT_ASK_TYPE)) 
                 && BSAdminApp.Instance.getAvailableSportsWithGameForOrg().Count > 0 )
            {
                p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                    "common_form_event_type_sep" ) );

                // The toggle stores event_type. Several later fields compare it to BSEvent.TYPE_TOURNAMENT
                // or BSEvent.TYPE_GAME, so their values must match what this toggle writes.
                p_fields.Add( BSDataFieldDescriptor.CreateToggleLabels( 
                    "event_type", 
                    "common_form_event_type_info", 
                    "common_event_type_1",
                    "common_event_type_0", 
                    false,
                    true  ) );
            }
        }
            

        // The test toggle is offered only on creation. The dates and the registration section
        // depend on is_test being 0.
        if ( _isNew )
        {
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_event_test_sep" ) );
            p_fields.Add( BSDataFieldDescriptor.CreateToggle(
                    "is_test", 
                    "common_form_is_test_title", 
                    false ) );
        }
        
        if (_isNew == false)
        {
            // picture profile
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_picture_profile_sep" ) );

            p_fields.Add( BSDataFieldDescriptor.CreateProfilePicture(
                "common_form_event_picture_profile", 
                BSImg.S3Entity.competition) );

            // picture banner
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_picture_banner_sep" ) );

            p_fields.Add( BSDataFieldDescriptor.CreateBannerPicture(
                "common_form_event_picture_banner", 
                BSImg.S3Entity.competition) );
        }

        // base info
        p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
            "common_form_event_info_sep" ) );

        p_fields.Add( BSDataFieldDescriptor.CreateText(
            "name", 
            "common_form_object_name_title", 
            "common_form_object_name_todo", 
            BSFormField.Type.Name ) );

        // The last CreateDate argument is 1 for a new event and 0 otherwise, and the end date uses
        // the same rule.
        p_mainField = BSDataFieldDescriptor.CreateDate("date_start", "common_form_date_start_title", BSFormField.Type.Date, default(DateTime), false, _isNew ? 1 : 0);
        p_mainField.addCondition( "is_test", "" + 0 );
        p_fields.Add( p_mainField );

        // Game divisions are created with the event, so these fields exist only on the create form
        // and only show when event_type is BSEvent.TYPE_GAME.
        if ( _isNew )
        {
            // Division for game.
            p_mainField = BSDataFieldDescriptor.CreateSeparator(
                "common_form_event_game_division_sep" );
            p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_GAME ); 
            p_fields.Add( p_mainField );

            Dictionary<string, string> p_optionsSports = BSAdminApp.Instance.getAvailableSportsWithGameForOrg( ); 
            p_mainField = BSDataFieldDescriptor.CreateDropdown(
                "division_id_sport", 
                "org_tpl_division_add_form_sport", 
                p_optionsSports ); 
            p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_GAME ); 
            p_fields.Add( p_mainField );             

            Dictionary<string, string> p_options = BSApp.Instance.getOptionsForGender( true );
            p_mainField = BSDataFieldDescriptor.CreateDropdown(
                "division_ageclass_gender", 
                "org_ageclass_add_form_field_gender", 
                p_options ); 
            p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_GAME ); 
            p_fields.Add( p_mainField );             
            
            p_options = BSApp.Instance.getOptionsForAgeLimitMin();
            p_mainField = BSDataFieldDescriptor.CreateDropdown(
                "division_ageclass_age_min", 
                "org_ageclass_add_form_field_age_min", 
                p_options ); 
            p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_GAME ); 
            p_fields.Add( p_mainField );

            p_options = BSApp.Instance.getOptionsForAgeLimitMax();
            p_mainField = BSDataFieldDescriptor.CreateDropdown(
                "division_ageclass_age_max", 
                "org_ageclass_add_form_field_age_max", 
                p_options ); 
            p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_GAME ); 
            p_fields.Add( p_mainField );
        }
            
        // The end date needs a non-test event whose event_type equals BSEvent.TYPE_TOURNAMENT, and
        // it is linked to date_start.
        p_mainField = BSDataFieldDescriptor.CreateDate("date_end", "common_form_date_end_title", BSFormField.Type.Date, default(DateTime), false, _isNew ? 1 : 0);
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
        p_mainField.addLinkedValue( "date_start", "" );
        p_fields.Add( p_mainField );

        // more info
        if (_isNew == false)
        {         
            // More-info fields for saved events use the plain title keys with no suffix.
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                    "common_form_event_more_info_sep" ) );
            p_fields = AddFieldsForMoreInfo(p_fields);
        }

        // registration
        if ( BSAdminApp.Instance.currentOrganizationUseRegistration() == true &&
            _object.isSingleGame() == false )
        {
            // The registration block needs an organization that uses registration and an event
            // that is not a single game. It appends a separator, the registration fields, a second
            // separator, then the registration form options, each gated by is_test, event_type and
            // reg_activated.
            p_mainField = BSDataFieldDescriptor.CreateSeparator(
                    "common_form_event_registration_sep" );
            p_mainField.addCondition( "is_test", "" + 0 );
            p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
            p_fields.Add( p_mainField );
            
            p_fields = AddFieldsForRegistration(p_fields, _moreData);


            p_mainField = BSDataFieldDescriptor.CreateSeparator(
                    "common_form_event_registration_fields_sep" );
            p_mainField.addCondition( "is_test", "" + 0 );
            p_mainField.addCondition( "reg_activated", "" + 1 );
            p_mainField.addCondition( "event_type", "" + BSEvent.TYPE_TOURNAMENT );
            p_fields.Add( p_mainField );
        
            p_fields = AddFieldsForRegistrationFormFields(p_fields);
        }

        
        return p_fields;
    }

    /// <summary>
    /// Data Tour
    /// </summary>
    /// <returns>The object fields.</returns>
    protected static List<BSDataFieldDescriptor> GetFieldsForObject_tour(BSTour _object, bool _isNew = false, string _page = FORM_PAGE_DEFAULT)
    {
        // Tour form: a test toggle on creation, pictures once saved, then name and a date range.
        List<BSDataFieldDescriptor> p_fields = new List<BSDataFieldDescriptor>();
        BSDataFieldDescriptor p_mainField = null;
       
        if ( _isNew )
        {
            p_fields.Add( BSDataFieldDescriptor.CreateToggle(
                    "is_test", 
                    "common_form_is_test_tour_title", 
                    false ) );
        }
        
        if (_isNew == false)
        {
            // picture profile
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_picture_profile_sep" ) );

            p_fields.Add( BSDataFieldDescriptor.CreateProfilePicture(
                "common_form_tour_picture_profile", 
                BSImg.S3Entity.tour) );

            // picture banner
            p_fields.Add( BSDataFieldDescriptor.CreateSeparator(
                "common_form_picture_banner_sep" ) );

            p_fields.Add( BSDataFieldDescriptor.CreateBannerPicture(
                "common_form_tour_picture_banner", 
                BSImg.S3Entity.tour) );
        }

        // base info
        p_fields.Add( BSDataFieldDescriptor.CreateText(
            "name", 
            "common_form_tour_name_title", 
            "common_form_object_name_todo", 
            BSFormField.Type.Name ) );

        // Both dates need is_test 0, and the end date is linked to date_start, as on the event
        // form.
        p_mainField = BSDataFieldDescriptor.CreateDate("date_start", "common_form_date_start_title", BSFormField.Type.Date);
        p_mainField.addCondition( "is_test", "" + 0 );
        p_fields.Add( p_mainField );

        p_mainField = BSDataFieldDescriptor.CreateDate("date_end", "common_form_date_end_title", BSFormField.Type.Date);
        p_mainField.addCondition( "is_test", "" + 0 );
        p_mainField.addLinkedValue( "date_start", "" );
        p_fields.Add( p_mainField );

        return p_fields;
    }

    #endregion


    #region scoring rules
    ///////////////////////////////////////////////////////////////////////
    // SCORING RULES


    public static string[] GetScoringTypeWithJudges()
    {
        // Returns the string-array condition values for scoring_judging_type. This set holds every
        // judging type except TYPE_TRICKS, and it controls the judge count and judge calculation
        // fields.
        return new string[] {  
            (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString(),
            (BSEventMgtScoringRules_judging.TYPE_OVERALL_TIME).ToString(),
            (BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL).ToString(),
            (BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL_PTS).ToString(),
            (BSEventMgtScoringRules_judging.TYPE_CRITERIA).ToString()
            };
    }

    /// <summary>
    /// The overall types; the overall range field with minimum 1 shows for these.
    /// </summary>
    public static string[] GetScoringTypeWithOverall()
    {
        return new string[] {  
            (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString(),
            (BSEventMgtScoringRules_judging.TYPE_OVERALL_TIME).ToString()
            };
    }

    /// <summary>
    /// The tricks-with-overall types; the second overall range field, with minimum 0, shows for
    /// these. This set and the one above share no type, so the two range fields never show
    /// together.
    /// </summary>
    public static string[] GetScoringTypeWithOverallTricks()
    {
        return new string[] {  
            (BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL).ToString(),
            (BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL_PTS).ToString()
            };
    }

    /// <summary>
    /// Every type with tricks. It leaves out TYPE_CRITERIA, so the tricks points text and the
    /// criteria points text, which share one key, never match the same type.
    /// </summary>
    public static string[] GetScoringTypeWithTricks()
    {
        return new string[] {  
            (BSEventMgtScoringRules_judging.TYPE_TRICKS).ToString(),
            (BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL).ToString(),
            (BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL_PTS).ToString()
            };
    }
    
    /// <summary>
    /// Appends scoring-rule fields by the kind of the rules object. _scoring must not be null.
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForScoringRules(BSEventMgtScoringRules _scoring, List<BSDataFieldDescriptor> _fields, bool _isNew, string _page )
    {
        // The checks run in the order judging, timing, workout, bvaldador, and only the first
        // match adds fields. Rules of none of these kinds leave the list unchanged.
        if (_scoring.isJudging())
        {
            return GetFieldsForScoringRules_judging(_scoring, _fields, _isNew, _page);
        }
        else if (_scoring.isTiming())
        {
            return GetFieldsForScoringRules_timing(_scoring, _fields, _isNew, _page);
        }
        else if (_scoring.isWorkout())
        {
            return GetFieldsForScoringRules_workout(_scoring, _fields, _isNew, _page);
        }
        else if (_scoring.isBvaldador())
        {
            return GetFieldsForScoringRules_bvaldador(_scoring, _fields, _isNew, _page);
        }
            
        return _fields;
    }

    protected static List<BSDataFieldDescriptor> GetFieldsForScoringRules_bvaldador(BSEventMgtScoringRules _scoring, List<BSDataFieldDescriptor> _fields, bool _isNew, string _page )
    {
        // nothing to show
        return _fields;
    }


    /// <summary>
    /// Judging rules: runs and lines settings first, then scoring type and its dependent fields,
    /// then priority, penalty, whammy and crowd options.
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForScoringRules_judging(BSEventMgtScoringRules _scoring, List<BSDataFieldDescriptor> _fields, bool _isNew, string _page )
    {
        BSDataFieldDescriptor p_mainField = null;

        // Every field added here except the two separators carries the session_separate_rules
        // condition with the true flag. That is the same condition the round form puts on its heat
        // count and riders per heat.
        _fields.Add( BSDataFieldDescriptor.CreateSeparator(
            "eventaction_summary_section_title_runs" ) );

        // Turn-by-turn toggle: at 1 the order dropdown shows, and at 0 heat duration and priority
        // show instead.
        p_mainField = BSDataFieldDescriptor.CreateToggle(
                "scoring_judging_turnbyturn",
                "common_form_round_turnbyturn_title",
                false );                   
        p_mainField.addCondition( "session_separate_rules", "1", true );
        _fields.Add( p_mainField  );

        Dictionary<string, string> p_options;

        p_options = new Dictionary<string, string>();
        p_options.Add( "" + BSEventMgtScoringRules_judging.TURNBYTURN_ORDER_RUN_ALL_RIDERS,  "common_scoring_turnbyturn_order_0" );
        p_options.Add( "" + BSEventMgtScoringRules_judging.TURNBYTURN_ORDER_RIDER_ALL_RUNS,  "common_scoring_turnbyturn_order_1" );
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
                    "scoring_judging_turnbyturn_order",
                    "common_form_scoring_turnbyturn_order_title",
                    p_options,
                    BSFormField.Type.ListTitleDescription,
                    true );
        p_mainField.addCondition( "session_separate_rules", "1", true );
        p_mainField.addCondition( "scoring_judging_turnbyturn", "1" );
        _fields.Add( p_mainField );

        // Heat duration: default 15, with no bounds passed.
        p_mainField = BSDataFieldDescriptor.CreateInt(
                "heat_duration", 
                "common_form_heat_duration_title",
                "common_form_heat_duration_todo", 
                false, 
                15);
        p_mainField.addCondition( "session_separate_rules", "1", true );
        p_mainField.addCondition( "scoring_judging_turnbyturn", "0" );
        _fields.Add( p_mainField  );
            
        // The lines type decides which paired fields below show: none, categories or roster.
        // lines_nb, lines_calculation, lines_order and run_max are each defined once per type with
        // different titles, and only the copy for the selected type is shown.
        p_options = new Dictionary<string, string>();
        p_options.Add( "" + BSEventMgtScoringRules_judging.LINES_TYPE_NONE,  "common_scoring_lines_type_0" );
        p_options.Add( "" + BSEventMgtScoringRules_judging.LINES_TYPE_CATEGORIES,   "common_scoring_lines_type_1" );
        p_options.Add( "" + BSEventMgtScoringRules_judging.LINES_TYPE_ROSTER, "common_scoring_lines_type_2" );
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "scoring_judging_lines_type", 
            "common_form_lines_type_title", 
            p_options,
            BSFormField.Type.ListTitleDescription,
            true );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        _fields.Add( p_mainField );

        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_lines_nb", 
            "common_form_lines_nb_title",
            "common_form_lines_nb_todo", 
            false, 
            1, true, -1, 1);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_lines_type", "" + BSEventMgtScoringRules_judging.LINES_TYPE_CATEGORIES );
        _fields.Add( p_mainField  );
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_lines_nb", 
            "common_form_lines_nb_roster_title",
            "common_form_lines_nb_roster_todo", 
            false, 
            1, true, -1, 1);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_lines_type", "" + BSEventMgtScoringRules_judging.LINES_TYPE_ROSTER );
        _fields.Add( p_mainField  );

        // Line names are asked only for categories. The roster type has no names field.
        p_mainField = BSDataFieldDescriptor.CreateText(
            "scoring_judging_lines_names", 
            "common_form_lines_names_title",
            "common_form_lines_names_todo", 
            BSFormField.Type.StandardText,
            UnityEngine.UI.InputField.ContentType.Standard,
            false);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_lines_type", "" + BSEventMgtScoringRules_judging.LINES_TYPE_CATEGORIES );
        _fields.Add( p_mainField  );
            
        p_options = new Dictionary<string, string>();
        p_options.Add( "" + BSEventMgtScoringRules_judging.LINES_CALCULATION_MERGE,  "common_scoring_lines_calculation_0" );
        p_options.Add( "" + BSEventMgtScoringRules_judging.LINES_CALCULATION_SUM,        "common_scoring_lines_calculation_1" );
        p_options.Add( "" + BSEventMgtScoringRules_judging.LINES_CALCULATION_BEST, "common_scoring_lines_calculation_2" );
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "scoring_judging_lines_calculation", 
            "common_form_scoring_lines_calculation_title", 
            p_options,
            BSFormField.Type.ListTitleDescription,
            true );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_lines_type", "" + BSEventMgtScoringRules_judging.LINES_TYPE_CATEGORIES );
        _fields.Add( p_mainField );        

        p_options = new Dictionary<string, string>();
        p_options.Add( "" + BSEventMgtScoringRules_judging.LINES_CALCULATION_MERGE,  "common_scoring_lines_calculation_roster_0" );
        p_options.Add( "" + BSEventMgtScoringRules_judging.LINES_CALCULATION_SUM,        "common_scoring_lines_calculation_roster_1" );
        p_options.Add( "" + BSEventMgtScoringRules_judging.LINES_CALCULATION_BEST, "common_scoring_lines_calculation_roster_2" );
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "scoring_judging_lines_calculation", 
            "common_form_scoring_lines_calculation_roster_title", 
            p_options,
            BSFormField.Type.ListTitleDescription,
            true );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_lines_type", "" + BSEventMgtScoringRules_judging.LINES_TYPE_ROSTER );
        _fields.Add( p_mainField );        

        p_options = new Dictionary<string, string>();
        p_options.Add( "" + BSEventMgtScoringRules_judging.LINES_ORDER_SEQUENCE,  "common_scoring_lines_order_0" );
        p_options.Add( "" + BSEventMgtScoringRules_judging.LINES_ORDER_ALTERNATE,   "common_scoring_lines_order_1" );
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "scoring_judging_lines_order", 
            "common_form_scoring_lines_order_title", 
            p_options,
            BSFormField.Type.ListTitleDescription,
            true );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_lines_type", "" + BSEventMgtScoringRules_judging.LINES_TYPE_CATEGORIES );
        _fields.Add( p_mainField );
            
        p_options = new Dictionary<string, string>();
        p_options.Add( "" + BSEventMgtScoringRules_judging.LINES_ORDER_SEQUENCE,  "common_scoring_lines_order_roster_0" );
        p_options.Add( "" + BSEventMgtScoringRules_judging.LINES_ORDER_ALTERNATE,   "common_scoring_lines_order_roster_1" );
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "scoring_judging_lines_order", 
            "common_form_scoring_lines_order_title", 
            p_options,
            BSFormField.Type.ListTitleDescription,
            true );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_lines_type", "" + BSEventMgtScoringRules_judging.LINES_TYPE_ROSTER );
        _fields.Add( p_mainField );

        // Maximum runs: default 20, maximum position -1, minimum 1, in three copies for none,
        // categories and roster.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_run_max", 
            "common_form_nb_runs_max_title",
            "common_form_nb_runs_max_todo", 
            false, 
            20, true, -1, 1);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_lines_type", "" + BSEventMgtScoringRules_judging.LINES_TYPE_NONE );
        _fields.Add( p_mainField  );
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_run_max", 
            "common_form_nb_runs_max_category_title",
            "common_form_nb_runs_max_todo", 
            false, 
            20, true, -1, 1);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_lines_type", "" + BSEventMgtScoringRules_judging.LINES_TYPE_CATEGORIES );
        _fields.Add( p_mainField  );
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_run_max", 
            "common_form_nb_runs_max_roster_title",
            "common_form_nb_runs_max_todo", 
            false, 
            20, true, -1, 1);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_lines_type", "" + BSEventMgtScoringRules_judging.LINES_TYPE_ROSTER );
        _fields.Add( p_mainField  ); 

        // Runs to count comes in two copies, one for the merge calculation and one for sum, each
        // with default 2 and minimum 1. The best calculation has no copy.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_run_tocount", 
            "common_form_nb_runs_to_count_title",
            "common_form_nb_runs_to_count_todo", 
            false, 
            2, true, -1, 1);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_lines_calculation", "" + BSEventMgtScoringRules_judging.LINES_CALCULATION_MERGE );
        _fields.Add( p_mainField  );
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_run_tocount", 
            "common_form_nb_runs_to_sum_title",
            "common_form_nb_runs_to_count_todo", 
            false, 
            2, true, -1, 1);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_lines_calculation", "" + BSEventMgtScoringRules_judging.LINES_CALCULATION_SUM );
        _fields.Add( p_mainField  );
        
        // Total calculation, sum or average, depends on scoring_judging_run_tocount with value 1
        // and the true flag.
        p_options = new Dictionary<string, string>();
        p_options.Add( "" + BSEventMgtScoringRules_judging.TOTAL_CALCULATION_SUM, "common_scoring_total_calc_0" );
        p_options.Add( "" + BSEventMgtScoringRules_judging.TOTAL_CALCULATION_AVG,     "common_scoring_total_calc_1" );
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "scoring_judging_total_calculation", 
            "common_form_scoring_total_calc_title",
            p_options,
            BSFormField.Type.ListTitleDescription,
            true);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_run_tocount", "" + 1, true );
        _fields.Add( p_mainField  );

        _fields.Add( BSDataFieldDescriptor.CreateSeparator(
            "eventaction_summary_section_title_scoring" ) );
        
        // Scoring type dropdown keyed by the six judging TYPE_ constants. The GetScoringTypeWith*
        // arrays decide which fields below show for each type.
        p_options = new Dictionary<string, string>();
        p_options.Add( (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString(),             "common_scoring_type_0" );
        p_options.Add( (BSEventMgtScoringRules_judging.TYPE_OVERALL_TIME).ToString(),                   "common_scoring_type_1" );
        p_options.Add( (BSEventMgtScoringRules_judging.TYPE_TRICKS).ToString(),           "common_scoring_type_2" );
        p_options.Add( (BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL).ToString(),     "common_scoring_type_3" );
        p_options.Add( (BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL_PTS).ToString(),               "common_scoring_type_4" );
        p_options.Add( (BSEventMgtScoringRules_judging.TYPE_CRITERIA).ToString(),      "common_scoring_type_5" );
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "scoring_judging_type", 
            "common_form_scoring_type_title", 
            p_options,
            false,
            "",
            true,
            BSFormField.Type.ListTitleDescription,
            true);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        _fields.Add( p_mainField );
        
        // Judge count: default 3, maximum NB_JUDGES_MAX, minimum 1. This is the same ceiling as
        // the judge index range of the crew form.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_nb_judges", 
            "common_form_nb_judges_title", 
            "common_form_nb_judges_todo",
            false, 
            3, 
            true, 
            BSAdminAppConfig.NB_JUDGES_MAX , 1
            );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_type", GetScoringTypeWithJudges() );
        _fields.Add( p_mainField );

        p_options = new Dictionary<string, string>();
        p_options.Add( (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AUTO).ToString( ), "common_scoring_judge_calc_0" );
        p_options.Add( (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AVG).ToString( ), "common_scoring_judge_calc_1" );
        p_options.Add( (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_SUM).ToString( ), "common_scoring_judge_calc_2" );
        p_options.Add( (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_DROP_SUM).ToString( ), "common_scoring_judge_calc_3" );
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "scoring_judging_judge_total_calc",
            "common_form_scoring_judge_calc_title",
            p_options,
            false,
            "",
            true,
            BSFormField.Type.ListTitleDescription,
            true);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_type", GetScoringTypeWithJudges() );
        _fields.Add( p_mainField );

        // Overall range: default 10, maximum 999, minimum 1.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_overall_range", 
            "common_form_scoring_range_title", 
            "common_form_scoring_range_todo",
            false, 
            10, 
            true, 
            999, 1
            );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_type", GetScoringTypeWithOverall() );
        _fields.Add( p_mainField );

        // The time penalty and its maximum both default to 0 and pass -1 in both bound positions.
        // They show only for TYPE_OVERALL_TIME.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_time_penalty", 
            "common_form_scoring_time_penalty_title", 
            "common_form_scoring_time_penalty_todo",
            false,
            0, 
            true, 
            -1, -1
            );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_type", "" + BSEventMgtScoringRules_judging.TYPE_OVERALL_TIME );
        _fields.Add( p_mainField );

        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_time_penalty_max",
            "common_form_scoring_time_penalty_max_title",
            "common_form_scoring_time_penalty_max_todo",
            false,
            0,
            true,
            -1, -1
            );
        p_mainField.addCondition( "session_separate_rules", "1", true );
        p_mainField.addCondition( "scoring_judging_type", "" + BSEventMgtScoringRules_judging.TYPE_OVERALL_TIME );
        _fields.Add( p_mainField );

        // Overall range for tricks-with-overall types: default 10, maximum 999, minimum 0.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_overall_range", 
            "common_form_scoring_range_tricks_title", 
            "common_form_scoring_range_todo",
            false, 
            10, 
            true, 
            999, 0
            );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_type", GetScoringTypeWithOverallTricks() );
        _fields.Add( p_mainField );

        p_mainField = BSDataFieldDescriptor.CreateText(
            "scoring_judging_tricks_pts", 
            "common_form_scoring_tricks_pts_title", 
            "common_form_scoring_tricks_pts_todo",
            BSFormField.Type.StandardText,
            UnityEngine.UI.InputField.ContentType.Standard,
            true
            );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_type", GetScoringTypeWithTricks() );
        _fields.Add( p_mainField );

        // Trick calculation (sum or best), number of tricks (default 0, minimum 1) and divider
        // (default 1, minimum 1) show for every type with tricks.
        p_options = new Dictionary<string, string>();
        p_options.Add( (BSEventMgtScoringRules_judging.TRICKS_CALC_SUM).ToString( ), "common_scoring_tricks_calc_0" );
        p_options.Add( (BSEventMgtScoringRules_judging.TRICKS_CALC_BEST).ToString( ), "common_scoring_tricks_calc_1" );
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "scoring_judging_tricks_calc",
            "common_form_scoring_tricks_calc_title",
            p_options,
            false,
            "",
            true, 
            BSFormField.Type.ListTitleDescription,
            true
            );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_type", GetScoringTypeWithTricks() );
        _fields.Add( p_mainField );

        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_tricks_number",
            "common_form_scoring_tricks_number_title",
            "common_form_scoring_tricks_number_todo",
            false,
            0,
            true,
            -1, 1
            );
        p_mainField.addCondition( "session_separate_rules", "1", true );
        p_mainField.addCondition( "scoring_judging_type", GetScoringTypeWithTricks() );
        _fields.Add( p_mainField );
        
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_tricks_divider",
            "common_form_scoring_tricks_divider_title",
            "common_form_scoring_tricks_divider_todo",
            false,
            1,
            true,
            -1, 1
            );
        p_mainField.addCondition( "session_separate_rules", "1", true );
        p_mainField.addCondition( "scoring_judging_type", GetScoringTypeWithTricks() );
        _fields.Add( p_mainField );

        // Tricks range only for TYPE_TRICKS_OVERALL_PTS: default 0, maximum 999, minimum 0.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_tricks_range", 
            "common_form_scoring_tricks_range_title", 
            "common_form_scoring_tricks_range_todo",
            false, 
            0, 
            true, 
            999, 0
            );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_type", "" + BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL_PTS );
        _fields.Add( p_mainField );
        // Criteria reuses the scoring_judging_tricks_pts key with criteria titles. The criteria
        // input number also needs the input-enabled toggle at 1.
        p_mainField = BSDataFieldDescriptor.CreateText(
            "scoring_judging_tricks_pts", 
            "common_form_scoring_criteria_pts_title", 
            "common_form_scoring_criteria_pts_todo",
            BSFormField.Type.StandardText,
            UnityEngine.UI.InputField.ContentType.Standard,
            true
        );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_type", "" + BSEventMgtScoringRules_judging.TYPE_CRITERIA );
        _fields.Add( p_mainField );
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "scoring_judging_tricks_input_enabled", 
            "common_form_scoring_criteria_input_enabled_title", 
            false
        );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_type", "" + BSEventMgtScoringRules_judging.TYPE_CRITERIA );
        _fields.Add( p_mainField );
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_tricks_input", 
            "common_form_scoring_criteria_input_title", 
            "common_form_scoring_criteria_input_todo",
            false,
            0,
            true,
            -1, 1
            );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_type", "" + BSEventMgtScoringRules_judging.TYPE_CRITERIA );
        p_mainField.addCondition( "scoring_judging_tricks_input_enabled", "1" );
        _fields.Add( p_mainField );
        
        // Priority is offered only while turn-by-turn is 0, the same condition as heat duration.
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "scoring_judging_use_priority",
            "common_form_priority_enabled_title",
            false );                   
        p_mainField.addCondition( "session_separate_rules", "1", true );
        p_mainField.addCondition( "scoring_judging_turnbyturn", "0" );
        _fields.Add( p_mainField  );

        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "scoring_judging_penalty_use_inter",
            "common_form_penalty_interference_enabled_title",
            false );                   
        p_mainField.addCondition( "session_separate_rules", "1", true );
        _fields.Add( p_mainField  );
        
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "scoring_judging_penalty_use_deduc",
            "common_form_penalty_deduction_enabled_title",
            false );                   
        p_mainField.addCondition( "session_separate_rules", "1", true );
        _fields.Add( p_mainField  );
        
        // The deduction list shows only while the deduction toggle is 1.
        p_mainField = BSDataFieldDescriptor.CreateText(
            "scoring_judging_penalty_deduc_list", 
            "common_form_penalty_deduction_list_title", 
            "common_form_penalty_deduction_list_todo", 
            BSFormField.Type.StandardText,
            UnityEngine.UI.InputField.ContentType.Standard,
            false);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_penalty_use_deduc", "1" );
        _fields.Add( p_mainField  );       
        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "scoring_judging_whammy_activate",
            "common_form_whammy_enabled_title",
            false );                   
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        _fields.Add( p_mainField  );
        // Whammy count: default 1, minimum 1. It needs the whammy toggle at 1.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_whammy",
            "common_form_whammy_count_title",
            "common_form_whammy_count_todo",
            false,
            1,
            true,
            -1, 1
            );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_whammy_activate", "1" );
        _fields.Add( p_mainField );     

         p_mainField = BSDataFieldDescriptor.CreateToggle(
            "scoring_judging_crowd_enabled",
            "common_form_scoring_crowd_enabled_title",
            false );                   
        p_mainField.addCondition( "session_separate_rules", "1", true );
        _fields.Add( p_mainField  );

        // Crowd range: default 100, maximum 999, minimum 1. The crowd interval defaults to 120
        // with a minimum of 30. Both, and the crowd key, need crowd enabled at 1.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_crowd_range", 
            "common_form_scoring_crowd_range_title",
            "common_form_scoring_crowd_range_todo", 
            false, 
            100, 
            true, 
            999, 1);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_crowd_enabled", "1" );
        _fields.Add( p_mainField  );
        
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_judging_crowd_dt", 
            "common_form_scoring_crowd_dt_title",
            "common_form_scoring_crowd_dt_todo", 
            false, 
            120, 
            true, 
            -1, 30);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_crowd_enabled", "1" );
        _fields.Add( p_mainField  );
        
        p_mainField = BSDataFieldDescriptor.CreateText(
            "scoring_judging_crowd_key", 
            "common_form_scoring_crowd_key_title", 
            "common_form_scoring_crowd_key_todo", 
            BSFormField.Type.StandardText,
            UnityEngine.UI.InputField.ContentType.Standard,
            true);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "scoring_judging_crowd_enabled", "1" );
        _fields.Add( p_mainField  );
        
        
        return _fields;
    }

    /// <summary>
    /// Timing rules: laps, DNF value and race type, under a timing separator.
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForScoringRules_timing(BSEventMgtScoringRules _scoring, List<BSDataFieldDescriptor> _fields, bool _isNew, string _page )
    {
        BSDataFieldDescriptor p_mainField = null;

        _fields.Add( BSDataFieldDescriptor.CreateSeparator(
            "eventaction_summary_section_title_timing" ) );

        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_timing_laps", 
            "common_form_nb_laps_title",
            "common_form_nb_laps_todo", 
            false, 
            1, true, -1, 1);

        p_mainField.addCondition( "session_separate_rules", "1", true ); 
            
        _fields.Add( p_mainField );

        // The DNF field passes only a default of 1, with no bounds.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_timing_dnf", 
            "common_form_dnf_title",
            "common_form_dnf_todo", 
            false, 
            1);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        _fields.Add( p_mainField );

        // Race type options are built from the timing rules' Type enum by EnumToOptions, with the
        // common_race_type_ label prefix.
        Dictionary<string, string> p_options = ISString.EnumToOptions<BSEventMgtScoringRules_timing.Type>("common_race_type_", false);
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "scoring_timing_type", 
            "common_form_race_type_title",
            p_options,
            false,
            "",
            true, 
            BSFormField.Type.ListTitleDescription,
            true);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        _fields.Add( p_mainField );

        return _fields;
    }

    /// <summary>
    /// Workout rules: the type first, then durations and limits shown by type, stage text and an
    /// optional penalty time.
    /// </summary>
    protected static List<BSDataFieldDescriptor> GetFieldsForScoringRules_workout(BSEventMgtScoringRules _scoring, List<BSDataFieldDescriptor> _fields, bool _isNew, string _page )
    {
        BSDataFieldDescriptor p_mainField = null;

        _fields.Add( BSDataFieldDescriptor.CreateSeparator(
            "eventaction_summary_section_title_workout" ) );

        // Workout types are plain strings. The conditions below compare against these same
        // literals, so renaming a key means changing its conditions too.
        Dictionary<string, string> p_options = new Dictionary<string, string>();
        p_options.Add( "amrap",                                 "common_workout_type_amrap" );
        p_options.Add( "emom",                                  "common_workout_type_emom" );
        p_options.Add( "fortime",                               "common_workout_type_fortime" );
        p_options.Add( "cap",                               "common_workout_type_cap" );
        p_mainField = BSDataFieldDescriptor.CreateDropdown(
            "workout_type", 
            "common_form_workout_type_title", 
            p_options,
            false, 
            "",
            true, 
            BSFormField.Type.ListTitleDescription,
            true);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        _fields.Add( p_mainField );

        // Stage duration shows only for emom, with default 1 and minimum 1.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_workout_stage_duration", 
            "common_form_workout_stage_duration_title",
            "common_form_workout_stage_duration_todo", 
            false, 
            1, true, -1, 1);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "workout_type", "emom" );
        _fields.Add( p_mainField );
        
        // Heat duration shows for amrap and cap, and writes the same heat_duration key as the
        // judging heat duration.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "heat_duration", 
            "common_form_workout_heat_duration_title",
            "common_form_workout_heat_duration_todo", 
            false, 
            1, true, -1, 1);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "workout_type", new string[] {"amrap", "cap"} );
        _fields.Add( p_mainField );
        
        // Maximum rounds depends on workout_type amrap with the true flag.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_workout_nb_rounds_max", 
            "common_form_workout_nb_rounds_max_title",
            "common_form_workout_nb_rounds_max_todo", 
            false, 
            1, true, -1, 1);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        p_mainField.addCondition( "workout_type", "amrap", true );
        _fields.Add( p_mainField );
        
        p_mainField = BSDataFieldDescriptor.CreateLongText(
            "scoring_workout_stages", 
            "common_form_workout_stages_max_title",
            "common_form_workout_stages_max_todo",
            BSFormField.Type.StandardText, UnityEngine.UI.InputField.ContentType.Standard,
            false);
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        _fields.Add( p_mainField );

        p_mainField = BSDataFieldDescriptor.CreateToggle(
            "workout_has_penalty_time", 
            "common_form_workout_has_penalty_time_title", 
            false );
        p_mainField.addCondition( "session_separate_rules", "1", true ); 
        _fields.Add( p_mainField );

        // Penalty time: default 15, minimum 1, shown only while workout_has_penalty_time is 1.
        p_mainField = BSDataFieldDescriptor.CreateInt(
            "scoring_workout_penalty_time", 
            "common_form_workout_penalty_time_title", 
            "common_form_workout_penalty_time_todo",
            false, 
            15, true, -1, 1
            );
        p_mainField.addCondition( "session_separate_rules", "1", true );
        p_mainField.addCondition( "workout_has_penalty_time", "1" );
        _fields.Add( p_mainField );
        
        return _fields;
    }

    #endregion
}
