/*
 * Base state of an actor's state machine. Each actor keeps one object per state type and points
 * currState at the active one. The message methods are the inputs: by default they request Die,
 * Escape or SettingPos, or arm a delayed switch to Attack. SetState swaps currState and calls
 * Start on the new state. Subclasses override the messages and the Spine animation callbacks to
 * add their own transitions.
 */
using System;
using UnityEngine;
using Spine;

namespace Core
{
    /// <summary>
    /// 单位的状态
    /// </summary>
    internal class ActorState
    {
        /// <summary>
        /// 状态类型
        /// </summary>
        internal enum Type
        {
            Idle = 0, Walk, Attack, Injured, Escape, Die, SettingPos
        }

        protected Actor actor;

        protected WarManager warManager;

        internal Type type;

        /// <param name="warManager">当前战斗管理器</param>
        /// <param name="actor">哪个单位在用次状态</param>
        protected ActorState(WarManager warManager, Actor actor)
        {
            this.warManager = warManager;
            this.actor = actor;
        }

        internal virtual void Start()
        {

        }


        internal virtual void Update()
        {
            // A timer of -1 means no attack is pending. AttackMsg(0) fires on the next Update, and
            // a negative delay never fires.
            if (delayTimer >= 0)
            {
                delayTimer -= Time.deltaTime;
                if (delayTimer <= 0)
                {
                    AttackMsg();
                }
            }
        }



        internal virtual void OnAnimStart(Spine.AnimationState state, int trackIndex)
        {

        }


        internal virtual void OnAnimEnd(Spine.AnimationState state, int trackIndex, int loopCount)
        {

        }




        internal virtual void MoveMsg(bool isMoving)
        {
        }

        internal virtual void DieMsg()
        {
            SetState(Type.Die);
        }


        /// <summary>
        /// Shared by AttackMsg(float) and Update; it lives on this state object alone.
        /// </summary>
        private float delayTimer = -1;
        internal virtual void AttackMsg(float delay)
        {
            delayTimer = delay;
        }
        private void AttackMsg()
        {
            // An escaping actor ignores the delayed attack instead of turning back to fight.
            if (type == Type.Escape)
            {
                return;
            }
            SetState(Type.Attack);
        }

        internal virtual void InjuredMsg()
        {

        }

        internal virtual void EscapeMsg()
        {
            SetState(Type.Escape);
        }

        internal virtual void SettingPosMsg()
        {
            SetState(Type.SettingPos);
        }

        protected void SetState(Type type)
        {
            // Once the actor is dead, only another Die request gets through, so late messages
            // cannot revive its animations.
            if (type != Type.Die && actor.HasDie)
            {
                return;
            }
            // Asking for the state already active does nothing, so Start is not re-run and a
            // running state is not restarted.
            if (actor.currState.type != type)
            {
                switch (type)
                {
                    case Type.Idle: actor.currState = actor.idle; break;
                    case Type.Walk: actor.currState = actor.walk; break;
                    case Type.Attack: actor.currState = actor.attack; break;
                    case Type.Injured: actor.currState = actor.injured; break;
                    case Type.Escape: actor.currState = actor.escape; break;
                    case Type.Die: actor.currState = actor.die; break;
                    case Type.SettingPos: actor.currState = actor.settingPos; break;
                }
                actor.currState.Start();
            }
        }

        protected void SetAnimation(string animName, bool loop)
        {
            // A missing animation name leaves whatever clip is playing on track 0 untouched.
            if (!string.IsNullOrEmpty(animName))
            {
                actor.anim.state.SetAnimation(0, animName, loop);
            }
        }
    }
}
