/// <summary>
/// Lists the two states of a knife trap manager: idle, active.
/// </summary>
enum KnifeTrapManagerState
{
	IDLE,
	ACTIVE
}
