/// <summary>
/// Constants of the scoring screens that no other class holds: which of a participant's heats is
/// the fully scored one, the two ranks of a head-to-head heat and the numbered sounds played at a
/// heat's start and end.
/// </summary>
public static class BSEventMgt
{
	/// <summary>
	/// Position from the end of a participant's heats (getLastHeat): 1 is the last one.
	/// </summary>
	public const int STATUS_HEAT_FULLY_SCORED = 1;

	public const int RANK_1 = 1;
	public const int RANK_2 = 2;

	/// <summary>
	/// Horn at a heat's start; the next number is the horn at its end.
	/// </summary>
	public const int SOUND_DEF_START = 0;
}
