/*
 * Keeps an actor looping its idle animation. A move message with true switches it to Walk, and any
 * injury switches it to Injured.
 */
using LitJson;

namespace Core
{
	/// <summary>
	/// 待机状态
	/// </summary>
	class ActorStateIdle : ActorState
	{
		internal ActorStateIdle(WarManager warManager, Actor actor) : base(warManager, actor)
		{

		}
		#region 公开方法
		internal override void Start()
		{
			base.Start();
			type = Type.Idle;
			SetAnimation(actor.actorConfig.idle, true);
		}

		internal override void MoveMsg(bool isMoving)
		{
			base.MoveMsg(isMoving);
			if (isMoving)
			{
				SetState(Type.Walk);
			}
		}

		internal override void InjuredMsg()
		{
			base.InjuredMsg();
			SetState(Type.Injured);
		}
		#endregion
	}
}
