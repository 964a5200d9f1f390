/*
 * Keeps the single save record and moves data between it and the game. Read loads the record
 * through PlayerDataOperate or builds a starting profile when none exists, then InitToGame pushes
 * golds, heroes, the package and maps into Global's managers. Save works the other way: it
 * rebuilds the record's arrays from the managers' current state and hands the record to
 * PlayerDataOperate to write.
 */
using UnityEngine;
using BTool;
using System.Collections.Generic;
using Core;
using System.Globalization;

namespace DataPlayer
{
	public class PlayerData
	{
		private static PlayerData self;

		private Data.PlayerDataOperate playerDataOperate;

		/// <summary>
		/// 所有玩家的存档：背包中的装备，钻石数，金币数，每个地图的进度
		/// </summary>
		private Data.PlayerDataStruct playerDataStruct;

		private PlayerData()
		{
			playerDataOperate = Data.PlayerDataOperate.Create();
		}

		/// <summary>
		/// Only one instance exists, and its constructor creates the store reader and writer once.
		/// </summary>
		internal static PlayerData Create()
		{
			if (self == null)
			{
				self = new PlayerData();
			}
			return self;
		}

		/// <summary>
		/// 本地存档操作器
		/// </summary>
		/// <value>The player data operate.</value>
		internal Data.PlayerDataOperate PlayerDataOperate
		{
			get { return playerDataOperate; }
		}
		
		/// <summary>
		/// 当前存档数据
		/// </summary>
		/// <value>The player data struct.</value>
		internal Data.PlayerDataStruct PlayerDataStruct
		{
			get { return playerDataStruct; }
		}

		internal Data.PlayerDataStruct.Map[] Maps
		{
			get { return playerDataStruct.maps; }
		}
		
		internal Data.PlayerDataStruct.Equip[] AllEquipsInPackage
		{
			get { return playerDataStruct.allEquipsInPackage; }
			set { playerDataStruct.allEquipsInPackage = value; }
		}

		internal void Read()
		{
			Debug.Log("读取");
			// The reader sets found to say whether a local save exists. Without one, a
			// default profile is built.
			bool found = false;//是否已经在本地发现存档
			// The store call sets found through its ref argument.
			playerDataStruct = playerDataOperate.ReadPlayerData(ref found);
			if (!found)
			{
				// The starting profile has 1000 golds, five zeroed star counters, and one map with
				// zero badges, five zero crystal counts and a single level at 0 stars. Each of the
				// three heroes gets fixed starting weapon and cloth ids with no stars or skills.
				playerDataStruct.golds = 1000;
				playerDataStruct.stars = new int[5];

				playerDataStruct.maps = new Data.PlayerDataStruct.Map[1];
				
				playerDataStruct.maps[0].badges = 0;
				playerDataStruct.maps[0].crystals = new int[]{0, 0, 0, 0, 0};
				playerDataStruct.maps[0].levels = new int[1];

				InitActor(ref playerDataStruct.onActorsBody.warrior, "54511", null, null, "51511", null, null);
				InitActor(ref playerDataStruct.onActorsBody.assasin, "55511", null, null, "52511", null, null);
				InitActor(ref playerDataStruct.onActorsBody.priest, "56511", null, null, "53511", null, null);
			}
			// InitToGame runs on both paths, so the managers are filled whether the record was
			// loaded or just built.
			InitToGame();
		}

