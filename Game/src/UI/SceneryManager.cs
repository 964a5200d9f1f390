/*
 * Keeps one instantiated scenery object per map, cached by prefab path, and shows the current
 * map's scenery. Start loads scenery for open maps and hides all but the current one.
 * SetCurrMapScenery hides the others, then loads or activates the requested one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UI
{
    public class SceneryManager : MonoBehaviour
    {
        internal static SceneryManager self;

        internal Dictionary<string, GameObject> scenes = new Dictionary<string, GameObject>();

        /// <summary>
        /// Indexed by map index, so LevelManager must hold at most 12 maps and SetCurrMapScenery
        /// takes only indexes 0 to 11.
        /// </summary>
        internal static string[] prefabPaths = { "Scenery/Scenery_yuren",
                                          "Scenery/Scenery_langren",
                                          "Scenery/Scenery_renlei",
                                          "Scenery/Scenery_yezhu",
                                          "Scenery/Scenery_niutou",
                                          "Scenery/Scenery_shouren",
                                          "Scenery/Scenery_kulou",
                                          "Scenery/Scenery_tuzi",
                                          "Scenery/Scenery_dahuzi",
                                          "Scenery/Scenery_shitouren",
                                          "Scenery/Scenery_renyao",
                                          "Scenery/Scenery_emo"};

        void Awake()
        {
            self = this;
        }

        void Start()
        {
            for (int i = 0; i < Core.Global.Self.LevelManager.Maps.Length; i++)
            {
                GameObject scenery = null;

                // 检查加载已加载的地图
                if (scenes.ContainsKey(prefabPaths[i]))
                {
                    // Cached scenery is reused. A closed map not yet cached gets no scenery here,
                    // so there is nothing to hide for it.
                    scenery = scenes[prefabPaths[i]];
                }// 检查加载已开放地图
                else if (Core.Global.Self.LevelManager.Maps[i].IsOpen)
                {
                    scenery = Instantiate<GameObject>(Resources.Load(prefabPaths[i], typeof(GameObject)) as GameObject);
                    scenes.Add(prefabPaths[i], scenery);
                }

                // 因为要显示当前地图，所以除了当前，全部隐藏
                if (i != Core.Global.Self.LevelManager.CurrMapIndex && scenery != null)
                {
                    // The current map's scenery keeps whatever active state it was loaded or
                    // cached with.
                    scenery.SetActive(false);
                }
            }
        }


        internal void SetCurrMapScenery(int mapIndex)
        {
            // Every other cached scenery that is active is hidden before the requested one is
            // shown.
            foreach (KeyValuePair<string, GameObject> kv in scenes)
            {
                // 非当前地图 被激活，应该隐藏
                if (!kv.Key.Equals(prefabPaths[mapIndex]) && kv.Value.activeInHierarchy)
                {
                    kv.Value.SetActive(false);
                }
            }

            // 检查是否已存在场景
            if (!scenes.ContainsKey(prefabPaths[mapIndex]))
            {
                // Unlike Start, this loads the scenery whether or not the map is open.
                GameObject scenery = Instantiate<GameObject>(Resources.Load(prefabPaths[mapIndex], typeof(GameObject)) as GameObject);
                scenes.Add(prefabPaths[mapIndex], scenery);
            }
            else
            {
                scenes[prefabPaths[mapIndex]].SetActive(true);
            }
        }
    }
}
