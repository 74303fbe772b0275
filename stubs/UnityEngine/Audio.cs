// Stand-in for Unity's audio: AudioSource holds its clip, settings and playing state and outputs no sound.
namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom
	}

	/// <summary>A blank clip: Resources loads one, named after its file, for each placeholder.</summary>
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		private bool m_playing;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public bool ignoreListenerPause;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public int priority = 128;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

		/// <summary>From Play (with a clip) or PlayOneShot until Stop: with no sound output, nothing ends by itself.</summary>
		public bool isPlaying { get { return m_playing; } }

		public void Play() { m_playing = clip != null; }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { m_playing |= clip != null; }

		public void Stop() { m_playing = false; }
	}
}