		/// <summary>
		/// 将存档数据读取到游戏背景数据资源
		/// </summary>
		private void InitToGame()
		{
			Global.Self.ItemManager.SetGolds(playerDataStruct);
			Global.Self.ItemManager.SetDiamonds(playerDataStruct);
			Global.Self.ItemManager.SetStars(playerDataStruct);
			Global.Self.ItemManager.InitActors(ref Global.Self.warrior, playerDataStruct.onActorsBody.warrior);
			Global.Self.ItemManager.InitActors(ref Global.Self.assasin, playerDataStruct.onActorsBody.assasin);
			Global.Self.ItemManager.InitActors(ref Global.Self.priest, playerDataStruct.onActorsBody.priest);
			
			Global.Self.ItemManager.InitPackage(playerDataStruct.allEquipsInPackage);

			// The map list is rebuilt from scratch, with one Map for each saved map entry.
			Global.Self.LevelManager.Maps = new Map[playerDataStruct.maps.Length];
			for (int i = 0; i < playerDataStruct.maps.Length; i++)
			{
				List<Level> levels = null;
				// A saved map without a levels array produces a Map built with a null level list.
				if (playerDataStruct.maps[i].levels != null)
				{
					levels = new List<Level>();
					for (int j = playerDataStruct.maps[i].levels.Length, e = 0; e < j; e++)
					{
						int starCount = playerDataStruct.maps[i].levels[e];
						levels.Add(new Level(starCount));
					}
				}
				Map.BaseInfo baseInfo = new Map.BaseInfo();
				// Map i reads config row i + 1. The invariant culture makes decimal values parse
				// the same way whatever the device locale.
				baseInfo.atkBase = float.Parse(Global.Self.LevelManager.MapConfig.GetDataByIndex(i + 1, 3), CultureInfo.InvariantCulture);
				baseInfo.hpBase = float.Parse(Global.Self.LevelManager.MapConfig.GetDataByIndex(i + 1, 4), CultureInfo.InvariantCulture);
				baseInfo.goldDropBase = int.Parse(Global.Self.LevelManager.MapConfig.GetDataByIndex(i + 1, 5));
				// The column holds a "level|id" pair, so " 2 | x " gives level 2 and id "x". A
				// value without '|' throws on levelAndSkill[1].
				string[] levelAndSkill = Global.Self.LevelManager.MapConfig.GetDataByIndex(i + 1, 6).Split('|');
				baseInfo.skillBaseLevel = int.Parse(levelAndSkill[0].Trim());
				baseInfo.skillBaseId = levelAndSkill[1].Trim();
				
				Map map = new Map(levels, baseInfo, Global.Self.ItemManager.GetCsvData(i + 3));
				map.SetBadges(playerDataStruct.maps[i].badges);
				map.SetCrystals(playerDataStruct.maps[i].crystals);
				map.SetEndlessLevelScore(playerDataStruct.maps[i].endlessLevelScore);

                // The first map is forced open, and the flag is also written back into the record
                // so the next Save keeps it.
                if (i == 0)
                {
                    playerDataStruct.maps[i].isOpen = true;
                }
				map.SetIsOpen(playerDataStruct.maps[i].isOpen);
				
				Global.Self.LevelManager.Maps[i] = map;
				// The forge is filled only after the map is placed in the array.
				Global.Self.LevelManager.Maps[i].InitForge(playerDataStruct.maps[i].equipsInForge);
			}

            Global.Self.ItemManager.SetIsFirstBuy(playerDataStruct);
            
            //是否分享过
            Global.Self.SetFirstShare(playerDataStruct);

			Global.Self.AchievementManager.InitAchievement(playerDataStruct);

			// The finish event fires last, after every manager has been filled.
			if (Global.Self.ItemManager.ItemDataFinishEvent != null)
				Global.Self.ItemManager.ItemDataFinishEvent();
		}

		/// <summary>
		/// Only ids, stars and skill indices are set. skillLevels keeps its default.
		/// </summary>
		private void InitActor(ref Data.PlayerDataStruct.OnActorsBody.Actor actor, string weaponId, Data.PlayerDataStruct.Equip.Star[] weaponStars, int[] weaponCanUseSkillsIndex, 
		                       string clothId, Data.PlayerDataStruct.Equip.Star[] clothStars, int[] clothCanUseSkillsIndex)
		{
			actor.weapon.id = weaponId;
			actor.weapon.stars = weaponStars;
			actor.weapon.canUseSkillsIndex = weaponCanUseSkillsIndex;
			
			actor.cloth.id = clothId;
			actor.cloth.stars = clothStars;
			actor.cloth.canUseSkillsIndex = clothCanUseSkillsIndex;
		}

		private void InitPackage(int index, ref Data.PlayerDataStruct.Equip equipInPackage, string id, Data.PlayerDataStruct.Equip.Star[] stars, int[] canUseSkillsIndex)
		{
			equipInPackage.id = id;
			equipInPackage.stars = stars;
			equipInPackage.canUseSkillsIndex = canUseSkillsIndex;
		}

