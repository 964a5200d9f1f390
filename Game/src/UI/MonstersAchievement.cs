/*
 * Runs the monster tab of the achievement panel, which uses the same row scheme as
 * EquipsAchievement. Each row here has four Spine skeleton icons and counters, and the first row
 * uses only one. RefreshEnemys swaps every skeleton's data asset to the current map's monsters.
 * RefreshData reads monsterAchievement from config rows 7 to 11 and sets the shared
 * PanelAchievement buttons and btnsIsOpen. It then tints each row's skeletons with
 * Core.Enemy.colors and flips those of rows 1 to 4.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{ 
    public class MonstersAchievement : MonoBehaviour
    {
        /// <summary>
        /// One row of the tab, with arrays of four matching the skeleton loops.
        /// </summary>
        [System.Serializable]
        public class SameColor
        {
            internal int max;                                                       // 需要数量

            internal int starColor;
            internal int starCount;

            public SkeletonAnimation[] skeleAnim = new SkeletonAnimation[4];       // 怪物图标
            internal int[] curr = new int[4];                                       // 收集数量
            public Text[] texts = new Text[4];                                      // 文本
        }
        /// <summary>
        /// Row col also indexes the five-entry arrays on PanelAchievement and Core.Enemy.colors in
        /// RefreshData.
        /// </summary>
        public SameColor[] sameColors = new SameColor[5];

        // 成就界面淡入
        internal void In()
        {
            if (!gameObject.activeInHierarchy) gameObject.SetActive(true);
            RefreshData();

            SceneLevel.self.panelAchievement.btnTabs[0].enabled = true;
            BTool.BTools.Alpha(SceneLevel.self.panelAchievement.btnTabs[0].transform, 1);
            SceneLevel.self.panelAchievement.btnTabs[1].enabled = false;
            BTool.BTools.Alpha(SceneLevel.self.panelAchievement.btnTabs[1].transform, 0.5f);
        }

        // 成就界面淡出
        internal void Out()
        {
            if (gameObject.activeInHierarchy) gameObject.SetActive(false);           
        }

        // 根据当前地图刷新怪物图标
        internal void RefreshEnemys()
        {
            // A three-character prefix such as "201" is shared by all slots.
            string mapStr = MapStr();

            for (int sameColorsIndex = 0; sameColorsIndex < sameColors.Length; sameColorsIndex++)
            {
                for (int enemysIndex = 0; enemysIndex < sameColors[sameColorsIndex].skeleAnim.Length; enemysIndex++)
                {
                    // For example, map index 0 and enemysIndex 1 give "Actors/20112". Row 0
                    // overrides this to "Actors/20100", so all four of its slots load the same
                    // prefab.
                    string enemyResPath = "Actors/" + mapStr + "1" + (enemysIndex + 1);
                    if (sameColorsIndex==0)
                    {
                        enemyResPath = "Actors/" + mapStr + "00";                       
                    }
                    GameObject enemyRes = Resources.Load(enemyResPath, typeof(GameObject)) as GameObject;
                    // Only the prefab's skeleton data asset is taken, and Reset is called after
                    // the swap so the animation is built from the new asset.
                    sameColors[sameColorsIndex].skeleAnim[enemysIndex].skeletonDataAsset = enemyRes.GetComponent<SkeletonAnimation>().skeletonDataAsset;
                    sameColors[sameColorsIndex].skeleAnim[enemysIndex].Reset();
                }
            }
        }

        // 刷新怪物成就数据
        internal void RefreshData()
        {
            for (int col = 0; col < sameColors.Length; col++)                           // 刷新文本并计算点亮状态，点亮奖惩
            {
                // Clamped to 9 for the same reason as the equipment tab: GainStars can push
                // CurrLayer past the last config layer.
                int layerIndex = Core.Global.Self.LevelManager.CurrMap.monsterAchievement.CurrLayer[col];
                if (layerIndex > 9)
                {
                    layerIndex = 9;
                }

                // Monster rows read config rows col+7, from 7 to 11, with target column
                // layerIndex*2+1.
                sameColors[col].max = int.Parse(Core.Global.Self.AchievementManager.AchievementConfig.GetDataByIndex(col + 7, layerIndex * 2 + 1));
                bool isLight = true;
                for (int row = 0; row < sameColors[col].texts.Length; row++)
                {
                    // Row 0 tracks a single counter, so the loop stops after its first slot. Slots
                    // 1 to 3 of row 0 are never updated, and only that one counter decides
                    // isLight.
                    if (col==0&&row>0)
                    {
                        break;
                    }
                    // 刷新数据
                    sameColors[col].curr[row] = Core.Global.Self.LevelManager.CurrMap.monsterAchievement.AllAchievement[col, row];
                    // Counts at or below this column-19 value show as "curr/max"; larger counts
                    // show bare.
                    int yindao= int.Parse(Core.Global.Self.AchievementManager.AchievementConfig.GetDataByIndex(col + 7, 19));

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
                        sameColors[col].texts[row].color = Color.white;
                        isLight = false;
                    }
                    else
                    {
                        sameColors[col].texts[row].color = Color.green;
                    }
                }

                // The reward string is "color|count", e.g. "1|3" gives starColor 1 and starCount
                // 3.
                string[] starRes = Core.Global.Self.AchievementManager.AchievementConfig.GetDataByIndex(col + 7, layerIndex * 2 + 2).Split('|');
                sameColors[col].starColor = int.Parse(starRes[0]);
                sameColors[col].starCount = int.Parse(starRes[1]);
                SceneLevel.self.panelAchievement.starIcons[col].sprite = Resources.Load(UISpritePath.Star.colors[sameColors[col].starColor], typeof(Sprite)) as Sprite;
                SceneLevel.self.panelAchievement.starTexts[col].text = "" + sameColors[col].starCount;

                // In this tab, only the finished case changes whether the star icon and text are
                // shown.
                if (isLight)
                {
                    // Checks the unclamped layer, so a layer of 10 or more means every layer has
                    // been claimed.
                    if (Core.Global.Self.LevelManager.CurrMap.monsterAchievement.CurrLayer[col] > 9)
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

                    }
                }
                else
                {
                    SceneLevel.self.panelAchievement.btnsIsOpen[col] = false;
                    SceneLevel.self.panelAchievement.btnIcons[col].color = Color.black;
                    SceneLevel.self.panelAchievement.btnIcons[col].sprite = Resources.Load(UISpritePath.Lock, typeof(Sprite)) as Sprite;
                    SceneLevel.self.panelAchievement.btnIcons[col].SetNativeSize();
                }

            }

            // Tint and flip are set on the live skeleton objects each time RefreshData runs, so
            // they are applied again after RefreshEnemys swaps assets.
            for (int col = 0; col < sameColors.Length; col++)
            {
                for (int row = 0; row < sameColors[col].skeleAnim.Length; row++)
                {
                    if (col!=0)
                    {
                        // Row 0 keeps its facing, while rows 1 to 4 are mirrored.
                        sameColors[col].skeleAnim[row].skeleton.flipX = true;
                    }
                    sameColors[col].skeleAnim[row].skeleton.R = Core.Enemy.colors[col].r;
                    sameColors[col].skeleAnim[row].skeleton.G = Core.Enemy.colors[col].g;
                    sameColors[col].skeleAnim[row].skeleton.B = Core.Enemy.colors[col].b;
                }
            }           
        }

        // 获取字符串地图下标
        private string MapStr()
        {
            // Prefixes "2" to a two-digit map number: index 2 gives "203", index 10 gives "211".
            string tempStr = string.Empty;
            if (Core.Global.Self.LevelManager.CurrMapIndex < 9)
            {
                tempStr = "20" + (Core.Global.Self.LevelManager.CurrMapIndex + 1);
            }
            else
            {
                tempStr = "2" + (Core.Global.Self.LevelManager.CurrMapIndex + 1);
            }
            return tempStr;
        }
    }
}
