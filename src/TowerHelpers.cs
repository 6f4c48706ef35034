/*
 * Builds the climbing tower from XML tile files and manages the treasure picked up on it. Tower
 * keeps a list of Rooms: each time a room scrolls far enough below the camera it is removed and
 * LoadTowerTile reads one more file, so the stack keeps growing upward. Each file lays out Room
 * and Section tiles and places grips, traps, enemies and treasure relative to the current section,
 * handing them to the managers held in the shared LevelPacket. Room converts grid cells to world
 * positions using the tower's running iHighestRoom, so rooms must be loaded in order.
 * TreasureManager rolls random gems, tracks per-level and in-flight counts, and pays out score and
 * achievements.
 */
using System.Xml;
using System.Collections.Generic;
using System;

class Tower
{
	/// <summary>
	/// Size of sInfinite; also the upper bound for random picks and for iCurrentInfiniteMax.
	/// </summary>
	private const int INFINITE_TILES = 31;
	/// <summary>
	/// Active rooms, oldest (lowest) first; Update reads the last entry as the top room.
	/// </summary>
	public List<Room> room;
	/// <summary>
	/// Running height of the tower in tiles; Room.Initialize multiplies it by 512 to set the
	/// vertical offset of newly read tiles.
	/// </summary>
	public int iHighestRoom;
	/// <summary>
	/// Camera clamp value, rewritten by every Room.Update from the camera position.
	/// </summary>
	public float fLowestPoint;
	//variables for the bonus-win-blurb
	private GameSprite gsTowerTop;
	private GameSprite gsPrincess;
    public static string[] sInfinite;
	/// <summary>
	/// Number of entries already taken from levelPacket.grRun.sTower; once it reaches that list's
	/// count, files are picked at random instead.
	/// </summary>
	private int iFilesLoaded;
    /// <summary>
    /// Exclusive upper bound for the random sInfinite pick when no file is given; grows by one per
    /// load so later entries in the list are unlocked over time.
    /// </summary>
    private int iCurrentInfiniteMax;
	/// <summary>
	/// Set once the tower top and princess sprites exist; guards their update, draw and cleanup.
	/// </summary>
	private bool bDrawTop;

	/// <summary>
	/// Starts an empty tower with zero height; no tile is read here, so LoadTowerTile must be
	/// called before the first Update.
	/// </summary>
	public Tower(ref LevelPacket levelPacket)
	{		
		room = new List<Room>();
		iHighestRoom = 0;
		fLowestPoint = 0f;

        //populate the sInfinite string
        if (sInfinite == null)
        { 
            // The table is static, so only the first Tower fills it. Entry order matters: the
            // random pick in LoadTowerTile starts with only the first seven names available.
            sInfinite = new string[INFINITE_TILES];
            int i = 0;
            //grips
            sInfinite[i++] = "grip_00";
            sInfinite[i++] = "grip_01";
            sInfinite[i++] = "grip_02";
            //extras
            sInfinite[i++] = "extra_00";
            sInfinite[i++] = "extra_01";
            sInfinite[i++] = "extra_02";
            sInfinite[i++] = "extra_03";
            sInfinite[i++] = "extra_04";
            sInfinite[i++] = "extra_05";
            //autopterons
            sInfinite[i++] = "autopteron_00";
            sInfinite[i++] = "autopteron_01";
            sInfinite[i++] = "autopteron_02";
            sInfinite[i++] = "autopteron_03";
            //oil
            sInfinite[i++] = "oil_00";
            sInfinite[i++] = "oil_01";
            sInfinite[i++] = "oil_02";
            //birds
            sInfinite[i++] = "bird_00";
            sInfinite[i++] = "bird_01";
            sInfinite[i++] = "bird_02";
            //knives
            sInfinite[i++] = "knives_00";
            sInfinite[i++] = "knives_01";
            sInfinite[i++] = "knives_02";
            //archers
            sInfinite[i++] = "archer_00";
            sInfinite[i++] = "archer_01";
            sInfinite[i++] = "archer_02";
            //infinites
            sInfinite[i++] = "infinite_00";
            sInfinite[i++] = "infinite_01";
            sInfinite[i++] = "infinite_02";
            sInfinite[i++] = "infinite_03";
            sInfinite[i++] = "infinite_04";
            sInfinite[i++] = "infinite_05";
        }

        // Reset per tower, so each new tower again begins with only indices 0 to 6 (the grips and
        // the first four extras) available for random picks.
        iCurrentInfiniteMax = 7;
	}

