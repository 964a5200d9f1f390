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
			internal readonly List<Actor.HurtType> texts = new List<Actor.HurtType>();
			internal int rageRefreshes;
		}

		/// <summary>
		/// Sets the fight up as SceneWar's Awake and Start do, with recorders for its handlers, on
		/// map 0 at the given level.
		/// </summary>
		private static Screen SetUpWar(int levelIndex)
		{
			TestWorld.Started();
			BMonoBehaviour.canUpdate = true;
			UnityEngine.Random.seed = 7;
			Global.Self.LevelManager.SetCurrMap(0);
			Global.Self.LevelManager.CurrMap.SetCurrLevel(levelIndex);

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
			war.DropTextEvent = (delay, type, hp, pos) => screen.texts.Add(type);
			war.OnWarGainEventForUIFly = (pos, type, count, color, item) => screen.flyTypes.Add(type);
			war.GameOverEvent = (isWin, delay) => screen.gameOvers.Add(isWin);
			Object.Instantiate(Resources.Load(SceneryManager.prefabPaths[Global.Self.LevelManager.CurrMapIndex]));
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

		[Fact]
		public void FightOnMap0Level1IsWonThroughItsThreeGroups()
		{
			Screen screen = SetUpWar(0);
			WarManager war = WarManager.self;
			int goldsBefore = Global.Self.ItemManager.Golds;
			war.StartWar();

			RunUntilGameOver(screen, 40000);
			System.Console.WriteLine("DIAG frames=" + Time.frameCount + " texts=" + screen.texts.Count + " heroHits=" + screen.texts.FindAll(t => t == Actor.HurtType.Normal).Count + " hp=" + war.heroManager.hp + "/" + war.heroManager.hpMax + " flies=" + string.Join(",", screen.flyTypes) + " golds=" + war.CurrWarGain.golds);

			Assert.Equal(new List<bool> { true }, screen.gameOvers);
			Assert.True(Global.Self.LevelManager.CurrMap.CurrLevel.IsLastGroup);
			Assert.Equal(9, Global.Self.LevelManager.CurrMap.CurrLevel.killMonsterCount);
			Assert.Equal(1, war.CurrWarGain.star);
			Assert.Equal(1, Global.Self.LevelManager.CurrMap.CurrLevel.StarCount);
			Assert.Equal(1, Global.Self.ItemManager.Stars[0]);
			Assert.True(war.CurrWarGain.golds > 0);
			Assert.Equal(goldsBefore + war.CurrWarGain.golds, Global.Self.ItemManager.Golds);
			Assert.Contains(9, screen.flyTypes);
		}
	}
}
