using System.Linq;

class OilGuard
{
	const int BUBBLE_COUNT = 7;
	const float INCR_POUR = 0.15f;
	
	private GameSprite gsGuard; //The physical structure of the guard himself
	private GameSprite gsFlow; //The flow of oil
	private GameSprite[] gsBubble; //The bubbles inside the flow of oil
	
	public OilGuardState state;
	private float fPourAmount;
	private int iBubbleSpawnCount; //Used to spawn bubbles at different intervals
	
	public OilGuard(GameVector v2Position)
	{
		//Guard shares the sprite sheet with the regular structure in terms of sizing
		gsGuard = new GameSprite("archer_window", 1);
		gsGuard.v2Position = v2Position;
		GameSprite.SetOrigin(ref gsGuard, gsGuard.fWidth / 2.0f, gsGuard.fHeight);
		gsGuard.fDepth = 0.0400f;
		
		gsFlow = new GameSprite("oil_flow", 1);
		// The flow starts 35 units above the guard's bottom-centre origin and has a top origin
		// with zero Y scale, so it grows downward from that point as pouring raises the scale.
		gsFlow.v2Position = new GameVector(v2Position.fX, v2Position.fY - 35);
		GameSprite.SetOrigin(ref gsFlow, gsFlow.fWidth / 2.0f, 0);
		gsFlow.fDepth = 0.0420f;
		gsFlow.v2Scale.fY = 0;
		
		gsBubble = new GameSprite[BUBBLE_COUNT];
		for (int i = 0; i < BUBBLE_COUNT; i++)
		{
			gsBubble[i] = new GameSprite("oil_bubble", 1);
			gsBubble[i].fDepth = 0.0430f;
			GameSprite.SetOrigin(ref gsBubble[i], gsBubble[i].fWidth / 2.0f, gsBubble[i].fHeight / 2.0f);
			// Bubbles start at random X within the middle two thirds of the flow width; lines 99
			// to 101 wrap them back into that same band.
			gsBubble[i].v2Position = new GameVector(gsFlow.v2Position.fX + GamePacket.rnd.Next(-(int)(gsFlow.fWidth / 3.0f), (int)(gsFlow.fWidth / 3.0f)), gsFlow.v2Position.fY);
			// Bubbles start at zero scale so they stay hidden until pouring spawns them.
			gsBubble[i].v2Scale = new GameVector(0);
		}

		state = OilGuardState.IDLE;
		fPourAmount = 0;
	}
	