	/// <summary>
	/// Updates every room, then replaces each room that went inactive with freshly loaded content,
	/// clamps the camera, and places the tower-top and princess sprites.
	/// </summary>
	public void Update(ref LevelPacket levelPacket)
	{
		for(int i = 0; i < room.Count; i++)
			room[i].Update(ref levelPacket);	
		
		for(int i = 0; i < room.Count; i++)
		{
			if(room[i].bInactive)
			{
				room[i].CleanUp();
				// Removing shifts later rooms down one slot; the decrement makes the loop check
				// the room that moved into index i.
				room.Remove(room[i]);
				i--;
				
				// Each removed room triggers exactly one load, so the number of rooms stays steady
				// while climbing.
				switch(levelPacket.type)
				{
				case TowerType.TRAINING:
					
					// Training towers play their tile list in order; once it runs out, no more
					// tiles are added and the top of the tower appears instead.
					if(levelPacket.iCurrentTrainingTile < levelPacket.sTrainingTiles.Count)
					{
						levelPacket.tower.LoadTowerTile(ref levelPacket, levelPacket.sTrainingTiles[levelPacket.iCurrentTrainingTile]);
						levelPacket.iCurrentTrainingTile++;	
					}
					else if(!bDrawTop) //draw princess
					{
						// Created only once because bDrawTop is set below; later removals in
						// training fall through to nothing.
						gsTowerTop = new GameSprite("tower_top", 1);
						GameSprite.SetOrigin(ref gsTowerTop, gsTowerTop.fWidth/2f, gsTowerTop.fHeight);
						gsTowerTop.fDepth = .03f;
						// Parked off screen; the block further down moves it to the top room every
						// frame.
						gsTowerTop.v2Position = new GameVector(-GameScreen.Height, -GameScreen.Height);

						gsPrincess = new GameSprite("princess", 1);
						GameSprite.SetOrigin(ref gsPrincess, gsPrincess.fWidth/2f, gsPrincess.fHeight);
						gsPrincess.fDepth = .023f;
						gsPrincess.v2Position = new GameVector(-GameScreen.Height, -GameScreen.Height);
						// Tilts the princess by a quarter of pi radians, that is 45 degrees.
						gsPrincess.fRotation = (float)Math.PI/4f;

						bDrawTop = true;
					}

					break;
				
				default:
					
					// No file name is passed, so LoadTowerTile chooses the next file itself
					// (recorded run, base, or random).
					levelPacket.tower.LoadTowerTile(ref levelPacket);
					break;
				}
			}
		}

		//return to origin when beyond the tower
		if(GameCamera.v2Offset.fY > fLowestPoint)
			GameCamera.v2Offset.fY = fLowestPoint;
		
		//track the total number of tiles on the map
		int n = 0;
		for(int i = 0; i < room.Count; i++)
			n += room[i].tile.Length;

		// Relies on at least one room remaining; the top room's top-left tile anchors the
		// tower-top sprite.
		int iTopRoom = levelPacket.tower.room.Count - 1; //top room
		int iLeftTile = 0; //left most tile in room
		int iTopTile = levelPacket.tower.room[iTopRoom].iHeight - 1; //top tile in room
		if(bDrawTop)
		{
			// Sits the tower top 256 units above the centre of the top-left tile, i.e. at that
			// tile's upper edge for a 512-high tile.
			gsTowerTop.v2Position.fY = levelPacket.tower.room[iTopRoom].tile[iLeftTile, iTopTile].v2Position.fY - 256;
			gsTowerTop.v2Position.fX = 0;
			GameSprite.Update(ref gsTowerTop);
		}

		if(bDrawTop)
		{
			// Outside the winning and kissing states the princess is pinned 150 right of and 200
			// above the tower top's origin.
			if(levelPacket.player.state != PlayerState.WINNING && levelPacket.player.state != PlayerState.KISSING)
			{
				gsPrincess.v2Position.fX = gsTowerTop.v2Position.fX + 150;
				gsPrincess.v2Position.fY = gsTowerTop.v2Position.fY - 200;
			}
			else if(levelPacket.player.state == PlayerState.KISSING)
			{
				//align with gsTowerTop
				gsPrincess.v2Position.fX += (gsTowerTop.v2Position.fX - gsPrincess.v2Position.fX) * 0.05f;
			}
				// While kissing, fX eases 5% of the remaining gap per update, e.g. a gap of 100
				// moves her 5, then 4.75; in winning she stays where she was.
				GameSprite.Update(ref gsPrincess);
		}
	}

