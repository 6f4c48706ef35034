/// <summary>
/// Lists the two states of the whip: visible, hidden.
/// </summary>
enum WhipState
{
	VISIBLE,
	HIDDEN
}
