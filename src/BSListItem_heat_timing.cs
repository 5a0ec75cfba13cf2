using UnityEngine;
using System.Collections.Generic;

public class BSListItem_heat_timing : BSListItem_heat_ranking
{
	public const string PREFAB_NAME = "list_item_heat_timing";

	protected override string getHeatParticipantPrefab(){ return "list_item_heat_participant_timing"; }

	protected override void setParticipantItem(BSEventMgtHeatParticipant _participant, BSListItem_heat_participant _script)
	{
		base.setParticipantItem(_participant, _script);

		//Set RaceParticipant, can be null (if not the same category or not competing)
		setRaceParticipant(_participant, _script);
	}

	/// <summary>
	/// Links a heat row to its race timing result; raceParticipant stays null for riders not in
	/// that race.
	/// </summary>
	protected void setRaceParticipant(BSEventMgtHeatParticipant _participant, BSListItem_heat_participant _script)
	{
		//Find Race Result(see below)
		BSRaceParticipant raceParticipant = __item.getTiming().findRaceParticipant(_participant.getParticipant3rdPartyId()); 

		//... but if both the race && heat are done/forced, there is nothing more to compute: we just show heat results ("bib" will come from 'raceParticipant' result if Race is done!)
		if(_participant.isForcedRank() && raceParticipant!=null)
		{
			// A forced heat rank overrides the timing rank, so the row shows the heat result.
			raceParticipant.setRank(_participant.getRank());


		}
		

		((_script as BSListItem_heat_participant_timing)).setRaceParticipant(raceParticipant, onBtnDataType);
		// The data type is applied after the race participant is set, so the row can render that
		// type.
		_script.setDataType(__dataType);
	}

	protected override void refreshParticipants(bool _heatFinished, bool _heatForced)
	{
		for(int i=0; i<__participantWidgets.Count; i++)
		{
			//Not sure it is needed, since current widgets exist even after a refresh
			//e.g BSListItem_heat_participantRace DOES NOT call StopAllCoroutine/Destroy when Heat ends ...
			if(!(__participantWidgets[i] as BSListItem_heat_participant_timing).isRaceParticipantSet())
			{
				// Rows whose race result was not found yet are retried on each refresh, since
				// timing can arrive later.
				setRaceParticipant(__participantWidgets[i].getItem() as BSEventMgtHeatParticipant, __participantWidgets[i]);
			}

			__participantWidgets[i].refresh(true, _heatFinished, _heatForced);
		}
	}

	//Override From BSListItem_heat_ranking
	protected override List<string> getAvailableDataTypes(){ return BSRaceParticipant.DATA_TYPES; }
	/// <summary>
	/// Timing and workout lists cache their data type separately.
	/// </summary>
	protected override string getDefaultDataType(){ return BSApp.Instance.cache_getRaceDataType(); }
	protected override void saveDefaultDataType(string _dataType){ BSApp.Instance.cache_setRaceDataType(_dataType); }
	protected override string getDataTypeName(string _dataType){ return ISLocalization.Localize("common_race_data_"+_dataType); }
}
