using UnityEngine;
using BTool;
using Core;

namespace UI
{
    /// <summary>
    /// The alchemist hut of the level screen: the package lists the current map's equipment that
    /// can be upgraded, AlchemistHutOperate upgrades the one tapped with a crystal of the next
    /// colour, and the crystal counters show what the map holds.
    /// </summary>
    public class PanelAlchemistHut : MonoBehaviour
    {
        public AlchemistHutOperate alchemistHutOperate;
        /// <summary>
        /// Counters of the map's crystals of colours 1 to 4.
        /// </summary>
        public CrystalItemText[] items = new CrystalItemText[4];

        private bool hasIn;

        void Awake()
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].bg.sprite = (Sprite)Resources.Load(UISpritePath.CrystalIcons[i + 1], typeof(Sprite));
            }
        }

        void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                BtnBackCli();
            }
        }

        internal void In()
        {
            gameObject.SetActive(true);
            SceneLevel.self.package.gameObject.SetActive(true);
            SceneLevel.self.package.Lock(false);
            SceneLevel.self.package.state = Package.State.Upgrade;
            SceneLevel.self.package.RefreshCanUpgrade();
            // Hides the upgrade panel left shown by the last visit. Before the first visit that
            // panel's own Start hides it (it may not have run yet: moved before it, the panel
            // would take x = 1000 as its home).
            if (hasIn)
            {
                alchemistHutOperate.Out();
            }
            hasIn = true;
            RefreshCrystal();
        }

        internal void Out()
        {
            if (gameObject.activeInHierarchy)
            {
                gameObject.SetActive(false);
            }
            if (SceneLevel.self.package.gameObject.activeInHierarchy)
            {
                SceneLevel.self.package.gameObject.SetActive(false);
            }
        }

        public void BtnBackCli()
        {
            Out();
            SceneLevel.self.panelLevel.In();
            SoundManager.Self.CloseWindow_BtnBack();
        }

        internal void RefreshCrystal()
        {
            // Counter i shows crystal colour i+1; colour 0 is never used for upgrades.
            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetContent(UISpritePath.MapIcons.icons[Global.Self.LevelManager.CurrMapIndex], Global.Self.LevelManager.CurrMap.Crystals[i + 1]);
            }
        }

        /// <summary>
        /// The upgrade lacks its crystal: the crystal it needs shakes.
        /// </summary>
        internal void ShakeItem()
        {
            BTools.Shake(alchemistHutOperate.crystalBg.transform, 8f, 0.3f);
            SoundManager.Self.Err();
        }
    }
}
