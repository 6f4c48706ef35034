/// <summary>
/// Lists the three states of an arrow: flying, haywire, finished.
/// </summary>
enum ArrowState
{
	FLYING,
	HAYWIRE,
	FINISHED
}
