// Stand-in for the Unity engine's AudioSource and AudioClip: they hold their settings; no sound is made.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public void Play() { }
		public void Pause() { }
		public void Stop() { }

		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
		{
		}
	}
}
