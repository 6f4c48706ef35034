using UnityEngine;

/// <summary>
/// Holds per-step input state. Each ButtonHistory keeps Down and LastDown, and Clicked and Released
/// derive edges from them. Update must run once per logic step.
/// </summary>
public static class GameInput
{
	/// <summary>
	/// Must equal the number of keyboard slots filled in Update, indices 0 to 46. Adding a key
	/// means raising this.
	/// </summary>
	public const int KEYBOARD_BUTTONS = 47;
	public const int GAMEPAD_BUTTONS = 14;
	/// <summary>
	/// Threshold applied to both directions of the single trigger axis.
	/// </summary>
	public const float TRIGGER_SENSITIVITY = 0.5f;
	
	// Mouse
	public static GameVector v2MousePosition;
	/// <summary>
	/// Previous values let Update detect movement and switch between mouse and gamepad modes.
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
		// ButtonHistory is a value type, since the mouse fields are written without construction.
		// New arrays therefore start with every button up.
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
		// Unity puts the mouse origin at the bottom left, and this moves it to the top left. With
		// height 800, a raw y of 790 becomes 10.
		v2MousePosition.fY = GameScreen.Height - Input.mousePosition.y;
		// Any mouse movement switches back to mouse mode.
		if(GameVector.Distance(ref v2MousePosition, ref v2LastMousePosition) != 0)
			bUsingGamepad = false;
		
		// Copy before reading, so Clicked sees a press for exactly one step.
		bhMouseLeftButton.LastDown = bhMouseLeftButton.Down;
		bhMouseLeftButton.Down = Input.GetMouseButton(0);
		
		bhMouseRightButton.LastDown = bhMouseRightButton.Down;
		bhMouseRightButton.Down = Input.GetMouseButton(1);
		
		// Save keyboard states
		for(int i = 0; i < KEYBOARD_BUTTONS; i++)
			bhKeyboard[i].LastDown = bhKeyboard[i].Down;
		
