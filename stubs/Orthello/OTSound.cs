// Stand-in for the Orthello 2D plugin: OTSound, one sound of OTSounds, which drives it through
// its messages each frame. It plays its clip through an AudioSource after its delay, as many times
// as asked (0 for ever), and is cut off once it has played for its duration (0 for no limit).
using UnityEngine;

public class OTSound
{
	public enum MessageType
	{
		HasDelay,
		Wait,
		Play,
		Playing,
		Repeat,
		Expired,
		Destroy
	}

	public int tick;

	OTSoundClip soundClip;
	AudioSource source;
	float delay;
	int count;
	float duration;
	float playedTime;
	float clipTime;

	public OTSound(string name, float delay = 0, int count = 1, float duration = 0)
	{
		soundClip = OTSounds.instance.lookup[name.ToLower()];
		source = OTSounds.instance.gameObject.AddComponent<AudioSource>();
		this.delay = delay;
		this.count = count;
		this.duration = duration;
		OTSounds.instance.sounds.Add(this);
	}

	public bool ready { get { return soundClip.ready; } }

	public bool isPlaying { get { return soundClip.clip != null && clipTime < soundClip.clip.length; } }

	public bool _boolMessage(MessageType message, float value = 0)
	{
		switch (message)
		{
			case MessageType.HasDelay:
				return delay > 0;
			case MessageType.Wait:
				delay -= value;
				return true;
			case MessageType.Play:
				source.clip = soundClip.clip;
				source.Play();
				clipTime = 0;
				return true;
			case MessageType.Playing:
				clipTime += value;
				playedTime += value;
				return true;
			case MessageType.Repeat:
				if (count == 0 || --count > 0)
				{
					_boolMessage(MessageType.Play);
					return true;
				}
				return false;
			case MessageType.Expired:
				return duration > 0 && playedTime >= duration;
			case MessageType.Destroy:
				OTSounds.instance.sounds.Remove(this);
				Object.Destroy(source);
				return true;
		}
		return false;
	}
}
