using UnityEngine;
using System;
using System.Collections.Generic;

// *************************************************************************************************
// * GameAudio.cs
// *
// * Handles Sound playback and Audio Interface.
// *************************************************************************************************
public static class GameAudio
{
	/// <summary>
	/// Size of the round-robin pool. At most 25 effects sound at once, and the 26th play reuses the
	/// oldest source, cutting it off.
	/// </summary>
	const int NUM_SOURCES = 25;
	const int NUM_LOOPS = 5;
	
	static List<GameSFX> sfx;
	static AudioSource[] audio;
	static GameObject go;
	
	static int iNextSource;
	
	// *********************************************************************************************
	// * Initialize
	// *********************************************************************************************
	/// <summary>
	/// Initialize the Audio.
	/// </summary>
	public static void Initialize()
	{
		// List to hold unique sound effects
		sfx = new List<GameSFX>();
		
		// Game Object play audio
		go = new GameObject();
		go.transform.position = new Vector3(0, 0, -1001);
		
		// Audio array will play Game Objects
		audio = new AudioSource[NUM_SOURCES];
		// All sources sit on one object, so PlaySFX can cycle through them by index alone.
		for(int i = 0; i < NUM_SOURCES; i++)
			audio[i] = go.AddComponent<AudioSource>();
	}
	
	// *********************************************************************************************
	// * LoadSFX
	// *********************************************************************************************
	/// <summary>
	/// Load a single SFX if it has not been loaded already.
	/// </summary>
	/// <param name="sName">The File Name.</param>
	/// <returns>The SFX ID.</returns>
	public static int LoadSFX(string sName)
	{
		// -1 means "not loaded yet". Names are never added twice, so at most one entry matches.
		int iExistingSFX = -1;
		
		// Check to see if SFX has already been loaded
		for (int i = 0; i < sfx.Count; i++)
			if (sfx[i].sName == sName)
				iExistingSFX = i;
		
		// If SFX has not been loaded yet
		if(iExistingSFX == -1)
		{
			GameSFX sfxNew;
			sfxNew.sName = sName;
			// If the resource is absent, the entry still gets an ID, with a null clip.
			sfxNew.clip = (AudioClip)Resources.Load("Audio/" + sName);
			
			sfx.Add(sfxNew);
			iExistingSFX = sfx.Count - 1;
		}
		
		// Return SFX ID
		return iExistingSFX;
	}
	
	// *********************************************************************************************
	// * PlaySFX
	// *********************************************************************************************
	/// <summary>
	/// Play a SFX one time.
	/// </summary>
	/// <param name="iID">The SFX ID.</param>
	public static void PlaySFX(int iID, float fVolume)
	{
		// Unknown IDs are ignored rather than throwing.
		if(iID < 0 || iID >= sfx.Count)
			return;
		
		audio[iNextSource].clip = sfx[iID].clip;
		// Setting 80 with fVolume 0.5 gives 0.8 * 0.5 = 0.4.
		audio[iNextSource].volume = (GameDataManager.Data.iSoundEffectVolume / 100f) * fVolume;
		audio[iNextSource].Play();
		
		// Wrap to 0 after source 24, so the next call takes the next source in turn.
		iNextSource++;
		if(iNextSource >= NUM_SOURCES)
			iNextSource = 0;
	}
	
	public static void PlaySFX(int iID)
	{
		PlaySFX(iID, 1.0f);
	}
}
