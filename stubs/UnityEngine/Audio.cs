// Stand-in for the game engine (UnityEngine): AudioSource, AudioClip, AudioListener: play state and time only, no sound device.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, pan, time;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play() { time = 0f; isPlaying = clip != null; }
		public void Stop() { time = 0f; isPlaying = false; }

		// Time runs at the pitch: a source that is not looping stops once its clip has run out.
		private void Update()
		{
			if (!isPlaying) return;
			time += Time.deltaTime * pitch;
			if (time < clip.length) return;
			if (loop) time %= clip.length;
			else Stop();
		}
	}
}
