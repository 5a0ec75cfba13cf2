/*
 * Builds an XML feed of the current event's state, saves it locally and uploads it to the
 * configured S3 bucket, starting a new export only after the previous one has finished and a pause
 * has passed. Callers use askForRefresh to record the active heat ids and raise a pending flag.
 * Update, which Unity calls each frame, starts refresh when that flag is set and the running flag
 * is clear. refreshData assembles event attributes, per-division results (heats, session rounds,
 * leaderboards, runs and tricks) and an athletes list. After the upload callback or a thrown
 * exception, stopRefreshing clears the running flag after a delay, letting the next pending
 * request through.
 */
using System;
using System.Collections.Generic; // List<>
using System.IO;
using UnityEngine;
using System.Xml;

public class BSOrganizerEventExporter : MonoBehaviour
{
    /// <summary>
    /// Points to the most recently constructed exporter; it is set in the constructor.
    /// </summary>
    public static BSOrganizerEventExporter Instance;

    /// <summary>
    /// There are two separate locks: __lockNeed is taken around the pending flag and, in
    /// askForRefresh, the heat ids; __lockRefresh is taken around the running flag.
    /// </summary>
    protected object __lockNeed = new object();
    protected object __lockRefresh = new object();

    /// <summary>
    /// Ids of the active heat and an optional second heat, written to active_heat and
    /// active_heat_b; each is empty when no heat was given.
    /// </summary>
    protected string __currentHeatId;
    protected string __currentHeatIdB;
    /// <summary>
    /// Seconds to wait after an export completes or fails before another may start.
    /// </summary>
    protected const float TIME_BEFORE_NEXT_REFRESH = 2f;

    protected bool __needToRefresh;
    protected bool __isRefreshing;

    protected BSOrganizerEventMgr __eventMgr;

    public BSOrganizerEventExporter()
    {
        Instance = this;
        __currentHeatId = "";
        __currentHeatIdB = "";
    }

    public void init(BSOrganizerEventMgr _eventMgr)
    {
        // Must run before the first refresh, because refreshData dereferences __eventMgr.
        __eventMgr = _eventMgr;
        // The root path ends with a slash, so GetDirectoryName returns the event_xml folder itself
        // and that folder is what gets created.
        ISUtils.CreateDirectory(Path.GetDirectoryName(this.getRootPath()));
    }

    protected string getRootPath()
    {
        return Application.persistentDataPath + "/event_xml/";
    }

    public void askForRefresh(BSEventMgtHeat _currentHeat, BSEventMgtHeat _currentHeatB = null)
    {
        lock(__lockNeed)
        {
            // Requests are coalesced: several calls before the next Update, or while an export
            // runs, leave only the latest heat ids and a single pending refresh. A null heat is
            // recorded as an empty id.
            __currentHeatId = _currentHeat != null ? _currentHeat.getId() : "";
            __currentHeatIdB = _currentHeatB != null ? _currentHeatB.getId() : "";
            __needToRefresh = true;
        }
    }

    public void Update()
    {
        // A pending request waits while an export runs and is picked up on the first frame after
        // stopRefreshing clears the running flag.
        if(!isRefreshing() && needToRefresh())
        {
            refresh();
        }
    }

    //------------------------------------------------------
    //  LOCKS 
    //------------------------------------------------------

    protected bool isRefreshing()
    {
        // Each read takes the same lock as the matching setter.
        bool rep = false;
        lock(__lockRefresh)
        {
            rep = __isRefreshing;
        }
        return rep;
    }

    protected bool needToRefresh()
    {
        bool rep = false;
        lock(__lockNeed)
        {
            rep = __needToRefresh;
        }
        return rep;
    }

    protected void setIsRefreshing(bool _value)
    {
        lock(__lockRefresh)
        {
            __isRefreshing = _value;
        }
    }

    protected void setNeedToRefresh(bool _value)
    {
        lock(__lockNeed)
        {
            __needToRefresh = _value;
        }
    }


