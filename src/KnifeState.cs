/// <summary>
/// Lists the five states of a knife, from WAITING to FINISHED.
/// </summary>
enum KnifeState
{
	WAITING,
	SPRUNG,
	FLYING,
	HAYWIRE,
	FINISHED
}
