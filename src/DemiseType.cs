/// <summary>
/// Lists the six ways a player's demise can be recorded.
/// </summary>
enum DemiseType
{
	PLUMMETED,
	CHOPPED,
	KNIFED,
	SHOT,
	PECKED,
	BOILED
}