	/// <summary>
	/// Rooms are drawn first, then the tower top and princess once they exist.
	/// </summary>
	public void Draw()
	{				
		for(int i = 0; i < room.Count; i++)
			room[i].Draw();
		
		if(bDrawTop)
		{
			GameSprite.Draw(ref gsTowerTop, false);
			GameSprite.Draw(ref gsPrincess, false);
		}
	}
	
	/// <summary>
	/// Releases the sprites of every room still in the list; the top sprites are released only if
	/// they were created.
	/// </summary>
	public void CleanUp()
	{
		for(int i = 0; i < room.Count; i++)
			room[i].CleanUp();
		
		if(bDrawTop)
		{
			GameSprite.CleanUp(ref gsTowerTop);
			GameSprite.CleanUp(ref gsPrincess);
		}
	}
	
	//Reads the next tower tile file from Rooms/ one element at a time
	public void LoadTowerTile(ref LevelPacket levelPacket, string sFile = null)
	{		
		//needed because we have to know what room to put the stuff in
		int iRoomIndex = 0;
		// Current room and section cell. Grip, Treasure and other elements are placed relative to
		// the last Section read, so a file must give Room, then Section, before the objects inside
		// it.
		int indexX = 0;
		int indexY = 0;
		
		XmlReader reader = null;
		string filename = String.Empty;
		
		// File choice, in priority order: a set run list in sequence (then random from all 31 once
		// exhausted), "base" for the very first tile, a random unlocked name when no file is
		// given, else the given file.
		if(levelPacket.grRun != null)
		{
			if(iFilesLoaded >= levelPacket.grRun.sTower.Count)
			{        
                // Past the end of the run list the pick uses the full table, not the growing
                // iCurrentInfiniteMax bound.
                int iRnd = GamePacket.rnd.Next(0, INFINITE_TILES);

                filename = sInfinite[iRnd];
			}
			else
			{
				filename = levelPacket.grRun.sTower[iFilesLoaded];
				iFilesLoaded++;
			}
		}
		else if(room.Count == 0)
		{
			//lets us know we are starting at the beginning of the tower doc
			filename = "base";
		}
		else if(sFile == null)
		{			
            // Picks from indices 0 to iCurrentInfiniteMax-1; starting at 7, the bound reaches 31
            // after 24 more loads and then stays there.
            int rnd = GamePacket.rnd.Next(0, iCurrentInfiniteMax);
            if (iCurrentInfiniteMax < INFINITE_TILES)
                iCurrentInfiniteMax++;

            filename = sInfinite[rnd];
		}
		else
			filename = sFile;

		GameFileIO.OpenXML("Rooms/",filename,out reader);
        // Every loaded name is appended to grBuild.sTower, whichever branch chose it.
        levelPacket.grBuild.sTower.Add(filename);

		// Reads element by element; elements without attributes (such as whitespace) are skipped
		// by the check below.
		reader.Read();
		//Read through the doc until we reach the end of file
		while(!reader.EOF)
		{
			//ignore the new lines
			if(reader.AttributeCount > 0)
			{
				switch(reader.Name)
				{
				case "Room":
					
					// Convert.ToInt16 returns 0 for a missing attribute, and Convert.ToBoolean
					// returns false, so absent values default rather than fail.
					int iWidth = Convert.ToInt16(reader.GetAttribute("Width"));
					int iHeight = Convert.ToInt16(reader.GetAttribute("Height"));
					
					Room tRoom = new Room(iWidth, iHeight);
					room.Add(tRoom);
					
					// Later Section and object elements in this file go into the newest room.
					iRoomIndex = room.Count - 1; //set current room to focus on the newest one
					
					break;
					
				case "Section":
					
					indexX = Convert.ToInt16(reader.GetAttribute("X"));
					indexY = Convert.ToInt16(reader.GetAttribute("Y"));
					
					string sName = reader.GetAttribute("Name");
					
					// Sections must fall inside the room's Width and Height, or the tile array
					// index is out of range.
					room[iRoomIndex].Initialize(ref levelPacket, indexX, indexY, sName);							
					
					break;
					
				case "Grip":

					// Object X and Y are offsets from the centre of the current section's tile,
					// e.g. tile at (-512, -1024) with X=40, Y=-100 gives (-472, -1124).
					float fPosX = room[iRoomIndex].tile[indexX, indexY].v2Position.fX + Convert.ToInt16(reader.GetAttribute("X"));
					float fPosY = room[iRoomIndex].tile[indexX, indexY].v2Position.fY + Convert.ToInt16(reader.GetAttribute("Y"));

					bool bBirds = Convert.ToBoolean(reader.GetAttribute("Birds"));
					// Tile columns sit at X = 0, -512, -1024 and so on, so only positions right of
					// zero are flipped.
					bool bFlipped = (fPosX > 0) ? true : false;
					
					GripType type;
					switch(reader.GetAttribute("Type"))
					{
					case "banner_torn-1":		type = GripType.BANNER_TORN_1;		break;
					case "banner_torn-2":		type = GripType.BANNER_TORN_2;		break;
					case "banner-1":			type = GripType.BANNER_1;			break;
					case "banner-2":			type = GripType.BANNER_2;			break;
					case "beam":				type = GripType.BEAM;				break;
					case "brick":				type = GripType.BRICK;				break;
					case "gargoyle":			type = GripType.GARGOYLE;			break;
					case "hole-1":				type = GripType.HOLE_1;				break;
					case "hole-2":				type = GripType.HOLE_2;				break;
					case "ledge":				type = GripType.LEDGE;				break;
					case "tree-1":				type = GripType.TREE_1;				break;
					case "tree-2":				type = GripType.TREE_2;				break;
					case "tree-3":				type = GripType.TREE_3;				break;
					case "vines-1":				type = GripType.VINES_1;			break;
					case "vines-2":				type = GripType.VINES_2;			break;
					case "vines-3":				type = GripType.VINES_3;			break;
					case "window-1":			type = GripType.WINDOW_1;			break;
					case "window-2":			type = GripType.WINDOW_2;			break;
					case "wood":				type = GripType.WOOD;				break;
					// Unknown or missing grip types become _NOTHING instead of raising an error.
					default:					type = GripType._NOTHING;			break;
					}

					levelPacket.grips.AddGrip(type, new GameVector(fPosX, fPosY), bBirds, bFlipped);
					break;
					
				case "Treasure":
					
					// The treasure type comes from its Name; TreasureManager.AddTreasure may still
					// replace skulls and _NOTHING.
					TreasureType tType = Treasure.GetTreasureType(reader.GetAttribute("Name"));

					float x = room[iRoomIndex].tile[indexX, indexY].v2Position.fX + Convert.ToInt16(reader.GetAttribute("X"));
					float y = room[iRoomIndex].tile[indexX, indexY].v2Position.fY + Convert.ToInt16(reader.GetAttribute("Y"));
					
					levelPacket.treasures.AddTreasure(ref levelPacket, tType, new GameVector(x, y));
					
					break;
					
				case "Oil":

					float oiX = room[iRoomIndex].tile[indexX, indexY].v2Position.fX + Convert.ToInt16(reader.GetAttribute("X"));
					float oiY = room[iRoomIndex].tile[indexX, indexY].v2Position.fY + Convert.ToInt16(reader.GetAttribute("Y"));

					levelPacket.oil.Add(oiX, oiY);

					break;
					
				case "Knife":
					
					float knX = room[iRoomIndex].tile[indexX, indexY].v2Position.fX + Convert.ToInt16(reader.GetAttribute("X"));
					float knY = room[iRoomIndex].tile[indexX, indexY].v2Position.fY + Convert.ToInt16(reader.GetAttribute("Y"));
					
					// The knife has two points: where it sits and where its trap lies, both
					// relative to the same tile.
					float tkX = room[iRoomIndex].tile[indexX, indexY].v2Position.fX + Convert.ToInt16(reader.GetAttribute("TrapX"));
					float tkY = room[iRoomIndex].tile[indexX, indexY].v2Position.fY + Convert.ToInt16(reader.GetAttribute("TrapY"));
					
					levelPacket.knives.AddKnifeTrap(new GameVector(knX, knY), new GameVector(tkX, tkY));
					
					break;
					
				case "Autopteron":

					float apX = room[iRoomIndex].tile[indexX, indexY].v2Position.fX + Convert.ToInt16(reader.GetAttribute("X"));
					float apY = room[iRoomIndex].tile[indexX, indexY].v2Position.fY + Convert.ToInt16(reader.GetAttribute("Y"));
					float fStepIncr = (float)Convert.ToDouble(reader.GetAttribute("StepIncr"));
					float fXMod = (float)Convert.ToDouble(reader.GetAttribute("XMod"));
					float fYMod = (float)Convert.ToDouble(reader.GetAttribute("YMod"));
					bool bFixed = Convert.ToBoolean(reader.GetAttribute("Fixed"));
					bool bShrunk = Convert.ToBoolean(reader.GetAttribute("Shrunk"));

					levelPacket.autopterons.AddAutopteron(new GameVector(apX, apY), fStepIncr, fXMod, fYMod, bFixed, bShrunk);

					break;

				case "Archer":

					float aX = room[iRoomIndex].tile[indexX, indexY].v2Position.fX + Convert.ToInt16(reader.GetAttribute("X"));
					float aY = room[iRoomIndex].tile[indexX, indexY].v2Position.fY + Convert.ToInt16(reader.GetAttribute("Y"));
					
					levelPacket.archers.AddArcher(new GameVector(aX, aY));
                    
					break;

				case "Collapsible":

					float cgX = room[iRoomIndex].tile[indexX, indexY].v2Position.fX + Convert.ToInt16(reader.GetAttribute("X"));
					float cgY = room[iRoomIndex].tile[indexX, indexY].v2Position.fY + Convert.ToInt16(reader.GetAttribute("Y"));
					bool bCGFlipped = Convert.ToBoolean(reader.GetAttribute("Flipped"));

					// Each collapsible grip also registers an invisible _NOTHING grip at the same
					// spot and is given whatever AddGrip returns.
					levelPacket.collapsibles.AddCollapsibleGrip(new GameVector(cgX, cgY), bCGFlipped, levelPacket.grips.AddGrip(GripType._NOTHING, new GameVector(cgX, cgY), false, false));

					break;
					
				default:break;
				}
			}
			
			// Advances at the end of each pass, so the loop ends once the reader hits end of file.
			reader.Read();
		}
		
		
		// Adds the height of the last Room read (room 0 if the file declared none) after the whole
		// file, so every section in one file shares the same vertical base.
		iHighestRoom += room[iRoomIndex].iHeight; //add to the highest room after each tile is loaded
		reader.Close();
	}
}

