/*
 * Runs a level's turn-based fight as a single shared instance. StartWar builds both sides and
 * starts play. Update stops the march once the front hero and enemy are close, and Move(false)
 * then starts a loop: ChangeTurn alternates hero and enemy actions, and NextRound's timer
 * schedules each next switch. GroupOver and GameOver advance or end the level and save, while the
 * Gain methods record drops in currWarGain and the managers and tell the UI. GetEffect keeps a
 * pool of effect objects for each prefab path, and Destroy tears it down.
 */
using BTool;
using DataPlayer;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using Core;

namespace Core
{
    /// <summary>
    /// 关卡中所有英雄与奇术师之间战斗逻辑的管理
    /// </summary>
	internal class WarManager
	{
		internal static WarManager self;

		/// <summary>
		/// 当前被攻击的英雄
		/// </summary>
		private Actor currHero;
		
		/// <summary>
		/// 当前被攻击的奇术师
		/// </summary>
		private Actor currEnemy;

		/// <summary>
		/// 是否已经游戏结束
		/// </summary>
		internal bool hasGameOver;

		/// <summary>
		/// 英雄管理器 - 包含重生逻辑
		/// </summary>
		internal HeroManager heroManager;

		/// <summary>
		/// 奇术师管理器，包含重生逻辑
		/// </summary>
		internal EnemyManager enemyManager;

		/// <summary>
		/// 战场的Transform
		/// </summary>
		internal Transform battleGround;

		/// <summary>
		/// 是否已经轮到英雄攻击
		/// </summary>
		internal bool isHeroTurn = false;

		/// <summary>
		/// 掉落的金币飞向的坐标的Transform
		/// </summary>
		internal Transform goldFlyToPoint;

		/// <summary>
		/// 跳转到的徽章飞向的坐标
		/// </summary>
		internal Transform badgeFlyToPoint;

		/// <summary>
		/// 掉落的物品飞向的坐标的Transform
		/// </summary>
		internal Transform itemFlyToPoint;

		/// <summary>
		/// 伤害浮动文字的代理类型
		/// </summary>
		internal delegate void DropTextDelegate(float delay, Actor.HurtType hurtType, int hp, Vector3 pos);
		
		/// <summary>
		/// 伤害浮动文字
		/// </summary>
		internal DropTextDelegate DropTextEvent;

		/// <summary>
		/// 关卡战斗结束委托类型
		/// </summary>
		internal delegate void GameOverDetegate(bool isWin, float uiChangeDelay);
		
		/// <summary>
		/// 关卡战斗结束，显示关卡战斗结束UI
		/// </summary>
		internal GameOverDetegate GameOverEvent;

		/// <summary>
		/// 刷新当前战斗Actor材料的血条的委托类型
		/// </summary>
		internal delegate void RefreshBigStateHPDelegate(Actor actor, bool hpExtraEnoughReduce);

		/// <summary>
		/// 刷新当前战斗的英雄的血条
		/// </summary>
		internal RefreshBigStateHPDelegate RefreshBigStateHeroSliderEvent;

		/// <summary>
		/// 刷新当前战斗的奇术师的血条
		/// </summary>
		internal RefreshBigStateHPDelegate RefreshBigStateEnemySliderEvent;

		/// <summary>
		/// 切换当前攻击的英雄的委托类型
		/// </summary>
		internal delegate void ChangeCurrActorDelegate(Actor actor);

		/// <summary>
		/// 切换当前攻击的英雄
		/// </summary>
		internal ChangeCurrActorDelegate ChangeCurrHeroEvent;
		
		/// <summary>
		/// 切换当前攻击的奇术师
		/// </summary>
		internal ChangeCurrActorDelegate ChangeCurrEnemyEvent;

		/// <summary>
		/// 刷新整组奇术师的血条的委托类型
		/// </summary>
		internal delegate void RefreshBigStateEnemyGroupDelegate();

