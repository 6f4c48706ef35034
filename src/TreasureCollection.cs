/*
 * Shows the 25 treasure types as a 5-by-5 grid, with the player's count under each and a collected
 * total. Once the panel has grown in, InternalUpdate creates one treasure sprite every DELAY
 * units, starting at scale 2 and shrinking toward 0.8. After all 25 exist, a second pass raises
 * each target scale to 1 in turn. iNext counts the created sprites and bounds every loop that
 * updates or draws them, while the title, then the total and the counts, fade in.
 */
using System;
class TreasureCollection : GameScene
{
	GameSprite gsBackground;
	GameSprite[] gsTreasure;	
	/// <summary>
	/// Scale each treasure sprite eases toward, by 10% of the gap per update.
	/// </summary>
	float[] fTargetScale;
	
	double dTimer;
	const double DELAY = 20;
	/// <summary>
	/// Number of treasure sprites created so far; -1 until the reveal starts, which the loops
	/// bounded by it treat as none.
	/// </summary>
	int iNext;
	/// <summary>
	/// Next index whose target scale is raised to 1; starts at 0 as a field default and stops
	/// matching once it reaches 25.
	/// </summary>
	int iNextScaleUp;
	
	GameText text;
	int iFntTitleID, iFntPercentID, iFntTreasureCount;
	
	GameVector v2TitlePosition, v2PercentagePosition;
	string sTitle, sPercentage;
	
	float fTitleAlpha;
	float fPercentageAlpha;
	
	GameButtonManager gbmX;
	int iBtnX;

	protected override void InternalInitialize()
	{
		if (bInitialized)
		{
			if (gbmX != null)
			{
				gbmX.CleanUp();
				gbmX = null;
			}
			
			gsBackground.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
			gsBackground.v2Scale = new GameVector(0.97f, 0.97f);
			gsBackground.clr.fA = 0x40;
			
			// On re-entry only the sprites already created (below iNext) are placed back on the
			// grid.
			for (int i = 0; i < 5; i++)
			{
				for (int j = 0; j < 5; j++)
				{
					int iIndex = i * 5 + j;
					if (iIndex < iNext)
						gsTreasure[iIndex].v2Position = new GameVector(GameScreen.Width / 2f + 60 * (j - 2), GameScreen.Height / 2f + 59 * (i - 2) + 10);
				}
			}
		}
		else
		{
			gsBackground = new GameSprite("options", 1);
			gsBackground.fDepth = 0.01f;
			GameSprite.SetOrigin(ref gsBackground, gsBackground.fWidth / 2, gsBackground.fHeight / 2);
			gsBackground.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
			gsBackground.v2Scale = new GameVector(0.97f, 0.97f);
			gsBackground.clr.fA = 0x40;
			
			gsTreasure = new GameSprite[25];
			fTargetScale = new float[25];
			for (int i = 0; i < fTargetScale.Length; i++)
				fTargetScale[i] = 0.8f;
			
			iNext = -1;
			
			text = new GameText();
			iFntTitleID = text.LoadFont("tondu", 30);
			iFntPercentID = text.LoadFont("tondu", 20);
			iFntTreasureCount = text.LoadFont("arial", 14);
			
			GameLocalization.GetString(GameString.TREASURES_TITLE, out sTitle);
			
			// Counts treasure types with a nonzero count, not total items.
			int iTotal = 0;
			for (int i = 0; i < 25; i++)
			{
				if (GameDataManager.Data.iTreasure[i] > 0)
					iTotal++;
			}
			
			// E.g. 7 of 25 held gives 7*100/25 = 28 and the text "7/25 (28%)".
			sPercentage = iTotal + "/" + 25 + " " + "(" + System.Math.Round(iTotal * 100f / 25f, 2) + "%" + ")";
		}
		
		NextScene = SceneType._NOTHING;
		sNextFile = string.Empty;
		
		// Each left edge is half the text's measured width left of screen centre, so the text is
		// centred.
		v2TitlePosition = new GameVector(GameScreen.Width / 2 - text.Width(sTitle, iFntTitleID) / 2f, GameScreen.Height / 2 - 220);
		v2PercentagePosition = new GameVector(GameScreen.Width / 2 - text.Width(sPercentage, iFntPercentID) / 2f, GameScreen.Height / 2 + 187);
		
		dTimer = GamePacket.TotalTime();
		
		gbmX = new GameButtonManager("button_down", "button_up", string.Empty, "tondu", 20, ButtonLayout._NOTHING, 0.1f);
		iBtnX = gbmX.AddButton("btn_x", new GameVector(gsBackground.v2Position.fX + gsBackground.fWidth/2 - 7, gsBackground.v2Position.fY - gsBackground.fHeight/2 + 7));
		
		base.InternalInitialize();
	}
	
