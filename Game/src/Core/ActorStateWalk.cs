/*
 * Keeps an actor in its walk loop. A move message with false drops it back to Idle. The enemy and
 * hero subclasses add a per-Update step of their side's move speed, each in its own direction.
 */
using LitJson;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// 行走状态
    /// </summary>
    class ActorStateWalk : ActorState
    {
        internal ActorStateWalk(WarManager warManager, Actor actor) : base(warManager, actor)
        {

        }
        #region 公开方法
        internal override void Start()
        {
            base.Start();
            type = Type.Walk;
            SetAnimation(actor.actorConfig.walk, true);
            // Clears the death flag every time walking begins, so an actor that walks is treated
            // as alive again.
            this.actor.HasDie = false;
        }

        internal override void MoveMsg(bool isMoving)
        {
            base.MoveMsg(isMoving);
            if (!isMoving)
            {
                SetState(Type.Idle);
            }
        }
        #endregion
    }

    /// <summary>
    /// 行走状态
    /// </summary>
    class ActorStateWalk_Enemy : ActorStateWalk
    {
        internal ActorStateWalk_Enemy(WarManager warManager, Actor actor) : base(warManager, actor)
        {

        }

        #region 公开方法
        /// <summary>
        /// The step is applied once per Update call without deltaTime, so the distance per second
        /// depends on the update rate.
        /// </summary>
        internal override void Update()
        {
            base.Update();
            // Enemies walk toward -x, facing the heroes.
            this.actor.trans.Translate(-warManager.enemyManager.MoveSpeed, 0f, 0f);
        }
        #endregion
    }

    /// <summary>
    /// 行走状态
    /// </summary>
    class ActorStateWalk_Hero : ActorStateWalk
    {
        internal ActorStateWalk_Hero(WarManager warManager, Actor actor) : base(warManager, actor)
        {

        }

        #region 公开方法
        internal override void Update()
        {
            base.Update();
            // Heroes walk toward +x, the opposite direction to enemies.
            this.actor.trans.Translate(warManager.heroManager.MoveSpeed, 0f, 0f);
        }
        #endregion
    }
}
