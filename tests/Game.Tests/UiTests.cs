/*
 * Tests drive the Main scene's panels and the War scene's pause through their button handlers,
 * then check the profile held by Global.Self.ItemManager and, where a save is expected, the save
 * read back. Each test starts from TestWorld.Fresh or TestWorld.Started. The nested MainScreen
 * builds SceneMain's panels by hand under an inactive root and activates it once, so every Awake
 * and Start sees filled fields. Random.seed fixes the lucky-box draws. The alchemist and pause
 * tests reuse the level and war scenes built by LevelSceneTests and EquipAndLevelTests.
 */
using System.Collections.Generic;
using BTool;
using Core;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    /// <summary>
    /// The Main scene's start, the star inlay, the sale of equipment, the lucky boxes, the alchemist's
    /// upgrade panel and the pause dialog, on the stand-in engine.
    /// </summary>
    public class UiTests
    {
        [Fact]
        public void SceneMainStartsTheGameAndTheNextStartReadsTheSaveBack()
        {
            // The save folder is kept so the second start at 531 can point back to it, because
            // Fresh makes a new folder each time.
            string save = TestWorld.Fresh();
            Application.LoadLevel("Main");
            // Adding SceneMain to an active object runs its Awake at once. The asserts show that
            // this creates and initialises Global with a new profile's gold and weapon.
            SceneMain sceneMain = new GameObject("SceneMain").AddComponent<SceneMain>();
            new GameObject("AppFocusListen").AddComponent<AppFocusListen>();

            Assert.Same(sceneMain, SceneMain.self);
            Assert.True(Global.Self.hasCreate);
            Assert.True(Global.Self.hasInit);
            Assert.Equal(1000, Global.Self.ItemManager.Golds);
            Assert.Equal("54511", Global.Self.warrior.currWeapon.Id);

            // Two frames let the BPlayerManager object start its music.
            EngineHost.RunFrames(2, 0.1f);
            AudioSource music = GameObject.Find("BPlayerManager").GetComponent<AudioSource>();
            Assert.Equal("8101", music.clip.name);
            Assert.True(music.isPlaying);

            // The changed star count reaches the save only through the focus loss that follows.
            Global.Self.ItemManager.Stars[3] = 7;
            EngineHost.SendApplicationFocus(false);

            TestWorld.Fresh();
            Application.persistentDataPath = save;
            Application.LoadLevel("Main");
            // A second SceneMain on the same folder reads the save, so Stars[3] comes back as 7
            // instead of the new-profile value.
            new GameObject("SceneMain").AddComponent<SceneMain>();
            Assert.True(Global.Self.hasInit);
            Assert.Equal(7, Global.Self.ItemManager.Stars[3]);
        }

        [Fact]
        public void TheInlayPutsInTheBestStarUntilFullAndTakesStarsBackUntilEmpty()
        {
            TestWorld.Started();
            MainScreen main = new MainScreen();
            int[] stars = Global.Self.ItemManager.Stars;
            // One star each of colours 1 and 3. The selection starts on 3, the highest colour
            // held, and only that entry is ticked.
            stars[1] = 1;
            stars[3] = 1;
            Item_Equip sword = new Item_Equip("54513", null, null, null);
            PanelStarInlay panel = main.sceneMain.panelStarInlay;
            StarInlayOperate operate = panel.starInlayOperate;

            panel.In(sword);
            Assert.Equal(3, sword.StarGrooves.Length);
            Assert.True(panel.StarIsEmpty());
            Assert.False(panel.StarIsFull());
            Assert.Equal(3, panel.currSelectColorQuality);
            Assert.Equal(new[] { false, false, false, true, false }, main.Ticks());

            // Each BtnAddCli puts the selected colour into the next empty groove and takes one
            // star of it. With none of that colour left, the selection moves to the next colour
            // held: here from 3 to 1.
            operate.BtnAddCli();
            Assert.Equal(3, sword.StarGrooves[0].ColorQuality);
            Assert.Equal(0, stars[3]);
            Assert.Equal(1, panel.currSelectColorQuality);
            Assert.False(panel.StarIsEmpty());
            Assert.False(panel.StarIsFull());

            // After colour 1 goes in, no star is held, so every tick is off.
            operate.BtnAddCli();
            Assert.Equal(1, sword.StarGrooves[1].ColorQuality);
            Assert.Equal(new[] { false, false, false, false, false }, main.Ticks());

            // No star left: nothing is ticked, so nothing goes in.
            operate.BtnAddCli();
            Assert.Null(sword.StarGrooves[2]);
            Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { stars[0], stars[1], stars[2], stars[3] });

            // SelectTheBest ticks colour 0 again once five are held. One add fills the third
            // groove, and the add on a full sword takes nothing, leaving 4.
            stars[0] = 5;
            panel.SelectTheBest();
            operate.BtnAddCli();
            Assert.True(panel.StarIsFull());
            operate.BtnAddCli();
            Assert.Equal(4, stars[0]);

            EngineHost.RunFrames(5, 0.1f);
            // Each reduce takes a star out and returns it to its colour, which gives back 5, 1, 0,
            // 1. A reduce on an empty sword changes nothing.
            operate.BtnReduceCli();
            operate.BtnReduceCli();
            operate.BtnReduceCli();
            Assert.True(panel.StarIsEmpty());
            Assert.Equal(new[] { 5, 1, 0, 1 }, new[] { stars[0], stars[1], stars[2], stars[3] });
            operate.BtnReduceCli();
            Assert.Equal(new[] { 5, 1, 0, 1 }, new[] { stars[0], stars[1], stars[2], stars[3] });
        }

        [Fact]
        public void SellingGivesTheGoldAndTheInlaidStarsBackAndEmptiesTheSlots()
        {
            TestWorld.Started();
            MainScreen main = new MainScreen();
            ItemManager items = Global.Self.ItemManager;
            // The sword carries stars of colours 0 and 2, the plate one of colour 2, and the staff
            // none. Selling returns these to the star counts.
            Item_Equip sword = new Item_Equip("54513", null, null, new[] { new Item_Star(0), new Item_Star(2), null });
            Item_Equip plate = new Item_Equip("51512", null, null, new[] { new Item_Star(2), null });
            Item_Equip staff = new Item_Equip("56512", null, null, null);
            items.AllEquipsInPackage.AddRange(new[] { sword, plate, staff });
            PanelEquip panelEquip = main.sceneMain.panelEquip;
            Package package = panelEquip.package;
            SellEquip sellEquip = panelEquip.sellEquip;
            package.Init();

            // One equipment, from its info window (EquipInfo.Bt1Cli).
            panelEquip.ShowSellEquipDialog(0, new List<Item_Equip> { sword });
            EngineHost.RunFrames(5, 0.1f);
            // The sword sells for 60. A non-zero scale shows that the sale dialog is open.
            Assert.Equal("60", sellEquip.goldText.text);
            Assert.NotEqual(Vector3.zero, sellEquip.transform.localScale);
            sellEquip.BtnSellCli();
            EngineHost.RunFrames(5, 0.1f);
            // 1000 + 60 gives 1060, and the sword's two stars return to colours 0 and 2. Slot 0
            // empties while the plate stays in slot 1, so the bag does not shift.
            Assert.Equal(1060, items.Golds);
            Assert.Equal(new[] { 1, 0, 1, 0, 0 }, items.Stars);
            Assert.Null(items.AllEquipsInPackage[0]);
            Assert.Null(package.GetItem(0).CurrEquip);
            Assert.Same(plate, package.GetItem(1).CurrEquip);
            Assert.Equal(Vector3.zero, sellEquip.transform.localScale);

            // Ticked equipment of the multiple sale.
            package.BtnPackageNextPageCli();
            package.GetItem(1).Select(true);
            package.GetItem(2).Select(true);
            package.BtnPackageNextPageCli();
            EngineHost.RunFrames(5, 0.1f);
            // 80 is the plate and the staff together. After the sale, gold is 1060 + 80 = 1140 and
            // the plate's star raises colour 2 to 2.
            Assert.Equal("80", sellEquip.goldText.text);
            sellEquip.BtnSellCli();
            Assert.Equal(1140, items.Golds);
            Assert.Equal(new[] { 1, 0, 2, 0, 0 }, items.Stars);
            // The bag is left in the AllPrice state, and no equipment remains.
            Assert.Equal(Package.State.AllPrice, package.state);
            Assert.Equal(0, items.GetAllEquipCountInPackage());
            Assert.Null(package.GetItem(1).CurrEquip);

            bool found = false;
            Data.PlayerDataStruct saved = Data.PlayerDataOperate.Create().ReadPlayerData(ref found);
            // The multiple sale also wrote the gold and stars to the save.
            Assert.Equal(1140, saved.golds);
            Assert.Equal(new[] { 1, 0, 2, 0, 0 }, saved.stars);
        }

        [Fact]
        public void ALuckyBoxIsPaidDrawnAndItsItemsTakenAndAnUnpaidOneDoesNothing()
        {
            TestWorld.Started();
            MainScreen main = new MainScreen();
            // A fixed seed makes box 0's draw the same on every run.
            Random.seed = 5;
            ItemManager items = Global.Self.ItemManager;
            PanelStarLucky panel = main.sceneMain.panelStarLucky;
            panel.In();
            Assert.Equal("500", panel.luckyPays[0].btnText.text);

            // The test counts only colours 0 and 1 as the place where box 0's stars land. Each
            // star drawn adds one to this sum.
            int starsBefore = items.Stars[0] + items.Stars[1];
            panel.BtnBoxCli(0);
            // Box 0 costs 500, so gold falls from 1000 to 500, and the result board shows.
            Assert.Equal(500, items.Golds);
            Assert.True(panel.resultBoard.activeSelf);
            // The box spins for a second, then each item comes out and can be taken 1.4 s later.
            EngineHost.RunFrames(25, 0.1f);
            List<LuckyItem> shown = new List<LuckyItem>(panel.lucktItems).FindAll(item => item.gameObject.activeSelf);
            Assert.NotEmpty(shown);
            int starsWon = shown.FindAll(item => item.item is Item_Star).Count;
            // The stars and the equipment are granted by the draw itself, before any item is
            // taken. Every shown item that is not a star is a piece in the bag.
            Assert.Equal(starsBefore + starsWon, items.Stars[0] + items.Stars[1]);
            Assert.Equal(shown.Count - starsWon, items.GetAllEquipCountInPackage());

            // Taking each shown item hides it, and once all are taken the board closes.
            foreach (LuckyItem item in shown)
            {
                item.ItemCli();
                EngineHost.RunFrames(5, 0.1f);
            }
            Assert.False(panel.resultBoard.activeSelf);
            Assert.All(panel.lucktItems, item => Assert.False(item.gameObject.activeSelf));

            // Box 2 costs diamonds, which a new profile has none of.
            panel.BtnBoxCli(2);
            // The unpaid box opens no board and leaves the stars and gold as they were.
            Assert.False(panel.resultBoard.activeSelf);
            Assert.Equal(starsBefore + starsWon, items.Stars[0] + items.Stars[1]);
            Assert.Equal(500, items.Golds);
        }

        [Fact]
        public void TheBagShowsTheEquipmentWonInALuckyBox()
        {
            TestWorld.Started();
            MainScreen main = new MainScreen();
            Random.seed = 5;
            Package package = main.sceneMain.panelEquip.package;
            package.Init();
            main.sceneMain.panelStarLucky.In();

            main.sceneMain.panelStarLucky.BtnBoxCli(0);
            // With the same seed, box 0's draw puts a piece in slot 0, and the bag's own slot 0
            // shows that same object.
            Item_Equip won = Global.Self.ItemManager.AllEquipsInPackage[0];
            Assert.NotNull(won);
            Assert.Same(won, package.GetItem(0).CurrEquip);
            // The count text reads 1/80 with this one piece in the bag.
            Assert.Equal("1/80", package.text.text);
        }

        [Fact]
        public void TheFirstTapInTheAlchemistHutShowsTheUpgradePanelAtItsHome()
        {
            // The scene hides the hut before the upgrade panel's Start has run.
            SceneLevel scene = LevelSceneTests.LevelScreen();
            Transform operate = scene.panelAlchemistHut.alchemistHutOperate.transform;
            // The panel's position is recorded before the hut opens and compared after the first
            // tap on a bag slot.
            Vector3 home = operate.localPosition;
            Global.Self.ItemManager.AllEquipsInPackage.Add(new Item_Equip("51011", null, null, null));
            scene.panelAlchemistHut.In();
            EngineHost.RunFrame(0.1f);

            Press(scene.package.GetItem(0).transform);
            Assert.Equal(home, operate.localPosition);
        }

        [Fact]
        public void PausingAgainWhileThePauseDialogClosesLeavesOneOpenDialog()
        {
            TestWorld.Started();
            // Map 0 and level 0 are selected before the War level loads, so WarScene has a level
            // to build.
            Global.Self.LevelManager.SetCurrMap(0);
            Global.Self.LevelManager.CurrMap.SetCurrLevel(0);
            Application.LoadLevel("War");
            SceneWar scene = EquipAndLevelTests.WarScene();
            EngineHost.RunFrame(0.05f);
            // The first pause opens DialogPause, and BtPlayCli starts closing it. One frame later
            // the dialog is still closing when the second pause comes.
            scene.BtnPauseCli();
            GameObject.Find("DialogPause(Clone)").GetComponent<DialogPause>().BtPlayCli();
            EngineHost.RunFrame(0.1f);

            scene.BtnPauseCli();
            EngineHost.RunFrames(5, 0.1f);
            // After five frames the game is paused, and exactly one active DialogPause remains
            // under Popups, at full scale.
            Assert.False(BMonoBehaviour.canUpdate);
            DialogPause open = Assert.Single(GameObject.Find("Popups").GetComponentsInChildren<DialogPause>(false));
            Assert.Equal(Vector3.one, open.transform.localScale);
        }

        /// <summary>
        /// The Main scene's objects that the inlay and the sale go through, built as the scene
        /// would hold them (scenes are not written); the scripts wake when the root is activated.
        /// </summary>
        private sealed class MainScreen
        {
            internal readonly SceneMain sceneMain;
            /// <summary>
            /// The inlay entries are kept so that Ticks can read their gou images. There is one
            /// entry per colour, five in all.
            /// </summary>
            private readonly StarListItem_inlay[] inlays = new StarListItem_inlay[5];

            internal MainScreen()
            {
                // The Main level is loaded before the objects are built, as in the scene's own
                // start.
                Application.LoadLevel("Main");
                GameObject root = Inactive("SceneMain");
                sceneMain = root.AddComponent<SceneMain>();
                sceneMain.actors = new[] { Add<SkeletonAnimation>(root, "a0"), Add<SkeletonAnimation>(root, "a1"), Add<SkeletonAnimation>(root, "a2") };
                sceneMain.goldText = Add<Text>(root, "gold");
                sceneMain.diamondText = Add<Text>(root, "diamond");
                sceneMain.icon_gold_bg = Add<Image>(root, "icon_gold_bg").gameObject;
                sceneMain.icon_diamond_bg = Add<Image>(root, "icon_diamond_bg").gameObject;

                PanelEquip panelEquip = sceneMain.panelEquip = Add<PanelEquip>(root, "PanelEquip");
                GameObject pe = panelEquip.gameObject;
                panelEquip.atkText = Add<Text>(pe, "atk");
                panelEquip.btnBack = Add<Image>(pe, "back").transform;
                panelEquip.btnShare = Add<Image>(pe, "share").transform;
                panelEquip.blackboard = Add<Image>(pe, "blackboard");
                panelEquip.blackboard2 = Add<Image>(pe, "blackboard2");
                panelEquip.heroInfo = Add<HeroInfo>(pe, "HeroInfo");
                panelEquip.equipInfo = Add<EquipInfo>(pe, "EquipInfo");
                panelEquip.skillInfo = Add<SkillInfo>(pe, "SkillInfo");
                SellEquip sellEquip = panelEquip.sellEquip = Add<SellEquip>(pe, "SellEquip");
                sellEquip.goldText = Add<Text>(sellEquip.gameObject, "gold");
                // The loop uses the length of the starTexts array SellEquip already holds, and
                // each text sits on its own star image.
                for (int i = 0; i < sellEquip.starTexts.Length; i++)
                {
                    sellEquip.starTexts[i] = Add<Text>(Add<Image>(sellEquip.gameObject, "star" + i).gameObject, "count");
                }

                Package package = panelEquip.package = Add<Package>(pe, "Package");
                package.panelEquip = panelEquip;
                package.points = new Transform[0];
                package.text = Add<Text>(package.gameObject, "count");
                package.bScroll = Add<BScroll>(package.gameObject, "scroll");
                // Each bag button gets an "icon" child, and the slot prefab is built by
                // EquipItemTemplate.
                for (int i = 0; i < package.btns.Length; i++)
                {
                    package.btns[i] = Add<Image>(package.gameObject, "btn" + i).gameObject;
                    Add<Image>(package.btns[i], "icon");
                }
                package.equipItemPrafab = EquipItemTemplate();

                PanelStarInlay panelStarInlay = sceneMain.panelStarInlay = Add<PanelStarInlay>(root, "PanelStarInlay");
                for (int i = 0; i < inlays.Length; i++)
                {
                    StarListItem_inlay item = inlays[i] = Add<StarListItem_inlay>(panelStarInlay.gameObject, "star" + i);
                    item.star = Add<Image>(item.gameObject, "star");
                    item.text = Add<Text>(item.gameObject, "text");
                    item.gou = Add<Image>(item.gameObject, "gou");
                }
                panelStarInlay.starListItem_inlays = inlays;
                StarInlayOperate operate = panelStarInlay.starInlayOperate = Add<StarInlayOperate>(panelStarInlay.gameObject, "operate");
                GameObject op = operate.gameObject;
                // Each image is placed in the stars array the StarIcons script already holds.
                operate.atarIcons = Add<StarIcons>(op, "stars");
                for (int i = 0; i < operate.atarIcons.stars.Length; i++)
                {
                    operate.atarIcons.stars[i] = Add<Image>(operate.atarIcons.gameObject, "star" + i);
                }
                operate.textTop = Add<Text>(op, "textTop");
                operate.textBottom = Add<Text>(op, "textBottom");
                operate.iconTop = Add<Image>(op, "iconTop");
                operate.iconBottom = Add<Image>(op, "iconBottom");
                operate.btnL = Add<Button>(op, "btnL");
                operate.btnR = Add<Button>(op, "btnR");
                operate.equipItem = EquipItemOn(op);
                operate.btnSkills = new[] { Add<BtnSkill>(op, "skill0"), Add<BtnSkill>(op, "skill1") };

                PanelStarLucky lucky = sceneMain.panelStarLucky = Add<PanelStarLucky>(root, "PanelStarLucky");
                GameObject pl = lucky.gameObject;
                lucky.resultBoard = Add<Image>(pl, "resultBoard").gameObject;
                lucky.luckyPackageIcon = Add<LuckyPackageIcon>(pl, "package");
                lucky.luckyPackageIcon.text = Add<Text>(Add<Image>(lucky.luckyPackageIcon.gameObject, "badge").gameObject, "count");
                // Four lucky boxes, each with its LuckyPay, its LuckyItem and its result point,
                // filled into arrays the panel already holds.
                for (int i = 0; i < 4; i++)
                {
                    LuckyPay pay = lucky.luckyPays[i] = Add<LuckyPay>(pl, "box" + i);
                    pay.texts = new[] { Add<Text>(pay.gameObject, "t0"), Add<Text>(pay.gameObject, "t1"), Add<Text>(pay.gameObject, "t2"), Add<Text>(pay.gameObject, "t3") };
                    pay.btnText = Add<Text>(pay.gameObject, "price");
                    pay.box = Add<Image>(pay.gameObject, "box").transform;
                    for (int j = 0; j < 4; j++)
                    {
                        pay.icons[j] = Add<Image>(pay.gameObject, "icon" + j).transform;
                    }
                    LuckyItem item = lucky.lucktItems[i] = Add<LuckyItem>(pl, "item" + i);
                    item.shine = Add<Image>(item.gameObject, "shine").transform;
                    item.starItem = Add<Image>(item.gameObject, "star");
                    item.equipItem = EquipItemOn(item.gameObject);
                    lucky.resultPoints[i] = Add<Image>(pl, "point" + i).transform;
                }
                for (int i = 0; i < lucky.starListItems.Length; i++)
                {
                    lucky.starListItems[i] = Add<StarListItem_lucky>(pl, "count" + i);
                    lucky.starListItems[i].text = Add<Text>(lucky.starListItems[i].gameObject, "text");
                }

                // Activating the root wakes every script together, now that every field above is
                // set.
                root.SetActive(true);
                // The first frame runs the panels' Start: they begin hidden.
                EngineHost.RunFrame(0.1f);
                // The equipment panel is shown again after its Start hid it, so the bag and the
                // sale dialog can be driven.
                panelEquip.gameObject.SetActive(true);
            }

            internal bool[] Ticks()
            {
                bool[] ticks = new bool[inlays.Length];
                for (int i = 0; i < inlays.Length; i++)
                {
                    // An entry counts as ticked while its gou image is enabled.
                    ticks[i] = inlays[i].gou.enabled;
                }
                return ticks;
            }
        }
    }
}
