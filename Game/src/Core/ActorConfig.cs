using UnityEngine;
using BTool;

namespace Core
{
	/// <summary>
	/// The script on an actor prefab: the names of its animations, its scale and tint, and the actor
	/// it belongs to in a fight, which it runs each frame while the fight is not paused.
	/// </summary>
	internal class ActorConfig : BMonoBehaviour
	{
		public string idle = "idle";
		public string walk = "walk";
		public string attack = "attack";
		public string skill = "skill";
		public string injured = "injured";
		public string die = "die";
		public float scale = 1f;
		public Color color = Color.white;

		/// <summary>
		/// The fighter this figure shows (set by Actor.CreateObject).
		/// </summary>
		internal Actor Actor;

		protected override void BUpdate()
		{
			base.BUpdate();
			if (Actor != null)
			{
				Actor.Update();
			}
		}
	}
}