		internal void Save()
		{
			Debug.Log("保存");
			playerDataStruct.golds = Global.Self.ItemManager.Golds;
			playerDataStruct.diamonds = Global.Self.ItemManager.Diamonds;
			playerDataStruct.stars = Global.Self.ItemManager.Stars;

			GetActorData(ref playerDataStruct.onActorsBody.warrior, Global.Self.warrior);
			GetActorData(ref playerDataStruct.onActorsBody.assasin, Global.Self.assasin);
			GetActorData(ref playerDataStruct.onActorsBody.priest, Global.Self.priest);

			int count = Global.Self.ItemManager.AllEquipsInPackage.Count;
			// The package array is sized to the package count, and indices are kept. An empty slot
			// keeps default values, so loading sees the same layout.
			playerDataStruct.allEquipsInPackage = new Data.PlayerDataStruct.Equip[count];
			for (int i = 0; i < playerDataStruct.allEquipsInPackage.Length; i++)
			{
				Item_Equip equip = Global.Self.ItemManager.AllEquipsInPackage[i];
				if (equip != null)
				{
					playerDataStruct.allEquipsInPackage[i].id = equip.Id;
					playerDataStruct.allEquipsInPackage[i].stars = Item_Star.ChangeStarGroovesToStars(equip.StarGrooves);
					playerDataStruct.allEquipsInPackage[i].canUseSkillsIndex = equip.CanUseSkillsIndex;
					// Two skill levels are always stored, with 0 for a slot that has no skill.
					playerDataStruct.allEquipsInPackage[i].skillLevels = new int[2];
					playerDataStruct.allEquipsInPackage[i].skillLevels[0] = (equip.HasSkill(0)) ? equip.skillsInEquip[0].Level : 0;
					playerDataStruct.allEquipsInPackage[i].skillLevels[1] = (equip.HasSkill(1)) ? equip.skillsInEquip[1].Level : 0;
					playerDataStruct.allEquipsInPackage[i].hadSeen = equip.hadSeen;
				}
			}

			// The maps array is rebuilt from LevelManager, so maps opened during play are
			// included.
			playerDataStruct.maps = new Data.PlayerDataStruct.Map[Global.Self.LevelManager.Maps.Length];
			for (int i = 0; i < playerDataStruct.maps.Length; i++)
			{
				playerDataStruct.maps[i].badges = Global.Self.LevelManager.Maps[i].Badges;
				playerDataStruct.maps[i].crystals = Global.Self.LevelManager.Maps[i].Crystals;
				playerDataStruct.maps[i].endlessLevelScore = Global.Self.LevelManager.Maps[i].EndlessLevelScore;
				playerDataStruct.maps[i].levels = new int[Global.Self.LevelManager.Maps[i].Levels.Count];
				for (int j = 0; j < playerDataStruct.maps[i].levels.Length; j++)
				{
					// For each level, only its star count is saved.
					playerDataStruct.maps[i].levels[j] = Global.Self.LevelManager.Maps[i].Levels[j].StarCount;
				}
				playerDataStruct.maps[i].equipsInForge = Global.Self.LevelManager.Maps[i].EquipsInForge;
				SaveAchievementOneRow(ref playerDataStruct.maps[i].equipAchievement, Global.Self.LevelManager.Maps[i].equipAchievement);
				SaveAchievementOneRow(ref playerDataStruct.maps[i].monsterAchievement, Global.Self.LevelManager.Maps[i].monsterAchievement);
				playerDataStruct.maps[i].isOpen = Global.Self.LevelManager.Maps[i].IsOpen;
			}

			playerDataStruct.shopIsFirstBuy = Global.Self.ItemManager.ShopIsFirstBuy;
            
            ///分享
            playerDataStruct.hasShare = Global.Self.HasShare;

			// All fields are filled before the record is handed to the writer.
			playerDataOperate.SavePlayerData(playerDataStruct);
		}

		/// <summary>
		/// This flattens the 5 × 6 grid into five arrays, so AllAchievement[2, 4] ends up in
		/// row3[4]. Any earlier value in the target is replaced.
		/// </summary>
		private void SaveAchievementOneRow(ref Data.PlayerDataStruct.Map.Achievement achievement, Achievement originalValue)
		{
			achievement = new Data.PlayerDataStruct.Map.Achievement();
			achievement.row1 = new int[6];
			achievement.row2 = new int[6];
			achievement.row3 = new int[6];
			achievement.row4 = new int[6];
			achievement.row5 = new int[6];
			for (int i = 0; i < 6; i++) { achievement.row1[i] = originalValue.AllAchievement[0, i]; }
			for (int i = 0; i < 6; i++) { achievement.row2[i] = originalValue.AllAchievement[1, i]; }
			for (int i = 0; i < 6; i++) { achievement.row3[i] = originalValue.AllAchievement[2, i]; }
			for (int i = 0; i < 6; i++) { achievement.row4[i] = originalValue.AllAchievement[3, i]; }
			for (int i = 0; i < 6; i++) { achievement.row5[i] = originalValue.AllAchievement[4, i]; }
			achievement.layer = originalValue.CurrLayer;
		}

		/// <summary>
		/// This mirrors the package loop in Save for the equipped weapon and cloth. Both must be
		/// set on the hero.
		/// </summary>
		private void GetActorData(ref Data.PlayerDataStruct.OnActorsBody.Actor actor, Hero hero)
		{
			actor.weapon.id = hero.currWeapon.Id;
			actor.weapon.stars = Item_Star.ChangeStarGroovesToStars(hero.currWeapon.StarGrooves);
			actor.weapon.canUseSkillsIndex = hero.currWeapon.CanUseSkillsIndex;
			actor.weapon.skillLevels = new int[2];
			actor.weapon.skillLevels[0] = (hero.currWeapon.HasSkill(0)) ? hero.currWeapon.skillsInEquip[0].Level : 0;
			actor.weapon.skillLevels[1] = (hero.currWeapon.HasSkill(1)) ? hero.currWeapon.skillsInEquip[1].Level : 0;
			
			actor.cloth.id = hero.currCloth.Id;
			actor.cloth.stars = Item_Star.ChangeStarGroovesToStars(hero.currCloth.StarGrooves);
			actor.cloth.canUseSkillsIndex = hero.currCloth.CanUseSkillsIndex;
			actor.cloth.skillLevels = new int[2];
			actor.cloth.skillLevels[0] = (hero.currCloth.HasSkill(0)) ? hero.currCloth.skillsInEquip[0].Level : 0;
			actor.cloth.skillLevels[1] = (hero.currCloth.HasSkill(1)) ? hero.currCloth.skillsInEquip[1].Level : 0;
		}
	}
}
