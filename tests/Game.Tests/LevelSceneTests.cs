/*
 * Exercises the Level scene's alchemist hut, honour hall and achievement panel by calling their
 * button handlers on objects built by LevelScreen. Each test checks the live ItemManager and
 * LevelManager state and then the save read back through Saved. LevelScreen starts the world on
 * map 0 and puts SceneLevel and its Package under an inactive root. It wires the package to both
 * huts and lets the local reflective Fill create objects for every empty field before the root is
 * activated. Fill walks public instance fields and turns null arrays into 13 entries. For each
 * empty entry it makes a GameObject, Transform, component or game class, then recurses into the
 * game's own types.
 */
using System;
using System.Reflection;
using Core;
using UI;
using UnityEngine;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    /// <summary>
    /// The level screen's alchemist hut, honour hall and achievements, from their buttons to the save.
    /// </summary>
    public class LevelSceneTests
    {
        [Fact]
        public void TheAlchemistSpendsACrystalToUpgradeTheTappedEquipmentAndSaves()
        {
            // LevelScreen leaves map 0 current, so its Crystals and achievements are the ones the
            // hut uses.
            SceneLevel scene = LevelScreen();
            Map map = Global.Self.LevelManager.CurrMap;
            // One crystal at index 1. The first upgrade spends it, and the second press finds
            // none.
            map.Crystals[1] = 1;
            // No skill data and one star groove of colour 2, at package index 0.
            Global.Self.ItemManager.AllEquipsInPackage.Add(new Item_Equip("51011", null, null, new[] { new Item_Star(2) }));
            scene.panelAlchemistHut.In();
            EngineHost.RunFrame(0.1f);

            // Pressing the package item selects it, and BtnUpCli then acts on that selection.
            Press(scene.package.GetItem(0).transform);
            scene.panelAlchemistHut.alchemistHutOperate.BtnUpCli();
            Item_Equip upgraded = Global.Self.ItemManager.AllEquipsInPackage[0];
            // The id's last digit goes from 1 to 2, and the star groove carries over.
            Assert.Equal("51012", upgraded.Id);
            Assert.Equal(2, upgraded.StarGrooves[0].ColorQuality);
            // The package view is refreshed to show the upgraded object.
            Assert.Same(upgraded, scene.package.GetItem(0).CurrEquip);
            Assert.Equal(0, map.Crystals[1]);
            Assert.Equal(1, map.equipAchievement.AllAchievement[1, 0]);

            // No crystal of the next colour: nothing is spent or changed.
            scene.panelAlchemistHut.alchemistHutOperate.BtnUpCli();
            Assert.Same(upgraded, Global.Self.ItemManager.AllEquipsInPackage[0]);
            // The save is read back: achievement row2[0] holds the value of AllAchievement[1, 0].
            Data.PlayerDataStruct saved = Saved();
            Assert.Equal("51012", saved.allEquipsInPackage[0].id);
            Assert.Equal(0, saved.maps[0].crystals[1]);
            Assert.Equal(1, saved.maps[0].equipAchievement.row2[0]);

            // The new skill of colour 0's row, at either position, leaves a skill at position 1 in place.
            for (int seed = 0; seed < 4; seed++)
            {
                // Seeds 0 to 3 vary the random draws, and skill 1 must keep its level 2 in every
                // case.
                UnityEngine.Random.seed = seed;
                Item_Equip up = ItemManager.GetAUpgradeEquip(new Item_Equip("51011", new[] { 1 }, new[] { 0, 2 }, null));
                Assert.Equal(2, up.skillsInEquip[1].Level);
            }
        }

        [Fact]
        public void TheHonourHallSellsCrystalsForBadgesAndForgesTheSevenPiecesIntoTheirTarget()
        {
            SceneLevel scene = LevelScreen();
            Map map = Global.Self.LevelManager.CurrMap;
            ItemManager items = Global.Self.ItemManager;
            // 30 badges. The two crystal buys of kind 2 cost 25 in all, leaving the 5 checked
            // below.
            map.SetBadges(30);
            // Skill 0 is at level 5 here, and the forged piece is expected to keep that level.
            items.AllEquipsInPackage.Add(new Item_Equip("51013", new[] { 0 }, new[] { 5, 0 }, new[] { new Item_Star(1) }));
            // Six more pieces, which with 51013 make the seven the forge takes.
            foreach (string id in new[] { "52013", "53013", "54013", "55013", "56013", "54014" })
            {
                items.AllEquipsInPackage.Add(new Item_Equip(id, null, null, null));
            }
            // Stars[1] before the forge, which is expected to add one.
            int stars1 = items.Stars[1];
            scene.panelHonorHut.In();
            EngineHost.RunFrame(0.1f);

            scene.panelHonorHut.honorHutCards.BuyCrystalBtnCli(2);
            scene.panelHonorHut.honorHutCards.BuyCrystalBtnCli(2);
            Assert.Equal(5, map.Badges);
            Assert.Equal(1, map.Crystals[2]);

            // Groove 0 is tapped, then BtnUpAllCli is pressed. 40 frames of 0.1 s let the forge
            // finish.
            scene.panelHonorHut.equipGrooves[0].EquipCli();
            scene.package.BtnUpAllCli();
            EngineHost.RunFrames(40, 0.1f);
            Assert.Equal(1, items.GetAllEquipCountInPackage());
            Item_Equip forged = items.AllEquipsInPackage.Find(e => e != null);
            Assert.Equal("51015", forged.Id);
            Assert.Equal(5, forged.skillsInEquip[0].Level);
            Assert.Equal(stars1 + 1, items.Stars[1]);
            // Every forge flag is back to 0 after forging.
            Assert.All(map.EquipsInForge, flag => Assert.Equal(0, flag));
            Assert.Equal(1, map.equipAchievement.AllAchievement[4, 0]);
            Data.PlayerDataStruct saved = Saved();
            Assert.Equal(5, saved.maps[0].badges);
            Assert.Equal(1, saved.maps[0].crystals[2]);
            Assert.Contains(saved.allEquipsInPackage, e => e.id == "51015");
        }

        [Fact]
        public void AForgeIntoABagOfEightySortedFullKeepsThePieceWithNoSlotAndSaves()
        {
            SceneLevel scene = LevelScreen();
            ItemManager items = Global.Self.ItemManager;
            foreach (string id in new[] { "51013", "52013", "53013", "54013", "55013", "56013", "54014" })
            {
                items.AllEquipsInPackage.Add(new Item_Equip(id, null, null, null));
            }
            // 80 more pieces after the seven, so the bag holds 87 before the forge takes seven.
            for (int i = 0; i < 80; i++)
            {
                items.AllEquipsInPackage.Add(new Item_Equip("51011", null, null, null));
            }
            scene.panelHonorHut.In();
            EngineHost.RunFrame(0.1f);
            scene.panelHonorHut.equipGrooves[0].EquipCli();
            scene.package.BtnUpAllCli();
            // Only 14 frames, against the 40 the previous test waits.
            EngineHost.RunFrames(14, 0.1f);

            // Sorted while the forge runs: the 80 left fill every slot, and the piece comes after them.
            scene.package.BtnSortOutCli();
            // The 80 remaining pieces fill indexes 0 to 79, so the forged piece sits at index 80
            // and the save holds 81 entries.
            EngineHost.RunFrames(30, 0.1f);
            Assert.Equal("51015", items.AllEquipsInPackage[80].Id);
            Assert.Equal(81, Saved().allEquipsInPackage.Length);
        }

        [Fact]
        public void AFinishedAchievementGroupPaysItsStarsOnceAndMovesToTheNextGoal()
        {
            SceneLevel scene = LevelScreen();
            foreach (string id in new[] { "51011", "52011", "53011", "54011", "55011", "56011" })
            {
                // The six numbers of map 0's colour-0 pieces, in the id layout of "5", number,
                // map, colour.
                Global.Self.AchievementManager.GainANewEquip(id);
            }
            // The array is kept so the same one can be read after the presses.
            int[] stars = Global.Self.ItemManager.Stars;
            int before = stars[0];
            scene.BtnAchievementCli();
            PanelAchievement panel = scene.panelAchievement;
            // Only button 0 is open, for the finished group.
            Assert.Equal(new[] { true, false, false, false, false }, panel.btnsIsOpen);

            // Pressed twice, yet only one star is paid. The group moves to layer 1 with a goal
            // shown as "1/2".
            panel.Btn0Cli();
            panel.Btn0Cli();
            Assert.Equal(before + 1, stars[0]);
            Assert.Equal(1, Global.Self.LevelManager.CurrMap.equipAchievement.CurrLayer[0]);
            Assert.Equal("1/2", panel.equipsAchievement.sameColors[0].texts[0].text);
            Assert.Equal(1, Saved().maps[0].equipAchievement.layer[0]);

            // The monster tab has no finished group, so every button is closed.
            panel.BtnMonsterCli();
            Assert.Equal(new[] { false, false, false, false, false }, panel.btnsIsOpen);
            panel.BtnBackCli();
            Assert.True(scene.panelLevel.gameObject.activeSelf);
        }

        [Fact]
        public void APieceTakenBackFromTheHallCanBeUpgradedByTheAlchemist()
        {
            // Groove 7 holds 51012 from an earlier visit; taken back, it keeps a skill list, so the upgrade runs.
            SceneLevel scene = LevelScreen();
            // Groove 7's flag is set, with one crystal at index 2 for the upgrade.
            Global.Self.LevelManager.CurrMap.EquipsInForge[7] = 1;
            Global.Self.LevelManager.CurrMap.Crystals[2] = 1;
            scene.panelHonorHut.In();
            EngineHost.RunFrame(0.1f);
            // Groove 7 is tapped twice and Back pressed twice before the alchemist hut opens.
            scene.panelHonorHut.equipGrooves[7].EquipCli();
            scene.panelHonorHut.equipGrooves[7].EquipCli();
            scene.panelHonorHut.BtnBackCli();
            scene.panelHonorHut.BtnBackCli();
            scene.panelAlchemistHut.In();
            EngineHost.RunFrame(0.1f);

            Press(scene.package.GetItem(0).transform);
            scene.panelAlchemistHut.alchemistHutOperate.BtnUpCli();
            Assert.Equal("51013", Saved().allEquipsInPackage[0].id);
        }

        /// <summary>
        /// Reads the save file anew, so the checks see what was written rather than memory. found
        /// is passed by ref for the reader to set.
        /// </summary>
        private static Data.PlayerDataStruct Saved()
        {
            bool found = false;
            return Data.PlayerDataOperate.Create().ReadPlayerData(ref found);
        }

        /// <summary>
        /// The Level scene's objects on map 0 (scenes are not written): the huts, the achievements and the
        /// package, each script's fields given objects; the level panel stays idle.
        /// </summary>
        internal static SceneLevel LevelScreen()
        {
            TestWorld.Started();
            Global.Self.LevelManager.SetCurrMap(0);
            Application.LoadLevel("Level");
            GameObject root = Inactive("SceneLevel");
            SceneLevel scene = root.AddComponent<SceneLevel>();
            // Added before Fill, so Fill leaves this field as it is, because set entries are
            // skipped.
            scene.panelLevel = Add<PanelLevel>(root, "PanelLevel");
            scene.panelLevel.enabled = false;
            Package package = scene.package = Add<Package>(root, "Package");
            // Fill gives each other empty field of SceneLevel its own object under root, including
            // the huts the package is wired to next.
            Fill(scene, root);
            package.panelHonorHut = scene.panelHonorHut;
            package.alchemistHutOperate = scene.panelAlchemistHut.alchemistHutOperate;
            // The EquipItem template sits under its own inactive object, so it never wakes by
            // itself.
            GameObject prefabs = Inactive("prefabs");
            package.equipItemPrafab = Fill(Add<EquipItem>(prefabs, "EquipItem"), prefabs).gameObject;
            // The package is filled after its hut links and template are set, so those are kept.
            Fill(package, package.gameObject);
            // Fill made btns 13 long if the array was null. Each button gets an "icon" Image.
            foreach (GameObject btn in package.btns)
            {
                Add<UnityEngine.UI.Image>(btn, "icon");
            }
            root.SetActive(true);
            EngineHost.RunFrame(0.1f);
            return scene;
        }

        /// <summary>
        /// Gives each empty public object, component or array field (13 long when unset) its own objects, and
        /// fills the game's own scripts and serialized classes so made in turn.
        /// </summary>
        private static T Fill<T>(T script, GameObject host)
        {
            // Only public instance fields are visited.
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // For an array, the element type decides what is created.
                Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                // A null array becomes 13 null entries for the loop below to fill.
                if (field.FieldType.IsArray && field.GetValue(script) == null)
                {
                    field.SetValue(script, Array.CreateInstance(type, 13));
                }
                // A plain field is wrapped in a one-element array so both cases share the loop.
                // Its value is written back through the field, not the wrapper.
                Array array = field.FieldType.IsArray ? (Array)field.GetValue(script) : new[] { field.GetValue(script) };
                for (int i = 0; i < array.Length; i++)
                {
                    // own is true for types from the game's assembly, the one holding SceneLevel.
                    bool own = type.Assembly == typeof(SceneLevel).Assembly;
                    // Skipped are set entries, PanelEquip, game structs, and any type that is
                    // neither a game class, a Component nor a GameObject, such as strings, numbers
                    // and Sprite.
                    if (array.GetValue(i) != null || type == typeof(PanelEquip) || !(own && type.IsClass || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)))
                        continue;
                    // The child is named by field and index, such as btns0. A plain field always
                    // uses index 0.
                    GameObject go = Child(host, field.Name + i);
                    // Transform is checked before the general Component case because a GameObject
                    // already has one. Game classes are built with their parameterless
                    // constructor.
                    object value = type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform
                        : typeof(Component).IsAssignableFrom(type) ? go.AddComponent(type) : Activator.CreateInstance(type);
                    // Game types are filled in turn: a component under its own object, a plain
                    // class under the same host.
                    if (own)
                        Fill(value, value is Component ? ((Component)value).gameObject : host);
                    if (field.FieldType.IsArray)
                        array.SetValue(value, i);
                    else
                        field.SetValue(script, value);
                }
            }
            return script;
        }
    }
}
