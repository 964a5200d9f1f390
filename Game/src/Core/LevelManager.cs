/*
 * Loads the monster, map and level configs once, keeps a growing array of maps and builds the
 * enemy groups for the current level. Enemy codes from the level config, or the "R" code for a
 * weighted random pick, are turned into Enemy_* actors. Each actor gets ratios read from the
 * monster config by its id. Maps must be assigned before CheckMapByIndex or SetCurrMap, since both
 * read maps.Length. CurrMap is unusable until SetCurrMap sets the index, which starts at -1.
 */
using System.Collections.Generic;
using BTool;
using UnityEngine;
using System;
using System.Globalization;
namespace Core
{
    class LevelManager
    {
        static LevelManager self;
        CsvData monsterConfig;
        CsvData levelsConfig;
        CsvData mapConfig;

        Map[] maps;
        int currMapIndex;
        Dictionary<int, int> needRMBIndex;
        internal static float endlessLevelBaseScale;
        LevelManager()
        {
            currMapIndex = -1;
            needRMBIndex = new Dictionary<int, int>()
                    {{5,6},{8,12}};
            // The constructor reads through Global.Self.GameConfig, so Global must be ready before
            // the first Create.
            monsterConfig = Global.Self.GameConfig.ReadMonsterConfig();
            mapConfig = Global.Self.GameConfig.ReadMapConfig();
            levelsConfig = Global.Self.GameConfig.ReadLevelsConfig();
        }
        internal static LevelManager Create()
        {
            if(self == null)
            {
                self = new LevelManager();
            }
            return self;
        }
        #region 获取地图相关
        internal CsvData MonsterConfig
        {
            get { return monsterConfig; }
        }
        internal CsvData MapConfig
        {
            get { return mapConfig; }
        }

        internal CsvData LevelsConfig
        {
            get { return levelsConfig; }
        }
        internal Map[] Maps
        {
            get { return maps; }
            set { maps = value; }
        }
        internal Map CurrMap
        {
            get { return maps[currMapIndex]; }
        }
        public int CurrMapIndex
        {
            get { return currMapIndex; }
        }

        public Dictionary<int, int> NeedRMBIndex
        {
            get
            {
                return needRMBIndex;
            }

        }

        internal void CheckMapByIndex(int index)
        {
            // Grows the array one map at a time. Example: with 2 maps and index 4, it creates maps
            // 2, 3 and 4.
            while (maps.Length <= index)
            {
                CreateANewMap();
            }
        }
        internal void SetCurrMap(int index)
        {
            while(maps.Length <= index)
            {
                CreateANewMap();
            }

            // The index is only set after the array is long enough, so CurrMap stays valid.
            currMapIndex = index;
        }
        internal static readonly float endlessLevelBaseScaleAdd = 0.5f;
        void CreateANewMap()
        {
            int newMapIndex = Global.Self.LevelManager.Maps.Length;
            Map.BaseInfo mapBaseInfo;
            // Map N reads config row N + 1. Columns 3 and 4 are parsed as floats with the
            // invariant culture, so the decimal point does not depend on the device locale.
            mapBaseInfo.atkBase = float.Parse(MapConfig.GetDataByIndex(newMapIndex + 1, 3), CultureInfo.InvariantCulture);
            mapBaseInfo.hpBase = float.Parse(MapConfig.GetDataByIndex(newMapIndex + 1, 4), CultureInfo.InvariantCulture);
            mapBaseInfo.goldDropBase = int.Parse(MapConfig.GetDataByIndex(newMapIndex + 1, 5));
            // Column 6 holds "level|id". For example "2|x" gives skill level 2 and id "x". The
            // value must contain a '|'.
            string[] baseskillInfoArr = MapConfig.GetDataByIndex(newMapIndex + 1, 6).Split('|');
            mapBaseInfo.skillBaseLevel = int.Parse(baseskillInfoArr[0].Trim());
            mapBaseInfo.skillBaseId = baseskillInfoArr[1].Trim();

            List<Level> levels = GetNewLevelsForNewMap(newMapIndex);

            // The suit data comes from ItemManager.GetCsvData at the map index plus 3.
            Map newMap = new Map(levels, mapBaseInfo, Global.Self.ItemManager.GetCsvData(newMapIndex + 3));

            // Arrays have a fixed length, so the array is rebuilt through a list with the new map
            // added at the end.
            List<Map> newMaps = new List<Map>(maps);
            newMaps.Add(newMap);
            maps = newMaps.ToArray();
        }

