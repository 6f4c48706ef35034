/// <summary>
/// Lists flock states WAITING and SPAWNING, with _NOTHING as the first value.
/// </summary>
enum FlockState
{
	_NOTHING,
	WAITING,
	SPAWNING
}
