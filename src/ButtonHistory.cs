/// <summary>
/// Holds two flags, Down and LastDown, for one button's pressed state.
/// </summary>
public struct ButtonHistory
{
	public bool Down;
	public bool LastDown;
}
