/*
 * Application-wide singleton that builds and wires the user, cache, config, Firebase, AWS, event
 * repository, data warehouse, heat-draw and event managers, then exposes callback-based methods to
 * the UI. Most data methods work in one of two ways. Some forward to the BSEventsRepository and
 * enrich the results with surf-atlas spots before calling back. Others first bring the shared
 * BSEventMgr up to date for one event (initEventMgr) and one or all divisions (loadDivisionData,
 * loadAllDivisionsData), then answer from its in-memory state. Loading a division runs as a chain
 * of setLoadingStatus steps, replays the division's stored feed into the manager and can subscribe
 * to live feed batches, which onNewFeedEvents handles. Many methods start and stop the loading
 * indicator through the UI controller, so a BSAppUI controller must be set before they run; static
 * helpers map between sport names, sport groups, localization contexts and cached object names.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the app object: the constructor registers the instance in Instance, and subclasses can
/// swap the cache manager, core config and event manager through the protected virtual factories
/// and fill hooks such as processSignOutActions, showHomeAfterLogin, follow, unfollow and
/// appUser_startSession, which do nothing or very little here.
/// </summary>
public abstract class BSApp : ISApplication
{
    //class members
    public static BSApp Instance;

    /// <summary>
    /// Every member except none belongs to exactly one group in both GetGroupFromSport and
    /// GetSportsInGroup; member names are also the case-sensitive parse keys of StringToSport and
    /// the suffix of localization keys such as common_sport_name_&lt;name&gt;.
    /// </summary>
    public enum Sport
    {
        surf,
        surf_air,
        surf_big,
        surf_river,
        longboard,
        bodyboard,
        dk,
        paddleboard,
        standup_bb,
        adaptive_surf_stand,
        adaptive_surf_kneel,
        adaptive_surf_upright,
        adaptive_surf_prone,
        adaptive_surf_assist,
        adaptive_surf_vi,
        adaptive_surf_hi,
        dog_surf_assist,
        dog_surf_tandem,
        mtb,
        mx_offroad,
        moto_fmx,
        moto_speedstyle,
        moto_superx,
        moto_motox,
        moto_ax,
        snowboard_freeride,
        snowboard_halfpipe,
        snowboard_quarterpipe,
        snowboard_bigair,
        snowboard_slopestyle,
        ski_freeride,
        ski_halfpipe,
        ski_quarterpipe,
        ski_bigair,
        ski_slopestyle,
        skate_besttrick,
        skate_street,
        skate_park,
        skate_vert,
        bmx_besttrick,
        bmx_street,
        bmx_park,
        bmx_vert,
        scooter_besttrick,
        scooter_street,
        scooter_park,
        scooter_vert,
        sup_race,
        sup_surf,
        bodysurf,
        skimboard,
        kneeboard,
        surf_tandem,
        flowboard_standup,
        flowboard_bodyboard,
        kite_freestyle,
        kite_race,
        kite_wave,
        kite_park,
        windsurf_freestyle,
        windsurf_race,
        windsurf_wave,
        crossfit,
        atv,
        utv,
        wakeboard,
        wakeboard_cable,
        wakesurf,
        basketball,
        basketball3,
        soccer,
        soccer3,
        soccer5,
        soccer7,
        soccer9,
        rugby,
        rugbyleague,
        rugby7,
        hockey,
        handball,
        football,
        football7,
        footballflag,
        parkour_freestyle,
        parkour_speed,
        parkour_skills,
        none
    }
    
    /// <summary>
    /// GetSportsInGroup has a case for each of these 24 groups; StringToSportGroup parses the names
    /// back case-sensitively, and getSportGroups lists them in the declaration order shown here.
    /// </summary>
    public enum SportGroup { surf, mx, bmx, scooter, skate, ski, snowboard, crossfit, tws, bodyboard, sup, windsurf, kiteboard, skimboard, bodysurf, flowboard, mountainbike, basketball, soccer, rugby, hockey, handball, football, parkour }
    public const string IMGTILES_TYPE_FLAGS = "flags";
    public const string PATH_ICON_FLAG_IMG = "config/flags";

    /// <summary>
    /// Value of ContextFromSport: racing for the sports in its first list, bvaldador for the team
    /// game sports in its second list, standard for everything else.
    /// </summary>
    public enum LocalizationContext { standard, racing, bvaldador }

    /// <summary>
    /// Raised at the very end of onNewFeedEvents, after the manager has processed the batch and any
    /// status change has been applied; being static, handlers stay attached until removed,
    /// independent of which instance raised it.
    /// </summary>
    public delegate void NewFeedEvents(string _divisionId, List<BSEventMgtFeedEvent> _events);
    public static event NewFeedEvents OnNewFeedEvents;

    //members
    protected BSUserMgr __userMgr;
    protected BSCacheMgr __cacheMgr;
    protected BSAppUIConfig __uiConfig;
    protected BSAppCoreConfig __coreConfig;
    protected BSFirebaseMgr __firebaseMgr;
    /// <summary>
    /// Repository that most data methods call; the same instance goes to the data warehouse, the
    /// heat-draw manager and the Kinesis listener repository, so they all share one backend state.
    /// </summary>
    protected BSEventsRepository __events;
    protected BSDataWarehouse __dataWarehouse;
    protected BSHeatDrawMgr __heatDrawMgr;
    /// <summary>
    /// Holds one event (reported by getIdEvent) plus the divisions loaded into it (reported by
    /// hasDivision); the event-manager paths reuse it when the ids match and _forceReload is false,
    /// and reload it otherwise.
    /// </summary>
    protected BSEventMgr __eventMgr;
    /// <summary>
    /// Created in initThirdPartyTools, not in the constructor, so it is null until that base-class
    /// hook has run; cache_isInit and getAws read it.
    /// </summary>
    protected ISAWS __aws;
    /// <summary>
    /// Plugin fields are set in initPlugins through as-casts and stay null if the factory returns
    /// another type; spots, tricks, countries, currencies, image tiles, badges, ads, help questions
    /// and news feeds are all read from them.
    /// </summary>
    protected ISCountry __pluginCountry;
    protected ISImgTiles __pluginImgTiles;
    protected ISSurfAtlas __pluginSurfAtlas;
    protected BSAppData __pluginBS;

    /// <summary>
    /// Construction order matters: __events exists before the data warehouse and heat-draw manager
    /// that receive it, and the cache manager exists before refreshUIConfig reads judge settings
    /// from it. createCacheMgr, createCoreConfig and createEventMgr are virtual and run here,
    /// before a derived class's own constructor body, so overrides must not depend on fields set
    /// there.
    /// </summary>
    public BSApp()
    {
        // Set before any manager is created, so BSApp.Instance already refers to this object while
        // the managers below are constructed.
        Instance = this;
        
        __userMgr = new BSUserMgr(this);
        __firebaseMgr = new BSFirebaseMgr();
        __cacheMgr = createCacheMgr();
        __coreConfig = createCoreConfig();
        __events = new BSEventsRepository();
        __dataWarehouse = new BSDataWarehouse(__events);
        __heatDrawMgr = new BSHeatDrawMgr(__events);
        __eventMgr = createEventMgr();
        __uiConfig = new BSAppUIConfig();
        // Copies the cached judge spread, hide-name and display-name settings into the fresh UI
        // config.
        this.refreshUIConfig();
    }

    //class methods
    public void refreshUIConfig()
    {
        // Pulls the three judge settings from the cache into the UI config; the cache_setJudge*
        // setters only write and save the cache, so this must be called again for the UI config to
        // see a change.
        __uiConfig.setSpread(this.cache_getJudgeSpread());
        __uiConfig.setHideName(this.cache_getJudgeHideName());
        __uiConfig.setDisplayName(this.cache_getJudgeDisplayName());
    }

    //This is used when a session is created to store the configuration of the app
    public void refreshUIConfigFromParams(Dictionary<string, object> _params, bool _isJudge = false)
    {
        // Unlike refreshUIConfig, the values come from the given parameter map instead of the
        // cache; _isJudge is passed to BSAppUIConfig.refresh as it is.
        __uiConfig.refresh(_params, _isJudge);
    }

    /// <summary>
    /// Returns the live config object, not a copy, so later refresh calls are visible to callers
    /// that kept it.
    /// </summary>
    public BSAppUIConfig getUIConfig()
    {
        return __uiConfig;
    }

    /// <summary>
    /// Override to supply a BSEventMgr subclass; called once from the constructor after __events,
    /// the data warehouse and the heat-draw manager exist but before __uiConfig does.
    /// </summary>
    protected virtual BSEventMgr createEventMgr()
    {
        return new BSEventMgr(this);
    }

    /// <summary>
    /// After the base class stores the controller, the sport saved in the cache is pushed to it, so
    /// the UI starts on the last selected sport.
    /// </summary>
    public override void setUIController(ISUIController _uiCtrl)
    {
        base.setUIController(_uiCtrl);

        this.getUICtrl().setSelectedSport(this.cache_getSelectedSport());
    }

    public BSEventMgr getEventMgr()
    {
        return __eventMgr;
    }

    //Interface ISApplication
    protected override ISAnalyticsMgr createAnalyticsMgr()
    {
        return new BSAnalyticsMgr();
    }

    /// <summary>
    /// Virtual so a subclass can provide its own cache manager; it runs in the constructor before
    /// refreshUIConfig reads from it.
    /// </summary>
    protected virtual BSCacheMgr createCacheMgr()
    {
        return new BSCacheMgr();
    }

    /// <summary>
    /// Virtual factory for the core config; overrideApplicationData later fills it from the
    /// Firebase configuration map.
    /// </summary>
    protected virtual BSAppCoreConfig createCoreConfig()
    {
        return new BSAppCoreConfig();
    }

    //Protected
    protected BSCacheMgr getCacheMgr()
    {
        return __cacheMgr;
    }

    /// <summary>
    /// Yields null when no controller is set or it is not a BSAppUI, and every loading, popup and
    /// screen-name helper here dereferences the result without a check.
    /// </summary>
    protected BSAppUI getUICtrl()
    {
        return __uiCtrl as BSAppUI;
    }

    public BSHeatDrawMgr getHeatDrawMgr()
    {
        return __heatDrawMgr;
    }

    //Interface ISApplication
    protected override void initPlugins()
    {
        // Creates four plugins by factory key and registers each with addPlugin; a field stays
        // null when the created plugin does not implement the expected interface.
        __pluginBS = this.addPlugin(BSPluginFactory.Create("dorreria")) as BSAppData;
        __pluginCountry = this.addPlugin(BSPluginFactory.Create("country")) as ISCountry;
        __pluginImgTiles = this.addPlugin(BSPluginFactory.Create("imgtiles")) as ISImgTiles;
        __pluginSurfAtlas = this.addPlugin(BSPluginFactory.Create("surfatlas")) as ISSurfAtlas;
    }

    /// <summary>
    /// Makes the AWS SDK send HTTP through UnityWebRequest, then creates the AWS wrapper with the
    /// configured identity pool and endpoint; the user manager and event repository are initialised
    /// only afterwards because both receive __aws.
    /// </summary>
    protected override void initThirdPartyTools()
    {
        Amazon.AWSConfigs.HttpClient = Amazon.AWSConfigs.HttpClientOption.UnityWebRequest;

        __aws = new ISAWS();
        __aws.init(BSAppConfig.GetAWSCognitoIdentityPoolId(), BSAppConfig.GetAWSEndPoint());
        // Static, process-wide settings: the Kinesis listener gets the same repository instance,
        // and the queue manager gets the Lambda function name it uses for feed puts.
        ISAWSKinesisListener.InitRepository(__events);
        ISAWSKinesisQueueMgr.LAMBDA_FUNCTION_PUT = "events_putFeed";
        __userMgr.init(__aws);
        __events.init(__aws);
    }

    public ISAWS getAws()
    {
        return __aws;
    }

    //BSAppDataInterface
    public string getUserId()
    {
        // Text form of the numeric id from the user manager; getNewsArticles and getWhatsNew send
        // this value to the backend.
        return __userMgr.getId().ToString();
    }

    /// <summary>
    /// Ignores the organization id and always hands an empty list to ISEventProcessor.QueueEvent
    /// instead of invoking the callback directly.
    /// </summary>
    public void tour_getListForOrganization(string _orgId, System.Action<List<BSTour>> _callback)
    {
        ISEventProcessor.QueueEvent<List<BSTour>>(_callback, new List<BSTour>());
    }

    /// <summary>
    /// Same as tour_getListForOrganization: the id is ignored and an empty list is queued.
    /// </summary>
    public void event_getListForOrganization(string _orgId, System.Action<List<BSEvent>> _callback)
    {
        ISEventProcessor.QueueEvent<List<BSEvent>>(_callback, new List<BSEvent>());
    }

    /// <summary>
    /// Same pattern again: the tour id is ignored and an empty event list is queued.
    /// </summary>
    public void event_getListForTour(string _tourId, System.Action<List<BSEvent>> _callback)
    {
        ISEventProcessor.QueueEvent<List<BSEvent>>(_callback, new List<BSEvent>());
    }

    /// <summary>
    /// Batch form of populateEvent; a null list is left as it is and the callers still forward it
    /// to their own callback.
    /// </summary>
    protected void populateEvents(List<BSEvent> _events)
    {
        if (_events != null)
        {
            for (int i = 0; i < _events.Count; i++)
            {
                this.populateEvent(_events[i]);
            }
        }
    }

    /// <summary>
    /// Passes every filter to the repository search unchanged, then fills in spot, local dates and
    /// division order for each event before the caller sees the list.
    /// </summary>
    public void event_getAll(System.Action<List<BSEvent>> _callback, string _searchType = "", string _searchValue = "", bool _onlyPublic = false, List<string> _organizers = null, List<string> _sports = null, bool _addLive = false)
    {
        __events.find(delegate (List<BSEvent> _events)
        {
            this.populateEvents(_events);
            _callback(_events);
        }, _searchType, _searchValue, _onlyPublic, _organizers, _sports, _addLive);
    }

    /// <summary>
    /// Same enrichment as event_getAll for events held at one spot; _onlyPublic is forwarded as it
    /// is.
    /// </summary>
    public void event_getAllFromSpot(string _spotId, System.Action<List<BSEvent>> _callback, bool _onlyPublic = false)
    {
        __events.getFromSpot(_spotId, delegate (List<BSEvent> _events)
        {
            this.populateEvents(_events);
            _callback(_events);
        }, _onlyPublic);
    }

    /// <summary>
    /// Each result goes through populateEvent, which compiles only because BSEventUserResult
    /// derives from BSEvent; private events are requested only when CanSeePrivateEvents allows it.
    /// </summary>
    public void user_getEventResults(string _userId, System.Action<List<BSEventUserResult>> _callback)
    {
        __events.user_getEventResults(_userId, delegate (List<BSEventUserResult> _results)
        {
            if (_results != null)
            {
                for (int i = 0; i < _results.Count; i++)
                {
                    this.populateEvent(_results[i]);
                }
            }
            _callback(_results);
        }, CanSeePrivateEvents());
    }

    /// <summary>
    /// Wraps the edit in the loading indicator; the callback receives the repository's integer
    /// error code as it is.
    /// </summary>
    public void user_edit(string _id, Dictionary<string, string> _data, System.Action<int> _callback)
    {
        this.startLoading();
        __events.user_edit(_id, _data, delegate (int _error)
        {
            this.stopLoading();
            _callback(_error);
        });
    }

    /// <summary>
    /// Unlike user_getEventResults, tour results are passed through without spot or date
    /// population; private visibility follows CanSeePrivateEvents here too.
    /// </summary>
    public void user_getTourResults(string _userId, System.Action<List<BSTourUserResult>> _callback)
    {
        __events.user_getTourResults(_userId, delegate (List<BSTourUserResult> _results)
        {
            _callback(_results);
        }, CanSeePrivateEvents());
    }

    /**
     * Returns the corresponding division or null if can't find it
     */
    public BSEventDivision getDivision(string _id)
    {
        return __eventMgr.getDivision(_id);
    }

    /// <summary>
    /// Empty string when the division is not found; loadDivisionDataRaw builds its loading texts
    /// from this name, so they show an empty name for an unknown id.
    /// </summary>
    public string getDivisionName(string _id)
    {
        BSEventDivision _division = this.getDivision(_id);

        if (_division != null)
        {
            return _division.getDivisionName();
        }

        return "";
    }

    public BSEventMgtAction_round getRound(string _idDivision, string _idRound)
    {
        return __eventMgr.getRound(_idDivision, _idRound);
    }

    /**
     * Returns the corresponding event object
     */
    public BSEvent getCurrentEvent()
    {
        return __eventMgr.getEvent();
    }

    /// <summary>
    /// Never fails: an unknown division logs an error and yields surf, so callers cannot tell a
    /// real surf division from a missing one by the return value.
    /// </summary>
    public BSApp.Sport getDivisionSport(string _divisionId)
    {
        BSEventDivision _division = this.getDivision(_divisionId);

        if (_division != null)
        {
            return _division.getSport();
        }

        Debug.LogError("Can't find division: " + _divisionId);

        return BSApp.Sport.surf;
    }

    /// <summary>
    /// With _checkEventMgr the event is loaded into the shared event manager (reused when it
    /// already holds this id and no reload is forced) and divisions come from there; without it the
    /// event is fetched directly and the manager is left alone. Failures give an empty list, never
    /// null.
    /// </summary>
    public void event_getDivisions(string _id, bool _checkEventMgr, bool _forceReload, System.Action<List<BSEventDivision>> _callback)
    {
        if (_checkEventMgr)
        {
            this.initEventMgr(_id, _forceReload, delegate (int _error)
            {
                if (_error == 0)
                {
                    _callback(__eventMgr.getDivisions());
                }
                else
                {
                    _callback(new List<BSEventDivision>());
                }
            });
        }
        else
        {
            // _checkEventMgr is false on this branch, so event_getInfo goes straight to
            // loadEventAndDivisions and _forceReload has no effect.
            this.event_getInfo(_id, _checkEventMgr, _forceReload, delegate (BSEvent _event)
            {
                if (_event != null)
                {
                    _callback(_event.getDivisions());
                }
                else
                {
                    _callback(new List<BSEventDivision>());
                }
            });
        }
    }

    /// <summary>
    /// Same two paths and failure rule as event_getDivisions, returning the event's overall
    /// rankings or an empty list.
    /// </summary>
    public void event_getOverallRankings(string _id, bool _checkEventMgr, bool _forceReload, System.Action<List<BSEventOverallRanking>> _callback)
    {
        if (_checkEventMgr)
        {
            this.initEventMgr(_id, _forceReload, delegate (int _error)
            {
                if (_error == 0)
                {
                    _callback(__eventMgr.getEvent().getOverallRankings());
                }
                else
                {
                    _callback(new List<BSEventOverallRanking>());
                }
            });
        }
        else
        {
            this.event_getInfo(_id, _checkEventMgr, _forceReload, delegate (BSEvent _event)
            {
                if (_event != null)
                {
                    _callback(_event.getOverallRankings());
                }
                else
                {
                    _callback(new List<BSEventOverallRanking>());
                }
            });
        }
    }

    /// <summary>
    /// Collects the ids every item needs, skipping duplicates while keeping first-seen order, then
    /// resolves them in one getObjectNames call; items needing [a, b] and [b, c] give [a, b, c].
    /// Each element must be a BSObject, because a failed as-cast yields null and the next call
    /// dereferences it.
    /// </summary>
    public void getObjectNamesNeededForList<T>(List<T> _list, System.Action<Dictionary<string, string>> _callback)
    {
        List<string> _needed = new List<string>();
        for (int i = 0; i < _list.Count; i++)
        {
            List<string> _moreNeeded = (_list[i] as BSObject).getObjectNamesNeeded();
            for (int j = 0; j < _moreNeeded.Count; j++)
            {
                if (!_needed.Contains(_moreNeeded[j]))
                {
                    _needed.Add(_moreNeeded[j]);
                }
            }
        }
        this.getObjectNames(_needed, _callback);
    }

    /// <summary>
    /// The currency reaches the backend only when the event is actually fetched; if the manager
    /// already holds this event and no reload is forced, the discounts already loaded are returned
    /// whatever currency is given.
    /// </summary>
    public void event_getRegDiscounts(string _id, bool _checkEventMgr, bool _forceReload, System.Action<List<BSEventRegDiscount>> _callback, string _currency = "")
    {
        if (_checkEventMgr)
        {
            this.initEventMgr(_id, _forceReload, delegate (int _error)
            {
                if (_error == 0)
                {
                    _callback(__eventMgr.getEvent().getRegistrationDiscounts());
                }
                else
                {
                    _callback(new List<BSEventRegDiscount>());
                }
            }, _currency);
        }
        else
        {
            this.event_getInfo(_id, _checkEventMgr, _forceReload, delegate (BSEvent _event)
            {
                if (_event != null)
                {
                    _callback(_event.getRegistrationDiscounts());
                }
                else
                {
                    _callback(new List<BSEventRegDiscount>());
                }
            }, _currency);
        }
    }

    /// <summary>
    /// With _checkEventMgr the result is the manager's event, or null when loading failed;
    /// otherwise the event is fetched and populated on every call, and _forceReload is not used.
    /// </summary>
    public void event_getInfo(string _id, bool _checkEventMgr, bool _forceReload, System.Action<BSEvent> _callback, string _currency = "")
    {
        if (_checkEventMgr)
        {
            this.initEventMgr(_id, _forceReload, delegate (int _error)
            {
                if (_error == 0)
                {
                    _callback(__eventMgr.getEvent());
                }
                else
                {
                    _callback(null);
                }
            });
        }
        else
        {
            this.loadEventAndDivisions(_id, _callback, _currency);
        }
    }

    /// <summary>
    /// Reads the manager's data log directly, without loading anything first.
    /// </summary>
    public List<BSDataLog> getEventMgrDataLog()
    {
        return __eventMgr.getDataLog();
    }

    /// <summary>
    /// Attaches the feed object named by the article when the data plugin knows it; an unknown feed
    /// or a null article changes nothing.
    /// </summary>
    protected void populateNewsArticle(BSNewsArticle _article)
    {
        if (_article != null)
        {
            BSAppDataNewsFeed _feed = __pluginBS.getNewsFeed(_article.getFeed());
            if (_feed != null)
            {
                _article.setNewsFeed(_feed);
            }
        }
    }

    /// <summary>
    /// Populates every event of the tour (spot, local dates, division order) and then sorts the
    /// tour's own divisions; getEvents is expected to return a list, not null.
    /// </summary>
    protected void populateTour(BSTour _tour)
    {
        if (_tour != null)
        {
            List<BSEvent> _events = _tour.getEvents();
            for (int i = 0; i < _events.Count; i++)
            {
                this.populateEvent(_events[i]);
            }
            _tour.sortDivisions();
        }
    }

    /// <summary>
    /// For each stop the surf-atlas spot is linked when one exists, and the stop's dates are
    /// recomputed from the spot time zone in every case, even when no spot was found.
    /// </summary>
    protected void populateTourDivision(BSTourDivision _tour)
    {
        if (_tour != null)
        {
            List<BSTourDivisionStop> _stops = _tour.getStops();
            for (int i = 0; i < _stops.Count; i++)
            {
                int _spotId = _stops[i].getSpotId();
                ISSurfAtlasSpot _spot = __pluginSurfAtlas.getSpot(_spotId);
                if (_spot != null)
                {
                    _stops[i].setSpot(_spot);
                }
                _stops[i].updateDatesFromSpotTimezone();
            }
        }
    }

    /// <summary>
    /// Links the event's spot and logs an error when the id is unknown; in every non-null case the
    /// dates are then recomputed from the spot time zone and the divisions sorted, after any
    /// setSpot.
    /// </summary>
    protected void populateEvent(BSEvent _event)
    {
        if (_event != null)
        {
            int _spotId = _event.getSpotId();
            ISSurfAtlasSpot _spot = __pluginSurfAtlas.getSpot(_spotId);

            if (_spot != null)
            {
                _event.setSpot(_spot);
            }
            else
            {
                Debug.LogError("Can't find spot with id=" + _spotId);
            }

            _event.updateDatesFromSpotTimezone();
            _event.sortDivisions();
        }
    }

    /// <summary>
    /// Fetches one event, optionally priced in a currency, and populates it before the callback; a
    /// null event is passed through, which initEventMgr treats as failure code -1.
    /// </summary>
    public void loadEventAndDivisions(string _id, System.Action<BSEvent> _callback, string _currency="")
    {
        __events.getEvent(_id, delegate (BSEvent _event)
        {
            this.populateEvent(_event);
            _callback(_event);
        }, _currency);
    }

    /// <summary>
    /// Direct repository call; the participant is not populated or cached here.
    /// </summary>
    public void event_getParticipantInfo(string _id, System.Action<BSOrganizationEventParticipant> _callback)
    {
        __events.getEventParticipant(_id, _callback);
    }

    /// <summary>
    /// Makes sure the event and division are loaded in the manager without starting live listening,
    /// then asks for the round's participants; on any load error the callback receives null rather
    /// than an empty list.
    /// </summary>
    public void participant_getListForRound(string _eventId, string _divisionId, string _roundId, bool _forceReload, System.Action<List<BSOrganizationEventParticipant>> _callback, bool _onlyValid = true)
    {
        this.loadDivisionData(_eventId, _divisionId, _forceReload, false, delegate (int _error)
        {
            if (_error == 0)
            {
                _callback(__eventMgr.getRoundParticipants(_divisionId, _roundId, true, _onlyValid));
            }
            else
            {
                _callback(null);
            }
        });
    }

    /// <summary>
    /// With _checkEventMgr the manager is loaded and filtered by _onlyValid; otherwise the
    /// repository is asked by division id alone, and _eventId, _forceReload and _onlyValid play no
    /// part.
    /// </summary>
    public void participant_getListForEvent(string _eventId, string _divisionId, bool _checkEventMgr, bool _forceReload, System.Action<List<BSOrganizationEventParticipant>> _callback, bool _onlyValid = false)
    {
        if (_checkEventMgr)
        {
            this.loadDivisionData(_eventId, _divisionId, _forceReload, false, delegate (int _error)
            {
                if (_error == 0)
                {
                    _callback(__eventMgr.getParticipants(_divisionId, _onlyValid));
                }
                else
                {
                    _callback(null);
                }
            });
        }
        else
        {
            // Result goes to the caller exactly as the repository returns it, with no loading
            // indicator.
            __events.getParticipants(_divisionId, _callback);
        }
    }

    /// <summary>
    /// Wraps the repository call in the loading indicator; _simplify and _reverse are forwarded
    /// unchanged.
    /// </summary>
    public void roster_get(string _idTeam, System.Action<List<BSUserRoster>> _callback, bool _simplify = true, bool _reverse = false)
    {
        this.startLoading();
        __events.roster_get(_idTeam, delegate (List<BSUserRoster> _list)
        {
            this.stopLoading();
            _callback(_list);
        }, _simplify, _reverse);
    }

    /// <summary>
    /// _rankingIndex selects which of the event's overall rankings is fetched; the loading
    /// indicator covers the request.
    /// </summary>
    public void event_getOverallRanking(string _idEvent, int _rankingIndex, System.Action<List<BSEventOverallRankingParticipant>> _callback)
    {
        this.startLoading();
        __events.event_getOverallRanking(_idEvent, _rankingIndex, delegate (List<BSEventOverallRankingParticipant> _results)
        {
            this.stopLoading();
            _callback(_results);
        });
    }

    /// <summary>
    /// Loads the division without live listening and returns every heat that contains the
    /// participant; load errors give an empty list.
    /// </summary>
    public void participant_getHeats(string _eventId, string _divisionId, string _participantId, bool _forceReload, System.Action<List<BSEventMgtHeat>> _callback)
    {
        this.loadDivisionData(_eventId, _divisionId, _forceReload, false, delegate (int _error)
        {
            if (_error == 0)
            {
                _callback(__eventMgr.findAllHeatsWithParticipant(_divisionId, _participantId));
            }
            else
            {
                _callback(new List<BSEventMgtHeat>());
            }
        });
    }

    /// <summary>
    /// Finds the division's active round, then the active heat inside it. Null comes back when
    /// loading failed, when no round is active (logged), or when the round has no active heat.
    /// _startListening decides whether the division's live feed is subscribed once loading ends.
    /// </summary>
    public void heat_getActive(string _eventId, string _divisionId, bool _forceReload, bool _startListening, System.Action<BSEventMgtHeat> _callback)
    {
        this.loadDivisionData(_eventId, _divisionId, _forceReload, _startListening, delegate (int _error)
        {
            if (_error == 0)
            {
                BSEventMgtAction_round _round = __eventMgr.findActiveRound(_divisionId);
                BSEventMgtHeat _heat = null;

                if (_round != null)
                {
                    _heat = __eventMgr.findActiveHeatInRound(_divisionId, _round);
                }
                else
                {
                    Debug.LogError("Not active round found!");
                }
                _callback(_heat);
            }
            else
            {
                _callback(null);
            }
        });
    }

    /// <summary>
    /// Loads every division of the event with no backup and no skipping of finished divisions, then
    /// returns all rounds across them.
    /// </summary>
    public void event_getRoundsFromSchedule(string _eventId, bool _forceReload, bool _startListening, System.Action<List<BSEventMgtAction_round>> _callback)
    {
        this.loadAllDivisionsData(_eventId, _forceReload, _startListening, delegate (int _error)
        {
            List<BSEventMgtAction_round> _list = null;
            if (_error == 0)
            {
                _list = __eventMgr.findAllRounds();
            }
            else
            {
                _list = new List<BSEventMgtAction_round>();
            }
            // The list is queued through ISEventProcessor on both paths, so this callback is never
            // run inline from the loading chain.
            ISEventProcessor.QueueEvent(_callback, _list);
        }, false, false);
    }

    /// <summary>
    /// Loads all divisions, asks the manager for active heats across them, drops those whose id is
    /// in _heatsToAvoid and returns the one at _atIndex. Active heats [h1, h2, h3] with
    /// _heatsToAvoid [h2] and _atIndex 1 give h3; with _atIndex 2 only two remain, so an error is
    /// logged and null is queued.
    /// </summary>
    public void heat_getActiveFromSchedule(string _eventId, bool _forceReload, bool _startListening, System.Action<BSEventMgtHeat> _callback, int _atIndex = 0, BSEventMgtHeat _previousHeat = null, int _areaFilter = -1, bool _addFinishedPending = false, List<string> _heatsToAvoid = null)
    {
        this.loadAllDivisionsData(_eventId, _forceReload, _startListening, delegate (int _error)
        {
            BSEventMgtHeat _heat = null;
            if (_error == 0)
            {
                List<BSEventMgtHeat> _list = __eventMgr.findAllActiveHeats(true, _previousHeat, _areaFilter, _addFinishedPending);
                // The filter keeps the manager's order, so _atIndex counts among the heats that
                // remain, not the original list.
                if (_heatsToAvoid != null)
                {
                    List<BSEventMgtHeat> _filtered = new List<BSEventMgtHeat>();
                    for (int i = 0; i < _list.Count; i++)
                    {
                        if (!_heatsToAvoid.Contains(_list[i].getId()))
                        {
                            _filtered.Add(_list[i]);
                        }
                    }
                    _list = _filtered;
                }
                // An index past the end, including any index on an empty list, gives null with a
                // log instead of an exception.
                if (_list.Count > _atIndex)
                {
                    _heat = _list[_atIndex];
                }
                else
                {
                    Debug.LogError("We need heat at index " + _atIndex + " but we only have " + _list.Count + " active heat(s)");
                }
            }
            else
            {
                Debug.LogError("Error loading the data: " + _error);
            }
            ISEventProcessor.QueueEvent(_callback, _heat);
        }, false, false);
    }

    /// <summary>
    /// Loads the division and starts listening to its live feed, then returns its rounds sorted
    /// according to _sortReverse (true by default); errors are logged and give an empty list.
    /// </summary>
    public void round_getListForEventDivision(string _eventId, string _divisionId, bool _forceReload, System.Action<List<BSEventMgtAction_round>> _callback, bool _sortReverse = true)
    {
        this.loadDivisionData(_eventId, _divisionId, _forceReload, true, delegate (int _error)
        {
            if (_error == 0)
            {
                List<BSEventMgtAction_round> _rounds = __eventMgr.getAllRounds(_divisionId, _sortReverse);
                _callback(_rounds);
            }
            else
            {
                Debug.LogError("[BSApp] Error " + _error + " while loading the event manager for event: " + _eventId + " , division=" + _divisionId);
                _callback(new List<BSEventMgtAction_round>());
            }
        });
    }

    /// <summary>
    /// Same loading path as round_getListForEventDivision, live listening included, but returns the
    /// division's model or null on error.
    /// </summary>
    public void division_getModel(string _eventId, string _divisionId, bool _forceReload, System.Action<BSEventMgrModel> _callback)
    {
        this.loadDivisionData(_eventId, _divisionId, _forceReload, true, delegate (int _error)
        {
            if (_error == 0)
            {
                BSEventMgrModel _model = __eventMgr.getModel(_divisionId);
                _callback(_model);
            }
            else
            {
                Debug.LogError("[BSApp] Error " + _error + " while loading the event manager for event: " + _eventId + " , division=" + _divisionId);
                _callback(null);
            }
        });
    }

    /// <summary>
    /// No loading: returns whatever model the manager holds for the division, so the division must
    /// have been loaded earlier for a meaningful result.
    /// </summary>
    public BSEventMgrModel division_getModelRaw(string _divisionId)
    {
        return __eventMgr.getModel(_divisionId);
    }

    /// <summary>
    /// Loads the division with live listening and returns one round by id, or null after a logged
    /// load error.
    /// </summary>
    public void round_get(string _eventId, string _divisionId, string _roundId, bool _forceReload, System.Action<BSEventMgtAction_round> _callback)
    {
        this.loadDivisionData(_eventId, _divisionId, _forceReload, true, delegate (int _error)
        {
            if (_error == 0)
            {
                BSEventMgtAction_round _round = __eventMgr.getRound(_divisionId, _roundId);
                _callback(_round);
            }
            else
            {
                Debug.LogError("[BSApp] Error " + _error + " while loading the event manager for event: " + _eventId + " , division=" + _divisionId);
                _callback(null);
            }
        });
    }

    /// <summary>
    /// Loads the division with live listening and returns the round's session ranking; on error an
    /// empty list is returned, never null.
    /// </summary>
    public void round_getSessionResults(string _eventId, string _divisionId, string _roundId, bool _forceReload, System.Action < List<BSEventMgtSessionParticipantResult>> _callback)
    {
        this.loadDivisionData(_eventId, _divisionId, _forceReload, true, delegate (int _error)
        {
            if (_error == 0)
            {
                List<BSEventMgtSessionParticipantResult> _results = __eventMgr.getRoundWithSessionsRanking(_divisionId, _roundId);
                _callback(_results);
            }
            else
            {
                Debug.LogError("[BSApp] Error " + _error + " while loading the event manager for event: " + _eventId);
                _callback(new List<BSEventMgtSessionParticipantResult>());
            }
        });
    }

    /// <summary>
    /// Returns all heats of one round after loading the division with live listening; load errors
    /// give an empty list.
    /// </summary>
    public void heat_getListForRound(string _eventId, string _divisionId, string _roundId, bool _forceReload, System.Action<List<BSEventMgtHeat>> _callback)
    {
        this.loadDivisionData(_eventId, _divisionId, _forceReload, true, delegate (int _error)
        {
            if (_error == 0)
            {
                List<BSEventMgtHeat> _heats = __eventMgr.findAllHeatsForRound(_divisionId, _roundId);
                _callback(_heats);
            }
            else
            {
                Debug.LogError("[BSApp] Error " + _error + " while loading the event manager for event: " + _eventId);
                _callback(new List<BSEventMgtHeat>());
            }
        });
    }

    /// <summary>
    /// Finds a heat by round and position index within the division; a load error gives null.
    /// </summary>
    public void heat_get(string _eventId, string _divisionId, string _roundId, int _index, bool _forceReload, System.Action<BSEventMgtHeat> _callback)
    {
        this.loadDivisionData(_eventId, _divisionId, _forceReload, true, delegate (int _error)
        {
            if (_error == 0)
            {
                BSEventMgtHeat _heat = __eventMgr.findHeat(_divisionId,_roundId, _index);
                _callback(_heat);
            }
            else
            {
                Debug.LogError("[BSApp] Error " + _error + " while loading the event manager for event: " + _eventId);
                _callback(null);
            }
        });
    }

    /// <summary>
    /// Only division method here that shows the loading indicator itself; the heat is found by id
    /// across the division, and stopLoading runs before the result check so it happens on both
    /// paths.
    /// </summary>
    public void heat_getFromId(string _eventId, string _divisionId, string _heatId, bool _forceReload, System.Action<BSEventMgtHeat> _callback)
    {
        this.startLoading();
        this.loadDivisionData(_eventId, _divisionId, _forceReload, true, delegate (int _error)
        {
            this.stopLoading();
            if (_error == 0)
            {
                BSEventMgtHeat _heat = __eventMgr.findHeat(_divisionId, _heatId);
                _callback(_heat);
            }
            else
            {
                Debug.LogError("[BSApp] Error " + _error + " while loading the event manager for event: " + _eventId + ", division=" + _divisionId + ", heat=" + _heatId);
                _callback(null);
            }
        });
    }

    /// <summary>
    /// An empty id returns a queued null without any backend call. Otherwise the user is fetched
    /// with the given options and has its home spot linked; _forceReload is not forwarded.
    /// </summary>
    public void user_getInfo(string _id, bool _forceReload, System.Action<BSUser> _callback, 
        bool _simplify=true, bool _getStories=true, bool _getFilters=true, int _nbResults=0, 
        string _registrationStatus="", string _registrationStatusType="0")
    {
        // ISString.IsEmpty decides emptiness here, so the null and empty cases are both handled
        // before the repository sees the id.
        if (ISString.IsEmpty(_id))
        {
            ISEventProcessor.QueueEvent(_callback, null);
            return;
        }

        __events.getUser(_id, delegate (BSUser _user)
        {
            this.populateUser(_user);
            _callback(_user);
        },_simplify, _getStories, _getFilters, _nbResults, _registrationStatus, _registrationStatusType);
    }

    /// <summary>
    /// Populates every event of the organization before the callback, and stops the loading
    /// indicator on both found and null results.
    /// </summary>
    public void organization_getInfo(string _id, bool _forceReload, System.Action<BSOrganization> _callback, bool _onlyPublic = false)
    {
        this.startLoading();
        __events.getOrganization(_id, delegate (BSOrganization _item)
        {
            if (_item != null)
            {
                List<BSEvent> _events = _item.getEvents();
                for (int i = 0; i < _events.Count; i++)
                {
                    this.populateEvent(_events[i]);
                }
            }
            this.stopLoading();
            _callback(_item);

        }, _onlyPublic);
    }

    /// <summary>
    /// Fetches a tour, populates its events and division order, and stops the loading indicator
    /// whether or not a tour came back.
    /// </summary>
    public void tour_getInfo(string _id, System.Action<BSTour> _callback, bool _onlyPublic = false)
    {
        this.startLoading();
        __events.tour_get(_id, delegate (BSTour _item)
        {
            if (_item != null)
            {
                this.populateTour(_item);
            }
            this.stopLoading();
            _callback(_item);
        }, _onlyPublic);
    }

    /// <summary>
    /// Same shape as tour_getInfo for one tour division: its stops get spots and time-zone dates
    /// before the callback.
    /// </summary>
    public void tour_getDivisionInfo(string _id, System.Action<BSTourDivision> _callback, bool _onlyPublic = false)
    {
        this.startLoading();
        __events.tour_getDivision(_id, delegate (BSTourDivision _item)
        {
            if (_item != null)
            {
                this.populateTourDivision(_item);
            }
            this.stopLoading();
            _callback(_item);
        }, _onlyPublic);
    }

    /// <summary>
    /// Paging values default to -1 and are forwarded as they are; _forceReload is not used.
    /// </summary>
    public void tour_getRanking(string _idTourDivision, bool _forceReload, System.Action<List<BSTourDivisionParticipant>> _callback, int _pageStart=-1, int _pageSize=-1)
    {
        this.startLoading();
        __events.tour_getRanking(_idTourDivision, delegate (List<BSTourDivisionParticipant> _items)
        {
            this.stopLoading();
            _callback(_items);
        }, _pageStart, _pageSize);
    }

    /// <summary>
    /// Populates every tour before the callback; the loop assumes the repository hands back a list,
    /// not null.
    /// </summary>
    public void tour_getFromOrganizer(string _idOrganization, bool _forceReload, System.Action<List<BSTour>> _callback, bool _onlyPublic = false)
    {
        __events.tour_getFromOrganizer(_idOrganization, delegate (List<BSTour> _items)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                this.populateTour(_items[i]);
            }
            _callback(_items);
        }, _onlyPublic);
    }
    
    /// <summary>
    /// Only links the home spot; an unknown spot id leaves the user unchanged and, unlike
    /// populateEvent, logs nothing.
    /// </summary>
    protected void populateUser(BSUser _user)
    {
        if (_user != null)
        {
            int _homeSpotId = _user.getHomeSpotId();
            ISSurfAtlasSpot _spot = __pluginSurfAtlas.getSpot(_homeSpotId);

            if (_spot != null)
            {
                _user.setHomeSpot(_spot);
            }
        }
    }

    /// <summary>
    /// Builds two maps keyed by division id, id to display name and id to age class id, and queues
    /// both together. Dictionary.Add throws on a repeated key, so the list must hold unique ids.
    /// </summary>
    public void org_getAgeClassesToDictionary(string _orgId, System.Action<Dictionary<string, string>, Dictionary<string, string>> _callback)
    {
        this.startLoading();

        this.org_getAgeClasses(_orgId, delegate (List<BSOrganizationDivision> _classes)
        {
            Dictionary<string, string> _list = new Dictionary<string, string>();
            Dictionary<string, string> _list2 = new Dictionary<string, string>(); ;

            for (int i = 0; i < _classes.Count; i++)
            {
                _list.Add(_classes[i].getId(), _classes[i].getName());
                _list2.Add(_classes[i].getId(), _classes[i].getAgeClassId());
            }
            this.stopLoading();
            ISEventProcessor.QueueEvent(_callback, _list, _list2);
        });
    }

    /// <summary>
    /// These org_* methods forward straight to the repository, without loading indicators or any
    /// population of the results.
    /// </summary>
    public void org_getAgeClasses(string _orgId, System.Action<List<BSOrganizationDivision>> _callback)
    {
        __events.org_getAgeClasses(_orgId, _callback);
    }

    public void org_getListReward(string _orgId, System.Action<List<BSOrganizationReward>> _callback)
    {
        __events.org_getListReward(_orgId, _callback);
    }

    public void org_getListTplDivision(string _orgId, System.Action<List<BSOrganizationTplDivision>> _callback)
    {
        __events.org_getListTplDivision(_orgId, _callback);
    }

    public void org_getListTplHeatDraw(string _orgId, System.Action<List<BSOrganizationTplHeatDraw>> _callback)
    {
        __events.org_getListTplHeatDraw(_orgId, _callback);
    }

    //Event mgr
    public BSEventMgtFeedEvent findFeedEvent(int _type, string _idDivision, string _idRound, int _heatIndex, int _riderIndex, int _runIndex)
    {
        // Searches only what the event manager currently holds; nothing is fetched if the division
        // was not loaded.
        return __eventMgr.findFeedEvent(_type, _idDivision, _idRound, _heatIndex, _riderIndex, _runIndex);
    }

    /// <summary>
    /// The plugin lookup is synchronous, but the result is still handed to
    /// ISEventProcessor.QueueEvent rather than passed to the callback inline; _forceReload is not
    /// used.
    /// </summary>
    public void spot_get(string _id, bool _forceReload, System.Action<ISSurfAtlasSpot> _callback)
    {
        ISSurfAtlasSpot _spot = this.spot_getFromPlugin(_id);
        ISEventProcessor.QueueEvent<ISSurfAtlasSpot>(_callback, _spot);
    }

    /// <summary>
    /// The text id is turned into a number with ISString.ParseInt before the plugin lookup.
    /// </summary>
    public ISSurfAtlasSpot spot_getFromPlugin(string _id)
    {
        return __pluginSurfAtlas.getSpot(ISString.ParseInt(_id));
    }

    /// <summary>
    /// Plugin search result is returned synchronously, inside this call, unlike spot_get.
    /// </summary>
    public void spot_search(string _search, System.Action<List<ISSurfAtlasSpot>> _callback)
    {
        List<ISSurfAtlasSpot> _list = __pluginSurfAtlas.searchSpots(_search);
        _callback(_list);
    }

    /// <summary>
    /// Returns a spot only when the search matches exactly one; zero or several matches give null,
    /// so a search hitting two spots returns null.
    /// </summary>
    public ISSurfAtlasSpot spot_searchOne(string _search)
    {
        List<ISSurfAtlasSpot> _list = __pluginSurfAtlas.searchSpots(_search);
        if (_list.Count==1)
        {
            return _list[0];
        }
        return null;
    }

    /// <summary>
    /// Requests 15 popular entries of type user and links their home spots; _isTeam and _teamSport
    /// are not forwarded in this base version, which subclasses may override.
    /// </summary>
    public virtual void user_getPopular(System.Action<List<BSUser>> _callback, bool _isTeam=false, string _teamSport="")
    {
        __events.getPopularUsers(delegate (List<BSUser> _items)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                this.populateUser(_items[i]);
            }
            _callback(_items);
        }, 15, "", "", "user");
    }

    /// <summary>
    /// Requests 15 popular organizers and passes them on without population.
    /// </summary>
    public void organization_getPopular(System.Action<List<BSOrganization>> _callback)
    {
        __events.getPopularOrganizers(delegate (List<BSOrganization> _items)
        {
            _callback(_items);
        }, 15);
    }

    /// <summary>
    /// Popular events get spot, dates and division order before the callback.
    /// </summary>
    public void event_getPopular(System.Action<List<BSEvent>> _callback)
    {
        __events.getPopularEvents(delegate (List<BSEvent> _items)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                this.populateEvent(_items[i]);
            }
            _callback(_items);
        });
    }

    /// <summary>
    /// Popular tours are populated through populateTour, which also populates each tour's events.
    /// </summary>
    public void tour_getPopular(System.Action<List<BSTour>> _callback)
    {
        __events.getPopularTours(delegate (List<BSTour> _items)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                this.populateTour(_items[i]);
            }
            _callback(_items);
        });
    }

    /// <summary>
    /// Returns every spot the plugin knows, not a ranked subset, and calls back synchronously.
    /// </summary>
    public void spot_getPopular(System.Action<List<ISSurfAtlasSpot>> _callback)
    {
        List<ISSurfAtlasSpot> _list = __pluginSurfAtlas.getAllSpots();
        _callback(_list);
    }

    /// <summary>
    /// _ghosts is a code string for the repository: 1 when only ghost accounts are wanted, -1 when
    /// the BSAppConfig search flag is on, and 0 otherwise; _onlyGhosts takes precedence over the
    /// flag.
    /// </summary>
    public void user_search(string _search, System.Action<List<BSUser>> _callback, bool _onlyGhosts=false, bool _isTeam=false, string _teamSport="")
    {
        string _ghosts = "0";

        if (_onlyGhosts)
        {
            _ghosts = "1";
        }else if (BSAppConfig.CHEAT_SEARCH_SHOW_GHOSTS)
        {
            _ghosts = "-1";
        }

        __events.searchUsers(_search, delegate (List<BSUser> _items)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                this.populateUser(_items[i]);
            }
            _callback(_items);
        }, _ghosts, _isTeam, _teamSport);
    }

    /// <summary>
    /// Organizer search results are passed through unchanged.
    /// </summary>
    public void organization_search(string _search, System.Action<List<BSOrganization>> _callback)
    {
        __events.searchOrganizers(_search, _callback);
    }

    /// <summary>
    /// Event search results are populated one by one before the callback.
    /// </summary>
    public void event_search(string _search, System.Action<List<BSEvent>> _callback)
    {
        __events.searchEvents(_search, delegate (List<BSEvent> _items)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                this.populateEvent(_items[i]);
            }
            _callback(_items);

        });
    }

    /// <summary>
    /// Tour search results are populated with populateTour before the callback.
    /// </summary>
    public void tour_search(string _search, System.Action<List<BSTour>> _callback)
    {
        __events.searchTours(_search, delegate (List<BSTour> _items)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                this.populateTour(_items[i]);
            }
            _callback(_items);

        });
    }

    //HEAT MGR
    public void heatMgr_getActionsForEvent(string _id, System.Action<List<BSEventMgtAction>> _callback)
    {
        // Heat-draw lookups go to BSHeatDrawMgr; loadDivisionDataRaw stores each loaded division's
        // heat-draw data there through setEventData.
        __heatDrawMgr.getActionsForEvent(_id, _callback);
    }

    /// <summary>
    /// Returns the heat-draw data stored under this id in the heat-draw manager.
    /// </summary>
    public void heatMgr_getDataForEvent(string _eventId, System.Action<BSHeatDrawData> _callback)
    {
        __heatDrawMgr.getEventData(_eventId, _callback);
    }

    //EVENT MGR
    public void clearEventMgr()
    {
        // Resets the shared event manager that every event-manager path in this class relies on.
        __eventMgr.reset();
    }

    /// <summary>
    /// Ensures the shared manager holds _eventId. Callback codes: 0 when it was already loaded or
    /// has just been loaded, -1 when the event could not be fetched. The already-loaded path queues
    /// 0 through ISEventProcessor instead of calling back inline, and ignores _currency.
    /// </summary>
    protected void initEventMgr(string _eventId, bool _forceReload, System.Action<int> _callback, string _currency = "")
    {
        //Already init
        if (!_forceReload && __eventMgr.getIdEvent() == _eventId)
        {
            ISEventProcessor.QueueEvent(_callback, 0);
            return;
        }

        // Any live subscription is stopped before the manager's event is replaced or reloaded.
        this.event_stopListeningToEvents();

        this.loadEventAndDivisions(_eventId, delegate (BSEvent _event)
        {
            if (_event == null)
            {
                _callback(-1);
                return;
            }
            // The manager is initialised with the populated event and then backed up; both steps
            // finish before the callback reports 0.
            __eventMgr.initForEvent(_event);

            __eventMgr.backupEvent(_event);

            _callback(0);

        }, _currency);
    }

    /// <summary>
    /// Reports true when the manager finds no active heats in any loaded division, optionally
    /// counting finished-pending heats as active; on a load error the callback gets that error and
    /// false.
    /// </summary>
    public void allHeatFinishedForEvent(string _eventId, bool _forceReload, bool _startListening, System.Action<int, bool> _callback, bool _addFinishedPending = false)
    {
        this.loadAllDivisionsData(_eventId, _forceReload, _startListening, delegate (int _error)
        {
            if (_error != 0)
            {
                _callback(_error, false);
                return;
            }

            Dictionary<string, string> _list = __eventMgr.findAllActiveHeatsDictionary(_addFinishedPending);
            _callback(0,_list.Count==0);

        }, false, false);
    }

    /// <summary>
    /// Returns the manager's active-heat dictionary after loading all divisions; on a load error
    /// the dictionary is null, not empty.
    /// </summary>
    public void getAllActiveHeatsForEvent(string _eventId, bool _forceReload, bool _startListening, System.Action<int, Dictionary<string, string>> _callback, bool _addFinishedPending = false)
    {
        this.loadAllDivisionsData(_eventId, _forceReload, _startListening, delegate (int _error)
        {
            if (_error != 0)
            {
                _callback(_error, null);
                return;
            }

            Dictionary<string, string> _list = __eventMgr.findAllActiveHeatsDictionary(_addFinishedPending);
            _callback(0, _list);

        }, false, false);
    }

    /// <summary>
    /// Like getAllActiveHeatsForEvent but for heats finished and pending; null on a load error.
    /// </summary>
    public void getAllHeatsFinishedPendingForEvent(string _eventId, bool _forceReload, bool _startListening, System.Action<int, Dictionary<string, string>> _callback)
    {
        this.loadAllDivisionsData(_eventId, _forceReload, _startListening, delegate (int _error)
        {
            if (_error != 0)
            {
                _callback(_error, null);
                return;
            }

            Dictionary<string, string> _list = __eventMgr.findAllHeatsFinishedPendingDictionary();
            _callback(0, _list);

        }, false, false);
    }

    /// <summary>
    /// Returns the dictionary of finished heats; null on a load error.
    /// </summary>
    public void getAllHeatsFinishedForEvent(string _eventId, bool _forceReload, bool _startListening, System.Action<int, Dictionary<string, string>> _callback)
    {
        this.loadAllDivisionsData(_eventId, _forceReload, _startListening, delegate (int _error)
        {
            if (_error != 0)
            {
                _callback(_error, null);
                return;
            }

            Dictionary<string, string> _list = __eventMgr.findAllHeatsFinishedDictionary();
            _callback(0, _list);

        }, false, false);
    }

    /// <summary>
    /// List form of the finished-pending query; unlike the dictionary versions, a load error gives
    /// an empty list.
    /// </summary>
    public void getAllHeatsFinishedPendingForEventList(string _eventId, bool _forceReload, bool _startListening, System.Action<int, List<BSEventMgtHeat>> _callback)
    {
        this.loadAllDivisionsData(_eventId, _forceReload, _startListening, delegate (int _error)
        {
            if (_error != 0)
            {
                _callback(_error, new List<BSEventMgtHeat>());
                return;
            }

            List<BSEventMgtHeat> _list = __eventMgr.findAllHeatsFinishedPending();
            _callback(0, _list);

        }, false, false);
    }

    /// <summary>
    /// All heats across loaded divisions, optionally sorted by date; a load error gives null.
    /// </summary>
    public void getAllHeatsForEvent(string _eventId, bool _forceReload, bool _startListening, System.Action<int, List<BSEventMgtHeat>> _callback, bool _sortByDate = false)
    {
        this.loadAllDivisionsData(_eventId, _forceReload, _startListening, delegate (int _error)
        {
            if (_error != 0)
            {
                _callback(_error, null);
                return;
            }

            List<BSEventMgtHeat> _list = __eventMgr.findAllHeats(_sortByDate);
            _callback(0, _list);

        }, false, false);
    }

    /// <summary>
    /// Loads every division of the event one after another. The event is loaded first, and failure
    /// gives -1. On success the run state goes into the __getAllDivision* fields and the loop
    /// starts; it ends with 0 once getDivisionAt returns null. Per-division errors do not stop the
    /// loop or reach the callback.
    /// </summary>
    public void loadAllDivisionsData(string _eventId, bool _forceReload, bool _startListening, System.Action<int> _callback, bool _doBackup = false, bool _skipFinished = false)
    {
        // Here the status text is a localization key (last argument true), while the per-division
        // steps pass text already localized with false.
        this.setLoadingStatus("common_loading_event",delegate ()
        {
            this.initEventMgr(_eventId, _forceReload, delegate (int _error)
            {
                if (_error != 0)
                {
                    _callback(-1);
                    return;
                }

                // Counter starts at 0 for every run, so a new call always walks the divisions from
                // the first one.
                __getAllDivisionIndex = 0;
                __getAllDivisionCallback = _callback;
                __getAllDivisionForceReload = _forceReload;
                __getAllDivisionStartListening = _startListening;
                __getAllDivisionDoBackUp = _doBackup;
                __getAllDivisionSkipFinished = _skipFinished;

                this.loadAddDivisionDataStart();
            });
        }, true);
    }

    /// <summary>
    /// State of the one running loadAllDivisionsData loop; a second run started before the first
    /// ends overwrites these values, callback included.
    /// </summary>
    protected int __getAllDivisionIndex;
    protected System.Action<int> __getAllDivisionCallback;
    protected bool __getAllDivisionForceReload;
    protected bool __getAllDivisionStartListening;
    protected bool __getAllDivisionDoBackUp;
    protected bool __getAllDivisionSkipFinished;

    /// <summary>
    /// One loop step: reads the division at __getAllDivisionIndex, ends the loop with 0 when there
    /// is none, skips it if finished and skipping is on, and otherwise loads it with
    /// loadAllDivisionsDataNext as callback. Three divisions with the second finished and skipping
    /// on: index 0 loads, 1 is skipped, 2 loads, and index 3 yields null, so the callback gets 0.
    /// </summary>
    protected void loadAddDivisionDataStart()
    {
        BSEventDivision _division = __eventMgr.getEvent().getDivisionAt(__getAllDivisionIndex);
        if (_division == null)
        {
            __getAllDivisionCallback(0);
            return;
        }

        bool _skipDivision = false;
        if (__getAllDivisionSkipFinished)
        {
            if (_division.isFinished())
            {
                _skipDivision = true;
            }
        }

        if (_skipDivision)
        {
            // Skipping calls the next step directly, so a run of finished divisions is walked
            // recursively inside this call, before the log line below is reached.
            this.loadAllDivisionsDataNext(0);
            Debug.LogError("Division is finished!! We skip it!");
            return;
        }

        this.loadDivisionDataRaw(_division.getId(), __getAllDivisionForceReload, __getAllDivisionStartListening, this.loadAllDivisionsDataNext, __getAllDivisionDoBackUp);
    }

    /// <summary>
    /// Moves to the next division whatever _error holds.
    /// </summary>
    protected void loadAllDivisionsDataNext(int _error)
    {
        __getAllDivisionIndex++;
        this.loadAddDivisionDataStart();
    }

    /// <summary>
    /// Loads one division into the shared manager. If it is already loaded and no reload is forced,
    /// 0 is queued at once. Otherwise the data is fetched and applied in a fixed chain of
    /// setLoadingStatus steps, each continuing in the previous step's callback: store heat-draw
    /// data, optional backup, initForEventDivision, generateHeats, start, process the fetched feed,
    /// optional live listening, then queue 0. Membership of the division in the event is checked by
    /// loadDivisionData, not here.
    /// </summary>
    protected void loadDivisionDataRaw(string _divisionId, bool _forceReload, bool _startListening, System.Action<int> _callback, bool _doBackup=false)
    {
        // Read once, from the event already in the manager, and reused in every status text of the
        // chain below.
        string _divisionName = this.getDivisionName(_divisionId);

        this.setLoadingStatus(ISLocalization.LocalizeAndReplace("common_loading_division_loading", _divisionName), delegate ()
        {
            //Already init
            if (!_forceReload && __eventMgr.hasDivision(_divisionId))
            {
                ISEventProcessor.QueueEvent(_callback, 0);
                return;
            }

            // stopListeningToEvent takes no division id, so any existing subscription is dropped
            // before this division is fetched; with _startListening one is set up again for this
            // division at the end.
            this.event_stopListeningToEvents();
            __events.getEventDetailed(_divisionId, delegate (BSHeatDrawData _heatDrawData, List<BSOrganizationEventParticipant> _participants, List<BSEventMgtFeedEvent> _feed)
            {
                //cache heatdraw
                this.setLoadingStatus(ISLocalization.LocalizeAndReplace("common_loading_division_heatdraw", _divisionName), delegate ()
                {
                    __heatDrawMgr.setEventData(_divisionId, _heatDrawData);

                    // Looked up in the manager's current event; loadDivisionData has checked that
                    // it exists, and the all-divisions loop takes the id from getDivisionAt of the
                    // same event.
                    BSEvent _currentEvent = __eventMgr.getEvent();
                    BSEventDivision _division = _currentEvent.findDivision(_divisionId);

                    this.setLoadingStatus(ISLocalization.LocalizeAndReplace("common_loading_division_backup", _divisionName), delegate ()
                    {
                        //backup
                        if (_doBackup)
                        {
                            __eventMgr.backupDivision(_currentEvent.getId(), _divisionId, _heatDrawData, _participants, _feed);
                        }

                        this.setLoadingStatus(ISLocalization.LocalizeAndReplace("common_loading_division_init", _divisionName), delegate ()
                        {
                            //preload
                            __eventMgr.initForEventDivision(_division, _heatDrawData, _participants);

                            this.setLoadingStatus(ISLocalization.LocalizeAndReplace("common_loading_division_heats", _divisionName), delegate ()
                            {
                                __eventMgr.generateHeats(_divisionId);

                                this.setLoadingStatus(ISLocalization.LocalizeAndReplace("common_loading_division_processing", _divisionName), delegate ()
                                {
                                    // The fetched feed is processed only after start, and
                                    // listening is started only after that processing has
                                    // finished.
                                    __eventMgr.start(_divisionId);

                                    this.processEvents(_divisionId, _feed);

                                    if (_startListening)
                                    {
                                        this.event_startListeningToEvents(_divisionId);
                                    }
                                    ISEventProcessor.QueueEvent(_callback, 0);
                                }, false);
                            }, false);
                        }, false);
                    }, false);
                }, false);
            }, _divisionName);
        },false);
    }

    /// <summary>
    /// Loads the event, checks that the division belongs to it, then loads the division. Codes: -1
    /// when the event fails, -2 when the division is not part of the event, otherwise whatever
    /// loadDivisionDataRaw reports.
    /// </summary>
    protected void loadDivisionData(string _eventId, string _divisionId, bool _forceReload, bool _startListening, System.Action<int> _callback)
    {
        this.initEventMgr(_eventId, _forceReload, delegate (int _error)
        {
            if (_error != 0)
            {
                _callback(-1);
                return;
            }

            //Check event contains this division
            BSEvent _event = __eventMgr.getEvent();
            // findDivision works on the event now held by the manager, so a division id from
            // another event yields null here and code -2.
            BSEventDivision _division = _event.findDivision(_divisionId);

            if (_division == null)
            {
                _callback(-2);
                return;
            }

            this.loadDivisionDataRaw(_divisionId, _forceReload, _startListening, _callback);
        });
    }

    /// <summary>
    /// The manager returns the index of the last processed feed event, and the repository is told
    /// the next index to ask for; a batch ending at index 41 stores 42.
    /// </summary>
    protected void processEvents(string _divisionId, List<BSEventMgtFeedEvent> _feedEvents)
    {
        int _lastIndex = __eventMgr.processEvents(_divisionId, _feedEvents);
        _lastIndex++;
        __events.setLastFeedEventIndex(_divisionId, _lastIndex);
    }

    /// <summary>
    /// A subscription starts only while the division is not finished; the start message is logged
    /// at error level.
    /// </summary>
    public void event_startListeningToEvents(string _divisionId)
    {
        if (!__eventMgr.isFinished(_divisionId))
        {
            Debug.LogError("Start listening...");
            __events.startListeningToEvent(_divisionId, onNewFeedEvents);
        }
    }

    public void event_stopListeningToEvents()
    {
        __events.stopListeningToEvent();
    }

    /// <summary>
    /// Handles live batches. The batch is processed first; then only the newest status change in it
    /// is applied, found by scanning from the end, using params 1, 2 and 3 as division status,
    /// event status and end date. If the division is then no longer running, listening stops.
    /// Static subscribers are notified last, whether or not a status change was found.
    /// </summary>
    public void onNewFeedEvents(string _divisionId, List<BSEventMgtFeedEvent> _feedEvents)
    {
        this.processEvents(_divisionId, _feedEvents);

        //if we have an update of the event status, we check if we carry on listening
        for (int i = _feedEvents.Count - 1; i >= 0; i--)
        {
            if (_feedEvents[i].isEventStatusChanged())
            {
                // Parameter positions 1 to 3 are read by index from the feed event; position 0 is
                // not used here.
                int _div_status = _feedEvents[i].getParamToInt(1);
                int _evt_status = _feedEvents[i].getParamToInt(2);
                string _dateEnd = _feedEvents[i].getParam(3);

                __eventMgr.updateStatus(_div_status, _dateEnd, _evt_status);

                if (__eventMgr.isRunning(_divisionId))
                {
                    break;
                }
                this.event_stopListeningToEvents();
                break;
            }
        }
        
        // The null check avoids invoking the static event when nobody has subscribed.
        if(OnNewFeedEvents!=null)
        {
            OnNewFeedEvents(_divisionId, _feedEvents);
        }
    }

    /// <summary>
    /// Reads from the manager's memory and queues the result; _reload is not used in this base
    /// version, which is virtual so subclasses can fetch instead.
    /// </summary>
    public virtual void getFeedEvents(string _divisionId, System.Action<List<BSEventMgtFeedEvent>> _callback, int _afterIndex = -1, int _filterType = 1, string _idRound = "", int _heatIndex = 0, int _riderIndex = 0, int _waveIndex = 0, bool _reverseOrder = true, bool _reload = false)
    {
        List<BSEventMgtFeedEvent> _events = __eventMgr.getFeedEvents(_divisionId, _afterIndex, _filterType, _idRound, _heatIndex, _riderIndex, _waveIndex, _reverseOrder);
        ISEventProcessor.QueueEvent<List<BSEventMgtFeedEvent>>(_callback, _events);
    }

    /// <summary>
    /// Empty hook for subclasses; nothing in this class calls it.
    /// </summary>
    protected virtual void eventStatusChanged(BSEvent _event)
    {
    }

    //State Flow substates
    public bool isUserSignedIn()
    {
        // Returns false instead of throwing while the user manager does not exist yet.
        if (__userMgr == null)
        {
            return false;
        }

        return __userMgr.isUserSignedIn();
    }

    /// <summary>
    /// Starts the loading indicator, loads the Firebase configuration into the app and core config,
    /// and only then begins the user manager's auth flow; the indicator is left running for later
    /// steps to stop.
    /// </summary>
    public void startAuthentification()
    {
        this.startLoading();

        this.initFirebase(delegate ()
        {
            //app version is ok (or not tested), continue with auth process
            __userMgr.init_start();
        });
    }

    /// <summary>
    /// Branches on the user manager's signed-in state; the logged text is only for diagnostics.
    /// </summary>
    public void showSignInOrHome()
    {
        if (this.isUserSignedIn())
        {
            this.showHomeAfterLogin();
        }
        else
        {
            Debug.Log("[YRJourneyApp] user is not signed in");
            this.showSignIn();
        }
    }

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    public virtual void cognitoIdSet(string _id,bool _force)
    {
    }

    /// <summary>
    /// Sign-out order: Firebase and the user manager sign out, the cached email and password are
    /// blanked (set to empty, not removed), the subclass hook runs, the UI history is cleared, and
    /// the auth flow restarts through init_start. The loading indicator started here is not stopped
    /// in this method.
    /// </summary>
    public virtual void signOut()
    {
        this.startLoading();
        __firebaseMgr.signOut();
        __userMgr.signOut();

        this.cache_setAuthEmail("");
        this.cache_setAuthPassword("");

        // Runs after both sign-outs and the credential wipe but before the UI history is cleared.
        this.processSignOutActions();

        this.getUICtrl().emptyHistoryAndAll();

        __userMgr.init_start();
    }

    protected virtual void processSignOutActions()
    {
        //this is expected to be defined out of the lib
    }

    /// <summary>
    /// The callback receives the Firebase manager's error code and user id after the loading
    /// indicator has stopped.
    /// </summary>
    public void signIn(string _email, string _password, System.Action<int, string> _callback)
    {
        this.startLoading();
        __firebaseMgr.signIn(_email, _password, delegate (int _error, string _userId)
        {
            this.stopLoading();
            _callback(_error, _userId);
        });
    }

    /// <summary>
    /// Same wrapping as signIn, for account creation.
    /// </summary>
    public void signUp(string _email, string _password, System.Action<int, string> _callback)
    {
        this.startLoading();
        __firebaseMgr.signUp(_email, _password, delegate (int _error, string _userId)
        {
            this.stopLoading();
            _callback(_error, _userId);
        });
    }

    /// <summary>
    /// Starts loading and hands the sign-in id and email to the user manager's backend session
    /// setup; stopping the indicator is left to later steps.
    /// </summary>
    public virtual void loadUserInfo(string _signInId, string _email = "")
    {
        this.startLoading();
        __userMgr.init_session_backend(_signInId, _email);
    }

    /// <summary>
    /// Applies the Firebase configuration to the app data and core config before queuing the
    /// callback, so version and maintenance settings in __coreConfig are ready when it runs.
    /// </summary>
    protected void initFirebase(System.Action _callback)
    {
        __firebaseMgr.init(delegate (Dictionary<string, JSONObject> _configuration)
        {
            this.overrideApplicationData(_configuration);
            ISEventProcessor.QueueEvent(_callback);
        });
    }

    /// <summary>
    /// Base data is overridden first, then the core config is initialised from the same map.
    /// </summary>
    protected override void overrideApplicationData(Dictionary<string, JSONObject> _data)
    {
        base.overrideApplicationData(_data);
        __coreConfig.init(_data);
    }

    /// <summary>
    /// Fetches remote config with the given cache span and activates it only when the last fetch
    /// status is Success; cancellation, faults and failures are only logged. The continuation runs
    /// on the default task scheduler, and _callback is always queued through ISEventProcessor
    /// instead of being called from it, whatever the outcome.
    /// </summary>
    public void fetchFirebaseRemoteConfig(System.TimeSpan _dt, System.Action _callback)
    {
        Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync(_dt).ContinueWith(fetchTask => {
            if (fetchTask.IsCanceled)
            {
                Debug.Log("Fetch canceled.");
            }
            else if (fetchTask.IsFaulted)
            {
                Debug.Log("Fetch encountered an error.");
            }
            else if (fetchTask.IsCompleted)
            {
                Debug.Log("Fetch completed successfully!");
            }

            var info = Firebase.RemoteConfig.FirebaseRemoteConfig.Info;
            // Activation depends on LastFetchStatus read from the shared Info object, not on the
            // task state logged above.
            switch (info.LastFetchStatus)
            {
                case Firebase.RemoteConfig.LastFetchStatus.Success:
                    Firebase.RemoteConfig.FirebaseRemoteConfig.ActivateFetched();
                    Debug.Log(string.Format("Remote data loaded and ready (last fetch time {0}).", info.FetchTime));
                    break;
                case Firebase.RemoteConfig.LastFetchStatus.Failure:
                    switch (info.LastFetchFailureReason)
                    {
                        case Firebase.RemoteConfig.FetchFailureReason.Error:
                            Debug.Log("Fetch failed for unknown reason");
                            break;
                        case Firebase.RemoteConfig.FetchFailureReason.Throttled:
                            Debug.Log("Fetch throttled until " + info.ThrottledEndTime);
                            break;
                    }
                    break;
                case Firebase.RemoteConfig.LastFetchStatus.Pending:
                    Debug.Log("Latest Fetch call still pending.");
                    break;
            }
            ISEventProcessor.QueueEvent(_callback);
        });
    }

    /// <summary>
    /// When the BSAppConfig skip setting is on, sign-in is skipped entirely. Otherwise the sign-in
    /// page opens with false as its argument when an update or maintenance is pending, then the
    /// splash screen is hidden, which may show the matching popup.
    /// </summary>
    public virtual void showSignIn()
    {
        //if cheat config, only sign User
        if (BSAppConfig.CheatSkipAuth())
        {
            this.skipSignIn();
            return;
        }

        // True for any newer version, mandatory or not, as well as for maintenance.
        bool _needUpdateOrMaintenance = this.needToUpdateOrMaintenance();

        this.getUICtrl().showPage_signIn(!_needUpdateOrMaintenance);
        this.hideSplashscreen();
    }

    /// <summary>
    /// Stops the loading indicator before passing the Firebase manager's error code on.
    /// </summary>
    public void startPasswordRecovery(string _email, System.Action<int> _callback)
    {
        this.startLoading();

        __firebaseMgr.startPasswordRecovery(_email, delegate (int _error)
        {
            this.stopLoading();

            _callback(_error);
        });
    }

    /// <summary>
    /// Base version only hides the splash screen; subclasses extend it to show their home page.
    /// </summary>
    protected virtual void showHomeAfterLogin()
    {
        this.hideSplashscreen();
    }

    /// <summary>
    /// Always stops loading first. If the UI refuses to hide the splash, nothing else happens.
    /// Otherwise a new version takes precedence over maintenance: a mandatory update shows an
    /// information popup whose action opens the app URL, an optional one asks and opens it on yes,
    /// and maintenance shows an information popup.
    /// </summary>
    protected virtual void hideSplashscreen(bool _destroy = true)
    {
        this.stopLoading();

        if (!this.getUICtrl().canHideSplashscreen())
        {
            return;
        }

        this.getUICtrl().hideSplashscreen(_destroy);

        // Passed to both information popups, so the same flag governs the mandatory-update and the
        // maintenance popup.
        bool _canAccessApp = __coreConfig.canAccessApp();

        if (__coreConfig.versionNewIsAvailable())
        {
            if (__coreConfig.versionMustUpdate())
            {
                this.getUICtrl().popupInformation("stact_popup_version_update_title", "stact_popup_version_update_update_must", openUpdate, "", _canAccessApp);
            }
            else
            {
                this.getUICtrl().popupQuestion("stact_popup_version_update_title", "stact_popup_version_update_update_question", delegate (bool _ok)
                {
                    if (_ok)
                    {
                        openUpdate();
                    }
                });
            }
        }
        else if (__coreConfig.isMaintenance())
        {
            this.getUICtrl().popupInformation("stact_popup_maintenance_title", "stact_popup_maintenance_content", null, "", _canAccessApp);
        }
    }

    /// <summary>
    /// Version number as held by the core config from the remote configuration.
    /// </summary>
    public int getOnlineVersionNumber()
    {
        return __coreConfig.getOnlineVersionNumber();
    }

    /// <summary>
    /// Decides only from the core config flags; the mandatory/optional distinction is made in
    /// hideSplashscreen.
    /// </summary>
    protected bool needToUpdateOrMaintenance()
    {
        if (__coreConfig.versionNewIsAvailable())
        {
            return true;
        }
        else if (__coreConfig.isMaintenance())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts a backend session with an empty sign-in id and email.
    /// </summary>
    public virtual void skipSignIn()
    {
        this.startLoading();

        __userMgr.init_session_backend("","");
    }

    /// <summary>
    /// Cache wrappers from here to cache_save forward to the cache manager.
    /// </summary>
    public void cache_saveFromFilter(BSStatsFilter _filter)
    {
        __cacheMgr.saveFromFilter(_filter);
    }

    public void cache_initFilter(BSStatsFilter _filter)
    {
        __cacheMgr.initFilter(_filter);
    }

    /// <summary>
    /// Reports the AWS identity cache, not the state of BSCacheMgr.
    /// </summary>
    public bool cache_isInit()
    {
        return __aws.isIdentityInCache();
    }

    /// <summary>
    /// Returns the cached sport name as text; setUIController passes it to the UI.
    /// </summary>
    public string cache_getSelectedSport()
    {
        return __cacheMgr.getSelectedSport();
    }

    public void cache_setSelectedSport(string _value)
    {
        __cacheMgr.setSelectedSport(_value);
    }

    public string cache_getRaceDataType()
    {
        return this.getCacheMgr().getRaceDataType();
    }

    public void cache_setRaceDataType(string _value)
    {
        this.getCacheMgr().setRaceDataType(_value);
    }

    public string cache_getWorkoutDataType()
    {
        return this.getCacheMgr().getWorkoutDataType();
    }

    public void cache_setWorkoutDataType(string _value)
    {
        this.getCacheMgr().setWorkoutDataType(_value);
    }

    public string cache_getFileImgPath()
    {
        return this.getCacheMgr().getFileImgPath();
    }

    public void cache_setFileImgPath(string _value)
    {
        this.getCacheMgr().setFileImgPath(_value);
    }

    public string cache_getAuthMethod()
    {
        return __cacheMgr.getAuthMethod();
    }

    public string cache_getAuthEmail()
    {
        return __cacheMgr.getAuthEmail();
    }

    /// <summary>
    /// The auth and data-type setters in this group do not call save, while the judge and
    /// form-input setters further down do; cache_save writes the cache on request.
    /// </summary>
    public void cache_setAuthEmail(string _value)
    {
        __cacheMgr.setAuthEmail(_value);
    }

    public bool cache_getAuthRemember()
    {
        return __cacheMgr.getAuthRemember();
    }

    public void cache_setAuthRemember(bool _value)
    {
        __cacheMgr.setAuthRemember(_value);
    }

    public string cache_getAuthPassword()
    {
        return __cacheMgr.getAuthPassword();
    }

    public void cache_setAuthPassword(string _value)
    {
        __cacheMgr.setAuthPassword(_value);
    }

    public void cache_setAuthMethod(string _authMethod)
    {
        __cacheMgr.setAuthMethod(_authMethod);
    }

    /// <summary>
    /// Writes the cache manager's current values; needed after the setters above that do not save
    /// themselves.
    /// </summary>
    public void cache_save()
    {
        __cacheMgr.save();
    }

    //App-info
    public string getCurrentEventName()
    {
        // The current-event getters read the manager's event and fall back to fixed values when
        // none is loaded: empty name, n/a for a division, empty video link, the current year and
        // spot 0.
        BSEvent _event = __eventMgr.getEvent();
        if (_event != null)
        {
            return _event.getName();
        }
        return "";
    }

    public string getCurrentEventDivisionName(string _idDivision)
    {
        BSEvent _event = __eventMgr.getEvent();
        if (_event != null)
        {
            BSEventDivision _division = _event.findDivision(_idDivision);

            if (_division != null)
            {
                return _division.getDivisionName();
            }
        }
        return "n/a";
    }

    public string getCurrentEventVideoURL()
    {
        BSEvent _event = __eventMgr.getEvent();
        if (_event != null)
        {
            return _event.getVideoURL();
        }
        return "";
    }

    /// <summary>
    /// Fallback year comes from BSAppConfig.Now, not from the event.
    /// </summary>
    public int getCurrentEventYear()
    {
        BSEvent _event = __eventMgr.getEvent();
        if (_event != null)
        {
            return _event.getYear();
        }
        return BSAppConfig.Now().Year;
    }

    public int getCurrentEventSpotId()
    {
        BSEvent _event = __eventMgr.getEvent();
        if (_event != null)
        {
            return _event.getSpotId();
        }
        return 0;
    }

    public ISImgTilesItem getImgTile(string _type, string _name)
    {
        return __pluginImgTiles.getImage(_type, _name);
    }

    /// <summary>
    /// Records the click in analytics before opening the social profile.
    /// </summary>
    public void openEntitySocialMedia(ISUtils.SocialMedia _type, string _entityId, string _socialId)
    {
        __analytics.entitySocialMediaClicked(_entityId, _type);
        ISUtils.OpenSocialMedia(_type, _socialId);
    }

    /// <summary>
    /// Opens the app URL from BSAppConfig; used as the action of the update popups.
    /// </summary>
    public void openUpdate()
    {
        ISUtils.OpenUrl(BSAppConfig.GetAppURL());
    }

    /// <summary>
    /// Enum.Parse here is case-sensitive and throws on null or unknown names, which fall back to
    /// bodyboard; surf_air parses, Surf does not. A numeric string parses to that number even when
    /// no member has it.
    /// </summary>
    public static BSApp.Sport StringToSport(string _value)
    {
        try
        {
            return (BSApp.Sport)System.Enum.Parse(typeof(BSApp.Sport), _value);
        }
        catch
        {
            return BSApp.Sport.bodyboard;
        }
    }

    /// <summary>
    /// Same parsing rule; the fallback is surf, so GetSportsInGroup on an unknown name returns the
    /// surf list.
    /// </summary>
    public static BSApp.SportGroup StringToSportGroup(string _value)
    {
        try
        {
            return (BSApp.SportGroup)System.Enum.Parse(typeof(BSApp.SportGroup), _value);
        }
        catch
        {
            return BSApp.SportGroup.surf;
        }
    }

    /// <summary>
    /// Same parsing rule for shot charts, falling back to location.
    /// </summary>
    public static BSPlayConfiguration.ShotChart StringToShotChart(string _value)
    {
        try
        {
            return (BSPlayConfiguration.ShotChart)System.Enum.Parse(typeof(BSPlayConfiguration.ShotChart), _value);
        }
        catch
        {
            return BSPlayConfiguration.ShotChart.location;
        }
    }

    /// <summary>
    /// Names in enum declaration order.
    /// </summary>
    public List<string> getSportGroups()
    {
        List<string> _list = new List<string>();
        System.Array _values = System.Enum.GetValues(typeof(BSApp.SportGroup));

        for (int i = 0; i < _values.Length; i++)
        {
            _list.Add(_values.GetValue(i).ToString());
        }

        return _list;
    }

    /// <summary>
    /// Options are built by ISString.EnumToOptions with the given localization key prefix.
    /// </summary>
    public Dictionary<string, string> getOptionsForSportGroups()
    {
        return ISString.EnumToOptions<BSApp.SportGroup>("common_sport_group_");
    }

    public Dictionary<string, string> getOptionsForSports()
    {
        return ISString.EnumToOptions<BSApp.Sport>("common_sport_name_");
    }

    /// <summary>
    /// Values here are localization keys (common_sport_name_&lt;sport&gt;), not localized text; a
    /// sport listed twice makes Add throw.
    /// </summary>
    public Dictionary<string, string> getOptionsForSports(List<BSApp.Sport> _sports)
    {
        Dictionary<string, string> _options = new Dictionary<string, string>();

        for (int i = 0; i < _sports.Count; i++)
        {
            _options.Add(_sports[i].ToString(), "common_sport_name_" + _sports[i].ToString());
        }

        return _options;
    }

    /// <summary>
    /// Keys are the position names from BSSports, values their localization keys with the
    /// common_team_position_ prefix.
    /// </summary>
    public Dictionary<string, string> getOptionsForSportPositions(BSApp.Sport _sport)
    {
        List<string> _positions = BSSports.GetPlayingPositionsForSport(_sport);
        Dictionary<string, string> _options = new Dictionary<string, string>();
        for (int i = 0; i < _positions.Count; i++)
        {
            _options.Add(_positions[i], "common_team_position_" + _positions[i]);
        }
        return _options;
    }

    /// <summary>
    /// Unlike the sport options, values are localized at call time; coed is added only when asked.
    /// </summary>
    public Dictionary<string, string> getOptionsForGender(bool _addCoed=false)
    {
        Dictionary<string, string> _list = new Dictionary<string, string>();
        _list.Add(BSAgeClass.Gender.man.ToString(), ISLocalization.Localize("common_gender_name_" + BSAgeClass.Gender.man.ToString()));
        _list.Add(BSAgeClass.Gender.woman.ToString(), ISLocalization.Localize("common_gender_name_" + BSAgeClass.Gender.woman.ToString()));
        if (_addCoed)
        {
            _list.Add(BSAgeClass.Gender.coed.ToString(), ISLocalization.Localize("common_gender_name_" + BSAgeClass.Gender.coed.ToString()));
        }
        return _list;
    }

    /// <summary>
    /// Key 0 carries the under label, followed by 1 to 98 as plain numbers, 99 entries in all.
    /// </summary>
    public Dictionary<string, string> getOptionsForAgeLimitMin()
    {
        Dictionary<string, string> _list = new Dictionary<string, string>();
        _list.Add("0", ISLocalization.Localize("common_age_limit_under"));
        for (int i = 1; i <= 98; i++)
        {
            _list.Add(i.ToString(), i.ToString());
        }
        return _list;
    }

    /// <summary>
    /// Key 99 carries the above label, followed by 1 to 98, so the min and max lists share 1 to 98
    /// and differ only at their open end.
    /// </summary>
    public Dictionary<string, string> getOptionsForAgeLimitMax()
    {
        Dictionary<string, string> _list = new Dictionary<string, string>();
        _list.Add("99", ISLocalization.Localize("common_age_limit_above"));
        for (int i = 1; i <= 98; i++)
        {
            _list.Add(i.ToString(), i.ToString());
        }
        return _list;
    }

    /// <summary>
    /// Keys are the BSUser stance constants as text.
    /// </summary>
    public Dictionary<string, string> getOptionsForStance()
    {
        Dictionary<string, string> _list = new Dictionary<string, string>();
        _list.Add(BSUser.STANCE_UNKNOWN.ToString(), ISLocalization.Localize("common_stance_unknown"));
        _list.Add(BSUser.STANCE_GOOFY.ToString(), ISLocalization.Localize("common_stance_goofy"));
        _list.Add(BSUser.STANCE_REGULAR.ToString(), ISLocalization.Localize("common_stance_regular"));
        return _list;
    }

    /// <summary>
    /// Disability options come from EnumToOptions with the disability key prefix.
    /// </summary>
    public Dictionary<string, string> getOptionsForDisability()
    {
        return ISString.EnumToOptions<BSUser.Disability>("common_disability_name_");
    }
    
    public Dictionary<string, string> getOptionsForSizeTShirt()
    {
        return ISString.EnumToOptions<BSUser.SizeTShirt>("common_size_tshirt_name_");
    }

    /// <summary>
    /// Starts with key none mapped to an empty label, then each fixed brand name as both key and
    /// label.
    /// </summary>
    public Dictionary<string, string> getOptionsForBikeBrand()
    {
        string[] _list = new string[] { "Yamaha", "Honda", "Suzuki", "Husqvarna", "KTM", "TM Racing", "Kawasaki", "Cobra", "Other" };
        Dictionary<string, string> _out = new Dictionary<string, string>();
        _out.Add("none", "");
        for (int i = 0; i < _list.Length; i++)
        {
            _out.Add(_list[i], _list[i]);
        }
        return _out;
    }

    /// <summary>
    /// Answer comes straight from the data plugin.
    /// </summary>
    public bool hasQuestionsForPage(string _page)
    {
        return __pluginBS.hasQuestionsForPage(_page);
    }

    public List<BSAppDataHelpQuestion> getQuestionsForPage(string _page)
    {
        return __pluginBS.getQuestionsForPage(_page);
    }

    /// <summary>
    /// Does nothing for a null question or an empty link; otherwise logs a help analytics action
    /// with the current screen name and question code before opening the link.
    /// </summary>
    public void openHelpQuestionLink(BSAppDataHelpQuestion _question)
    {
        if (_question == null)
        {
            return;
        }

        string _link = _question.getURL();

        if (string.IsNullOrEmpty(_link))
        {
            return;
        }

        BSAnalyticsMgr.GetInstance().helpAction(BSAnalyticsMgr.HelpAction.help_web, this.getUICtrl().getCurrentScreenName(), _question.getCode());

        ISUtils.OpenUrl(_link);
    }

    /// <summary>
    /// Keys are the standard class codes; labels are built by GetDivisionFullName from each code.
    /// </summary>
    public Dictionary<string, string> getOptionsForDivisions()
    {
        Dictionary<string, string> _list = new Dictionary<string, string>();
        List<string> _divisions = BSAgeClass.GetStandardClasses();
        for (int i = 0; i < _divisions.Count; i++)
        {
            _list.Add(_divisions[i], GetDivisionFullName(_divisions[i]));
        }
        return _list;
    }

    /// <summary>
    /// Converts a class code with BSAgeClass.CreateFromCode; a null result gives unknown through
    /// the overload below.
    /// </summary>
    public static string GetDivisionFullName(string _divisionId)
    {
        return GetDivisionFullName(BSAgeClass.CreateFromCode(_divisionId));
    }

    /// <summary>
    /// Builds name[ #n] (gender / min-max). Increment 2 with ages 16 to 18 gives &lt;name&gt; #2
    /// (&lt;gender&gt; / 16-18); increment 0 or less leaves the number out.
    /// </summary>
    public static string GetDivisionFullName(BSAgeClass _division, int _increment = 0)
    {
        if (_division == null)
        {
            return "unknown";
        }
        string _name = BSDivisionObject.GetAgeClassName(_division, false);

        if (_increment > 0)
        {
            _name = _name + " #" + _increment.ToString();
        }

        _name = _name + " (" + ISLocalization.Localize("common_gender_name_" + _division.getGender().ToString());
        _name = _name + " / " + _division.getAgeMin().ToString() + "-" + _division.getAgeMax().ToString() + ")";

        return _name;
    }

    /// <summary>
    /// Prefixes the sport name and appends the team label for team divisions: &lt;sport&gt; /
    /// &lt;full name&gt; / &lt;team label&gt;.
    /// </summary>
    public static string GetEventDivisionFullName(BSDivisionObjectStatus _division)
    {
        string _name = _division.getSportName();
        _name = _name + " / " + GetDivisionFullName(_division.getDivisionInfo(), _division.getIncrement());

        if (_division.isTeam())
        {
            _name = _name + " / " + ISLocalization.Localize("org_tpl_division_list_list_item_team");
        }

        return _name;
    }

    /// <summary>
    /// Safe to call before any app exists: returns an empty string then.
    /// </summary>
    public static string GetDivisionName(string _idDivision)
    {
        if (Instance == null)
        {
            return "";
        }
        return Instance.getDivisionName(_idDivision);
    }

    /// <summary>
    /// The plugin returns a translation code; it is localized only when _translate is true.
    /// </summary>
    public string getCountryName(string _countryCode, bool _translate=true)
    {
        string _trCode = __pluginCountry.getCountryName(_countryCode);
        if (_translate)
        {
            return ISLocalization.Localize(_trCode);
        }
        return _trCode;
    }

    /// <summary>
    /// Country codes map to localized names; a repeated code from the plugin would make Add throw.
    /// </summary>
    public Dictionary<string, string> getOptionsForCountries()
    {
        Dictionary<string, string> _list = new Dictionary<string, string>();
        foreach (KeyValuePair<string, string> _item in __pluginCountry.getCountries())
        {
            _list.Add(_item.Key, ISLocalization.Localize(_item.Value));
        }
        return _list;
    }

    /// <summary>
    /// Lists every badge key except those starting with one of the prefixes; prefixes [x_] drop
    /// x_score and keep y_score. Labels come from stact_common_ranking_title_&lt;key&gt;.
    /// </summary>
    public Dictionary<string, string> getOptionsForRankings(string[] _prefixToSkip = null)
    {
        Dictionary<string, string> _list = new Dictionary<string, string>();
        foreach (KeyValuePair<string, BSAppDataBadge> item in __pluginBS.getBadges())
        {
            bool _skip = false;
            if (_prefixToSkip != null)
            {
                for(int i=0; i < _prefixToSkip.Length; i++)
                {
                    if (item.Key.StartsWith(_prefixToSkip[i]))
                    {
                        _skip = true;
                        break;
                    }
                }
            }

            if (!_skip)
            {
                _list.Add(item.Key, ISLocalization.Localize("stact_common_ranking_title_" + item.Key));
            }
        }
        return _list;
    }

    /// <summary>
    /// Splits a ranking key into data type and field: the type is the DataType name
    /// ISString.FindEnumInString finds in the key, and the field is the key with every
    /// &lt;type&gt;_ removed, so &lt;type&gt;_best yields best.
    /// </summary>
    public void getRankingFilter(string _key, ref string _dataType, ref string _dataField)
    {
        _dataType = ISString.FindEnumInString<BSDataLog.DataType>(_key);
        _dataField = _key.Replace(_dataType + "_", "");
    }

    /// <summary>
    /// Badge keys have the form &lt;type&gt;_&lt;field&gt;, the reverse of getRankingFilter;
    /// integer is the format when no badge matches.
    /// </summary>
    public BSDataLog.DataTypeFormat getDataFieldFormat(string _dataType, string _dataField)
    {
        BSAppDataBadge _badge = __pluginBS.getBadge(_dataType + "_" + _dataField);

        if (_badge != null)
        {
            return _badge.getFormat();
        }
        return BSDataLog.DataTypeFormat.integer;
    }

    public List<ISSurfAtlasSpot> getAllSpots()
    {
        return __pluginSurfAtlas.getAllSpots();
    }

    /// <summary>
    /// Spot ids become keys; two spots with the same id would make Add throw.
    /// </summary>
    public Dictionary<string, string> getAllSpotsOptions()
    {
        List<ISSurfAtlasSpot> _spots = this.getAllSpots();
        Dictionary<string, string> _dic = new Dictionary<string, string>();

        for (int i = 0; i < _spots.Count; i++)
        {
            _dic.Add(_spots[i].getId().ToString(), _spots[i].getFullName());
        }

        return _dic;
    }

    /// <summary>
    /// Sort order is derived from the data type and ranking filter, then all filters go to the
    /// repository unchanged.
    /// </summary>
    public void getRanking(int _pageIndex, int _pageSize, string _idSport, string _dataType, string _filterTime, string _filterOrganizer, string _filterDivision, string _filterLocation, string _filterRanking, System.Action<int, List<BSRankingUser>> _callback)
    {
        //Sorting
        string _sortOrder = BSStatsFilter.GetRankingSortOrder(_dataType, _filterRanking);

        __events.getRanking(_pageIndex, _pageSize, _sortOrder, _idSport, _dataType, _filterTime, _filterOrganizer, _filterDivision, _filterLocation, _filterRanking, _callback);
    }

    /// <summary>
    /// Same sort derivation as getRanking, scoped to one event division.
    /// </summary>
    public void getEventRanking(int _pageIndex, int _pageSize, string _idSport, string _dataType, string _eventDivisionId, string _filterRanking, System.Action<int, List<BSRankingUser>> _callback)
    {
        //Sorting
        string _sortOrder = BSStatsFilter.GetRankingSortOrder(_dataType, _filterRanking);

        __events.getEventRanking(_pageIndex, _pageSize, _sortOrder, _idSport, _dataType, _eventDivisionId, _filterRanking, _callback);
    }

    /// <summary>
    /// Fetches one report per id in sequence, calling itself with _index + 1 from each callback and
    /// adding to _finalList. After the last id, every object name the reports mention is resolved
    /// and the callback gets 0 and the list. The first error ends the chain with that error and
    /// null; ids [a, b] fetch a, then b, then the names.
    /// </summary>
    public void stats_getDataLogMulti(List<string> _ids, string _dataType, string _eventId, string _sport, string _filterTime, string _filterOrg, string _filterAgeClass, string _filterLocation, System.Action<int, List<BSStatsDataLogReport>> _callback, int _index = 0, List<BSStatsDataLogReport> _finalList = null)
    {
        this.startLoading();

        if (_finalList == null)
        {
            _finalList = new List<BSStatsDataLogReport>();
        }

        // End of the chain; with an empty id list it is reached on the first call and only the
        // name lookup runs.
        if (_index >= _ids.Count)
        {
            //everything is complete
            List<string> _objectIds = new List<string>();
            for (int i = 0; i < _finalList.Count; i++)
            {
                _objectIds.AddRange(_finalList[i].getObjectNames());
            }

            this.getObjectNames(_objectIds, delegate ()
            {
                this.stopLoading();
                _callback(0, _finalList);

            });
            return;
        }

        //Download
        __events.stats_getDataLog(_dataType, _ids[_index], _eventId, _sport, _filterTime, _filterOrg, _filterAgeClass, _filterLocation, delegate (int _error, BSStatsDataLogReport _stats)
        {
            //download the next one
            if (_error == 0)
            {
                _finalList.Add(_stats);

                // The list built so far is passed along, so each recursive step sees all earlier
                // reports.
                this.stats_getDataLogMulti(_ids, _dataType, _eventId, _sport, _filterTime, _filterOrg, _filterAgeClass, _filterLocation, _callback, _index + 1, _finalList);
            }
            else
            {
                this.stopLoading();
                _callback(_error, null);
            }
        });
    }

    /// <summary>
    /// Object names are resolved even when the fetch failed, using an empty id list, and the error
    /// code is passed on after that.
    /// </summary>
    public void stats_getDataLog(string _dataType, string _userId, string _eventId, string _sport, string _filterTime, string _filterOrg, string _filterAgeClass, string _filterLocation, System.Action<int, BSStatsDataLogReport> _callback)
    {
        this.startLoading();

        __events.stats_getDataLog(_dataType, _userId, _eventId, _sport, _filterTime, _filterOrg, _filterAgeClass, _filterLocation, delegate (int _error, BSStatsDataLogReport _stats)
        {
            List<string> _objectIds = new List<string>();
            if (_stats != null)
            {
                _objectIds = _stats.getObjectNames();
            }

            this.getObjectNames(_objectIds, delegate ()
            {
                this.stopLoading();
                _callback(_error, _stats);

            });
        });
    }

    /// <summary>
    /// Wraps the live-video request in the loading indicator and forwards the error code with the
    /// video info.
    /// </summary>
    public void liveVideo_get(string _id, System.Action<int, BSEventLiveVideo> _callback, bool _simplify = true)
    {
        this.startLoading();
        __events.liveVideo_get(_id, delegate (int _error, BSEventLiveVideo _videoInfo)
        {
            this.stopLoading();
            _callback(_error, _videoInfo);
        }, _simplify);
    }

    /// <summary>
    /// The warehouse may call back more than once; every response is forwarded, and the loading
    /// indicator stops only on the one flagged as over.
    /// </summary>
    public void processDataRequest(BSDataRequest _request, System.Action<BSDataRequestResponse> _callback)
    {
        this.startLoading();

        __dataWarehouse.processRequest(_request, delegate (BSDataRequestResponse _response, bool _over)
        {
            if (_over)
            {
                this.stopLoading();
            }
            _callback(_response);
        });
    }

    //object names
    protected List<string> processObjectIds(List<string> _ids, BSImg.S3Entity _type = BSImg.S3Entity.none)
    {
        // Rewrites the given list in place and returns the same list, so the caller's list gains
        // the prefix too; type user turns 42 into user:42, and type none leaves ids as they are.
        if (_type!=BSImg.S3Entity.none)
        {
            string _prefix = BSApp.GetObjectPrefix(_type);
            for(int i=0;i<_ids.Count;i++)
            {
                _ids[i] = _prefix + _ids[i];
            }
        }

        return _ids;
    }

    /// <summary>
    /// Variant for callers that only need to know the names are loaded; the dictionary is dropped.
    /// </summary>
    public void getObjectNames(List<string> _ids, System.Action _callback, BSImg.S3Entity _type=BSImg.S3Entity.none)
    {
        this.getObjectNames(_ids, delegate (Dictionary<string, string> _ret)
        {
            _callback();
        }, _type);
    }

    /// <summary>
    /// Ids are prefixed first, then resolved by the data warehouse inside one loading-indicator
    /// span.
    /// </summary>
    public void getObjectNames(List<string> _ids, System.Action<Dictionary<string,string>> _callback, BSImg.S3Entity _type=BSImg.S3Entity.none)
    {
        this.startLoading();

        // Reassigns the parameter, but the caller's list has been changed in place already.
        _ids = this.processObjectIds(_ids, _type);

        __dataWarehouse.getObjectNames(_ids, delegate (Dictionary<string, string> _ret)
        {
            this.stopLoading();
            _callback(_ret);
        });
    }

    /// <summary>
    /// Paging defaults to the first 50 stories.
    /// </summary>
    public void getStories(BSFeedStory.Source _source, BSFeedStory.Subject _subject, string _subjectId, System.Action<List<BSFeedStory>> _callback, int _start = 0, int _limit = 50)
    {
        this.startLoading();
        __events.getStories(_source, _subject, _subjectId, delegate (List<BSFeedStory> _stories)
        {
            this.stopLoading();

            _callback(_stories);

        }, _start, _limit);
    }

    /// <summary>
    /// Names referenced by the media items are fetched before the callback runs; paging and sorting
    /// values are forwarded.
    /// </summary>
    public void getMedia(string _search, string _id, System.Action<List<BSEventMedia>> _callback, string _sort="time", string _filterScore="all", int _page=0, int _nb = 50)
    {
        this.startLoading();

        __events.video_get(_search, _id, delegate (List<BSEventMedia> _videos)
        {
            List<string> _objectIds = new List<string>();
            for (int i = 0; i < _videos.Count; i++)
            {
                _objectIds.AddRange(_videos[i].getObjectNames());
            }

            this.getObjectNames(_objectIds, delegate ()
            {
                this.stopLoading();
                _callback(_videos);

            });
        }, _sort, _filterScore, _page, _nb);
    }

    /// <summary>
    /// The backend supplies only values; the data plugin turns them into badge objects.
    /// </summary>
    public void getUserBadges(string _userId, string _sport, System.Action<List<BSAppDataBadge>> _callback)
    {
        this.startLoading();

        __events.getBadgeValues(_userId, _sport, delegate (Dictionary<string,int> _values)
        {
            //Populate badges with given values

            List<BSAppDataBadge> _badges = __pluginBS.getBadgesWithValues(_values);
            this.stopLoading();
            _callback(_badges);
        });
    }

    /// <summary>
    /// Asks for articles for the current user and attaches each article's feed object before the
    /// callback.
    /// </summary>
    public void getNewsArticles(List<string> _feeds, System.Action<List<BSNewsArticle>> _callback, int _pageStart=0, int _pageSize=10)
    {
        this.startLoading();
        __events.news_get(this.getUserId(), _feeds, delegate (List<BSNewsArticle> _articles) {
            this.stopLoading();

            for (int i = 0; i < _articles.Count; i++)
            {
                this.populateNewsArticle(_articles[i]);
            }

            _callback(_articles);
        }, _pageStart, _pageSize);
    }

    /// <summary>
    /// Same paging as getNewsArticles; items are passed on without population.
    /// </summary>
    public void getWhatsNew(System.Action<List<BSWhatsNewItem>> _callback, int _pageStart = 0, int _pageSize = 10)
    {
        this.startLoading();
        __events.news_getWhatsNew(this.getUserId(), delegate (List<BSWhatsNewItem> _articles) {
            this.stopLoading();

            _callback(_articles);
        }, _pageStart, _pageSize);
    }

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    public virtual void checkForPushNotification(string _entityName, bool _isOrganizer)
    {

    }

    /// <summary>
    /// Feed names come from the data plugin.
    /// </summary>
    public List<string> getAllNewsFeed()
    {
        return __pluginBS.getAllNewsFeed();
    }
    
    //from studio

    public BSStatsFilterValues getObjectFiltersFromCache(string _id)
    {
        // Filter values are read from and written to the data warehouse cache under the object id.
        return __dataWarehouse.getObjectFilters(_id);
    }

    public void setObjectFiltersInCache(string _id, BSStatsFilterValues _filters)
    {
        __dataWarehouse.setObjectFilters(_id, _filters);
    }

    /// <summary>
    /// Static wrappers that go through Instance without a null check.
    /// </summary>
    public static BSStatsFilterValues GetObjectFilters(string _id)
    {
        return Instance.getObjectFiltersFromCache(_id);
    }

    public static void SetObjectFilters(string _id, BSStatsFilterValues _filters)
    {
        Instance.setObjectFiltersInCache(_id, _filters);
    }

    /// <summary>
    /// Returns the cached name as stored, without title casing.
    /// </summary>
    public string getObjectNameFromCache(string _id)
    {
        return __dataWarehouse.getObjectName(_id);
    }

    /// <summary>
    /// Returns &lt;tour name&gt; - &lt;division name&gt;. The tour id is what ISString.SplitLeft
    /// gives for the id at ':'. When the cache gives no usable name for tourdivision:&lt;id&gt;
    /// (empty, or the lookup key itself), the division name comes from
    /// BSDivisionObject.GetDivisionNameFromId.
    /// </summary>
    public string getTourDivisionFullNameFromCache(string _tourDivisionId)
    {
        string _tourId = ISString.SplitLeft(_tourDivisionId, ':');
        string _divisionName = BSApp.GetObjectName("tourdivision:" + _tourDivisionId);
        if (ISString.IsEmpty(_divisionName) || _divisionName== "tourdivision:" + _tourDivisionId)
        {
            _divisionName = BSDivisionObject.GetDivisionNameFromId(_tourId, _tourDivisionId, ":");
        }

        return BSApp.GetObjectName("tour:" + _tourId) + " - " + _divisionName;
    }

    /// <summary>
    /// Title-cases the cached name; reads Instance without a null check.
    /// </summary>
    public static string GetObjectName(string _id)
    {
        return ISString.ToTitleCase(Instance.getObjectNameFromCache(_id));
    }

    public static string GetTourDivisionFullNameFromCache(string _tourDivisionId)
    {
        return Instance.getTourDivisionFullNameFromCache(_tourDivisionId);
    }

    /// <summary>
    /// Short mode abbreviates user names with ISString.AbbreviateName and cuts other names to the
    /// first letters of their words.
    /// </summary>
    public static List<string> GetObjectsName(List<string> _ids, BSImg.S3Entity _type, bool _short = false)
    {
        List<string> _out = new List<string>();
        for (int i = 0; i < _ids.Count; i++)
        {
            string _name = BSApp.GetObjectName(_ids[i], _type);
            if (_short)
            {
                if (_type == BSImg.S3Entity.user)
                {
                    _name = ISString.AbbreviateName(_name);
                }
                else
                {
                    _name = ISString.WordsFirstLetter(_name);
                }
            }
            _out.Add(_name);
        }
        return _out;
    }

    /// <summary>
    /// Combines the type prefix with the id before the cache lookup.
    /// </summary>
    public static string GetObjectName(string _id, BSImg.S3Entity _type)
    {
        return GetObjectName(GetObjectPrefix(_type) + _id);
    }

    /// <summary>
    /// competition maps to event:, organizer to organization:, and every other type to its enum
    /// name plus ':', so user gives user:.
    /// </summary>
    public static string GetObjectPrefix(BSImg.S3Entity _type)
    {
        if (_type == BSImg.S3Entity.competition)
        {
            return "event:";
        }else if (_type == BSImg.S3Entity.organizer)
        {
            return "organization:";
        }
        return _type.ToString() + ":";
    }

    /// <summary>
    /// Writes straight to the data warehouse name cache.
    /// </summary>
    public void setObjectNameInCache(string _id, string _name)
    {
        __dataWarehouse.setObjectName(_id, _name);
    }

    /// <summary>
    /// Key is type and id lowercased and joined with ':', so type User and id AB12 give user:ab12;
    /// the stored name includes the sport for team users.
    /// </summary>
    public static void SetObjectName(BSNamedObject _object)
    {
        string _id = _object.getObjectType().ToLower() + ":" + _object.getId().ToLower();
        string _name = BSApp.GetObjectNameWithSport(_object);
        Instance.setObjectNameInCache(_id, _name);
    }

    /// <summary>
    /// Null gives n/a. Only objects of type User can gain a suffix: a team BSUser, or failing that
    /// cast, a team BSProfileToBack, gets (&lt;localized sport&gt;) appended.
    /// </summary>
    public static string GetObjectNameWithSport(BSNamedObject _object)
    {
        if (_object == null)
        {
            return "n/a";
        }

        string _name = _object.getName();
        if (_object.getObjectType()=="User")
        {
            BSUser _user = _object as BSUser;
            if (_user != null)
            {
                if (_user.isTeam())
                {
                    BSApp.Sport _sport = _user.getSport();
                    _name = _name + " (" + ISLocalization.Localize("common_sport_name_" + _sport.ToString()) + ")";
                }
            }else
            {
                BSProfileToBack _userLight = _object as BSProfileToBack;
                if (_userLight != null && _userLight.isTeam())
                {
                    BSApp.Sport _sport = _userLight.getSport();
                    _name = _name + " (" + ISLocalization.Localize("common_sport_name_" + _sport.ToString()) + ")";
                }
            }
        }
        return _name;
    }

    //ADS
    public BSAppDataAdPlacement getAd(string _id)
    {
        // Placement comes from the data plugin, or null when unknown.
        return __pluginBS.getAd(_id);
    }

    /// <summary>
    /// Frequency 0 when no placement exists for the id.
    /// </summary>
    public int getAdFrequency(string _id)
    {
        BSAppDataAdPlacement _ad = this.getAd(_id);
        if (_ad != null)
        {
            return _ad.getFrequency();
        }
        return 0;
    }

    /// <summary>
    /// Hidden only when the BSAppConfig native-ad setting says so.
    /// </summary>
    public bool canShowNativeAd()
    {
        if (BSAppConfig.CHEAT_AD_HIDE_NATIVE)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Virtual so subclasses can add conditions; the base checks only the config setting.
    /// </summary>
    public virtual bool canShowVideoAd() {
        if (BSAppConfig.CHEAT_AD_HIDE_VIDEO)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Keeps at most one no-internet popup open: set when it opens, cleared by the popup's close
    /// callback.
    /// </summary>
    protected bool __errorPopupDisplayed;

    /// <summary>
    /// Repeated detections while the popup is open do nothing.
    /// </summary>
    public virtual void noInternetProblemDetected()
    {
        if (!__errorPopupDisplayed)
        {
            __errorPopupDisplayed = true;
            this.getUICtrl().popupInformation("stact_popup_error_internet_title", "stact_popup_error_internet_content", delegate ()
            {
                __errorPopupDisplayed = false;
            },"",true);
        }
    }

    //analytics
    public static void SendAnalytics_AdAction(BSAnalyticsMgr.AdEvent _action, string _adNetwork, string _placement="", string _campaign="")
    {
        // Static entry point; reads Instance without a null check.
        Instance.analyticsAdAction(_action, _adNetwork, _placement, _campaign);
    }

    /// <summary>
    /// An empty placement falls back to the current screen name before the analytics call.
    /// </summary>
    public void analyticsAdAction(BSAnalyticsMgr.AdEvent _action, string _adNetwork, string _placement = "", string _campaign = "")
    {
        if (string.IsNullOrEmpty(_placement))
        {
            _placement = this.getUICtrl().getCurrentScreenName();
        }
        BSAnalyticsMgr.GetInstance().adAction(_action, _adNetwork, _placement, _campaign);
    }

    /// <summary>
    /// Goes straight to the analytics singleton, not through Instance.
    /// </summary>
    public static void SendAnalytics_NewsAction(BSAnalyticsMgr.NewsEvent _action, string _feed, string _url)
    {
        BSAnalyticsMgr.GetInstance().newsAction(_action, _feed, _url);
    }

    /// <summary>
    /// Base version calls back synchronously with 0 and no user; subclasses override it.
    /// </summary>
    public virtual void appUser_startSession(string _cognitoId, string _device, string _lang, System.Action<int, BSAppUser> _callback, bool _fromFirebase = true, string _email = "")
    {
        _callback(0, null);
    }

    /// <summary>
    /// Concatenates the sports of each group name in order, keeping duplicates when a group is
    /// listed twice.
    /// </summary>
    public static List<BSApp.Sport> GetSportsInGroupMulti(List<string> _groups) {
        List<BSApp.Sport> _sports = new List<BSApp.Sport>();
        for (int i=0;i<_groups.Count;i++)
        {
            _sports.AddRange(GetSportsInGroup(_groups[i]));
        }
        return _sports;
    }

    /// <summary>
    /// Every group has a case, and the lists mirror GetGroupFromSport, so a new sport must be added
    /// in both places. A name that fails to parse becomes surf through StringToSportGroup, so foo
    /// returns the 16 surf sports; the default branch is reached only by numeric values outside the
    /// enum.
    /// </summary>
    public static List<BSApp.Sport> GetSportsInGroup(string _group)
    {
        switch (BSApp.StringToSportGroup(_group))
        {
            case BSApp.SportGroup.surf:
                List<BSApp.Sport> _list = new List<BSApp.Sport>();
                _list.Add(BSApp.Sport.surf);
                _list.Add(BSApp.Sport.surf_air);
                _list.Add(BSApp.Sport.surf_big);
                _list.Add(BSApp.Sport.surf_river);
                _list.Add(BSApp.Sport.longboard);
                _list.Add(BSApp.Sport.surf_tandem);
                _list.Add(BSApp.Sport.kneeboard);
                //Adaptive
                _list.Add(BSApp.Sport.adaptive_surf_stand);
                _list.Add(BSApp.Sport.adaptive_surf_kneel);
                _list.Add(BSApp.Sport.adaptive_surf_upright);
                _list.Add(BSApp.Sport.adaptive_surf_prone);
                _list.Add(BSApp.Sport.adaptive_surf_assist);
                _list.Add(BSApp.Sport.adaptive_surf_vi);
                _list.Add(BSApp.Sport.adaptive_surf_hi);
                //Dog surf
                _list.Add(BSApp.Sport.dog_surf_assist);
                _list.Add(BSApp.Sport.dog_surf_tandem);
                return _list;

            case BSApp.SportGroup.kiteboard:
                List<BSApp.Sport> _list2 = new List<BSApp.Sport>();
                _list2.Add(BSApp.Sport.kite_freestyle);
                _list2.Add(BSApp.Sport.kite_race);
                _list2.Add(BSApp.Sport.kite_wave);
                _list2.Add(BSApp.Sport.kite_park);
                return _list2;

            case BSApp.SportGroup.windsurf:
                List<BSApp.Sport> _list3 = new List<BSApp.Sport>();
                _list3.Add(BSApp.Sport.windsurf_freestyle);
                _list3.Add(BSApp.Sport.windsurf_race);
                _list3.Add(BSApp.Sport.windsurf_wave);
                return _list3;
            case BSApp.SportGroup.parkour:
                List<BSApp.Sport> _list3p = new List<BSApp.Sport>();
                _list3p.Add(BSApp.Sport.parkour_freestyle);
                _list3p.Add(BSApp.Sport.parkour_skills);
                _list3p.Add(BSApp.Sport.parkour_speed);
                return _list3p;

            case BSApp.SportGroup.tws:
                List<BSApp.Sport> _list4 = new List<BSApp.Sport>();
                _list4.Add(BSApp.Sport.wakeboard);
                _list4.Add(BSApp.Sport.wakeboard_cable);
                _list4.Add(BSApp.Sport.wakesurf);
                return _list4;

            case BSApp.SportGroup.bodyboard:
                List<BSApp.Sport> _list5 = new List<BSApp.Sport>();
                _list5.Add(BSApp.Sport.bodyboard);
                _list5.Add(BSApp.Sport.dk);
                _list5.Add(BSApp.Sport.standup_bb);
                return _list5;
            case BSApp.SportGroup.mountainbike:
                List<BSApp.Sport> _list6 = new List<BSApp.Sport>();
                _list6.Add(BSApp.Sport.mtb);
                return _list6;

            case BSApp.SportGroup.mx:
                List<BSApp.Sport> _list7 = new List<BSApp.Sport>();
                _list7.Add(BSApp.Sport.moto_fmx);
                _list7.Add(BSApp.Sport.moto_speedstyle);
                _list7.Add(BSApp.Sport.moto_superx);
                _list7.Add(BSApp.Sport.moto_motox);
                _list7.Add(BSApp.Sport.moto_ax);
                _list7.Add(BSApp.Sport.mx_offroad);
                _list7.Add(BSApp.Sport.atv);
                _list7.Add(BSApp.Sport.utv);
                return _list7;

            case BSApp.SportGroup.bmx:
                List<BSApp.Sport> _list8 = new List<BSApp.Sport>();
                _list8.Add(BSApp.Sport.bmx_besttrick);
                _list8.Add(BSApp.Sport.bmx_park);
                _list8.Add(BSApp.Sport.bmx_street);
                _list8.Add(BSApp.Sport.bmx_vert);
                return _list8;

            case BSApp.SportGroup.scooter:
                List<BSApp.Sport> _list10 = new List<BSApp.Sport>();
                _list10.Add(BSApp.Sport.scooter_besttrick);
                _list10.Add(BSApp.Sport.scooter_park);
                _list10.Add(BSApp.Sport.scooter_street);
                _list10.Add(BSApp.Sport.scooter_vert);
                return _list10;

            case BSApp.SportGroup.skate:
                List<BSApp.Sport> _list9 = new List<BSApp.Sport>();
                _list9.Add(BSApp.Sport.skate_besttrick);
                _list9.Add(BSApp.Sport.skate_park);
                _list9.Add(BSApp.Sport.skate_street);
                _list9.Add(BSApp.Sport.skate_vert);
                return _list9;

            case BSApp.SportGroup.bodysurf:
                List<BSApp.Sport> _list11 = new List<BSApp.Sport>();
                _list11.Add(BSApp.Sport.bodysurf);
                return _list11;

            case BSApp.SportGroup.snowboard:
                List<BSApp.Sport> _list12 = new List<BSApp.Sport>();
                _list12.Add(BSApp.Sport.snowboard_bigair);
                _list12.Add(BSApp.Sport.snowboard_freeride);
                _list12.Add(BSApp.Sport.snowboard_halfpipe);
                _list12.Add(BSApp.Sport.snowboard_quarterpipe);
                _list12.Add(BSApp.Sport.snowboard_slopestyle);
                return _list12;

            case BSApp.SportGroup.ski:
                List<BSApp.Sport> _list13 = new List<BSApp.Sport>();
                _list13.Add(BSApp.Sport.ski_bigair);
                _list13.Add(BSApp.Sport.ski_freeride);
                _list13.Add(BSApp.Sport.ski_halfpipe);
                _list13.Add(BSApp.Sport.ski_quarterpipe);
                _list13.Add(BSApp.Sport.ski_slopestyle);
                return _list13;

            case BSApp.SportGroup.skimboard:
                List<BSApp.Sport> _list14 = new List<BSApp.Sport>();
                _list14.Add(BSApp.Sport.skimboard);
                return _list14;

            case BSApp.SportGroup.sup:
                List<BSApp.Sport> _list15 = new List<BSApp.Sport>();
                _list15.Add(BSApp.Sport.sup_surf);
                _list15.Add(BSApp.Sport.sup_race);
                _list15.Add(BSApp.Sport.paddleboard);
                return _list15;

            case BSApp.SportGroup.flowboard:
                List<BSApp.Sport> _list16 = new List<BSApp.Sport>();
                _list16.Add(BSApp.Sport.flowboard_standup);
                _list16.Add(BSApp.Sport.flowboard_bodyboard);
                return _list16;
            case BSApp.SportGroup.crossfit:
                List<BSApp.Sport> _list17 = new List<BSApp.Sport>();
                _list17.Add(BSApp.Sport.crossfit);
                return _list17;

            case BSApp.SportGroup.basketball:
                List<BSApp.Sport> _list18 = new List<BSApp.Sport>();
                _list18.Add(BSApp.Sport.basketball);
                _list18.Add(BSApp.Sport.basketball3);
                return _list18;

            case BSApp.SportGroup.soccer:
                List<BSApp.Sport> _list19 = new List<BSApp.Sport>();
                _list19.Add(BSApp.Sport.soccer);
                _list19.Add(BSApp.Sport.soccer3);
                _list19.Add(BSApp.Sport.soccer5);
                _list19.Add(BSApp.Sport.soccer7);
                _list19.Add(BSApp.Sport.soccer9);
                return _list19;

            case BSApp.SportGroup.rugby:
                List<BSApp.Sport> _list20 = new List<BSApp.Sport>();
                _list20.Add(BSApp.Sport.rugby);
                _list20.Add(BSApp.Sport.rugbyleague);
                _list20.Add(BSApp.Sport.rugby7);
                return _list20;

            case BSApp.SportGroup.hockey:
                List<BSApp.Sport> _list21 = new List<BSApp.Sport>();
                _list21.Add(BSApp.Sport.hockey);
                return _list21;

            case BSApp.SportGroup.handball:
                List<BSApp.Sport> _list22 = new List<BSApp.Sport>();
                _list22.Add(BSApp.Sport.handball);
                return _list22;

            case BSApp.SportGroup.football:
                List<BSApp.Sport> _list23 = new List<BSApp.Sport>();
                _list23.Add(BSApp.Sport.football);
                _list23.Add(BSApp.Sport.football7);
                _list23.Add(BSApp.Sport.footballflag);
                return _list23;

            default:
                return new List<BSApp.Sport>();
        }
    }

    /// <summary>
    /// Covers every Sport member except none; none and numeric values outside the enum fall through
    /// to surf.
    /// </summary>
    public static BSApp.SportGroup GetGroupFromSport(BSApp.Sport _sport)
    {
        switch (_sport)
        {
            case BSApp.Sport.surf:
            case BSApp.Sport.surf_air:
            case BSApp.Sport.surf_big:
            case BSApp.Sport.surf_river:
            case BSApp.Sport.longboard:
            case BSApp.Sport.adaptive_surf_stand:
            case BSApp.Sport.adaptive_surf_kneel:
            case BSApp.Sport.adaptive_surf_upright:
            case BSApp.Sport.adaptive_surf_prone:
            case BSApp.Sport.adaptive_surf_assist:
            case BSApp.Sport.adaptive_surf_vi:
            case BSApp.Sport.adaptive_surf_hi:
            case BSApp.Sport.dog_surf_assist:
            case BSApp.Sport.dog_surf_tandem:
            case BSApp.Sport.kneeboard:
            case BSApp.Sport.surf_tandem:
                return BSApp.SportGroup.surf;

            case BSApp.Sport.kite_freestyle:
            case BSApp.Sport.kite_race:
            case BSApp.Sport.kite_wave:
            case BSApp.Sport.kite_park:
                return BSApp.SportGroup.kiteboard;

            case BSApp.Sport.wakeboard:
            case BSApp.Sport.wakeboard_cable:
            case BSApp.Sport.wakesurf:
                return BSApp.SportGroup.tws;

            case BSApp.Sport.windsurf_freestyle:
            case BSApp.Sport.windsurf_race:
            case BSApp.Sport.windsurf_wave:
                return BSApp.SportGroup.windsurf;

            case BSApp.Sport.parkour_freestyle:
            case BSApp.Sport.parkour_speed:
            case BSApp.Sport.parkour_skills:
                return BSApp.SportGroup.parkour;

            case BSApp.Sport.bodyboard:
            case BSApp.Sport.dk:
            case BSApp.Sport.standup_bb:
                return BSApp.SportGroup.bodyboard;

            case BSApp.Sport.mtb:
                return BSApp.SportGroup.mountainbike;

            case BSApp.Sport.mx_offroad:
            case BSApp.Sport.moto_fmx:
            case BSApp.Sport.moto_speedstyle:
            case BSApp.Sport.moto_superx:
            case BSApp.Sport.moto_motox:
            case BSApp.Sport.moto_ax:
            case BSApp.Sport.atv:
            case BSApp.Sport.utv:
                return BSApp.SportGroup.mx;

            case BSApp.Sport.skate_besttrick:
            case BSApp.Sport.skate_street:
            case BSApp.Sport.skate_park:
            case BSApp.Sport.skate_vert:
                return BSApp.SportGroup.skate;

            case BSApp.Sport.bmx_besttrick:
            case BSApp.Sport.bmx_street:
            case BSApp.Sport.bmx_park:
            case BSApp.Sport.bmx_vert:
                return BSApp.SportGroup.bmx;

            case BSApp.Sport.scooter_besttrick:
            case BSApp.Sport.scooter_street:
            case BSApp.Sport.scooter_park:
            case BSApp.Sport.scooter_vert:
                return BSApp.SportGroup.scooter;

            case BSApp.Sport.bodysurf:
                return BSApp.SportGroup.bodysurf;

            case BSApp.Sport.snowboard_freeride:
            case BSApp.Sport.snowboard_halfpipe:
            case BSApp.Sport.snowboard_quarterpipe:
            case BSApp.Sport.snowboard_bigair:
            case BSApp.Sport.snowboard_slopestyle:
                return BSApp.SportGroup.snowboard;

            case BSApp.Sport.ski_freeride:
            case BSApp.Sport.ski_halfpipe:
            case BSApp.Sport.ski_quarterpipe:
            case BSApp.Sport.ski_bigair:
            case BSApp.Sport.ski_slopestyle:
                return BSApp.SportGroup.ski;

            case BSApp.Sport.skimboard:
                return BSApp.SportGroup.skimboard;

            case BSApp.Sport.paddleboard:
            case BSApp.Sport.sup_race:
            case BSApp.Sport.sup_surf:
                return BSApp.SportGroup.sup;

            case BSApp.Sport.flowboard_standup:
            case BSApp.Sport.flowboard_bodyboard:
                return BSApp.SportGroup.flowboard;

            case BSApp.Sport.crossfit:
                return BSApp.SportGroup.crossfit;

            case BSApp.Sport.basketball:
            case BSApp.Sport.basketball3:
                return BSApp.SportGroup.basketball;

            case BSApp.Sport.soccer:
            case BSApp.Sport.soccer3:
            case BSApp.Sport.soccer5:
            case BSApp.Sport.soccer7:
            case BSApp.Sport.soccer9:
                return BSApp.SportGroup.soccer;

            case BSApp.Sport.rugby:
            case BSApp.Sport.rugbyleague:
            case BSApp.Sport.rugby7:
                return BSApp.SportGroup.rugby;

            case BSApp.Sport.hockey:
                return BSApp.SportGroup.hockey;

            case BSApp.Sport.handball:
                return BSApp.SportGroup.handball;

            case BSApp.Sport.football:
            case BSApp.Sport.football7:
            case BSApp.Sport.footballflag:
                return BSApp.SportGroup.football;

            default:
                return BSApp.SportGroup.surf;
        }
    }

    /// <summary>
    /// Keeps only sports whose preferred scoring type is bvaldador, in the given order.
    /// </summary>
    public static List<BSApp.Sport> FilterSportsForGameOnly(List<BSApp.Sport> _sports)
    {
        List<BSApp.Sport> _out = new List<Sport>();

        for (int i = 0; i < _sports.Count; i++)
        {
            if (IsSportGameBased(_sports[i]))
            {
                _out.Add(_sports[i]);
            }
        }

        return _out;
    }

    /// <summary>
    /// Decided by the preferred scoring type from BSDivisionObject.
    /// </summary>
    public static bool IsSportBvaldador(BSApp.Sport _sport)
    {
        return BSDivisionObject.GetPreferredScoringType(_sport) == BSEventMgtScoringRules.ScoringType.bvaldador;
    }

    /// <summary>
    /// Uses IsSportBvaldador as its only test.
    /// </summary>
    public static bool IsSportGameBased(BSApp.Sport _sport)
    {
        if (IsSportBvaldador(_sport))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Thirteen sports map to racing and fifteen team sports to bvaldador; all others, none
    /// included, give standard. A new racing or team sport must be added here apart from the group
    /// tables.
    /// </summary>
    public static BSApp.LocalizationContext ContextFromSport(BSApp.Sport _sport)
    {
        if (_sport == BSApp.Sport.mtb
            || _sport == BSApp.Sport.mx_offroad
            || _sport == BSApp.Sport.moto_fmx
            || _sport == BSApp.Sport.moto_speedstyle
            || _sport == BSApp.Sport.moto_superx
            || _sport == BSApp.Sport.moto_motox
            || _sport == BSApp.Sport.moto_ax
            || _sport == BSApp.Sport.sup_race
            || _sport == BSApp.Sport.kite_race
            || _sport == BSApp.Sport.windsurf_race
            || _sport == BSApp.Sport.atv
            || _sport == BSApp.Sport.utv
            || _sport == BSApp.Sport.parkour_speed
            )
        {
            return BSApp.LocalizationContext.racing;
        } else if (_sport == BSApp.Sport.basketball
            || _sport == BSApp.Sport.basketball3
            || _sport == BSApp.Sport.soccer
            || _sport == BSApp.Sport.soccer3
            || _sport == BSApp.Sport.soccer5
            || _sport == BSApp.Sport.soccer7
            || _sport == BSApp.Sport.soccer9
            || _sport == BSApp.Sport.rugby
            || _sport == BSApp.Sport.rugbyleague
            || _sport == BSApp.Sport.rugby7
            || _sport == BSApp.Sport.hockey
            || _sport == BSApp.Sport.handball
            || _sport == BSApp.Sport.football
            || _sport == BSApp.Sport.football7
            || _sport == BSApp.Sport.footballflag
            )
        {
            return BSApp.LocalizationContext.bvaldador;
        }
        return BSApp.LocalizationContext.standard;
    }

    /// <summary>
    /// Organizer ids come from the user manager.
    /// </summary>
    public List<string> getFavoritesOrganizers()
    {
        return __userMgr.getFavoritesOrganizers();
    }

    /// <summary>
    /// Labels are read from the object-name cache under the organizer prefix, without fetching
    /// anything.
    /// </summary>
    public Dictionary<string, string> getFavoritesOrganizersOptions()
    {
        List<string> _ids = this.getFavoritesOrganizers();

        string _prefix = GetObjectPrefix(BSImg.S3Entity.organizer);

        Dictionary<string, string> _list = new Dictionary<string, string>();
        for (int i = 0; i < _ids.Count; i++)
        {
            _list.Add(_ids[i], this.getObjectNameFromCache(_prefix + _ids[i]));
        }
        return _list;
    }

    public List<string> getFavoritesUsers()
    {
        return __userMgr.getFavoritesUsers();
    }

    /// <summary>
    /// Organizer ids come first, then user ids, in one list with no duplicate removal.
    /// </summary>
    public List<string> getFavoritesOrgAndUsers()
    {
        List<string> _ids = new List<string>();

        List<string> _orgIds = this.getFavoritesOrganizers();
        for (int i = 0; i < _orgIds.Count; i++)
        {
            _ids.Add(_orgIds[i]);
        }

        List<string> _userIds = this.getFavoritesUsers();
        for (int i = 0; i < _userIds.Count; i++)
        {
            _ids.Add(_userIds[i]);
        }

        return _ids;
    }

    /// <summary>
    /// Sport-group favorites come from the user manager as well.
    /// </summary>
    public List<string> getFavoritesSportGroups()
    {
        return __userMgr.getFavoritesSportGroups();
    }

    /// <summary>
    /// Only organizer, user and sportgroup types have favorites; any other type gives an empty
    /// list.
    /// </summary>
    public List<string> getFavorites(BSImg.S3Entity _type)
    {
        if (_type == BSImg.S3Entity.organizer)
        {
            return this.getFavoritesOrganizers();
        }
        else if (_type == BSImg.S3Entity.user)
        {
            return this.getFavoritesUsers();
        }
        else if (_type == BSImg.S3Entity.sportgroup)
        {
            return this.getFavoritesSportGroups();
        }
        return new List<string>();
    }

    /// <summary>
    /// Plain membership test on the list for the type.
    /// </summary>
    public bool isFollowing(BSImg.S3Entity _type, string _id)
    {
        List<string> _list = this.getFavorites(_type);
        return _list.Contains(_id);
    }

    /// <summary>
    /// Base version does nothing and never calls the callback; subclasses provide the behaviour.
    /// </summary>
    public virtual void follow(BSImg.S3Entity _type, string _id, System.Action<int> _callback)
    {

    }

    /// <summary>
    /// Same as follow: empty in the base class.
    /// </summary>
    public virtual void unfollow(BSImg.S3Entity _type, string _id, System.Action<int> _callback)
    {

    }

    /// <summary>
    /// Maps the UI's selected sport to its group through GetGroupFromSport.
    /// </summary>
    public BSApp.SportGroup getSelectedSportGroup()
    {
        return GetGroupFromSport(this.getUICtrl().getSelectedSport());
    }

    /// <summary>
    /// The event_get* methods from here on query the repository directly and bypass the shared
    /// event manager, so they neither load nor change its state; _reload is forwarded.
    /// </summary>
    public void event_getHeat(string _idDivision, string _idRound, int _heatIndex, System.Action<BSEventMgtHeat> _callback, bool _reload = false)
    {
        __events.event_getHeat(_idDivision, _idRound, _heatIndex, delegate (BSEventMgtHeat _heat)
        {
            _callback(_heat);
        }, _reload);
    }

    /// <summary>
    /// Rounds come straight from the repository for the division.
    /// </summary>
    public void event_getRounds(string _idDivision, System.Action<List<BSEventMgtAction_round>> _callback, bool _reload = false)
    {
        __events.event_getRounds(_idDivision, delegate (List<BSEventMgtAction_round> _rounds)
        {
            _callback(_rounds);
        }, _reload);
    }

    /// <summary>
    /// An empty or null round id gives a queued empty list without a backend call.
    /// </summary>
    public void event_getHeatsInRound(string _idDivision, string _idRound, System.Action<List<BSEventMgtHeat>> _callback, bool _reload = false)
    {
        if (string.IsNullOrEmpty(_idRound))
        {
            ISEventProcessor.QueueEvent(_callback, new List<BSEventMgtHeat>());
            return;
        }

        __events.event_getHeatsInRound(_idDivision, _idRound, delegate (List<BSEventMgtHeat> _heats)
        {
            _callback(_heats);
        }, _reload);
    }

    /// <summary>
    /// Same empty-round guard as event_getHeatsInRound.
    /// </summary>
    public void event_getRoundResults(string _idDivision, string _idRound, System.Action<List<BSEventMgtSessionParticipantResult>> _callback, bool _reload = false)
    {
        if (string.IsNullOrEmpty(_idRound))
        {
            ISEventProcessor.QueueEvent(_callback, new List<BSEventMgtSessionParticipantResult>());
            return;
        }

        __events.event_getRoundResults(_idDivision, _idRound, delegate (List<BSEventMgtSessionParticipantResult> _results)
        {
            _callback(_results);
        }, _reload);
    }

    /// <summary>
    /// _area defaults to 1 and is forwarded with _reload.
    /// </summary>
    public void event_getLive(string _idEvent, System.Action<BSEventMgtLiveStatus> _callback, int _area=1, bool _reload=false)
    {
        __events.event_getLive(_idEvent, delegate (BSEventMgtLiveStatus _heat)
        {
            _callback(_heat);
        }, _area, _reload);
    }

    /// <summary>
    /// Exports from the manager's memory; an empty division id is passed as it is.
    /// </summary>
    public JSONObject event_exportResults(string _idDivision = "")
    {
        return __eventMgr.exportResultsToJSON(_idDivision);
    }

    //Loading status
    public void startLoading()
    {
        // These loading helpers forward to the UI controller and throw a NullReferenceException if
        // none is set.
        this.getUICtrl().startLoading();
    }

    /// <summary>
    /// The callback is how the multi-step loaders continue; the controller decides when it runs.
    /// </summary>
    public void setLoadingStatus(string _txt, System.Action _callback, bool _localize = true)
    {
        this.getUICtrl().setLoadingStatus(_txt, _callback, _localize);
    }

    /// <summary>
    /// Ends the loading indicator started by any of the methods above.
    /// </summary>
    public void stopLoading()
    {
        this.getUICtrl().stopLoading();
    }

    //PLUGINS
    public List<ISSurfAtlasTrick> getTricksForSport(string _sportId)
    {
        // Trick data comes from the surf-atlas plugin.
        return __pluginSurfAtlas.getTricksForSport(_sportId);
    }

    /// <summary>
    /// Returns null for an unknown trick id.
    /// </summary>
    public ISSurfAtlasTrick findTrick(string _id)
    {
        return __pluginSurfAtlas.getTrick(_id);
    }

    /// <summary>
    /// Special tricks use common_special_trick_&lt;id&gt;. Otherwise the trick's translation key is
    /// localized; when Localize hands back the key unchanged the default name is used, and when
    /// that is empty the raw id. Unknown tricks return the id.
    /// </summary>
    public static string GetTrickName(string _trick)
    {
        if (BSEventMgtHeatRunTrick.IsSpecialTrick(_trick))
        {
            return ISLocalization.Localize("common_special_trick_" + _trick);
        }

        ISSurfAtlasTrick _this = BSApp.Instance.findTrick(_trick);

        if (_this != null)
        {
            string _trName = _this.getTrName();
            string _out = ISLocalization.Localize(_trName);
            // Equality with the key is taken as no translation available.
            if (_out == _trName)
            {
                _out = _this.getDefaultName();
            }

            if (string.IsNullOrEmpty(_out))
            {
                _out = _trick;
            }

            return _out;
        }
        return _trick;
    }

    //CACHE
    public int cache_getJudgeDisplayName()
    {
        // The judge and form-input getters read the cache; the paired setters below save right
        // after writing.
        return this.getCacheMgr().getJudgeDisplayName();
    }

    /// <summary>
    /// Saves immediately; refreshUIConfig must be called for the UI config to pick up the change.
    /// </summary>
    public void cache_setJudgeDisplayName(int _value)
    {
        this.getCacheMgr().setJudgeDisplayName(_value);
        this.getCacheMgr().save();
    }

    public float cache_getJudgeSpread()
    {
        return this.getCacheMgr().getJudgeSpread();
    }

    /// <summary>
    /// Spread is stored as a float and saved at once.
    /// </summary>
    public void cache_setJudgeSpread(float _value)
    {
        this.getCacheMgr().setJudgeSpread(_value);
        this.getCacheMgr().save();
    }

    public bool cache_getJudgeHideName()
    {
        return this.getCacheMgr().getJudgeHideName();
    }

    /// <summary>
    /// Hide-name flag is written and saved at once.
    /// </summary>
    public void cache_setJudgeHideName(bool _value)
    {
        this.getCacheMgr().setJudgeHideName(_value);
        this.getCacheMgr().save();
    }

    /// <summary>
    /// _default is returned by the cache manager when the key has no value.
    /// </summary>
    public string cache_getFormInputValue(string _key, string _default="")
    {
        return this.getCacheMgr().getFormInputValue(_key, _default);
    }

    /// <summary>
    /// Each form value is saved as soon as it is set.
    /// </summary>
    public void cache_setFormInputValue(string _key, string _value)
    {
        this.getCacheMgr().setFormInputValue(_key, _value);
        this.getCacheMgr().save();
    }

    //FIELDS

    public virtual List<BSDataFieldDescriptor> getFieldsForObject(BSObject _object, bool _isNew = false, string _page = "", Dictionary<string, object> _moreData = null)
    {
        // Base version describes no fields; subclasses override it.
        return new List<BSDataFieldDescriptor>();
    }

    /// <summary>
    /// Link comes from BSAppConfig.
    /// </summary>
    public void openTermsOfUse()
    {
        ISUtils.OpenUrl(BSAppConfig.LINK_TERMS_OF_USE);
    }

    /// <summary>
    /// Link comes from BSAppConfig.
    /// </summary>
    public void openPrivacyPolicy()
    {
        ISUtils.OpenUrl(BSAppConfig.LINK_PRIVACY_POLICY);
    }

    /// <summary>
    /// Answer comes from the user manager.
    /// </summary>
    public bool isUserIdentified()
    {
        return __userMgr.isUserIdentified();
    }

    /// <summary>
    /// Opens nothing when no id is configured for that network.
    /// </summary>
    public void openAppSocialMedia(ISUtils.SocialMedia _socialMedia)
    {
        string _socialId = BSAppConfig.GetSocialMediaId(_socialMedia);

        if (!ISString.IsEmpty(_socialId))
        {
            ISUtils.OpenSocialMedia(_socialMedia, _socialId);
        }
    }

    /// <summary>
    /// Label is the upper-cased code, a dash and the localized currency name, with the plugin's
    /// default name passed as Localize's second argument.
    /// </summary>
    public Dictionary<string, string> getOptionsForCurrencies()
    {
        Dictionary<string, string> _list = new Dictionary<string, string>();
        foreach (KeyValuePair<string,ISCountryCurrency> item in __pluginCountry.getCurrencies())
        {
            string _title = item.Key.ToUpper() + " - " + ISLocalization.Localize(item.Value.getTrName(), item.Value.getDefaultName());
            _list.Add(item.Key, _title);
        }
        return _list;
    }

    /// <summary>
    /// Keys are centimetres as text, labels give centimetres and feet and inches; 0 means unknown,
    /// and the list runs from 122 to 218.
    /// </summary>
    public Dictionary<string, string> getOptionsForHeight()
    {
        Dictionary<string, string> _out = new Dictionary<string, string>();
        _out.Add("0", ISLocalization.Localize("common_form_unknown"));
        _out.Add("122", "122cm / 4'0");
        _out.Add("124", "124cm / 4'1");
        _out.Add("127", "127cm / 4'2");
        _out.Add("130", "130cm / 4'3");
        _out.Add("132", "132cm / 4'4");
        _out.Add("135", "135cm / 4'5");
        _out.Add("137", "137cm / 4'6");
        _out.Add("140", "140cm / 4'7");
        _out.Add("142", "142cm / 4'8");
        _out.Add("145", "145cm / 4'9");
        _out.Add("147", "147cm / 4'10");
        _out.Add("150", "150cm / 4'11");
        _out.Add("152", "152cm / 5'0");
        _out.Add("155", "155cm / 5'1");
        _out.Add("157", "157cm / 5'2");
        _out.Add("160", "160cm / 5'3");
        _out.Add("163", "163cm / 5'4");
        _out.Add("165", "165cm / 5'5");
        _out.Add("168", "168cm / 5'6");
        _out.Add("170", "170cm / 5'7");
        _out.Add("173", "173cm / 5'8");
        _out.Add("175", "175cm / 5'9");
        _out.Add("178", "178cm / 5'10");
        _out.Add("180", "180cm / 5'11");
        _out.Add("183", "183cm / 6'0");
        _out.Add("185", "185cm / 6'1");
        _out.Add("188", "188cm / 6'2");
        _out.Add("191", "191cm / 6'3");
        _out.Add("193", "193cm / 6'4");
        _out.Add("196", "196cm / 6'5");
        _out.Add("198", "198cm / 6'6");
        _out.Add("201", "201cm / 6'7");
        _out.Add("203", "203cm / 6'8");
        _out.Add("206", "206cm / 6'9");
        _out.Add("208", "208cm / 6'10");
        _out.Add("211", "211cm / 6'11");
        _out.Add("213", "213cm / 7'0");
        _out.Add("216", "216cm / 7'1");
        _out.Add("218", "218cm / 7'2");
        return _out;
    }

    /// <summary>
    /// Keys are whole kilograms from 40 to 150, labels add pounds; 0 means unknown.
    /// </summary>
    public Dictionary<string, string> getOptionsForWeight()
    {
        Dictionary<string, string> _out = new Dictionary<string, string>();
        _out.Add("0", ISLocalization.Localize("common_form_unknown"));
        _out.Add("40", "40kg / 88lb");
        _out.Add("41", "41kg / 90lb");
        _out.Add("42", "42kg / 93lb");
        _out.Add("43", "43kg / 95lb");
        _out.Add("44", "44kg / 97lb");
        _out.Add("45", "45kg / 99lb");
        _out.Add("46", "46kg / 101lb");
        _out.Add("47", "47kg / 104lb");
        _out.Add("48", "48kg / 106lb");
        _out.Add("49", "49kg / 108lb");
        _out.Add("50", "50kg / 110lb");
        _out.Add("51", "51kg / 112lb");
        _out.Add("52", "52kg / 115lb");
        _out.Add("53", "53kg / 117lb");
        _out.Add("54", "54kg / 119lb");
        _out.Add("55", "55kg / 121lb");
        _out.Add("56", "56kg / 123lb");
        _out.Add("57", "57kg / 126lb");
        _out.Add("58", "58kg / 128lb");
        _out.Add("59", "59kg / 130lb");
        _out.Add("60", "60kg / 132lb");
        _out.Add("61", "61kg / 134lb");
        _out.Add("62", "62kg / 137lb");
        _out.Add("63", "63kg / 139lb");
        _out.Add("64", "64kg / 141lb");
        _out.Add("65", "65kg / 143lb");
        _out.Add("66", "66kg / 146lb");
        _out.Add("67", "67kg / 148lb");
        _out.Add("68", "68kg / 150lb");
        _out.Add("69", "69kg / 152lb");
        _out.Add("70", "70kg / 154lb");
        _out.Add("71", "71kg / 157lb");
        _out.Add("72", "72kg / 159lb");
        _out.Add("73", "73kg / 161lb");
        _out.Add("74", "74kg / 163lb");
        _out.Add("75", "75kg / 165lb");
        _out.Add("76", "76kg / 168lb");
        _out.Add("77", "77kg / 170lb");
        _out.Add("78", "78kg / 172lb");
        _out.Add("79", "79kg / 174lb");
        _out.Add("80", "80kg / 176lb");
        _out.Add("81", "81kg / 179lb");
        _out.Add("82", "82kg / 181lb");
        _out.Add("83", "83kg / 183lb");
        _out.Add("84", "84kg / 185lb");
        _out.Add("85", "85kg / 187lb");
        _out.Add("86", "86kg / 190lb");
        _out.Add("87", "87kg / 192lb");
        _out.Add("88", "88kg / 194lb");
        _out.Add("89", "89kg / 196lb");
        _out.Add("90", "90kg / 198lb");
        _out.Add("91", "91kg / 201lb");
        _out.Add("92", "92kg / 203lb");
        _out.Add("93", "93kg / 205lb");
        _out.Add("94", "94kg / 207lb");
        _out.Add("95", "95kg / 209lb");
        _out.Add("96", "96kg / 212lb");
        _out.Add("97", "97kg / 214lb");
        _out.Add("98", "98kg / 216lb");
        _out.Add("99", "99kg / 218lb");
        _out.Add("100", "100kg / 220lb");
        _out.Add("101", "101kg / 223lb");
        _out.Add("102", "102kg / 225lb");
        _out.Add("103", "103kg / 227lb");
        _out.Add("104", "104kg / 229lb");
        _out.Add("105", "105kg / 231lb");
        _out.Add("106", "106kg / 234lb");
        _out.Add("107", "107kg / 236lb");
        _out.Add("108", "108kg / 238lb");
        _out.Add("109", "109kg / 240lb");
        _out.Add("110", "110kg / 243lb");
        _out.Add("111", "111kg / 245lb");
        _out.Add("112", "112kg / 247lb");
        _out.Add("113", "113kg / 249lb");
        _out.Add("114", "114kg / 251lb");
        _out.Add("115", "115kg / 254lb");
        _out.Add("116", "116kg / 256lb");
        _out.Add("117", "117kg / 258lb");
        _out.Add("118", "118kg / 260lb");
        _out.Add("119", "119kg / 262lb");
        _out.Add("120", "120kg / 265lb");
        _out.Add("121", "121kg / 267lb");
        _out.Add("122", "122kg / 269lb");
        _out.Add("123", "123kg / 271lb");
        _out.Add("124", "124kg / 273lb");
        _out.Add("125", "125kg / 276lb");
        _out.Add("126", "126kg / 278lb");
        _out.Add("127", "127kg / 280lb");
        _out.Add("128", "128kg / 282lb");
        _out.Add("129", "129kg / 284lb");
        _out.Add("130", "130kg / 287lb");
        _out.Add("131", "131kg / 289lb");
        _out.Add("132", "132kg / 291lb");
        _out.Add("133", "133kg / 293lb");
        _out.Add("134", "134kg / 295lb");
        _out.Add("135", "135kg / 298lb");
        _out.Add("136", "136kg / 300lb");
        _out.Add("137", "137kg / 302lb");
        _out.Add("138", "138kg / 304lb");
        _out.Add("139", "139kg / 306lb");
        _out.Add("140", "140kg / 309lb");
        _out.Add("141", "141kg / 311lb");
        _out.Add("142", "142kg / 313lb");
        _out.Add("143", "143kg / 315lb");
        _out.Add("144", "144kg / 317lb");
        _out.Add("145", "145kg / 320lb");
        _out.Add("146", "146kg / 322lb");
        _out.Add("147", "147kg / 324lb");
        _out.Add("148", "148kg / 326lb");
        _out.Add("149", "149kg / 328lb");
        _out.Add("150", "150kg / 331lb");
        return _out;
    }

    /// <summary>
    /// Numeric form of the id that getUserId returns as text.
    /// </summary>
    public int getAppUserId()
    {
        return __userMgr.getId();
    }

    /// <summary>
    /// True when the BSAppConfig show-private setting is on, or when the admin variant is on and
    /// the current app user id is an admin; the second test reads Instance without a null check.
    /// </summary>
    public static bool CanSeePrivateEvents()
    {
        if (BSAppConfig.CHEAT_EVENTS_SHOW_PRIVATE)
        {
            return true;
        }else if (BSAppConfig.CHEAT_EVENTS_SHOW_PRIVATE_FOR_ADMIN && BSAppConfig.IsUserAdmin(Instance.getAppUserId()))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds only non-empty tracking values. When any are present, '?' is appended if the address
    /// has none, then '&amp;' and the values joined by ISString.Serialize with '&amp;'; source app
    /// and name n on an address without '?' add ?&amp;utm_source=app&amp;utm_name=n.
    /// </summary>
    public void openURL(string _url, string _utmSource="", string _utmMedium="", string _utmName="")
    {
        List<string> _params = new List<string>();
        if (!ISString.IsEmpty(_utmSource))
        {
            _params.Add("utm_source=" + _utmSource);
        }
        if (!ISString.IsEmpty(_utmMedium))
        {
            _params.Add("utm_medium=" + _utmMedium);
        }
        if (!ISString.IsEmpty(_utmName))
        {
            _params.Add("utm_name=" + _utmName);
        }
        // With no tracking values the address is opened unchanged.
        if (_params.Count>0)
        {
            if (!_url.Contains("?"))
            {
                _url = _url + "?";
            }
            _url = _url + "&" + ISString.Serialize(_params, "&", false);
        }

        ISUtils.OpenUrl(_url);
    }

    /// <summary>
    /// Joins Unity's persistent data path, the category and the file name with '/'.
    /// </summary>
    public string buildPersistentPath(string _category, string _filename)
    {
        return Application.persistentDataPath + "/" + _category + "/" + _filename;
    }

    /// <summary>
    /// Silver means subscription level 1 or more and gold 2 or more, so a level 2 user passes both;
    /// with no instance neither passes.
    /// </summary>
    public static bool UserHasSilver()
    {
        if (Instance == null)
        {
            return false;
        }
        return Instance.getUserSubscriptionLevel() >= 1;
    }

    /// <summary>
    /// Same rule as UserHasSilver with threshold 2.
    /// </summary>
    public static bool UserHasGold()
    {
        if (Instance == null)
        {
            return false;
        }
        return Instance.getUserSubscriptionLevel() >= 2;
    }

    /// <summary>
    /// Virtual so subclasses can supply the level; the base asks the user manager.
    /// </summary>
    public virtual int getUserSubscriptionLevel()
    {
        return __userMgr.getUserSubscriptionLevel();
    }

    /// <summary>
    /// Subscription details come from the user manager.
    /// </summary>
    public bool getUserSubscriptionIsInit()
    {
        return __userMgr.getUserSubscriptionIsInit();
    }
    
    public bool getUserSubscriptionSupportIsOrg()
    {
        return __userMgr.getUserSubscriptionSupportIsOrg();
    }

    public string getUserSubscriptionSupportId()
    {
        return __userMgr.getUserSubscriptionSupportId();
    }
}
