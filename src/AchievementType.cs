/// <summary>
/// Lists the twelve achievements a player can earn.
/// </summary>
enum AchievementType
{
	THIEF_OF_HEARTS,
	SPOILS_TO_SPARE,
	BOAST,
	FORTUNES_FOOL,
	ONCE_UPON_A_CRIME,
	UNTO_THE_LADDER,
	ALAS_POOR_YORICK,
	SUFFER_THE_SLINGS,
	GHOST_RACE_WINNER,
	A_BIGGER_MOTE,
	UNCONSIDERED_TRIFLES,
	A_DAY_IN_THE_LIFE
}
