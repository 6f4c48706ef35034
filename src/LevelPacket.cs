/*
 * Gathers one level's tower, its player and ghost, its treasure, grip, cloud, hazard, fireworks
 * and alert managers, its tower type, its training tile list with current index, and its ghost
 * runs into one struct.
 */
using System.Collections.Generic;

struct LevelPacket
{
	public Tower tower;
	
	public Player player;
	public Player ghost;
	
	public TreasureManager treasures;
	public GripManager grips;
	public CloudManager clouds;

	public BirdManager birds;
	public Whip whip;
	public OilGuardManager oil;
	public KnifeTrapManager knives;
	
	public AutopteronManager autopterons;
	
	public ArcherTrapManager archers;
	
	public CollapsibleGripManager collapsibles;
	
	public FireworksManager fireworks;
	public GameAlertManager alerts;
	
	public TowerType type;
	
	public List<string> sTrainingTiles;
	public int iCurrentTrainingTile;
	
	public GhostRun grBuild, grRun;
	public string sTrainingTowerName;
}
