/*
 * A gem item whose color quality, capped at 4, picks its sprite. It also converts between an
 * equip's gem slots and the save's Star records, where a quality of -1 marks an empty slot.
 */
using UnityEngine;
using Data;

namespace Core
{
    internal class Item_Star:Item
    {

        internal Item_Star(int colorQuality)
        {
            if(colorQuality > 4)
            {
                colorQuality = 4;
            }
            this.colorQuality = colorQuality;
        }

        /// <summary>
        /// 选择宝石界面中的显示用的宝石
        /// </summary>
        internal string SpritePath
        {
            get
            {
                return UISpritePath.Star.colors[colorQuality];
            }
        }

        /// <summary>
        /// 把存在playerdata里的stars转换成Item_star
        /// </summary>
        public static Item_Star[] ChangeStarsToStarGrooves(PlayerDataStruct.Equip.Star[] stars)
        {
            // A null or empty saved list yields one empty slot. Otherwise there is one slot per
            // saved entry, and negative qualities stay empty. Example: qualities [2,-1] give [a
            // quality-2 gem, null].
            Item_Star[] result = null;
            if (stars == null)
            {
                result = new Item_Star[1];
            }
            else
            {
                if (stars.Length == 0)
                {
                    result = new Item_Star[1];
                }
                else
                {
                    result = new Item_Star[stars.Length];
                }
                for (int i = 0; i < stars.Length; i++)
                {
                    if(stars[i].quality >=0)
                    {
                        result[i] = new Item_Star(stars[i].quality);
                    }
                    else
                    {
                        result[i] = null;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 把Item_star转换成存在playerdata里的stars
        /// </summary>
        public static PlayerDataStruct.Equip.Star[] ChangeStarGroovesToStars(Item_Star[] starGrooves)
        {
            // Null input gives an empty array. Each null slot is saved as -1, so
            // ChangeStarsToStarGrooves restores it as an empty slot.
            PlayerDataStruct.Equip.Star[] stars = new PlayerDataStruct.Equip.Star[starGrooves != null ? starGrooves.Length : 0];
            if(starGrooves != null)
            {
                for (int i = 0; i < starGrooves.Length; i++)
                {
                    if (starGrooves[i] != null)
                    {
                        stars[i].quality = starGrooves[i].ColorQuality;
                    }
                    else
                    {
                        stars[i].quality = -1;
                    }
                }
            }
            return stars;
        }
    }
}
