/*
 * Tracks achievement counters kept on each level map: it loads saved grids into the maps, then
 * counts newly gained equipment and killed monsters in the current map's grids. A single instance
 * is made by Create and reused. Its constructor reads the achievement configuration from
 * Global.Self.GameConfig, so the game configuration must exist before the first Create call.
 */
using UnityEngine;
using BTool;
using Data;

namespace Core
{
    public class AchievementManager
    {
        private static AchievementManager self;

        private CsvData achievementConfig;
        public CsvData AchievementConfig
        {
            get
            {
                return achievementConfig;
            }
        }


        private AchievementManager()
        {
            achievementConfig = Global.Self.GameConfig.ReadAchievementConfig();
        }

        internal static AchievementManager Create()
        {
            if (self == null)
            {
                self = new AchievementManager();
            }
            return self;
        }


        internal void InitAchievement(Data.PlayerDataStruct playerDataStruct)
        {
            // Walks the saved maps by index, so LevelManager.Maps must have at least as many
            // entries as the save holds.
            for (int length = playerDataStruct.maps.Length, i = 0; i < length; i++)
            {
                InitOneKind(ref Global.Self.LevelManager.Maps[i].equipAchievement, playerDataStruct.maps[i].equipAchievement);
                InitOneKind(ref Global.Self.LevelManager.Maps[i].monsterAchievement, playerDataStruct.maps[i].monsterAchievement);
            }
        }

        /// <summary>
        /// A null saved entry leaves the grid as it was; each saved row may hold at most six
        /// values, the width of the grid.
        /// </summary>
        private void InitOneKind(ref Core.Achievement achievement, Data.PlayerDataStruct.Map.Achievement values)
        {
            if (values != null)
            {
                for (int i = 0; i < values.row1.Length; i++)
                {
                    achievement.AllAchievement[0, i] = values.row1[i];
                }
                for (int i = 0; i < values.row2.Length; i++)
                {
                    achievement.AllAchievement[1, i] = values.row2[i];
                }
                for (int i = 0; i < values.row3.Length; i++)
                {
                    achievement.AllAchievement[2, i] = values.row3[i];
                }
                for (int i = 0; i < values.row4.Length; i++)
                {
                    achievement.AllAchievement[3, i] = values.row4[i];
                }
                for (int i = 0; i < values.row5.Length; i++)
                {
                    achievement.AllAchievement[4, i] = values.row5[i];
                }
                // The saved layer array itself becomes the layer array, not a copy of its values.
                achievement.CurrLayer = values.layer;
            }
        }


        /// <summary>
        /// Uses single digits of the id: the fifth character minus one picks the row and the second
        /// character minus one picks the column. For example, a fifth character '3' and a second
        /// character '2' add one to cell [2,1].
        /// </summary>
        internal void GainANewEquip(string newEquipId)
        {
            //品质：1蓝2紫3金4异回 
            int colorQuality = int.Parse(newEquipId.Substring(4, 1)) - 1;
            //职业：战士1刺客2牧师3 
            int profession = int.Parse(newEquipId.Substring(1, 1)) - 1;
            Global.Self.LevelManager.CurrMap.equipAchievement.AllAchievement[colorQuality, profession] += 1;
        }

        internal void KillANewMonster(Enemy enemy)
        {
            int qualityColor = enemy.ratioInfo.colorQuality;
            int profession = (int)(enemy.profession);
            // Only quality rows above zero shift the profession down by one. For example, quality
            // 0 with profession 2 counts in [0,2], while quality 2 with profession 2 counts in
            // [2,1].
            if (qualityColor > 0)
            {
                profession -= 1;
            }

            Global.Self.LevelManager.CurrMap.monsterAchievement.AllAchievement[qualityColor, profession] += 1;
        }
    }
}