		/// <summary>
		/// 正在等待修改前台奇术师的位置
		/// </summary>
		internal bool isWaitingForChangePos = false;

		/// <summary>
		/// 中心生成源点飞出一个飞向目标点的UI资源的委托类型
		/// </summary>
		internal delegate void OnWarGainDelegate(Vector3 startPos, int type, int goldCount, int color, Item item);

		/// <summary>
		/// 中心生成源点飞出一个飞向目标点的UI资源
		/// </summary>
		internal OnWarGainDelegate OnWarGainEventForUIFly;

		/// <summary>
		/// 刷新整组奇术师的血条
		/// </summary>
		internal RefreshBigStateEnemyGroupDelegate RefreshBigStateEnemyGroupEvent;

		/// <summary>
		/// 刷新英雄怒气值的委托类型
		/// </summary>
		internal delegate void RefreshHeroRageDelegate(bool playSound);

		/// <summary>
		/// 刷新英雄怒气值
		/// </summary>
		internal RefreshHeroRageDelegate RefreshHeroRageEvent;

		/// <summary>
		/// 移动
		/// </summary>
		internal delegate void MoveDelegate(bool isMoving);

		/// <summary>
		/// 移动事件
		/// </summary>
		internal MoveDelegate MoveEvent;

		/// <summary>
		/// 英雄攻击
		/// </summary>
		internal delegate void TurnToToDoDelegate();
		
		/// <summary>
		/// 英雄轮到攻击
		/// </summary>
		internal TurnToToDoDelegate HeroTurnToToDoEvent;

		/// <summary>
		/// 奇术师轮到攻击
		/// </summary>
		internal TurnToToDoDelegate EnemyTurnToToDoEvent;
        
        /// <summary>
        /// 英雄Buff计时
        /// </summary>
        internal delegate void BuffTimerDelegate();
        
        /// <summary>
        /// 英雄Buff计时回合的事件
        /// </summary>
		internal BuffTimerDelegate HeroBuffTimerEvent;
        
        /// <summary>
        /// 奇术师Buff计时回合的事件
        /// </summary>
		internal BuffTimerDelegate EnemyBuffTimerEvent;

		/// <summary>
		/// 飞向UI的金币数量上限
		/// </summary>
		internal static int dropGoldCountLimit;
        internal static int dropGoldCountLimitMax = 20;
        internal static int dropGoldCountLimitMin = 5;

		/// <summary>
		/// 当前刷怪进度
		/// </summary>
		private WarGain currWarGain;

		/// <summary>
		/// 回合进度计时
		/// </summary>
		private float changeTurnTimer;
		
		/// <summary>
		/// 是否战斗
		/// </summary>
		private bool canFight;

		/// <summary>
		/// 特效预设物池
		/// </summary>
		private Dictionary<string, List<EffectPlayer>> effectsReusePool = new Dictionary<string, List<EffectPlayer>>();

		private WarManager() { }

		/// <summary>
		/// Repeated calls return the same instance and only rebind battleGround. A fresh instance
		/// is built only after Destroy or Scenery.OnDestroy clears self.
		/// </summary>
		internal static WarManager Create(Transform battleGround)
		{
			if (self == null)
			{
				self = new WarManager();
			}
			self.battleGround = battleGround;
			return self;
		}

		/// <summary>
		/// 当前英雄
		/// </summary>
		internal Actor CurrHero
		{
			get { return currHero; }
			// Every assignment fires both events, even for null or the same actor.
			// OnBeCurrAtkActor is skipped only for null.
			set 
			{
				currHero = value;

				if (currHero != null) 
				{
					currHero.OnBeCurrAtkActor();
				}
				
				if (ChangeCurrHeroEvent != null) 
				{
					ChangeCurrHeroEvent(currHero);
				}
				
				if (RefreshBigStateHeroSliderEvent != null) 
				{
					RefreshBigStateHeroSliderEvent(currHero, true);
				}
			}
		}

