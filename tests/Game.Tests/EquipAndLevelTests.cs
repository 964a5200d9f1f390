/*
 * Drives UI scripts on hand-built scene objects. One test wears a weapon from the package on the
 * equipment panel and checks the hero, the panel texts, the capacity and the save. The other
 * presses level 1's button, runs the war until the game is over, and follows the confirm button
 * back to the level screen. LevelScreen and WarScene build each root inactive, attach the scripts
 * with TestWorld's helpers, and activate the root only after every field is set, so Awake runs on
 * complete objects. EngineHost.RunFrame and RunFrames advance time in fixed steps between presses
 * and checks.
 */
using BTool;
using Core;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestWorld;
using Random = UnityEngine.Random;

namespace Game.Tests
{
	/// <summary>
	/// Wearing equipment on the equipment panel, and the way from the level screen into a fight and back,
	/// on scene objects built by hand as the scenes would hold them (scenes are not written).
	/// </summary>
	public class EquipAndLevelTests
	{
		[Fact]
		public void A_weapon_worn_from_the_package_changes_the_hero_its_skills_the_capacity_and_the_save()
		{
			TestWorld.Started();
			Application.LoadLevel("Main");
			GameObject root = Inactive("SceneMain");
			SceneMain main = Fill(root.AddComponent<SceneMain>());
			// Each hero actor gets an ActorConfig whose walk animation is named "walk".
			foreach (SkeletonAnimation actor in main.actors)
			{
				actor.gameObject.AddComponent<ActorConfig>().walk = "walk";
			}
			// The panel and its parts are linked both ways, with heroInfo and package pointing
			// back at the panel.
			PanelEquip panel = main.panelEquip = Part<PanelEquip>(root);
			panel.heroInfo = Part<HeroInfo>(root);
			panel.heroInfo.panelEquip = panel;
			panel.equipInfo = Part<EquipInfo>(root);
			panel.skillInfo = Part<SkillInfo>(root);
			panel.sellEquip = Part<SellEquip>(root);
			Package package = panel.package = Child(root, "Package").AddComponent<Package>();
			package.panelEquip = panel;
			package.equipItemPrafab = Template<EquipItem>().gameObject;
			foreach (GameObject btn in Fill(package).btns)
			{
				Child(btn, "icon").AddComponent<Image>();
			}
			// Activating the root only now means Awake runs with every field set. The frame that
			// follows lets Start run.
			root.SetActive(true);
			EngineHost.RunFrame(0.1f);

			Hero assasin = Global.Self.assasin;
			Item_Equip oldDagger = assasin.currWeapon;
			// Its skill 0 (Zaoji, the hero's skill 1) at level 3.
			Item_Equip dagger = new Item_Equip("55513", new[] { 0 }, new[] { 3, 0 }, null);
			// The slot returned is where the dagger went, and it is pressed below.
			int slot = Global.Self.ItemManager.PutEquipInPackageAtFirstNullIndex(dagger);
			panel.Init();
			panel.In();
			EngineHost.RunFrames(5, 0.1f);
			// The capacity shown before the change is the base for the difference checked later.
			float capacity = float.Parse(panel.atkText.text);

			Press(package.GetItem(slot).transform);
			Assert.Equal("40<color=#00ff00>+0</color>", panel.equipInfo.infoBottom.text1.text);
			// Bt3Cli acts on the pressed item. Fifteen frames let the swap and the panel refresh
			// finish.
			panel.equipInfo.Bt3Cli();
			EngineHost.RunFrames(15, 0.1f);

			Assert.Same(assasin, panel.currHero);
			Assert.Same(dagger, assasin.currWeapon);
			// The old weapon takes over the dagger's package slot.
			Assert.Same(oldDagger, package.GetItem(slot).CurrEquip);
			Assert.False(package.isChangeEquip);
			Assert.Equal("40", panel.heroInfo.text1.text);
			// Atk x 10 + Atk x Crit x 0.1: 40 and 9% against 20 and 5%.
			Assert.Equal(capacity + 436 - 210, float.Parse(panel.atkText.text));
			Assert.Same(dagger.skillsInEquip[0], assasin.GetSkill(1));
			Assert.Equal(Resources.Load("UI/1015", typeof(Sprite)).name, panel.heroInfo.btnSkill2.bg.sprite.name);
			bool found = false;
			// Reading the file back shows the change was saved and not only held in memory. found
			// is passed by ref for the reader to set.
			Data.PlayerDataStruct saved = Data.PlayerDataOperate.Create().ReadPlayerData(ref found);
			Assert.Equal("55513", saved.onActorsBody.assasin.weapon.id);
			Assert.Equal(3, saved.onActorsBody.assasin.weapon.skillLevels[0]);
			Assert.Equal(oldDagger.Id, saved.allEquipsInPackage[slot].id);

			// Showing the hero already shown moves nobody and leaves the bag to be pressed.
			panel.ChangeHeroPosTo(assasin);
			EngineHost.RunFrames(5, 0.1f);
			Press(package.GetItem(slot).transform);
			// The slot now holds the old weapon, so the info text starts with its attack of 20.
			Assert.StartsWith("20", panel.equipInfo.infoBottom.text1.text);
		}

