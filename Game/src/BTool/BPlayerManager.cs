using UnityEngine;

namespace BTool
{
	/// <summary>
	/// Plays the music (one track at a time, looping or once) and the sounds, with clips loaded from
	/// Resources by path, through two AudioSources on an object of its own that outlives scene loads.
	/// </summary>
	internal class BPlayerManager
	{
		private AudioSource music;
		private AudioSource sound;
		private bool musicPaused;

		private BPlayerManager()
		{
			GameObject go = new GameObject("BPlayerManager");
			Object.DontDestroyOnLoad(go);
			music = go.AddComponent<AudioSource>();
			sound = go.AddComponent<AudioSource>();
		}

		internal static BPlayerManager Create()
		{
			return new BPlayerManager();
		}

		/// <summary>
		/// Replaces the track that is playing.
		/// </summary>
		internal void PlayMusic(string path, bool loop)
		{
			music.clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
			music.loop = loop;
			music.Play();
			musicPaused = false;
		}

		internal void PauseMusic()
		{
			music.Pause();
			musicPaused = true;
		}

		/// <summary>
		/// Goes on with a paused track from where it stopped.
		/// </summary>
		internal void ResumeMusic()
		{
			if (musicPaused)
			{
				music.Play();
				musicPaused = false;
			}
		}

		/// <summary>
		/// Plays the clip over whatever sounds are playing.
		/// </summary>
		internal void PlaySound(string path)
		{
			sound.PlayOneShot(Resources.Load(path, typeof(AudioClip)) as AudioClip);
		}
	}
}
