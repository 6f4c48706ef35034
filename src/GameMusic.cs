using System;
using UnityEngine;

// *************************************************************************************************
// * GameMusic
// *
// * Handles music playback
// *************************************************************************************************
internal static class GameMusic
{
	/// <summary>
	/// Applied once per manager Update. Going from 1 to below 0.01 takes 29 steps (0.85^29 ≈
	/// 0.009), about 0.64 s at 45 steps a second.
	/// </summary>
	const float FADE_OUT_RATE = 0.85f;
	const float FADE_OUT_CUTOFF = 0.01f;

	/// <summary>
	/// An empty string means no track.
	/// </summary>
	static string sCurrentTrack;
	static string sNextTrack;
	static float fMusicVolume;
	
	static AudioClip clip;
	static AudioSource audio;
	
	static GameObject go;
	
	// *********************************************************************************************
	// * Initialize
	// *********************************************************************************************
	/// <summary>
	/// Initialize the music.
	/// </summary>
	public static void Initialize()
	{
		sCurrentTrack = string.Empty;
		sNextTrack = string.Empty;
		
		// Fade multiplier, applied on top of the user's music setting.
		fMusicVolume = 1;
	}

	// *********************************************************************************************
	// * Update
	// *********************************************************************************************
	/// <summary>
	/// Update the music and check for track changes.
	/// </summary>
	public static void Update()
	{
		// Check to see if the next track is pending
		if (sNextTrack != string.Empty)
		{
			// Check to see if the track is different than the one currently playing
			if (sNextTrack != sCurrentTrack)
			{
				// Attempt to fade the previous track out
				fMusicVolume *= FADE_OUT_RATE;
				// The track switches only after the fade, so even the first track waits through a
				// fade from 1.
				if (fMusicVolume < FADE_OUT_CUTOFF)
				{
					sCurrentTrack = sNextTrack;
					sNextTrack = string.Empty;
					
					fMusicVolume = 1;
					
					// The source is created on the first switch and reused afterwards.
					if(go == null)
					{
						// Game Object play audio
						go = new GameObject();
						go.transform.position = new Vector3(0, 0, -1001);
						audio = go.AddComponent<AudioSource>();
					}
					
					// A missing resource leaves a null clip.
					audio.clip = (AudioClip)Resources.Load("Music/" + sCurrentTrack);
					audio.loop = true;
					audio.Play();
				}
			}
			else
			{
				sNextTrack = string.Empty;
				// A fade-out cut short by the same track coming back ends at full volume.
				fMusicVolume = 1;
			}
		}
		
		// Update the music volume
		if(audio != null)
			audio.volume = (GameDataManager.Data.iMusicVolume / 100.0f) * fMusicVolume;
	}

	// *********************************************************************************************
	// * Play
	// *********************************************************************************************
	/// <summary>
	/// Play the requested track.
	/// </summary>
	/// <param name="sTrackName">The next track that will be played.</param>
	public static void Play(string sTrackName)
	{
		// Only records the request, and the latest call wins. Update applies it.
		sNextTrack = sTrackName;
	}
	
	// *********************************************************************************************
	// * Stop
	// *********************************************************************************************
	/// <summary>
	/// Stop playing the current track.
	/// </summary>
	public static void Stop()
	{
	}
}