		/// <summary>
		/// 当前奇术师
		/// </summary>
		internal Actor CurrEnemy
		{
			get { return currEnemy; }
			set 
			{
				currEnemy = value;
				
				if (currEnemy != null) 
				{
					currEnemy.OnBeCurrAtkActor();
				}
				
				if (ChangeCurrEnemyEvent != null)
				{
					ChangeCurrEnemyEvent(currEnemy);
				}
				
				if (RefreshBigStateEnemySliderEvent != null) 
				{
					RefreshBigStateEnemySliderEvent(currEnemy, true);
				}
			}
		}

		/// <summary>
		/// 本次关卡获取的所有资源
		/// </summary>
		/// <value>The curr level source progress.</value>
		internal WarGain CurrWarGain
		{
			// WarGain is a struct, so this getter hands out a copy of the counters. The items list
			// inside the copy is still the same list object.
			get { return currWarGain; }
		}

		/// <summary>
		/// 开始战斗
		/// </summary>
		internal void StartWar()
		{
			// The flags are reset first and the gains last, after GamePlay, so none are counted
			// from the earlier level.
			hasGameOver = false;
			LevelManager.endlessLevelBaseScale = 0;

			// StartWar expects heroManager and enemyManager to be assigned already, since it calls
			// both without checks.
			Global.Self.LevelManager.SetCurrLevelEnemysForWar();

			heroManager.CreateHeros();
			if (Global.Self.LevelManager.CurrMap.CurrLevel.type == Level.Type.Normal)
			{
				// Only Normal levels pre-build the enemy objects of every group as inactive
				// objects. Endless levels skip this step.
				CreateEnemysBuffer();
			}
			enemyManager.EnemysIn(1f);

			if (RefreshBigStateEnemyGroupEvent != null)
			{
				RefreshBigStateEnemyGroupEvent();
			}
			// These lines reset both turn actions to the default attacks, which drops any override
			// left over from an earlier fight.
			HeroTurnToToDoEvent = HeroTurnAttack;
			EnemyTurnToToDoEvent = EnemyTurnAttack;
			
			GamePlay(true);

			currWarGain.golds = 0;
			currWarGain.badges = 0;
			currWarGain.items = new List<Item>();
			Global.Self.LevelManager.CurrMap.CurrLevel.killMonsterCount = 0;
		}

		/// <summary>
		/// 创建奇术师预缓存，有新的Actor死亡，就暂存
		/// </summary>
		private void CreateEnemysBuffer()
		{
			for (int i = 0; i < Global.Self.LevelManager.CurrMap.CurrLevel.Groups.Count; i++)
			{
				List<Actor> group = Global.Self.LevelManager.CurrMap.CurrLevel.Groups[i];
				for (int j = 0; j < group.Count; j++)
				{
					// Each enemy object is created and then deactivated at once, so that it stays
					// hidden until it is brought in.
					group[j].CreateObject(true);
					group[j].go.SetActive(false);
				}
			}
		}

		/// <summary>
		/// 开始移动
		/// </summary>
		/// <param name="isMoving"><c>true</c> starts moving, <c>false</c> stops.</param>
		internal void Move(bool isMoving)
		{
			// Once the game is over, a start request is ignored. A stop request still reaches the
			// listeners.
			if (isMoving && hasGameOver) { return; }

			if (MoveEvent != null)
			{
				MoveEvent(isMoving);
				// The backdrop is told only when MoveEvent has at least one listener.
				Scenery.self.Move(isMoving);
			}

			if (!hasGameOver)
			{
				// Setting isHeroTurn to true before ChangeTurn makes the first turn after stopping
				// run the enemy branch, because ChangeTurn flips the flag.
				isHeroTurn = true;
				canFight = !isMoving;

				if (!isMoving)
				{
					ChangeTurn();
				}
			}
		}
		
