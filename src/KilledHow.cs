/// <summary>
/// Lists causes of a player's death, with _NOTHING as the first value.
/// </summary>
enum KilledHow
{
	_NOTHING,
	FELL,
	AUTOPTERON,
	OIL,
	BIRD,
	KNIFE,
	ARCHER
}
