/*
 * Builds chart data for live heat statistics and per-player stat tables. GetStats picks one
 * analyzer from the Stats value and the heat's scoring mode. Each analyzer fills a chart object
 * (radar, rival list or line) and hands it to the caller through ISEventProcessor.QueueEvent
 * rather than invoking the callback directly. The presentation and rivalry charts first fetch
 * heat_result records for the participants through GetStatsHeatResultForParticipants and build the
 * chart inside the response callback. The waves, timing-gap and VS charts are computed from heat
 * data already in memory, and GetStatsColumns defines the stat rows that GetTeamIndividualStats
 * evaluates per player.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

public class BSStatsAnalyzer
{
	public enum Stats
	{
		Waves,
		Presentation,
		Rivalry,
		TimingGap,
		VS
	}

	//------------------------------------------------------------------------------------------------
	// Anlayzers
	//------------------------------------------------------------------------------------------------

	protected static void GetStatsHeatResultForParticipants(BSEventMgtHeatMgrScoring _scoring, Action<BSDataRequestResponse> _callback, string _filterTime = "all", string _filterLocation = "all")
	{
		// The response's stats entries are read back by position and matched in order to the
		// participants that are not empty, so this id list and the participant list must agree in
		// order.
		List<string> pUserIds = _scoring.getParticipantUserIds();

		string sport = BSApp.Instance.getDivisionSport(_scoring.getDivisionId()).ToString();
		string type = BSDataLog.DataType.heat_result.ToString();
		string filter_time = _filterTime;
		// The datalog key and datalog filters are fixed to "all"; only the time and location
		// filters come from the caller.
		string filter_datalog_key = "all";
		string filter_datalog = "all";
		string filter_location = _filterLocation;

		BSDataRequest request = BSDataRequest.CreateStatsMulti(pUserIds, sport, type, filter_time, filter_datalog_key, filter_datalog, filter_location);
		BSApp.Instance.processDataRequest(request, _callback);
	}

	public static void GetStats(BSEventMgtHeat _heat, Stats _type, Action<BSStatsChartData> _callback, string _filterTime = "all", string _filterLocation = "all")
	{
		// Each branch also needs the heat in the matching scoring mode: asking for Waves on a
		// timing heat matches no branch, and the callback is then never queued.
		if (_type == Stats.Waves && _heat.isJudging())
			GetStats_waves(_heat.getJudging(), _callback);

		if (_type == Stats.Presentation && _heat.isJudging())
			GetStats_presentation(_heat.getJudging(), _callback, _filterTime, _filterLocation);

		if (_type == Stats.Rivalry && _heat.isJudging())
			GetStats_rivalry(_heat.getJudging(), _callback, _filterTime, _filterLocation);

		if (_type == Stats.TimingGap && _heat.isTiming())
			GetStats_timingGap(_heat.getTiming(), _callback);

		if (_type == Stats.VS && _heat.isBvaldador())
			GetStats_VS(_heat.getBvaldador(), _callback);
	}

	protected static void GetStats_presentation(BSEventMgtHeatMgrScoring_judging _scoring, Action<BSStatsChartData> _callback, string _filterTime = "all", string _filterLocation = "all")
	{
		//Get the results
		GetStatsHeatResultForParticipants(_scoring, (_response) =>
		{
			// Styles are indexed by participant slot i, not by the response counter, so the array
			// needs an entry for every slot, empty ones included.
			BSStatUIChartMaterialConfiguration.Style[] styles = _scoring.getStylesFromRashguard();
			BSStatsChartData_radar data = new BSStatsChartData_radar(BSStatUIChartMaterialConfiguration.Style.green);

			// cpt counts only non-empty participants and indexes the response entries, so empty
			// slots are skipped without shifting the match; slots A, empty, C read response
			// entries 0 and 1.
			int cpt = 0;
			List<BSEventMgtHeatParticipant> participants = _scoring.getParticipants();
			data.setLabels("stats_live_heat_presentation_nb_heats", "stats_live_heat_presentation_heat_wins", "stats_live_heat_presentation_nb_advanced", "stats_live_heat_presentation_nb_advanced_ok");
			for (int i = 0; i < participants.Count; i++)
			{
				if (participants[i] != null && !participants[i].isUserEmpty())
				{
					int valueNbHeat = 0;
					int valueSum = 0;
					int valueNbAdvanced = 0;
					int valueSumAdvanced = 0;
					BSStatsData responseData = _response.getStatsDataAt(cpt);
					// When the response has no entry, or the entry is not a heat result, the
					// participant still gets a series of four zeros, so every non-empty
					// participant appears on the chart.
					if (responseData != null)
					{
						BSStatsData_heatResult responseDataHeatResult = responseData.getContentHeatResult();
						if (responseDataHeatResult != null)
						{
							// Values follow the setLabels order: heats counted ("sum"), heats won
							// ("sum_rank_1"), then advance_total and advance_sum.
							valueNbHeat = responseDataHeatResult.getSum();
							valueSum = responseDataHeatResult.getSumRank(1);
							valueNbAdvanced = responseDataHeatResult.getAdvanceTotal();
							valueSumAdvanced = responseDataHeatResult.getAdvanceSum();
						}
					}
					data.addValues(participants[i].getUserId(), styles[i], valueNbHeat, valueSum, valueNbAdvanced, valueSumAdvanced);
					cpt++;
				}
			}
			
			ISEventProcessor.QueueEvent<BSStatsChartData>(_callback, data);
		}, _filterTime, _filterLocation);
	}

	protected static void GetStats_rivalry(BSEventMgtHeatMgrScoring_judging _scoring, Action<BSStatsChartData> _callback, string _filterTime = "all", string _filterLocation = "all")
	{
		//Get the results
		GetStatsHeatResultForParticipants(_scoring, (_response) =>
		{
			BSStatUIChartMaterialConfiguration.Style[] styles = _scoring.getStylesFromRashguard();
			BSStatsChartData_rivalMulti data = new BSStatsChartData_rivalMulti(BSStatUIChartMaterialConfiguration.Style.green);

			int cpt = 0;

			List<BSEventMgtHeatParticipant> participants = _scoring.getParticipants();
			// The outer loop stops one short of the end because each pair is built only with j >
			// i; with A, B and C present this yields A-B, A-C and B-C, and only the response
			// entries of A and B are read.
			for (int i = 0; i < participants.Count - 1; i++)
			{
				if (participants[i] != null && !participants[i].isUserEmpty())
				{
					// The counter advances once per non-empty outer participant, before the inner
					// loop, so entry k belongs to the k-th non-empty participant.
					BSStatsData responseData = _response.getStatsDataAt(cpt++);
					BSStatsData_heatResult responseDataHeatResult = null;
					if (responseData != null)
						responseDataHeatResult = responseData.getContentHeatResult();
					for (int j = i + 1; j < participants.Count; j++)
					{
						if (participants[j] != null && !participants[j].isUserEmpty())
						{
							BSStatsDataHeatRival rivalry = null;
							// Without a heat result, a rival record with zero counts is created so
							// the pair still appears on the chart.
							if (responseDataHeatResult == null)
								rivalry = new BSStatsDataHeatRival(participants[j].getUserId());
							else
								rivalry = responseDataHeatResult.getRivalry(participants[j].getUserId());

							// getRivalry can return an instance from the heat result's cached
							// list, so the origin and styles are written onto that shared object.
							rivalry.setUserIdOrigin(participants[i].getUserId());
							rivalry.setStyles(styles[i], styles[j]);
							data.addRival(rivalry);
						}
					}
				}
			}

			ISEventProcessor.QueueEvent<BSStatsChartData>(_callback, data);
		}, _filterTime, _filterLocation);
	}

	protected static void GetStats_VS(BSEventMgtHeatMgrScoring_bvaldador _scoring, Action<BSStatsChartData> _callback)
	{
		BSApp.Sport sport = _scoring.getHeat().getSport();
		List<string[]> fields = BSStatsPageFactoryData.GetStatsMatchupInfo(sport);
		BSStatUIChartMaterialConfiguration.Style[] teamColors = new BSStatUIChartMaterialConfiguration.Style[] { BSStatUIChartMaterialConfiguration.Style.green, BSStatUIChartMaterialConfiguration.Style.red };

		BSStatsChartData_radar data = new BSStatsChartData_radar(BSStatUIChartMaterialConfiguration.Style.green);
		// GetStatsMatchupInfo must give four arrays: the labels, the stat fields and the two key
		// lists for percentage labels; any other count queues an empty chart.
		if (fields.Count != 4)
		{
			ISEventProcessor.QueueEvent<BSStatsChartData>(_callback, data);
			return;
		}
		data.setLabels(fields[0]);

		List<BSEventMgtHeatParticipant> pParticipants = _scoring.getParticipants();

		// Series are added only for a two-participant matchup, green for the first slot and red
		// for the second; a slot without bvaldador data is left out, but normalization still runs.
		if (pParticipants.Count == 2)
		{
			for (int i = 0; i < 2; i++)
			{
				if (pParticipants[i] != null && !pParticipants[i].isUserEmpty() && pParticipants[i].getBvaldaDor() != null)
				{
					AddStats_VS(ref data, sport, i, pParticipants, pParticipants[i].getUserId(), teamColors[i], fields[1], fields[2], fields[3]);
				}
			}
		}

		//Normalize to match all team and players statistics
		data.normalizeFromSumPerLabel();

		ISEventProcessor.QueueEvent<BSStatsChartData>(_callback, data);
	}

	protected static void GetStats_timingGap(BSEventMgtHeatMgrScoring_timing _scoring, Action<BSStatsChartData> _callback)
	{
		BSStatUIChartMaterialConfiguration.Style[] styles = BSStatUIChartMaterialConfiguration.GetAllStyles();
		BSStatsChartData_line data = new BSStatsChartData_line(BSStatUIChartMaterialConfiguration.Style.green);

		List<BSEventMgtHeatParticipant> pResult = _scoring.getHeat().getResult();
		// One line per result entry, capped at the number of styles; for example 10 results and 8
		// styles chart only the first 8.
		int nbData = (pResult.Count > styles.Length ? styles.Length : pResult.Count);

		// indexStart is 0, so chart line k matches result entry k.
		int indexStart = 0;
		int indexMax = indexStart + nbData;

		for (int i = indexStart; i < indexMax; i++)
		{
			string label = (pResult[i] == null ? "" : pResult[i].getUserId());
			data.addLine(label, styles[i - indexStart]);
		}

		// Laps are requested from 1 upward until getParticipantsLapsAt reports none, and each lap
		// found adds one x-axis label.
		int lap = 0;
		while(true)
		{
			bool hasLaps = false;
			List<BSRaceParticipantLap> pLaps = _scoring.getParticipantsLapsAt(lap + 1, pResult, ref hasLaps);
			if (hasLaps)
			{
				data.addLabel((lap + 1).ToString(), false);
				List<float> pLapsTime = new List<float>();
				// -1 marks both "no minimum yet" and "no lap time", so a participant with no
				// record for this lap gets no point.
				float min = -1;
				for (int i = 0; i < pLaps.Count; i++)
				{
					if (pLaps[i] != null)
					{
						float totalTime = pLaps[i].getTotalTime();
						pLapsTime.Add(totalTime);
						if (min == -1 || totalTime < min)
							min = totalTime;
					}
					else
						pLapsTime.Add(-1);
				}

				// pLapsTime is indexed by result position, so pLaps needs at least nbData entries
				// in result order.
				for (int i = indexStart; i < indexMax; i++)
				{
					if (pLapsTime[i] != -1)
					{
						// The gap is measured from the fastest total time and is zero or negative:
						// totals 60.0 and 61.5 plot as 0 and -1.5.
						float gap = min - pLapsTime[i];
						data.addValue(i - indexStart, gap);
					}
				}
			}
			else
				break;

			lap++;
		}

		ISEventProcessor.QueueEvent<BSStatsChartData>(_callback, data);
	}

	protected static void GetStats_waves(BSEventMgtHeatMgrScoring_judging _scoring, Action<BSStatsChartData> _callback)
	{
		BSStatUIChartMaterialConfiguration.Style[] styles = _scoring.getStylesFromRashguard();
		BSStatsChartData_radar data = new BSStatsChartData_radar(BSStatUIChartMaterialConfiguration.Style.green);

		List<BSEventMgtHeatParticipant> pParticipants = _scoring.getParticipants();
		data.setLabels("stats_live_heat_waves_total_points", "stats_live_heat_waves_nb_waves", "stats_live_heat_waves_best_score", "stats_live_heat_waves_average_score");
		for (int i = 0; i < pParticipants.Count; i++)
		{
			// Participants without judging data get no series; their style slot is skipped along
			// with them.
			if (pParticipants[i] != null && !pParticipants[i].isUserEmpty() && pParticipants[i].getJudging() != null)
			{
				BSEventMgtHeatParticipant_judging pJudging = pParticipants[i].getJudging();

				float totalPoints = pJudging.getTotalPoints();			//Total
				float nbWaves = pJudging.getNbRunsDone();				//Nb waves
				float best = pJudging.getBest();						//Best score
				float average = pJudging.getAverage();					//Average score

				data.addValues(pParticipants[i].getUserId(), styles[i], totalPoints, nbWaves, best, average);
			}
		}

		// One normalization value per label, in setLabels order: total points 20, waves -1, best
		// score 10, average 10.
		data.normalize(new float[] { 20, -1, 10, 10 });

		ISEventProcessor.QueueEvent<BSStatsChartData>(_callback, data);
	}

	public static List<List<string>> GetStatsColumns(BSApp.Sport _sport, bool _addWin = false, bool _addPtsAllowed = false)
	{
		// Each row holds four strings: the title, the operation, the key used by that operation,
		// and a fourth argument passed as-is to CalculateStat (empty for the rows added here).
		List<List<string>> playerStats = new List<List<string>>(); // (field, operation, key_calculation)

		// The order of the adds sets the column order: win/loss first, then points or goals
		// allowed, then the sport's sheet fields.
		if (_addWin)
			playerStats.Add(new List<string> { "stats_field_winloss", "custom", "rank", "" });

		if (_addPtsAllowed)
		{
			string pFieldName = BSSports.IsSportSoccer(_sport) ? "stats_field_goals_allowed" : "stats_field_pts_allowed";
			playerStats.Add(new List<string> { pFieldName, "single", "pts_allowed", "" });
		}

		playerStats.AddRange(BSStatsPageFactoryData.GetStatsSheetFields(_sport));

		return playerStats;
	}

	public static void GetTeamIndividualStats(BSApp.Sport _sport, int _index, List<BSEventMgtHeatParticipant> _participants, List<BSUserRoster> _players, ref List<string> _titles, ref List<List<string>> _scores, ref List<List<bool>> _isBest, int _inputLevel = 0)
	{
		// The rows are the sport's sheet fields only, without the win/loss or points-allowed rows.
		List<List<string>> pStatsTable = GetStatsColumns(_sport, false, false);
		// The datalog is generated once for participant _index; each player's value is then looked
		// up with a ":" + user id suffix.
		Dictionary<string, float> pDataLog = BSStatsGenerator.GenerateStats(_sport, _index, _participants, true, _inputLevel);

		//Construct the stats column for the participants
		_titles.Clear();
		// The output lists are rebuilt from scratch: one entry per stat row, each holding one
		// value per player.
		_scores.Clear();
		_isBest.Clear();

		for (int i = 0; i < pStatsTable.Count; i++)
		{
			_titles.Add(pStatsTable[i][0]);

			_scores.Add(new List<string>());
			_isBest.Add(new List<bool>());
			float best = -1;
			int idxBest = -1;

			for (int j = 0; j < _players.Count; j++)
			{
				string scoreStr = ""; float score = -1;
				BSStatsGenerator.CalculateStat(pDataLog, pStatsTable[i][1], pStatsTable[i][2], pStatsTable[i][3], ref scoreStr, ref score, ":" + _players[j].getIdUser());
				_scores[i].Add(scoreStr);
				_isBest[i].Add(false);

				// A best score must be positive and strictly greater than earlier ones, so ties
				// keep the first player and a row of zeros marks nobody; scores 3, 5, 5 flag the
				// second player.
				if (score > 0 && score > best)
				{
					best = score;
					idxBest = j;
				}
			}

			if (idxBest >= 0)
				_isBest[i][idxBest] = true;
		}
	}

	//------------------------------------------------------------------------------------------------
	// Tools
	//------------------------------------------------------------------------------------------------
	protected static void AddStats_VS(ref BSStatsChartData_radar _data, BSApp.Sport _sport, int _index, List<BSEventMgtHeatParticipant> _participants, string _userId, BSStatUIChartMaterialConfiguration.Style _style, string[] _fields, string[] _percent1, string[] _percent2, int _inputLevel = 0)
	{
		Dictionary<string, float> pDataLog = BSStatsGenerator.GenerateStats(_sport, _index, _participants, false, _inputLevel);

		// One value per field, in field order, matching the radar labels set from the first
		// matchup array.
		List<float> values = new List<float>();
		for (int i = 0; i < _fields.Length; i++)
			values.Add(BSStatsGenerator.GetStat(pDataLog, _fields[i]));

		_data.addValues(_userId, _style, values);

		// Percentage labels are added only when both key lists are non-empty and equally long; a
		// pair with an empty key gives "" so the labels stay aligned with the values.
		if (_percent1.Length > 0 && _percent1.Length == _percent2.Length)
		{
			List<string> labels = new List<string>();
			for (int i = 0; i < _percent1.Length; i++)
			{
				if (_percent1[i] != "" && _percent2[i] != "")
					labels.Add(BSStatsGenerator.GetPercentage(pDataLog, _percent1[i], _percent2[i]));
				else
					labels.Add("");
			}
			_data.addValuesLbl(labels);
		}
	}

	public static BSStatUIChartMaterialConfiguration.Style StyleFromColor(string _color)
	{
		Array possibleValues = Enum.GetValues(typeof(BSStatUIChartMaterialConfiguration.Style));
		// Returns the first style, in enum declaration order, whose name occurs anywhere in
		// _color, so "team_red" gives red unless an earlier style name is also contained; no match
		// gives black, and a null _color throws.
		for (int i = 0; i < possibleValues.Length; i++)
			if (_color.Contains(possibleValues.GetValue(i).ToString()))
				return (BSStatUIChartMaterialConfiguration.Style)possibleValues.GetValue(i);

		return BSStatUIChartMaterialConfiguration.Style.black;
	}


}
