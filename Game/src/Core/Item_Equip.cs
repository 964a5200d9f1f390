/*
 * An equipment item built from an id. The id's third and fourth characters choose the suit table
 * and its second character the profession; the table row gives quality, icon, stats and price.
 * Stats and price are reparsed from the table on each read, and attack and HP also get gem bonuses
 * from StarConfig. Quality sets the gem slot count to quality + 1, and an empty or zero attack
 * cell makes the equip cloth rather than weapon. Profession, type and slot position together pick
 * each of the two skills.
 */
using UnityEngine;

using BTool;
using UI;
using Data;
using System.Globalization;

namespace Core
{
    internal class Item_Equip : Item
    {
        /// <summary>
        /// Column indexes into the suit table row found by id.
        /// </summary>
        internal static readonly int equipColor_col = 1;
        internal static readonly int equipIcon_col = 3;
        internal static readonly int equipAtk_col = 4;
        internal static readonly int equipCrit_col = 5;
        internal static readonly int equipHP_col = 6;
        internal static readonly int equipDef_col = 7;
        internal static readonly int equipPrice_col = 8;

        internal enum Type
        {
            Weapon, Cloth
        }
        protected CsvData taozhuangCsvData;
        internal CsvData Suit
        {
            get { return taozhuangCsvData; }
        }
        private string id;
        internal string Id{ get { return id; } }
        internal Type type;
        internal string IconSpritePath{ get { return "UI/" + taozhuangCsvData.GetDataByID(id, equipIcon_col); } }
        /// <summary>
        /// Parsed on each access; the cell must hold an integer.
        /// </summary>
        internal int Price { get { return int.Parse(taozhuangCsvData.GetDataByID(id, equipPrice_col)); } }

        #region 颜色操作
        /// <summary>
        /// Qualities 0 to 4 map to yellow, green, blue, purple and orange; any other value gives an
        /// empty path.
        /// </summary>
        internal string BgSpritePath
        {
            get
            {
                string bgSpritePath = string.Empty;
                if (ColorQuality == 0)
                {
                    bgSpritePath = UISpritePath.EquipBgs.yellow;
                }
                else if (colorQuality == 1)
                {
                    bgSpritePath = UISpritePath.EquipBgs.green;
                }
                else if (colorQuality == 2)
                {
                    bgSpritePath = UISpritePath.EquipBgs.blue;
                }
                else if (colorQuality == 3)
                {
                    bgSpritePath = UISpritePath.EquipBgs.purple;
                }
                else if (colorQuality == 4)
                {
                    bgSpritePath = UISpritePath.EquipBgs.orange;
                }

                return bgSpritePath;
            }
        }

        #endregion

        /// <summary>
        /// Gem slots, quality + 1 of them; a null entry is an empty slot.
        /// </summary>
        private Item_Star[] currStarGrooves;
        internal UI.EquipGroove targetForgeGroove;
        internal Item_Star[] StarGrooves{get{return currStarGrooves;}}
        
        /// <summary>
        /// The skill positions (0, 1 or both) this equip has; empty until SetSkills is given
        /// positions.
        /// </summary>
        private int[] canUseSkillsIndex = new int[] { };
        internal int[] CanUseSkillsIndex
        {
            get
            {
                return canUseSkillsIndex;
            }
        }

        #region 装备属性
        internal float Atk
        {
            get
            {
                float addAtk = 0;
                // Each filled slot adds column 2 of StarConfig for that gem's quality, so two
                // quality-1 gems add the quality-1 value twice.
                for (int i = 0; i < StarGrooves.Length; i++)
                {
                    if (StarGrooves[i] != null)
                    {
                        addAtk += int.Parse(Global.Self.ItemManager.StarConfig.GetDataByID("" + StarGrooves[i].ColorQuality, 2));
                    }
                }
                float atk = float.Parse(taozhuangCsvData.GetDataByID(id, equipAtk_col), CultureInfo.InvariantCulture) + addAtk;
                return atk;
            }
        }
        internal float Crit
        {
            get
            {
                return float.Parse(taozhuangCsvData.GetDataByID(id, equipCrit_col), CultureInfo.InvariantCulture);
            }
        }
		/// <summary>
		/// The Original values are the table stats without any gem bonus. Crit and Def get no gem
		/// bonus, so they always equal their Original forms.
		/// </summary>
		internal float AtkOriginal
        {
            get
            {
                return float.Parse(taozhuangCsvData.GetDataByID(id, equipAtk_col), CultureInfo.InvariantCulture);
            }
        }
        internal float CritOriginal
        {
            get
            {
                return float.Parse(taozhuangCsvData.GetDataByID(id, equipCrit_col), CultureInfo.InvariantCulture);
            }
        }

        internal float HP
        {
            get
            {
                float addHp = 0;
                for (int i = 0; i < StarGrooves.Length; i++)
                {
                    if (StarGrooves[i] != null)
                    {
                        // The HP bonus comes from StarConfig column 3 rather than column 2.
                        addHp += int.Parse(Global.Self.ItemManager.StarConfig.GetDataByID("" + StarGrooves[i].ColorQuality, 3));
                    }
                }
                float hp = float.Parse(taozhuangCsvData.GetDataByID(id, equipHP_col), CultureInfo.InvariantCulture) + addHp;
                return hp;
            }
        }
        internal float Def
        {
            get
            {
                return float.Parse(taozhuangCsvData.GetDataByID(id, equipDef_col), CultureInfo.InvariantCulture);
            }
        }

