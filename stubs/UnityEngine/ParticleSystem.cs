// Stand-in for Unity's ParticleSystem: it holds whether it plays and emits; nothing is emitted.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying = true;
		public bool enableEmission = true;

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }

		public void Clear() { }
	}
}