		[Fact]
		public void Level_1_started_from_its_button_is_won_in_the_war_scene_and_the_result_leads_back_to_level_2()
		{
			TestWorld.Started();
			// A fixed seed makes the fight's random draws repeat from run to run.
			Random.seed = 7;
			// Pressing level 1's button loads the War scene by name. WarScene then builds that
			// scene's objects.
			Press(LevelScreen().FindChild("BtnLevel_0"));
			Assert.Equal("War", Application.loadedLevelName);
			SceneWar scene = WarScene();
			EngineHost.RunFrames(40, 0.05f);
			// Pause clears BMonoBehaviour.canUpdate, and the dialog's play button sets it again.
			scene.BtnPauseCli();
			Assert.False(BMonoBehaviour.canUpdate);
			GameObject.Find("DialogPause(Clone)").GetComponent<DialogPause>().BtPlayCli();
			Assert.True(BMonoBehaviour.canUpdate);
			PanelGameOver gameOver = scene.panelGameOver;
			// Up to 40000 frames of 0.05 s, 2000 s of game time, for the fight to end.
			for (int i = 0; i < 40000 && !scene.warManager.hasGameOver; i++)
			{
				EngineHost.RunFrame(0.05f);
			}
			// 300 more frames let the game-over panel show its results.
			EngineHost.RunFrames(300, 0.05f);
			WarManager.WarGain gain = WarManager.self.CurrWarGain;
			Assert.True(gameOver.titleWin.enabled);
			Assert.True(gain.golds > 0);
			Assert.Equal("+ " + gain.golds, gameOver.textGold.text);
			Assert.Equal("+ 1", gameOver.textStar.text);
			// The first equipment among the gains. Its scroll item's name ends with that same
			// index.
			int e = gain.items.FindIndex(item => item is Item_Equip);
			Assert.Same(gain.items[e], gameOver.bScroll.transform.FindChild("EquipItem(Clone)_" + e).GetComponent<EquipItem>().CurrEquip);

			// Confirming loads the Level scene, and LevelScreen rebuilds it so the new state can
			// be read.
			gameOver.BtnConfirmCli();
			Assert.Equal("Level", Application.loadedLevelName);
			Transform levels = LevelScreen();
			Assert.Equal(1, levels.FindChild("BtnLevel_0").GetComponent<BtnLevel>().StarCount);
			Assert.True(levels.FindChild("BtnLevel_1").GetComponent<BtnLevel>().IsOpen);
		}

		/// <summary>
		/// The Level scene's level panel and map scroll, started.
		/// </summary>
		private static Transform LevelScreen()
		{
			Application.LoadLevel("Level");
			// A SceneryManager object exists before the panel wakes.
			new GameObject("SceneryManager").AddComponent<SceneryManager>();
			GameObject root = Inactive("PanelLevel");
			BtnLevel btnLevel = Template<BtnLevel>();
			btnLevel.gameObject.AddComponent<Image>();
			btnLevel.gameObject.AddComponent<FitScreen>();
			// Fill returns its script, so the prefab field is set on the filled panel.
			Fill(root.AddComponent<PanelLevel>()).btnLevelPrefab = btnLevel.gameObject;
			Fill(root.AddComponent<PanelMapScroll>()).btnMapItemPrefab = Template<BtnMapItem>().gameObject;
			root.SetActive(true);
			EngineHost.RunFrame(0.1f);
			return root.transform;
		}

		/// <summary>
		/// The War scene's objects that SceneWar joins to the fight, awake.
		/// </summary>
		internal static SceneWar WarScene()
		{
			// The root stays inactive until every field is set, so SceneWar's Awake sees them all.
			GameObject root = Inactive("SceneWar");
			SceneWar scene = root.AddComponent<SceneWar>();
			scene.panelPausePrefab = Template<DialogPause>().gameObject;
			// The pause prefab also gets a Window component.
			scene.panelPausePrefab.AddComponent<Window>();
			Fill(scene);
			Child(scene.btChangePos.gameObject, "icon");
			scene.btChangePos.gameObject.AddComponent<Image>();
			scene.bigStateHero = Part<BigState_Hero>(root);
			BigState_Enemy bigStateEnemy = scene.bigStateEnemy = Part<BigState_Enemy>(root);
			// Each enemy-state icon gets a "text" child holding a Text.
			foreach (Image icon in bigStateEnemy.icons)
			{
				Add<Text>(icon.gameObject, "text");
			}
			Add<Text>(bigStateEnemy.scoreIcon, "text");
			GameObject head = Child(root, "EnemyStateHead");
			head.AddComponent<SkeletonAnimation>();
			head.AddComponent<MeshRenderer>();
			scene.enemyStateHead = head.AddComponent<EnemyStateHead>();
			scene.skillBtns = Add<SkillBtns>(root, "SkillBtns");
			// Four skill buttons are set up before Fill runs on the SkillBtns.
			scene.skillBtns.btns = new SkillBtns.Btn[4];
			foreach (SkillBtns.Btn btn in Fill(scene.skillBtns).btns)
			{
				btn.btn.gameObject.AddComponent<Image>();
			}
			PanelGameOver gameOver = scene.panelGameOver = Add<PanelGameOver>(root, "PanelGameOver");
			gameOver.equipPrefab = Template<EquipItem>().gameObject;
			gameOver.crystalPrefab = Template<CrystalItem>().gameObject;
			Fill(gameOver);
			Add<ItemFlyParent>(root, "ItemFlyParent").floorY = Child(root, "floor").transform;
			// Activation runs Awake. The caller runs the frames in which Start and the fight
			// happen.
			root.SetActive(true);
			return scene;
		}
	}
}
