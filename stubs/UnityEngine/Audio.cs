// Stand-in for the Unity engine's AudioSource and AudioClip: they hold their settings and the playing state; no sound is made.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = clip != null;
		public void Pause() => isPlaying = false;
		public void UnPause() => isPlaying = clip != null;
		public void Stop() => isPlaying = false;

		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
		{
		}
	}
}
