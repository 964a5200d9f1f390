/*
 * One forge slot in the honour hut that needs a specific equipment piece. Its frame is tinted by
 * quality and it shows the item once CurrMap.EquipsInForge marks the slot filled. Clicking a
 * filled slot while the package is open returns the item there; clicking while the package is
 * closed opens it instead.
 */
using FolderFactory;
using UnityEngine;
using Core;
using UnityEngine.UI;
using BTool;

namespace UI
{
    public class EquipGroove : MonoBehaviour
    {
        public Image icon;
        public Image colorQuan;

        public EquipItem equipItem;

        internal int index;

        Item_Equip needEquip;
        internal Item_Equip NeedEquip { get { return needEquip; } }

        internal void SetNeedEquip(int index, Item_Equip itemEquip)
        {
            this.index = index;
            needEquip = itemEquip;
            // ColorQuality indexes the five-entry colours table, so it must be between 0 and 4.
            colorQuan.color = colors[itemEquip.ColorQuality];
            icon.sprite = (Sprite)Resources.Load(itemEquip.IconSpritePath, typeof(Sprite));

            // A value of 1 in EquipsInForge marks this slot as filled; any other value shows it
            // empty.
            if (Global.Self.LevelManager.CurrMap.EquipsInForge[index] == 1)
                equipItem.SetContent(needEquip);
            else
                equipItem.SetContent(null);
        }

        Color[] colors = new Color[]{
            new Color(1f,1f,0),
            new Color(0.4f,1f,0),
            new Color(0f,1,1),
            new Color(1f,0,1f),
            new Color(1,0.5f,0),
        };

        /// <summary>
        /// Does nothing unless panelHonorHut.canPutBackToPackage is set. An empty slot clicked
        /// while the package is open is also ignored.
        /// </summary>
        public void EquipCli()
        {
            if (SceneLevel.self.panelHonorHut.canPutBackToPackage)
            {
                if (SceneLevel.self.package.gameObject.activeInHierarchy)
                {
                    if (equipItem.CurrEquip != null)
                    {
                        PutEquipBackToPackage();
                        Global.Self.SavePlayerData();
                        SoundManager.Self.PutOnEquip_RefreshPackage();
                    }
                }
                else
                {
                    SceneLevel.self.panelHonorHut.HideCrystal();
                    SceneLevel.self.panelHonorHut.OpenPackage();
                }
            }
        }

        /// <summary>
        /// Clears the slot and its EquipsInForge flag. It puts NeedEquip, the required piece, into
        /// the first free package index, then refreshes the package's forge availability.
        /// </summary>
        internal void PutEquipBackToPackage()
        {
            equipItem.SetContent(null);
            Global.Self.LevelManager.CurrMap.EquipsInForge[index] = 0;
            Global.Self.ItemManager.PutEquipInPackageAtFirstNullIndex(NeedEquip);
            SceneLevel.self.package.RefreshCanForge();
        }
    }
}
