/*
 * Shows a two-page menu of six training towers, three per page, from which the player picks one to
 * load as a level. InternalInitialize builds the shared fonts, the background panel and a close
 * button, then calls ResetButtons. ResetButtons rebuilds the tower buttons, wrapped descriptions
 * and progress icons for whichever page bSecondPage selects. InternalUpdate animates the panel and
 * text fade-in and switches pages through the Previous and Next buttons. On a tower click it tells
 * the bottom scene to fade out into the chosen level file, and PostDraw places the names and
 * description lines relative to each button's sprite, so button positions drive the text layout.
 */
using System.Collections.Generic;
class TrainingTowers : GameScene
{
	/// <summary>
	/// Vertical spacing in pixels between successive tower rows, shared by buttons, icons and
	/// headings.
	/// </summary>
	const int BUTTON_VERT = 85;
	/// <summary>
	/// Towers per page; with two pages there are six in all, and fOptionAlpha holds twice this many
	/// slots.
	/// </summary>
	const int MAX_TOWERS = 3;

	GameSprite gsBackground;
	
	/// <summary>
	/// Per-row progress icons, rebuilt by ResetButtons on every page change.
	/// </summary>
	GameSprite[] gsPrincess, gsMetal, gsSkull;
	
	GameText gtManager;
	
	int iFntTitleID;
	int iFntButtonTitleID;
	int iFntDescriptionID;
	
	string sTitle;
	string[] sTowerName;
	
	GameVector[] v2HeadingText;
	
	GameButtonManager gbmOptions;
	int[] iBtnID;
	int iBtnNextID;
	int iBtnPrevID;
	
	/// <summary>
	/// Each entry holds one tower's description split by ChopString into lines at most 256 wide;
	/// PostDraw draws them 20 px apart.
	/// </summary>
	List<string>[] sDesc;

	bool bSecondPage;

	float fTitleAlpha;
	/// <summary>
	/// Fade values for the text: slots 0-2 are the tower names, slots 3-5 the matching
	/// descriptions.
	/// </summary>
	float[] fOptionAlpha = new float[2*MAX_TOWERS];
	double dOptionAlphaTimer;
	/// <summary>
	/// Highest fOptionAlpha slot allowed to fade in; rises by one every 100 units of
	/// GamePacket.TotalTime once the panel has settled.
	/// </summary>
	int iNext;
	
	GameButtonManager gbmX;
	int iBtnX;

	protected override void InternalInitialize()
	{
		// On re-entry only the close button is rebuilt, and the panel is shrunk and dimmed so it
		// animates in again; fonts, strings and bSecondPage are kept, so the same page reappears.
		if (bInitialized)
		{
			if (gbmX != null)
			{
				gbmX.CleanUp();
				gbmX = null;
			}
			
			gsBackground.v2Position = new GameVector(GameScreen.Width/2, GameScreen.Height/2);
			gsBackground.v2Scale = new GameVector(0.97f, 0.97f);
			// 0x40 is 64 of 255; InternalUpdate eases it back toward opaque.
			gsBackground.clr.fA = 0x40;
		}
		else
		{
			// sprite
			gsBackground = new GameSprite("options", 1);
			gsBackground.v2Position = new GameVector(GameScreen.Width/2, GameScreen.Height/2);
			gsBackground.fDepth = 0.01f;
			GameSprite.SetOrigin(ref gsBackground, gsBackground.fWidth / 2, gsBackground.fHeight / 2);
			gsBackground.v2Scale = new GameVector(0.97f, 0.97f);
			gsBackground.clr.fA = 0x40;
			
			GameLocalization.GetString(GameString.TRAINING_TITLE, out sTitle);
			
			sTowerName = new string[MAX_TOWERS];
			
			// gametext
			gtManager = new GameText();
			iFntTitleID = gtManager.LoadFont("tondu", 30);
			iFntButtonTitleID = gtManager.LoadFont("tondu", 20);
			iFntDescriptionID = gtManager.LoadFont("arial", 14);
			
			// button manager
			iBtnID = new int[5];
			
			// Creates only the three list slots; ResetButtons fills them.
			sDesc = new List<string>[MAX_TOWERS];
		}
		
		// Must follow the else branch, because ResetButtons reads gtManager, iFntDescriptionID,
		// sTowerName and sDesc created there.
		ResetButtons();
		
		// fade in
		dOptionAlphaTimer = GamePacket.TotalTime();
		
		int iBtnOffset;
		
		// text headings
		v2HeadingText = new GameVector[3];
		
		iBtnOffset = 0;
		v2HeadingText[0] = new GameVector(GameScreen.Width / 2 - 80, GameScreen.Height / 2 + BUTTON_VERT * iBtnOffset++ - 130);
		v2HeadingText[1] = new GameVector(GameScreen.Width / 2 - 80, GameScreen.Height / 2 + BUTTON_VERT * iBtnOffset++ - 130);
		v2HeadingText[2] = new GameVector(GameScreen.Width / 2 - 80, GameScreen.Height / 2 + BUTTON_VERT * iBtnOffset++ - 130);
		
		gbmX = new GameButtonManager("button_down", "button_up", string.Empty, "tondu", 20, ButtonLayout._NOTHING, 0.1f);
		// The close button sits 7 px in from the panel's top-right corner, computed from the
		// panel's centre and size.
		iBtnX = gbmX.AddButton("btn_x", new GameVector(gsBackground.v2Position.fX + gsBackground.fWidth/2 - 7, gsBackground.v2Position.fY - gsBackground.fHeight/2 + 7));
		
		base.InternalInitialize();
	}
	
