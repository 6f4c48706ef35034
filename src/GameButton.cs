/*
 * Builds a clickable menu button from a centred sprite, an optional localized label and an
 * optional gamepad glyph, then each frame turns mouse, keyboard, gamepad and menu-selection input
 * into a pressed frame, sounds and a click flag. Update runs the input logic, Draw renders the
 * sprite and glyph, and PostDraw draws the label using the sprite's current alpha. The menu's
 * selected index is passed into Update by reference, so a menu's buttons can share it and
 * whichever one claims it last wins. The class sets bClicked but never clears it after
 * construction.
 */
using UnityEngine;

internal class GameButton
{
	private const float MAX_SCALE = 1.1f;
	private const float SCALE_RATE = 0.1f;

	public GameSprite sprite;
	private GamePadButtons gamePadButton;
	private GameKeyboardButtons keyboardButton;
	private string text;

	public int iID;
	public bool bClicked;
	private int iSoundDown;
	private int iSoundUp;
	private int iSoundHighlight;
	private GameSprite gsGamePad;
	private bool bHasGamePadButton;
	private GameVector v2GamePadButton;
	public bool bDisabled;
	private GameVector v2TextPosition;
	private GameColor clr;

	private float fScaleY;

	/// <summary>
	/// The sprite's origin is set to its centre, so v2Position is the middle of the button, and it
	/// starts fully transparent with alpha 0.
	/// </summary>
	public GameButton(string sTextureName, GameVector v2Position, GameString gameString, GamePadButtons gamePadButton, GameKeyboardButtons keyboardButton, int iSoundDown, int iSoundUp, int iSoundHighlight, float fDepth, float fScaleY = 1.0f)
	{
		sprite = new GameSprite(sTextureName, 2);
		GameSprite.SetOrigin(ref sprite, sprite.fWidth / 2, sprite.fHeight / 2);
		clr = new GameColor(0, 0, 0, 255);

		sprite.v2Position = v2Position;
		sprite.fDepth = fDepth;
		sprite.clr.fA = 0;

		text = string.Empty;
		// When no string is given, the label stays empty.
		if (gameString != GameString._NOTHING)
			GameLocalization.GetString(gameString, out text);

		this.gamePadButton = gamePadButton;
		this.keyboardButton = keyboardButton;
		this.iSoundDown = iSoundDown;
		this.iSoundUp = iSoundUp;
		this.iSoundHighlight = iSoundHighlight;
		this.fScaleY = fScaleY;

		bHasGamePadButton = false;
		// Only A, B, X, Y and START get a glyph; any other pad value leaves bHasGamePadButton
		// false and no glyph sprite, though Update still reacts to that pad input.
		switch (gamePadButton)
		{
			case GamePadButtons.A:
				gsGamePad = new GameSprite("gamepad_a", 1);
				bHasGamePadButton = true;
				break;
			case GamePadButtons.B:
				gsGamePad = new GameSprite("gamepad_b", 1);
				bHasGamePadButton = true;
				break;
			case GamePadButtons.X:
				gsGamePad = new GameSprite("gamepad_x", 1);
				bHasGamePadButton = true;
				break;
			case GamePadButtons.Y:
				gsGamePad = new GameSprite("gamepad_y", 1);
				bHasGamePadButton = true;
				break;
			case GamePadButtons.START:
				gsGamePad = new GameSprite("gamepad_start", 1);
				bHasGamePadButton = true;
				break;
		}
		if (bHasGamePadButton)
		{
			// The glyph is pinned at the button's bottom-right corner, using the scaled height.
			// For example, a 200x60 sprite at (400,300) with fScaleY 1 puts the glyph at
			// (500,330), drawn just in front of the button.
			GameSprite.SetOrigin(ref gsGamePad, gsGamePad.fWidth * 0.75f, gsGamePad.fHeight * 0.75f);
			v2GamePadButton = new GameVector(sprite.v2Position.fX + sprite.fWidth / 2, sprite.v2Position.fY + sprite.fHeight * fScaleY / 2);
			gsGamePad.v2Position.fX = v2GamePadButton.fX;
			gsGamePad.v2Position.fY = v2GamePadButton.fY;
			gsGamePad.fDepth = fDepth + 0.001f;
		}

		// Centres the label on the button and raises it by half its text height; Reset repeats
		// this after the button moves.
		v2TextPosition = new GameVector(sprite.v2Position.fX, sprite.v2Position.fY - GameButtonManager.gtFace.Height(text, GameButtonManager.iFntFaceID) / 2);
		bClicked = false;
	}

