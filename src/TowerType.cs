/// <summary>
/// Lists the three tower types: infinite, ghost run, training.
/// </summary>
enum TowerType
{
	INFINITE,
	GHOST_RUN,
	TRAINING
}