    //-------------------------------------------------------
    //  REFRESH
    //-------------------------------------------------------
    protected void refresh()
    {
        // The running flag is raised before the pending flag is cleared. An askForRefresh arriving
        // during the export therefore sets the pending flag again and causes exactly one more
        // export afterwards.
        setIsRefreshing(true);
        setNeedToRefresh(false);

        try
        {

        // The completion callback ignores the error code, so success and failure alike hold the
        // running flag for TIME_BEFORE_NEXT_REFRESH seconds.
        refreshData((int _error) => 
        {
            // Invoke schedules stopRefreshing by method name, so renaming that method would stop
            // the flag from ever being cleared.
            Invoke("stopRefreshing", TIME_BEFORE_NEXT_REFRESH);
        });
        }
        catch(Exception e)
        {
            // An exception while building or saving the feed still schedules stopRefreshing;
            // without this, the running flag would stay set and Update would never export again.
            Debug.LogException(e);
            Invoke("stopRefreshing", TIME_BEFORE_NEXT_REFRESH);
        }
    }

    /// <summary>
    /// Public because it is reached by name through Invoke. It only clears the running flag and
    /// leaves any pending request for Update to pick up.
    /// </summary>
    public void stopRefreshing()
    {
        setIsRefreshing(false);
    }

    protected void refreshData(Action<int> _callback)
    {
        // need current event
        BSEvent currentEvent = __eventMgr.getEvent();
        // With no current event no file is written, but the callback is still queued with -1 so
        // the running flag is released.
        if(currentEvent == null)
        {
            ISEventProcessor.QueueEvent(_callback, -1);
            return;
        }
        
        // One UTC timestamp serves both the timeupdated attribute and the local file name.
        DateTime now = DateTime.UtcNow;
        
        XmlDocument doc = new XmlDocument();

        // The document is still empty here, so DocumentElement is null and InsertBefore appends
        // the declaration as the first node.
        XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0","UTF-8",null);
        XmlElement root = doc.DocumentElement;
        doc.InsertBefore(xmldecl, root);

        XmlElement feedElement = doc.CreateElement(string.Empty, "feed", string.Empty);
        doc.AppendChild(feedElement);

        feedElement.SetAttribute("id", currentEvent.getId());
        feedElement.SetAttribute("org_id", currentEvent.getOrganizationId());
        // These heat ids are whatever the latest askForRefresh recorded.
        feedElement.SetAttribute("active_heat", __currentHeatId);
        feedElement.SetAttribute("active_heat_b", __currentHeatIdB);
        feedElement.SetAttribute("timeupdated", now.ToString("yyyy/MM/dd HH:mm:ss"));
        feedElement.SetAttribute("nb_areas", currentEvent.getNbAreas().ToString());
        feedElement.SetAttribute("template", currentEvent.getGFXTemplate());
        feedElement.SetAttribute("name", currentEvent.getName());
        feedElement.SetAttribute("location_spot", currentEvent.getLocationName());
        feedElement.SetAttribute("location_region", currentEvent.getLocationRegion());


        // generate results
        this.appendResults(currentEvent, doc, feedElement);

        // generate athletes
        XmlElement athletesElement = doc.CreateElement(string.Empty, "athletes", string.Empty);
        // Results go straight under feed as one results element per division, while athletes are
        // collected in their own container that is appended after them.
        this.appendAthletes(currentEvent, doc, athletesElement);
        feedElement.AppendChild(athletesElement);

        // save
        string xmlFilePathTemp = this.getRootPath() + currentEvent.getId() + "-" + now.ToString("yyyy_MM_dd_HH_mm_ss") + ".xml";
        // The local name combines the event id with a timestamp at one-second resolution, so
        // exports made in different seconds are kept as separate files. MakePathSafe is applied to
        // the whole path before saving.
        xmlFilePathTemp = ISUtils.MakePathSafe(xmlFilePathTemp);
        doc.Save(xmlFilePathTemp);

        //------------------------------------------------------
        // UPLOAD ON S3
        string awsS3BucketUrl = BSAppConfig.GetAWSS3BucketURL();
        // Unlike the local file, the bucket key depends only on the event id, so every export of
        // an event targets the same object.
        string s3FilePath = "event_data/" + currentEvent.getId() + ".xml";
        (BSAdminApp.Instance).getAws().s3_uploadObject(awsS3BucketUrl, xmlFilePathTemp, s3FilePath, 
            (int _error) => 
            {
                // The upload result is passed on through ISEventProcessor instead of invoking
                // _callback directly inside the upload callback.
                ISEventProcessor.QueueEvent(_callback, _error);
            });
    }