		/// <summary>
		/// 切换回合
		/// </summary>
		internal void Update()
		{
			if (CurrHero != null && CurrEnemy != null && CurrHero.currState != null && CurrEnemy.currState != null)
			{
				if (CurrHero.currState.type == ActorState.Type.Walk || CurrEnemy.currState.type == ActorState.Type.Walk)
				{
					// This is the gap between the enemy's left edge and the hero's right edge. For
					// example, an enemy at 5 with width 2 and a hero at 1 with width 2 give 4 - 2
					// = 2. With a backdrop scale.x of 6, 2 < 3, so the march stops.
					if (CurrEnemy.trans.localPosition.x - CurrEnemy.BodySize.x * 0.5f - (CurrHero.trans.localPosition.x + CurrHero.BodySize.x * 0.5f) < Scenery.self.trans.localScale.x * 0.5f)
					{
						Move(false);
					}
				}
			}

			// The timer only counts while it is positive. A delay of zero or less from NextRound
			// therefore triggers no turn change.
			if (changeTurnTimer > 0)
			{
				changeTurnTimer -= Time.deltaTime;
				if (changeTurnTimer <= 0)
				{
					ChangeTurn();
				}
			}
		}

		/// <summary>
		/// 下回合
		/// </summary>
		/// <param name="delay">Delay.</param>
		private void NextRound(float delay)
		{
			changeTurnTimer = delay;
		}

		/// <summary>
		/// 切换回合
		/// </summary>
		private void ChangeTurn()
		{
			// Setting isHeroTurn to the side that acts lets the following call pick the other
			// side.
			if (hasGameOver) { return; }

			if (canFight)
			{
				if (!isHeroTurn)
				{
					isHeroTurn = true;
					if (CurrHero != null)
					{
						if (CurrHero.HasDie)
						{
							// When the hero cannot act, the flag is set back, so the next
							// ChangeTurn offers the turn to the hero again instead of passing it
							// to the enemy.
							isHeroTurn = false;
						}
						else if (CurrEnemy == null)
						{
							isHeroTurn = false;
						}
						else if (CurrEnemy.HasDie)
						{
							isHeroTurn = false;
						}
						else 
						{
							if (HeroTurnToToDoEvent == null) 
							{
								HeroTurnToToDoEvent = HeroTurnAttack;
							}
							// Any action installed in HeroTurnToToDoEvent runs once. The field is
							// then reset to HeroTurnAttack for later turns.
							HeroTurnToToDoEvent();
							HeroTurnToToDoEvent = HeroTurnAttack;
						}

                        //等待技能结束，才切换回合
						if (CurrHero.currSkill == null)
						{
							NextRound(1.5f);
						}
						else
						{
							NextRound(CurrHero.currSkill.changeTurnDelay);
						}
                    }

                    // The buff timer ticks on every hero branch, whether or not anyone attacked.
                    if (HeroBuffTimerEvent != null)
                    {
                        HeroBuffTimerEvent();
                    }
				}
				else
				{
					isHeroTurn = false;
					if (CurrEnemy != null)
					{
						if (CurrEnemy.HasDie)
						{
							isHeroTurn = true;
						}
						else if (CurrHero == null)
						{
							isHeroTurn = true;
						}
						else if (CurrHero.HasDie)
						{
							isHeroTurn = true;
						}
						else
						{
							if (EnemyTurnToToDoEvent == null)
							{
								EnemyTurnToToDoEvent = EnemyTurnAttack;
							}
							// This works like the hero branch: an installed enemy action runs
							// once, then the default attack returns.
							EnemyTurnToToDoEvent();
							EnemyTurnToToDoEvent = EnemyTurnAttack;
						}

						//等待技能结束，才切换回合
						if (CurrEnemy.currSkill == null)
						{
							NextRound(1.5f);
						}
						else
						{
							NextRound(CurrEnemy.currSkill.changeTurnDelay);
						}
                    }

                    if (EnemyBuffTimerEvent != null)
                    {
                        EnemyBuffTimerEvent();
                    }
				}
			}
		}

