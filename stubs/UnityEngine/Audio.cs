// Stand-in for the Unity engine (UnityEngine): audio. Nothing is heard; a source that starts a
// clip is recorded for the player's look command.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		internal WWW www;

		public bool isReadyToPlay { get { return www == null || www.isDone; } }
	}

	public class AudioSource : Component
	{
		public static readonly List<KeyValuePair<string, AudioSource>> started = new List<KeyValuePair<string, AudioSource>>();

		public AudioClip clip;
		public float volume = 1;
		public bool loop;

		public void Play()
		{
			if (clip != null)
				started.Add(new KeyValuePair<string, AudioSource>(clip.name, this));
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}
}
