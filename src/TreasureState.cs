/// <summary>
/// Lists the three states of a treasure: idle, disappearing, finished.
/// </summary>
enum TreasureState
{
	IDLE,
	DISAPPEARING,
	FINISHED
}
