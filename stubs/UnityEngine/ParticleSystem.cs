// Stand-in for Unity's ParticleSystem: it holds whether it plays and emits and its particle cap; nothing is emitted.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying = true;
		public bool enableEmission = true;
		public int maxParticles = 1000;

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }

		public void Clear() { }
	}
}
