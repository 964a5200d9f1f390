/*
 * Handles an actor's death. The base state plays the death animation once and ignores move, die,
 * attack, injured and escape messages, so nothing can pull the actor out of dying. When the
 * animation ends, the enemy variant hands the fight on to the next enemy or ends the group, then
 * sinks the body each frame and destroys it. The hero variant only clears the war manager's
 * current hero.
 */
using LitJson;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// 死亡状态
    /// </summary>
    class ActorStateDie : ActorState
    {
        internal ActorStateDie(WarManager warManager, Actor actor) : base(warManager, actor)
        {

        }
        #region 公开方法
        internal override void Start()
        {
            base.Start();
            type = Type.Die;
            // The false flag plays the death clip once, so its end fires OnAnimEnd, which the
            // subclasses rely on.
            SetAnimation(actor.actorConfig.die, false);
        }

        internal override void MoveMsg(bool isMoving)
        {
        }

        internal override void DieMsg()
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

    /// <summary>
    /// 死亡状态
    /// </summary>
    class ActorStateDie_Enemy : ActorStateDie
    {
        /// <summary>
        /// Stays false until the death animation finishes, so the body only starts sinking after
        /// the full death clip has played.
        /// </summary>
        private bool canFadeOut;

        internal ActorStateDie_Enemy(WarManager warManager, Actor actor) : base(warManager, actor)
        {

        }

        #region 公开方法
        internal override void Start()
        {
            base.Start();
            canFadeOut = false;
        }

        /// <summary>
        /// Runs once, when the non-looping death clip ends.
        /// </summary>
        internal override void OnAnimEnd(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            base.OnAnimEnd(state, trackIndex, loopCount);
            this.canFadeOut = true;
            // Only the enemy currently being fought affects the battle flow; other dying enemies
            // just fade.
            if (warManager.CurrEnemy == actor)
            {
                warManager.Move(true);
                warManager.CurrEnemy = null;
                // Element 0 of the enemy list becomes the next target; with none left, the group
                // is finished after a 1f delay.
                if (warManager.enemyManager.actors.Count > 0)
                {
                    warManager.CurrEnemy = warManager.enemyManager.actors[0];
                }
                else
                {
                    warManager.GroupOver(1f);
                }
                // Runs the queued hero action once, then clears it so it cannot fire again.
                if (warManager.isWaitingForChangePos)
                {
                    warManager.HeroTurnToToDoEvent.Invoke();
                    warManager.HeroTurnToToDoEvent = null;
                }
            }
            // Starts at index 1, so slot 0 is not moved; each later member gets i * 0.5f, e.g.
            // 0.5f for i = 1 and 1.0f for i = 2.
            for (int i = 1; i < Global.Self.LevelManager.CurrMap.CurrLevel.CurrGroup.Count; i++)
            {
                ((Enemy)Global.Self.LevelManager.CurrMap.CurrLevel.CurrGroup[i]).SettingPos(i * 0.5f);
            }
        }

        internal override void Update()
        {
            base.Update();
            if (this.canFadeOut)
            {
                // The speed scales with screen height and deltaTime, e.g. a 1080-pixel-high screen
                // gives 1.08 units per second downward.
                this.actor.trans.Translate(0f, -Screen.height * 0.001f * Time.deltaTime, 0f);
                // Destroys the actor once its local y has dropped more than one body height below
                // zero.
                if (this.actor.trans.localPosition.y < -this.actor.BodySize.y)
                {
                    this.actor.Destroy();
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// 死亡状态
    /// </summary>
    class ActorStateDie_Hero : ActorStateDie
    {
        internal ActorStateDie_Hero(WarManager warManager, Actor actor) : base(warManager, actor)
        {

        }

        #region 公开方法
        internal override void OnAnimEnd(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            base.OnAnimEnd(state, trackIndex, loopCount);
            // Clearing the current hero only after the death clip ends keeps it referenced while
            // the animation plays.
            warManager.CurrHero = null;
        }

        #endregion
    }
}