        internal float HPOriginal
        {
            get
            {
                return float.Parse(taozhuangCsvData.GetDataByID(id, equipHP_col), CultureInfo.InvariantCulture);
            }
        }
        internal float DefOriginal
        {
            get
            {
                return float.Parse(taozhuangCsvData.GetDataByID(id, equipDef_col), CultureInfo.InvariantCulture);
            }
        }
        #endregion
        /// <summary>
        /// Skill objects by position; a slot stays null while its position is not enabled.
        /// </summary>
        internal Skill[] skillsInEquip = new Skill[2];
        internal void SetSkills(int[] canUseSkillIndex, int[] skillLevels)
        {
            // The positions are stored even when empty or null. In that case no skills are built
            // and any existing Skill objects stay as they were.
            canUseSkillsIndex = canUseSkillIndex;
            if (canUseSkillsIndex == null || canUseSkillsIndex.Length == 0)
            {
                return;
            }
            for (int i = 0; i < 2; i++)
            {
                if (HasSkill(i))
				{
                    // Levels above 5 are capped at 5 by writing into the caller's array.
                    if (skillLevels[i] > 5)
                    {
                        skillLevels[i] = 5;
                    }
                    skillsInEquip[i] = GetSkillBySkillPos(i);
                    skillsInEquip[i].SetLevel(skillLevels[i]);
				}
            }
        }

        private Skill GetSkillBySkillPos(int posIndexInEquip)
        {
            string skillId = string.Empty;
            if (profession == Actor.Profession.Warrior)
            {
                if (type == Type.Weapon)
                {
                    // The skill id depends on profession, type and position; e.g. position 1 on a
                    // Warrior weapon uses "13". An unmatched profession passes an empty id.
                    skillId = (posIndexInEquip == 0) ? "10" : "13";
                }
                else
                {
                    skillId = (posIndexInEquip == 0) ? "11" : "12";
                }
            }
            else if (profession == Actor.Profession.Asassin)
            {
                if (type == Type.Weapon)
                {
                    skillId = (posIndexInEquip == 0) ? "21" : "22";
                }
                else
                {
                    skillId = (posIndexInEquip == 0) ? "20" : "23";
                }
            }
            else if (profession == Actor.Profession.Priest)
            {
                if (type == Type.Weapon)
                {
                    skillId = (posIndexInEquip == 0) ? "30" : "33";
                }
                else
                {
                    skillId = (posIndexInEquip == 0) ? "31" : "32";
                }
            }

            return Skill.GetSkillById(skillId);
        }

        internal Actor.Profession profession;
        private Actor.Profession GetProfessionByEquipId(string equipId)
        {
            // Codes outside 1 to 6 fall back to Warrior.
            Actor.Profession result = Actor.Profession.Warrior;
            string professionCode = equipId.Substring(1, 1);
            if(professionCode.Equals("1") || professionCode.Equals("4"))
            {
                result = Actor.Profession.Warrior;
            }
            else if(professionCode.Equals("2") || professionCode.Equals("5"))
            {
                result = Actor.Profession.Asassin;
            }
            else if(professionCode.Equals("3") || professionCode.Equals("6"))
            {
                result = Actor.Profession.Priest;
            }
            return result;
        }

        /// <summary>
        /// True when index is among the enabled positions; a null position array gives false.
        /// </summary>
        internal bool HasSkill(int index)
        {
            if (canUseSkillsIndex == null)
            {
                return false;
            }

            for (int i = 0; i < canUseSkillsIndex.Length; i++)
            {
                if (canUseSkillsIndex[i] == index)
                {
                    return true;
                }

            }
            return false;
        }
        internal int indexInTable;
        /// <summary>
        /// 是否有宝石
        /// </summary>
        internal bool HasStar
        {
            // True as soon as one slot holds a gem.
            get
            {
                bool hasStar = false;
                for (int i = 0; i < StarGrooves.Length; i++)
                {
                    if(StarGrooves[i] != null)
                    {
                        hasStar = true;
                        break;
                    }
                }
                return hasStar;
            }
        }

        /// <summary>
        /// Loaded equips default to seen; the builders in ItemManager set this to false for new
        /// equips.
        /// </summary>
        internal bool hadSeen = true;
        internal Item_Equip(string id, int[] canUseSkillIndex, int[] skillLevels, Item_Star[] starGrooves)
        {
            // Profession and type must be set before SetSkills at the end, because the skill ids
            // depend on both.
            profession = GetProfessionByEquipId(id);
            taozhuangCsvData = Global.Self.ItemManager.GetCsvByEquipId(id);
            this.id = id;
            // The quality from column 1 sets the number of gem slots.
            colorQuality = int.Parse(taozhuangCsvData.GetDataByID(id, equipColor_col));
            currStarGrooves = new Item_Star[colorQuality + 1];

            if (starGrooves != null)
            {
                // Gems are copied by position. starGrooves must be no longer than quality + 1 or
                // the copy runs past the slots; shorter input leaves the remaining slots empty.
                for (int i = 0; i < starGrooves.Length; i++)
                {
                    currStarGrooves[i] = starGrooves[i];
                }
            }
            string atkCell = taozhuangCsvData.GetDataByID(id, equipAtk_col);
            // An empty or "0" attack cell means cloth; any other value means weapon.
            if (string.IsNullOrEmpty(atkCell) || atkCell.Equals("0"))
            {
                type = Type.Cloth;
            }
            else
            {
                type = Type.Weapon;
            }
            SetSkills(canUseSkillIndex, skillLevels);
        }

        internal void InitStarGrooves()
        {
            // Replaces the slots with an empty array of the same size, removing every gem.
            currStarGrooves = new Item_Star[colorQuality + 1];
        }
    }
}