	public void Update(bool bUpdateInput, ref int iSelected, ButtonLayout Layout)
	{
		GameSprite.Update(ref sprite);

		// A disabled button still updates its sprite but skips input, so its frame and glyph stay
		// as they were.
		if (bDisabled)
			return;

		// This starts at 0 each frame and is set to 1 only while some input is held, so the button
		// shows its pressed frame only during the hold.
		int iNextFrame = 0;

		if (bUpdateInput)
		{
			// This is a hit test against the half extents, with the half height scaled by fScaleY
			// and strict comparisons. For example, a 200-wide button at x 400 accepts the mouse
			// only for 300 < x < 500.
			if (GameInput.v2MousePosition.fX > sprite.v2Position.fX - (sprite.fWidth / 2) && GameInput.v2MousePosition.fX < sprite.v2Position.fX + (sprite.fWidth / 2) &&
				GameInput.v2MousePosition.fY > sprite.v2Position.fY - (sprite.fHeight / 2) * fScaleY && GameInput.v2MousePosition.fY < sprite.v2Position.fY + (sprite.fHeight / 2) * fScaleY)
			{
				if (Layout == ButtonLayout._NOTHING) // List menu; these will happen every frame mouse is over button otherwise; can't set focus back to previous
					iSelected = iID;
				else if (GameInput.v2MousePosition != GameInput.v2LastMousePosition) // Grid menu
					iSelected = iID;

				if (GameInput.bhMouseLeftButton.Down)
					AdjustFrame(ref iNextFrame, false);

				if (GameInput.Released(ref GameInput.bhMouseLeftButton))
					Clicked();
			}

			if (keyboardButton != GameKeyboardButtons._NOTHING)
			{
				if (GameInput.bhKeyboard[(int)keyboardButton].Down)
					AdjustFrame(ref iNextFrame, true);

				if (GameInput.Released(ref GameInput.bhKeyboard[(int)keyboardButton]))
					Clicked();
			}

			if (gamePadButton != GamePadButtons._NOTHING)
			{
				if (GameInput.bhGamePad[(int)gamePadButton].Down)
					AdjustFrame(ref iNextFrame, true);

				if (GameInput.Released(ref GameInput.bhGamePad[(int)gamePadButton]))
					Clicked();
			}

			// In grid layouts the selected button also answers A and ENTER, which lets a menu be
			// driven without the mouse.
			if (iSelected == iID && Layout != ButtonLayout._NOTHING)
			{
				if (GameInput.bhGamePad[(int)GamePadButtons.A].Down || GameInput.bhKeyboard[(int)GameKeyboardButtons.ENTER].Down)
					AdjustFrame(ref iNextFrame, true);

				if (GameInput.Released(ref GameInput.bhGamePad[(int)GamePadButtons.A]) || GameInput.Released(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ENTER]))
					Clicked();
			}
		}

		if (bHasGamePadButton)
			GameSprite.Update(ref gsGamePad);

		sprite.iFrame = iNextFrame;
	}

	public void Draw()
	{
		if (sprite.bVisible)
			GameSprite.Draw(ref sprite, true, 1.0f);
		// The pad glyph shows only while the gamepad is in use.
		if (sprite.bVisible && bHasGamePadButton && GameInput.bUsingGamepad)
			GameSprite.Draw(ref gsGamePad, true, 1.0f);
	}

	public void PostDraw(float fBaseDepth)
	{
		if (sprite.bVisible)
		{
			clr.fA = sprite.clr.fA;
			GameButtonManager.gtFace.Draw(text, GameButtonManager.iFntFaceID, v2TextPosition, GameTextAlignment.CENTER, fBaseDepth, sprite.fDepth, clr, true, 0);
		}
	}

	public void CleanUp()
	{
		GameSprite.CleanUp(ref sprite);
		if (bHasGamePadButton)
			GameSprite.CleanUp(ref gsGamePad);
	}

	public void Swell()
	{

	}

	public void Shrink()
	{

	}

	private void AdjustFrame(ref int iNextFrame, bool bActionButton)
	{
		// Because the frame from the previous Update is checked, the down sound plays only on the
		// first held frame and not again while the input stays down.
		if (sprite.iFrame == 0)
			GameAudio.PlaySFX(iSoundDown);

		iNextFrame = 1;
	}

	private void Clicked()
	{
		GameAudio.PlaySFX(iSoundUp);
		bClicked = true;
	}

	public void Disable(bool bBlack)
	{
		// Enable does not restore the colour after a black disable.
		if (bBlack)
			sprite.clr.fR = sprite.clr.fG = sprite.clr.fB = 0;

		bDisabled = true;
	}

	public void Enable()
	{
		bDisabled = false;
	}

	public void Reset()
	{
		v2TextPosition = new GameVector(sprite.v2Position.fX, sprite.v2Position.fY - GameButtonManager.gtFace.Height(text, GameButtonManager.iFntFaceID) / 2);
	}
}
