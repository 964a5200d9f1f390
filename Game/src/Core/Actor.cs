using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BTool;

namespace Core
{
	/// <summary>
	/// A fighter of either side: its figure on the battle ground, its states, its skills, its buffs
	/// and debuffs, and the hits it takes.
	/// </summary>
	internal abstract class Actor
	{
		/// <summary>
		/// 伤害类型
		/// </summary>
		internal enum HurtType
		{
			Normal, Crit, Medical, HurtSelf
		}

		/// <summary>
		/// 职业 (AchievementManager indexes fighters by (int)profession - 1, so the monster comes first)
		/// </summary>
		internal enum Profession
		{
			Monster, Warrior, Asassin, Priest, Mage
		}

		/// <summary>
		/// Size of a figure at scale 1 in battle ground units (the placeholder art has no bounds).
		/// </summary>
		private static readonly Vector3 bodySizeAtScale1 = new Vector3(1f, 2f, 0f);

		internal Transform trans;
		internal GameObject go;
		internal SkeletonAnimation anim;
		internal ActorConfig actorConfig;

		/// <summary>
		/// The skill of the current or last attack.
		/// </summary>
		internal Skill currSkill;

		internal ActorState currState;
		internal ActorState idle;
		internal ActorState walk;
		internal ActorState attack;
		internal ActorState injured;
		internal ActorState escape;
		internal ActorState die;
		internal ActorState settingPos;

		internal bool isHero;
		internal Profession profession;
		internal Item_Equip currWeapon;
		internal Item_Equip currCloth;

		/// <summary>
		/// Seconds from the start of the attack or skill animation to the shoot effect and to the hit.
		/// </summary>
		internal float atkReadyDelay = 0.3f;
		internal float atkShootDelay = 0.4f;
		internal float skillReadyDelay = 0.5f;
		internal float skillShootDelay = 0.6f;

		/// <summary>
		/// Where the ready, shoot and hit effects sit on the figure, at scale 1.
		/// </summary>
		internal Vector3 readyEffPos = new Vector3(0.3f, 0.8f, 0f);
		internal Vector3 shootEffPos = new Vector3(0.5f, 0.8f, 0f);
		internal Vector3 hitEffPos = new Vector3(0f, 0.8f, 0f);

		/// <summary>
		/// Attacks from the second place of the line, or from any place but the first, after the front one.
		/// </summary>
		internal bool isSecondPosCanAtt;
		internal bool isAnyPosCanAtt;

		protected string prefabPath;

		/// <summary>
		/// The basic attack (Attack_Shunpi, Attack_Cisha, Attack_Shandian or Attack_Huoqiu).
		/// </summary>
		protected Skill atkSkill;

		protected WarManager warManager;

		/// <summary>
		/// Whether a double-hurt buff held when the current attack started.
		/// </summary>
		private bool isAttackDoubleHurt;
		protected List<Buff> buffs = new List<Buff>();
		protected List<Debuff> debuffs = new List<Debuff>();

		protected Actor(string prefabPath, Profession profession)
		{
			this.prefabPath = prefabPath;
			this.profession = profession;
			switch (profession)
			{
				case Profession.Asassin:
					atkSkill = new Attack_Cisha();
					break;
				case Profession.Priest:
					atkSkill = new Attack_Shandian();
					isSecondPosCanAtt = true;
					break;
				case Profession.Mage:
					atkSkill = new Attack_Huoqiu();
					isAnyPosCanAtt = true;
					break;
				default:
					atkSkill = new Attack_Shunpi();
					break;
			}
		}

		#region 属性
		internal abstract float HP { get; set; }
		internal abstract float HPMAX { get; }
		internal abstract float HPExtra { get; set; }
		internal abstract int Rage { get; set; }
		internal abstract int RageMAX { get; }
		internal abstract bool HasDie { get; set; }
		internal abstract Buff CurrGainHPExtraBuff { get; set; }

		/// <summary>
		/// The figure's width and height on the battle ground.
		/// </summary>
		internal Vector3 BodySize
		{
			get { return bodySizeAtScale1 * Mathf.Abs(trans.localScale.x); }
		}
		#endregion

