using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Core;

namespace UI
{
    /// <summary>
    /// The sale dialog of the equipment panel: the gold and the inlaid stars that selling the
    /// chosen equipment gives back, and the confirm that sells it.
    /// </summary>
    public class SellEquip : MonoBehaviour
    {
        public Text goldText;
        /// <summary>
        /// Count of returned stars per colour quality; a colour with none is hidden.
        /// </summary>
        public Text[] starTexts = new Text[5];

        private int index;
        private List<Item_Equip> equips;

        /// <summary>
        /// index is the package slot of a single equipment sold from its info window (0 for a
        /// multiple sale); returnedStars holds the returned stars per colour quality.
        /// </summary>
        internal void SetContent(int index, List<Item_Equip> equips, int allCost, int[] returnedStars)
        {
            this.index = index;
            this.equips = equips;
            goldText.text = "" + allCost;
            for (int i = 0; i < starTexts.Length; i++)
            {
                starTexts[i].text = "" + returnedStars[i];
                starTexts[i].transform.parent.gameObject.SetActive(returnedStars[i] > 0);
            }
        }

        public void BtnSellCli()
        {
            Global.Self.ItemManager.SellEquips(equips);

            PanelEquip panelEquip = SceneMain.self.panelEquip;
            // A single sale clears its slot; a multiple sale leaves the multi-select state, which
            // redraws the package.
            if (panelEquip.package.state == Package.State.MultiSell)
            {
                panelEquip.package.ChangeState(Package.State.AllPrice);
                panelEquip.package.Init();
            }
            else
            {
                panelEquip.package.GetItem(index).SetContent(null);
                panelEquip.package.RefreshCountText(Global.Self.ItemManager.GetAllEquipCountInPackage());
                panelEquip.BlackboardCli();
            }
            panelEquip.Blackboard2Cli();
            SoundManager.Self.SellAndGainGold_CloseResultWindow();
        }

        public void BtnCancelCli()
        {
            SceneMain.self.panelEquip.Blackboard2Cli();
            SoundManager.Self.CloseWindow_BtnBack();
        }
    }
}
