/// <summary>
/// Lists vertical and horizontal button layouts, plus a _NOTHING value.
/// </summary>
public enum ButtonLayout
{
	VERTICAL,
	HORIZONTAL,
	_NOTHING
}