    //-------------------------------------------------------
    //  RESULTS
    //-------------------------------------------------------
    protected void appendResults(BSEvent _event, XmlDocument _doc, XmlElement _parent)
    {
        // Divisions are written in the order getDivisions returns them.
        List<BSEventDivision> allDiv = _event.getDivisions();
        for(int iDiv=0; iDiv<allDiv.Count; iDiv++)
        {
            this.appendResults_division(allDiv[iDiv], _doc, _parent);
        }
    }

    protected void appendResults_division(BSEventDivision _division, XmlDocument _doc, XmlElement _parent)
    {
        // Named after the division, and appended to feed only after all its rounds and heats are
        // filled in.
        XmlElement divisionElement = _doc.CreateElement(string.Empty, "results", string.Empty);
        divisionElement.SetAttribute("competition", _division.getDivisionName());

        List<BSEventMgtAction_round> allRounds = __eventMgr.getAllRounds(_division.getId(), true);
        // Heats are numbered across the whole division, not per round, and session rounds do not
        // advance the counter. For example, a first round with 3 heats gives 1–3, a session round
        // adds none, and a following round with 2 heats gives 4–5.
        int iHeatCount = 1; // count heat among other types of round
        for(int iRound=0; iRound<allRounds.Count; iRound++)
        {
            // Session rounds produce one round_session element; other rounds produce one heat
            // element per heat.
            if(allRounds[iRound].isRoundWithSessions())
            {
                this.appendResults_roundWithSession(allRounds[iRound], _doc, divisionElement);
            }
            else
            {
                List<BSEventMgtHeat> allHeats = __eventMgr.findAllHeatsForRound(_division.getId(), allRounds[iRound].getId(), true);
                for(int iHeat=0; iHeat<allHeats.Count; iHeat++)
                {
                    this.appendResults_heat(allRounds[iRound], allHeats[iHeat], _doc, divisionElement, iHeatCount);
                    iHeatCount++;
                }
            }
        }

        _parent.AppendChild(divisionElement);
    }

    protected void appendResults_roundWithSession(BSEventMgtAction_round _round, XmlDocument _doc, XmlElement _parent)
    {
        // The session round's own id, name and status come first, with its sessions nested below
        // as session children.
        XmlElement sessionElement = _doc.CreateElement(string.Empty, "round_session", string.Empty);
        sessionElement.SetAttribute("id", _round.getId());
        sessionElement.SetAttribute("name", _round.getRoundName());
        sessionElement.SetAttribute("status", _round.getStatus().ToString());
        // run_labels and nb_runs are written only for judged session rounds.
        if(_round.isJudging())
        {
            sessionElement.SetAttribute("run_labels", _round.getRules_judging().getCategoryNamesToString());
            sessionElement.SetAttribute("nb_runs", _round.getRules_judging().getNbRunsToCount().ToString());
        }

        // leaderboard
        List<BSEventMgtSessionParticipantResult> sessionRanking = __eventMgr.getRoundWithSessionsRanking(
            _round.getEventId(), 
            _round.getId());
        // The overall ranking of the session round is written first, followed by one session
        // element per session with its seeding.
        this.appendResults_sessionLeaderboard(sessionRanking, _doc, sessionElement);

        // sessions
        int nbSessions = _round.getNbSessions();
        for(int iSession=0; iSession<nbSessions; iSession++)
        {
            BSEventMgtAction_round session = _round.getSessionAtIndex(iSession);
            // A null session at an index is skipped, so fewer session elements than getNbSessions
            // may appear.
            if(session != null)
            {
                XmlElement sessionSeedingElement = _doc.CreateElement(string.Empty, "session", string.Empty);
                sessionSeedingElement.SetAttribute("id", session.getId());
                sessionSeedingElement.SetAttribute("name", session.getRoundName());
                sessionSeedingElement.SetAttribute("status", session.getStatus().ToString());
                
                // seeding
                List<BSOrganizationEventParticipant> sessionSeeding = __eventMgr.getRoundParticipants(
                    session.getEventId(), 
                    session.getId(), 
                    false, 
                    true);
                this.appendResults_sessionSeeding(sessionSeeding, _doc, sessionSeedingElement);
                
                sessionElement.AppendChild(sessionSeedingElement);
            }
        }

        _parent.AppendChild(sessionElement);
    }

