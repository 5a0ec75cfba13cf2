/*
 * Workout variant of the ranking heat item. It names its participant row prefab, keeps its data
 * type in the app cache through the workout getters and setters, and localizes type names with the
 * common_workout_data_ key prefix.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSListItem_heat_workout : BSListItem_heat_ranking
{
	public const string PREFAB_NAME = "list_item_heat_workout";
	
	protected override string getHeatParticipantPrefab(){ return "list_item_heat_participant_workout_ranking"; }

	//Override From BSListItem_heat_ranking
	protected override List<string> getAvailableDataTypes(){ return BSEventMgtScoringRules_workout.DATA_TYPES; }
	protected override string getDefaultDataType(){ return BSApp.Instance.cache_getWorkoutDataType(); }
	protected override void saveDefaultDataType(string _dataType){ BSApp.Instance.cache_setWorkoutDataType(_dataType); }
	protected override string getDataTypeName(string _dataType){ return ISLocalization.Localize("common_workout_data_"+_dataType, ""); }

	protected override void setParticipantItem(BSEventMgtHeatParticipant _participant, BSListItem_heat_participant _script)
	{
		base.setParticipantItem(_participant, _script);

		// Rows that are not BSListItem_heat_participant_workout_ranking get neither the data-type
		// callback nor the current type.
		BSListItem_heat_participant_workout_ranking w = (_script as BSListItem_heat_participant_workout_ranking);
		if(w!=null)
		{
			w.setOnBtnDataTypeCallback( onBtnDataType );
			w.setDataType(__dataType);
		}
	}
}
