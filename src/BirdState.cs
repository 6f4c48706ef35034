/// <summary>
/// Lists the three states of a bird: flying, spiraling, dead.
/// </summary>
enum BirdState
{
	FLYING,
	SPIRALING,
	DEAD
}