		#region 创建与销毁
		/// <summary>
		/// Puts the figure on the battle ground. A buffered figure (true) is only made; the call
		/// with false makes it if needed, shows it and starts it fighting in idle.
		/// </summary>
		internal void CreateObject(bool isBuffer)
		{
			warManager = WarManager.self;
			if (go == null)
			{
				go = (GameObject)Object.Instantiate(Resources.Load(prefabPath, typeof(GameObject)));
				trans = go.transform;
				trans.parent = warManager.battleGround;
				trans.localPosition = Vector3.zero;
				anim = go.GetComponent<SkeletonAnimation>();
				actorConfig = go.GetComponent<ActorConfig>();
				actorConfig.Actor = this;
				SetLook();
			}
			if (isBuffer)
			{
				return;
			}
			go.SetActive(true);

			idle = new ActorStateIdle(warManager, this);
			injured = new ActorStateInjured(warManager, this);
			attack = new ActorStateSkill(warManager, this);
			settingPos = new ActorStateSettingPos(warManager, this);
			if (isHero)
			{
				walk = new ActorStateWalk_Hero(warManager, this);
				escape = new ActorStateEscape_Hero(warManager, this);
				die = new ActorStateDie_Hero(warManager, this);
				warManager.HeroBuffTimerEvent += OnBuffTimer;
			}
			else
			{
				walk = new ActorStateWalk_Enemy(warManager, this);
				escape = new ActorStateEscape_Enemy(warManager, this);
				die = new ActorStateDie_Enemy(warManager, this);
				warManager.EnemyBuffTimerEvent += OnBuffTimer;
			}
			warManager.MoveEvent += OnMove;
			anim.state.Start += OnAnimStart;
			anim.state.Complete += OnAnimEnd;

			currState = idle;
			currState.Start();
		}

		/// <summary>
		/// Scale and tint of the figure; enemies set theirs.
		/// </summary>
		protected virtual void SetLook()
		{
			trans.localScale = Vector3.one * actorConfig.scale;
		}

		/// <summary>
		/// Takes the figure and its effects off the battle ground and stops listening to the fight.
		/// </summary>
		internal void Destroy()
		{
			warManager.MoveEvent -= OnMove;
			warManager.HeroBuffTimerEvent -= OnBuffTimer;
			warManager.EnemyBuffTimerEvent -= OnBuffTimer;
			for (int i = 0; i < buffs.Count; i++)
			{
				buffs[i].Finish();
			}
			buffs.Clear();
			for (int i = 0; i < debuffs.Count; i++)
			{
				debuffs[i].Finish();
			}
			debuffs.Clear();
			Object.Destroy(go);
		}
		#endregion

		#region 每帧
		/// <summary>
		/// Runs the state and the skill, and keeps the buff effects on the figure (ActorConfig calls it each frame).
		/// </summary>
		internal void Update()
		{
			currState.Update();
			if (currSkill != null)
			{
				currSkill.Update();
			}
			for (int i = buffs.Count - 1; i >= 0; i--)
			{
				// A buff finished elsewhere (a team shield broken on another hero) is dropped, so
				// its pooled effect is no longer moved.
				if (buffs[i].times < 0)
				{
					buffs.RemoveAt(i);
				}
				else
				{
					buffs[i].RefreshPos(this);
				}
			}
			for (int i = 0; i < debuffs.Count; i++)
			{
				debuffs[i].RefreshPos(this);
			}
		}

		private void OnAnimStart(Spine.AnimationState state, int trackIndex)
		{
			currState.OnAnimStart(state, trackIndex);
		}

		private void OnAnimEnd(Spine.AnimationState state, int trackIndex, int loopCount)
		{
			currState.OnAnimEnd(state, trackIndex, loopCount);
		}

		private void OnMove(bool isMoving)
		{
			currState.MoveMsg(isMoving);
		}
		#endregion

		#region 攻击
		/// <summary>
		/// The side's turn: attacks with the skill chosen for it, unless a stun holds the actor.
		/// </summary>
		internal void SkillAtt(float delay)
		{
			if (IsStun())
			{
				return;
			}
			Attack(ChooseSkill(), delay);
		}

		/// <summary>
		/// The basic attack; kinds that use other skills choose them.
		/// </summary>
		protected virtual Skill ChooseSkill()
		{
			return atkSkill;
		}

		/// <summary>
		/// Readies the skill against the other side's current actor and sends the attack.
		/// </summary>
		protected void Attack(Skill skill, float delay)
		{
			currSkill = skill;
			isAttackDoubleHurt = HasBuff(Buff.Type.DoubleHurt);
			currSkill.InitForWar(this);
			currSkill.target = isHero ? warManager.CurrEnemy : warManager.CurrHero;
			currState.AttackMsg(delay);
		}

		/// <summary>
		/// The four skill buttons, one turn each (WarManager.HeroTurnToToDoEvent); only heroes have them.
		/// </summary>
		internal virtual void Skill1()
		{
		}

