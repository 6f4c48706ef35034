/*
 * Polls the mouse, keyboard and gamepad once per Update into ButtonHistory slots. Each slot keeps
 * this step's Down and the previous step's LastDown, so Clicked and Released can report edges by
 * comparing the two. The mouse position and the left thumbstick keep a current and a last value in
 * the same way. bUsingGamepad records whether the gamepad or the mouse and keyboard was used most
 * recently. Initialize must run once before the first Update, because Update writes into the
 * arrays and vectors it creates.
 */
using UnityEngine;

public static class GameInput
{
	/// <summary>
	/// Update sets exactly 47 named keys (8 control keys, 26 letters, 10 digits, shift, backspace
	/// and period). Each GameKeyboardButtons value it uses must be below this count, or the index
	/// throws.
	/// </summary>
	public const int KEYBOARD_BUTTONS = 47;
	/// <summary>
	/// Matches the 14 slots Update fills: A, B, X, Y, back and start, four D-pad directions, two
	/// bumpers and two triggers.
	/// </summary>
	public const int GAMEPAD_BUTTONS = 14;
	public const float TRIGGER_SENSITIVITY = 0.5f;
	
	// Mouse
	public static GameVector v2MousePosition;
	/// <summary>
	/// Copied from v2MousePosition at the start of each Update so the movement check can compare
	/// the two.
	/// </summary>
	public static GameVector v2LastMousePosition;
	public static ButtonHistory bhMouseLeftButton;
	public static ButtonHistory bhMouseRightButton;
	
	// Keyboard
	public static ButtonHistory[] bhKeyboard;
	
	// Gamepad
	public static ButtonHistory[] bhGamePad;
	
	// Gamepad Thumbsticks
	public static GameVector v2ThumbstickLeft;
	/// <summary>
	/// Holds the previous step's stick reading, and any difference from the new reading switches to
	/// gamepad mode.
	/// </summary>
	public static GameVector v2LastThumbstickLeft;
	
	// Tilt
	public static GameVector v2Tilt;
	static GameVector v2TiltStart;
	
	// Use the gamepad instead of the mouse
	public static bool bUsingGamepad = false;
	
	// *********************************************************************************************
	// * Initialize
	// *********************************************************************************************
	public static void Initialize()
	{
		// Mouse
		v2MousePosition = new GameVector(0);
		v2LastMousePosition = new GameVector(0);
		
		// Keyboard
		bhKeyboard = new ButtonHistory[KEYBOARD_BUTTONS];
		
		// Gamepad
		bhGamePad = new ButtonHistory[GAMEPAD_BUTTONS];
		
		// Accelerometer
		v2Tilt = new GameVector(0);
		ResetTilt();
		
		// Thumbsticks
		v2ThumbstickLeft = new GameVector(0);
		v2LastThumbstickLeft = new GameVector(0);
	}
	
