// Stand-in for the game's score web service: runs it on 127.0.0.1, on the port given (8642 by
// default), until it is stopped.
using Microsoft.Extensions.Hosting;
public static class Program
{
	public static void Main(string[] args)
	{
		ScoreService.Start(args.Length > 0 ? int.Parse(args[0]) : 8642).WaitForShutdown();
	}
}
