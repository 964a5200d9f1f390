/*
 * Moves an actor back behind the rest of its own side. On start it loops the walk animation and
 * records, once, the teammate furthest from the front. Each Update then steps the actor away from
 * the front until it is clear of that teammate. It then switches to Walk or Idle to match the
 * state of its side's current fighter.
 */
using LitJson;
using UnityEngine;

namespace Core
{
	/// <summary>
	/// 逃离状态
	/// </summary>
	class ActorStateEscape : ActorState
	{
		/// <summary>
		/// Picked once in Start, so later movement of that teammate does not change the target.
		/// </summary>
		protected Actor farthestActor;

		internal ActorStateEscape(WarManager warManager, Actor actor) : base(warManager, actor)
		{

		}

		#region 公开方法
		internal override void Start()
		{
			base.Start();
			type = Type.Escape;
			SetAnimation(actor.actorConfig.walk, true);
			this.farthestActor = GetLastActor();
		}

		/// <summary>
		/// The base returns null; only the subclasses pick a real teammate.
		/// </summary>
		protected virtual Actor GetLastActor()
		{
			return null;
		}

		#endregion
	}

	/// <summary>
	/// 逃离状态
	/// </summary>
	class ActorStateEscape_Enemy : ActorStateEscape
	{
		internal ActorStateEscape_Enemy(WarManager warManager, Actor actor) : base(warManager, actor)
		{

		}

		#region 公开方法
		internal override void Update()
		{
			base.Update();
			// Enemies retreat toward +x at 15 times the enemy move speed.
			this.actor.trans.Translate(warManager.enemyManager.MoveSpeed * 15f, 0f, 0f);
			// For example, with the farthest enemy at x = 10, body width 2, and its own width 1,
			// it stops past 10 + 1 + 1.2 = 12.2.
			if (actor.trans.localPosition.x > farthestActor.trans.localPosition.x + farthestActor.BodySize.x * 0.5f + actor.BodySize.x * 1.2f)
			{
				// Copying the current enemy's state keeps the retreated actor moving or standing
				// with the front line.
				if (warManager.CurrEnemy.currState.type == Type.Walk)
				{
					SetState(Type.Walk);
				}
                else
                {
                    SetState(Type.Idle);
                }
			}
		}

		/// <summary>
		/// Picks the enemy with the largest x. Ties keep the earlier one, and the list must not be
		/// empty because element 0 is read first.
		/// </summary>
		protected override Actor GetLastActor()
		{
			Actor lastActor = warManager.enemyManager.actors[0];
			for (int i = 0; i < warManager.enemyManager.actors.Count; i++)
			{
				Actor other = warManager.enemyManager.actors[i];
				if (other.trans.localPosition.x > lastActor.trans.localPosition.x)
				{
					lastActor = other;
				}
			}
			if (lastActor == this.actor)
			{
				Debug.LogError("最后一个是自己（错）");
			}
			return lastActor;
		}

		#endregion
	}

	/// <summary>
	/// 逃离状态
	/// </summary>
	class ActorStateEscape_Hero : ActorStateEscape
	{
		internal ActorStateEscape_Hero(WarManager warManager, Actor actor) : base(warManager, actor)
		{

		}

		#region 公开方法
		internal override void Update()
		{
			base.Update();
			// Mirror of the enemy case: the actor steps toward -x at twice the hero move speed per
			// Update call.
			this.actor.trans.Translate(-warManager.heroManager.MoveSpeed * 2f, 0f, 0f);
			if (actor.trans.localPosition.x < farthestActor.trans.localPosition.x - farthestActor.BodySize.x * 0.5f - actor.BodySize.x * 1.2f)
			{
				if (warManager.CurrHero.currState.type == Type.Walk)
				{
					SetState(Type.Walk);
				}
				else
				{
					SetState(Type.Idle);
				}
			}
		}

		/// <summary>
		/// Picks the hero with the smallest x, the one furthest behind on the hero side.
		/// </summary>
		protected override Actor GetLastActor()
		{
			Actor lastActor = warManager.heroManager.actors[0];
			for (int i = 0; i < warManager.heroManager.actors.Count; i++)
			{
				Actor other = warManager.heroManager.actors[i];
				if (other.trans.localPosition.x < lastActor.trans.localPosition.x)
				{
					lastActor = other;
				}
			}
			return lastActor;
		}

		#endregion
	}
}
