// Stand-in for the Unity engine (UnityEngine): the application, screen and frame time, as the
// player sets them. Quit is acted on by the player at the end of the frame; OpenURL opens nothing
// and is recorded for the player's look command.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-player");
		public static bool quitRequested;
		public static bool quitCancelled;
		public static readonly List<string> openedURLs = new List<string>();

		public static bool isPlaying { get { return true; } }

		public static void Quit()
		{
			quitRequested = true;
		}

		public static void CancelQuit()
		{
			quitCancelled = true;
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
		}
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 800;
		public static bool fullScreen;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}
}
