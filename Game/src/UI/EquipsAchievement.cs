/*
 * Runs the equipment collection tab of the achievement panel. It has five rows, and each row has
 * six icons and six counters. RefreshEquipIcons loads icon sprites for the current map.
 * RefreshData reads each row's layer from the current map's equipAchievement and looks up the
 * target and star reward in the achievement config. It then colours the counters and sets the
 * row's claim button, star icon, star text and btnsIsOpen on the shared PanelAchievement, and
 * GainStars there checks that flag. In activates the tab, refreshes it, disables and half-fades
 * btnTabs[0] and enables btnTabs[1]; MonstersAchievement.In does the reverse.
 */
using UnityEngine;
using UnityEngine.UI;
namespace UI
{
    public class EquipsAchievement : MonoBehaviour
    {
        /// <summary>
        /// One row of the tab. The six-element arrays match the fixed inner loops of 6 in
        /// RefreshEquipIcons and RefreshData.
        /// </summary>
        [System.Serializable]
        public class SameColor
        {
            /// <summary>
            /// Target count for the row's current layer, parsed from config column layerIndex*2+1
            /// in RefreshData.
            /// </summary>
            internal int max;                                                       // 需要数量

            /// <summary>
            /// Index into UISpritePath.Star.colors for the icon and into ItemManager.Stars when the
            /// reward is claimed; starCount is the amount added.
            /// </summary>
            internal int starColor;
            internal int starCount;

            public Image[] icons = new Image[6];                                    // 图标
            /// <summary>
            /// Copied from equipAchievement.AllAchievement[col, row] on every RefreshData.
            /// </summary>
            internal int[] curr = new int[6];                                       // 收集数量
            public Text[] texts = new Text[6];                                      // 文本
        }
        /// <summary>
        /// Row index col is also used for PanelAchievement's starIcons, starTexts, btnIcons and
        /// btnsIsOpen, which hold five entries each.
        /// </summary>
        public SameColor[] sameColors = new SameColor[5];

        // 成就界面淡入
        internal void In()
        {
            if (!gameObject.activeInHierarchy) gameObject.SetActive(true);
            RefreshData();

            SceneLevel.self.panelAchievement.btnTabs[0].enabled = false;
            BTool.BTools.Alpha(SceneLevel.self.panelAchievement.btnTabs[0].transform, 0.5f);
            SceneLevel.self.panelAchievement.btnTabs[1].enabled = true;
            BTool.BTools.Alpha(SceneLevel.self.panelAchievement.btnTabs[1].transform, 1);
        }

        // 成就界面淡出
        internal void Out()
        {
            if (gameObject.activeInHierarchy) gameObject.SetActive(false);
        }

        // 根据当前地图刷新装备图标
        internal void RefreshEquipIcons()
        {
            // Built once and shared by every icon.
            string mapStr = MapStr();

            for (int sameColorsIndex = 0; sameColorsIndex < sameColors.Length; sameColorsIndex++)
            {
                for (int iconIndex = 0; iconIndex < 6; iconIndex++)
                {
                    // The icon number comes before the map string, e.g. iconIndex 0 on map index 2
                    // gives "UI/51" + "03" = "UI/5103".
                    sameColors[sameColorsIndex].icons[iconIndex].sprite = Resources.Load("UI/5" + (iconIndex + 1) + mapStr, typeof(Sprite)) as Sprite;                   
                }
            }
        }

