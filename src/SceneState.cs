/// <summary>
/// Scene transitions run in this order, from FADING_IN to FINISHED.
/// </summary>
enum SceneState
{
	FADING_IN,
	IDLE,
	FADING_OUT,
	FINISHED
}
