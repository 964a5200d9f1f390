// A plain stand-in for the skeletal animation runtime (Spine 2.x C# API and its SkeletonAnimation component): not
// the real runtime. There are no skeleton data: every named animation lasts AnimationState.PlaceholderDuration.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	/// <summary>What a track is playing.</summary>
	public class TrackEntry
	{
		internal string animationName;
		internal bool loop;
		internal float time;
	}

	/// <summary>
	/// Plays named animations on tracks. SetAnimation sends End for what the track played and Start for the new
	/// one at once; Update moves the tracks on (delta times TimeScale) and sends Complete at each end (each loop when
	/// looping; a non-looping animation then stays at its end).
	/// </summary>
	public class AnimationState
	{
		/// <summary>The length of every animation, in seconds.</summary>
		public const float PlaceholderDuration = 1f;

		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate Start;
		public event StartEndDelegate End;
		public event CompleteDelegate Complete;

		private readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public float TimeScale { get; set; } = 1f;

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			while (tracks.Count <= trackIndex)
				tracks.Add(null);
			if (tracks[trackIndex] != null && End != null)
				End(this, trackIndex);
			TrackEntry entry = new TrackEntry { animationName = animationName, loop = loop };
			tracks[trackIndex] = entry;
			if (Start != null)
				Start(this, trackIndex);
			return entry;
		}

		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry entry = tracks[i];
				if (entry == null)
					continue;
				float lastTime = entry.time;
				entry.time += delta;
				// A small allowance so that ten frames of 0.1 s end a 1 s animation.
				int lastCount = (int)((lastTime + 1e-4f) / PlaceholderDuration);
				int count = (int)((entry.time + 1e-4f) / PlaceholderDuration);
				bool completed = entry.loop ? count > lastCount : lastCount < 1 && count >= 1;
				if (completed && Complete != null)
					Complete(this, i, count);
			}
		}
	}

	public class Skeleton
	{
		public float R = 1f;
		public float G = 1f;
		public float B = 1f;
		public float A = 1f;
		public bool flipX;
	}
}

/// <summary>The runtime's skeleton data; a placeholder that holds nothing.</summary>
public class SkeletonDataAsset : UnityEngine.Object
{
}

/// <summary>
/// Plays a skeleton on its object. Awake builds state and skeleton (Reset); Update moves the animation on by
/// Time.deltaTime, so it advances only while the object is active and the component enabled.
/// </summary>
public class SkeletonAnimation : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public Spine.AnimationState state;
	public Spine.Skeleton skeleton;

	/// <summary>Builds a new state and skeleton, keeping nothing (no listener, no tint, no animation).</summary>
	public virtual void Reset()
	{
		state = new Spine.AnimationState();
		skeleton = new Spine.Skeleton();
	}

	private void Awake()
	{
		Reset();
	}

	private void Update()
	{
		state.Update(Time.deltaTime);
	}
}
