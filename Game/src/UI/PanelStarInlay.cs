using UnityEngine;
using Core;

namespace UI
{
    /// <summary>
    /// Star inlay: one equipment's grooves (StarInlayOperate) and the player's stars by colour
    /// quality (one StarListItem_inlay each), one of which is selected for the next inlay.
    /// </summary>
    internal class PanelStarInlay : MonoBehaviour
    {
        public StarInlayOperate starInlayOperate;
        public StarListItem_inlay[] starListItem_inlays;

        internal Item_Equip currEquip;
        internal int currSelectColorQuality;

        void Start()
        {
            Out();
        }

        void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                BtnBackCli();
            }
        }

        internal void In(Item_Equip equip)
        {
            currEquip = equip;
            gameObject.SetActive(true);
            SceneMain.self.SetActorsVisible(false);
            SceneMain.self.SetIconGoldVisible(false);
            RefreshItems();
            SelectTheBest();
            RefreshInlayOperate();
            SoundManager.Self.WindowPushIn();
        }

        internal void Out()
        {
            gameObject.SetActive(false);
        }

        public void BtnBackCli()
        {
            Out();
            SceneMain.self.panelEquip.In();
            SoundManager.Self.CloseWindow_BtnBack();
        }

        internal void RefreshInlayOperate()
        {
            starInlayOperate.Refresh();
        }

        internal void RefreshItems()
        {
            for (int i = 0; i < starListItem_inlays.Length; i++)
            {
                starListItem_inlays[i].SetContent(i, Global.Self.ItemManager.Stars[i]);
            }
        }

        internal void SelectItem(int colorQuality)
        {
            currSelectColorQuality = colorQuality;
            for (int i = 0; i < starListItem_inlays.Length; i++)
            {
                starListItem_inlays[i].SetSelect(i == colorQuality);
            }
        }

        /// <summary>
        /// Selects the highest colour quality the player has a star of. With no star at all
        /// nothing is ticked, so StarInlayOperate.BtnAddCli inlays nothing.
        /// </summary>
        internal void SelectTheBest()
        {
            for (int i = starListItem_inlays.Length - 1; i >= 0; i--)
            {
                if (Global.Self.ItemManager.Stars[i] > 0)
                {
                    SelectItem(i);
                    return;
                }
            }
            for (int i = 0; i < starListItem_inlays.Length; i++)
            {
                starListItem_inlays[i].SetSelect(false);
            }
        }

        /// <summary>
        /// No groove of the current equipment holds a star.
        /// </summary>
        internal bool StarIsEmpty()
        {
            for (int i = 0; i < currEquip.StarGrooves.Length; i++)
            {
                if (currEquip.StarGrooves[i] != null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Every groove of the current equipment holds a star.
        /// </summary>
        internal bool StarIsFull()
        {
            for (int i = 0; i < currEquip.StarGrooves.Length; i++)
            {
                if (currEquip.StarGrooves[i] == null)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
