/*
 * Shows the hero's health and extra-health bars plus the battle's gold, badge and item counts,
 * with the badge icon chosen by the current map index.
 */
using UnityEngine;
using UnityEngine.UI;
using BTool;
using Core;

namespace UI
{
    public class BigState_Hero : MonoBehaviour
    {
        public Image goldIcon;
        public Image bedgeIcon;
        public Image itemIcon;

        public Text gold;
        public Text bedge;
        public Text item;
        public BSlider slider;
        public BSlider sliderExtra;

        void Start()
        {
            slider.SetValue(1);

            sliderExtra.SetValue(0);
            sliderExtra.InitShadow();

            OnRefreshWarGain();

            // badgeIcons has twelve entries, so CurrMapIndex must be 0 to 11.
            bedgeIcon.sprite = Resources.Load(UISpritePath.MapIcons.badgeIcons[Global.Self.LevelManager.CurrMapIndex], typeof(Sprite)) as Sprite;
        }

        /// <summary>
        /// Reads the war manager's current gains; DropItemFly calls this each time a flying drop
        /// lands.
        /// </summary>
        internal void OnRefreshWarGain()
        {
            gold.text = string.Empty + SceneWar.self.warManager.CurrWarGain.golds;
            bedge.text = string.Empty + SceneWar.self.warManager.CurrWarGain.badges;
            item.text = string.Empty + SceneWar.self.warManager.CurrWarGain.items.Count;
        }

        /// <summary>
        /// Null empties both bars but leaves the extra bar's shadow as it is, unlike the enemy
        /// panel.
        /// </summary>
        internal void RefreshSlider(Actor hero, bool hpExtraEnoughReduce)
        {
            if (hero != null)
            {
                slider.SetValue(hero.HP / hero.HPMAX);

                sliderExtra.SetValue(hero.HPExtra / hero.HPMAX);

                if (!hpExtraEnoughReduce)
                {
                    sliderExtra.InitShadow();
                }
            }
            else
            {
                slider.SetValue(0);

                sliderExtra.SetValue(0);
            }
        }
    }
}
