// The start: runs the Unity player stand-in on the commands read from standard input, one a line,
// until the game quits or the input ends.
using System;

public static class Program
{
	public static void Main()
	{
		UnityPlayer player = new UnityPlayer(Console.Out);
		string sLine;
		while (!player.bQuit && (sLine = Console.ReadLine()) != null)
			player.Run(sLine);
	}
}
