/// <summary>
/// Lists the four states of a grip, from IDLE to INACTIVE.
/// </summary>
enum GripState
{
	IDLE,
	FLASHING,
	CRUMBLING,
	INACTIVE
}
