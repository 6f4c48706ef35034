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
		public static readonly List<AudioSource> started = new List<AudioSource>();

		public AudioClip clip;
		public float volume = 1;
		public bool loop;

		public void Play()
		{
			if (clip != null)
				started.Add(this);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}
}