    protected void appendResults_heat(BSEventMgtAction_round _round, BSEventMgtHeat _heat, XmlDocument _doc, XmlElement _parent, int _heatNumber)
    {
        XmlElement heatElement = _doc.CreateElement(string.Empty, "heat", string.Empty);
        heatElement.SetAttribute("id", _heat.getId());
        heatElement.SetAttribute("heatnumber", _heatNumber.ToString());
        string roundName = _round.getRoundName();
        heatElement.SetAttribute("heatname", roundName);
        // heatnumber is the division-wide counter passed in, while index is the heat's position
        // within its own round.
        heatElement.SetAttribute("index", _heat.getIndexInRound().ToString());
        heatElement.SetAttribute("area", _round.getScheduleArea().ToString());
        int heatStatus = _heat.getStatus();
        heatElement.SetAttribute("heatstatus", heatStatus.ToString());

        // ADD TIME REMAINING
        if(_heat.isActive() && _heat.getDuration() > 0)
        {
            // Remaining time is exported only for an active heat with a positive duration, paired
            // with the current UTC time so a reader knows when it was measured.
            float timeRemaining = _heat.getTimeRemaining();
            string timeNowStr = ISString.DateToString(DateTime.UtcNow, true, true, false);

            heatElement.SetAttribute("time_remaining", timeRemaining.ToString());
            heatElement.SetAttribute("time_now", timeNowStr);
        }

        // is_timing is always written, even when the judged branch below is taken instead of the
        // timing one.
        heatElement.SetAttribute("is_timing", _heat.isTiming() ? "1" : "0");

        // SPORT
        heatElement.SetAttribute("sport", _heat.getSport().ToString());

        // Only one leaderboard kind is emitted, checked in this order: judging, then timing, then
        // bvaldador scoring for heats that are not workouts. A heat matching none of them gets no
        // rank children.
        if(_heat.isJudging())
        {
            heatElement.SetAttribute("nbrunscount", _heat.getJudging().getNbRunsToCount().ToString());
            heatElement.SetAttribute("run_labels", _heat.getJudging().getCategoryNamesToString());
            if(_heat.getJudging().isCrowdJudgingEnabled())
            {
                // The crowd key attribute is present only when crowd judging is enabled.
                heatElement.SetAttribute("crowd_key", _heat.getJudging().getGrowdJudgingKey());
            }


            List<BSEventMgtHeatParticipant> participants = _heat.getResult();
            this.appendResults_heatLeaderboard(_heat.getJudging(), participants, _doc, heatElement);
        }
        else if(_heat.isTiming())
        {
            List<BSEventMgtHeatParticipant> participants = _heat.getResult();
            this.appendResults_heatLeaderboardTiming(participants, _doc, heatElement);
        }
        else if(!_heat.isWorkout() && _heat.isBvaldador())
        {
            // This branch reads getParticipants, while the judged and timed branches read
            // getResult.
            List<BSEventMgtHeatParticipant> participants = _heat.getParticipants(true);
            this.appendResults_heatLeaderboardBvaldaDor(_heat.getBvaldador(), participants, _doc, heatElement, _heat.getSport());
        }

        _parent.AppendChild(heatElement);
    }