		/// <summary>
		/// 根据资料表开始技能技能攻击
		/// </summary>
		private void HeroTurnAttack()
		{
			// The current actor gets argument 0, while the supporting attacks in OtherPosAtk get
			// 0.5, 0.3 or 0.6.
			CurrHero.SkillAtt(0);
			OtherPosAtk(true);
		}

		/// <summary>
		/// 根据资料表开始技能技能攻击
		/// </summary>
		private void EnemyTurnAttack()
		{
			CurrEnemy.SkillAtt(0);
			OtherPosAtk(false);
		}

		/// <summary>
		/// 有些英雄后排也会被触发攻击
		/// </summary>
		/// <param name="isHeroTurn">If set to <c>true</c> is hero.</param>
		internal void OtherPosAtk(bool isHeroTurn)
		{
			if (isHeroTurn)
			{
				for (int i = 0; i < heroManager.actors.Count; i++)
				{
					Actor actor = heroManager.actors[i];
					// If the current actor sits at index 1 itself, it is skipped here and does not
					// attack twice.
					if (actor != CurrHero)
					{
						if (actor.isSecondPosCanAtt)
						{			
							// On the hero side, only slot 1 with isSecondPosCanAtt joins in.
							// Actors further back never do.
							if (i == 1) //第二个位置
							{
								actor.SkillAtt(0.5f);
							}
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < enemyManager.actors.Count; i++)
				{
					Actor actor = enemyManager.actors[i];
					if (actor != CurrEnemy)
					{
						// The second-slot rule wins when both flags apply. For example, an enemy
						// at index 2 that only has isSecondPosCanAtt does not attack.
						if (actor.isSecondPosCanAtt && i == 1) //第二个位置
						{
							actor.SkillAtt(0.3f);
						}
						else if (actor.isAnyPosCanAtt && i != 0) //第一个位置以外
						{
							actor.SkillAtt(0.6f);
						}
					}
				}
			}
		}

		/// <summary>
		/// 获取对应预设物路径的一个可播放特效的预设物
		/// </summary>
		/// <returns>The effect.</returns>
		/// <param name="prefabPath">Prefab path.</param>
		internal EffectPlayer GetEffect(string prefabPath)
		{
			// The first entry that is not playing is reused. The pool for a path therefore grows
			// only to the peak number of effects playing at once from that path. The caller should
			// start the effect before asking again, or the same instance comes back.
			if (effectsReusePool.ContainsKey(prefabPath))
			{
				List<EffectPlayer> ps = effectsReusePool[prefabPath];
				for (int i = 0; i < ps.Count; i++)
				{
					if (!ps[i].IsPlaying)
					{
						return ps[i];
					}
				}

				EffectPlayer p = CreateNewToPool(prefabPath);
				ps.Add(p);
				return p;
			}
			else
			{
				List<EffectPlayer> ps = new List<EffectPlayer>();
				EffectPlayer p = CreateNewToPool(prefabPath);
				ps.Add(p);
				effectsReusePool.Add(prefabPath, ps);
				return p;
			}
		}

		/// <summary>
		/// 创建一个新的加入池的新特效
		/// </summary>
		/// <returns>The new to pool.</returns>
		/// <param name="prefabPath">Prefab path.</param>
		private EffectPlayer CreateNewToPool(string prefabPath)
		{
			EffectPlayer player = null;
			
			// If Resources finds no prefab at the path, this returns null.
			Object prefab = Resources.Load(prefabPath, typeof(GameObject));
			if (prefab)
			{
				GameObject go = (GameObject) Object.Instantiate(prefab);
				player = go.GetComponent<EffectPlayer>();
				if (player)
				{
					player.trans = go.transform;
				}
				else
				{
					// When the root object has no EffectPlayer, a child's EffectPlayer is used.
					// trans still points at the root, so parenting moves the whole object.
					player = go.GetComponentInChildren<EffectPlayer>();
					player.trans = go.transform;
				}
				player.trans.parent = battleGround;
			}

			return player;
		}

		/// <summary>
		/// 游戏继续
		/// </summary>
		internal void GamePlay(bool isPlaying)
		{
			// Pausing sets the shared static flag and sets every actor's animation TimeScale to 0.
			// Resuming sets it back to 1.
			BMonoBehaviour.canUpdate = isPlaying;
			
			if (heroManager != null && heroManager.actors != null)
			{
				for (int i = heroManager.actors.Count, j = 0; j < i; j++)
				{
					heroManager.actors[j].anim.state.TimeScale = (isPlaying) ? 1 : 0;
				}
			}
			
			if (enemyManager != null && enemyManager.actors != null)
			{
				for (int i = enemyManager.actors.Count, j = 0; j < i; j++)
				{
					enemyManager.actors[j].anim.state.TimeScale = (isPlaying) ? 1 : 0;
				}
			}
		}

		/// <summary>
		/// 当前组全部死亡
		/// </summary>
		/// <param name="uiChangeDelay">UI change delay.</param>
		internal void GroupOver(float uiChangeDelay)
		{
			// Clearing the field drops any enemy action installed for the defeated group.
			// ChangeTurn falls back to EnemyTurnAttack when it finds null.
			EnemyTurnToToDoEvent = null;

			if (Global.Self.LevelManager.CurrMap.CurrLevel.type == Level.Type.Normal)
			{
				//刷新关卡进度UI - 正常
				if (RefreshBigStateEnemyGroupEvent != null)
				{
					RefreshBigStateEnemyGroupEvent();
				}
				
				//当前Map当前level的当前group++ 
				if (Global.Self.LevelManager.CurrMap.CurrLevel.NextGroup())
				{
					Global.Self.SavePlayerData();
					enemyManager.EnemysIn(3f);
				}
				else
				{
					GameOver(true, uiChangeDelay);
				}
			}
			else if (Global.Self.LevelManager.CurrMap.CurrLevel.type == Level.Type.Endless)
			{
				//刷新关卡进度UI - 无尽
				Global.Self.LevelManager.CurrMap.SetEndlessLevelScore(Global.Self.LevelManager.CurrMap.CurrLevel.killMonsterCount);
				Global.Self.SavePlayerData();
				Global.Self.LevelManager.SetCurrLevelEnemysForWar();
				enemyManager.EnemysIn(3f);
			}
		}

		/// <summary>
		/// 战斗结束
		/// </summary>
		/// <param name="isWin">If set to <c>true</c> is win.</param>
		internal void GameOver(bool isWin, float uiChangeDelay)
		{
			// The guard makes GameOver run only once per fight.
			if (!hasGameOver)
			{
				hasGameOver = true;
                // Move(false) runs after hasGameOver is set, so listeners get the stop but no new
                // turn is started.
                Move(false);

				currWarGain.star = 0;
				// Each won Normal run adds one star until the level holds 3. For example, a third
				// win at StarCount 2 gives currWarGain.star = 1 and StarCount 3, and the next win
				// gives 0.
				if (isWin && Global.Self.LevelManager.CurrMap.CurrLevel.type == Level.Type.Normal && Global.Self.LevelManager.CurrMap.CurrLevel.StarCount < 3)
				{
					currWarGain.star = 1;
					Global.Self.ItemManager.Stars[0]++;
					Global.Self.LevelManager.CurrMap.CurrLevel.StarCount++;
				}

				GameOverEvent(isWin, uiChangeDelay);
				// The endless score is written on every game over, whatever the level type.
				Global.Self.LevelManager.CurrMap.SetEndlessLevelScore(Global.Self.LevelManager.CurrMap.CurrLevel.killMonsterCount);
				Global.Self.SavePlayerData();
			}
		}

		/// <summary>
		/// 将金币加到当前获得的进度中，并将金币加到背包
		/// </summary>
		/// <param name="gainCount">Gain count.</param>
		internal void GainGolds(Vector3 startPos, int gainCount)
		{
			// The full amount goes into the level totals and into ItemManager. Only the count sent
			// to the UI is clamped, so with a limit of 20 a gain of 50 banks 50 but shows 20 coins
			// flying.
			currWarGain.golds += gainCount;

			Global.Self.ItemManager.GainSomeGold(gainCount);

            if (gainCount > dropGoldCountLimit)
            {
                gainCount = dropGoldCountLimit;
            }
            OnWarGainEventForUIFly(startPos, 9, gainCount, 0, null);
		}

		/// <summary>
		/// 加一个水晶到当前获得的进度中，不加水晶到背包，而是加到对应地图存档中
		/// </summary>
		/// <param name="colorQuality">Color quality.</param>
		internal void GainACrystal(Vector3 startPos, int colorQuality)
		{
			// The crystal object only feeds the gains list and the UI. The count itself is stored
			// in the current map.
			Item_Crystal crystal = new Item_Crystal(Global.Self.LevelManager.CurrMapIndex, colorQuality);
			currWarGain.items.Add(crystal);
			Global.Self.LevelManager.CurrMap.GainACrystal(colorQuality);
			OnWarGainEventForUIFly(startPos, 8, 1, colorQuality, crystal);
		}

		/// <summary>
		/// 加一个奇术师徽章到当前获得的进度中，并将n个奇术师徽章加到当前战斗等级在对应地图存档中
		/// </summary>
		internal void GainABadge(Vector3 startPos)
		{
			currWarGain.badges++;
			Global.Self.LevelManager.CurrMap.GainABadge();
			OnWarGainEventForUIFly(startPos, 7, 1, 0, null);
		}

		/// <summary>
		/// 加一件装备到当前获得的进度中，并把实际装备加到背包
		/// </summary>
		/// <param name="colorQuality">Quality number.</param>
		internal void GainAEquip(Vector3 startPos, int type, int colorQuality)
		{
			Item_Equip equip = ItemManager.GetADropEquip(colorQuality, type);
			Global.Self.ItemManager.PutEquipInPackageAtFirstNullIndex(equip);

			Global.Self.AchievementManager.GainANewEquip(equip.Id);

			currWarGain.items.Add(equip);
			// The equipment's own type takes the int slot that the other Gain methods fill with
			// fixed codes.
			OnWarGainEventForUIFly(startPos, type, 1, colorQuality, equip);
		}

		/// <summary>
		/// 销毁资源
		/// </summary>
		internal void Destroy()
		{
			// The backing fields are cleared directly, so no change events fire while tearing
			// down.
			currHero = null;
			currEnemy = null;
			
			if (heroManager != null)
			{
				heroManager.Destroy();
				heroManager = null;
			}
			if (enemyManager != null)
			{
				enemyManager.Destroy();
				enemyManager = null;
			}

			//特效缓存池销毁
			foreach (List<EffectPlayer> list in effectsReusePool.Values)
			{
				if (list != null)
				{
					for (int wi = 0; wi < list.Count; wi++)
					{
						if (list[wi] && list[wi].gameObject)
						{
							Object.Destroy(list[wi].gameObject);
						}
					}
					list.Clear();
				}
			}
			effectsReusePool.Clear();
			// After this, GetEffect cannot be used on this instance, and the next Create builds a
			// new one because self is cleared.
			effectsReusePool = null;

			self = null;
		}

		/// <summary>
		/// 战场获得的资源
		/// </summary>
		internal struct WarGain
		{
			/// <summary>
			/// 获得了多少金币
			/// </summary>
			internal int golds;

			/// <summary>
			/// 获得了多少奇术师徽章
			/// </summary>
			internal int badges;

			/// <summary>
			/// 获得了多少个装备
			/// </summary>
			internal List<Item> items;

            ///本次通关获取的星级
            internal int star;
		}
	}
}