        List<Level> GetNewLevelsForNewMap(int newMapIndex)
        {
            List<Level> levels = new List<Level>();

            // Only one level is created here. Map.SetCurrLevel adds more normal levels when a
            // higher index is selected.
            levels.Add(new Level(0));

            return levels;
        }

        internal void SetCurrLevelEnemysForWar()
        {
            List<List<Actor>> groups = new List<List<Actor>>();

            // An endless level always gets one group of five random actors.
            if (CurrMap.CurrLevel.type == Level.Type.Endless)
            {
                List<Actor> group = new List<Actor>();
                group.Add(GetActorByABC("R"));
                group.Add(GetActorByABC("R"));
                group.Add(GetActorByABC("R"));
                group.Add(GetActorByABC("R"));
                group.Add(GetActorByABC("R"));
                groups.Add(group);
            }
            else
            {
                switch (CurrMap.CurrLevel.StarCount)
                {
                    case 0:
                    case 1:
                    case 2:

                        for (int i = 0; i < 3; i++)
                        {
                            // Reads level config row CurrLevelIndex + 1, columns 1 to 3, one group
                            // per column. Each cell is split at '+' into enemy codes.
                            string groupStr = levelsConfig.GetDataByIndex(CurrMap.CurrLevelIndex + 1, i + 1);

                            string[] actorStrArr = groupStr.Split('+');

                            List<Actor> group = new List<Actor>();
                            group.Add(GetActorByABC(actorStrArr[0]));
                            group.Add(GetActorByABC(actorStrArr[1]));
                            group.Add(GetActorByABC(actorStrArr[2]));

                            // The first three codes are always used, a fourth is added from 1 star
                            // and a fifth from 2 stars. Example: at star 1, "A+B1+C2+D3+A" gives
                            // A, B1, C2, D3.
                            if (CurrMap.CurrLevel.StarCount >= 1)
                                group.Add(GetActorByABC(actorStrArr[3]));
                            if (CurrMap.CurrLevel.StarCount >= 2)
                                group.Add(GetActorByABC(actorStrArr[4]));

                            groups.Add(group);
                        }
                        break;

                    // At 3 stars each of the three groups holds five random actors. Any other star
                    // count leaves groups empty.
                    case 3:
                        for (int i = 0; i < 3; i++)
                        {
                            List<Actor> group = new List<Actor>();
                            group.Add(GetActorByABC("R"));
                            group.Add(GetActorByABC("R"));
                            group.Add(GetActorByABC("R"));
                            group.Add(GetActorByABC("R"));
                            group.Add(GetActorByABC("R"));
                            groups.Add(group);
                        }

                        break;
                }
            }

            // Hands the groups to the level, which also resets its group cursor to 0.
            CurrMap.CurrLevel.SetEnemys(groups);
        }

