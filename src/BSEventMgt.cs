/// <summary>
/// Constants shared by the scoring screens: heat statuses (the STATUS_ codes of BSEventMgtHeat,
/// under the names the screens use), ranks, judging types (the TYPE_ codes of
/// BSEventMgtScoringRules_judging) and the numbered sounds played at a heat's start and end.
/// </summary>
public static class BSEventMgt
{
	public const int STATUS_READY = BSEventMgtHeat.STATUS_READY;
	public const int STATUS_RUNNING = BSEventMgtHeat.STATUS_RUNNING;
	public const int STATUS_PAUSED = BSEventMgtHeat.STATUS_PAUSED;
	public const int STATUS_TIMER_OVER = BSEventMgtHeat.STATUS_TIMER_OVER;
	public const int STATUS_RESULT_PENDING = BSEventMgtHeat.STATUS_FINISHED_PENDING;
	public const int STATUS_FINISHED = BSEventMgtHeat.STATUS_FINISHED;

	// A heat's status as the head judge's manage menu reads it.
	public const int STATUS_HEAT_ACTIVE = BSEventMgtHeat.STATUS_READY;
	public const int STATUS_HEAT_RUNNING = BSEventMgtHeat.STATUS_RUNNING;
	public const int STATUS_HEAT_PAUSED = BSEventMgtHeat.STATUS_PAUSED;
	public const int STATUS_HEAT_FINISHED_FROM_TIMER = BSEventMgtHeat.STATUS_TIMER_OVER;
	public const int STATUS_HEAT_FINISHED_FROM_RUNS = BSEventMgtHeat.STATUS_FINISHED_PENDING;
	public const int STATUS_HEAT_DONE = BSEventMgtHeat.STATUS_FINISHED;

	/// <summary>
	/// Position from the end of a participant's heats (getLastHeat): 1 is the last one.
	/// </summary>
	public const int STATUS_HEAT_FULLY_SCORED = 1;

	public const int RANK_1 = 1;
	public const int RANK_2 = 2;

	/// <summary>
	/// Waves scored by the judges and tabulated by the head judge.
	/// </summary>
	public const int JUDGING_TYPE_STANDARD = BSEventMgtScoringRules_judging.TYPE_OVERALL;

	/// <summary>
	/// Tricks with points: the run's score is its tricks' total, with no judge score to enter.
	/// </summary>
	public const int JUDGING_TYPE_OVERALL_NO_HEAT_TOTAL = BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL_PTS;

	/// <summary>
	/// Horn at a heat's start; the next number is the horn at its end.
	/// </summary>
	public const int SOUND_DEF_START = 0;
}
