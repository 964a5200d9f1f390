/*
 * Drives the enemy status panel, with health, extra and rage bars for the current enemy plus
 * either per-group remaining counts with head icons or, in Endless levels, a score. Awake caches
 * each icon's child text label. Start picks the layout from the current level type and resets the
 * bars. RefreshSlider and RefreshBigStateEnemyGroup later update them from war and level state.
 */
using Core;
using UI;
using UnityEngine;
using UnityEngine.UI;
using BTool;

namespace UI
{
    public class BigState_Enemy : MonoBehaviour
    {
        Core.Level.Type type;

        public UnityEngine.UI.Image[] icons;
        public GameObject scoreIcon;

        public BSlider slider;
        public BSlider sliderExtra;
        public BSlider sliderRage;

        public SkeletonAnimation enemyHead;
        public Sprite monsterHeadDie;

        /// <summary>
        /// Filled in Awake, one per icon, so icons may hold at most three entries.
        /// </summary>
        private Text[] texts = new Text[3];
        /// <summary>
        /// Normal shows every icon and hides the score icon. Endless hides every icon after index 0
        /// and shows the map's endless score. Any other type leaves the display as it is.
        /// </summary>
        internal Core.Level.Type Type {
            get { 
                return type; 
            }
            set { 
                type = value; 
                if (type == Level.Type.Normal)
                {
                    for (int i = 0; i < icons.Length; i++)
                    {
                        icons[i].gameObject.SetActive(true);
                    }
                    scoreIcon.SetActive(false);
                }
                else if (type == Level.Type.Endless)
                {
                    for (int i = 1; i < icons.Length; i++)
                    {
                        icons[i].gameObject.SetActive(false);
                    }

                    scoreIcon.SetActive(true);
                    scoreIcon.transform.FindChild("text").GetComponent<Text>().text = string.Empty + Global.Self.LevelManager.CurrMap.EndlessLevelScore;
                }
            }
        }

        void Awake()
        {
            for (int i = 0; i < icons.Length; i++)
            {
                texts[i] = icons[i].transform.FindChild("text").GetComponent<Text>();
            }

        }

        void Start()
        {
            // The extra and rage bars start empty, each with InitShadow called after its value is
            // set.
            Type = Global.Self.LevelManager.CurrMap.CurrLevel.type;

            SceneWar.self.warManager.RefreshBigStateEnemyGroupEvent.Invoke();
            //刷新血条
            slider.SetValue(1);

            sliderExtra.SetValue(0);
            sliderExtra.InitShadow();

            sliderRage.SetValue(0);
            sliderRage.InitShadow();
        }

        /// <summary>
        /// Only the war manager's current enemy moves the bars, and any other actor is ignored;
        /// null empties all three. The extra bar's shadow is reset only when hpExtraEnoughReduce is
        /// false.
        /// </summary>
        internal void RefreshSlider(Actor enemy, bool hpExtraEnoughReduce)
        {
            if (enemy != null)
            {
                if (enemy == SceneWar.self.warManager.CurrEnemy)
                {
                    slider.SetValue(enemy.HP / enemy.HPMAX);

                    sliderExtra.SetValue(enemy.HPExtra / enemy.HPMAX);

                    // Rage is divided as float, so 30 of 100 gives 0.3.
                    sliderRage.SetValue((float)enemy.Rage / (float)enemy.RageMAX);

                    if (!hpExtraEnoughReduce)
                    {
                        sliderExtra.InitShadow();
                    }
                    
                }
            }
            else
            {
                slider.SetValue(0);

                sliderExtra.SetValue(0);
                sliderExtra.InitShadow();

                sliderRage.SetValue(0);
                sliderRage.InitShadow();
            }
        }

        internal void RefreshBigStateEnemyGroup()
        {
            // Endless updates only the first label, with the kill count. Other types need at least
            // three groups, and at least as many groups as icons.
            if (Global.Self.LevelManager.CurrMap.CurrLevel.type == Level.Type.Endless)
            {
                texts[0].text = string.Empty + Global.Self.LevelManager.CurrMap.CurrLevel.killMonsterCount;
            }
            else
            {
                //刷新老头
                texts[0].text = string.Empty + Global.Self.LevelManager.CurrMap.CurrLevel.Groups[0].Count;
                texts[1].text = string.Empty + Global.Self.LevelManager.CurrMap.CurrLevel.Groups[1].Count;
                texts[2].text = string.Empty + Global.Self.LevelManager.CurrMap.CurrLevel.Groups[2].Count;

                for (int i = 0; i < icons.Length; i++)
                {
                    // The sprite check skips reassigning the dead head, and nothing here switches
                    // it back.
                    if (Global.Self.LevelManager.CurrMap.CurrLevel.Groups[i].Count == 0 && icons[i].sprite != monsterHeadDie)
                    {
                        //头画成死人
                        icons[i].sprite = monsterHeadDie;
                    }
                }
            }
        }
    }
}
