using UnityEngine;
using BTool;
using Core;

namespace UI
{
    /// <summary>
    /// The main menu: the star list and the ways to the level screen, the equipment panel, the
    /// lucky boxes and the shop.
    /// </summary>
    internal class PanelMainMenu : MonoBehaviour
    {
        public StarList starList;
        public GameObject shopPrefab;
        public GameObject dialogExitPrefab;

        void Start()
        {
            // The heroes and the package take the data that SceneMain read in its Awake.
            SceneMain.self.panelEquip.Init();
            In();
        }

        void Update()
        {
            // The back key on the main menu asks whether to leave the game.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Window window = PopupManager.Self.Popup(dialogExitPrefab, Vector3.zero);
                SoundManager.Self.WindowPushIn();
                window.SetStartOutEvent(SoundManager.Self.WindowPushOut);
            }
        }

        internal void In()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            SceneMain.self.SetActorsVisible(true);
            SceneMain.self.SetIconGoldVisible(true);
            SceneMain.self.icon_diamond_bg.SetActive(true);
            SceneMain.self.RefreshGold();
            SceneMain.self.RefreshDiamond();
            SceneMain.self.MainRefreshDiamondNewPoint();
            // Refresh slides the star list in, since the panel is active now.
            starList.Refresh();
        }

        internal void Out()
        {
            starList.Out();
            gameObject.SetActive(false);
        }

        public void BtnLevelCli()
        {
            BTools.FadeLoadLevel("Level", true);
            SoundManager.Self.OpenWindow_BtnNormal();
        }

        public void BtnEquipCli()
        {
            Out();
            SceneMain.self.panelEquip.In();
        }

        public void BtnLuckyCli()
        {
            Out();
            SceneMain.self.panelStarLucky.In();
        }

        public void BtnShopCli()
        {
            Window window = PopupManager.Self.Popup(shopPrefab, Vector3.zero);
            SoundManager.Self.WindowPushIn();
            window.SetStartOutEvent(SoundManager.Self.WindowPushOut);
        }
    }
}
