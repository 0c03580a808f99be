// Stand-in for the game engine (UnityEngine): ParticleSystem, a play state only; no particles are drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startLifetime = 1f;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Clear() { }
		// Fast-forwards the particles, then pauses the system, as the engine does.
		public void Simulate(float t) { isPlaying = false; }
	}
}
