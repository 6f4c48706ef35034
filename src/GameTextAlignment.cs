/// <summary>
/// Lists left, center and right alignment for game text.
/// </summary>
enum GameTextAlignment
{
	LEFT,
	CENTER,
	RIGHT
}
