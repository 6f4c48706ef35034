/// <summary>
/// Records one player snapshot: position, velocity, state, flip flag and time.
/// </summary>
public struct GhostPlayerInfo
{
	public float PosX;
	public float PosY;
	public float VelX;
	public float VelY;
	
	public PlayerState state;
	public bool flip;
	
	public double time;
}
