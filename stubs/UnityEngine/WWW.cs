// Stand-in for the Unity engine (UnityEngine): WWW, a real HTTP GET run in the background.
// HttpClient obeys the http_proxy environment variable, which points the game's URLs at a stand-in.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		string body;
		string failure;
		volatile bool done;

		public WWW(string url)
		{
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await client.GetAsync(url))
					{
						string content = await response.Content.ReadAsStringAsync();
						if (response.IsSuccessStatusCode)
							body = content;
						else
							failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					failure = e.Message;
				}
				done = true;
			});
		}

		public bool isDone { get { return done; } }
		// Null while the request succeeded or is still running.
		public string error { get { return failure; } }
		public string text { get { return body; } }

		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			return new AudioClip { www = this };
		}

		public void Dispose()
		{
		}
	}
}
