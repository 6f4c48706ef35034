/// <summary>
/// Lists the three states of a collapsible grip: idle, falling, finished.
/// </summary>
enum CollapsibleGripState
{
	IDLE,
	FALLING,
	FINISHED
}
