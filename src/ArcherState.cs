/// <summary>
/// Lists the states an archer passes through, from HIDING to FINISHED.
/// </summary>
enum ArcherState
{
	HIDING,
	EMERGING,
	AIMING,
	RELOADING,
	FINISHED
}
