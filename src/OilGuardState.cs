/// <summary>
/// Lists the three states of an oil guard: idle, pouring, finished.
/// </summary>
enum OilGuardState
{
	IDLE,
	POURING,
	FINISHED
}
