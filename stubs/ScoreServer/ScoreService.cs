// Stand-in for the game's score web service (ttt_service.aspx): the four actions the game calls,
// answered from memory in the formats the game parses. It listens on 127.0.0.1; the game's own
// URLs reach it through the http_proxy setting.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public class ScoreService
{
	class Entry
	{
		public string id;
		public string name;
		public int score;
		public string[] packages;
		public string run;
	}

	readonly List<Entry> entries = new List<Entry>();

	public static WebApplication Start(int port)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder();
		builder.Logging.ClearProviders();
		builder.WebHost.UseUrls("http://127.0.0.1:" + port);
		WebApplication app = builder.Build();
		ScoreService service = new ScoreService();
		app.MapGet("/ttt_service.aspx", (HttpRequest request) => service.Answer(request.Query));
		app.Start();
		return app;
	}

	public string Answer(IQueryCollection query)
	{
		lock (entries)
		{
			switch ((string)query["action"])
			{
				case "list_1_2":
					return List(int.Parse(query["low"]), int.Parse(query["high"]));
				case "submit_score_1_0":
					Entry entry = new Entry { id = (entries.Count + 1).ToString(), name = query["name"], score = int.Parse(query["score"]) };
					entries.Add(entry);
					return entry.id;
				case "submit_performance_1_0":
					return Package(query["score_id"], int.Parse(query["package_id"]), int.Parse(query["total_packages"]), query["data"]);
				case "retrieve_run_1_0":
					Entry found = entries.Find(e => e.run != null && e.name == query["name"] && e.score.ToString() == query["score"]);
					return found == null ? "ERROR" : found.run;
			}
			return "ERROR";
		}
	}

	// The total, then name, score and whether a run is stored, for the ranks from low up to high.
	string List(int low, int high)
	{
		if (entries.Count == 0)
			return "0";
		StringBuilder reply = new StringBuilder(entries.Count + ",");
		foreach (Entry entry in entries.OrderByDescending(e => e.score).Skip(low).Take(high - low))
			reply.Append(entry.name + "," + entry.score + "," + (entry.run != null ? 1 : 0) + ",");
		return reply.ToString();
	}

	// Package k of total; once every one has come, the run is the packages joined in order.
	string Package(string id, int k, int total, string data)
	{
		Entry entry = entries.Find(e => e.id == id);
		if (entry == null || k < 1 || k > total)
			return "ERROR";
		if (entry.packages == null || entry.packages.Length != total)
			entry.packages = new string[total];
		entry.packages[k - 1] = data ?? string.Empty;
		if (entry.packages.All(p => p != null))
			entry.run = string.Concat(entry.packages);
		return "OK";
	}
}