	public void Update(ref LevelPacket levelPacket)
	{
		//Updates sprite of the guard itself
		GameSprite.Update(ref gsGuard);
		
		//Pre-draws sprite of the flow
		GameSprite.Update(ref gsFlow);
		
		//Pre-draws sprites of all the bubbles
		for (int i = 0; i < BUBBLE_COUNT; i++)
		{
			GameSprite.Update(ref gsBubble[i]);
		}
		
		//Operations on the bubbles inside the flow goes here
		if (state == OilGuardState.POURING)
		{
			//Spawns one bubble every frame
			if (iBubbleSpawnCount < BUBBLE_COUNT)
				iBubbleSpawnCount++;
			
			// Only the first iBubbleSpawnCount bubbles are animated, so bubbles join one per frame
			// until all seven move.
			for (int i = 0; i < iBubbleSpawnCount; i++)
			{
				// Growth rate depends on i % 3: factors 1.0, 1.2, 1.4, so bubbles swell at
				// different speeds toward a scale of 2 and cross the 1.5 pop threshold at
				// different frames.
				gsBubble[i].v2Scale.fX += (2.0f - gsBubble[i].v2Scale.fX) * 0.05f * ((i % 3) / 5.0f + 1);
				gsBubble[i].v2Scale.fY += (2.0f - gsBubble[i].v2Scale.fY) * 0.05f * ((i % 3) / 5.0f + 1);
				gsBubble[i].clr.fA = 255;
				
				//Normalizing bubble move speed based on number-of-bubbles constant to make motion look natural
				gsBubble[i].v2Position.fY += ((i + 1) / (float)BUBBLE_COUNT) * 5;
				
				//In case the bubble goes below the flow... oh no!
				
				if (gsBubble[i].v2Position.fY > gsFlow.v2Position.fY + 1024)
				{
					gsBubble[i].v2Position.fY = gsFlow.v2Position.fY;
				}
				
				//You know what happens when they POP! (Comical bubble blip)
				if (gsBubble[i].v2Scale.fX > 1.50f)
				{
					if (GameVector.Distance(ref gsFlow.v2Position, ref levelPacket.player.v2Position) < 200)
					{
						GameAudio.PlaySFX(OilGuardManager.iSndOil[i % 4]);
					}
					
					gsBubble[i].v2Scale.fX = 0;
					gsBubble[i].v2Scale.fY = 0;
					gsBubble[i].v2Position.fX += 10;
					gsBubble[i].v2Position.fY = gsFlow.v2Position.fY;
					
					//Updating bubble positions
					if (gsBubble[i].v2Position.fX > gsFlow.v2Position.fX + gsFlow.fWidth / 3.0f)
					{
						gsBubble[i].v2Position.fX -= gsFlow.fWidth * 0.66f;
					}
				}
				
				//In case the bubble pops mid-air, you still hear a POP! (Dramatic bubble blip)
				if (gsBubble[i].v2Position.fY > gsFlow.v2Position.fY + gsFlow.v2Scale.fY)
				{
					gsBubble[i].v2Scale.fX = 0;
					gsBubble[i].v2Scale.fY = 0;
				}
				
				//Once again pre-draw the bubbles after updating their state
				GameSprite.Update(ref gsBubble[i]);
			}
		}
		
		//Activation of the guard and operation of collision to kill the player
		if (state == OilGuardState.IDLE)
		{
			//Spot is pretty close to the guard
			if (GameVector.Distance(ref gsGuard.v2Position, ref levelPacket.player.v2Position) < 256)
			{
				// Only the IDLE branch sets POURING, so the trigger sound and volume boost fire
				// once per guard.
				OilGuardManager.fLoopVolume = 1.0f; //Bubble sound boost
				GameAudio.PlaySFX(OilGuardManager.iSndDump);
				state = OilGuardState.POURING;
			}
		}
		
		if (state == OilGuardState.POURING)
		{
			// fPourAmount grows by 0.15 each frame and is added to the flow's Y scale, so the flow
			// lengthens quadratically: after 10 frames fPourAmount is 1.5 and the scale is about
			// 8.25.
			fPourAmount += INCR_POUR;
			gsFlow.v2Scale.fY += fPourAmount;
			
			// The DYING check makes the oil hit apply only once; without it the alert, stats and
			// ghost-run entry would repeat every frame the player stays inside the flow.
			if (levelPacket.player.state != PlayerState.DYING &&
				levelPacket.player.v2Position.fX > gsFlow.v2Position.fX - gsFlow.fWidth / 2.0f &&
				levelPacket.player.v2Position.fX < gsFlow.v2Position.fX + gsFlow.fWidth / 2.0f &&
				levelPacket.player.v2Position.fY > gsFlow.v2Position.fY &&
				levelPacket.player.v2Position.fY < gsFlow.v2Position.fY + gsFlow.v2Scale.fY)
			{//Uh oh!
				levelPacket.player.v2Velocity.fX *= 0.25f;
				
				if (levelPacket.player.v2Velocity.fY < 0)
					levelPacket.player.v2Velocity.fY *= 0.5f; //"Float" effect to make player fall more slowly
				levelPacket.player.gsImage.clr = new GameColor(GameColorPalette.BLACK); //Model takes on oil color
				levelPacket.player.gsCape[0].clr = new GameColor(GameColorPalette.BLACK); //Cape takes on oil color
				levelPacket.player.gsCape[1].clr = new GameColor(GameColorPalette.BLACK); //Cape takes on oil color
				levelPacket.player.state = PlayerState.DYING; //Dissolve player
				
				//Kick off player from edge if near edge
				if (levelPacket.player.v2Velocity.fY < -5)
				{
					levelPacket.player.v2Velocity.fY = 0;
				}
				
				//Alert time...
				levelPacket.alerts.AddAlert(new GameVector(levelPacket.player.v2Position.fX, levelPacket.player.v2Position.fY), new GameVector(0, 5));
				
				GameDataManager.Data.bDemise[(int)DemiseType.BOILED] = true;
				LevelStats.killedHow = KilledHow.OIL;
				levelPacket.player.AddPlayerInfoToGhostRun(ref levelPacket);
				
				GameAudio.PlaySFX(OilGuardManager.iSndSteam);
			}
		}
		
		//Finish once the structure finishes falling
		if (gsGuard.v2Position.fY - gsGuard.fHeight - GameScreen.Height > levelPacket.tower.fLowestPoint + 256)
		{
			state = OilGuardState.FINISHED;
		}
	}
	
	public void Draw()
	{
		//Draws guard
		GameSprite.Draw(ref gsGuard, false, 1.0f);
		
		GameSprite.Draw(ref gsFlow, false, 1.0f);
		for (int i = 0; i < BUBBLE_COUNT; i++)
		{
			GameSprite.Draw(ref gsBubble[i], false, 1.0f);
		}
	}
	
	public void CleanUp()
	{
		GameSprite.CleanUp(ref gsFlow);
		GameSprite.CleanUp(ref gsGuard);
		for (int i = 0; i < BUBBLE_COUNT; i++)
		{
			GameSprite.CleanUp(ref gsBubble[i]);
		}
	}
}
