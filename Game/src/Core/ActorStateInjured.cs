/*
 * Plays the hurt animation once and returns to Idle when it ends. A move message with true cuts
 * the animation short and switches straight to Walk.
 */
using LitJson;

namespace Core
{
	/// <summary>
	/// 受伤状态
	/// </summary>
	class ActorStateInjured : ActorState
	{
		private bool hasAddListenComplete;
		internal ActorStateInjured(WarManager warManager, Actor actor) : base(warManager, actor)
		{

		}
		#region 公开方法
		internal override void Start()
		{
			base.Start();
			type = Type.Injured;
			SetAnimation(actor.actorConfig.injured, false);
		}

		internal override void MoveMsg(bool isMoving)
		{
			base.MoveMsg(isMoving);
			if (isMoving)
			{
				SetState(Type.Walk);
			}
		}

		internal override void OnAnimEnd(Spine.AnimationState state, int trackIndex, int loopCount)
		{
			base.OnAnimEnd(state, trackIndex, loopCount);
			// Because the clip does not loop, its end always returns the actor to Idle.
			SetState(Type.Idle);
		}
		#endregion
	}
}
