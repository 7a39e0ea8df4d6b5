// Stand-in for UnityEngine.AudioSource: plays nothing and prints nothing; it only keeps its state.
// A looping source plays until Stop; any other source counts as playing until the frame after Play.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		// Serialized as "clip", "loop", "volume".
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		private bool playing;
		private int playFrame;

		public bool isPlaying
		{
			get
			{
				if (!playing)
					return false;
				if (!loop && Time.frameCount > playFrame)
					playing = false;
				return playing;
			}
		}

		public void Play()
		{
			playing = true;
			playFrame = Time.frameCount;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
