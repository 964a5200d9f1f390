/*
 * A crystal item tied to a map: its quality, capped at 4, picks the background sprite and the map
 * index picks the icon.
 */
using UnityEngine;

namespace Core
{
    internal class Item_Crystal : Item
    {
        private int mapIndex;

        internal Item_Crystal(int currMapIndex, int colorQuality)
        {
            mapIndex = currMapIndex;
            if (colorQuality > 4)
            {
                colorQuality = 4;
            }
            this.colorQuality = colorQuality;
        }

        internal string BgPath
        {
            get { return UISpritePath.CrystalIcons[ColorQuality]; }
        }
        internal string IconPath
        {
            get { return UISpritePath.MapIcons.icons[mapIndex]; }
        }
    }
}