/// <summary>
/// One grid of 512-unit tile sprites; it marks itself inactive once it has fallen far enough below
/// the camera.
/// </summary>
class Room
{
	public GameSprite[,] tile;
	public int iWidth, iHeight;
	public bool bInactive;
	
	public Room(int iWidth, int iHeight)
	{
		this.iWidth = iWidth;
		this.iHeight = iHeight;
		
		// Cells not named by a Section keep bVisible false and are skipped by Update and Draw.
		tile = new GameSprite[iWidth, iHeight];
		
		for(int y = 0; y < iHeight; y++)
		{
			for(int x = 0; x < iWidth; x++)
			{
				tile[x, y].bVisible = false;			
			}
		}
	}
	
	/// <summary>
	/// Creates the sprite for one cell and centres its origin; x grows leftward and y upward (more
	/// negative), both in steps of 512.
	/// </summary>
	public void Initialize(ref LevelPacket levelPacket, int iX, int iY, string sName)
	{
		tile[iX, iY] = new GameSprite(sName, 1);
		GameSprite.SetOrigin(ref tile[iX,iY], tile[iX,iY].fWidth/2, tile[iX,iY].fHeight/2);
		// Example: with iHighestRoom 4, cell (1, 2) lands at (-512, -3072).
		tile[iX, iY].v2Position = new GameVector(-iX * 512f, -levelPacket.tower.iHighestRoom * 512f - iY * 512f);
		tile[iX, iY].fDepth = .03f;
	}
	
