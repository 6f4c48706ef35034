/*
 * Groups a run's tower string list, player info list and start time.
 */
using System.Collections.Generic;

public class GhostRun
{
	public List<string> sTower;
	public List<GhostPlayerInfo> info;	
	public double dStartTime;
}