    protected void appendResults_heatLeaderboardBvaldaDor(BSEventMgtHeatMgrScoring_bvaldador _heat, List<BSEventMgtHeatParticipant> _participants , XmlDocument _doc, XmlElement _parent, BSApp.Sport _sport, int _inputLevel = 0)
    {
        for(int i=0; i<_participants.Count; i++)
        {
            // Entries that are null or have empty user or bvaldador data are skipped, and this
            // kind writes no rank number.
            if(_participants[i] != null && !_participants[i].isUserEmpty() && !_participants[i].isBvaldaDorEmpty())
            {
                XmlElement rankElement = _doc.CreateElement(string.Empty, "rank", string.Empty);

                rankElement.SetAttribute("id", _participants[i].getParticipantId());

                BSEventMgtHeatParticipant_bvaldador pdata = _participants[i].getBvaldaDor();
                rankElement.SetAttribute("score", pdata.getScore().ToString());
                
                // extra
                Dictionary<string, float>  extraStats = BSStatsGenerator.GenerateStats(_sport, i, _participants, false, _inputLevel);

                // GenerateStats receives i, the position in the full list including skipped
                // entries, not a count of written ranks. Each stat key becomes an attribute
                // prefixed with stats_; for example, a key speed becomes stats_speed.
                foreach(KeyValuePair<string, float> items in extraStats)
                {
                    rankElement.SetAttribute("stats_" + items.Key, items.Value.ToString());
                }

                _parent.AppendChild(rankElement);
            }
        }
    }

    protected void appendResults_sessionLeaderboard(List<BSEventMgtSessionParticipantResult> _participants , XmlDocument _doc, XmlElement _parent)
    {
        for(int i=0; i<_participants.Count; i++)
        {
            if(_participants[i] != null)
            {
                // A result with no participant is skipped entirely.
                BSOrganizationEventParticipant participant = _participants[i].getParticipant();
                if(participant != null)
                {
                    XmlElement rankElement = _doc.CreateElement(string.Empty, "session_rank", string.Empty);

                    rankElement.SetAttribute("id", participant.getId());
                    // number is the rank stored in the result, not the position in this list.
                    rankElement.SetAttribute("number", _participants[i].getRank().ToString());
                    rankElement.SetAttribute("advance", _participants[i].getAdvanceStatus().ToString());
                    // Scores use the 0.## format: 12.5 stays 12.5, 7 becomes 7 and 3.456 becomes
                    // 3.46.
                    rankElement.SetAttribute("score", _participants[i].getTotal().ToString("0.##"));
                    
                    int nbRuns = _participants[i].getNbScoresToCount();
                    rankElement.SetAttribute("nb_runs", nbRuns.ToString());

                    // One best_score_N attribute is written per counted run, numbered from 1.
                    for(int j=0; j<nbRuns; j++)
                    {
                        rankElement.SetAttribute("best_score_" + (j+1).ToString(), _participants[i].getResultAt(j, false).ToString("0.##"));
                    }

                    bool needIsDifference = _participants[i].needIsDifference();
                    rankElement.SetAttribute("need_diff", needIsDifference ? "1" : "0");
                    rankElement.SetAttribute("need_1", _participants[i].getNeed1().ToString("0.##"));
                    rankElement.SetAttribute("need_2", _participants[i].getNeed2().ToString("0.##"));

                    _parent.AppendChild(rankElement);
                }
            }
        }
    }

    
    protected void appendResults_sessionSeeding(List<BSOrganizationEventParticipant> _participants , XmlDocument _doc, XmlElement _parent)
    {
        // seed counts only non-null entries, so nulls leave no gap: for A, null, B the seeds are 1
        // and 2.
        int seed = 1;
        for(int i=0; i<_participants.Count; i++)
        {
            if(_participants[i] != null)
            {
                XmlElement participantElement = _doc.CreateElement(string.Empty, "session_participant", string.Empty);

                participantElement.SetAttribute("id", _participants[i].getId());
                participantElement.SetAttribute("seed", seed.ToString());

                seed++;

                _parent.AppendChild(participantElement);
            }
        }
    }