	/// <summary>
	/// Only visible cells are updated; every room also overwrites the tower's fLowestPoint to 256
	/// below the camera position.
	/// </summary>
	public void Update(ref LevelPacket levelPacket)
	{		
		//update the active sprites
		for(int y = 0; y < iHeight; y++)
			for(int x = 0; x < iWidth; x++)
				if(tile[x,y].bVisible)	GameSprite.Update(ref tile[x,y]);
		
		//make sure to keep tracking the lowest point created in the active tiles
		levelPacket.tower.fLowestPoint = GameCamera.v2Position.fY - 256;
		
		// Uses column 0 of the top row: its upper edge, minus a screen height, plus the whip
		// length. E.g. tile Y -1024, height 512, screen 720, whip 200 gives -1800; an offset of
		// -1900 makes the room inactive.
		if((tile[0, iHeight-1].v2Position.fY - tile[0, iHeight-1].fHeight/2) - GameScreen.Height + levelPacket.whip.fLength > GameCamera.v2Offset.fY)
			bInactive = true;
	}
	
	public void Draw()
	{
		for(int y = 0; y < iHeight; y++)
			for(int x = 0; x < iWidth; x++)
				if(tile[x,y].bVisible)	GameSprite.Draw(ref tile[x,y], false);
	}
	