		internal virtual void Skill2()
		{
		}

		internal virtual void Skill3()
		{
		}

		internal virtual void Skill4()
		{
		}

		/// <summary>
		/// Called when the actor becomes the one its side fights with; the fight's screen refreshes
		/// itself through WarManager's events, so the actor has nothing more to do.
		/// </summary>
		internal void OnBeCurrAtkActor()
		{
		}
		#endregion

		#region 受伤
		/// <summary>
		/// Takes the hit (twice over for a crit) from the shield (HPExtra) first and the rest from HP, shows
		/// it, and dies at zero HP.
		/// </summary>
		internal virtual void BeHurt(float hurt, HurtType hurtType)
		{
			if (HasDie)
			{
				return;
			}
			if (hurtType == HurtType.Crit)
			{
				hurt *= 2;
			}
			bool hpExtraEnoughReduce = true;
			float hurtHP = hurt;
			if (HPExtra > 0)
			{
				if (HPExtra >= hurt)
				{
					HPExtra -= hurt;
					hurtHP = 0;
				}
				else
				{
					hurtHP = hurt - HPExtra;
					HPExtra = 0;
				}
				if (HPExtra <= 0)
				{
					hpExtraEnoughReduce = false;
					if (CurrGainHPExtraBuff != null)
					{
						CurrGainHPExtraBuff.Finish();
						buffs.Remove(CurrGainHPExtraBuff);
						CurrGainHPExtraBuff = null;
					}
				}
			}
			HP -= hurtHP;
			if (HP < 0)
			{
				HP = 0;
			}
			if (isHero)
			{
				warManager.RefreshBigStateHeroSliderEvent(this, hpExtraEnoughReduce);
			}
			else
			{
				warManager.RefreshBigStateEnemySliderEvent(this, hpExtraEnoughReduce);
			}
			warManager.DropTextEvent(0, hurtType, (int)hurt, trans.localPosition + new Vector3(0, 0.9f, 0) * actorConfig.scale);
			if (HP <= 0)
			{
				Die();
			}
			else
			{
				currState.InjuredMsg();
			}
		}

		/// <summary>
		/// The same hit after delay seconds (run as a coroutine).
		/// </summary>
		internal IEnumerator BeHurt(float hurt, HurtType hurtType, float delay)
		{
			yield return new WaitForSeconds(delay);
			BeHurt(hurt, hurtType);
		}

		/// <summary>
		/// HP reached zero.
		/// </summary>
		protected virtual void Die()
		{
			HasDie = true;
			currState.DieMsg();
		}
		#endregion

		#region Buff
		internal void AddBuff(Buff buff)
		{
			if (buff.type == Buff.Type.GainHPExtra)
			{
				CurrGainHPExtraBuff = buff;
			}
			buffs.Add(buff);
		}

		internal void AddDebuff(Debuff debuff)
		{
			debuffs.Add(debuff);
		}

		/// <summary>
		/// The current attack doubles its hurt when it started under a double-hurt buff, even after the
		/// side's buff timer (which ticks right after the attack starts) has ended the buff: a buff of
		/// N turns covers the side's next N attacks.
		/// </summary>
		internal bool IsDoubleHurt()
		{
			return isAttackDoubleHurt;
		}

		private bool HasBuff(Buff.Type type)
		{
			for (int i = 0; i < buffs.Count; i++)
			{
				if (buffs[i].type == type)
				{
					return true;
				}
			}
			return false;
		}

		protected bool IsStun()
		{
			for (int i = 0; i < debuffs.Count; i++)
			{
				if (debuffs[i].type == Debuff.Type.Stun)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The side's buff-timer turn: each buff and debuff that counts turns loses one and ends at
		/// zero. The shield buff counts none; it ends when the shield breaks.
		/// </summary>
		private void OnBuffTimer()
		{
			for (int i = buffs.Count - 1; i >= 0; i--)
			{
				if (buffs[i].times > 0)
				{
					buffs[i].times--;
					if (buffs[i].times <= 0)
					{
						buffs[i].Finish();
						buffs.RemoveAt(i);
					}
				}
			}
			for (int i = debuffs.Count - 1; i >= 0; i--)
			{
				if (debuffs[i].times > 0)
				{
					debuffs[i].times--;
					if (debuffs[i].times <= 0)
					{
						debuffs[i].Finish();
						debuffs.RemoveAt(i);
					}
				}
			}
		}
		#endregion
	}
}
