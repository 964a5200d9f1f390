using System.Collections.Generic;
using UnityEngine;
using BTool;
using Core;

namespace UI
{
    /// <summary>
    /// The four lucky boxes (LuckyPay each): opening one pays its price, draws its result through
    /// StarLuckyManager and shows each item won in a LuckyItem, which the player taps into the
    /// star list or the package.
    /// </summary>
    internal class PanelStarLucky : MonoBehaviour
    {
        public LuckyPay[] luckyPays = new LuckyPay[4];
        public LuckyPackageIcon luckyPackageIcon;
        /// <summary>
        /// One per result slot of StarLuckyManager.GetLuckyResult.
        /// </summary>
        public LuckyItem[] lucktItems = new LuckyItem[4];
        /// <summary>
        /// Where each result item flies to.
        /// </summary>
        public Transform[] resultPoints = new Transform[4];
        /// <summary>
        /// Covers the boxes from the draw until every result item is taken.
        /// </summary>
        public GameObject resultBoard;
        public StarListItem_lucky[] starListItems = new StarListItem_lucky[5];

        private StarLuckyManager starLuckyManager;
        private int currBoxIndex;
        private Item[] currResult;

        /// <summary>
        /// Seconds the box icons spin before the result shows.
        /// </summary>
        private float rotateTime = 1f;

        void Start()
        {
            Out();
        }

        void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape) && !resultBoard.activeSelf)
            {
                BtnBackCli();
            }
        }

        internal void In()
        {
            gameObject.SetActive(true);
            resultBoard.SetActive(false);
            SceneMain.self.SetActorsVisible(false);
            SceneMain.self.SetIconGoldVisible(true);
            SceneMain.self.icon_diamond_bg.SetActive(true);

            starLuckyManager = StarLuckyManager.Create();
            for (int i = 0; i < luckyPays.Length; i++)
            {
                luckyPays[i].Init(starLuckyManager.LuckyBoxes[i]);
            }
            RefreshStars();
            luckyPackageIcon.Refresh(false);
            SoundManager.Self.WindowPushIn();
        }

        internal void Out()
        {
            gameObject.SetActive(false);
        }

        public void BtnBackCli()
        {
            Out();
            SceneMain.self.panelMainMenu.In();
            SoundManager.Self.CloseWindow_BtnBack();
        }

        /// <summary>
        /// Box buttons 0 and 1 are paid in gold, 2 and 3 in diamonds, as GetLuckyResult charges
        /// them; without enough the box shakes and nothing is drawn.
        /// </summary>
        public void BtnBoxCli(int index)
        {
            int pay = starLuckyManager.LuckyBoxes[index].pay;
            int have = index <= 1 ? Global.Self.ItemManager.Golds : Global.Self.ItemManager.Diamonds;
            if (have < pay)
            {
                BTools.Shake(luckyPays[index].box, 8f, 0.3f);
                SoundManager.Self.Err();
                return;
            }

            resultBoard.SetActive(true);
            currBoxIndex = index;
            currResult = starLuckyManager.GetLuckyResult(index);
            SceneMain.self.panelEquip.package.Init();
            luckyPays[index].StartRotate(true);
            Invoke("ShowResult", rotateTime);
            SoundManager.Self.OpenWindow_BtnNormal();
        }

        private void ShowResult()
        {
            CancelInvoke("ShowResult");
            luckyPays[currBoxIndex].StartRotate(false);

            // The box's icons of what was won pulse, and each item won comes out of the box.
            List<int> wonIndex = new List<int>();
            for (int i = 0; i < currResult.Length; i++)
            {
                if (currResult[i] != null)
                {
                    wonIndex.Add(i);
                    lucktItems[i].SetContent(currResult[i]);
                    lucktItems[i].In(resultPoints[i].position);
                }
            }
            luckyPays[currBoxIndex].StartScale(wonIndex);

            // Nothing won: no item is left to tap, so the result closes now.
            if (wonIndex.Count == 0)
            {
                ResultOut();
            }
        }

        /// <summary>
        /// Every result item was taken: the boxes can be opened again.
        /// </summary>
        internal void ResultOut()
        {
            resultBoard.SetActive(false);
            RefreshStars();
        }

        private void RefreshStars()
        {
            for (int i = 0; i < starListItems.Length; i++)
            {
                starListItems[i].SetContent(Global.Self.ItemManager.Stars[i]);
            }
        }
    }
}