	/// <summary>
	/// Cleans every cell, visible or not.
	/// </summary>
	public void CleanUp()
	{
		for(int y = 0; y < iHeight; y++)
			for(int x = 0; x < iWidth; x++)
				GameSprite.CleanUp(ref tile[x,y]);
	}
	
}

/// <summary>
/// Holds live treasure pickups and counts what is collected, split into grabs made while holding on
/// and grabs made mid-jump.
/// </summary>
class TreasureManager
{
	public List<Treasure> treasure;
	private int iSndCollectID;
	/// <summary>
	/// Both stat arrays have 25 slots indexed by the TreasureType value.
	/// </summary>
	public int[] iLevelTreasureStats;
	public int[] iFlightTreasureStats;
	
	public TreasureManager()
	{
		treasure = new List<Treasure>();
		
		iSndCollectID = GameAudio.LoadSFX("treasure");
		
		//init stats
		iLevelTreasureStats = new int[25];
		for(int i=0; i<25; i++) { iLevelTreasureStats[i] = 0; }
		
		iFlightTreasureStats = new int[25];
		for(int i=0; i<25; i++) { iFlightTreasureStats[i] = 0; }
	}
	
	/// <summary>
	/// Updates all treasures, then drops those that reached FINISHED, stepping back one index after
	/// each removal.
	/// </summary>
	public void Update(ref LevelPacket levelPacket)
	{
		for(int i = 0; i < treasure.Count; i++)
			treasure[i].Update(ref levelPacket);
		
		for(int i = 0; i < treasure.Count; i++)
		{
			if(treasure[i].state == TreasureState.FINISHED)
			{
				treasure[i].CleanUp();
				treasure.Remove(treasure[i]);
				i--;
			}
		}
	}
	
	public void Draw()
	{
		for(int i = 0; i < treasure.Count; i++)
			treasure[i].Draw();
	}
	
	public void CleanUp()
	{
		for(int i = 0; i < treasure.Count; i++)
			treasure[i].CleanUp();
		
		// After this the manager holds no list, so it must not be updated, drawn or added to
		// again.
		treasure = null;
	}
	
