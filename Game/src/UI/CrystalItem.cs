/*
 * Shows one crystal in a UI slot. A null crystal disables both the background and icon images.
 * Otherwise each image is enabled and given a sprite loaded through Resources from the crystal's
 * BgPath or IconPath.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class CrystalItem : MonoBehaviour
    {
        public Image bg;
        public Image icon;

        private Core.Item_Crystal currCrystal;

        internal void SetContent(Core.Item_Crystal crystal)
        {
            currCrystal = crystal;
            if (crystal == null)
            {
                bg.enabled = false;
                icon.enabled = false;
            }
            else
            {
                bg.enabled = true;
                bg.sprite = Resources.Load(crystal.BgPath, typeof(Sprite)) as Sprite;

                icon.enabled = true;
                icon.sprite = Resources.Load(crystal.IconPath, typeof(Sprite)) as Sprite;
            }
        }
    }
}