	protected override void InternalUpdate()
	{
		GameSprite.Update(ref gsBackground);
		
		if (gbmX != null)
			gbmX.Update(true);
		
		if (gsBackground.v2Scale.fX > 0.99f)
		{
			if (dTimer < GamePacket.TotalTime())
			{
				// The first timer expiry after the panel settles starts the reveal at index 0.
				if (iNext == -1)
				{
					iNext = 0;
				}
				
				if (iNext < gsTreasure.Length)
				{
					// ensure we're only picking a valid treasure
					for (int i = 0; i < 5; i++)
					{
						for (int j = 0; j < 5; j++)
						{
							int iIndex = i * 5 + j;
							if (iIndex == iNext)
							{
								gsTreasure[iIndex] = new GameSprite(Treasure.GetTreasureString((TreasureType)iIndex), 1);
								// Column j and row i are 60 px and 59 px apart around a centre
								// shifted 10 px down; index 0 lands at (W/2-120, H/2-108).
								gsTreasure[iIndex].v2Position = new GameVector(GameScreen.Width / 2f + 60 * (j - 2), GameScreen.Height / 2f + 59 * (i - 2) + 10);
								GameSprite.SetOrigin(ref gsTreasure[iIndex], gsTreasure[iIndex].fWidth / 2, gsTreasure[iIndex].fHeight / 2);
								gsTreasure[iIndex].fDepth = 0.02f;
								gsTreasure[iIndex].v2Scale = new GameVector(2, 2);
								
								// Treasures the player has none of are drawn black at alpha 92.
								if (GameDataManager.Data.iTreasure[iIndex] == 0)
								{
									gsTreasure[iIndex].clr.fA = 92;
									gsTreasure[iIndex].clr.fR = gsTreasure[iIndex].clr.fG = gsTreasure[iIndex].clr.fB = 0;
								}
								
								GameSprite.Update(ref gsTreasure[iIndex]);
								
								iNext++;
								
								// Ends the row loop too, so one treasure is created each tick.
								i = 5;
								break;
							}
						}
					}
				}
				else
				{
					for (int i = 0; i < 5; i++)
					{
						for (int j = 0; j < 5; j++)
						{
							int iIndex = i * 5 + j;
							if (iIndex == iNextScaleUp)
							{
								fTargetScale[iIndex] = 1;
								iNextScaleUp++;
								// As in the creation loop, this ends both loops after one
								// treasure; once iNextScaleUp reaches 25 nothing matches and the
								// pass does nothing.
								i = 5;
								break;
							}
							
						}
					}
				}
				
				// Either branch then waits another DELAY before its next step.
				dTimer = GamePacket.TotalTime() + DELAY;
			}
		}
		
		// Only indices below iNext have sprites; a new sprite's scale goes 2 → 1.88 toward 0.8,
		// then grows toward 1 once its target is raised.
		for (int i = 0; i < iNext; i++)
		{
			gsTreasure[i].v2Scale.fX += (fTargetScale[i] - gsTreasure[i].v2Scale.fX) * 0.1f;
			gsTreasure[i].v2Scale.fY += (fTargetScale[i] - gsTreasure[i].v2Scale.fY) * 0.1f;
			GameSprite.Update(ref gsTreasure[i]);
		}
		
		if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE]) ||
		    GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.BACK]) ||
		    GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) ||
		    gbmX.Clicked(iBtnX))
		{
			// Closing re-shows and re-initializes the scene directly beneath this one.
			GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].bVisible = true;
			GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].Initialize(SceneType._NOTHING, string.Empty);

			State = SceneState.FINISHED;
		}
		
		gsBackground.v2Scale.fX += (1 - gsBackground.v2Scale.fX) * 0.1f;
		gsBackground.v2Scale.fY += (1 - gsBackground.v2Scale.fY) * 0.1f;
		gsBackground.clr.fA += (255f - gsBackground.clr.fA) * 0.1f;
		
		fTitleAlpha += (255f - fTitleAlpha) * 0.025f;
		
		// The total and the per-treasure counts start fading only once the title passes alpha 192.
		if (fTitleAlpha > 192f)
		{
			fPercentageAlpha += (255f - fPercentageAlpha) * 0.025f;
		}
		
		base.InternalUpdate();
	}
	
	protected override void InternalDraw(bool bTop)
	{
		GameSprite.BeginDraw(fBaseDepth);
		
		GameSprite.Draw(ref gsBackground);
		for (int i = 0; i < iNext; i++)
		{
			GameSprite.Draw(ref gsTreasure[i]);
		}
		GameSprite.EndDraw();
		
		if (gbmX != null)
			gbmX.Draw(bTop, fBaseDepth);
		
		base.InternalDraw(bTop);
	}
	
	public override void PostDraw(bool bTop)
	{
		GameSprite.BeginDraw(fBaseDepth);
		text.Draw(sTitle, iFntTitleID, v2TitlePosition, GameTextAlignment.LEFT, fBaseDepth, 0.01f, new GameColor(255, 255, 255, (int)fTitleAlpha), bTop, 10);
		text.Draw(sPercentage, iFntPercentID, v2PercentagePosition, GameTextAlignment.LEFT, fBaseDepth, 0.01f, new GameColor(255, 255, 255, (int)fPercentageAlpha), bTop, 5);
		
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				// Each created treasure gets its count drawn 15 px below it, faded with the total.
				if (i * 5 + j < iNext)
				{
				 	text.Draw(System.Convert.ToString(GameDataManager.Data.iTreasure[i * 5 + j]), iFntTreasureCount,
					          new GameVector(gsTreasure[i * 5 + j].v2Position.fX, gsTreasure[i * 5 + j].v2Position.fY + 15),
					          GameTextAlignment.CENTER, fBaseDepth, 0.01f, new GameColor(0, 0, 0, (int)fPercentageAlpha), bTop, 2);
				}
			}
		}
		GameSprite.EndDraw();
		
		base.PostDraw(bTop);
	}
	
	public override void CleanUp()
	{
		GameSprite.CleanUp(ref gsBackground);
		
		for (int i = 0; i < 25; i++)
		{
			GameSprite.CleanUp(ref gsTreasure[i]);
		}
		
		if (gbmX != null)
			gbmX.CleanUp();
		
		base.CleanUp();
	}
}