        // 刷新装备成就数据
        internal void RefreshData()
        {
            for (int col = 0; col < sameColors.Length; col++)                           // 刷新文本并计算点亮状态，点亮奖惩
            {
                // GainStars raises CurrLayer by one per claim, so it can pass 9. It is clamped
                // here so the config columns read stay at most 9*2+2 = 20.
                int layerIndex = Core.Global.Self.LevelManager.CurrMap.equipAchievement.CurrLayer[col];
                if (layerIndex > 9)
                {
                    layerIndex = 9;
                }

                // Equipment rows use config rows col+1 (1 to 5). For example, layer 3 reads column
                // 7 for the target and column 8 for the reward.
                sameColors[col].max = int.Parse(Core.Global.Self.AchievementManager.AchievementConfig.GetDataByIndex(col + 1, layerIndex * 2 + 1));
                // Starts true, and any counter below max clears it, so the row lights only when
                // all six counters reach max.
                bool isLight = true;
                for (int row = 0; row < 6; row++)
                {
                    // 刷新数据
                    sameColors[col].curr[row] = Core.Global.Self.LevelManager.CurrMap.equipAchievement.AllAchievement[col, row];
                    // Counts at or below this column-19 value are shown as "curr/max" (e.g.
                    // "3/10"); larger counts are shown bare.
                    int yindao = int.Parse(Core.Global.Self.AchievementManager.AchievementConfig.GetDataByIndex(col + 1, 19));
                    
                    if (sameColors[col].curr[row] <= yindao)
                    {
                        sameColors[col].texts[row].text = sameColors[col].curr[row] + "/" + sameColors[col].max;
                    }
                    else
                    { 
                        sameColors[col].texts[row].text = sameColors[col].curr[row] + string.Empty;
                    }

                    // 检察点亮
                    if (sameColors[col].curr[row] < sameColors[col].max)
                    {
                        // White text with isLight cleared marks an unmet counter; met counters
                        // turn green.
                        sameColors[col].texts[row].color = Color.white;                        
                        isLight = false;
                    }
                    else
                    {
                        sameColors[col].texts[row].color = Color.green;
                    }                    
                }

                // The reward cell is "color|count", e.g. "2|5" gives starColor 2 and starCount 5.
                // The star icon and text are updated even when the row is locked.
                string[] starRes = Core.Global.Self.AchievementManager.AchievementConfig.GetDataByIndex(col + 1, layerIndex * 2 + 2).Split('|');
                sameColors[col].starColor = int.Parse(starRes[0]);
                sameColors[col].starCount = int.Parse(starRes[1]);
                SceneLevel.self.panelAchievement.starIcons[col].sprite = Resources.Load(UISpritePath.Star.colors[sameColors[col].starColor], typeof(Sprite)) as Sprite;
                SceneLevel.self.panelAchievement.starTexts[col].text = "" + sameColors[col].starCount;

                // There are three outcomes. If all counters are met and the layer is past 9, the
                // row is finished: button closed, GouBlack icon, star hidden. If all are met at
                // layer 9 or below, the row is claimable: button open, GouGreen icon. Otherwise
                // the row is locked: button closed, black-tinted Lock icon.
                if (isLight)
                {
                    // Checks the unclamped CurrLayer, so only a layer of 10 or more counts as
                    // finished.
                    if (Core.Global.Self.LevelManager.CurrMap.equipAchievement.CurrLayer[col]>9)
                    {
                        SceneLevel.self.panelAchievement.btnsIsOpen[col] = false;
                        SceneLevel.self.panelAchievement.btnIcons[col].sprite = Resources.Load(UISpritePath.GouBlack, typeof(Sprite)) as Sprite;
                        SceneLevel.self.panelAchievement.btnIcons[col].SetNativeSize();
                        SceneLevel.self.panelAchievement.starIcons[col].enabled = false;
                        SceneLevel.self.panelAchievement.starTexts[col].enabled = false;
                    }
                    else
                    {
                        SceneLevel.self.panelAchievement.btnsIsOpen[col] = true;
                        SceneLevel.self.panelAchievement.btnIcons[col].sprite = Resources.Load(UISpritePath.GouGreen, typeof(Sprite)) as Sprite;
                        // The colour is reset to white because the locked branch tints the icon
                        // black.
                        SceneLevel.self.panelAchievement.btnIcons[col].color = Color.white;
                        SceneLevel.self.panelAchievement.btnIcons[col].SetNativeSize();
                        SceneLevel.self.panelAchievement.starIcons[col].enabled = true;
                        SceneLevel.self.panelAchievement.starTexts[col].enabled = true;
                    }
                }
                else
                {
                    SceneLevel.self.panelAchievement.btnsIsOpen[col] = false;
                    SceneLevel.self.panelAchievement.btnIcons[col].color = Color.black;
                    SceneLevel.self.panelAchievement.btnIcons[col].sprite = Resources.Load(UISpritePath.Lock, typeof(Sprite)) as Sprite;
                    SceneLevel.self.panelAchievement.btnIcons[col].SetNativeSize();
                    SceneLevel.self.panelAchievement.starIcons[col].enabled = true;
                    SceneLevel.self.panelAchievement.starTexts[col].enabled = true;
                }
                
            }
        }

        // 获取字符串地图下标
        private string MapStr()
        {
            // Turns the zero-based map index into a two-digit number: index 4 gives "05", index 11
            // gives "12".
            string tempStr = string.Empty;
            if (Core.Global.Self.LevelManager.CurrMapIndex < 9)
            {
                tempStr = "0" + (Core.Global.Self.LevelManager.CurrMapIndex + 1);
            }
            else
            {
                tempStr = "" + (Core.Global.Self.LevelManager.CurrMapIndex + 1);
            }
            return tempStr;
        }
    }
}