	// *********************************************************************************************
	// * Update
	// *********************************************************************************************
	public static void Update()
	{
		// Save mouse position
		v2LastMousePosition.fX = v2MousePosition.fX;
		v2LastMousePosition.fY = v2MousePosition.fY;
		v2MousePosition.fX = Input.mousePosition.x;
		// Unity measures the mouse from the bottom of the screen, and subtracting from
		// GameScreen.Height measures it from the top instead. With a height of 800, a raw y of 100
		// becomes 700.
		v2MousePosition.fY = GameScreen.Height - Input.mousePosition.y;
		// Any mouse movement, however small, switches away from gamepad mode, while an unmoved
		// mouse leaves the flag as it was.
		if(GameVector.Distance(ref v2MousePosition, ref v2LastMousePosition) != 0)
			bUsingGamepad = false;
		
		// Mouse buttons use GetMouseButton, which stays true while the button is held. Clicked
		// therefore fires once on the press step and Released once on the release step.
		bhMouseLeftButton.LastDown = bhMouseLeftButton.Down;
		bhMouseLeftButton.Down = Input.GetMouseButton(0);
		
		bhMouseRightButton.LastDown = bhMouseRightButton.Down;
		bhMouseRightButton.Down = Input.GetMouseButton(1);
		
		// Save keyboard states
		for(int i = 0; i < KEYBOARD_BUTTONS; i++)
			bhKeyboard[i].LastDown = bhKeyboard[i].Down;
		
		// GetKeyDown is true only in the Unity frame where the key went down, so these slots are
		// one-step pulses. Clicked fires on the press step and Released on the step after, whether
		// or not the key is still held. When Update runs twice in one frame, as GameCore does
		// after a slow step, the second pass sees Down and LastDown both true, so Clicked fires on
		// the first pass only.
		bhKeyboard[(int)GameKeyboardButtons.ARROW_DOWN].Down = Input.GetKeyDown(KeyCode.DownArrow);
		bhKeyboard[(int)GameKeyboardButtons.ARROW_LEFT].Down = Input.GetKeyDown(KeyCode.LeftArrow);
		bhKeyboard[(int)GameKeyboardButtons.ARROW_RIGHT].Down = Input.GetKeyDown(KeyCode.RightArrow);
		bhKeyboard[(int)GameKeyboardButtons.ARROW_UP].Down = Input.GetKeyDown(KeyCode.UpArrow);
		bhKeyboard[(int)GameKeyboardButtons.ENTER].Down = Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return);
		bhKeyboard[(int)GameKeyboardButtons.ESCAPE].Down = Input.GetKeyDown(KeyCode.Escape);
		bhKeyboard[(int)GameKeyboardButtons.SPACE].Down = Input.GetKeyDown(KeyCode.Space);
		bhKeyboard[(int)GameKeyboardButtons.TAB].Down = Input.GetKeyDown(KeyCode.Tab);
		
		bhKeyboard[(int)GameKeyboardButtons.A].Down = Input.GetKeyDown(KeyCode.A);
		bhKeyboard[(int)GameKeyboardButtons.B].Down = Input.GetKeyDown(KeyCode.B);
		bhKeyboard[(int)GameKeyboardButtons.C].Down = Input.GetKeyDown(KeyCode.C);
		bhKeyboard[(int)GameKeyboardButtons.D].Down = Input.GetKeyDown(KeyCode.D);
		bhKeyboard[(int)GameKeyboardButtons.E].Down = Input.GetKeyDown(KeyCode.E);
		bhKeyboard[(int)GameKeyboardButtons.F].Down = Input.GetKeyDown(KeyCode.F);
		bhKeyboard[(int)GameKeyboardButtons.G].Down = Input.GetKeyDown(KeyCode.G);
		bhKeyboard[(int)GameKeyboardButtons.H].Down = Input.GetKeyDown(KeyCode.H);
		bhKeyboard[(int)GameKeyboardButtons.I].Down = Input.GetKeyDown(KeyCode.I);
		bhKeyboard[(int)GameKeyboardButtons.J].Down = Input.GetKeyDown(KeyCode.J);
		bhKeyboard[(int)GameKeyboardButtons.K].Down = Input.GetKeyDown(KeyCode.K);
		bhKeyboard[(int)GameKeyboardButtons.L].Down = Input.GetKeyDown(KeyCode.L);
		bhKeyboard[(int)GameKeyboardButtons.M].Down = Input.GetKeyDown(KeyCode.M);
		bhKeyboard[(int)GameKeyboardButtons.N].Down = Input.GetKeyDown(KeyCode.N);
		bhKeyboard[(int)GameKeyboardButtons.O].Down = Input.GetKeyDown(KeyCode.O);
		bhKeyboard[(int)GameKeyboardButtons.P].Down = Input.GetKeyDown(KeyCode.P);
		bhKeyboard[(int)GameKeyboardButtons.Q].Down = Input.GetKeyDown(KeyCode.Q);
		bhKeyboard[(int)GameKeyboardButtons.R].Down = Input.GetKeyDown(KeyCode.R);
		bhKeyboard[(int)GameKeyboardButtons.S].Down = Input.GetKeyDown(KeyCode.S);
		bhKeyboard[(int)GameKeyboardButtons.T].Down = Input.GetKeyDown(KeyCode.T);
		bhKeyboard[(int)GameKeyboardButtons.U].Down = Input.GetKeyDown(KeyCode.U);
		bhKeyboard[(int)GameKeyboardButtons.V].Down = Input.GetKeyDown(KeyCode.V);
		bhKeyboard[(int)GameKeyboardButtons.W].Down = Input.GetKeyDown(KeyCode.W);
		bhKeyboard[(int)GameKeyboardButtons.X].Down = Input.GetKeyDown(KeyCode.X);
		bhKeyboard[(int)GameKeyboardButtons.Y].Down = Input.GetKeyDown(KeyCode.Y);
		bhKeyboard[(int)GameKeyboardButtons.Z].Down = Input.GetKeyDown(KeyCode.Z);
		