        Actor GetActorByABC(string type)
        {
            // For "R" this path comes from its own random draw. The "R" branch below draws again
            // and rebuilds path from that row.
            string path = GetActorPrefabPathByABC(CurrMapIndex, type);
            string actorIndex = "201";
            switch (type)
            {
                case "A":
                    // Fixed codes look up the ratio row by actorIndex plus two digits. Example:
                    // "B2" uses id "20112". Codes with the same digit but a different letter share
                    // one prefab and differ only in this id.
                    return new Enemy_Monster(path, GetRatioInfo(actorIndex + "00"));//怪物大写A

                //其余英文字符代表子弹头
                case "B1":
                    return new Enemy_Warrior(path, GetRatioInfo(actorIndex + "11"));
                case "B2":
                    return new Enemy_Asassin(path, GetRatioInfo(actorIndex + "12"));
                case "B3":
                    return new Enemy_Priest(path, GetRatioInfo(actorIndex + "13"));

                case "C1":
                    return new Enemy_Warrior(path, GetRatioInfo(actorIndex + "21"));
                case "C2":
                    return new Enemy_Asassin(path, GetRatioInfo(actorIndex + "22"));
                case "C3":
                    return new Enemy_Priest(path, GetRatioInfo(actorIndex + "23"));

                case "D1":
                    return new Enemy_Warrior(path, GetRatioInfo(actorIndex + "31"));
                case "D2":
                    return new Enemy_Asassin(path, GetRatioInfo(actorIndex + "32"));
                case "D3":
                    return new Enemy_Priest(path, GetRatioInfo(actorIndex + "33"));

                case "R":
                    // Builds the weighted row pool on first use. The pool must then hold a row,
                    // meaning at least one row has a weight above zero.
                    RandomReady();

                    Actor enemy = null;

                    // Random.Range with ints excludes the upper bound, so the pick is always a
                    // valid pool index.
                    short row = rowPool[UnityEngine.Random.Range(0, rowPool.Count)];
                    string assetIndex = MonsterConfig.GetDataByIndex(row, 0);
                    // The last two characters of column 0 decide the actor. A '0' in the
                    // second-to-last place means a monster, and the last digit is appended to the
                    // prefab path. Example: an id ending in "13" builds Enemy_Priest from prefab
                    // suffix "13".
                    string currSceneOrMonster = assetIndex.Substring(assetIndex.Length - 2, 1);
                    string currSceneActorIndex = assetIndex.Substring(assetIndex.Length - 1, 1);
                    if (currSceneOrMonster.Equals("0"))//怪物
                    {
                        path = "Actors/" + MapConfig.GetDataByIndex(currMapIndex + 1, 0) + "0" + currSceneActorIndex;
                        enemy = new Enemy_Monster(path, GetRatioInfo(assetIndex));
                    }
                    else//子弹头
                    {
                        path = "Actors/" + MapConfig.GetDataByIndex(currMapIndex + 1, 0) + "1" + currSceneActorIndex;
                        if (currSceneActorIndex.Equals("1"))
                            enemy = new Enemy_Warrior(path, GetRatioInfo(assetIndex));
                        else if (currSceneActorIndex.Equals("2"))
                            enemy = new Enemy_Asassin(path, GetRatioInfo(assetIndex));
                        else if (currSceneActorIndex.Equals("3"))
                            enemy = new Enemy_Priest(path, GetRatioInfo(assetIndex));
                        else if (currSceneActorIndex.Equals("4"))
                            enemy = new Enemy_Mage(path, GetRatioInfo(assetIndex));
                    }


                    return enemy;
                default:
                    // An unknown code returns null, and that null is added to the group as it is.
                    return null;

            }
        }

        /// <summary>
        /// Builds "Actors/" plus the map prefix from map config column 0 plus a two-character
        /// suffix. B, C and D codes with the same digit map to the same prefab.
        /// </summary>
        internal string GetActorPrefabPathByABC(int currMapIndex, string type)
        {
            string path = "Actors/";
            switch (type)
            {
                case "A":
                    return path + MapConfig.GetDataByIndex(currMapIndex + 1, 0) + "00";//现在所加载的地图的怪物
                case "B1":
                case "C1":
                case "D1":
                    return path + MapConfig.GetDataByIndex(currMapIndex + 1, 0) + "11";
                case "B2":
                case "C2":
                case "D2":
                    return path + MapConfig.GetDataByIndex(currMapIndex + 1, 0) + "12";
                case "B3":
                case "C3":
                case "D3":
                    return path + MapConfig.GetDataByIndex(currMapIndex + 1, 0) + "13";
                case "R":
                    // The random branch draws its own row, so its result is independent of any
                    // later draw in GetActorByABC.
                    RandomReady();
                    short row = rowPool[UnityEngine.Random.Range(0, rowPool.Count)];
                    string assetIndex = MonsterConfig.GetDataByIndex(row, 0);
                    string currSceneOrMonster = assetIndex.Substring(assetIndex.Length - 2, 1);
                    string currSceneActorIndex = assetIndex.Substring(assetIndex.Length - 1, 1);
                    if (currSceneOrMonster.Equals("0"))//怪物
                    {
                        return path + MapConfig.GetDataByIndex(currMapIndex + 1, 0) + "0" + currSceneActorIndex;
                    }
                    else
                    {
                        return path + MapConfig.GetDataByIndex(currMapIndex + 1, 0) + "1" + currSceneActorIndex;
                    }
                default:
                    return null;

            }
        }

