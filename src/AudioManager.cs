using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sound. Each channel is an AudioSource added to a GameObject under a name, and plays
/// clips loaded by name from Resources/Audio. A call on a channel that was never added, or was
/// removed, or whose object is gone, does nothing.
/// </summary>
public class AudioManager : SingletonBehaviour<AudioManager>
{
	private const string CLIP_FOLDER = "Audio/";

	private class Channel
	{
		public AudioSource source;
		/// <summary>The clip last played on the channel, by Play or PlayOneShot.</summary>
		public string clipName;
	}

	private readonly Dictionary<GameObject, Dictionary<string, Channel>> m_channels = new Dictionary<GameObject, Dictionary<string, Channel>>();

	/// <summary>
	/// Adds the channel once; asking again for the same object and name returns the same source.
	/// </summary>
	public AudioSource AddAudioSource(GameObject go, string name, bool playOnAwake = false)
	{
		Channel channel = Find(go, name);
		if (channel == null)
		{
			Dictionary<string, Channel> channels;
			if (!m_channels.TryGetValue(go, out channels))
			{
				m_channels[go] = channels = new Dictionary<string, Channel>();
			}
			channel = channels[name] = new Channel { source = go.AddComponent<AudioSource>() };
			channel.source.playOnAwake = playOnAwake;
		}
		return channel.source;
	}

	/// <summary>
	/// Plays the clip on the channel in place of what it plays, with these settings.
	/// </summary>
	public void Play(GameObject go, string name, string clipName, float volume = 1f, bool loop = false, float pitch = 1f,
		bool playOnAwake = false, float minDistance = 1f, float maxDistance = 500f, int priority = 128,
		AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic, bool ignoreListenerPause = false)
	{
		Channel channel = Find(go, name);
		AudioClip clip = channel != null ? Load(clipName) : null;
		if (clip == null)
		{
			return;
		}
		AudioSource source = channel.source;
		Set(source, pitch, minDistance, maxDistance, priority, rolloffMode, ignoreListenerPause);
		source.volume = volume;
		source.loop = loop;
		source.playOnAwake = playOnAwake;
		source.clip = clip;
		source.Play();
		channel.clipName = clipName;
	}

	/// <summary>
	/// Plays the clip once over what the channel plays, at volume times volumeScale; the channel's
	/// own clip and volume stay.
	/// </summary>
	public void PlayOneShot(GameObject go, string name, string clipName, float volume = 1f, float pitch = 1f, float volumeScale = 1f,
		float minDistance = 1f, float maxDistance = 500f, int priority = 128,
		AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic, bool ignoreListenerPause = false)
	{
		Channel channel = Find(go, name);
		AudioClip clip = channel != null ? Load(clipName) : null;
		if (clip == null)
		{
			return;
		}
		Set(channel.source, pitch, minDistance, maxDistance, priority, rolloffMode, ignoreListenerPause);
		channel.source.PlayOneShot(clip, volume * volumeScale);
		channel.clipName = clipName;
	}

	/// <summary>
	/// Plays the clip after delay seconds. Each call waits on its own, so two delayed plays on one
	/// channel both happen.
	/// </summary>
	public void PlayWithDelay(GameObject go, string name, string clipName, float delay, float volume = 1f)
	{
		StartCoroutine(PlayAfter(go, name, clipName, delay, volume));
	}

	private IEnumerator PlayAfter(GameObject go, string name, string clipName, float delay, float volume)
	{
		yield return new WaitForSeconds(delay);
		Play(go, name, clipName, volume);
	}

	public void Volume(GameObject go, string name, float volume)
	{
		Channel channel = Find(go, name);
		if (channel != null)
		{
			channel.source.volume = volume;
		}
	}

	public void Stop(GameObject go, string name)
	{
		Channel channel = Find(go, name);
		if (channel != null)
		{
			channel.source.Stop();
		}
	}

	/// <summary>
	/// Stops every channel and drops the delayed plays still waiting.
	/// </summary>
	public void StopAll()
	{
		StopAllCoroutines();
		foreach (Dictionary<string, Channel> channels in m_channels.Values)
		{
			foreach (Channel channel in channels.Values)
			{
				if (channel.source != null)
				{
					channel.source.Stop();
				}
			}
		}
	}

	/// <summary>
	/// Removes the channel and its source; later calls on it do nothing until it is added again.
	/// </summary>
	public void Remove(GameObject go, string name)
	{
		Channel channel = Find(go, name);
		if (channel != null)
		{
			Destroy(channel.source);
			m_channels[go].Remove(name);
		}
	}

	public bool isPlaying(GameObject go, string name)
	{
		Channel channel = Find(go, name);
		return channel != null && channel.source.isPlaying;
	}

	/// <summary>
	/// True while the channel plays and the clip it last played is this one.
	/// </summary>
	public bool isPlaying(GameObject go, string name, string clipName)
	{
		Channel channel = Find(go, name);
		return channel != null && channel.source.isPlaying && channel.clipName == clipName;
	}

	/// <summary>
	/// Pauses every channel but those played with ignoreListenerPause.
	/// </summary>
	public void Pause()
	{
		AudioListener.pause = true;
	}

	public void Resume()
	{
		AudioListener.pause = false;
	}

	/// <summary>
	/// The player's sound setting, kept by User.
	/// </summary>
	public bool IsMute()
	{
		return SingletonBehaviour<User>.instance.mute;
	}

	private Channel Find(GameObject go, string name)
	{
		Dictionary<string, Channel> channels;
		Channel channel;
		if (go == null || !m_channels.TryGetValue(go, out channels) || !channels.TryGetValue(name, out channel) || channel.source == null)
		{
			return null;
		}
		return channel;
	}

	private static AudioClip Load(string clipName)
	{
		AudioClip clip = Resources.Load(CLIP_FOLDER + clipName, typeof(AudioClip)) as AudioClip;
		if (clip == null)
		{
			Debug.LogWarning("AudioManager: no clip named " + clipName);
		}
		return clip;
	}

	private static void Set(AudioSource source, float pitch, float minDistance, float maxDistance, int priority,
		AudioRolloffMode rolloffMode, bool ignoreListenerPause)
	{
		source.pitch = pitch;
		source.minDistance = minDistance;
		source.maxDistance = maxDistance;
		source.priority = priority;
		source.rolloffMode = rolloffMode;
		source.ignoreListenerPause = ignoreListenerPause;
	}
}
