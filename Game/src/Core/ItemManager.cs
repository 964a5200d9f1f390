/*
 * Keeps the player's gold, diamonds, gem stock, shop first-purchase flags and equipment backpack
 * in one lazily created instance, and builds equipment from the game's CSV tables. Save data comes
 * in through the Set and Init methods. Every gold or diamond change raises the matching update
 * delegate so listeners can refresh. The static equipment builders create an Item_Equip from an id
 * and roll its skills from weighted level strings in the skill evolution table. They reach that
 * table through Global.Self.ItemManager, so Create must have run first. Selling turns equips into
 * gold and returned gems, empties their backpack slots and saves the player data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using BTool;
using Data;
using UI;

namespace Core
{
    public class ItemManager
    {
        /// <summary>
        /// The single shared instance; Create fills it on the first call and returns it on every
        /// later call.
        /// </summary>
        private static ItemManager self;
        
        internal delegate void NonValueDelegate();
        /// <summary>
        /// Raised after any change to golds, including loading from the save; not raised when a
        /// payment is refused.
        /// </summary>
        internal NonValueDelegate OnHaveGoldUpdate;
        internal NonValueDelegate OnHaveDiamondUpdate;
        
        /// <summary>
        /// 背包中所有装备的配置数据
        /// </summary>
        private List<Item_Equip> allEquipsInPackage;
        /// <summary>
        /// Backpack slots by position. A null entry is an empty slot that keeps later items at
        /// their positions. The list is created empty on first read if no save has been loaded.
        /// </summary>
        internal List<Item_Equip> AllEquipsInPackage
        {
            get 
            {
                if(allEquipsInPackage == null)
                {
                    allEquipsInPackage = new List<Item_Equip>();
                }
                return allEquipsInPackage; 
            }
        }

        internal delegate void ItemDataFinishDelegate();
        internal ItemDataFinishDelegate ItemDataFinishEvent;
        private CsvData starConfig;
        internal CsvData StarConfig{get {return starConfig;}}
        private CsvData skillConfig;
        internal CsvData SkillConfig{get { return skillConfig; }}
        private CsvData skillEvolutionConfig;
        internal CsvData SkillEvolution{get { return skillEvolutionConfig; }}
        private CsvData forgeConfig;
        internal CsvData ForgeConfig { get { return forgeConfig; }}
        /// <summary>
        /// Suit tables cached by index. The 15 slots match the 15 codes GetCsvByEquipId checks, and
        /// each table is read once, on first request.
        /// </summary>
        private CsvData[] allSuitsCsv = new CsvData[15];
        
        /// <summary>
        /// 商店购买礼包情况 -1失效 1有效
        /// </summary>
        private int[] shopIsFirstBuy;
        public int[] ShopIsFirstBuy
        {
            get
            {
                if(shopIsFirstBuy == null)
                {
                    // Until a save sets the flags, all four packages count as first purchase.
                    shopIsFirstBuy = new int[4]{1,1,1,1};
                }
                return shopIsFirstBuy;
            }
        }
        
        /// <summary>
        /// 银币金币
        /// </summary>
        private int golds;
        internal int Golds{get{return golds;}}
        private int diamonds;
        internal int Diamonds{get{return diamonds;}}
        /// <summary>
        /// Gem counts indexed by color quality 0 to 4; StarForge, StarDecomp and SellEquips change
        /// them in place.
        /// </summary>
        private int[] stars = new int[5];
        internal int[] Stars { get { return stars; } }
        /// <summary>
        /// Direction of the last price sort; it flips on each price sort, so repeated calls
        /// alternate between ascending and descending.
        /// </summary>
        private bool minToMax;

        private ItemManager()
        {
            // All config tables are read once here, so Global.Self.GameConfig must be ready before
            // Create is first called.
            starConfig = Global.Self.GameConfig.ReadStarConfig();
            skillConfig = Global.Self.GameConfig.ReadSkillConfig();
            skillEvolutionConfig = Global.Self.GameConfig.ReadSkillEvolutionConfig();
            forgeConfig = Global.Self.GameConfig.ReadForgeConfig();  
        }

        internal static ItemManager Create()
        {
            if(self == null)
            {
                self = new ItemManager();
            }
            return self;
        }

        #region 设置游戏信息
        internal void SetGolds(PlayerDataStruct playerDataStruct)
        {
            // Overwrites the amount rather than adding to it, then notifies listeners.
            golds = playerDataStruct.golds;
            if (OnHaveGoldUpdate != null)
            {
                OnHaveGoldUpdate();
            }
        }
        internal void SetDiamonds(PlayerDataStruct playerDataStruct)
        {
            diamonds = playerDataStruct.diamonds;
            if (OnHaveDiamondUpdate != null)
            {
                OnHaveDiamondUpdate();
            }
        }
        internal void GainSomeGold(int gainValue)
        {
            // No range check: a negative gainValue lowers gold and can push it below zero.
            golds += gainValue;
            if (OnHaveGoldUpdate != null)
            {
                OnHaveGoldUpdate();
            }
        }
        internal void PaySomeGold(int payValue)
        {
            // Zero, negative or unaffordable amounts are ignored silently and raise no event, so
            // callers must check Golds to know whether the payment went through. Example: with 30
            // gold, paying 50 leaves 30.
            if (payValue > 0)
            {
                if (golds >= payValue)
                {
                    golds -= payValue;
                    if (OnHaveGoldUpdate != null)
                    {
                        OnHaveGoldUpdate();
                    }
                }
            }
        }
        internal void GainSomeDiamond(int gainValue)
        {
            // Same rule as GainSomeGold: any value is added without a check.
            diamonds += gainValue;
            if (OnHaveDiamondUpdate != null)
            {
                OnHaveDiamondUpdate();
            }
        }
        internal void PaySomeDiamond(int payValue)
        {
            // Same refusal rules as PaySomeGold.
            if(payValue > 0)
            {
                if (diamonds >= payValue)
                {
                    diamonds -= payValue;
                    if (OnHaveDiamondUpdate != null)
                    {
                        OnHaveDiamondUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// 设置商店购买情况
        /// </summary>
        internal void SetIsFirstBuy(PlayerDataStruct playerDataStruct)
        {
            // Keeps the save's array itself, so later writes through ShopIsFirstBuy change that
            // same array.
            shopIsFirstBuy = playerDataStruct.shopIsFirstBuy;
        }

        /// <summary>
        /// 设置宝石数量
        /// </summary>
        internal void SetStars(PlayerDataStruct playerDataStruct)
        {
            // Stars now points at the save's array, so forging, decomposing and selling write
            // straight into it.
            stars = playerDataStruct.stars;
        }

        /// <summary>
        /// 根据存档初始化角色身上的装备
        /// </summary>
        internal void InitActors(ref Hero hero, PlayerDataStruct.OnActorsBody.Actor actorData)
        {
            // Weapon and cloth are both rebuilt from the saved id, skill positions, skill levels
            // and gem slots, then handed to the hero together.
            Item_Star[] weaponStars = Item_Star.ChangeStarsToStarGrooves(actorData.weapon.stars);
            Item_Equip weapon = new Item_Equip(actorData.weapon.id, actorData.weapon.canUseSkillsIndex, actorData.weapon.skillLevels, weaponStars);
            Item_Star[] clothStars = Item_Star.ChangeStarsToStarGrooves(actorData.cloth.stars);
            Item_Equip cloth = new Item_Equip(actorData.cloth.id, actorData.cloth.canUseSkillsIndex, actorData.cloth.skillLevels, clothStars);
            hero.SetEquipsAndSkills(weapon, cloth);
        }

        /// <summary>
        /// 根据存档初始化背包
        /// </summary>
        internal void InitPackage(PlayerDataStruct.Equip[] allEquipsDataInPackage)
        {
            // A null array leaves the current backpack untouched; any other array replaces the
            // backpack wholesale.
            if (allEquipsDataInPackage != null)
            {
                allEquipsInPackage = new List<Item_Equip>();
                for (int i = 0; i < allEquipsDataInPackage.Length; i++)
                {
                    Item_Star[] starGrooves = Item_Star.ChangeStarsToStarGrooves(allEquipsDataInPackage[i].stars);
                    // An empty id marks an empty slot. A null is added for it so slot positions
                    // match the save.
                    if (string.IsNullOrEmpty(allEquipsDataInPackage[i].id))
                    {
                        allEquipsInPackage.Add(null);
                    }
                    else
                    {
                        Item_Equip equip = new Item_Equip(allEquipsDataInPackage[i].id, allEquipsDataInPackage[i].canUseSkillsIndex, allEquipsDataInPackage[i].skillLevels, starGrooves);
                        // The saved seen flag overrides the constructor's default of true.
                        equip.hadSeen = allEquipsDataInPackage[i].hadSeen;
                        allEquipsInPackage.Add(equip);
                    }
                }
            }
        }
        #endregion

        #region 关于装备的功能

        /// <summary>
        /// 返回一个随机幸运装备
        /// </summary>
        internal static Item_Equip GetALuckyEquip(string equipId)
        {
            // The equip is built without skills first so its ColorQuality can choose the evolution
            // row; skills are set below.
            Item_Equip randomEquip = new Item_Equip(equipId, null, null, null);
            int[] targetSkillPosOfEquip = new int[0];
            int[] skillLevels = new int[]{0,0};

            //得到进化表里的是否有第三个技能
            string skillLevelStr = Global.Self.ItemManager.SkillEvolution.GetDataByIndex(randomEquip.ColorQuality + 10, 2);
            // Lucky equips read evolution row ColorQuality + 10, so quality 2 reads row 12. A
            // non-empty cell in column 2 or 3 means that skill roll exists.
            string skillLevelStr1 = Global.Self.ItemManager.SkillEvolution.GetDataByIndex(randomEquip.ColorQuality + 10, 3);
            bool hasThirdSkill = !string.IsNullOrEmpty(skillLevelStr);
            bool hasFourthSkill = !string.IsNullOrEmpty(skillLevelStr1);

            if (hasThirdSkill && !hasFourthSkill)
            {
                // One skill: a coin flip picks position 0 or 1, and either way the level is rolled
                // from column 2.
                if (Random.Range(0, 100) < 50)
                {
                    targetSkillPosOfEquip = new int[1] { 0 };
                    skillLevels[0] = GetSkillLevel(randomEquip.ColorQuality + 10, 2);
                }
                else
                {
                    targetSkillPosOfEquip = new int[1] { 1 };
                    skillLevels[1] = GetSkillLevel(randomEquip.ColorQuality + 10, 2);
                }
            }
            if (hasThirdSkill && hasFourthSkill)
            {
                // Two skills: position 0 is rolled from column 2 and position 1 from column 3.
                targetSkillPosOfEquip = new int[2] { 0, 1 };
                skillLevels[0] = GetSkillLevel(randomEquip.ColorQuality + 10, 2);
                skillLevels[1] = GetSkillLevel(randomEquip.ColorQuality + 10, 3);

            }
            // When the position array is still empty, SetSkills builds no skills and the equip has
            // none.
            randomEquip.SetSkills(targetSkillPosOfEquip, skillLevels);
            // New equips start unseen.
            randomEquip.hadSeen = false;

            return randomEquip;
        }

        /// <summary>
        /// 得到一个掉落的装备
        /// </summary>
        internal static Item_Equip GetADropEquip(int colorQuality, int number)
        {
            CsvData suitCsv = Global.Self.LevelManager.CurrMap.Suit;
            // The map's suit table holds six rows per color quality. Example: colorQuality 2 and
            // number 3 read row 15, whose column 0 holds the equip id.
            int targetEquipConfigRow = colorQuality * 6 + number;
            string equipId = suitCsv.GetDataByIndex(targetEquipConfigRow, 0);
            Item_Equip randomEquip = new Item_Equip(equipId, null, null, null);
            int[] targetSkillPosOfEquip = new int[0];
            int[] skillLevels = new int[] { 0, 0 };

            //得到进化表里的是否有第三个技能
            string skillLevelStr = Global.Self.ItemManager.SkillEvolution.GetDataByIndex(colorQuality + 1, 2);
            // Drops read evolution row colorQuality + 1, so quality 2 reads row 3.
            string skillLevelStr1 = Global.Self.ItemManager.SkillEvolution.GetDataByIndex(colorQuality + 1, 3);
            bool hasThirdSkill = !string.IsNullOrEmpty(skillLevelStr);
            bool hasFourthSkill = !string.IsNullOrEmpty(skillLevelStr1);

            // Only one of the two columns filled still yields a single skill, its level rolled
            // from the column that holds data.
            if (hasThirdSkill && !hasFourthSkill || !hasThirdSkill && hasFourthSkill)
            {
                if (Random.Range(0, 100) < 50)
                {
                    targetSkillPosOfEquip = new int[1] { 0 };
                    skillLevels[0] = GetSkillLevel(colorQuality + 1, hasThirdSkill ? 2 : 3);
                }
                else
                {
                    targetSkillPosOfEquip = new int[1] { 1 };
                    skillLevels[1] = GetSkillLevel(colorQuality + 1, hasThirdSkill ? 2 : 3);
                }
            }
            if (hasThirdSkill && hasFourthSkill)
            {
                // When both columns are filled, both skills are set: position 0 from column 2 and
                // position 1 from column 3.
                targetSkillPosOfEquip = new int[2] { 0, 1 };
                skillLevels[0] = GetSkillLevel(colorQuality + 1, 2);
                skillLevels[1] = GetSkillLevel(colorQuality + 1, 3);
            }
            randomEquip.SetSkills(targetSkillPosOfEquip, skillLevels);
            randomEquip.hadSeen = false;

            return randomEquip;
        }

        /// <summary>
        /// 锻造升级装备
        /// </summary>
        internal static Item_Equip GetAUpgradeEquip(Item_Equip originalEquip)
        {
            Item_Equip newEquip = null;
            // Quality 4 is the top, so a quality-4 equip yields null and callers must handle that.
            if(originalEquip.ColorQuality < 4)
            {
                // The next id keeps the first four characters and adds one to the digit at the
                // fifth, e.g. "10013" becomes "10014".
                string nextEquipId = originalEquip.Id.Substring(0,4) +(int.Parse(originalEquip.Id.Substring(4,1)) + 1);
                // The new equip has one more gem slot than before. Gems keep their positions and
                // the new last slot starts empty.
                Item_Star[] starGrooves = new Item_Star[originalEquip.StarGrooves.Length + 1];
                for (int i = 0; i < originalEquip.StarGrooves.Length; i++)
                {
                    if (originalEquip.StarGrooves[i] != null)
                    {
                        starGrooves[i] = originalEquip.StarGrooves[i];
                    }
                }
                newEquip = new Item_Equip(nextEquipId, null, null, starGrooves);
                // Starts as the original's own array, so in the final branch the new equip shares
                // it with the original.
                int[] newCanUseSkillsIndex = originalEquip.CanUseSkillsIndex;
                int[] skillLevels = new int[2];
                // Existing skill levels carry over; a missing skill counts as level 0.
                skillLevels[0] = originalEquip.HasSkill(0) ? originalEquip.skillsInEquip[0].Level : 0;
                skillLevels[1] = originalEquip.HasSkill(1) ? originalEquip.skillsInEquip[1].Level : 0;
                // Upgrades read evolution row ColorQuality + 6 of the original, so quality 1 reads
                // row 7.
                string skillLevelStr = Global.Self.ItemManager.SkillEvolution.GetDataByIndex(originalEquip.ColorQuality + 6, 2);
                string skillLevelStr1 = Global.Self.ItemManager.SkillEvolution.GetDataByIndex(originalEquip.ColorQuality + 6, 3);
                bool hasThirdSkill = !string.IsNullOrEmpty(skillLevelStr);
                bool hasFourthSkill = !string.IsNullOrEmpty(skillLevelStr1);

                // One new skill: a random position gets the rolled level only if it beats the
                // level already there; a skill at the other position is kept.
                if (hasThirdSkill && !hasFourthSkill)
                {
                    int newSkillLevel = GetSkillLevel(originalEquip.ColorQuality + 6, 2);
                    if (Random.Range(0, 100) < 50)
                    {
                        // Position 0 is enabled, and position 1 stays enabled if the original had
                        // it.
                        newCanUseSkillsIndex = originalEquip.HasSkill(1) ? new int[2] { 0, 1 } : new int[1] { 0 };
                        if (newSkillLevel > skillLevels[0])
                        {
                            skillLevels[0] = newSkillLevel;
                        }
                    }
                    else
                    {
                        newCanUseSkillsIndex = originalEquip.HasSkill(0) ? new int[2] { 0, 1 } : new int[1] { 1 };
                        if (newSkillLevel > skillLevels[1])
                        {
                            skillLevels[1] = newSkillLevel;
                        }
                    }
                }
                else if (!hasThirdSkill && hasFourthSkill)
                {
                    // Both positions are enabled. The rolled level goes to position 0 if the
                    // original lacked that skill, otherwise to position 1, and only replaces a
                    // lower level. A position that had no skill before keeps level 0.
                    newCanUseSkillsIndex = new int[2] { 0, 1 };
                    int newSkillLevel = GetSkillLevel(originalEquip.ColorQuality + 6, 3);
                    if (!originalEquip.HasSkill(0))
                    {
                        if (newSkillLevel > skillLevels[0])
                        {
                            skillLevels[0] = newSkillLevel;
                        }
                    }
                    else
                    {
                        if (newSkillLevel > skillLevels[1])
                        {
                            skillLevels[1] = newSkillLevel;
                        }
                    }
                }
                else
                {
                    // With neither or both columns filled, no new skill is added. Instead each
                    // existing skill at level 2, 3 or 4 may rise one level, with the percent
                    // chance held in column 4, 5 or 6. Example: a level-3 skill with 30 in column
                    // 5 rises to 4 when Random.Range(0,100) returns 0 to 29, a 30% chance. Levels
                    // 1 and 5 never change here.
                    for (int i = 0; i < newCanUseSkillsIndex.Length; i++)
                    {
                        if (skillLevels[newCanUseSkillsIndex[i]] == 2)
                        {
                            string upChance = Global.Self.ItemManager.SkillEvolution.GetDataByIndex(originalEquip.ColorQuality + 6, 4);
                            // An empty chance cell means that level cannot rise.
                            if (!string.IsNullOrEmpty(upChance))
                            {
                                int probability = int.Parse(upChance);
                                if (Random.Range(0, 100) < probability)
                                {
                                    skillLevels[newCanUseSkillsIndex[i]] += 1;
                                }
                            }
                        }
                        else if (skillLevels[newCanUseSkillsIndex[i]] == 3)
                        {
                            string upChance = Global.Self.ItemManager.SkillEvolution.GetDataByIndex(originalEquip.ColorQuality + 6, 5);
                            if (!string.IsNullOrEmpty(upChance))
                            {
                                int probability = int.Parse(upChance);
                                if (Random.Range(0, 100) < probability)
                                {
                                    skillLevels[newCanUseSkillsIndex[i]] += 1;
                                }
                            }
                        }
                        else if (skillLevels[newCanUseSkillsIndex[i]] == 4)
                        {
                            string upChance = Global.Self.ItemManager.SkillEvolution.GetDataByIndex(originalEquip.ColorQuality + 6, 6);
                            if (!string.IsNullOrEmpty(upChance))
                            {
                                int probability = int.Parse(upChance);
                                if (Random.Range(0, 100) < probability)
                                {
                                    skillLevels[newCanUseSkillsIndex[i]] += 1;
                                }
                            }
                        }
                    }
                }

                // SetSkills caps levels at 5 and builds the Skill objects.
                newEquip.SetSkills(newCanUseSkillsIndex, skillLevels);
            }
            
            return newEquip;
        }

        /// <summary>
        /// Picks a level from a weighted cell of the form level/count|level/count. Each level is
        /// added count times and one entry is drawn uniformly. Example: "2/3|3/1" gives [2,2,2,3],
        /// so level 2 comes up 75% of the time and level 3 25%. The cell needs at least one
        /// positive count, or the draw indexes an empty list.
        /// </summary>
        private static int GetSkillLevel(int row, int col)
        {
            string[] levelAndRank = Global.Self.ItemManager.SkillEvolution.GetDataByIndex(row, col).Split('|');
            List<short> ranks = new List<short>();
            for (short i = 0; i < levelAndRank.Length; i++)
            {
                string[] tempRank = levelAndRank[i].Split('/');
                short tempLevel = short.Parse(tempRank[0]);
                short count = short.Parse(tempRank[1]);
                for (int j = 0; j < count; j++)
                {
                    ranks.Add(tempLevel);
                }
            }
            // Integer Random.Range excludes its upper bound, so the draw returns 0 to Count - 1
            // and every entry can be chosen.
            int skillLevel = ranks[Random.Range(0, ranks.Count)];
            return skillLevel;
        }

        /// <summary>
        /// 宝石合成
        /// </summary>
        internal bool StarForge(int currColorQuality)
        {
            bool result = false;
            // Ten gems become one of the next quality, so quality 4 cannot forge. Example:
            // Stars[1]=23 becomes 13 and Stars[2] gains one. In any other case it returns false
            // and changes nothing.
            if(currColorQuality < 4)
            {
                if(Stars[currColorQuality] >= 10)
                {
                    Stars[currColorQuality] -= 10;
                    Stars[currColorQuality+1] += 1;
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// 宝石分解
        /// </summary>
        internal bool StarDecomp(int currColorQuality)
        {
            bool result = false;
            // The reverse of StarForge: one gem of quality q becomes ten of quality q - 1, and
            // quality 0 cannot be split. Neither method saves or raises an event.
            if(currColorQuality > 0)
            {
                if(Stars[currColorQuality] > 0)
                {
                    Stars[currColorQuality] -= 1;
                    Stars[currColorQuality-1] += 10;
                    result = true;
                }
            }
            return result;
        }
        #endregion


        /// <summary>
        /// 根据索引获取套装表格
        /// </summary>
        internal CsvData GetCsvData(int index)
        {
            // index must be 0 to 14; each table is read only on its first request.
            if(allSuitsCsv[index] == null)
            {
                allSuitsCsv[index] = Global.Self.GameConfig.ReadEquipSuitConfig(index);
            }
            return allSuitsCsv[index];
        }

        /// <summary>
        /// 根据装备ID获取对应的表格
        /// </summary>
        internal CsvData GetCsvByEquipId(string equipId)
        {
            CsvData csvData = null;
            // A code's position in this list is its suit table index, so the order must match
            // ReadEquipSuitConfig. Example: an id whose third and fourth characters are "01" loads
            // table 3.
            string[] suitIndexAry = new string[]{"51","52","53","01","02","03","04","05","06","07","08","09","10","11","12"};
            string tempId = equipId.Substring(2, 2);
            for (int i = 0; i < suitIndexAry.Length; i++)
            {
                if(tempId.Equals(suitIndexAry[i]))
                {
                    csvData = GetCsvData(i);
                    break;
                }
            }
            // Null when the code is not in the list.
            return csvData;
        }

        #region 背包操作
        /// <summary>
        /// 把装备放到背包中
        /// </summary>
        internal int PutEquipInPackageAtFirstNullIndex(Item_Equip equip)
        {
            // Fills the first empty slot, so holes left by selling are reused, and appends only
            // when no slot is empty. Returns the index of the slot used.
            for (int i = 0; i < AllEquipsInPackage.Count; i++)
            {
                if (AllEquipsInPackage[i] == null)
                {
                    AllEquipsInPackage[i] = equip;
                    return i;
                }
            }
            AllEquipsInPackage.Add(equip);
            return AllEquipsInPackage.Count - 1;
        }

        /// <summary>
        /// 得到背包中不为空的装备的数量
        /// </summary>
        internal int GetAllEquipCountInPackage()
        {
            // Counts only occupied slots; AllEquipsInPackage.Count also includes the null holes.
            int count = 0;
            for (int i = 0; i < AllEquipsInPackage.Count; i++)
            {
                if (AllEquipsInPackage[i] != null)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// 根据背包中装备售价排序
        /// </summary>
        internal void SortOutAllEquipsInPackageByPrice()
        {
            // The flag flips before sorting, so the first call after start sorts cheapest first.
            minToMax = !minToMax;
            List<Item_Equip> sortResult = new List<Item_Equip>();
            for (int i = AllEquipsInPackage.Count, j = 0; j < i; j++)
            {
                Item_Equip item = AllEquipsInPackage[j];
                if (item != null)
                {
                    sortResult.Add(item);
                }
            }
            EquipComparerByPrice equipComparer = new EquipComparerByPrice(minToMax);
            sortResult.Sort(equipComparer);
            // The backpack is replaced by the sorted non-null items, so every empty slot is
            // removed and slot indices change.
            allEquipsInPackage = sortResult;
        }

        /// <summary>
        /// 根据背包中装备职业排序
        /// </summary>
        internal void SortOutAllEquipsInPackageByProfession(Actor.Profession profession)
        {
            List<Item_Equip> sortResult = new List<Item_Equip>();
            for (int i = AllEquipsInPackage.Count, j = 0; j < i; j++)
            {
                Item_Equip item = AllEquipsInPackage[j];
                if (item != null)
                {
                    sortResult.Add(item);
                }
            }
            // Compacts the backpack the same way as the price sort, then orders it with the
            // profession comparer.
            EquipComparerByProfession equipComparer = new EquipComparerByProfession(profession);
            sortResult.Sort(equipComparer);
            allEquipsInPackage = sortResult;
        }
        #endregion
        /// <summary>
        /// 根据装备售价排序
        /// </summary>
        class EquipComparerByPrice : IComparer<Item_Equip>
        {
            private bool minToMax;
            public EquipComparerByPrice(bool minToMax)
            {
                this.minToMax = minToMax;
            }
            /// <summary>
            /// Orders by price, with ties broken by the id read as an integer; the descending order
            /// reverses both. Ids must parse as integers.
            /// </summary>
            int IComparer<Item_Equip>.Compare(Item_Equip equip1, Item_Equip equip2)
            {
                int result = 0;
                if (minToMax)
                {
                    result = equip1.Price - equip2.Price;
                    if (result == 0)
                    {
                        result = int.Parse(equip1.Id) - int.Parse(equip2.Id);
                    }
                }
                else
                {
                    result = equip2.Price - equip1.Price;
                    if (result == 0)
                    {
                        result = int.Parse(equip2.Id) - int.Parse(equip1.Id);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// 根据装备职业排序
        /// </summary>
        class EquipComparerByProfession : IComparer<Item_Equip>
        {
            private Actor.Profession profession = Actor.Profession.Warrior;
            public EquipComparerByProfession(Actor.Profession profession)
            {
                this.profession = profession;
            }
            int IComparer<Item_Equip>.Compare(Item_Equip equip1, Item_Equip equip2)
            {
                // The second character of an id is the profession code, with the same mapping as
                // GetProfessionByEquipId: 1 or 4 is Warrior, 2 or 5 Asassin, 3 or 6 Priest.
                string profession1 = equip1.Id.Substring(1, 1);
                string profession2 = equip2.Id.Substring(1, 1);
                int weightOne = 0;
                int weightTwo = 0;

                // Weight 0 means the equip fits the chosen profession, so those equips sort ahead
                // of the rest.
                if (profession == Actor.Profession.Warrior)
                {
                    if (profession1.Equals("4") || profession1.Equals("1"))
                    {
                        weightOne = 0;
                    }
                    else
                    {
                        weightOne = 1;
                    }
                    if (profession2.Equals("4") || profession2.Equals("1"))
                    {
                        weightTwo = 0;
                    }
                    else
                    {
                        weightTwo = 1;
                    }
                }
                else if (profession == Actor.Profession.Asassin)
                {
                    if (profession1.Equals("5") || profession1.Equals("2"))
                    {
                        weightOne = 0;
                    }
                    else
                    {
                        weightOne = 1;
                    }
                    if (profession2.Equals("5") || profession2.Equals("2"))
                    {
                        weightTwo = 0;
                    }
                    else
                    {
                        weightTwo = 1;
                    }
                }
                else if (profession == Actor.Profession.Priest)
                {
                    if (profession1.Equals("6") || profession1.Equals("3"))
                    {
                        weightOne = 0;
                    }
                    else
                    {
                        weightOne = 1;
                    }
                    if (profession2.Equals("6") || profession2.Equals("3"))
                    {
                        weightTwo = 0;
                    }
                    else
                    {
                        weightTwo = 1;
                    }
                }

                // Within each weight group the higher price comes first, then the higher id.
                // Example for Warrior: codes 1 and 2 give weights 0 and 1, the result is -1, and
                // the code-1 equip comes first.
                int result = weightOne - weightTwo;
                if (result == 0)
                {
                    result = equip2.Price - equip1.Price;
                    if (result == 0)
                    {
                        result = int.Parse(equip2.Id) - int.Parse(equip1.Id);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// 得到出售装备的价格集合
        /// </summary>
        internal System.Collections.Hashtable GetSellEquipCost(List<Item_Equip> equips)
        {
            // Key 0 holds the total price and key 1 an int[5] of gem counts by quality; SellEquips
            // casts them back by those keys. Example: equips priced 100 and 50, one of them
            // holding a quality-2 gem, give {0:150, 1:[0,0,1,0,0]}.
            System.Collections.Hashtable result = new System.Collections.Hashtable();

            int tempCost = 0;
            for (int i = 0; i < equips.Count; i++)
            {
                tempCost += equips[i].Price;
            }

            int[] tempStars = new int[5];
            for (int i = 0; i < equips.Count; i++)
            {
                Item_Equip equip = equips[i];
                // Null gem slots are skipped, so empty slots return nothing.
                if (equip.StarGrooves != null)
                {
                    for (int j = 0; j < equip.StarGrooves.Length; j++)
                    {
                        if (equip.StarGrooves[j] != null)
                        {
                            int colorQuality = equip.StarGrooves[j].ColorQuality;
                            tempStars[colorQuality] ++;
                        }
                    }
                }
            }
            result.Add(0,tempCost);
            result.Add(1,tempStars);
            return result;
        }

        /// <summary>
        /// Pays out gold and gems for every listed equip, then empties each backpack slot that
        /// holds one, then saves.
        /// </summary>
        internal void SellEquips(List<Item_Equip> equips)
        {
            System.Collections.Hashtable returnValue = GetSellEquipCost(equips);
            int allCost = (int)returnValue[0];
            int[] returnedStars = (int[])returnValue[1];

            // Raises OnHaveGoldUpdate; gem changes raise no event.
            GainSomeGold(allCost);
            for (int i = 0; i < returnedStars.Length; i++)
            {
                Stars[i] += returnedStars[i];
            }
            for (int i = 0; i < equips.Count; i++)
            {
                // Slots are found by reference, so an equip that is not in the backpack still pays
                // out but nothing is removed.
                int indexInPackage = GetEquipIndexInPackage(equips[i]);
                if (indexInPackage >= 0)
                {
                    // Setting the slot to null instead of removing it keeps the other equips at
                    // their slot positions.
                    AllEquipsInPackage[indexInPackage] = null;
                }
            }
            // Saves once, after all changes, so the stored data holds the new gold, the new gems
            // and the emptied slots together.
            Global.Self.SavePlayerData();
        }

        /// <summary>
        /// Returns the slot holding this exact object, or -1. An equal-looking copy is not matched.
        /// </summary>
        internal int GetEquipIndexInPackage(Item_Equip item_Equip)
        {
            List<Item_Equip> allEquipsInPackage = AllEquipsInPackage;
            for (int i = allEquipsInPackage.Count, j = 0; j < i; j++)
			{
                if(item_Equip == AllEquipsInPackage[j])
                {
                    return j;
                }
			}
            return -1;
        }
    }
}
