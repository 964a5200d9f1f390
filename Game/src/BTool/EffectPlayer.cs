using UnityEngine;

namespace BTool
{
	/// <summary>
	/// Plays the effect it sits on: Play shows it and IsPlaying holds until one run of duration
	/// seconds is over (runs repeat while loop is set) or Stop hides it.
	/// </summary>
	public class EffectPlayer : MonoBehaviour
	{
		/// <summary>
		/// The effect's root, which the fight places (WarManager sets it).
		/// </summary>
		internal Transform trans;
		public bool loop;
		/// <summary>
		/// Length of one run in seconds (the placeholder prefabs have no art to time it by).
		/// </summary>
		public float duration = 1f;

		private float time;

		internal bool IsPlaying { get; private set; }

		internal void Play()
		{
			time = 0f;
			IsPlaying = true;
			gameObject.SetActive(true);
		}

		internal void Stop()
		{
			IsPlaying = false;
			gameObject.SetActive(false);
		}

		private void Update()
		{
			if (IsPlaying)
			{
				time += Time.deltaTime;
				if (time >= duration)
				{
					if (loop)
					{
						time -= duration;
					}
					else
					{
						Stop();
					}
				}
			}
		}
	}
}
