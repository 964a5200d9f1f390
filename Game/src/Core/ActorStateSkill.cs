/*
 * Attack state that casts the actor's current skill. Start spawns the ready effect, arms a timer
 * that starts the skill animation after animDelay, rolls a critical hit for heroes and applies any
 * self-harm. When the animation starts, OnAnimStart arms a second timer. On that timer the shoot
 * effect appears at readyDelay and the hit lands at shootDelay, unless the skill hits by trigger,
 * in which case a flying effect calls HitEffectIn on contact. HitEffectIn applies each entry of
 * skillTypes in turn, and OnAnimEnd returns the actor to Idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using BTool;

namespace Core
{
    /// <summary>
    /// 使用技能的状态
    /// </summary>
    internal class ActorStateSkill : ActorState
    {
        private float effectTimer;
        private float startAnimTimer;
        private bool canEffectTimer;
        private bool canStartAnimTimer;
        private bool hasReady;
        private bool hasSkillAnimPlay;
        /// <summary>
        /// This multiplier is applied to the ready, shoot and hit effect scales alike.
        /// </summary>
        private float effScaleOffset = 1.5f;
        private EffectPlayer readyEffect;
        private EffectPlayer shootEffect;
        /// <summary>
        /// Rolled only for heroes, so for other actors it keeps whatever value the field already
        /// has.
        /// </summary>
        private Actor.HurtType hurtType;

        internal ActorStateSkill(WarManager warManager, Actor actor) : base(warManager, actor)
        {

        }
        internal override void Start()
        {
            base.Start();

            readyEffect = null;
            shootEffect = null;

            type = Type.Attack;

            ReadyEffectIn();

            startAnimTimer = actor.currSkill.animDelay;
            canStartAnimTimer = true;
            hasSkillAnimPlay = false;
            // A cast cut off by a move leaves its effect timer running; it starts anew in OnAnimStart.
            canEffectTimer = false;

            if (actor.isHero)
            {
                // Crit is a percentage: Crit 25 becomes 0.25, so a roll of 0.25 or below makes
                // this cast critical.
                hurtType = UnityEngine.Random.Range(0f, 1f) <= actor.currWeapon.Crit * 0.01f ? Actor.HurtType.Crit : Actor.HurtType.Normal;
            }

            // Every cast first restores the maximum gold-drop limit; HitEffectIn lowers it to the
            // minimum for skills that include type 3.
            WarManager.dropGoldCountLimit = WarManager.dropGoldCountLimitMax;
            //自残技能
            for (int i = 0; i < actor.currSkill.skillTypes.Length; i++)
            {
                if (actor.currSkill.skillTypes[i].type == 8)
                {
                    // For example, HPMAX 1000 with a value of 10 makes the caster lose 100.
                    actor.BeHurt((int)(actor.HPMAX * actor.currSkill.skillTypes[i].value / 100), Actor.HurtType.HurtSelf);
                }
            }
        }

        internal override void Update()
        {
            base.Update();

            if (canEffectTimer)
            {
                effectTimer += Time.deltaTime;
                // Both delays count from the animation start. If shootDelay is below readyDelay,
                // the timer stops before the shoot effect would appear.
                if (effectTimer >= actor.currSkill.readyDelay && !hasReady)
                {
                    ShootEffectIn();
                    hasReady = true;
                }
                if (effectTimer >= actor.currSkill.shootDelay)
                {
                    // Trigger-hit skills skip this, because the flying effect delivers the hit
                    // itself.
                    if (!actor.currSkill.hitByTrigger)
                    {
                        if (actor.currSkill.targetIsTeammate)
                        {
                            // Skills aimed at teammates use the caster as the single target.
                            HitEffectIn(actor);
                        }
                        else
                        {
                            HitEffectIn(actor.currSkill.target);
                        }
                    }
                    canEffectTimer = false;
                }
            }

            if (canStartAnimTimer)
            {
                startAnimTimer -= Time.deltaTime;
                if (startAnimTimer <= 0)
                {
                    SetAnimation(actor.currSkill.animName, false);
                    canStartAnimTimer = false;
                }
            }
        }





        /// <summary>
        /// 飞行技能的起始出现
        /// </summary>
        protected virtual void ReadyEffectIn()
        {
            // Ready and shoot effects are placed the same way: the actor's offset plus the skill's
            // extra offset, scaled by the absolute x scale so that mirroring does not flip the
            // offset. Pinning y to zero puts the effect on the ground.
            if (!string.IsNullOrEmpty(actor.currSkill.readyEffPrefPath))
            {
                readyEffect = warManager.GetEffect(actor.currSkill.readyEffPrefPath);
                // GetEffect may return nothing; the effect is then skipped.
                if (readyEffect)
                {
                    Vector3 pos = actor.trans.localPosition + (actor.readyEffPos + actor.currSkill.readyEffPosAdd) * Mathf.Abs(actor.trans.localScale.x);
                    if (actor.currSkill.readyOnGround)
                    {
                        pos.y = 0;
                    }
                    readyEffect.trans.localPosition = pos;
                    readyEffect.trans.localEulerAngles = new Vector3(0, 0, actor.currSkill.readyEffAngle);
					readyEffect.trans.localScale = actor.currSkill.readyEffScale * Mathf.Abs(actor.trans.localScale.x) * effScaleOffset;
					readyEffect.Play();
                }
            }
        }

        /// <summary>
        /// 射出技能的起始出现
        /// </summary>
        protected virtual void ShootEffectIn()
        {
            if (!string.IsNullOrEmpty(actor.currSkill.shootEffPrefPath))
            {
                shootEffect = warManager.GetEffect(actor.currSkill.shootEffPrefPath);
                if (shootEffect)
                {
                    Vector3 pos = actor.trans.localPosition + (actor.shootEffPos + actor.currSkill.shootEffPosAdd) * Mathf.Abs(actor.trans.localScale.x);
                    if (actor.currSkill.shootOnGround)
                    {
                        pos.y = 0;
                    }
                    shootEffect.trans.localPosition = pos;
                    shootEffect.trans.localEulerAngles = new Vector3(0, 0, actor.currSkill.shootEffAngle);
					shootEffect.trans.localScale = actor.currSkill.shootEffScale * Mathf.Abs(actor.trans.localScale.x) * effScaleOffset;
					shootEffect.Play();
                    // Only a shoot effect that carries EffectFly and belongs to a trigger-hit
                    // skill is launched. Heroes send it at -5 and other actors at +5, and it calls
                    // HitEffectIn with whatever it reaches.
                    EffectFly effectFly = shootEffect.GetComponent<EffectFly>();
                    if (effectFly != null)
                    {
                        if (actor.currSkill.hitByTrigger)
                        {
                            float speed = actor.isHero ? -5 : 5;
                            effectFly.SetInfo(actor, speed, HitEffectIn);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 技能打出去命中后出现的效果
        /// </summary>
        protected virtual void HitEffectIn(Actor target)
        {
            // Each entry is applied on its own, so one skill can, for example, damage, drain rage
            // and stun in a single hit.
            for (int i = 0; i < actor.currSkill.skillTypes.Length; i++)
            {
                if (actor.currSkill.skillTypes[i].type == 1)//普通攻击(value作为攻击力的一个系数)
                {
                    if (SkillTypeContains(3))
                    {
                        // Any skill containing type 3 lowers the gold-drop limit, even when
                        // hitByTrigger keeps it single-target.
                        WarManager.dropGoldCountLimit = WarManager.dropGoldCountLimitMin;
                    }
                    // Type 3 with a timed hit turns the skill into an area hit over the chosen
                    // side's whole list.
                    if (SkillTypeContains(3) && !actor.currSkill.hitByTrigger)
                    {
                        List<Actor> targets = null;
                        if (actor.currSkill.targetIsTeammate)
                        {
                            if (actor.isHero)
                            {
                                targets = warManager.heroManager.actors;
                            }
                            else
                            {
                                targets = warManager.enemyManager.actors;
                            }
                        }
                        else
                        {
                            if (actor.isHero)
                            {
                                targets = warManager.enemyManager.actors;
                            }
                            else
                            {
                                targets = warManager.heroManager.actors;
                            }
                        }
                        for (int j = 0; j < targets.Count; j++)
                        {
                            // Targets are hit one after another: the first at 0.3 s, the second at
                            // 0.6 s, the third at 0.9 s.
                            float delay = 0.3f + j * 0.3f;
                            actor.actorConfig.StartCoroutine(EffectHit(targets[j], hurtType, delay));
                            float hurt = 0;
                            if (actor.isHero)
                            {
                                // For example, Atk 200 with a value of 150 gives 300 before Hurt
                                // applies double damage and the enemy ratio.
                                hurt = actor.currWeapon.Atk * actor.currSkill.skillTypes[i].value / 100f;
                            }
                            else
                            {
                                hurt = Global.Self.LevelManager.CurrMap.CurrBaseInfo.atkBase * actor.currSkill.skillTypes[i].value / 100f;
                            }
                            actor.actorConfig.StartCoroutine(targets[j].BeHurt(Hurt(hurt), hurtType, delay));
                        }
                    }
                    else
                    {
                        EffectHit(target, hurtType);
                        float hurt = 0;
                        if (actor.isHero)
                        {
                            hurt = actor.currWeapon.Atk * actor.currSkill.skillTypes[i].value / 100f;
                        }
                        else
                        {
                            hurt = Global.Self.LevelManager.CurrMap.CurrBaseInfo.atkBase * actor.currSkill.skillTypes[i].value / 100f;
                        }
                        target.BeHurt(Hurt(hurt), hurtType);
                    }
                }
                if (actor.currSkill.skillTypes[i].type == 2)//HP攻击(value作为攻击HP的一个系数)
                {
                    if (SkillTypeContains(3))
                    {
                        WarManager.dropGoldCountLimit = WarManager.dropGoldCountLimitMin;
                    }
                    if (SkillTypeContains(3) && !actor.currSkill.hitByTrigger)
                    {
                        List<Actor> targets = null;
                        if (actor.currSkill.targetIsTeammate)
                        {
                            if (actor.isHero)
                            {
                                targets = warManager.heroManager.actors;
                            }
                            else
                            {
                                targets = warManager.enemyManager.actors;
                            }
                        }
                        else
                        {
                            if (actor.isHero)
                            {
                                targets = warManager.enemyManager.actors;
                            }
                            else
                            {
                                targets = warManager.heroManager.actors;
                            }
                        }
                        for (int j = 0; j < targets.Count; j++)
                        {
                            float delay = 0.3f + j * 0.3f;
                            actor.actorConfig.StartCoroutine(EffectHit(targets[j], hurtType, delay));
                            // HP damage is based on each target's own maximum: HPMAX 800 with a
                            // value of 15 gives 120.
                            int hurt = (int)(targets[j].HPMAX * actor.currSkill.skillTypes[i].value / 100f);
                            actor.actorConfig.StartCoroutine(targets[j].BeHurt(Hurt(hurt), hurtType, delay));
                        }
                    }
                    else
                    {
                        EffectHit(target, hurtType);
                        int hurt = (int)(target.HPMAX * actor.currSkill.skillTypes[i].value / 100f);
                        // This single-target path passes the value straight to BeHurt, so double
                        // damage and the enemy ratio do not scale it.
                        target.BeHurt(hurt, hurtType);
                    }
                }
                if (actor.currSkill.skillTypes[i].type == 4)//充能(对打击的对象)
                {
                    // The rage goes to the caster, capped at RageMAX; only a hero caster refreshes
                    // the rage display.
                    actor.Rage += (int)(actor.currSkill.skillTypes[i].value);
                    if (actor.Rage > actor.RageMAX)
                    {
                        actor.Rage = actor.RageMAX;
                    }
                    if (actor.isHero)
                    {
                        warManager.RefreshHeroRageEvent(true);
                    }
                }
                if (actor.currSkill.skillTypes[i].type == 5)//治疗(value作为生命值的一个系数)
                {
                    if (SkillTypeContains(3) && !actor.currSkill.hitByTrigger)
                    {
                        List<Actor> targets = null;
                        // The area heal always covers the caster's own side, whatever
                        // targetIsTeammate says.
                        if (actor.isHero)
                        {
                            targets = warManager.heroManager.actors;
                        }
                        else
                        {
                            targets = warManager.enemyManager.actors;
                        }
                        for (int j = 0; j < targets.Count; j++)
                        {
                            float addHP = targets[j].HPMAX * actor.currSkill.skillTypes[i].value / 100f;
                            targets[j].HP += addHP;
                            if (targets[j].HP > targets[j].HPMAX)
                            {
                                targets[j].HP = targets[j].HPMAX;
                            }
                            if (targets[j].isHero)
                            {
                                warManager.RefreshBigStateHeroSliderEvent(targets[j], true);
                            }
                            else
                            {
                                warManager.RefreshBigStateEnemySliderEvent(targets[j], true);
                            }
                            // HP changes at once, but the effect and the number text appear with
                            // the same staggered delays as area hits.
                            float delay = 0.3f + j * 0.3f;
                            actor.actorConfig.StartCoroutine(EffectHit(targets[j], hurtType, delay));
                            warManager.DropTextEvent(delay, Actor.HurtType.Medical, (int)addHP, targets[j].trans.localPosition + new Vector3(0, 0.9f, 0) * targets[j].actorConfig.scale);
                        }
                    }
                    else
                    {
                        // The single heal restores the caster, not the hit target, and shows its
                        // number after a random delay of up to 0.3 s.
                        float addHP = actor.HPMAX * actor.currSkill.skillTypes[i].value / 100f;
                        actor.HP += addHP;
                        if (actor.HP > actor.HPMAX)
                        {
                            actor.HP = actor.HPMAX;
                        }
                        if (actor.isHero)
                        {
                            warManager.RefreshBigStateHeroSliderEvent(actor, true);
                        }
                        else
                        {
                            warManager.RefreshBigStateEnemySliderEvent(actor, true);
                        }
                        EffectHit(actor, hurtType);
                        float delay = UnityEngine.Random.Range(0, 0.3f);
                        warManager.DropTextEvent(delay, Actor.HurtType.Medical, (int)addHP, actor.trans.localPosition + new Vector3(0, 0.9f, 0) * actor.actorConfig.scale);
                    }
                }
                if (actor.currSkill.skillTypes[i].type == 6)//护盾值(value作为生命值的一个系数)
                {
                    EffectHit(target, hurtType);
                    // The shield replaces any current HPExtra rather than adding to it, and is
                    // capped at HPMAX.
                    actor.HPExtra = actor.HPMAX * actor.currSkill.skillTypes[i].value / 100f;
                    if (actor.HPExtra > actor.HPMAX)
                    {
                        actor.HPExtra = actor.HPMAX;
                    }
                    if (actor.isHero)
                    {
                        warManager.RefreshBigStateHeroSliderEvent(actor, true);
                    }
                    else
                    {
                        warManager.RefreshBigStateEnemySliderEvent(actor, true);
                    }
                    // The shield buff and its effect are added only when the caster has none, so
                    // recasting refreshes the value without stacking buffs.
                    if (actor.CurrGainHPExtraBuff == null)
                    {
                        EffectPlayer buffEffect = EffectHit(actor, hurtType, Effect_Table.Kaidun);
                        Buff buff = new Buff_GainHPExtra(buffEffect, 0);
                        buff.RefreshPos(actor);
                        actor.AddBuff(buff);
                    }
                }
                if (actor.currSkill.skillTypes[i].type == 7)//双倍伤害
                {
                    // Double damage goes to every living actor on the caster's side; Hurt doubles
                    // damage dealt by actors for which IsDoubleHurt is true.
                    List<Actor> targets = null;
                    if (actor.isHero)
                    {
                        targets = warManager.heroManager.actors;
                    }
                    else
                    {
                        targets = warManager.enemyManager.actors;
                    }
                    for (int j = 0; j < targets.Count; j++)
                    {
                        if (!targets[j].HasDie)
                        {
                            EffectPlayer buffEffect = EffectHit(targets[j], hurtType);
                            targets[j].AddBuff(new Buff_DoubleHurt(buffEffect, (int)(actor.currSkill.skillTypes[i].value)));
                        }
                    }
                }
                // Dead targets are not stunned, and no effect is spawned for them.
                if (actor.currSkill.skillTypes[i].type == 9 && !target.HasDie)//眩晕
                {
                    EffectPlayer debuffEffect = EffectHit(target, hurtType);
                    target.AddDebuff(new Debuff_Stun(debuffEffect, (int)(actor.currSkill.skillTypes[i].value)));
                }
                if (actor.currSkill.skillTypes[i].type == 10)//换位
                {
                    // The swap reorders the side the target belongs to.
                    if (target.isHero)
                    {
                        warManager.heroManager.ChangePos();
                    }
                    else
                    {
                        warManager.enemyManager.ChangePos();
                    }
                }
                if (actor.currSkill.skillTypes[i].type == 11)//减少能量
                {
                    // Rage loss is floored at zero. A hero caster refreshes the enemy's state bar;
                    // otherwise the hero rage display is refreshed.
                    target.Rage -= (int)(actor.currSkill.skillTypes[i].value);
                    if (target.Rage < 0)
                    {
                        target.Rage = 0;
                    }
                    if (actor.isHero)
                    {
                        warManager.RefreshBigStateEnemySliderEvent(target, true);
                    }
                    else
                    {
                        warManager.RefreshHeroRageEvent(false);
                    }
                }
            }
        }


        /// <summary>
        /// Coroutine form used for staggered area hits: it waits, then shows the same effect as the
        /// immediate overload.
        /// </summary>
        private IEnumerator EffectHit(Actor target, Actor.HurtType hurtType, float delay)//效果命中
        {
            yield return new WaitForSeconds(delay);
            EffectHit(target, hurtType);
            actor.actorConfig.StopCoroutine("EffectHit");
        }
        private EffectPlayer EffectHit(Actor target, Actor.HurtType hurtType)
        {
            return EffectHit(target, hurtType, actor.currSkill.hitEffPrefPath);
        }
        /// <summary>
        /// Critical hits enlarge two hit effects: HuoqiuHit by 1.5, and Shouji by 1.2 while also
        /// switching to ShouBaoji. The result may be null when there is no path or GetEffect
        /// returns nothing, and callers hand that result to buffs as is.
        /// </summary>
        private EffectPlayer EffectHit(Actor target, Actor.HurtType hurtType, string effectPrefPath)
        {
            //暴击特效大小调控
            float offscale = 1;
            if (hurtType == Actor.HurtType.Crit)
            {
                if (Effect_Table.HuoqiuHit.Equals(effectPrefPath))
                {
                    offscale = 1.5f;
                }
                else if (Effect_Table.Shouji.Equals(effectPrefPath))
                {
                    offscale = 1.2f;
                    effectPrefPath = Effect_Table.ShouBaoji;
                }
            }
            EffectPlayer hitEffect = null;
            if (!string.IsNullOrEmpty(effectPrefPath))
            {
                hitEffect = warManager.GetEffect(effectPrefPath);
                if (hitEffect)
                {
                    // The offset comes from the target's hit point plus the skill's extra offset,
                    // scaled by the target's size rather than the caster's.
                    Vector3 pos = target.trans.localPosition + (target.hitEffPos + actor.currSkill.hitEffPosAdd) * Mathf.Abs(target.trans.localScale.x);
                    if (actor.currSkill.hitOnGround)
                    {
                        pos.y = 0;
                    }
                    hitEffect.trans.localPosition = pos;
                    hitEffect.trans.localEulerAngles = new Vector3(0, 0, actor.currSkill.hitEffAngle);
					hitEffect.trans.localScale = actor.currSkill.hitEffScale * Mathf.Abs(target.trans.localScale.x) * effScaleOffset * offscale;
                    hitEffect.Play();
                }
            }
            return hitEffect;
        }
        /// <summary>
        /// Doubling comes first, then the enemy ratio: 100 with double damage and an atkRatio of
        /// 1.5 gives 300.
        /// </summary>
        private float Hurt(float hurt)
        {
            if (actor.IsDoubleHurt())
            {
                hurt *= 2;
            }
            if (!actor.isHero)
            {
                hurt *= ((Enemy)actor).ratioInfo.atkRatio;
            }
            return hurt;
        }
        private bool SkillTypeContains(int type)

        {
            for (int i = 0; i < actor.currSkill.skillTypes.Length; i++)
            {
                if (actor.currSkill.skillTypes[i].type == type)
                {
                    return true;
                }
            }
            return false;
        }




        internal override void OnAnimStart(Spine.AnimationState state, int trackIndex)
        {
            base.OnAnimStart(state, trackIndex);
            hasReady = false;
            effectTimer = 0;
            canEffectTimer = true;
            hasSkillAnimPlay = true;
        }

        internal override void OnAnimEnd(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            // End events that arrive before this cast's animation has started do not drop the
            // state back to Idle.
            if (hasSkillAnimPlay)
            {
                base.OnAnimEnd(state, trackIndex, loopCount);
                SetState(Type.Idle);
            }
        }

        internal override void MoveMsg(bool isMoving)
        {
            base.MoveMsg(isMoving);
            // Moving cuts the cast short and switches to Walk; stopping does not restart the
            // skill.
            if (isMoving)
            {
                SetState(Type.Walk);
            }
        }
    }
}
