/*
 * Collects log records for one event division in the order the results happen. init copies the
 * event and division identifiers into the logger. The heat-result and wave-result records read
 * those identifiers when they are built, so init has to run before heatFinished for the records to
 * carry them. eventFinished and heatFinished append records to one shared list. reset empties that
 * list and returns most of the identifiers to their empty or zero defaults.
 */
using System.Collections.Generic;

public class BSDataLogger
{
    #region VARIABLES
    
    #region VARS_INT
    /** @var year (int) Year of the event*/
    protected int __year;

    /** @var spotId (int) Spot where the event took place*/
    protected int __spotId;

    /// <summary>
    /// Wave direction of the spot, taken from the event in init and copied into every heat and wave
    /// record.
    /// </summary>
    protected int __waveDirection;
    
    #endregion VARS_INT
    
    #region VARS_STRING
    /** @var __organizerId (string) Organizer id*/
    protected string __organizerId = "";

    /// <summary>
    /// Tour ids of the division, joined with a comma separator by init.
    /// </summary>
    protected string __tourId = "";
    
    /** @var __eventId (string) Event id*/
    protected string __eventId = "";

    protected string __eventDivisionId = "";
    
    /** @var __divisionId (string) Division id*/
    protected string __divisionId = "";
    
    /** @var __sportId (string) Sport id*/
    protected string __sportId = "";

    #endregion VARS_STRING
    
    /** @var __log (List<BSDataLog>) Data log*/
    protected List<BSDataLog> __log = new List<BSDataLog>();
    
    #endregion VARIABLES
    
    #region FUNCTIONS
    
    public BSDataLogger()
    {
        
    }

    /// <summary>
    /// Returns the logger's own list, so callers see records added later, and a Clear by reset also
    /// empties what they hold.
    /// </summary>
    public List<BSDataLog> getLog()
    {
        return __log;
    }

    public int getNbLog()
    {
        return __log.Count;
    }
    
    public string getOrganizerId()
    {
        return __organizerId;
    }

    public string getTourId()
    {
        return __tourId;
    }
    
    public string getEventId()
    {
        return __eventId;
    }

    public string getEventDivisionId()
    {
        return __eventDivisionId;
    }

    public string getDivisionId()
    {
        return __divisionId;
    }

    public string getSportId()
    {
        return __sportId;
    }
    
    public int getYear()
    {
        return __year;
    }

    public int getSpotId()
    {
        return __spotId;
    }

    public int getWaveDirection()
    {
        return __waveDirection;
    }

    /// <summary>
    /// The log is cleared first. The identifiers are then set back to "" or 0, so records created
    /// after this and before the next init carry those defaults.
    /// </summary>
    public void reset()
    {
        __log.Clear();
        __organizerId = "";
        __eventId = "";
        __eventDivisionId = "";
        __divisionId = "";
        __sportId = "";
        __year = 0;
        __spotId = 0;
        __waveDirection = 0;
    }
    
    public void init(BSEvent _event, BSEventDivision _division)
    {
        __organizerId = _event.getOrganizationId();
        // A division in two tours gives both tour ids in one string, separated by ",".
        __tourId = _division.getTourIds().Serialize(",");
        __eventId = _event.getId();
        __eventDivisionId = _division.getId();
        __divisionId = _division.getDivisionId();
        __sportId = _division.getSport().ToString();
        __year = _event.getYear();
        __spotId = _event.getSpotId();
        __waveDirection = _event.getSpotWaveDirection();
    }

    /// <summary>
    /// A null participant, or one with no user, produces no record and returns without any change
    /// to the log.
    /// </summary>
    public void eventFinished(System.DateTime _time, BSOrganizationEventParticipant _participant, int _nbParticipants, int _flawless = 0)
    {
        if (_participant == null)
        {
            return;
        }

        if (_participant.isUserEmpty())
        {
            return;
        }
        
        BSDataLog_eventResult _data = new BSDataLog_eventResult(this, _time, _participant.getIdUser());
        _data.setData(_nbParticipants, _participant, _flawless);
        __log.Add(_data);
    }

    public void heatFinished(System.DateTime _time, BSEventMgtHeat _heat)
    {
        // The first pass builds the heat ranking string from the user ids in result order,
        // skipping null entries and empty ids. Every heat record in this heat gets the same
        // string.
        List<BSEventMgtHeatParticipant> _participants = _heat.getResult();
        List<string> _participantIds = new List<string>();
        for (int i = 0; i < _participants.Count; i++)
        {
            if (_participants[i] != null)
            {
                string _id = _participants[i].getUserId();
                if (!string.IsNullOrEmpty(_id))
                {
                    _participantIds.Add(_id);
                }
            }
        }
        // A negative value from getRankToAdvance means no advance rule, and each record then gets
        // -1 for advance.
        int _advance = _heat.getRankToAdvance();
        
        int _duration = _heat.getDuration();
        
        string _heatResult = _participantIds.Serialize(",");
        string _roundId = _heat.getUniversalRoundId();

        int _buzzerBeater = _heat.isBuzzerBeater() ? 1 : 0;
        int _roundHeatIndex = _heat.getIndexInRound();
        BSEventMgtAction_round _round = _heat.getRound();
        int _roundNbHeats = _round.getNbHeats();
        int _roundDepth = _round.getRoundDepth();
        string _roundSubEvent = _round.getSubEvent();
        string _roundRealId = _round.getId();
        // The counter is zero-based and grows only for participants that produce a record, so a
        // skipped participant does not take a rank. The record stores _rank + 1.
        int _rank = 0;
        for (int _p = 0; _p < _participants.Count; _p++)
        {
            // note. if there is no judging, we don't add the data for this user!!
            BSEventMgtHeatParticipant _participant = _participants[_p];
            if (_participant != null && !string.IsNullOrEmpty(_participant.getUserId()) && !_participant.isJudgingEmpty())
            {
                int _realAdvance = -1;
                // The zero-based rank is compared with the advance value. With _advance 1, ranks 0
                // and 1 give 1 (advance) and rank 2 gives 0.
                if (_advance >= 0)
                {
                    _realAdvance = _rank > _advance ? 0 : 1;
                }

                // results
                BSDataLog_heatResult _dataHeatResult = new BSDataLog_heatResult(this, _time, _participant.getUserId(), _roundId);
                _dataHeatResult.setData(_rank + 1, _realAdvance, _participant, _duration, _buzzerBeater, _heatResult, _roundHeatIndex, _roundNbHeats, _roundDepth, _roundSubEvent, _roundRealId);
                __log.Add(_dataHeatResult);

                // Only validated runs from the non-null run list become wave records. They are
                // added right after the participant's heat record, so the log keeps each
                // participant's records together.
                List<BSEventMgtHeatRun> _runs = _participant.getJudging().getRuns(_notNull: true);
                for(int _r = 0; _r < _runs.Count; _r++)
                {
                    if (_runs[_r].isValidated())
                    {
                        BSDataLog_waveResult _dataWaveResult = new BSDataLog_waveResult(this, _time, _participant.getUserId(), _roundId);
                        _dataWaveResult.setData(_runs[_r], _roundHeatIndex, _roundNbHeats, _roundDepth, _roundSubEvent, _roundRealId);
                        __log.Add(_dataWaveResult);
                    }
                }
                
                _rank++;
            }
        } 
    }
    #endregion FUNCTIONS
}
