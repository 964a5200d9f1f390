/*
 * Gives a dropped badge the current map's badge sprite; DropItemFly calls InitIcon when it creates
 * each instance.
 */
using UnityEngine;
using UnityEngine.UI;
using BTool;

namespace UI
{
    public class DropBadge : MonoBehaviour
    {
        public Image icon;

        internal void InitIcon()
        {
            icon.sprite = Resources.Load(UISpritePath.MapIcons.badgeIcons[Core.Global.Self.LevelManager.CurrMapIndex], typeof(Sprite)) as Sprite;
        }
    }

}
