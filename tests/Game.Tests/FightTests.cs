using System.Collections.Generic;
using BTool;
using Core;
using UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The fight: heroes and enemies (Core.Actor and its kinds) carried through WarManager's turns, and
	/// the rules of ActorStateSkill that the actors carry out.
	/// </summary>
	public class FightTests
	{
		/// <summary>
		/// Runs WarManager each frame, as SceneWar.BUpdate does.
		/// </summary>
		private class WarDriver : BMonoBehaviour
		{
			protected override void BUpdate()
			{
				WarManager.self.Update();
			}
		}

		/// <summary>
		/// What the fight told the screen (the recorders in place of SceneWar's handlers).
		/// </summary>
		private class Screen
		{
			internal readonly List<bool> gameOvers = new List<bool>();
			internal readonly List<int> flyTypes = new List<int>();
			internal int texts;
			internal int rageRefreshes;
		}

		/// <summary>
		/// Sets the fight up on map 0, level 1, as SceneWar's Awake and Start do, with recorders for
		/// its handlers.
		/// </summary>
		private static Screen SetUpWar()
		{
			TestWorld.Started();
			BMonoBehaviour.canUpdate = true;
			UnityEngine.Random.seed = 7;
			Global.Self.LevelManager.SetCurrMap(0);
			Global.Self.LevelManager.CurrMap.SetCurrLevel(0);

			Screen screen = new Screen();
			Transform battleGround = new GameObject("battleGround").transform;
			WarManager war = WarManager.Create(battleGround);
			war.heroManager = HeroManager.Create();
			war.enemyManager = EnemyManager.Create();
			war.RefreshBigStateHeroSliderEvent = (actor, b) => { };
			war.ChangeCurrHeroEvent = actor => { };
			war.RefreshBigStateEnemySliderEvent = (actor, b) => { };
			war.ChangeCurrEnemyEvent = actor => { };
			war.RefreshBigStateEnemyGroupEvent = () => { };
			war.RefreshHeroRageEvent = sound => screen.rageRefreshes++;
			war.DropTextEvent = (delay, type, hp, pos) => screen.texts++;
			war.OnWarGainEventForUIFly = (pos, type, count, color, item) => screen.flyTypes.Add(type);
			war.GameOverEvent = (isWin, delay) => screen.gameOvers.Add(isWin);
			Object.Instantiate(Resources.Load(SceneryManager.prefabPaths[Global.Self.LevelManager.CurrMapIndex]));
			battleGround.SetParent(Scenery.self.moveCtrlObj);
			new GameObject("SceneWar").AddComponent<WarDriver>();
			return screen;
		}

		/// <summary>
		/// Runs frames of 0.05 s until the fight is over (or the limit).
		/// </summary>
		private static void RunUntilGameOver(Screen screen, int maxFrames)
		{
			for (int i = 0; i < maxFrames && screen.gameOvers.Count == 0; i++)
			{
				EngineHost.RunFrame(0.05f);
			}
		}

		/// <summary>
		/// Runs frames of 0.05 s until the condition holds; fails after maxFrames.
		/// </summary>
		private static void RunUntil(System.Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
				{
					return;
				}
				EngineHost.RunFrame(0.05f);
			}
			Assert.True(condition());
		}

		/// <summary>
		/// Level 1 of map 0 with the first enemy group standing before the heroes and its first
		/// attack over, WarManager running the turns.
		/// </summary>
		private static Screen FightingWar()
		{
			Screen screen = SetUpWar();
			WarManager war = WarManager.self;
			war.StartWar();
			RunUntil(() => war.CurrEnemy != null && screen.texts > 0, 2000);
			return screen;
		}

		/// <summary>
		/// The fighting war with its turns then held (hasGameOver), so each test makes the moves itself.
		/// </summary>
		private static Screen StandingWar()
		{
			Screen screen = FightingWar();
			WarManager.self.hasGameOver = true;
			EngineHost.RunFrames(60, 0.05f);
			return screen;
		}

		/// <summary>
		/// One move of an actor: runs frames until its skill state is over.
		/// </summary>
		private static void Cast(Actor actor, System.Action move)
		{
			move();
			RunUntil(() => actor.currState.type == ActorState.Type.Attack, 40);
			RunUntil(() => actor.currState.type != ActorState.Type.Attack, 100);
		}

		[Fact]
		public void FightOnMap0Level1IsWonThroughItsThreeGroups()
		{
			Screen screen = SetUpWar();
			WarManager war = WarManager.self;
			int goldsBefore = Global.Self.ItemManager.Golds;
			war.StartWar();

			RunUntilGameOver(screen, 40000);

			Assert.Equal(new List<bool> { true }, screen.gameOvers);
			Assert.True(Global.Self.LevelManager.CurrMap.CurrLevel.IsLastGroup);
			Assert.Equal(9, Global.Self.LevelManager.CurrMap.CurrLevel.killMonsterCount);
			Assert.Equal(1, war.CurrWarGain.star);
			Assert.Equal(1, Global.Self.LevelManager.CurrMap.CurrLevel.StarCount);
			Assert.Equal(1, Global.Self.ItemManager.Stars[0]);
			Assert.True(war.CurrWarGain.golds > 0);
			Assert.Contains(9, screen.flyTypes);
			Assert.NotEmpty(war.CurrWarGain.items);
			Assert.Contains((Item_Equip)war.CurrWarGain.items[0], Global.Self.ItemManager.AllEquipsInPackage);
			Global.Self.ReadPlayerData();
			Assert.Equal(1, Global.Self.LevelManager.Maps[0].Levels[0].StarCount);
			Assert.Equal(goldsBefore + war.CurrWarGain.golds, Global.Self.ItemManager.Golds);
		}

		[Fact]
		public void FightAgainstFarTooStrongEnemiesIsLost()
		{
			Screen screen = SetUpWar();
			Map map = Global.Self.LevelManager.CurrMap;
			Map.BaseInfo strong = map.CurrBaseInfo;
			strong.atkBase = 100000;
			strong.hpBase = 100000;
			Global.Self.LevelManager.Maps[0] = new Map(map.Levels, strong, map.Suit);
			WarManager war = WarManager.self;
			war.StartWar();

			RunUntilGameOver(screen, 4000);
			EngineHost.RunFrames(60, 0.05f);

			Assert.Equal(new List<bool> { false }, screen.gameOvers);
			Assert.Equal(0f, war.heroManager.hp);
			Assert.All(war.heroManager.actors, hero => Assert.Equal(ActorState.Type.Die, hero.currState.type));
			Assert.Null(war.CurrHero);
			Assert.Equal(0, war.CurrWarGain.star);
			Assert.Equal(0, Global.Self.LevelManager.CurrMap.CurrLevel.StarCount);
		}

		[Fact]
		public void ShieldTakesHitsBeforeHpAndHealingStopsAtMax()
		{
			StandingWar();
			WarManager war = WarManager.self;
			HeroManager team = war.heroManager;
			Actor warrior = team.actors[0];
			Actor priest = team.actors[2];
			team.rage = 30;

			// Skill 2 of the warrior: Hudun, a shield of 20% of the team's max HP, for 30 rage.
			Cast(warrior, warrior.Skill2);
			float shield = team.hpMax * 0.2f;
			Assert.Equal(0, team.rage);
			Assert.Equal(shield, team.hpExtra, 3);
			Assert.NotNull(team.currGainHPExtraBuff);

			// The cloth's 5% defence off each hit; the shield first, then HP.
			float hp = team.hp;
			warrior.BeHurt(shield / 2 / 0.95f, Actor.HurtType.Normal);
			Assert.Equal(hp, team.hp, 3);
			Assert.Equal(shield / 2, team.hpExtra, 3);
			warrior.BeHurt((shield / 2 + 10) / 0.95f, Actor.HurtType.Normal);
			Assert.Equal(0f, team.hpExtra, 3);
			Assert.Equal(hp - 10, team.hp, 3);
			Assert.Null(team.currGainHPExtraBuff);

			// Skill 1 of the priest: Zhangji heals 10% of max HP, no more than max.
			team.hp = team.hpMax - 5;
			Cast(priest, priest.Skill1);
			Assert.Equal(team.hpMax, team.hp);
		}

		[Fact]
		public void RageChargesUpToMaxAndSkillsSpendIt()
		{
			Screen screen = StandingWar();
			WarManager war = WarManager.self;
			HeroManager team = war.heroManager;
			Actor warrior = team.actors[0];

			// Skill 1 of the warrior (Shunpi, free) charges 10 rage, capped at 300.
			team.rage = 295;
			Cast(warrior, warrior.Skill1);
			Assert.Equal(300, team.rage);
			Assert.True(screen.rageRefreshes > 0);

			// Skill 4 (Zhansha) spends 90; without 90 the turn is a basic attack.
			Cast(warrior, warrior.Skill4);
			Assert.Equal(210, team.rage);
			Assert.IsType<Skill_Zhansha>(warrior.currSkill);
			team.rage = 89;
			Cast(warrior, warrior.Skill4);
			Assert.Equal(89, team.rage);
			Assert.IsType<Attack_Shunpi>(warrior.currSkill);
		}

		[Fact]
		public void StunHoldsTheAttacksForItsTurns()
		{
			StandingWar();
			WarManager war = WarManager.self;
			Actor assasin = war.heroManager.actors[1];
			Actor enemy = war.CurrEnemy;
			war.heroManager.rage = 30;

			// Skill 2 of the assassin: Zaoji stuns the enemy for one turn.
			Cast(assasin, assasin.Skill2);
			enemy.currSkill = null;
			enemy.SkillAtt(0);
			Assert.Null(enemy.currSkill);

			war.EnemyBuffTimerEvent();
			enemy.SkillAtt(0);
			Assert.NotNull(enemy.currSkill);
		}

		[Fact]
		public void ACastCutOffByAMoveLeavesNoHitToTheNextCastBeforeItsAnimation()
		{
			StandingWar();
			WarManager war = WarManager.self;
			Actor warrior = war.heroManager.actors[0];
			Actor enemy = war.CurrEnemy;
			enemy.HP = 100000;
			war.heroManager.rage = 300;

			// Skill 4 of the warrior (Zhansha): its animation starts 0.5 s into the cast and hits 0.6 s later.
			warrior.Skill4();
			RunUntil(() => warrior.currState.type == ActorState.Type.Attack, 40);
			EngineHost.RunFrames(18, 0.05f);
			war.MoveEvent(true);
			war.MoveEvent(false);
			warrior.Skill4();
			RunUntil(() => warrior.currState.type == ActorState.Type.Attack, 40);
			EngineHost.RunFrames(8, 0.05f);

			Assert.Equal(100000, enemy.HP);
			RunUntil(() => enemy.HP < 100000, 40);
		}

		/// <summary>
		/// The fighting war, the enemy before the heroes made too strong to die; from then on each hero
		/// turn adds an entry with the hurt type and HP of each hit that lands in it.
		/// </summary>
		private static List<List<(Actor.HurtType type, int hp)>> HitsPerHeroTurn()
		{
			FightingWar();
			WarManager war = WarManager.self;
			war.CurrEnemy.HP = 100000;
			List<List<(Actor.HurtType type, int hp)>> turns = new List<List<(Actor.HurtType type, int hp)>>();
			war.HeroBuffTimerEvent += () => turns.Add(new List<(Actor.HurtType type, int hp)>());
			war.DropTextEvent = (delay, type, hp, pos) =>
			{
				if (war.isHeroTurn && turns.Count > 0)
				{
					turns[turns.Count - 1].Add((type, hp));
				}
			};
			return turns;
		}

		[Fact]
		public void RallyDoublesTheHeroesHitsInTheirNextTurn()
		{
			List<List<(Actor.HurtType type, int hp)>> turns = HitsPerHeroTurn();
			WarManager war = WarManager.self;
			int atk = (int)war.heroManager.actors[0].currWeapon.Atk;

			// Skill 2 of the priest, level 1: Daoyan doubles the team's hits for one turn.
			war.heroManager.rage = 30;
			war.HeroTurnToToDoEvent = war.heroManager.actors[2].Skill2;
			RunUntil(() => turns.Count == 4, 2000);

			Assert.Empty(turns[0]);
			Assert.Equal(new[] { (Actor.HurtType.Normal, 2 * atk) }, turns[1]);
			Assert.Equal(new[] { (Actor.HurtType.Normal, atk) }, turns[2]);
		}

		[Fact]
		public void CritTakesTwiceTheHit()
		{
			List<List<(Actor.HurtType type, int hp)>> turns = HitsPerHeroTurn();
			UnityEngine.Random.seed = 14;
			int atk = (int)WarManager.self.heroManager.actors[0].currWeapon.Atk;

			RunUntil(() => turns.Count == 4, 2000);

			Assert.Contains((Actor.HurtType.Crit, 2 * atk), turns[0]);
			Assert.Contains((Actor.HurtType.Normal, atk), turns[1]);
		}

		[Fact]
		public void AssassinsDartHitsTheEnemyItFliesInto()
		{
			StandingWar();
			WarManager war = WarManager.self;
			Actor assasin = war.heroManager.actors[1];
			Actor enemy = war.CurrEnemy;
			enemy.HP = 1000;

			// Skill 1 of the assassin: Feibiao hits only when its flying dart touches the enemy.
			Cast(assasin, assasin.Skill1);
			Assert.IsType<Skill_Feibiao>(assasin.currSkill);
			RunUntil(() => enemy.HP < 1000, 100);
		}

		[Fact]
		public void EnemysDeathCountsTheKillAndDropsItsLoot()
		{
			Screen screen = StandingWar();
			WarManager war = WarManager.self;
			Actor warrior = war.heroManager.actors[0];
			Enemy enemy = (Enemy)war.CurrEnemy;
			Level level = Global.Self.LevelManager.CurrMap.CurrLevel;
			enemy.ratioInfo.dropItem1Percent = 100;
			enemy.ratioInfo.dropItem2Percent = 0;
			enemy.HP = 1;

			Cast(warrior, () => warrior.SkillAtt(0));

			Assert.True(enemy.HasDie);
			Assert.Equal(ActorState.Type.Die, enemy.currState.type);
			Assert.DoesNotContain(enemy, war.enemyManager.actors);
			Assert.Equal(1, level.killMonsterCount);
			Assert.Equal(1, Global.Self.LevelManager.CurrMap.monsterAchievement.AllAchievement[0, 0]);
			// Monster row 20100 on map 0: 3 times the gold base 5, and its item 1 (type 4, colour 0).
			Assert.Equal(15, war.CurrWarGain.golds);
			Assert.Equal(new List<int> { 9, 4 }, screen.flyTypes);
			Assert.Single(war.CurrWarGain.items);
		}
	}
}
