// Plain stand-ins for the engine's AudioSource and AudioClip (UnityEngine 4.x API): not the real engine. No sound
// is made; a clip only has a placeholder length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Every placeholder clip lasts this many seconds.</summary>
		public const float PlaceholderLength = 1f;

		internal float length
		{
			get { return PlaceholderLength; }
		}
	}

	/// <summary>Plays its clip: isPlaying until Stop or Pause, or until the clip's length has passed when not looping.</summary>
	public class AudioSource : Behaviour
	{
		private float playedTime;
		private bool paused;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		/// <summary>Starts the clip, or goes on from where Pause left it (the 4.x behaviour).</summary>
		public void Play()
		{
			if (!paused)
				playedTime = 0f;
			paused = false;
			isPlaying = clip != null;
		}

		public void Pause()
		{
			paused = isPlaying;
			isPlaying = false;
		}

		public void Stop()
		{
			paused = false;
			isPlaying = false;
		}

		/// <summary>Plays the clip once beside the current one; it is not tracked.</summary>
		public void PlayOneShot(AudioClip clip)
		{
		}

		private void Update()
		{
			if (!isPlaying)
				return;
			playedTime += Time.deltaTime;
			if (!loop && playedTime >= clip.length)
				isPlaying = false;
		}
	}
}