        List<short> rowPool;
        void RandomReady()
        {
            // The pool is built once and then reused for every map, since it depends only on the
            // monster config.
            if (rowPool == null)
            {
                rowPool = new List<short>();
                short rowCount = (short)monsterConfig.RowLeng;
                for (short i = 0; i < rowCount; i++)//这是配置里的行列，不是游戏内的行列
                {
                    short currRow = i;
                    string weightStr = monsterConfig.GetDataByIndex(currRow, 2);
                    short weight = string.IsNullOrEmpty(weightStr)?(short)0:short.Parse(weightStr);
                    // A row is added once per unit of weight from column 2. Example: weights 2 and
                    // 1 give pool [0, 0, 1], so row 0 is picked two times in three. An empty
                    // weight counts as 0.
                    for (short j = 0; j < weight; j++)
                    {
                        rowPool.Add(currRow);
                    }
                }
            }

        }
        Enemy.RatioInfo GetRatioInfo(string monsterFullID)
        {
            Enemy.RatioInfo info = new Enemy.RatioInfo();
            // Color quality is the second-to-last digit of the id. Example: "20112" gives 1.
            info.colorQuality = int.Parse(monsterFullID.Substring(monsterFullID.Length - 2, 1));

            string content = monsterConfig.GetDataByID(monsterFullID, 3);
            // Empty cells for attack, hp, scale and gold all fall back to 0.
            info.atkRatio = string.IsNullOrEmpty(content) ? 0 : float.Parse(content, CultureInfo.InvariantCulture);

            content = monsterConfig.GetDataByID(monsterFullID, 4);
            info.hpRatio = string.IsNullOrEmpty(content) ? 0 : float.Parse(content, CultureInfo.InvariantCulture);

            content = monsterConfig.GetDataByID(monsterFullID, 5);
            if (string.IsNullOrEmpty(content))
            {
                // With no skill cell, the level defaults to 1 and skillId stays unset. Otherwise
                // the cell is "level|id".
                info.skillLevel = 1;
            }
            else
            {
                string[] arr = content.Trim().Split('|');
                info.skillLevel = int.Parse( arr[0]);
                info.skillId = arr[1];
            }

            content = monsterConfig.GetDataByID(monsterFullID, 6);
            info.scale = string.IsNullOrEmpty(content) ? 0 : float.Parse(content, CultureInfo.InvariantCulture);

            content = monsterConfig.GetDataByID(monsterFullID, 7);
            info.dropGoldCount = string.IsNullOrEmpty(content) ? 0 : int.Parse(content);


            content = monsterConfig.GetDataByID(monsterFullID, 8);
            if(string.IsNullOrEmpty(content))
            {
                info.dropItem1Percent = 0;
            }
            else
            {
                // A drop cell is "TC|P": first character type, second character color, then the
                // percent after '|'. Example: "23|15" gives type 2, color 3, 15 percent. An empty
                // cell sets only the percent to 0.
                string[] arr = content.Trim().Split('|');
                info.dropItem1Type = int.Parse(arr[0].Substring(0,1));
                info.dropItem1Color = int.Parse(arr[0].Substring(1, 1));
                info.dropItem1Percent = int.Parse(arr[1]);
            }

            content = monsterConfig.GetDataByID(monsterFullID, 9);
            if (string.IsNullOrEmpty(content))
            {
                info.dropItem2Percent = 0;
            }
            else
            {
                string[] arr = content.Trim().Split('|');
                info.dropItem2Type = int.Parse(arr[0].Substring(0, 1));
                info.dropItem2Color = int.Parse(arr[0].Substring(1, 1));
                info.dropItem2Percent = int.Parse(arr[1]);
            }

            return info;
        }
        #endregion

    }
}
