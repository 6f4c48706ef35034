/// <summary>
/// Names gamepad face buttons, back, d-pad, bumpers, triggers and start, plus _NOTHING.
/// </summary>
public enum GamePadButtons
{
	A,
	B,
	X,
	Y,
	BACK,
	DPAD_UP,
	DPAD_DOWN,
	DPAD_LEFT,
	DPAD_RIGHT,
	BUMPER_RIGHT,
	BUMPER_LEFT,
	TRIGGER_RIGHT,
	TRIGGER_LEFT,
	START,
	_NOTHING
}
