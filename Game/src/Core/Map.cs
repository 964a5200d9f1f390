/*
 * Holds one map's progress and settings. These are its normal levels plus a separate endless
 * level, the base stats from the map config and its suit data. It also keeps badges and crystals,
 * the forge equip slots, whether the map is open, and the best endless score. The level index 11
 * selects the endless level rather than an entry in the level list. The endless multiplier for
 * base stats is applied when CurrBaseInfo is read, so the stored values stay as loaded.
 */
using System.Collections.Generic;
using BTool;
namespace Core
{
    class Map
    {

        List<Level> levels;
        internal List<Level> Levels { get { return levels; } }
        int currLevelIndex;
        internal int CurrLevelIndex { get { return currLevelIndex; } }
        internal Level CurrLevel
        {
            get
            {
                // Index 11 always means the endless level, whatever the length of the level list.
                if (currLevelIndex == 11)
                   return endlessLevel;
                else
                    return Levels[currLevelIndex]; }
        }

        internal struct BaseInfo
        {
            internal float atkBase;
            internal float hpBase;
            internal float goldDropBase;
            internal int skillBaseLevel;
            internal string skillBaseId;
        }
        BaseInfo currBaseInfo;
        internal BaseInfo  CurrBaseInfo { get {
                // The check uses the level manager's current map, which need not be this instance.
                if (Global.Self.LevelManager.CurrMap.CurrLevel.type == Level.Type.Endless)
                {
                    // BaseInfo is a struct, so this changes a copy and the stored values stay
                    // unchanged.
                    BaseInfo baseInfo = currBaseInfo;
                    // The factor is truncated to an int. Scale 0.5 gives (int)1.5 = 1, scale 1.0
                    // gives 2 and scale 1.5 gives 2.
                    baseInfo.atkBase = currBaseInfo.atkBase * (int)(1 + LevelManager.endlessLevelBaseScale);
                    baseInfo.hpBase = currBaseInfo.hpBase * (int)(1 + LevelManager.endlessLevelBaseScale);
                    return baseInfo;
                }
                else
                    return currBaseInfo; } }

        CsvData suit;
        internal CsvData Suit { get { return suit; } }

 
        int badges;
        internal int Badges { get { return badges; } }

        /// <summary>
        /// Indexed by color quality 0 to 4, and GainACrystal uses the same indexing.
        /// </summary>
        int[] crystals = new int[5];
        internal int[] Crystals { get { return crystals; } }

        int[] crystalPrices = new int[5] { 0, 10, 25, 100, 500 };//购买高级结晶时的花费
        public int[] CrystalPrices{get { return crystalPrices; }}

        int endlessLevelScore;
        public int EndlessLevelScore { get { return endlessLevelScore; } }
        internal Map(List<Level> levels, BaseInfo baseInfo, CsvData suit)
        {
            if (levels == null)
                levels = new List<Level>() { new Level(0) };
            this.levels = levels;
            currBaseInfo = baseInfo;
            this.suit = suit;
            // The endless level is made once per map and kept apart from the level list.
            endlessLevel = new Level(0); endlessLevel.type = Level.Type.Endless;
            equipAchievement = new Achievement();
            monsterAchievement = new Achievement();
        }

        internal void SetCurrLevel(int index)
        {
            currLevelIndex = index;
            // Example: with 1 level, index 3 adds three normal levels so Levels[3] exists. Index
            // 11 adds none.
            if (index != 11)
                while (Levels.Count <= index)
                {
                    Level level = new Level(0);
                    level.type = Level.Type.Normal;
                    levels.Add(level);
                }
        }
        Level endlessLevel;

        internal void GainABadge()
        {
            badges++;
        }
        internal void SetBadges(int count)
        {
            badges = count;
        }
        internal void SetCrystals(int[] crystals)
        {
            // Stores the caller's array itself, so later changes through either reference are
            // shared.
            this.crystals = crystals;
        }
        #region 屠魔神殿
        internal int[] EquipsInForge
        {
            get
            {
                if (equipsInForge == null)
                {
                    // Created on first read with 13 empty slots.
                    equipsInForge = new int[13];
                }

                return equipsInForge;
            }
        }

        int[] equipsInForge;
        internal Achievement equipAchievement;
        internal Achievement monsterAchievement;
        internal void InitForge(int[] equipsDataInForge)
        {
            equipsInForge = equipsDataInForge;
            // A missing or short array is replaced with 13 zeroed slots, so the getter can always
            // index 0 to 12.
            if (equipsInForge == null || equipsInForge.Length < 13)
                equipsInForge = new int[13];
        }
        #endregion


        #region 神秘地图
        bool isOpen;
        public bool IsOpen
        {
            get { return isOpen; }
        }

        #endregion

        internal bool isPayingForSelf;
        internal void SetIsOpen(bool isOpen)
        {
            this.isOpen = isOpen;
        }
        internal void PayForMapSuccess()
        {
            // Acts only after a purchase for this map was marked by setting isPayingForSelf. The
            // flag is cleared, so a repeated success call does nothing.
            if(isPayingForSelf)
            {
                isOpen=true;
                isPayingForSelf = false;
                Global.Self.SavePlayerData();
            }
        }
        internal void GainACrystal(int colorQuality)
        {
            crystals[colorQuality]++;
        }
        internal void BuyCrystal(int targetCrystalColor)
        {
            // Subtracts the price of the target color. Example: color 2 costs 25 badges.
            badges -= CrystalPrices[targetCrystalColor];
        }
        internal void SetEndlessLevelScore(int score)
        {
            // Keeps only the best score seen.
            if (score > endlessLevelScore)
                endlessLevelScore = score;
        }
    }
}
