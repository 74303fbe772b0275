// Stand-in for UnityEngine.AudioSource (the least the menus' sounds call): it holds whether it is playing and sounds nothing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
	}
}
