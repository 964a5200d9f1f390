/*
 * Runs the diamond shop window. Start fills four package counts and prices from a ShopManager and
 * sets up the first-purchase star bonus icons. The four item buttons start a purchase and mark the
 * shop busy, and BuyFinishCallback parses the platform result, grants diamonds and any
 * first-purchase stars, saves, and refreshes the bonus markers. ShopManager.isShopping is true
 * from purchase start until the callback arrives. On iPhone, a network check gates each purchase
 * and a waiting dialog covers the wait.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Core;
using BTool;

namespace UI
{
    public class Shop : MonoBehaviour
    {
        [Serializable]
        public class NewStarIcon
        {
            /// <summary>
            /// One group of star icons shown for a package's first-purchase bonus.
            /// </summary>
            public Image[] starIcons;
        }

        public Text[] countTexts;

        public Text[] priceTexts;

        public NewStarIcon[] newsStar;

        private ShopManager shopManager;
        
        void Start()
        {
            shopManager = ShopManager.Create();

            // The count is fixed at four packages, so countTexts, priceTexts, Counts and Prices
            // each need at least four entries.
            for (int i = 0; i < 4; ++i)
            {
                countTexts[i].text = "" + shopManager.Counts[i];
                priceTexts[i].text = "" + shopManager.Prices[i];
            }

            for(int i = 0; i < newsStar.Length;++i)
            {
                for(int j = 0; j < newsStar[i].starIcons.Length;++j)
                {
                    // Column 0 holds the bonus star count; column 1 holds the star colour index
                    // used for the sprite and for Stars.
                    int temp = shopManager.FirstBuyStars[i, 0];

                    int index = shopManager.FirstBuyStars[i, 1];

                    newsStar[i].starIcons[j].sprite = (Sprite)Resources.Load(UISpritePath.Star.colors[index],typeof(Sprite));

                    // A count of 1 hides icons 0 and 2, leaving the middle one. A count of 2 hides
                    // icon 2, leaving two. Any other count shows every icon.
                    if (temp == 1)
                    {
                        if (j == 0 || j == 2)
                        {
                            newsStar[i].starIcons[j].enabled = false;
                        }
                    }
                    else if (temp == 2 && j == 2)
                    {
                        newsStar[i].starIcons[j].enabled = false;
                    }
                }
            }
        }

        public static void DialogWaittingIn(bool b)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if(b)
                    PopupManager.Self.Popup(Resources.Load("Prefabs/DialogWaitting") as GameObject, Vector3.zero, true, false);
                else
                    PopupManager.Self.UnPopup(Resources.Load("Prefabs/DialogWaitting") as GameObject);
            }

            // Set on every platform, unlike the dialog, which appears only on iPhone.
            ShopManager.isShopping = b;
        }

        public static bool NetworkTest()
        {
            // When offline, shows the network dialog and returns false so the caller stops before
            // buying.
            bool b = BTools.NetWorkIsNormal;

            if (!b)
            {
                PopupManager.Self.Popup(Resources.Load("Prefabs/DialogNetwork") as GameObject, Vector3.zero, true, true);
            }

            return b;
        }

        public void Item1Cli()
        {
            // Network is checked only on iPhone; other platforms go straight to the purchase.
            if (Application.platform == RuntimePlatform.IPhonePlayer && !NetworkTest())
                return;

            // Index 0 is the first package. The callback string must match the BuyFinishCallback
            // method name below for the result to reach it.
            shopManager.CallBuyDiamond(0, gameObject, "BuyFinishCallback");

            DialogWaittingIn(true);
        }

        public void Item2Cli()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer && !NetworkTest())
                return;

            shopManager.CallBuyDiamond(1, gameObject, "BuyFinishCallback");

            DialogWaittingIn(true);
        }

        public void Item3Cli()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer && !NetworkTest())
                return;

            shopManager.CallBuyDiamond(2, gameObject, "BuyFinishCallback");

            DialogWaittingIn(true);
        }

        public void Item4Cli()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer && !NetworkTest())
                return;

            shopManager.CallBuyDiamond(3, gameObject, "BuyFinishCallback");

            DialogWaittingIn(true);
        }

        private void BuyFinishCallback(string callbackStr)
        {
            // Clears the busy state first, whatever the result.
            DialogWaittingIn(false);

            SceneMain.Log("AndoridSDK.OnOrder Callback : " + callbackStr);

            string targetStr = string.Empty;
            int targetInt = 0;

            if (Application.platform == RuntimePlatform.Android)
            {
                if (!string.IsNullOrEmpty(callbackStr))
                {
                    // An Android result looks like "Diamand&60": the part before & is the purchase
                    // type and the part after is the amount. Without an &, nothing is granted.
                    string[] tempSplit = callbackStr.Split(new char[] { '&' });

                    if (tempSplit.Length > 1)
                    {
                        targetStr = tempSplit[0];
                        targetInt = int.Parse(tempSplit[1]);
                    }
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (!string.IsNullOrEmpty(callbackStr))
                {
                    targetStr = ShopManager.BuyType.Diamand.ToString();

                    // iPhone returns a product id. A match in diamondIds yields that package's
                    // diamond count as the amount; an unknown id leaves the amount at 0.
                    for (int i = 0; i < ShopManager.diamondIds.Length; ++i)
                    {
                        if (callbackStr.Equals(ShopManager.diamondIds[i]))
                        {
                            targetInt = shopManager.Counts[i];
                        }
                    }
                }
            }
            
            bool isFirstBuy = false;

            int firstBuyIndex = 0;

            if (targetStr.Equals(ShopManager.BuyType.Diamand.ToString()))
            {
                // Finds the package by its diamond amount. Each match still flagged as a first buy
                // has the flag cleared and its bonus stars added. If two packages shared a count,
                // both would match and the last index would be kept.
                for (int i = 0; i < shopManager.Counts.Length; ++i)
                {
                    if (targetInt == shopManager.Counts[i] && Global.Self.ItemManager.ShopIsFirstBuy[i] == 1)
                    {
                        Global.Self.ItemManager.ShopIsFirstBuy[i] = 0;

                        Global.Self.ItemManager.Stars[shopManager.FirstBuyStars[i, 1]] += shopManager.FirstBuyStars[i, 0];

                        isFirstBuy = true;

                        firstBuyIndex = i;
                    }
                }
            }
            else
            {
                // Any other purchase type grants nothing.
                targetInt = 0;
            }

            // Zero means no recognised purchase, so nothing is granted, saved or refreshed.
            if (targetInt != 0)
            {
                Global.Self.ItemManager.GainSomeDiamond(targetInt);
                // Saves the diamonds and the cleared first-buy flags in one write.
                Global.Self.SavePlayerData();
                ShopRefreshDiamondNewPoint();

                if (isFirstBuy)
                {
                    StarRemindFly(firstBuyIndex);
                }
            }
        }

        internal void ShopRefreshDiamondNewPoint()
        {
            // Only hides the markers of packages already bought; it never re-shows one.
            for (int i=0; i < 4; ++i)
            {
                if(Global.Self.ItemManager.ShopIsFirstBuy[i] == 0)
                {
                    // Hides the parent object of the package's first bonus star icon.
                    newsStar[i].starIcons[0].transform.parent.gameObject.SetActive(false);
                }
            }

            SceneMain.self.MainRefreshDiamondNewPoint();
        }

        private void StarRemindFly(int index)
        {
            // The main menu star list is refreshed before the fly effect, so it already shows the
            // added stars.
            SceneMain.self.panelMainMenu.starList.Refresh();

            RemindFly.ShowNewRemind(RemindFly.RemindFlyType.Star, shopManager.FirstBuyStars[index, 1], "" + shopManager.FirstBuyStars[index, 0]);
        }

        public void BtnCloseCli()
        {
            GetComponent<Window>().Out();
        }
    }
}
