using BTool;
using BTool.ButtonEvent;
using Core;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
	/// <summary>
	/// The toolkit the screens and the fight run on (BTool), through the scripts that use it.
	/// </summary>
	public class BToolTests
	{
		[Fact]
		public void FightPauseStopsTheBMonoBehaviours()
		{
			TestWorld.Fresh();
			// canUpdate is a static flag shared by all tests, so each test that needs it sets it
			// after resetting the world.
			BMonoBehaviour.canUpdate = true;
			GameObject go = new GameObject("Cloud");
			// Resources hands back a blank placeholder sprite named "cloud", cached by type and
			// path; there is no art behind it.
			go.AddComponent<SpriteRenderer>().sprite = Resources.Load("Scenery/cloud", typeof(Sprite)) as Sprite;
			Transform cloud = go.AddComponent<Cloud>().transform;
			WarManager war = WarManager.Create(new GameObject("BattleGround").transform);

			war.GamePlay(false);
			EngineHost.RunFrames(5, 0.1f);
			// A new object's local position starts at zero, so x 0 means the cloud did not move
			// during the five paused frames.
			Assert.Equal(0f, cloud.position.x);

			war.GamePlay(true);
			EngineHost.RunFrames(5, 0.1f);
			Assert.True(cloud.position.x < 0f);
		}

		[Fact]
		public void EyeBlinksAgainAndAgainThroughItsTweenEndHandlers()
		{
			TestWorld.Fresh();
			BMonoBehaviour.canUpdate = true;
			Transform eye = new GameObject("Eye").AddComponent<Eye>().transform;

			// Blink closes over 0.1 s, CloseEnd opens over 0.1 s, OpenEnd sets the next blink 0.5 to 3 s on.
			int blinks = 0;
			bool closed = false;
			// 200 frames of 0.05 s give 10 s of game time. The 0.11 and 0.99 thresholds allow for
			// frames that do not land exactly on a tween's end.
			for (int i = 0; i < 200; i++)
			{
				EngineHost.RunFrame(0.05f);
				if (!closed && eye.localScale.y < 0.11f)
				{
					// The closed flag makes sure one closing is counted once, however many frames
					// the eye stays shut.
					closed = true;
					blinks++;
				}
				else if (closed && eye.localScale.y > 0.99f)
				{
					closed = false;
				}
			}
			Assert.True(blinks >= 2, "blinks: " + blinks);
		}

		[Fact]
		public void SetWithoutTimeStopsTheRunningTweenAndItsEndHandler()
		{
			TestWorld.Fresh();
			Transform item = new GameObject("Item").transform;
			int ends = 0;
			item.Scale(new Vector3(2, 2, 2), 0.2f, () => ends++);
			// Half of the 0.2 s tween has run, so it is still going when the scale is set directly
			// below.
			EngineHost.RunFrame(0.1f);

			// With no duration the scale is set at once. The asserts check that five more frames
			// neither move it nor call the end handler.
			BTools.Scale(item, Vector3.zero);
			EngineHost.RunFrames(5, 0.1f);

			Assert.Equal(Vector3.zero, item.localScale);
			Assert.Equal(0, ends);
		}

		[Fact]
		public void RefusedStarTapsInARowShakeTheItemBackIntoPlace()
		{
			TestWorld.Started();
			GameObject go = new GameObject("StarListItem_forge");
			go.transform.localPosition = new Vector3(10, 20, 0);
			StarListItem_forge item = go.AddComponent<StarListItem_forge>();

			// The lowest colour can't be broken down: each tap is refused with a shake.
			for (int i = 0; i < 3; i++)
			{
				item.BtnLCli();
				// Each tap comes 0.1 s after the last, so a new shake can start while the previous
				// one is still running.
				EngineHost.RunFrame(0.1f);
			}
			// The extra 0.5 s lets the last shake finish before the position is checked.
			EngineHost.RunFrames(5, 0.1f);

			Assert.Equal(new Vector3(10, 20, 0), go.transform.localPosition);
		}

		[Fact]
		public void AlphaFadesEveryColourUnderTheTransformInactiveOnesToo()
		{
			TestWorld.Fresh();
			GameObject item = new GameObject("Item");
			SpriteRenderer sprite = item.AddComponent<SpriteRenderer>();
			GameObject child = new GameObject("icon");
			child.transform.SetParent(item.transform);
			Image image = child.AddComponent<Image>();
			GameObject child2 = new GameObject("text");
			child2.transform.SetParent(child.transform);
			Text text = child2.AddComponent<Text>();
			// The whole tree is inactive before the fade starts, yet every colour under it must
			// still change.
			item.SetActive(false);

			int ends = 0;
			item.transform.Alpha(0f, 0.4f, () => ends++);
			EngineHost.RunFrames(2, 0.1f);
			// The colours start at white with alpha 1. Halfway through the 0.4 s fade, after 0.2
			// s, alpha is 0.5, to three decimals.
			Assert.Equal(0.5f, image.color.a, 3);
			EngineHost.RunFrames(2, 0.1f);

			Assert.Equal(0f, sprite.color.a);
			Assert.Equal(0f, image.color.a);
			Assert.Equal(0f, text.color.a);
			Assert.Equal(1, ends);
		}

		[Fact]
		public void PressingABagSlotReachesItsHandlerWithTheSlotIndex()
		{
			TestWorld.Fresh();
			Package package = NewPackage();

			ButtonListener slot7 = package.equipBtns[7].GetComponent<ButtonListener>();
			slot7.OnPointerDown(new PointerEventData());
			Assert.False(package.equipBtns[7].outline.enabled);
			slot7.OnPointerUp(new PointerEventData());
			// The outline turns on at the release, not at the press.
			Assert.True(package.equipBtns[7].outline.enabled);
			Assert.False(package.equipBtns[3].outline.enabled);

			package.equipBtns[3].GetComponent<ButtonListener>().OnPointerUp(new PointerEventData());
			// Releasing another slot moves the outline there and clears slot 7, so only one slot
			// is marked at a time.
			Assert.True(package.equipBtns[3].outline.enabled);
			Assert.False(package.equipBtns[7].outline.enabled);
		}

		[Fact]
		public void DraggingTheBagTurnsItsPageAndMarksThePageDot()
		{
			TestWorld.Fresh();
			Package package = NewPackage();
			Transform scroll = package.bScroll.transform;

			// Pages are 600 apart: a drag of 400 to the left, then the release, settles on page 2.
			Vector3 pointer = new Vector3(600, 300, 0);
			// The pressed frames report x from 600 down to 200. The release is then reported at
			// 160.
			for (int i = 0; i < 11; i++)
			{
				EngineHost.SetMouse(true, pointer);
				EngineHost.RunFrame(0.05f);
				pointer.x -= 40;
			}
			EngineHost.SetMouse(false, pointer);
			EngineHost.RunFrames(30, 0.05f);

			// Precision 0 rounds to whole units, so the settled position need not be exact.
			Assert.Equal(-600f, scroll.localPosition.x, 0);
			Assert.Equal(Vector3.one, package.points[1].localScale);
			Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), package.points[0].localScale);
		}

		[Fact]
		public void ShareButtonWritesTheScreenCapture()
		{
			// Fresh returns the save folder, which is where the capture file is expected.
			string save = TestWorld.Fresh();
			GameObject share = new GameObject("BtnShare");
			share.transform.SetParent(new GameObject("Panel").transform);
			share.AddComponent<BtnShare>();
			EngineHost.RunFrame(0.1f);

			share.GetComponent<ButtonListener>().OnPointerDown(new PointerEventData());
			share.GetComponent<ButtonListener>().OnPointerUp(new PointerEventData());
			EngineHost.RunFrame(0.1f);

			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(save, "CutScreenImg.jpg")));
		}

		[Fact]
		public void FlyingEffectPlaysInALoopUntilItLeavesTheScreen()
		{
			TestWorld.Fresh();
			BMonoBehaviour.canUpdate = true;
			GameObject go = new GameObject("Feibiao");
			EffectPlayer player = go.AddComponent<EffectPlayer>();
			EffectFly fly = go.AddComponent<EffectFly>();
			player.loop = false;

			// Flies right at 5 units a second and is switched off 1 unit past the right edge (about 8.9).
			fly.SetInfo(null, 5f, null);
			// At 5 units a second, 15 frames of 0.1 s cover 7.5 units, still short of the edge at
			// about 8.9. Ten more frames take it to 12.5, past the edge.
			EngineHost.RunFrames(15, 0.1f);
			Assert.True(player.IsPlaying);
			EngineHost.RunFrames(10, 0.1f);

			Assert.False(player.IsPlaying);
			Assert.False(go.activeSelf);
		}

		[Fact]
		public void PopupWindowsOpenOncePerPrefabHideAndGoOut()
		{
			TestWorld.Fresh();
			GameObject prefab = new GameObject("DialogExit");
			prefab.AddComponent<Window>();
			prefab.AddComponent<DialogExit>();
			int outs = 0;

			Window window = PopupManager.Self.Popup(prefab, new Vector3(0, 10, 0));
			window.SetStartOutEvent(() => outs++);
			Assert.Equal(new Vector3(0, 10, 0), window.transform.localPosition);
			PopupManager.Self.ShowAll(false);
			Assert.False(window.gameObject.activeSelf);
			// BtnShare hides the popups for the capture and pops the pause panel up again.
			Assert.Same(window, PopupManager.Self.Popup(prefab, Vector3.zero));
			Assert.True(window.gameObject.activeSelf);

			window.GetComponent<DialogExit>().BtnLeftCli();
			Assert.Equal(1, outs);
			EngineHost.RunFrames(3, 0.1f);
			// Three frames let the window go out. A destroyed engine object then compares equal to
			// null.
			Assert.True(window == null);

			// A mask that closes: releasing a press on it sends the window out.
			Window again = PopupManager.Self.Popup(prefab, Vector3.zero, true, true);
			Assert.NotSame(window, again);
			again.transform.FindChild("Mask").GetComponent<ButtonListener>().OnPointerUp(new PointerEventData());
			EngineHost.RunFrames(3, 0.1f);
			Assert.True(again == null);

			// This window is opened with its last argument false, and UnPopup removes it at once,
			// without running any frames.
			Window waiting = PopupManager.Self.Popup(prefab, Vector3.zero, true, false);
			PopupManager.Self.UnPopup(prefab);
			Assert.True(waiting == null);
		}

		[Fact]
		public void MusicPlaysOneTrackPausesAndResumesAcrossScenes()
		{
			TestWorld.Fresh();
			SoundManager.Self.PlayWarMusic();
			AudioSource music = GameObject.Find("BPlayerManager").GetComponent<AudioSource>();
			// Resources caches the AudioClip placeholder per type and path, so this load returns
			// the very clip the music source holds.
			Assert.Same(Resources.Load("Sounds/8102", typeof(AudioClip)), music.clip);
			Assert.True(music.loop);

			SoundManager.Self.PauseMusic();
			Assert.False(music.isPlaying);
			Application.LoadLevel("Level");
			// The same source is checked after LoadLevel, so it has to survive the scene change.
			SoundManager.Self.ResumeMusic();
			Assert.True(music.isPlaying);

			// The win track plays once; a track that has ended is not resumed.
			SoundManager.Self.PlayWinMusic();
			EngineHost.RunFrames(15, 0.1f);
			Assert.False(music.isPlaying);
			SoundManager.Self.ResumeMusic();
			Assert.False(music.isPlaying);
		}

		/// <summary>
		/// The map strip's bounds (PanelMapScroll: min -1534.5, max -280, 100 of elastic margin, 0.2 back).
		/// </summary>
		[Theory]
		[InlineData(-500f, 30f, true, -470f)]
		[InlineData(-300f, 500f, true, -180f)]
		[InlineData(-1500f, -500f, true, -1634.5f)]
		[InlineData(-200f, 0f, false, -216f)]
		[InlineData(-1600f, -10f, false, -1594.9f)]
		public void MapStripFollowsTheDragWithinItsElasticMarginAndSpringsBack(float pos, float delta, bool touching, float expected)
		{
			EngineHost.Reset();
			// Traces: while touching, -300 + 500 = 200 is held at max + margin = -180. Released at
			// -200, the overshoot past -280 is 80, and 0.2 of it gives -216. Released at -1610,
			// the overshoot below -1534.5 is 75.5, and 0.2 of it, 15.1, gives -1594.9.
			Assert.Equal(expected, BScroll.ScrollUpdate(pos, delta, -1534.5f, -280f, 100f, touching, 0.2f), 3);
		}

		[Theory]
		[InlineData(2f, 213f, 10f, 799f)]
		[InlineData(-445f, 0.45f, -329.5f, 1f)]
		public void LineRunsThroughBothPoints(float x1, float y1, float x2, float y2)
		{
			EngineHost.Reset();
			BMath.KB kb = BMath.GetKB(x1, y1, x2, y2);
			// Precision 3 compares to three decimal places, which allows for float rounding in the
			// returned fields.
			Assert.Equal(y1, kb.k * x1 + kb.b, 3);
			Assert.Equal(y2, kb.k * x2 + kb.b, 3);
		}

		/// <summary>
		/// The bag as its scene holds it: two pages, their dots, its two buttons and the slot prefab.
		/// </summary>
		private static Package NewPackage()
		{
			// The root starts inactive so that Package wakes only after its fields are filled in
			// below.
			GameObject root = Inactive("Package");
			Package package = root.AddComponent<Package>();
			for (int i = 0; i < package.btns.Length; i++)
			{
				package.btns[i] = new GameObject("Btn" + i);
				Add<Image>(package.btns[i], "icon");
			}
			package.points = new Transform[] { Child(root, "point0").transform, Child(root, "point1").transform };
			package.bScroll = new GameObject("Scroll").AddComponent<BScroll>();
			package.bScroll.pageCount = 2;
			package.equipItemPrafab = EquipItemTemplate();
			// Activating the root now wakes the tree, so the scripts start with pages, dots and
			// the slot prefab already in place.
			root.SetActive(true);
			return package;
		}
	}
}
