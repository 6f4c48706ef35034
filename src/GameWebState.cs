/// <summary>
/// Lists IDLE, RETRIEVING, FINISHED and one further state for a web operation.
/// </summary>
enum GameWebState
{
	IDLE,
	RETRIEVING,
	FINISHED,
	CRYING_LIKE_IT_DROPPED_ITS_ICE_CREAM
}
