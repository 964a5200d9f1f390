/*
 * Loads the price, count and first-purchase gem pair of four diamond packages once from the shop
 * config. It reads columns 1 to 3 on Android and columns 4 to 6 on every other platform. Create
 * keeps one shared instance, so this choice is fixed at first use. The buy methods send an order
 * to the Android or iPhone purchase bridge along with the name of a callback GameObject. Results
 * arrive later through that callback, not as a return value.
 */
using UnityEngine;
using BTool;
using Data;
using UI;

namespace Core
{
    /// <summary>
    /// 商店管理：返回充值界面需要的数据
    /// </summary>
    public class ShopManager
    {
        public enum BuyType
        {
            Diamand,
            Map6,
            Map9,
        }
        /// <summary>
        /// Store product ids for iPhone purchases; each position matches the package index passed
        /// to CallBuyDiamond.
        /// </summary>
        public static string[] diamondIds = new[]{
            "com.evlerix.swyt.diamondOne", "com.evlerix.swyt.diamondTwo",
            "com.evlerix.swyt.diamondThree", "com.evlerix.swyt.diamondFour"
        };          
        public static string map6Id = "com.evlerix.swyt.mapSixth";
        public static string map9Id = "com.evlerix.swyt.mapNinth";

        #region 变量
        private CsvData shopConfig;
        private static ShopManager self;
        /// <summary>
        /// 防止反复购买的旗帜
        /// </summary>
        public static bool isShopping = false;
        private int[] prices = new int[4];
        private int[] counts = new int[4];
        /// <summary>
        /// For each package, two values parsed from one cell split on '|'.
        /// </summary>
        private int[,] firstBuyStars = new int[4,2];

        #endregion
        #region 操作，返回信息
        public int[] Prices
        {
            get
            {
                return prices;
            }
        }
        public int[] Counts
        {
            get
            {
                return counts;
            }
        }
        public int[,] FirstBuyStars
        {
            get
            {
                return firstBuyStars;
            }
        }
        #endregion

        private ShopManager()
        {
            shopConfig = Global.Self.GameConfig.ReadShopConfig();
            for (int i = 0; i < 4; i++)
            {
                if(Application.platform == RuntimePlatform.Android)
                {
                    // Config rows 1 to 4 hold packages 0 to 3; row 0 is not read.
                    prices[i] = int.Parse(shopConfig.GetDataByIndex(i+1, 1));
                    counts[i] = int.Parse(shopConfig.GetDataByIndex(i+1, 2));
                    // The cell must hold at least two '|'-separated integers; e.g. "5|2" stores 5
                    // and 2.
                    string[] tempAry = shopConfig.GetDataByIndex(i+1, 3).Split('|');
                    firstBuyStars[i,0] = int.Parse(tempAry[0]);
                    firstBuyStars[i,1] = int.Parse(tempAry[1]);
                }
                else
                {
                    prices[i] = int.Parse(shopConfig.GetDataByIndex(i+1, 4));
                    counts[i] = int.Parse(shopConfig.GetDataByIndex(i+1, 5));
                    string[] tempAry = shopConfig.GetDataByIndex(i+1, 6).Split('|');
                    firstBuyStars[i,0] = int.Parse(tempAry[0]);
                    firstBuyStars[i,1] = int.Parse(tempAry[1]);
                }
            }
        }

        internal static ShopManager Create()
        {
            if(self == null)
            {
                self = new ShopManager();
            }
            return self;
        }

        /// <summary>
        /// Orders through AndoridSDK on Android and IOSIAPBridge on iPhone, nothing elsewhere; index must be
        /// 0 to 3. The SDK calls back through the GameObject's name, so it must stay unique and alive.
        /// </summary>
        internal void CallBuyDiamond(int index, GameObject callbackGo, string CallbackMethodName)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                SceneMain.Log("AndoridSDK.OnOrder");
                // Android receives the configured price, while iPhone receives the product id.
                AndoridSDK.Self.OnOrder(Prices[index], BuyType.Diamand, callbackGo.name, CallbackMethodName);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                IOSIAPBridge.Purchase(diamondIds[index], callbackGo.name, CallbackMethodName);
        }

        /// <summary>
        /// Like CallBuyDiamond, but the caller supplies the price and type (Map6 or Map9).
        /// </summary>
        internal void CallBuyMap(int price, BuyType buyType, GameObject callbackGo, string CallbackMethodName)
        {
            // Android receives the caller's price and type. On iPhone any type other than Map6
            // buys the Map9 product, and other platforms do nothing.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndoridSDK.Self.OnOrder(price, buyType, callbackGo.name, CallbackMethodName);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                IOSIAPBridge.Purchase(buyType == BuyType.Map6 ? map6Id : map9Id, callbackGo.name, CallbackMethodName);

        }
    }
}