    protected void appendResults_heatLeaderboardTiming(List<BSEventMgtHeatParticipant> _participants , XmlDocument _doc, XmlElement _parent)
    {
        int     count = 1;
        // A value of -1 marks that no reference time has been taken yet.
        float   bestTime = -1f;

        for(int i=0; i<_participants.Count; i++)
        {
            // Skipped entries advance neither the rank number nor the reference time.
            if(_participants[i] != null && !_participants[i].isUserEmpty() && !_participants[i].isTimingEmpty())
            {
                XmlElement rankElement = _doc.CreateElement(string.Empty, "rank", string.Empty);

                rankElement.SetAttribute("number", count.ToString());
                rankElement.SetAttribute("id", _participants[i].getParticipantId());

                float time = _participants[i].getTiming().getTime();
                float difference = 0f;
                // The first written entry becomes the reference with difference 0, and later ones
                // are measured against it while rank numbers follow list order. For example, times
                // 61.2 then 63.0 give differences 0 and 1.8.
                if(bestTime == -1f)
                {
                    bestTime = time;
                }
                else
                {
                    difference = time - bestTime;
                }

                rankElement.SetAttribute("time", BSRaceModel.OutputTime(time, false, false, true));
                rankElement.SetAttribute("difference", BSRaceModel.OutputTime(difference, true, false, true));
                rankElement.SetAttribute("bid", _participants[i].getParticipant3rdPartyId());

                _parent.AppendChild(rankElement);

                count++;
            }
        }
    }


    protected void appendResults_heatLeaderboard(BSEventMgtHeatMgrScoring_judging _heatJudging, List<BSEventMgtHeatParticipant> _participants , XmlDocument _doc, XmlElement _parent)
    {
        // The rank number counts written entries only, starting at 1.
        int     count = 1;
        for(int i=0; i<_participants.Count; i++)
        {
            if(_participants[i] != null && !_participants[i].isUserEmpty() && !_participants[i].isJudgingEmpty())
            {
                XmlElement rankElement = _doc.CreateElement(string.Empty, "rank", string.Empty);

                rankElement.SetAttribute("number", count.ToString());
                rankElement.SetAttribute("id", _participants[i].getParticipantId());
                rankElement.SetAttribute("index", _participants[i].getIndexInHeat().ToString());
                rankElement.SetAttribute("score", _participants[i].getScoreStr());
                rankElement.SetAttribute("bid", _participants[i].getParticipant3rdPartyId());
                // The jersey_ prefix is stripped from the colour, e.g. jersey_red becomes red;
                // Replace removes every occurrence, not just a leading one.
                rankElement.SetAttribute("color", _participants[i].getJudging().getJerseyColor().Replace("jersey_", ""));

                BSEventMgtHeatRun bestRun = _participants[i].getJudging().getBestRun();
                // Without a best run, time and penalty both stay -1. A time that is not positive
                // is written as a plain number such as -1 instead of the formatted time string.
                float timeBest = -1f;
                float timePenalty = -1f;
                if(bestRun != null)
                {
                    timeBest = bestRun.getRunTime();
                    timePenalty = bestRun.getPenalty();
                }
                rankElement.SetAttribute("time", timeBest > 0f ? BSRaceModel.OutputTime(timeBest, false, false, true) : timeBest.ToString("0.##"));
                rankElement.SetAttribute("timepenalty", timePenalty.ToString("0.##"));

                
                // all runs score
                int nbRuns = _participants[i].getJudging().getNbRunsToCount();
                rankElement.SetAttribute("nb_runs", nbRuns.ToString());

                // best_score_N holds the score getBest returns for each counted run, numbered from
                // 1.
                for(int j=0; j<nbRuns; j++)
                {
                    float score = _participants[i].getJudging().getBest(j, 0f, -1, true, false);
                    rankElement.SetAttribute("best_score_" + (j+1).ToString(), score.ToString("0.##"));
                }
                
                float need1 = _participants[i].getJudging().getNeed1();
                float need2 = _participants[i].getJudging().getNeed2();
                bool needIsDifference = _participants[i].getJudging().needIsDifference();
                rankElement.SetAttribute("need_diff", needIsDifference ? "1" : "0");
                rankElement.SetAttribute("need_1", need1.ToString("0.##"));
                rankElement.SetAttribute("need_2", need2.ToString("0.##"));

                string priority = "";
                // priority stays empty when the heat does not use priorities.
                if(_participants[i].getJudging().usePriorities())
                {
                    priority = BSHeatParticipantPriorityStatus.FormatPriority(_participants[i].getJudging().getPriority());
                }
                rankElement.SetAttribute("priority", priority);

                int interferences = _participants[i].getJudging().getNbInterferences();
                rankElement.SetAttribute("interferences", interferences.ToString());

                int deductions = _participants[i].getJudging().getDeductionTotal();
                rankElement.SetAttribute("deductions", deductions.ToString());


                BSEventMgtHeatRun bestCrowdRun = _participants[i].getJudging().getBestCrowdRun();
                // Without a crowd run, fanscore is -1 and fannumber is 0.
                float fanScore = -1;
                int fanNumber = 0;
                if(bestCrowdRun != null)
                {
                    fanScore = bestCrowdRun.getCrowdScore();
                    fanNumber = bestCrowdRun.getCrowdSize();
                }
                rankElement.SetAttribute("fanscore", fanScore.ToString("0.##"));
                rankElement.SetAttribute("fannumber", fanNumber.ToString());

                // runs
                List<BSEventMgtHeatRun> runs = _participants[i].getJudging().getRuns();
                // Every run is written, not only the counted ones, each labelled by the heat's
                // category name for that run index.
                for(int j=0; j<runs.Count; j++)
                {
                    appendResults_runs(runs[j], _doc, rankElement, _heatJudging.getCategoryNameAndIndexForRun(j));
                }

                _parent.AppendChild(rankElement);

                count++;
            }
        }
    }

