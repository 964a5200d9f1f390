/*
 * Tests press the shop's and the map scroll's buttons and then settle each order in one of two
 * ways: they run an engine frame with no answer, which the assertions show ends the order unpaid,
 * or they call AndoridSDK.Self.Answer, which settles it paid before the next line.
 * ShopManager.isShopping is the flag they all share. The press sets it, and either outcome clears
 * it. Each test starts from TestWorld.Started, so the save folder is empty and every singleton is
 * new. Outcomes are checked both in memory and by reading the save back with PlayerDataOperate.
 * The share button and the focus listener are driven the same way.
 */
using BTool.ButtonEvent;
using Core;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    /// <summary>
    /// The purchases of the shop and of the paid maps through the phone's billing stand-in (AndoridSDK), which
    /// answers unpaid unless the test itself answers paid, and the focus save around them.
    /// </summary>
    public class ShopTests
    {
        [Fact]
        public void ADiamondBundleIsGrantedOnlyByAPaidAnswerAndGivesItsFirstBuyStarsOnce()
        {
            // mainScreen is true because the paid answers below update the SceneMain objects that
            // MainScreen builds.
            Shop shop = AndroidShop(true);
            ItemManager items = Global.Self.ItemManager;
            ShopManager shopManager = ShopManager.Create();
            // The bundle's diamond count and its first-buy stars are read from a new ShopManager
            // instead of being written into the test. FirstBuyStars[0, 0] is the number of stars
            // and [0, 1] the colour index. With {2, 1}, for example, the first paid buy would add
            // 2 to Stars[1].
            int count = shopManager.Counts[0];
            int starColor = shopManager.FirstBuyStars[0, 1];
            int starCount = shopManager.FirstBuyStars[0, 0];
            int starsBefore = items.Stars[starColor];

            // The press alone sets isShopping. One frame with no answer ends the order with no
            // diamonds and no stars, and ShopIsFirstBuy[0] stays 1, so an unpaid order does not
            // use up the first buy.
            shop.Item1Cli();
            Assert.True(ShopManager.isShopping);
            EngineHost.RunFrame(0.1f);
            Assert.False(ShopManager.isShopping);
            Assert.Equal(0, items.Diamonds);
            Assert.Equal(starsBefore, items.Stars[starColor]);
            Assert.Equal(1, items.ShopIsFirstBuy[0]);

            shop.Item1Cli();
            // Answer settles synchronously, so the diamonds, the stars and the cleared flag can be
            // asserted without running a frame.
            AndoridSDK.Self.Answer(count);
            Assert.False(ShopManager.isShopping);
            Assert.Equal(count, items.Diamonds);
            Assert.Equal(starsBefore + starCount, items.Stars[starColor]);
            Assert.Equal(0, items.ShopIsFirstBuy[0]);

            // A second paid buy adds diamonds again, to 2 * count. The stars do not change because
            // ShopIsFirstBuy[0] is already 0.
            shop.Item1Cli();
            AndoridSDK.Self.Answer(count);
            Assert.Equal(2 * count, items.Diamonds);
            Assert.Equal(starsBefore + starCount, items.Stars[starColor]);

            bool found = false;
            // Only the returned struct is checked here, which proves that the paid answer also
            // wrote the save.
            Data.PlayerDataStruct saved = Data.PlayerDataOperate.Create().ReadPlayerData(ref found);
            Assert.Equal(2 * count, saved.diamonds);
            Assert.Equal(0, saved.shopIsFirstBuy[0]);
        }

        [Fact]
        public void APaidBundleHidesItsOwnFirstBuyStarsInTheOpenWindow()
        {
            Shop shop = AndroidShop(true);

            shop.Item1Cli();
            AndoridSDK.Self.Answer(ShopManager.Create().Counts[0]);
            // "new0" and "new1" are the star groups that AndroidShop built for bundles 0 and 1.
            // After bundle 0 is paid, only its own group is hidden.
            Assert.False(shop.transform.FindChild("new0").gameObject.activeSelf);
            Assert.True(shop.transform.FindChild("new1").gameObject.activeSelf);
        }

        [Fact]
        public void OnIPhoneWithoutNetworkThePressShowsTheNetworkDialogThatItsMaskCloses()
        {
            Shop shop = AndroidShop(false);
            // The platform and reachability are changed after AndroidShop, so the shop's Start ran
            // on the Android setting and only the press sees iPhone with no network.
            Application.platform = RuntimePlatform.IPhonePlayer;
            Application.internetReachability = NetworkReachability.NotReachable;

            shop.Item1Cli();
            GameObject dialog = GameObject.Find("DialogNetwork(Clone)");
            Assert.True(dialog.activeInHierarchy);
            // Press sends pointer down then up to the Mask's ButtonListener, and three frames let
            // the dialog close. The check uses dialog == null because Unity's equality treats a
            // destroyed object as null.
            Press(dialog.transform.FindChild("Mask"));
            EngineHost.RunFrames(3, 0.1f);
            Assert.True(dialog == null);
        }

        [Fact]
        public void Map6OpensOnlyOnAPaidAnswerAndAnUnpaidOneLeavesTheCurrentMap()
        {
            TestWorld.Started();
            Application.platform = RuntimePlatform.Android;
            ShopManager.isShopping = false;
            new GameObject("SceneryManager").AddComponent<SceneryManager>();
            GameObject root = new GameObject("PanelLevel");
            root.SetActive(false);
            PanelLevel panelLevel = root.AddComponent<PanelLevel>();
            PanelMapScroll mapScroll = root.AddComponent<PanelMapScroll>();
            panelLevel.btnLevelPrefab = Template<BtnLevel>().gameObject;
            panelLevel.btnLevelPrefab.AddComponent<Image>();
            panelLevel.btnLevelPrefab.AddComponent<BTool.FitScreen>();
            mapScroll.btnMapItemPrefab = Template<BtnMapItem>().gameObject;
            Fill(panelLevel);
            Fill(mapScroll);
            root.SetActive(true);
            EngineHost.RunFrame(0.1f);
            Assert.Equal(0, Global.Self.LevelManager.CurrMapIndex);
            // BtnMap_5 is the button for map index 5, the sixth map.
            ButtonListener btnMap6 = mapScroll.mapListHolder.FindChild("BtnMap_5").GetComponent<ButtonListener>();

            btnMap6.OnPointerDown(null);
            btnMap6.OnPointerUp(null);
            Assert.True(ShopManager.isShopping);
            EngineHost.RunFrame(0.1f);
            Assert.False(ShopManager.isShopping);
            // An unpaid frame leaves map 5 closed and keeps map 0 as the current map.
            Assert.False(Global.Self.LevelManager.Maps[5].IsOpen);
            Assert.Equal(0, Global.Self.LevelManager.CurrMapIndex);

            btnMap6.OnPointerDown(null);
            btnMap6.OnPointerUp(null);
            // A paid answer opens map 5, makes it current, refreshes its button and writes
            // maps[5].isOpen to the save.
            AndoridSDK.Self.Answer(1);
            Assert.True(Global.Self.LevelManager.Maps[5].IsOpen);
            Assert.Equal(5, Global.Self.LevelManager.CurrMapIndex);
            Assert.True(btnMap6.GetComponent<BtnMapItem>().IsOpen);
            bool found = false;
            Assert.True(Data.PlayerDataOperate.Create().ReadPlayerData(ref found).maps[5].isOpen);
        }

        [Fact]
        public void AShareGivesItsStarOnlyWhenTheServiceReportsItAndOnlyOnce()
        {
            TestWorld.Started();
            Application.platform = RuntimePlatform.Android;
            int[] stars = Global.Self.ItemManager.Stars;
            int before = stars[2];
            // The share button sits under an object named "PanelEquip", and the frame runs its
            // Start.
            BtnShare btnShare = Child(new GameObject("PanelEquip"), "BtnShare").AddComponent<BtnShare>();
            EngineHost.RunFrame(0.1f);

            // The click and three frames grant nothing on their own. Only AnswerShared adds one to
            // Stars[2] and sets hasShare in the save.
            btnShare.FirstShareIconCli();
            EngineHost.RunFrames(3, 0.1f);
            Assert.Equal(before, stars[2]);
            AndoridSDK.Self.AnswerShared();
            Assert.Equal(before + 1, stars[2]);
            bool found = false;
            Assert.True(Data.PlayerDataOperate.Create().ReadPlayerData(ref found).hasShare);

            // hasShare is already set, so a second reported share leaves Stars[2] at before + 1.
            btnShare.FirstShareIconCli();
            EngineHost.RunFrames(3, 0.1f);
            AndoridSDK.Self.AnswerShared();
            Assert.Equal(before + 1, stars[2]);
        }

        [Fact]
        public void FocusLossSavesExceptWhileAnOrderWaitsAndTheReturnReadsTheSaveBack()
        {
            Shop shop = AndroidShop(false);
            ItemManager items = Global.Self.ItemManager;
            new GameObject("AppFocusListen").AddComponent<AppFocusListen>();
            // During the frame AppFocusListen reads the Home key and sets isKeyHomePress on
            // AndoridSDK.
            EngineHost.PressKey(KeyCode.Home);
            EngineHost.RunFrame(0.1f);
            Assert.True(AndoridSDK.Self.isKeyHomePress);

            // An order waits during this focus loss, so nothing is written. found stays false
            // because the folder from Fresh holds no save. Regaining focus clears isKeyHomePress.
            shop.Item1Cli();
            items.Stars[1] = 3;
            EngineHost.SendApplicationFocus(false);
            EngineHost.SendApplicationFocus(true);
            Assert.False(AndoridSDK.Self.isKeyHomePress);
            EngineHost.RunFrame(0.1f);
            bool found = false;
            Data.PlayerDataOperate.Create().ReadPlayerData(ref found);
            Assert.False(found);

            // The frame at 160 ended the order, so this focus loss saves Stars[1] = 5. The value
            // 9, set afterwards, is replaced when focus returns and the save is read back.
            items.Stars[1] = 5;
            EngineHost.SendApplicationFocus(false);
            items.Stars[1] = 9;
            EngineHost.SendApplicationFocus(true);
            Assert.Equal(5, Global.Self.ItemManager.Stars[1]);
        }

        /// <summary>
        /// The shop window opened from its prefab "Shop" as the main menu opens it, on the Android setting, its
        /// Start run, and if asked the Main scene's objects that a paid answer reaches (scenes are not written).
        /// </summary>
        private static Shop AndroidShop(bool mainScreen)
        {
            TestWorld.Started();
            Application.platform = RuntimePlatform.Android;
            // isShopping is static, so it is cleared here in case an earlier test left an order
            // open.
            ShopManager.isShopping = false;
            Application.LoadLevel("Main");
            if (mainScreen)
            {
                MainScreen();
            }

            // The Shop is built under an inactive "prefabs" root, so its Awake and Start wait for
            // the clone that PopupManager makes.
            Shop shop = Add<Shop>(Inactive("prefabs"), "Shop");
            shop.gameObject.AddComponent<BTool.Window>();
            shop.countTexts = new Text[4];
            shop.priceTexts = new Text[4];
            shop.newsStar = new Shop.NewStarIcon[4];
            // Each of the four bundles gets a count text, a price text and a "new{i}" object
            // holding three star images. Those names are what the tests look up.
            for (int i = 0; i < 4; i++)
            {
                shop.countTexts[i] = Add<Text>(shop.gameObject, "count" + i);
                shop.priceTexts[i] = Add<Text>(shop.gameObject, "price" + i);
                GameObject news = Child(shop.gameObject, "new" + i);
                shop.newsStar[i] = new Shop.NewStarIcon { starIcons = new Image[3] };
                for (int j = 0; j < 3; j++)
                {
                    shop.newsStar[i].starIcons[j] = Add<Image>(news, "star" + j);
                }
            }
            // Popup returns the clone. The clone's Shop is the one kept, and the prefab itself
            // stays inactive.
            shop = BTool.PopupManager.Self.Popup(shop.gameObject, Vector3.zero).GetComponent<Shop>();
            EngineHost.RunFrame(0.1f);
            return shop;
        }

        /// <summary>
        /// The Main scene's objects that a paid answer reaches; the main menu stays hidden.
        /// </summary>
        private static void MainScreen()
        {
            // The root stays inactive until every field is set. The menu is hidden before
            // activation, so only SceneMain and the star list wake.
            GameObject root = Inactive("SceneMain");
            SceneMain sceneMain = root.AddComponent<SceneMain>();
            sceneMain.diamondNewPoint = Child(root, "diamondNewPoint");
            sceneMain.diamondText = Add<Text>(root, "diamond");
            sceneMain.panelMainMenu = Add<PanelMainMenu>(root, "PanelMainMenu");
            sceneMain.panelMainMenu.gameObject.SetActive(false);
            sceneMain.panelMainMenu.starList = Add<StarList>(root, "StarList");
            sceneMain.panelMainMenu.starList.starListItemPrefab = Template<StarListItem_forge>().gameObject;
            root.SetActive(true);
        }
    }
}
