/// <summary>
/// Lists gem, metal and jewelry treasure kinds, a skull, and a final _NOTHING value.
/// </summary>
enum TreasureType
{
	AMETHYST,
	GARNET,
	BLOODSTONE,
	TURQUOISE,
	EMERALD,
	AGATE,
	RUBY,
	SARDONYX,
	SAPPHIRE,
	OPAL,
	TOPAZ,
	DIAMOND,
	NICKEL,
	COPPER,
	SILVER,
	GOLD,
	PLATINUM,
	COIN,
	RING,
	BRACELET,
	BROACH,
	NECKLACE,
	SCEPTER,
	CROWN,
	SKULL,
	_NOTHING
}
