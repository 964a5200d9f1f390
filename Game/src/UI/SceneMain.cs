using UnityEngine;
using UnityEngine.UI;
using Core;

namespace UI
{
    /// <summary>
    /// The Main scene, where the game starts: it creates the game's managers and reads the tables
    /// and the save, and holds the main screen's panels, heroes and counters.
    /// </summary>
    internal class SceneMain : MonoBehaviour
    {
        internal static SceneMain self = null;

        public PanelEquip panelEquip;
        public PanelStarInlay panelStarInlay;
        public PanelMainMenu panelMainMenu;
        public PanelStarLucky panelStarLucky;
        /// <summary>
        /// The three heroes standing on the main screen: warrior, assassin, priest.
        /// </summary>
        public SkeletonAnimation[] actors;
        public GameObject icon_gold_bg;
        public GameObject icon_diamond_bg;
        public Text goldText;
        public Text diamondText;
        /// <summary>
        /// Marker shown while a diamond bundle still gives its first-buy stars.
        /// </summary>
        public GameObject diamondNewPoint;

        /// <summary>
        /// Set while the equipment panel moves the heroes to their places.
        /// </summary>
        internal bool isActorMoving;

        internal static void Log(string str)
        {
            Debug.Log(str);
        }

        void OnDestroy()
        {
            // The handlers point at this scene's objects, so they go with it.
            Global.Self.ItemManager.ItemDataFinishEvent = null;
            Global.Self.ItemManager.OnHaveGoldUpdate = null;
            Global.Self.ItemManager.OnHaveDiamondUpdate = null;
            self = null;
        }

        void Awake()
        {
            self = this;
            // Both calls do nothing when the game comes back to this scene from another one.
            Global.Self.Create();
            Global.Self.Init();
            // Registered after the first read: the panels fill themselves from the data in their
            // own Start, and these keep them up to date when the data changes or is read again.
            Global.Self.ItemManager.ItemDataFinishEvent = OnItemDataFinish;
            Global.Self.ItemManager.OnHaveGoldUpdate = RefreshGold;
            Global.Self.ItemManager.OnHaveDiamondUpdate = RefreshDiamond;
        }

        void Start()
        {
            SoundManager.Self.PlayMainMenuMusic();
        }

        /// <summary>
        /// The save was read again (focus regained): the heroes, package and star list show it.
        /// </summary>
        private void OnItemDataFinish()
        {
            panelEquip.Init();
            panelMainMenu.starList.Refresh();
            MainRefreshDiamondNewPoint();
        }

        internal void RefreshGold()
        {
            goldText.text = "" + Global.Self.ItemManager.Golds;
        }

        internal void RefreshDiamond()
        {
            diamondText.text = "" + Global.Self.ItemManager.Diamonds;
        }

        internal void SetActorsVisible(bool visible)
        {
            for (int i = 0; i < actors.Length; i++)
            {
                actors[i].gameObject.SetActive(visible);
            }
        }

        internal void SetIconGoldVisible(bool visible)
        {
            icon_gold_bg.SetActive(visible);
        }

        /// <summary>
        /// The marker stays while any bundle is still at 1 (first buy not used).
        /// </summary>
        internal void MainRefreshDiamondNewPoint()
        {
            bool hasFirstBuy = false;
            for (int i = 0; i < Global.Self.ItemManager.ShopIsFirstBuy.Length; i++)
            {
                if (Global.Self.ItemManager.ShopIsFirstBuy[i] == 1)
                {
                    hasFirstBuy = true;
                }
            }
            diamondNewPoint.SetActive(hasFirstBuy);
        }
    }
}
