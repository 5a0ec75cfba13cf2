/*
 * Exports a finished heat as a JSON string with three parts: an info block with ids and a UTC end
 * date, one entry per heat participant, and one lineup entry per player in each participant's
 * final lineup. Participant and player entries both embed a datalog produced by BSStatsGenerator
 * and flattened with ISString.Serialize, with their runs added under "runs". The input level comes
 * from the bvaldador scoring when present and is 0 otherwise, and it is passed to every stats
 * generation call.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class BSStatsDataLogBuilder
{
	public static string ExportDataLog(BSEventMgtHeat _heat)
	{
		return BuildDataLog(_heat).ToString();
	}

	protected static JSONObject BuildDataLog(BSEventMgtHeat _heat)
	{
		JSONObject pContent = new JSONObject();

		JSONObject pInfo = new JSONObject();
		pInfo.AddField("id", _heat.getId());
		pInfo.AddField("id_division", _heat.getDivisionId());
		pInfo.AddField("id_round", _heat.getRoundId());
		pInfo.AddField("index_round", _heat.getIndexInRound());
		// The end date is the current UTC time at export, not a time stored on the heat.
		pInfo.AddField("date_end", ISString.UtcNowToString(true, true, false));
		pContent.AddField("info", pInfo);
		// The same list and indices feed both loops, so index i refers to the same participant in
		// the participants and lineup sections.
		List<BSEventMgtHeatParticipant> pParticipants = _heat.getParticipants(true);
        BSApp.Sport sport = _heat.getSport();

        int inputLevel = 0;
        if (_heat.isBvaldador())
            inputLevel = _heat.getBvaldador().getInputLevel();

        JSONObject pParticipantsArr = new JSONObject(JSONObject.Type.ARRAY);
		for (int i = 0; i < pParticipants.Count; i++)
		{
			JSONObject pParticipant = BuildDataLogForParticipant(sport, i, pParticipants, inputLevel);
			pParticipantsArr.Add(pParticipant);
		}
		pContent.AddField("participants", pParticipantsArr);

		JSONObject pLineup = new JSONObject(JSONObject.Type.ARRAY);
		for (int i = 0; i < pParticipants.Count; i++)
		{
			// The flag is true here, as in GetTeamIndividualStats where values are looked up per
			// player; participant entries use false.
			Dictionary<string, float> pDataLog = BSStatsGenerator.GenerateStats(sport, i, pParticipants, true, inputLevel);
			List<BSUserRoster> pPlayers = BSPlayConfiguration.BuildFinalLineup(pParticipants[i].getRoster(), pParticipants[i].getLineup(), "all");
			for (int j = 0; j < pPlayers.Count; j++)
			{
				List<string> pRuns = pParticipants[i].getAllRuns(pPlayers[j].getIdUser());
				JSONObject pPlayerJ = BuildDataLogForParticipantRoster(pPlayers[j], _heat.getId(), pParticipants[i].getId(), pDataLog, pRuns);
				pLineup.Add(pPlayerJ);
			}
		}
		pContent.AddField("lineup", pLineup);

		return pContent;
	}

	protected static JSONObject BuildDataLogForParticipant(BSApp.Sport _sport, int _index, List<BSEventMgtHeatParticipant> _participants, int _inputLevel)
	{
		JSONObject pContent = new JSONObject();

		BSEventMgtHeatParticipant pParticipant = _participants[_index];

		pContent.AddField("id", pParticipant.getId());
		pContent.AddField("id_heat", pParticipant.getHeatId());
		pContent.AddField("index_heat", pParticipant.getIndexInHeat());
		pContent.AddField("id_eventparticipant", pParticipant.getParticipantId());
		pContent.AddField("rank", pParticipant.getRank());
		pContent.AddField("score", pParticipant.getScoreStr());

		Dictionary<string, string> pDataLog = BSStatsGenerator.GenerateStatsToString(_sport, _index, _participants, false, _inputLevel);
		// A rank produced by the generator takes precedence; the participant's own rank is added
		// only when the key is missing.
		if (!pDataLog.ContainsKey("rank"))
			pDataLog.Add("rank", pParticipant.getRank().ToString());

		List<string> pRuns = pParticipant.getAllRuns();
		// Dictionary.Add throws if the generated datalog already holds a "runs" key, so the
		// generator must not produce that key.
		pDataLog.Add("runs", ISString.Serialize(pRuns, "|"));
		pContent.AddField("datalog", ISString.Serialize(pDataLog, ']', '['));

		return pContent;
	}

	protected static JSONObject BuildDataLogForParticipantRoster(BSUserRoster _roster, string _idHeat, string _idHeatParticipant, Dictionary<string, float> _dataLog, List<string> _runs)
	{
		JSONObject pContent = new JSONObject();
		// A fresh GUID is made on each export, so exporting the same heat twice gives different
		// player entry ids.
		pContent.AddField("id", System.Guid.NewGuid().ToString());
		pContent.AddField("id_heat", _idHeat);
		pContent.AddField("id_heatparticipant", _idHeatParticipant);
		pContent.AddField("id_user", _roster.getIdUser());
		pContent.AddField("number", _roster.getNumber());
		pContent.AddField("position", _roster.getPosition());
		pContent.AddField("game_status", _roster.getGameStatus());

		// Only this player's part of the heat-wide datalog is kept, and the runs are added after
		// that filtering.
		Dictionary<string, string> pDataLog = BSUserRoster.FilterDataLog(_dataLog, _roster.getIdUser());
		pDataLog.Add("runs", ISString.Serialize(_runs, "|"));
		pContent.AddField("datalog", ISString.Serialize(pDataLog, ']', '['));

		return pContent;
	}
}
