/// <summary>
/// Lists the kinds of grip a tower can have, plus _NOTHING.
/// </summary>
enum GripType
{
	BANNER_TORN_1,
	BANNER_TORN_2,
	BANNER_1,
	BANNER_2,
	BEAM,
	BRICK,
	GARGOYLE,
	HOLE_1,
	HOLE_2,
	LEDGE,
	TREE_1,
	TREE_2,
	TREE_3,
	VINES_1,
	VINES_2,
	VINES_3,
	WINDOW_1,
	WINDOW_2,
	WOOD,
	_NOTHING
}
