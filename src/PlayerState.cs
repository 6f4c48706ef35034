/// <summary>
/// Lists the eight states a player can be in, from HANGING to KISSING.
/// </summary>
public enum PlayerState
{
	HANGING,
	ANGLING,
	JUMPING,
	ATTACHING,
	DYING,
	SWORDING,
	WINNING,
	KISSING
}