		bhKeyboard[(int)GameKeyboardButtons.NUM_0].Down = Input.GetKeyDown(KeyCode.Alpha0);
		bhKeyboard[(int)GameKeyboardButtons.NUM_1].Down = Input.GetKeyDown(KeyCode.Alpha1);
		bhKeyboard[(int)GameKeyboardButtons.NUM_2].Down = Input.GetKeyDown(KeyCode.Alpha2);
		bhKeyboard[(int)GameKeyboardButtons.NUM_3].Down = Input.GetKeyDown(KeyCode.Alpha3);
		bhKeyboard[(int)GameKeyboardButtons.NUM_4].Down = Input.GetKeyDown(KeyCode.Alpha4);
		bhKeyboard[(int)GameKeyboardButtons.NUM_5].Down = Input.GetKeyDown(KeyCode.Alpha5);
		bhKeyboard[(int)GameKeyboardButtons.NUM_6].Down = Input.GetKeyDown(KeyCode.Alpha6);
		bhKeyboard[(int)GameKeyboardButtons.NUM_7].Down = Input.GetKeyDown(KeyCode.Alpha7);
		bhKeyboard[(int)GameKeyboardButtons.NUM_8].Down = Input.GetKeyDown(KeyCode.Alpha8);
		bhKeyboard[(int)GameKeyboardButtons.NUM_9].Down = Input.GetKeyDown(KeyCode.Alpha9);
		
		// Shift uses GetKey instead, so its slot stays down while either shift key is held, and
		// its press and release edges follow the key.
		if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
			bhKeyboard[(int)GameKeyboardButtons.SHIFT].Down = true;
		else
			bhKeyboard[(int)GameKeyboardButtons.SHIFT].Down = false;
		
		bhKeyboard[(int)GameKeyboardButtons.BACKSPACE].Down = Input.GetKeyDown(KeyCode.Backspace);
		bhKeyboard[(int)GameKeyboardButtons.PERIOD].Down = Input.GetKeyDown(KeyCode.Period);
		
		// Runs after every key has been written, so any key down this step clears gamepad mode.
		for(int i = 0; i < KEYBOARD_BUTTONS; i++)
		{
			if(bhKeyboard[i].Down)
				bUsingGamepad = false;
		}
		
		// Save gamepad states
		for(int i = 0; i < GAMEPAD_BUTTONS; i++)
			bhGamePad[i].LastDown = bhGamePad[i].Down;
		
