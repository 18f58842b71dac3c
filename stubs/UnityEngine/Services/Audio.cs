// Stand-in for Unity's AudioSource, AudioClip and AudioListener: settings only; no sound is played, so a source
// is never playing.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioSource()
		{
			volume = 1f;
		}

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; }
		public bool isPlaying { get { return false; } }

		public void Play() { }
		public void PlayDelayed(float delay) { }
		public void Stop() { }
	}

	public sealed class AudioListener : Behaviour
	{
	}
}
