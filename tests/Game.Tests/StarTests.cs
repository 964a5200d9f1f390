/*
 * Two tests. The first builds SceneMain with its main menu disabled, calls In() by hand, combines
 * ten white stars into the next colour through the star list, splits one back, and checks the save
 * after each step. The second reuses LevelSceneTests.LevelScreen to forge twice in one visit to
 * the honour hall, then checks that the bag holds two separate pieces and that the first one's
 * skill levels did not change. Item picks a star list entry by colour index, and Saved reads the
 * stars array from the save.
 */
using Core;
using UI;
using UnityEngine;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    /// <summary>
    /// The main menu's star list (combine and split), and the honour hall's forge handing out a new piece each time.
    /// </summary>
    public class StarTests
    {
        [Fact]
        public void TheStarListCombinesTenStarsIntoTheNextColourAndSplitsOneBackAndSaves()
        {
            Fresh();
            GameObject root = Inactive("SceneMain");
            SceneMain sceneMain = Fill(root.AddComponent<SceneMain>());
            PanelMainMenu menu = sceneMain.panelMainMenu = Add<PanelMainMenu>(root, "PanelMainMenu");
            // The menu's Start also fills the equipment panel, which this test leaves out: In() is called below.
            menu.enabled = false;
            StarList starList = menu.starList = Add<StarList>(menu.gameObject, "StarList");
            starList.starListItemPrefab = Template<StarListItem_forge>().gameObject;
            root.SetActive(true);
            EngineHost.RunFrame(0.1f);
            int[] stars = Global.Self.ItemManager.Stars;
            // 25 white stars with none of any other colour, so only white can combine, and the
            // colour 1 entry starts hidden.
            stars[0] = 25;
            menu.In();
            EngineHost.RunFrames(10, 0.1f);
            StarListItem_forge white = Item(starList, 0);
            StarListItem_forge next = Item(starList, 1);
            Assert.False(next.gameObject.activeSelf);

            // BtRCli on white takes ten whites and gives one star of colour 1: 25 becomes 15, and
            // 0 becomes 1. The colour 1 entry then appears at x 0, and the save matches.
            white.BtRCli();
            EngineHost.RunFrames(10, 0.1f);
            Assert.Equal(new[] { 15, 1, 0, 0, 0 }, stars);
            Assert.Equal("15", white.text.text);
            Assert.Equal("1", next.text.text);
            Assert.True(next.gameObject.activeSelf);
            Assert.Equal(0f, next.transform.localPosition.x);
            Assert.Equal(new[] { 15, 1, 0, 0, 0 }, Saved());

            // BtnLCli on colour 1 reverses the combine: 1 becomes 0 and 15 becomes 25. The entry
            // hides again, and the save is rewritten.
            next.BtnLCli();
            Assert.Equal(new[] { 25, 0, 0, 0, 0 }, stars);
            Assert.Equal("25", white.text.text);
            Assert.False(next.gameObject.activeSelf);
            Assert.Equal(new[] { 25, 0, 0, 0, 0 }, Saved());
        }

        [Fact]
        public void ASecondForgeInOneHallVisitPutsANewPieceInTheBagAndLeavesTheFirstAsItWas()
        {
            SceneLevel scene = LevelSceneTests.LevelScreen();
            ItemManager items = Global.Self.ItemManager;
            // Fourteen pieces, two of each of the seven ids, go into the bag before the hall
            // opens.
            for (int k = 0; k < 14; k++)
            {
                items.AllEquipsInPackage.Add(new Item_Equip(new[] { "51013", "52013", "53013", "54013", "55013", "56013", "54014" }[k % 7], null, null, null));
            }
            scene.panelHonorHut.In();
            EngineHost.RunFrame(0.1f);
            // EquipCli on the first groove, then BtnUpAllCli, starts the forge. Forty frames let
            // it finish.
            scene.panelHonorHut.equipGrooves[0].EquipCli();
            scene.package.BtnUpAllCli();
            EngineHost.RunFrames(40, 0.1f);
            // The first forge's result is found by its id, and its two skill levels are recorded
            // to compare after the second forge.
            Item_Equip first = items.AllEquipsInPackage.Find(e => e != null && e.Id == "51015");
            int[] levels = { first.skillsInEquip[0].Level, first.skillsInEquip[1].Level };

            scene.package.BtnUpAllCli();
            EngineHost.RunFrames(40, 0.1f);
            Item_Equip[] forged = items.AllEquipsInPackage.FindAll(e => e != null).ToArray();
            // After the second forge the bag holds exactly two pieces, and they are separate
            // objects.
            Assert.Equal(2, forged.Length);
            Assert.NotSame(forged[0], forged[1]);
            Assert.Equal(levels, new[] { first.skillsInEquip[0].Level, first.skillsInEquip[1].Level });
        }

        private static StarListItem_forge Item(StarList starList, int colour)
        {
            // Passing true includes inactive entries, so the index matches the colour even while
            // an entry is hidden.
            return starList.GetComponentsInChildren<StarListItem_forge>(true)[colour];
        }

        private static int[] Saved()
        {
            bool found = false;
            return Data.PlayerDataOperate.Create().ReadPlayerData(ref found).stars;
        }
    }
}