    protected void appendResults_runs(BSEventMgtHeatRun _run, XmlDocument _doc, XmlElement _parent, string _runLabel)
    {
        XmlElement runElement = _doc.CreateElement(string.Empty, "run", string.Empty);
        runElement.SetAttribute("index", _run.getIndex().ToString());
        runElement.SetAttribute("label", _runLabel);
        runElement.SetAttribute("score", _run.getScore(true, true, true).ToString("0.##"));
        runElement.SetAttribute("whammy", (_run.hasWammy() ? "1" : "0") );
        runElement.SetAttribute("fanscore", _run.getCrowdScore().ToString("0.##"));
        runElement.SetAttribute("fannumber", _run.getCrowdSize().ToString());
        
        float timeBest = _run.getRunTime();
        float timePenalty = _run.getPenalty();
        // The same time rule as for the best run applies: only a positive time is formatted,
        // otherwise the raw value is written.
        runElement.SetAttribute("time", timeBest > 0f ? BSRaceModel.OutputTime(timeBest, false, false, true) : timeBest.ToString("0.##"));
        runElement.SetAttribute("timepenalty", timePenalty.ToString("0.##"));

        // PBP
        this.appendResults_runPBP(_run, _doc, runElement);

        _parent.AppendChild(runElement);
    }

    protected void appendResults_runPBP(BSEventMgtHeatRun _run, XmlDocument _doc, XmlElement _parent)
    {
        List<BSEventMgtHeatRunTrick> pbpTricks = new List<BSEventMgtHeatRunTrick>();
        // No tricks element is written for a null run, a null trick list or an empty one.
        if(_run != null)
        {
            pbpTricks = _run.getTricks();
        }

        if(pbpTricks == null)
        {
            return;
        }
        if(pbpTricks.Count == 0)
        {
            return;
        }

        XmlElement tricksElement = _doc.CreateElement(string.Empty, "tricks", string.Empty);
        // score_base on the tricks element is the sum of scorebase over non-null tricks; for
        // example, 3 and 5 give 8.
        int totalScore = 0;
        for(int i=0; i<pbpTricks.Count; i++)
        {
            if(pbpTricks[i] != null)
            {
                XmlElement trickElement = _doc.CreateElement(string.Empty, "trick", string.Empty);
                trickElement.SetAttribute("name", BSApp.GetTrickName(pbpTricks[i].getTrickId()));
                int score = pbpTricks[i].getScoreBase();
                trickElement.SetAttribute("scorebase", score.ToString());

                tricksElement.AppendChild(trickElement);

                totalScore += score;
            }
        }

        tricksElement.SetAttribute("score_base", totalScore.ToString());

        _parent.AppendChild(tricksElement);
    }


//============================================================
//============================================================
//============================================================

