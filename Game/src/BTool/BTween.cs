using System;
using UnityEngine;

namespace BTool
{
	/// <summary>
	/// One running tween of a transform: BTools starts it and its runner moves it on each frame by
	/// Time.deltaTime until the time is over, then calls the EndHandler.
	/// </summary>
	internal class BTween
	{
		internal enum EaseType
		{
			Linear,
			BackEaseIn,
			BackEaseOut,
			ExpoEaseIn,
			ExpoEaseOut,
			BounceEaseOut
		}

		internal delegate void EndHandler();

		/// <summary>
		/// What a tween drives; a new tween of the same kind on the same transform replaces the
		/// running one.
		/// </summary>
		internal enum Kind
		{
			Scale,
			Alpha,
			Move,
			Shake
		}

		internal readonly Transform target;
		internal readonly Kind kind;
		internal readonly EndHandler end;
		private readonly float time;
		private readonly EaseType ease;
		/// <summary>
		/// Sets the target's value at the eased share of the way (0 start, 1 end).
		/// </summary>
		private readonly Action<float> apply;
		private float elapsed;

		internal BTween(Transform target, Kind kind, float time, EaseType ease, EndHandler end, Action<float> apply)
		{
			this.target = target;
			this.kind = kind;
			this.time = time;
			this.ease = ease;
			this.end = end;
			this.apply = apply;
		}

		/// <summary>
		/// Moves the tween on by deltaTime; true once it has reached its end value.
		/// </summary>
		internal bool Step(float deltaTime)
		{
			elapsed += deltaTime;
			float t = elapsed >= time ? 1f : elapsed / time;
			apply(Ease(ease, t));
			return t >= 1f;
		}

		/// <summary>
		/// The eased share of the way at time share t (both 0 to 1 at the ends).
		/// </summary>
		internal static float Ease(EaseType ease, float t)
		{
			const float s = 1.70158f;
			switch (ease)
			{
				case EaseType.BackEaseIn:
					return t * t * ((s + 1f) * t - s);
				case EaseType.BackEaseOut:
					t -= 1f;
					return t * t * ((s + 1f) * t + s) + 1f;
				case EaseType.ExpoEaseIn:
					return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
				case EaseType.ExpoEaseOut:
					return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
				case EaseType.BounceEaseOut:
					if (t < 1f / 2.75f)
					{
						return 7.5625f * t * t;
					}
					if (t < 2f / 2.75f)
					{
						t -= 1.5f / 2.75f;
						return 7.5625f * t * t + 0.75f;
					}
					if (t < 2.5f / 2.75f)
					{
						t -= 2.25f / 2.75f;
						return 7.5625f * t * t + 0.9375f;
					}
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				default:
					return t;
			}
		}
	}
}
