/*
 * Walks an actor toward -x to a set x position, then switches to Idle. Move, attack, injury and
 * escape messages are ignored, so the repositioning cannot be interrupted by them.
 */
using LitJson;
using UnityEngine;

namespace Core
{
	/// <summary>
	/// 调整位置状态
	/// </summary>
	class ActorStateSettingPos : ActorState
	{
		private float targetPosX;

		internal ActorStateSettingPos(WarManager warManager, Actor actor) : base(warManager, actor)
		{

		}
		#region 公开方法
		internal override void Start()
		{
			base.Start();
			type = Type.SettingPos;
			SetAnimation(actor.actorConfig.walk, true);
		}

        /// <summary>
        /// Call this before the state updates; until then Update compares against whatever value
        /// was stored last.
        /// </summary>
        internal void SetTargetPosX(float targetPosX)
        {
            this.targetPosX = targetPosX;
        }

		internal override void Update()
		{
			base.Update();
			// Reaching or passing the target ends the move at once, so the actor never steps
			// beyond it.
			if (actor.trans.localPosition.x - targetPosX <= 0)
			{
				SetState(Type.Idle);
				return;
			}
			// Uses the enemy move speed, five times per Update call.
			actor.trans.Translate(-warManager.enemyManager.MoveSpeed * 5f, 0f, 0f);
		}

		internal override void MoveMsg(bool isMoving)
		{
		}

		internal override void AttackMsg(float delay)
		{
		}

		internal override void InjuredMsg()
		{
		}

		internal override void EscapeMsg()
		{
		}
		#endregion
	}
}