	/// <summary>
	/// Resolves skulls and _NOTHING into a concrete type before creating the pickup; any other type
	/// is used as given.
	/// </summary>
	public void AddTreasure(ref LevelPacket levelPacket, TreasureType type, GameVector v2Position)
	{
		//check for skulls
		if(type == TreasureType.SKULL)
		{
			
			// In a ghost run, a skull becomes a scepter when the player is below the ghost (larger
			// Y) and a crown otherwise. In the endless climb it is turned into a random gem below.
			if(levelPacket.type == TowerType.GHOST_RUN)
			{
				if(levelPacket.player.v2Position.fY > levelPacket.ghost.v2Position.fY)
					type = TreasureType.SCEPTER;
				else
					type = TreasureType.CROWN;				
			}
			if(levelPacket.type == TowerType.INFINITE)
				type = TreasureType._NOTHING;
		}
		
		//check for random treasure
		if(type == TreasureType._NOTHING)
		{
			// Next(0,100) gives 0 to 99, all covered: diamond 1%, topaz, opal and sapphire 5%
			// each, sardonyx, ruby and agate 9% each, emerald, turquoise and bloodstone 11% each,
			// garnet 24%.
			int iRand = GamePacket.rnd.Next(0,100);
			
			if(iRand == 0)	
				type = TreasureType.DIAMOND;
			else if(iRand > 0 && iRand <= 5)
				type = TreasureType.TOPAZ;
			else if(iRand > 5 && iRand <= 10)
				type = TreasureType.OPAL;
			else if(iRand > 10 && iRand <= 15)
				type = TreasureType.SAPPHIRE;
			else if(iRand > 15 && iRand <= 24)
				type = TreasureType.SARDONYX;
			else if(iRand > 24 && iRand <= 33)
				type = TreasureType.RUBY;
			else if(iRand > 33 && iRand <= 42)
				type = TreasureType.AGATE;
			else if(iRand > 42 && iRand <= 53)
				type = TreasureType.EMERALD;
			else if(iRand > 53 && iRand <= 64)
				type = TreasureType.TURQUOISE;
			else if(iRand > 64 && iRand <= 75)
				type = TreasureType.BLOODSTONE;
			else if(iRand > 75 && iRand <= 99)
				type = TreasureType.GARNET;
		}
		
		// A skull outside the ghost run and the endless climb is kept as a skull.
		Treasure t = new Treasure(type, v2Position);
		treasure.Add(t);
	}
	
	/// <summary>
	/// Only an IDLE treasure can be collected, so repeated calls while it disappears count it once;
	/// the cap and achievement checks at the end still run every call.
	/// </summary>
	public void Collect(int iTreasureID, ref LevelPacket levelPacket)
	{
		if(treasure[iTreasureID].state == TreasureState.IDLE)
		{
			GameAudio.PlaySFX(iSndCollectID);
			treasure[iTreasureID].state = TreasureState.DISAPPEARING;
			
			int treasureIndex = (int)treasure[iTreasureID].type;
			
			// Grabs made while holding on are counted and scored at once; grabs while jumping wait
			// in iFlightTreasureStats for AwardTreasures; in any other state the treasure vanishes
			// uncounted.
			if(levelPacket.player.state == PlayerState.ANGLING || levelPacket.player.state == PlayerState.ATTACHING
				|| levelPacket.player.state == PlayerState.HANGING)
			{
				// Saved lifetime count; capped at 100 further down.
				GameDataManager.Data.iTreasure[treasureIndex]++;
				
				//Track Skulls earned from Training Levels (if we didn't beat the level there is no point in awarding Skull
				//The Achievement, because the Level is so quickly jumped)
				if(treasure[iTreasureID].type == TreasureType.SKULL)
				{
					switch(levelPacket.sTrainingTowerName)
					{
					case "Grips":			GameDataManager.Data.bSkulls[0] = true; break;
					case "Autopterons":		GameDataManager.Data.bSkulls[1] = true; break;
					case "Oil":				GameDataManager.Data.bSkulls[2] = true; break;
					case "Birds":			GameDataManager.Data.bSkulls[3] = true; break;
					case "Knives":			GameDataManager.Data.bSkulls[4] = true; break;
					case "Archers":			GameDataManager.Data.bSkulls[5] = true; break;
					default: break;
					}
					// The skull achievement needs all six training-tower flags set.
					int iCount = 0;
					for(int i=0; i<6; i++) { if(GameDataManager.Data.bSkulls[i]) iCount++; }
					if(iCount == 6)
					{
						GameAchievement.Award(AchievementType.ALAS_POOR_YORICK);
					}
				}
				
				// Score is 100 per index step plus 100, e.g. type index 3 adds 400.
				iLevelTreasureStats[treasureIndex]++;
				
				//score equals 100 + 100 per treasure type
				LevelStats.fScore += (treasureIndex*100) + 100;
				
				//check for too many treasures
				for(int i=0; i<25; i++) { if(GameDataManager.Data.iTreasure[i] >= 100) { GameAchievement.Award(AchievementType.SPOILS_TO_SPARE); } }
			}
			else if(levelPacket.player.state == PlayerState.JUMPING)
			{	
				// Only counted here; saved totals and score are added in AwardTreasures.
				iFlightTreasureStats[treasureIndex]++;
			}
		}
		
		// Caps every saved count at 100 and grants the achievement for any type that reached it.
		for(int i=0; i<25; i++) { if(GameDataManager.Data.iTreasure[i] >= 100) { GameDataManager.Data.iTreasure[i] = 100; GameAchievement.Award(AchievementType.SPOILS_TO_SPARE); } }
			
		//reward for filling treasure book
		bool success = true;
		// The book counts as full when none of the 25 saved counts is zero.
		for(int i=0; i<25; i++) { if(GameDataManager.Data.iTreasure[i] == 0) { success = false; } }
		if(success) { GameAchievement.Award(AchievementType.UNCONSIDERED_TRIFLES); }
	}
	
