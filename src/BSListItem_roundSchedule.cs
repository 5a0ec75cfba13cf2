/*
 * Schedule version of the round row that adds the total duration and the heat and participant
 * counts. base.setItem stores __item and calls the overridden initName, so the name is set with
 * BuildStrName before the duration and info. The two static builders are also used by
 * BSListItem_roundScheduleItem.
 */
using UnityEngine;

public class BSListItem_roundSchedule : BSListItem_round
{
	public const string 			PREFAB_NAME = "list_item_round_schedule";

	public BSText					m_duration = null;
	public BSText					m_heat = null;

	public override void setItem<T>(T _object)
	{
		base.setItem<T> (_object);
		
		m_duration.setText(ISString.FormatTimeFromMinutes(__item.getTotalDuration()), false); 
		m_heat.setText(BuildStrInfo(__item), false); 
	}

	protected override void initName()
	{
		m_name.setText(BuildStrName(__item), false);
	}

	public static string BuildStrInfo(BSEventMgtAction_round _round)
	{
		int				heats = _round.getNbHeats();
		int				players = _round.getNbPlayers();

		// Singular keys are used for counts of 1 or less, plural keys above that. For example, 3
		// heats and 1 player give the plural heat key with 3 and the singular participant key with
		// 1, joined by ", ".
		return ISLocalization.LocalizeAndReplace(heats > 1 ? "event_schedule_round_info_nb_heats" : "event_schedule_round_info_nb_heat", heats, "%v") + ", "
			+ ISLocalization.LocalizeAndReplace(players > 1 ? "event_schedule_round_info_nb_participants" : "event_schedule_round_info_nb_participant", players, "%v");
	}

	public static string BuildStrName(BSEventMgtAction_round _round)
	{
		// The round's event id is used as the division id for the name lookup.
		string				tourDiv = _round.getEventId();
		return BSApp.Instance.getDivisionName(tourDiv) + " - " + _round.getRoundName();
	}
}
