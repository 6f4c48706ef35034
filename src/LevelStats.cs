/*
 * Holds one run's score, height, treasure and achievement arrays, run string, cause of death and
 * web-post state in static fields.
 */
using Math = System.Math;

static class LevelStats
{	
	public static float fScore;
	public static float fHeight;
	public static int[] iLevelTreasureStats;
	public static bool[] bLevelAchievements;
	public static string sRun;
	
	public static GameWeb gwSubmit;
	public static bool bCanPost;
	
	public static float fScoreToBeat;
	public static KilledHow killedHow;
}
