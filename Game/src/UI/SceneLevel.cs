/*
 * Sets up the level scene. It exposes itself through a static self, closes both hut panels, starts
 * the menu music, and swaps the level or honor hut panel for the achievement panel.
 */
using UnityEngine;
using Core;

namespace UI
{
    public class SceneLevel : MonoBehaviour
    {
        internal static SceneLevel self = null;

        public PanelLevel panelLevel;
        public PanelAlchemistHut panelAlchemistHut;
        public PanelHonorHut panelHonorHut;
        public PanelAchievement panelAchievement;
        public Package package;

        void OnDestroy()
        {
            self = null;
        }

        void Awake()
        {
            // Without initialized global data, the Main scene is loaded and self stays null.
            if (!Core.Global.Self.hasInit)
            {
                Application.LoadLevel("Main");
                return;
            }
            self = this;
        }

        void Start()
        {
            panelAlchemistHut.Out(); 
            panelHonorHut.Out();


            SoundManager.Self.PlayMainMenuMusic();
        }

        public void BtnAchievementCli()
        {
            
            // 关卡中 成就
            if (panelLevel.gameObject.activeInHierarchy)
            {
                panelLevel.Out();
                // The hidden panel's In is handed to the achievement panel as its callback. When
                // neither panel is active, nothing happens.
                panelAchievement.In(panelLevel.In);
            }
            // 荣誉殿堂 成就
            else if (panelHonorHut.gameObject.activeInHierarchy)
            {
                panelHonorHut.Out();
                panelAchievement.In(panelHonorHut.In);
            }
        }
    }
}