	protected override void InternalUpdate()
	{
		GameSprite.Update(ref gsBackground);
		
		if (gbmX != null)
			gbmX.Update(true);
		
		for (int i = 0; i < MAX_TOWERS; i++)
		{
			GameSprite.Update(ref gsPrincess[i]);
			GameSprite.Update(ref gsSkull[i]);
			GameSprite.Update(ref gsMetal[i]);
		}
		
		// Scale starts at 0.97 and closes 10% of the gap to 1 each update, so the gap 0.03*0.9^n
		// first drops below 0.01 after 11 updates; only then does the text start to fade.
		if (gsBackground.v2Scale.fX > 0.99f)
		{
			// fade in option buttons after the 'stop & go' is done
			for (int i = 0; i < 2*MAX_TOWERS; i++)
			{
				// Slots up to iNext each move 5% of the way toward 255, e.g. 0 → 12.75 → 24.86;
				// later slots stay at 0 until unlocked.
				if (i <= iNext)
					fOptionAlpha[i] += (255 - fOptionAlpha[i]) * 0.05f;
				
				// Once the timer passes it is moved 100 ahead, so at most one slot unlocks per
				// update even though the check sits inside the loop.
				if (dOptionAlphaTimer < GamePacket.TotalTime())
				{
					iNext++;
					
					dOptionAlphaTimer = GamePacket.TotalTime() + 100;
				}
			}
		}
		
		// Previous is disabled on the first page and Next on the second; this is reapplied every
		// update.
		if (!bSecondPage)
		{
			gbmOptions.Button[iBtnPrevID].Disable(false);
			gbmOptions.Button[iBtnNextID].Enable();
		}
		else
		{
			gbmOptions.Button[iBtnNextID].Disable(false);
			gbmOptions.Button[iBtnPrevID].Enable();
		}
			
			
		// Buttons take input except while this scene is fading out.
		gbmOptions.Update(State != SceneState.FADING_OUT);

		bool bCleanUp = false;
		
		// The same three button slots map to different level files depending on the page.
		if (!bSecondPage)
		{
			if (gbmOptions.Clicked(iBtnID[0]))
			{
				GameSceneManager.Scene[0].sNextFile = "00_grip_tower";
				bCleanUp = true;
			}
			
			if (gbmOptions.Clicked(iBtnID[1]))
			{
				GameSceneManager.Scene[0].sNextFile = "01_autopteron_tower";
				bCleanUp = true;
			}
			
			if (gbmOptions.Clicked(iBtnID[2]))
			{
				GameSceneManager.Scene[0].sNextFile = "02_oil_tower";
				bCleanUp = true;
			}
		}
		else
		{
			if (gbmOptions.Clicked(iBtnID[0]))
			{
				GameSceneManager.Scene[0].sNextFile = "03_bird_tower";
				bCleanUp = true;
			}
			
			if (gbmOptions.Clicked(iBtnID[1]))
			{
				GameSceneManager.Scene[0].sNextFile = "04_knife_tower";
				bCleanUp = true;
			}
			
			if (gbmOptions.Clicked(iBtnID[2]))
			{
				GameSceneManager.Scene[0].sNextFile = "05_archer_tower";
				bCleanUp = true;
			}
		}
		
		if (bCleanUp)
		{
			// Scene[0], the bottom scene, fades out into a LEVEL scene loading sNextFile, while
			// Scene[1] and this scene finish with no follow-up scene.
			GameSceneManager.Scene[0].State = SceneState.FADING_OUT;
			GameSceneManager.Scene[0].NextScene = SceneType.LEVEL;
			GameSceneManager.Scene[1].NextScene = SceneType._NOTHING;
			GameSceneManager.Scene[1].State = SceneState.FINISHED;
			
			NextScene = SceneType._NOTHING;

			State = SceneState.FINISHED;
		}
		
		// Switching page rebuilds the buttons, icons and text and resets the fades, so the new
		// page fades in from nothing.
		if (gbmOptions.Clicked(iBtnPrevID))
		{
			bSecondPage = false;
			
			ResetButtons();
		}
		
		if (gbmOptions.Clicked(iBtnNextID))
		{
			// In trial mode Next opens a NAG_SCREEN scene instead of the second page, and the
			// return skips the rest of this update, including close handling and panel easing.
			if (GamePacket.IsTrialMode())
			{
				GameSceneManager.AddScene(SceneType.NAG_SCREEN, string.Empty);
				                          
				return;
			}
			
			bSecondPage = true;
			
			ResetButtons();
		}
		
		if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE]) ||
		    GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.BACK]) ||
		    GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) ||
		    gbmX.Clicked(iBtnX))
		{
			// Closing re-shows and re-initializes the scene directly beneath this one (Scene.Count
			// - 2), so that scene takes its own re-entry path.
			GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].bVisible = true;
			GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].Initialize(SceneType._NOTHING, string.Empty);
							
			State = SceneState.FINISHED;
			
			NextScene = SceneType._NOTHING;
		}
		
		// Eases the panel 10% toward full scale and full opacity each update; opacity goes 64 →
		// 83.1 → 100.3 and so on.
		gsBackground.v2Scale.fX += (1 - gsBackground.v2Scale.fX) * 0.1f;
		gsBackground.v2Scale.fY += (1 - gsBackground.v2Scale.fY) * 0.1f;
		gsBackground.clr.fA += (255f - gsBackground.clr.fA) * 0.1f;
		
		// The title fades more slowly, by 2.5% of the remaining gap per update.
		fTitleAlpha += (255f - fTitleAlpha) * 0.025f;
		
		base.InternalUpdate();
	}
	
	protected override void InternalDraw(bool bTop)
	{
		GameSprite.BeginDraw(fBaseDepth);
		
		GameSprite.Draw(ref gsBackground);
		
		for (int i = 0; i < MAX_TOWERS; i++)
		{
			GameSprite.Draw(ref gsPrincess[i]);
			GameSprite.Draw(ref gsSkull[i]);
			GameSprite.Draw(ref gsMetal[i]);
		}
		
		GameSprite.EndDraw();
		
		gbmOptions.Draw(bTop, fBaseDepth);
		
		if (gbmX != null)
			gbmX.Draw(bTop, fBaseDepth);
		
		base.InternalDraw(bTop);
	}
	
	public override void PostDraw(bool bTop)
	{
		// gbmOptions and sDesc do not exist until InternalInitialize has run.
		if (!bInitialized)
			return;
			
		GameSprite.BeginDraw(fBaseDepth);
		
		if (bTop)
		{
			// Title centred horizontally, 220 px above screen centre.
			gtManager.Draw(sTitle, iFntTitleID, new GameVector(GameScreen.Width / 2, GameScreen.Height / 2 - 220), GameTextAlignment.CENTER, fBaseDepth, 0.03f, new GameColor(255, 255, 255, (int)fTitleAlpha), bTop, 10);
			
			// Names sit 50 px right of and 40 px above their button's sprite, in black, faded by
			// slots 0-2.
			for (int i = 0; i < MAX_TOWERS; i++)
				gtManager.Draw(sTowerName[i], iFntButtonTitleID, new GameVector(gbmOptions.Button[i].sprite.v2Position.fX + 50, gbmOptions.Button[i].sprite.v2Position.fY - 40), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)fOptionAlpha[i]), bTop, 10);
				
			// Description lines start 15 px above the button sprite and step down 20 px each,
			// faded by slots 3-5 so they appear after the names.
			for (int i = 0; i < MAX_TOWERS; i++)
				for (int j = 0; j < sDesc[i].Count; j++)
					gtManager.Draw(sDesc[i][j], iFntDescriptionID, new GameVector(gbmOptions.Button[i].sprite.v2Position.fX + 50, gbmOptions.Button[i].sprite.v2Position.fY - 15 + j * 20), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)fOptionAlpha[i + 3]), bTop, 7);
		}
		
		GameSprite.EndDraw();

		gbmOptions.PostDraw(bTop, fBaseDepth);
		
		base.PostDraw(bTop);
	}
	
	public override void CleanUp()
	{
		GameSprite.CleanUp(ref gsBackground);
		gbmOptions.CleanUp();

		for (int i = 0; i < MAX_TOWERS; i++)
		{
			GameSprite.CleanUp(ref gsPrincess[i]);
			GameSprite.CleanUp(ref gsSkull[i]);
			GameSprite.CleanUp(ref gsMetal[i]);
		}
		
		if (gbmX != null)
			gbmX.CleanUp();
		
		base.CleanUp();
	}
	
	/// <summary>
	/// Discards the current page's buttons and icons, builds those for the page bSecondPage
	/// selects, and restarts the text fade.
	/// </summary>
	void ResetButtons()
	{
		if (gbmOptions != null)
		{
			gbmOptions.CleanUp();
			gbmOptions = null;
		}
			
		for (int i = 0; i < MAX_TOWERS; i++)
		{
			// The null checks cover the first call, before the icon arrays exist.
			if (gsPrincess != null)
				GameSprite.CleanUp(ref gsPrincess[i]);
			
			if (gsMetal != null)
				GameSprite.CleanUp(ref gsMetal[i]);
			
			if (gsSkull != null)
				GameSprite.CleanUp(ref gsSkull[i]);
		}
		
		gbmOptions = new GameButtonManager("button_down", "button_up", "browse", "tondu", 20, ButtonLayout.VERTICAL, 0.02f);
		
		gsPrincess = new GameSprite[MAX_TOWERS];
		gsMetal = new GameSprite[MAX_TOWERS];
		gsSkull = new GameSprite[MAX_TOWERS];
		
		if (!bSecondPage)
		{
			GameLocalization.GetString(GameString.TRAINING_GRIPS, out sTowerName[0]);
			GameLocalization.GetString(GameString.TRAINING_AUTOPTERONS, out sTowerName[1]);
			GameLocalization.GetString(GameString.TRAINING_OIL, out sTowerName[2]);
			
			int iBtnOffset;
			
			// buttons
			iBtnOffset = 0;
			// Buttons stack 85 px apart starting 70 px above screen centre (H/2-70, H/2+15,
			// H/2+100); iBtnOffset++ advances the row after each use.
			iBtnID[0] = gbmOptions.AddButton("btn_grips", new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iBtnOffset++ - 70));
			iBtnID[1] = gbmOptions.AddButton("btn_autopterons", new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iBtnOffset++ - 70));
			iBtnID[2] = gbmOptions.AddButton("btn_oil", new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iBtnOffset++ - 70));
	
			// descriptions
			string sTmp;
			
			GameLocalization.GetString(GameString.TRAINING_GRIPS_DESC, out sTmp);
			GameText.ChopString(ref gtManager, ref iFntDescriptionID, ref sTmp, 256f, out sDesc[0]);
			GameLocalization.GetString(GameString.TRAINING_AUTOPTERONS_DESC, out sTmp);
			GameText.ChopString(ref gtManager, ref iFntDescriptionID, ref sTmp, 256f, out sDesc[1]);
			GameLocalization.GetString(GameString.TRAINING_OIL_DESC, out sTmp);
			GameText.ChopString(ref gtManager, ref iFntDescriptionID, ref sTmp, 256f, out sDesc[2]);
			
			for (int i = 0; i < MAX_TOWERS; i++)
			{
				gsPrincess[i] = new GameSprite("icon_princess", 1);
				// Icons line up with the button rows, starting 95 px above centre, in columns at
				// +125 (metal), +145 (skull) and +165 (princess) from screen centre.
				gsPrincess[i].v2Position = new GameVector(GameScreen.Width / 2 + 165, GameScreen.Height / 2 + BUTTON_VERT * i - 95);
				GameSprite.SetOrigin(ref gsPrincess[i], gsPrincess[i].fWidth / 2, gsPrincess[i].fHeight / 2);
				gsPrincess[i].fDepth = 0.02f;
				// Full opacity when the matching progress flag is set, otherwise dimmed to 92.
				gsPrincess[i].clr = new GameColor(255, 255, 255, GameDataManager.Data.bTowers[i] ? 255 : 92);
				
				gsSkull[i] = new GameSprite("icon_skull", 1);
				gsSkull[i].v2Position = new GameVector(GameScreen.Width / 2 + 145, GameScreen.Height / 2 + BUTTON_VERT * i - 95);
				GameSprite.SetOrigin(ref gsSkull[i], gsSkull[i].fWidth / 2, gsSkull[i].fHeight / 2);
				gsSkull[i].fDepth = 0.02f;
				gsSkull[i].clr = new GameColor(255, 255, 255, GameDataManager.Data.bSkulls[i] ? 255 : 92);
				
				if (i == 0)
				{
					gsMetal[i] = new GameSprite("icon_nickel", 1);
				}
				else if (i == 1)
				{
					gsMetal[i] = new GameSprite("icon_nickel", 1);
				}
				else
				{
					gsMetal[i] = new GameSprite("icon_copper", 1);
				}
					
				gsMetal[i].v2Position = new GameVector(GameScreen.Width / 2 + 125, GameScreen.Height / 2 + BUTTON_VERT * i - 95);
				GameSprite.SetOrigin(ref gsMetal[i], gsMetal[i].fWidth / 2, gsMetal[i].fHeight / 2);
				gsMetal[i].fDepth = 0.02f;
				if (i == 0)
				{
					// The first row's metal icon is fully transparent, so it shows nothing.
					gsMetal[i].clr = new GameColor(0, 0, 0, 0);
				}
				else if (i == 1)
				{
					// Full opacity when the player holds at least one of that treasure entry,
					// otherwise dimmed to 92.
					gsMetal[i].clr = new GameColor(255, 255, 255, GameDataManager.Data.iTreasure[12] > 0 ? 255 : 92);
				}
				else
				{
					gsMetal[i].clr = new GameColor(255, 255, 255, GameDataManager.Data.iTreasure[13] > 0 ? 255 : 92);
				}
			}
		}
		else
		{
			GameLocalization.GetString(GameString.TRAINING_BIRDS, out sTowerName[0]);
			GameLocalization.GetString(GameString.TRAINING_KNIVES, out sTowerName[1]);
			GameLocalization.GetString(GameString.TRAINING_ARCHERS, out sTowerName[2]);
			
			int iBtnOffset;
			
			// buttons
			iBtnOffset = 0;
			iBtnID[0] = gbmOptions.AddButton("btn_birds", new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iBtnOffset++ - 70));
			iBtnID[1] = gbmOptions.AddButton("btn_knives", new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iBtnOffset++ - 70));
			iBtnID[2] = gbmOptions.AddButton("btn_archers", new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iBtnOffset++ - 70));
	
			// descriptions
			string sTmp;
			GameLocalization.GetString(GameString.TRAINING_BIRDS_DESC, out sTmp);
			GameText.ChopString(ref gtManager, ref iFntDescriptionID, ref sTmp, 256f, out sDesc[0]);
			GameLocalization.GetString(GameString.TRAINING_KNIVES_DESC, out sTmp);
			GameText.ChopString(ref gtManager, ref iFntDescriptionID, ref sTmp, 256f, out sDesc[1]);
			GameLocalization.GetString(GameString.TRAINING_ARCHERS_DESC, out sTmp);
			GameText.ChopString(ref gtManager, ref iFntDescriptionID, ref sTmp, 256f, out sDesc[2]);
			
			for (int i = 0; i < MAX_TOWERS; i++)
			{
				gsPrincess[i] = new GameSprite("icon_princess", 1);
				gsPrincess[i].v2Position = new GameVector(GameScreen.Width / 2 + 165, GameScreen.Height / 2 + BUTTON_VERT * i - 95);
				GameSprite.SetOrigin(ref gsPrincess[i], gsPrincess[i].fWidth / 2, gsPrincess[i].fHeight / 2);
				gsPrincess[i].fDepth = 0.02f;
				// The second page reads progress flags at indices 3-5, so all six towers share one
				// set of arrays.
				gsPrincess[i].clr = new GameColor(255, 255, 255, GameDataManager.Data.bTowers[i + 3] ? 255 : 92);
				
				gsSkull[i] = new GameSprite("icon_skull", 1);
				gsSkull[i].v2Position = new GameVector(GameScreen.Width / 2 + 145, GameScreen.Height / 2 + BUTTON_VERT * i - 95);
				GameSprite.SetOrigin(ref gsSkull[i], gsSkull[i].fWidth / 2, gsSkull[i].fHeight / 2);
				gsSkull[i].fDepth = 0.02f;
				gsSkull[i].clr = new GameColor(255, 255, 255, GameDataManager.Data.bSkulls[i + 3] ? 255 : 92);
				
				if (i == 0)
				{
					gsMetal[i] = new GameSprite("icon_silver", 1);
				}
				else if (i == 1)
				{
					gsMetal[i] = new GameSprite("icon_gold", 1);
				}
				else
				{
					gsMetal[i] = new GameSprite("icon_platinum", 1);
				}
					
				gsMetal[i].v2Position = new GameVector(GameScreen.Width / 2 + 125, GameScreen.Height / 2 + BUTTON_VERT * i - 95);
				GameSprite.SetOrigin(ref gsMetal[i], gsMetal[i].fWidth / 2, gsMetal[i].fHeight / 2);
				gsMetal[i].fDepth = 0.02f;
				if (i == 0)
				{
					gsMetal[i].clr = new GameColor(255, 255, 255, GameDataManager.Data.iTreasure[14] > 0 ? 255 : 92);
				}
				else if (i == 1)
				{
					gsMetal[i].clr = new GameColor(255, 255, 255, GameDataManager.Data.iTreasure[15] > 0 ? 255 : 92);
				}
				else
				{
					gsMetal[i].clr = new GameColor(255, 255, 255, GameDataManager.Data.iTreasure[16] > 0 ? 255 : 92);
				}
			}
		}
		
		// Previous and Next are rebuilt on both pages and bound to gamepad X and Y.
		iBtnPrevID = gbmOptions.AddButton("btn_style", new GameVector(GameScreen.Width / 2 - 75, GameScreen.Height / 2 + 185), GameString.BTN_PREVIOUS, GamePadButtons.X, GameKeyboardButtons._NOTHING, 0.5f);
		iBtnNextID = gbmOptions.AddButton("btn_style", new GameVector(GameScreen.Width / 2 + 75, GameScreen.Height / 2 + 185), GameString.BTN_NEXT, GamePadButtons.Y, GameKeyboardButtons._NOTHING, 0.5f);
		
		// Zeroing every fade and iNext makes the new page's text fade in again from the first
		// slot.
		for (int i = 0; i < 2*MAX_TOWERS; i++)
			fOptionAlpha[i] = 0;
		
		iNext = 0;
	}
}