    protected string getCountryCode(string _code)
    {
        if(_code == "DE")
        {
            return "GER";
        }
        if(_code == "ES")
        {
            return "ESP";
        }
        if(_code == "AU")
        {
            return "AUS";
        }
        if(_code == "CZ")
        {
            return "CZE";
        }
        if(_code == "NO")
        {
            return "NOR";
        }
        if(_code == "FR")
        {
            return "FRA";
        }
        if(_code == "SE")
        {
            return "SWE";
        }
        if(_code == "US")
        {
            return "USA";
        }
        if(_code == "DK")
        {
            return "DEN";
        }
        return _code;
    }

    protected void appendAthletes(BSEvent _event, XmlDocument _doc, XmlElement _athletes)
    {
        List<BSEventDivision> allDiv = _event.getDivisions();
        for(int iDiv=0; iDiv<allDiv.Count; iDiv++)
        {
            // Athletes are listed per division, with sport set to the division name, so a
            // participant returned for two divisions gets an athlete element for each.
            List<BSOrganizationEventParticipant> allParticipants = __eventMgr.getParticipants(allDiv[iDiv].getId(), true);
            for(int iPart=0; iPart<allParticipants.Count; iPart++)
            {
                XmlElement athleteElement = _doc.CreateElement(string.Empty, "athlete", string.Empty);
                athleteElement.SetAttribute("id", allParticipants[iPart].getId());

                createValue(_doc, athleteElement, "athlete",                allParticipants[iPart].getIdUser());
                createValue(_doc, athleteElement, "name",                   allParticipants[iPart].getName());
                createValue(_doc, athleteElement, "shortname",              allParticipants[iPart].getShortName());
                // getUser is dereferenced for several fields, so each participant listed here
                // needs a user.
                createValue(_doc, athleteElement, "color_primary",          allParticipants[iPart].getUser().getTeamColorPrimary());
                createValue(_doc, athleteElement, "sport",                  allDiv[iDiv].getDivisionName());
                // A user with no country code, i.e. null, gets an empty nationality.
                createValue(_doc, athleteElement, "nationality",            (allParticipants[iPart].getUser().getCountryCode() ?? "").ToUpper());
                createValue(_doc, athleteElement, "age",                    allParticipants[iPart].getUser().getAge().ToString());
                createValue(_doc, athleteElement, "hometown",               allParticipants[iPart].getUser().getHometown() );
                createValue(_doc, athleteElement, "social_in",               allParticipants[iPart].getUser().getSocialIn() );

                float   score_average = 0f;
                float   score_best = 0f;
                // Both scores start at 0, are filled through the ref parameters, and are written
                // with the 0.## format.
                __eventMgr.getParticipantBestAndAvgScores(allDiv[iDiv].getId(), allParticipants[iPart].getId(), ref score_best, ref score_average);
                createValue(_doc, athleteElement, "average_score",     score_average.ToString("0.##") );
                createValue(_doc, athleteElement, "best_score",     score_best.ToString("0.##") );

                _athletes.AppendChild(athleteElement);
            }
        }
    }

    protected void createValue(XmlDocument _doc, XmlElement _parent, string _name, string _value)
    {
        // Values go into text nodes, so XmlDocument escapes characters such as & and < when the
        // document is saved.
        XmlElement newElem = _doc.CreateElement(string.Empty, _name, string.Empty);
        XmlText text = _doc.CreateTextNode(_value);
        newElem.AppendChild(text);
        _parent.AppendChild(newElem);
    }
}