	/// <summary>
	/// Pays out mid-jump grabs: adds them to saved and level totals, scores them, and empties
	/// iFlightTreasureStats.
	/// </summary>
	public void AwardTreasures(ref LevelPacket levelPacket)
	{
		int iAddedScore = 0;
		int iTotalCollected = 0;
		
		//check your stats for tasty treasures
		for(int i=0; i < 25; i++)
		{
			if(iFlightTreasureStats[i] > 0)
			{
				GameDataManager.Data.iTreasure[i] += iFlightTreasureStats[i];
				
				//no skull tracking for ghost or archer runs because they end instantly on wall collision
				if(i == 24 && iFlightTreasureStats[i] > 0)
				{
					// Index 24 is handled as the skull slot here, with the same per-training-tower
					// flags as in Collect.
					switch(levelPacket.sTrainingTowerName)
					{
					case "Grips":			GameDataManager.Data.bSkulls[0] = true; break;
					case "Autopterons":		GameDataManager.Data.bSkulls[1] = true; break;
					case "Oil":				GameDataManager.Data.bSkulls[2] = true; break;
					case "Birds":			GameDataManager.Data.bSkulls[3] = true; break;
					case "Knives":			GameDataManager.Data.bSkulls[4] = true; break;
					case "Archers":			GameDataManager.Data.bSkulls[5] = true; break;
					default: break;
					}
					int iCount = 0;
					for(int j=0; j<6; j++) { if(GameDataManager.Data.bSkulls[j]) iCount++; }
					if(iCount == 6)
					{
						GameAchievement.Award(AchievementType.ALAS_POOR_YORICK);
					}
				}

				iLevelTreasureStats[i] += iFlightTreasureStats[i];
				
				//bonus points for treasures collected in flight
				iAddedScore += (iFlightTreasureStats[i] * 100 + 100) * (i + 1);
				
				//count all the collected treasures
				iTotalCollected += iFlightTreasureStats[i];
				
				//clear out iFlightTreasureStats at i
				iFlightTreasureStats[i] = 0;
			}
		}
		
		// Each type adds (count*100+100)*(index+1), then the sum is multiplied by the total count:
		// two of type 0 and one of type 3 give (300 + 800) * 3 = 3300.
		LevelStats.fScore += iAddedScore * iTotalCollected;
		
		// Same cap at 100 and book check as Collect, since flight payouts can raise saved counts
		// too.
		for(int i=0; i<25; i++) { if(GameDataManager.Data.iTreasure[i] >= 100) { GameDataManager.Data.iTreasure[i] = 100; GameAchievement.Award(AchievementType.SPOILS_TO_SPARE); } }
			
		//reward for filling treasure book
		bool success = true;
		for(int i=0; i<25; i++) { if(GameDataManager.Data.iTreasure[i] == 0) { success = false; } }
		if(success) { GameAchievement.Award(AchievementType.UNCONSIDERED_TRIFLES); }
	}
}