		// Slot layout: 0 Space, 1 Enter, 2 Escape, 3 Tab, 4 to 7 Right, Left, Up and Down arrows,
		// 8 to 33 A to Z, 34 to 43 digits 0 to 9, 44 Shift, 45 Backspace, 46 Period. GetKeyDown
		// reports a press event, not a held key.
		bhKeyboard[7].Down = Input.GetKeyDown(KeyCode.DownArrow);
		bhKeyboard[5].Down = Input.GetKeyDown(KeyCode.LeftArrow);
		bhKeyboard[4].Down = Input.GetKeyDown(KeyCode.RightArrow);
		bhKeyboard[6].Down = Input.GetKeyDown(KeyCode.UpArrow);
		bhKeyboard[1].Down = Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return);
		bhKeyboard[2].Down = Input.GetKeyDown(KeyCode.Escape);
		bhKeyboard[0].Down = Input.GetKeyDown(KeyCode.Space);
		bhKeyboard[3].Down = Input.GetKeyDown(KeyCode.Tab);
		
		bhKeyboard[8].Down = Input.GetKeyDown(KeyCode.A);
		bhKeyboard[9].Down = Input.GetKeyDown(KeyCode.B);
		bhKeyboard[10].Down = Input.GetKeyDown(KeyCode.C);
		bhKeyboard[11].Down = Input.GetKeyDown(KeyCode.D);
		bhKeyboard[12].Down = Input.GetKeyDown(KeyCode.E);
		bhKeyboard[13].Down = Input.GetKeyDown(KeyCode.F);
		bhKeyboard[14].Down = Input.GetKeyDown(KeyCode.G);
		bhKeyboard[15].Down = Input.GetKeyDown(KeyCode.H);
		bhKeyboard[16].Down = Input.GetKeyDown(KeyCode.I);
		bhKeyboard[17].Down = Input.GetKeyDown(KeyCode.J);
		bhKeyboard[18].Down = Input.GetKeyDown(KeyCode.K);
		bhKeyboard[19].Down = Input.GetKeyDown(KeyCode.L);
		bhKeyboard[20].Down = Input.GetKeyDown(KeyCode.M);
		bhKeyboard[21].Down = Input.GetKeyDown(KeyCode.N);
		bhKeyboard[22].Down = Input.GetKeyDown(KeyCode.O);
		bhKeyboard[23].Down = Input.GetKeyDown(KeyCode.P);
		bhKeyboard[24].Down = Input.GetKeyDown(KeyCode.Q);
		bhKeyboard[25].Down = Input.GetKeyDown(KeyCode.R);
		bhKeyboard[26].Down = Input.GetKeyDown(KeyCode.S);
		bhKeyboard[27].Down = Input.GetKeyDown(KeyCode.T);
		bhKeyboard[28].Down = Input.GetKeyDown(KeyCode.U);
		bhKeyboard[29].Down = Input.GetKeyDown(KeyCode.V);
		bhKeyboard[30].Down = Input.GetKeyDown(KeyCode.W);
		bhKeyboard[31].Down = Input.GetKeyDown(KeyCode.X);
		bhKeyboard[32].Down = Input.GetKeyDown(KeyCode.Y);
		bhKeyboard[33].Down = Input.GetKeyDown(KeyCode.Z);
		
		bhKeyboard[34].Down = Input.GetKeyDown(KeyCode.Alpha0);
		bhKeyboard[35].Down = Input.GetKeyDown(KeyCode.Alpha1);
		bhKeyboard[36].Down = Input.GetKeyDown(KeyCode.Alpha2);
		bhKeyboard[37].Down = Input.GetKeyDown(KeyCode.Alpha3);
		bhKeyboard[38].Down = Input.GetKeyDown(KeyCode.Alpha4);
		bhKeyboard[39].Down = Input.GetKeyDown(KeyCode.Alpha5);
		bhKeyboard[40].Down = Input.GetKeyDown(KeyCode.Alpha6);
		bhKeyboard[41].Down = Input.GetKeyDown(KeyCode.Alpha7);
		bhKeyboard[42].Down = Input.GetKeyDown(KeyCode.Alpha8);
		bhKeyboard[43].Down = Input.GetKeyDown(KeyCode.Alpha9);
		
		// Shift is the only held state in the keyboard table.
		if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
			bhKeyboard[44].Down = true;
		else
			bhKeyboard[44].Down = false;
		
		bhKeyboard[45].Down = Input.GetKeyDown(KeyCode.Backspace);
		bhKeyboard[46].Down = Input.GetKeyDown(KeyCode.Period);
		
		// Keyboard presses select mouse mode. The gamepad checks run later, so gamepad wins when
		// both happen in one step.
		for(int i = 0; i < KEYBOARD_BUTTONS; i++)
		{
			if(bhKeyboard[i].Down)
				bUsingGamepad = false;
		}
		
		// Save gamepad states
		for(int i = 0; i < GAMEPAD_BUTTONS; i++)
			bhGamePad[i].LastDown = bhGamePad[i].Down;
		
		// Slots 0 to 3 are buttons 0 to 3. 4 is button 6, 9 is button 5, 10 is button 4, and 13 is
		// button 7. The named axes must exist in Unity's Input Manager, or GetAxis throws.
		bhGamePad[0].Down = Input.GetKeyDown("joystick button 0") ? true : false;
		bhGamePad[1].Down = Input.GetKeyDown("joystick button 1") ? true : false;
		bhGamePad[2].Down = Input.GetKeyDown("joystick button 2") ? true : false;
		bhGamePad[3].Down = Input.GetKeyDown("joystick button 3") ? true : false;
		bhGamePad[4].Down = Input.GetKeyDown("joystick button 6") ? true : false;
		// D-pad slots read axes each step, so they are held states, unlike the button slots. 5 is
		// up, 6 down, 7 left and 8 right.
		bhGamePad[5].Down = Input.GetAxis("DPadVert") > 0 ? true : false;
		bhGamePad[6].Down = Input.GetAxis("DPadVert") < 0 ? true : false;
		bhGamePad[7].Down = Input.GetAxis("DPadHorz") < 0 ? true : false;
		bhGamePad[8].Down = Input.GetAxis("DPadHorz") > 0 ? true : false;
		bhGamePad[10].Down = Input.GetKeyDown("joystick button 4") ? true : false;
		bhGamePad[9].Down = Input.GetKeyDown("joystick button 5") ? true : false;
		// An axis of 0.6 sets slot 12, -0.6 sets slot 11, and 0.3 sets neither.
		bhGamePad[12].Down = Input.GetAxis("Triggers") > TRIGGER_SENSITIVITY ? true : false;
		bhGamePad[11].Down = Input.GetAxis("Triggers") < -TRIGGER_SENSITIVITY ? true : false;
		bhGamePad[13].Down = Input.GetKeyDown("joystick button 7") ? true : false;
		
		v2LastThumbstickLeft.fX = v2ThumbstickLeft.fX;
		v2LastThumbstickLeft.fY = v2ThumbstickLeft.fY;
		v2ThumbstickLeft.fX = Input.GetAxis("Horizontal");
		v2ThumbstickLeft.fY = Input.GetAxis("Vertical");
		// Any stick change, including a return to centre, selects gamepad mode.
		if(GameVector.Distance(ref v2ThumbstickLeft, ref v2LastThumbstickLeft) != 0)
			bUsingGamepad = true;
		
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
		// True only on the step where the button went from up to down.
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
		// True only on the step where the button went from down to up.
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