		// The named axes must exist in Unity's Input Manager, or GetAxis throws.
		bhGamePad[(int)GamePadButtons.A].Down = Input.GetKeyDown("joystick button 0");
		bhGamePad[(int)GamePadButtons.B].Down = Input.GetKeyDown("joystick button 1");
		bhGamePad[(int)GamePadButtons.X].Down = Input.GetKeyDown("joystick button 2");
		bhGamePad[(int)GamePadButtons.Y].Down = Input.GetKeyDown("joystick button 3");
		bhGamePad[(int)GamePadButtons.BACK].Down = Input.GetKeyDown("joystick button 6");
		// D-pad slots read axes each step, so they are held states, unlike the button slots.
		bhGamePad[(int)GamePadButtons.DPAD_UP].Down = Input.GetAxis("DPadVert") > 0;
		bhGamePad[(int)GamePadButtons.DPAD_DOWN].Down = Input.GetAxis("DPadVert") < 0;
		bhGamePad[(int)GamePadButtons.DPAD_LEFT].Down = Input.GetAxis("DPadHorz") < 0;
		bhGamePad[(int)GamePadButtons.DPAD_RIGHT].Down = Input.GetAxis("DPadHorz") > 0;
		bhGamePad[(int)GamePadButtons.BUMPER_LEFT].Down = Input.GetKeyDown("joystick button 4");
		bhGamePad[(int)GamePadButtons.BUMPER_RIGHT].Down = Input.GetKeyDown("joystick button 5");
		// An axis of 0.6 sets the left trigger, -0.6 the right one, and 0.3 neither.
		bhGamePad[(int)GamePadButtons.TRIGGER_LEFT].Down = Input.GetAxis("Triggers") > TRIGGER_SENSITIVITY;
		bhGamePad[(int)GamePadButtons.TRIGGER_RIGHT].Down = Input.GetAxis("Triggers") < -TRIGGER_SENSITIVITY;
		bhGamePad[(int)GamePadButtons.START].Down = Input.GetKeyDown("joystick button 7");
		
		v2LastThumbstickLeft.fX = v2ThumbstickLeft.fX;
		v2LastThumbstickLeft.fY = v2ThumbstickLeft.fY;
		v2ThumbstickLeft.fX = Input.GetAxis("Horizontal");
		v2ThumbstickLeft.fY = Input.GetAxis("Vertical");
		// Exact comparison, so any change in either stick axis since the last step counts as
		// gamepad use.
		if(GameVector.Distance(ref v2ThumbstickLeft, ref v2LastThumbstickLeft) != 0)
			bUsingGamepad = true;
		
		// Runs after the mouse and keyboard checks, so a gamepad press in the same step as mouse
		// movement or a key press leaves gamepad mode on.
		for(int i = 0; i < GAMEPAD_BUTTONS; i++)
		{
			if(bhGamePad[i].Down)
				bUsingGamepad = true;
		}
	}
	
	// *********************************************************************************************
	// * Clicked
	// *********************************************************************************************
	/// <summary>
	/// Check to see if the specified button has been clicked.
	/// </summary>
	/// <param name="bh">The button.</param>
	/// <returns>True if the button has been clicked.</returns>
	public static bool Clicked(ref ButtonHistory bh)
	{
		// Rising edge: true only on the step where LastDown is false and Down is true, so a button
		// held for ten steps reports true once.
		if(bh.LastDown == false && bh.Down == true)
			return true;
		
		return false;
	}
	
	// *********************************************************************************************
	// * Released
	// *********************************************************************************************
	/// <summary>
	/// Check to see if the specified button has been released.
	/// </summary>
	/// <param name="bh">The button.</param>
	/// <returns>True if the button has been released.</returns>
	public static bool Released(ref ButtonHistory bh)
	{
		// Falling edge, the mirror of Clicked: LastDown true and Down false.
		if(bh.LastDown == true && bh.Down == false)
			return true;
		
		return false;
	}
	
	// *********************************************************************************************
	// * ResetTilt
	// *********************************************************************************************
	/// <summary>
	/// Reset the tilt controller.
	/// </summary>
	public static void ResetTilt()
	{
	}
}
