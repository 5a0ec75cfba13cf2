/*
 * Records one participant's result for a whole event. The constructor adds event, event division,
 * spot and wave direction from the logger to the base fields. setData fills rank, prize money,
 * participant count, round and flawless. exportToJSON appends all of these as strings after the
 * base fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BSDataLog_eventResult : BSDataLog 
{
    protected string __eventId = "";
    protected string __eventDivisionId = "";
    protected int __spotId = 0;
    protected int __waveDirection = 0;


    /// <summary>
    /// The -1 values mark rank, participant count and prize money that setData has not yet filled.
    /// </summary>
    protected int __rank = -1;
    protected int __nbParticipants = -1;
    protected string __roundId = "";
    protected int __prizeMoney = -1;
    protected int __flawless = 0;

    public BSDataLog_eventResult(BSDataLogger _logger, DateTime _tsReal, string _userId) : base(_logger, _tsReal, _userId)
    {
        __eventId = _logger.getEventId();
        __eventDivisionId = _logger.getEventDivisionId();
        __spotId = _logger.getSpotId();
        __waveDirection = _logger.getWaveDirection();
    }
    
    public void setData(int _nbParticipants, BSOrganizationEventParticipant _participant, int _flawless = 0)
    {
        // Takes rank, prize money and final-round id from the participant and passes them on to
        // the five-argument overload.
        setData(_participant.getRank(), _participant.getPrizeMoney(), _nbParticipants, _participant.getRankFinalRound(), _flawless);
    }

    public void setData(int _rank, int _prizeMoney, int _nbParticipants, string _roundId = "", int _flawless = 0)
    {

        __rank = _rank;
      
        __roundId = _roundId;
        __prizeMoney = _prizeMoney;
        __nbParticipants = _nbParticipants;
        // flawless is stored only for rank 1. For any other rank __flawless keeps its previous
        // value, which is 0 unless it was set earlier.
        if (__rank == 1)
        {
            __flawless = _flawless;
        }
    }

    public override DataType getType()
    {
        return DataType.event_result;
    }

    public override JSONObject exportToJSON()
    {
        JSONObject json = base.exportToJSON();

        json.AddField("event_id", __eventId);

        json.AddField("event_division_id", __eventDivisionId);
        json.AddField("spot_id", __spotId.ToString());
        json.AddField("wave_direction", __waveDirection.ToString());

        json.AddField("rank", __rank.ToString());
        json.AddField("round_id", __roundId);
        json.AddField("nb_participants", __nbParticipants.ToString());
        json.AddField("prize_money", __prizeMoney.ToString());
        json.AddField("flawless", __flawless.ToString());

        return json;
    }

}
