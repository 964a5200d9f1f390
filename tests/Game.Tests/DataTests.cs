/*
 * Checks the game's data layer against its real tables and save: the default profile, a save round
 * trip, CsvData's row and cell lookup, weighted random enemies, drop ids for each map and colour,
 * and number parsing under another culture. Each test first builds a world through TestWorld.Fresh
 * or TestWorld.Started. It then reads Global.Self's ItemManager and LevelManager and the CsvData
 * tables they hold. Create must come before Init. A round trip keeps the folder returned by the
 * first Fresh and points Application.persistentDataPath back at it after the second, so the second
 * Init reads what SavePlayerData wrote.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BTool;
using Core;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tables (CsvData, GameConfig and the files under Resources/Config) and the save.
    /// </summary>
    public class DataTests
    {
        [Fact]
        public void EmptySaveFolderGivesTheNewProfile()
        {
            // The returned save folder is used at the end to check that building the default
            // profile wrote no PlayerData.json.
            string save = TestWorld.Fresh();
            // Init finds no save here, so every value asserted below is a default.
            Global.Self.Create();
            Global.Self.Init();

            Assert.Equal(1000, Global.Self.ItemManager.Golds);
            Assert.Equal(0, Global.Self.ItemManager.Diamonds);
            // Five star counters, all zero for a new profile.
            Assert.Equal(new int[5], Global.Self.ItemManager.Stars);
            // The heroes line up by index with the expected ids in the two arrays below.
            Hero[] heroes = { Global.Self.warrior, Global.Self.assasin, Global.Self.priest };
            string[] weapons = { "54511", "55511", "56511" };
            string[] cloths = { "51511", "52511", "53511" };
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(weapons[i], heroes[i].currWeapon.Id);
                Assert.Equal(Item_Equip.Type.Weapon, heroes[i].currWeapon.type);
                Assert.Equal(cloths[i], heroes[i].currCloth.Id);
                Assert.Equal(Item_Equip.Type.Cloth, heroes[i].currCloth.type);
                Assert.Equal(0, heroes[i].currWeapon.ColorQuality);
            }
            // Only the first map exists, open, with one level.
            Assert.Single(Global.Self.LevelManager.Maps);
            Assert.True(Global.Self.LevelManager.Maps[0].IsOpen);
            Assert.Single(Global.Self.LevelManager.Maps[0].Levels);
            Assert.Empty(Global.Self.ItemManager.AllEquipsInPackage);
            Assert.False(File.Exists(Path.Combine(save, "PlayerData.json")));
        }

        [Fact]
        public void SaveThenReadBringsTheChangesBack()
        {
            // The folder is kept so the reload below can be pointed back at it.
            string save = TestWorld.Fresh();
            Global.Self.Create();
            Global.Self.Init();
            ItemManager items = Global.Self.ItemManager;
            LevelManager levels = Global.Self.LevelManager;
            // The default 1000 plus 234 gives the 1234 checked after the reload.
            items.GainSomeGold(234);
            items.GainSomeDiamond(7);
            items.Stars[3] = 2;
            items.ShopIsFirstBuy[1] = -1;
            Global.Self.ShareFinish();
            // Only the warrior's first groove is filled, so the assassin's null groove checked
            // later shows that an empty groove survives the save.
            Global.Self.warrior.currWeapon.StarGrooves[0] = new Item_Star(2);
            // The arguments are id, skill indexes present, skill levels by index and star grooves:
            // skill 1 at level 3, with skill 0 absent.
            Item_Equip equip = new Item_Equip("54023", new int[] { 1 }, new int[] { 0, 3 }, null);
            equip.hadSeen = false;
            // A null at index 0 checks that an empty slot keeps its place, so the equipment must
            // come back at index 1.
            items.AllEquipsInPackage.Add(null);
            items.AllEquipsInPackage.Add(equip);
            // Opening map 1 makes the reload restore two maps.
            levels.SetCurrMap(1);
            levels.Maps[1].SetIsOpen(true);
            levels.Maps[1].GainABadge();
            levels.Maps[0].Crystals[2] = 4;
            // Current level 2 on map 0 is expected to come back as three levels, indexes 0 to 2.
            levels.Maps[0].SetCurrLevel(2);
            levels.Maps[0].Levels[1].StarCount = 3;
            levels.Maps[0].EquipsInForge[5] = 1;
            levels.Maps[0].equipAchievement.AllAchievement[2, 3] = 5;
            levels.Maps[0].monsterAchievement.CurrLayer[1] = 2;
            // All the changes above exist only in memory until this write.
            Global.Self.SavePlayerData();

            // This second Fresh rebuilds the world and its returned folder is ignored;
            // persistentDataPath is set back to the first folder, so Init reads the file just
            // written.
            TestWorld.Fresh();
            Application.persistentDataPath = save;
            Global.Self.Create();
            Global.Self.Init();

            // The managers are fetched again because the old references belong to the world built
            // before the reset.
            items = Global.Self.ItemManager;
            levels = Global.Self.LevelManager;
            Assert.Equal(1234, items.Golds);
            Assert.Equal(7, items.Diamonds);
            Assert.Equal(2, items.Stars[3]);
            Assert.Equal(-1, items.ShopIsFirstBuy[1]);
            Assert.True(Global.Self.HasShare);
            Assert.Equal(2, Global.Self.warrior.currWeapon.StarGrooves[0].ColorQuality);
            Assert.Null(Global.Self.assasin.currWeapon.StarGrooves[0]);
            Assert.Equal(2, items.AllEquipsInPackage.Count);
            Assert.Null(items.AllEquipsInPackage[0]);
            Item_Equip read = items.AllEquipsInPackage[1];
            Assert.Equal("54023", read.Id);
            Assert.False(read.HasSkill(0));
            Assert.Equal(3, read.skillsInEquip[1].Level);
            Assert.False(read.hadSeen);
            Assert.Equal(2, levels.Maps.Length);
            Assert.True(levels.Maps[1].IsOpen);
            Assert.Equal(1, levels.Maps[1].Badges);
            Assert.Equal(4, levels.Maps[0].Crystals[2]);
            Assert.Equal(3, levels.Maps[0].Levels.Count);
            Assert.Equal(3, levels.Maps[0].Levels[1].StarCount);
            Assert.Equal(1, levels.Maps[0].EquipsInForge[5]);
            Assert.Equal(5, levels.Maps[0].equipAchievement.AllAchievement[2, 3]);
            Assert.Equal(2, levels.Maps[0].monsterAchievement.CurrLayer[1]);
        }

        [Fact]
        public void CsvDataCountsTheHeaderAsRowZero()
        {
            EngineHost.Reset();
            // The input mixes \r\n and \n line ends, leaves row 1's last cell empty and gives row
            // 2 an extra fourth cell.
            CsvData table = new CsvData("id,name,weight\r\n7,a,\n8,b,3,x\n");

            // The header counts as row 0, so two data lines give RowLeng 3.
            Assert.Equal(3, table.RowLeng);
            Assert.Equal("weight", table.GetDataByIndex(0, 2));
            Assert.Equal("a", table.GetDataByIndex(1, 1));
            // An empty cell and a cell past the end of its row both read as "".
            Assert.Equal("", table.GetDataByIndex(1, 2));
            Assert.Equal("", table.GetDataByIndex(1, 3));
            Assert.Equal("x", table.GetDataByIndex(2, 3));
            // The id "8" is found in column 0 of row 2, whose column 2 holds "3". An unknown id
            // gives null.
            Assert.Equal("3", table.GetDataByID("8", 2));
            Assert.Null(table.GetDataByID("9", 1));
        }

        [Fact]
        public void RandomEnemiesComeOnlyFromWeightedMonsterRows()
        {
            TestWorld.Started();
            Dictionary<string, int> picks = new Dictionary<string, int>();
            for (int i = 0; i < 600; i++)
            {
                // Map 0 with "R" draws a random enemy prefab path. 600 draws tally how often each
                // path comes up.
                string path = Global.Self.LevelManager.GetActorPrefabPathByABC(0, "R");
                picks[path] = picks.ContainsKey(path) ? picks[path] + 1 : 1;
            }

            // Weights 10 for the monster, 26 for the fighters (mages 4): the header row and its
            // empty weight cell are walked too and never picked.
            Assert.Equal(new[] { "Actors/20100", "Actors/20111", "Actors/20112", "Actors/20113", "Actors/20114" },
                new SortedSet<string>(picks.Keys));
            // Weight 10 against the fighters' 26 is 10/36 of 600, about 167, which the range 120
            // to 220 brackets.
            Assert.InRange(picks["Actors/20100"], 120, 220);
        }

        [Fact]
        public void TheMonsterRowsDropEveryEquipmentNumberAndPickEveryKindTheAchievementsCount()
        {
            TestWorld.Started();
            CsvData monsters = Global.Self.LevelManager.MonsterConfig;
            HashSet<string> found = new HashSet<string>();
            // Row 0 is the header, so the data rows start at 1.
            for (int row = 1; row < monsters.RowLeng; row++)
            {
                // Column 2 is the weight. Only rows with a positive weight are recorded, by the id
                // text from index 3 on, so "20111" gives "11".
                if (int.Parse(monsters.GetDataByIndex(row, 2)) > 0)
                {
                    found.Add(monsters.GetDataByIndex(row, 0).Substring(3));
                }
                // The first character of columns 8 and 9 is the drop's equipment number, and
                // together they must cover 1 to 6.
                found.Add("drop " + monsters.GetDataByIndex(row, 8)[0]);
                found.Add("drop " + monsters.GetDataByIndex(row, 9)[0]);
            }

            // Colour 0 is the monster; colours 1 to 4 each have warrior, assassin, priest and mage.
            List<string> wanted = new List<string> { "00" };
            // Colours 1 to 4 times kinds 1 to 4 give sixteen two-digit codes besides "00".
            for (int colour = 1; colour <= 4; colour++)
            {
                for (int kind = 1; kind <= 4; kind++)
                {
                    wanted.Add("" + colour + kind);
                }
            }
            for (int number = 1; number <= 6; number++)
            {
                wanted.Add("drop " + number);
            }
            // Subset takes the superset first, so every wanted code must be found, and extra codes
            // are allowed.
            Assert.Subset(found, new HashSet<string>(wanted));
        }

        [Fact]
        public void EachMapDropsFromItsOwnSuitByColourAndNumber()
        {
            TestWorld.Started();
            // Twelve maps, five colours and six numbers: each combination is drawn once.
            for (int map = 0; map < 12; map++)
            {
                Global.Self.LevelManager.SetCurrMap(map);
                for (int colour = 0; colour < 5; colour++)
                {
                    for (int number = 1; number <= 6; number++)
                    {
                        Item_Equip equip = ItemManager.GetADropEquip(colour, number);
                        // The id is "5", the number, the map counted from 1 in two digits, and the
                        // colour counted from 1. Map 0, colour 0, number 4 gives "54011".
                        Assert.Equal("5" + number + (map + 1).ToString("00") + (colour + 1), equip.Id);
                        Assert.Equal(colour, equip.ColorQuality);
                        // Same asserts that the drop holds the current map's own Suit object.
                        Assert.Same(Global.Self.LevelManager.CurrMap.Suit, equip.Suit);
                        Assert.Equal(number >= 4 ? Item_Equip.Type.Weapon : Item_Equip.Type.Cloth, equip.type);
                    }
                }
            }
            Map first = Global.Self.LevelManager.Maps[0];
            // The loop left map 11 current, so map 0 is made current again before its base stats
            // are read.
            Global.Self.LevelManager.SetCurrMap(0);
            Assert.Equal(8f, first.CurrBaseInfo.atkBase);
            Assert.Equal(40f, first.CurrBaseInfo.hpBase);
        }

        [Fact]
        public void TheTablesReadTheSameOnADeviceWithACommaForTheDecimalPoint()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // In de-DE a comma is the decimal separator, so a table value like 1.2 must not be
            // parsed with the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                TestWorld.Started();
                LevelManager levels = Global.Self.LevelManager;
                levels.SetCurrMap(0);
                levels.CurrMap.SetCurrLevel(0);
                // Builds the enemy groups of map 0, level 1 from the tables while de-DE is
                // current.
                levels.SetCurrLevelEnemysForWar();

                // Level 1's third group is A+B1+A: B1 is row 20111, atk and HP ratio 1.2 on map 0.
                Enemy fighter = (Enemy)levels.CurrMap.CurrLevel.Groups[2][1];
                Assert.Equal(1.2f, fighter.ratioInfo.atkRatio);
                // 48 is map 0's HP base of 40 times the ratio 1.2, compared to three decimals.
                Assert.Equal(48f, fighter.HPMAX, 3);
            }
            finally
            {
                // Restored in finally, so a failed assertion cannot leave later tests running
                // under de-DE.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
