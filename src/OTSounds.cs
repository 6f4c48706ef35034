/*
 * Awake makes this component the shared instance and, in play mode, loads every clip and indexes
 * it under its lowercased name. Update clamps volume and, unless muted, sets the listener to it.
 * Each frame it then steps every ready sound through delay, play, repeat and removal by sending it
 * messages. OTSoundClip takes its clip either as assigned or streamed from url.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode()]
public class OTSounds : MonoBehaviour
{	
	public bool mute;
	
	private static OTSounds _instance;
	public static OTSounds instance {get{return _instance;}}
	
	public OTSoundClip[] soundClips;
	public Dictionary<string, OTSoundClip> lookup = new Dictionary<string, OTSoundClip>();
	public List<OTSound> sounds = new List<OTSound>();
	
	public float volume=1;
	
	void Awake()
	{
		_instance = this;
		
		if(Application.isPlaying)
		{
			if(soundClips!=null)
			{
				for(int i=0; i<soundClips.Length; ++i) 
				{
					soundClips[i].Load();
					// A later clip whose lowercased name is already a key is still loaded but not
					// indexed.
					if(!lookup.ContainsKey(soundClips[i].name.ToLower()))
					{
						lookup.Add(soundClips[i].name.ToLower(), soundClips[i]);
					}
				}
			}
		}
	}

	void Update()
	{
		// CALIBRATE
		if(volume<0) volume=0; if(volume>1) volume=1;
		
		if(Application.isPlaying) 
		{
			// MIX AUDIO
			var newVolume = !mute? volume: 0;
			// Muting sets the listener to 0 but leaves volume intact; the listener is written only
			// on change.
			if(newVolume!=AudioListener.volume) AudioListener.volume = newVolume;
		}
		
		// PLAY SOUNDS
		int i=0;
		while(i<sounds.Count)
		{
			var sound = sounds[i];
			if(!sound.ready) { ++i; continue; }
			// i stays put, so this sound runs again at once: tick goes from 0 to 1, then Play
			// fires this same frame unless there is a delay.
			if(sound.tick==0) { ++sound.tick; continue; }
			if(sound.tick==1 && !sound._boolMessage(OTSound.MessageType.HasDelay)) sound._boolMessage(OTSound.MessageType.Play);
			++sound.tick;
			
			if(sound._boolMessage(OTSound.MessageType.HasDelay))
			{
				sound._boolMessage(OTSound.MessageType.Wait, Time.deltaTime);
				if(!sound._boolMessage(OTSound.MessageType.HasDelay)) sound._boolMessage(OTSound.MessageType.Play);
			}
			else
			{
				sound._boolMessage(OTSound.MessageType.Playing, Time.deltaTime);
				if(!sound.isPlaying)
				{
					// i stays put after Destroy, so the loop moves on only once the sound is no
					// longer in sounds.
					if(!sound._boolMessage(OTSound.MessageType.Repeat)) { sound._boolMessage(OTSound.MessageType.Destroy); continue; }
				}
				else if(sound._boolMessage(OTSound.MessageType.Expired)) { sound._boolMessage(OTSound.MessageType.Destroy); continue; }
			}
			++i;
		}
	}
}

[System.Serializable]
public class OTSoundClip
{
	public string name;
	public AudioClip clip;
	
	public bool ready {get{return url==string.Empty || clip.isReadyToPlay;}}
	
	public string url=string.Empty;
	public void Load()
	{
		if(url!=string.Empty)
		{
			WWW audio = new WWW(url);
			clip = audio.GetAudioClip(false,true);
		}
	}
}
