/*
 * Drives the four crystal cards in the honor hut. Refresh shows the current map's crystal and
 * badge icons and the price text on each card. BuyCrystalBtnCli compares the map's badges with the
 * chosen price. It shakes the badge counter when the player is short. Otherwise it buys, adds a
 * crystal, refreshes the hut and saves.
 */
using UnityEngine;
using UnityEngine.UI;
namespace UI
{
    public class HonorHutCards : MonoBehaviour
    {
        // 水晶图标
        public Image[] crystalIcons;
        // 徽章图标
        public Image[] badgeIcons;
        // 水晶价格文本
        public Text[] texts;

        internal void Refresh()
        {
            // Card i shows CrystalPrices[i + 1], so prices 1 to 4 are displayed.
            for (int i = 0; i < 4; i++)
            {
                crystalIcons[i].sprite = (Sprite)Resources.Load(UISpritePath.MapIcons.icons[Core.Global.Self.LevelManager.CurrMapIndex], typeof(Sprite));
                badgeIcons[i].sprite = (Sprite)Resources.Load(UISpritePath.MapIcons.badgeIcons[Core.Global.Self.LevelManager.CurrMapIndex], typeof(Sprite));
                texts[i].text = "" + Core.Global.Self.LevelManager.CurrMap.CrystalPrices[i + 1];
            }
        }

        // 点击购买按钮事件
        public void BuyCrystalBtnCli(int index)
        {
            // The index indexes CrystalPrices directly. The price checked matches card i's shown
            // price only when the button passes i + 1.
            if (Core.Global.Self.LevelManager.CurrMap.Badges < Core.Global.Self.LevelManager.CurrMap.CrystalPrices[index])
            {
                // 如果徽章不够
                BTool.BTools.Shake(SceneLevel.self.panelHonorHut.badgeCountText.transform.parent, 5, 0.5f);
                Core.SoundManager.Self.Err();
            }
            else
            {
                // 徽章数量足够
                Core.Global.Self.LevelManager.CurrMap.BuyCrystal(index);
                // The crystal count is raised here, after BuyCrystal, and not by this file's other
                // calls.
                Core.Global.Self.LevelManager.CurrMap.Crystals[index]+=1;
                // 产生飘字
                RemindFly.ShowNewRemind(RemindFly.RemindFlyType.Crystal, index, "+1");
                // The badge and crystal displays are refreshed before the player data is saved.
                SceneLevel.self.panelHonorHut.RefreshBadgeCount();
                SceneLevel.self.panelHonorHut.RefreshCrystal();
                Core.Global.Self.SavePlayerData();
                Core.SoundManager.Self.StarInlay_StarUpgrade_EquipUpgrade();
            }
        }
    }
}
