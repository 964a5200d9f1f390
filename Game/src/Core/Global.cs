/*
 * Lazily created singleton that owns the game configuration, item, level and achievement managers,
 * the three heroes and player data. Create builds them once, and Init then reads player data once,
 * so Create must run before Init. The remaining methods sum hero fighting strength and track
 * whether sharing has happened.
 */
using UnityEngine;
using Data;
using BTool;
using DataPlayer;

namespace Core
{
    internal class Global
    {
        private static Global self;
        internal static Global Self
        {
            get
            {
                if (self == null)
                {
                    self = new Global();
                }
                return self;
            }
        }

        internal bool hasCreate;
        internal bool hasInit;

        private Data.GameConfig gameConfig;
        internal Data.GameConfig GameConfig
        {
            get
            {
                return gameConfig;
            }
        }

        private DataPlayer.PlayerData playerData;
        private LevelManager levelManager;
        internal LevelManager LevelManager
        {
            get
            {
                return levelManager;
            }
        }

        private ItemManager itemManager;
        internal ItemManager ItemManager
        {
            get
            {
                return itemManager;
            }
        }

        private AchievementManager achievementManager;
        internal AchievementManager AchievementManager
        {
            get
            {
                return achievementManager;
            }
        }

        internal Hero warrior;
        internal Hero assasin;
        internal Hero priest;

        private Global()
        {

        }

        internal void Create()
        {
            if (hasCreate)
            {
                return;
            }
            hasCreate = true;


            // The configuration comes first because AchievementManager's constructor reads
            // Global.Self.GameConfig; player data is created last, after the managers and heroes
            // exist.
            gameConfig = Data.GameConfig.Create();
            itemManager = Core.ItemManager.Create();
            levelManager = Core.LevelManager.Create();
            achievementManager = Core.AchievementManager.Create();
            warrior = new Hero_Warrior("Actors/zhanshi");
            assasin = new Hero_Assasin("Actors/cike");
            priest = new Hero_Priest("Actors/mushi");
            playerData = DataPlayer.PlayerData.Create();
        }

        internal void Init()
        {
            if (hasInit)
            {
                return;
            }
            hasInit = true;
            playerData.Read();
        }

        /// <summary>
        /// Unlike Init, this reads again on every call.
        /// </summary>
        internal void ReadPlayerData()
        {
            playerData.Read();
        }

        internal void SavePlayerData()
        {
            playerData.Save();
        }

        internal float FightingCapacityTotal()
        {
            float fightingCapacity = 0f;
            fightingCapacity += OneHeroFightingCapacity(warrior);
            fightingCapacity += OneHeroFightingCapacity(assasin);
            fightingCapacity += OneHeroFightingCapacity(priest);
            return fightingCapacity;
        }

        private float OneHeroFightingCapacity(Hero hero)
        {
            // Weapon and cloth each add a base part plus a percentage bonus. For example, Atk 100
            // with Crit 20 gives 1000 + 200, and HP 500 with Def 10 gives 500 + 50, for 1750 in
            // all.
            return hero.currWeapon.Atk * 10 + hero.currWeapon.Atk * hero.currWeapon.Crit * 10f * 0.01f
                            + hero.currCloth.HP + hero.currCloth.HP * hero.currCloth.Def * 0.01f;
        }




        private bool hasShare;
        internal bool HasShare
        {
            get
            {
                return hasShare;
            }
        }
        /// <summary>
        /// The flag is loaded from the save; ShareFinish later sets it to true.
        /// </summary>
        internal void SetFirstShare(Data.PlayerDataStruct playerDataStruct)
        {
            hasShare = playerDataStruct.hasShare;
        }
        internal void ShareFinish()
        {
            hasShare = true;
        }
    }
}
