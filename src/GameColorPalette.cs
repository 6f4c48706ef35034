/// <summary>
/// Lists three color palettes the game can be drawn with.
/// </summary>
public enum GameColorPalette
{
	WHITE,
	BLACK,
	SOLDETIX
}
