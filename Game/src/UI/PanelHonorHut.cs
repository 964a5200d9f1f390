/*
 * Runs the forge panel for the current map. The panel has thirteen slots. Slots 0–6 combine into a
 * target piece of equipment, and slots 7–12 combine into a count of stars; both recipes are read
 * from two forge-config cells. In has to run first: it builds the slot requirements and the target
 * piece, then switches the package into forge mode. Each PutInEquip call moves a piece from the
 * package into its slot, sets that slot's EquipsInForge flag and saves. When every flag in one
 * group is set, the package is locked and a shake-and-scale animation plays; its callbacks empty
 * that group, grant the reward and unlock the package.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core;
using BTool;
using UI;

namespace UI
{
	public class PanelHonorHut : MonoBehaviour
	{
		public UnityEngine.UI.Image badgeCountIcon;
		public UnityEngine.UI.Text badgeCountText;
		public HonorHutCards honorHutCards;
		/// <summary>
		/// Grooves 0–6 belong to the left recipe and 7–12 to the right one. InitEquipIds fills the
		/// grooves by index from the 13-entry equipIds array, so there can be no more than
		/// thirteen.
		/// </summary>
		public EquipGroove[] equipGrooves;
		public EquipItem targetEquip;
		public Transform star;
		public UnityEngine.UI.Text targetStarCountText;
		public EffectPlayer effectPlayer;
		private string targetEquipId;
		private int targetStarCount;
		/// <summary>
		/// Awake gives entry i the sprite at CrystalIcons[i + 1], and RefreshCrystal shows
		/// Crystals[i + 1] in it. So crystal tiers 1–4 map onto entries 0–3.
		/// </summary>
		public CrystalItemText[] items = new CrystalItemText[4];

		/// <summary>
		/// 13个装备的ID
		/// </summary>
		private string[] equipIds = new string[13];

		/// <summary>
		/// 开始铸造动画之后，是否可以去除背包装备
		/// </summary>
		internal bool canPutBackToPackage = true;

		public GameObject dialogEquipInfoPrefab;

		void Awake ()
		{
			for (int i = 0; i < items.Length; i++) {
				items [i].bg.sprite = (Sprite)Resources.Load (UISpritePath.CrystalIcons [i + 1], typeof(Sprite));
			}
		}

		void Start ()
		{
			transform.localPosition = Vector3.zero;
			honorHutCards.gameObject.SetActive (true);
			// The panel opens on the cards view. The package only appears through OpenPackage.
			SceneLevel.self.package.gameObject.SetActive (false);
		}

		void Update ()
		{
			// Escape goes through the same two-step back logic as the back button.
			if (Input.GetKeyUp (KeyCode.Escape)) {
				BtnBackCli ();
			}
		}

		internal void In ()
        {
            // Unlocks the package before it is rebuilt, so a lock left by an earlier forge
            // animation does not carry over.
            SceneLevel.self.package.Lock(false);
			gameObject.SetActive (true);
			SceneLevel.self.package.gameObject.SetActive (false);
            SceneLevel.self.package.Init();
            InitEquipIds();
            badgeCountIcon.sprite = (Sprite)Resources.Load (UISpritePath.MapIcons.badgeIcons[Global.Self.LevelManager.CurrMapIndex], typeof(Sprite));
			honorHutCards.Refresh ();
			RefreshBadgeCount ();
			RefreshCrystal ();
			// Forge mode is set last, after the slots, badge and crystals have been refreshed for
			// this map.
			SceneLevel.self.package.state = Package.State.Forge;
		}

		internal void RefreshCrystal ()
		{
			// Every entry starts out visible. When entry 0 is empty it is never touched again
			// below, so it keeps this visible state.
			for (int i = 0; i < 4; i++) {
				items [i].gameObject.SetActive (true);
			}
			// Entries are walked from the highest tier down, so an empty entry can copy the
			// visibility already decided for the entry above it. For counts 5,0,2,0: entry 3 is
			// hidden, entry 2 is shown, entry 1 copies shown, and entry 0 is shown.
			for (int i = 3; i >= 0 ; i--) {
				items [i].SetContent (UISpritePath.MapIcons.icons[Global.Self.LevelManager.CurrMapIndex], Global.Self.LevelManager.CurrMap.Crystals[i+1]);
				if (Global.Self.LevelManager.CurrMap.Crystals [i + 1] == 0) {	//当前的为空，则显示下一项
					if (i > 0) {
						//下一个为空，则不显示
						if (i == 3) {
							items [i].gameObject.SetActive (false);
						} else {	//显示和下一个相同的显示状态
							items [i].gameObject.SetActive (items [i+1].gameObject.activeSelf);
						}
					}
				} else {
					items [i].gameObject.SetActive (true);
				}
			}
		}

		internal void HideCrystal ()
		{
			for (int i = 3; i >= 0 ; i--) {
				items [i].gameObject.SetActive (false);
			}
		}

		private void InitEquipIds ()
        {
            // Reads row CurrMapIndex + 1, column 1, shaped as "ids|target". A cell
            // "a/b/c/d/e/f/g|t" gives equipIds[0..6] = a..g and target t.
            string[] leftEquips = Global.Self.ItemManager.ForgeConfig.GetDataByIndex(Global.Self.LevelManager.CurrMapIndex + 1, 1).Split('|');
            string[] leftEquipIds = leftEquips[0].Split('/');
            for (int i = 0; i < 7; i++)
            {
                equipIds[i] = leftEquipIds[i];
            }
            targetEquipId = leftEquips[1];
            // Column 2 has the same shape, but holds six ids and then a star count that int.Parse
            // must be able to read.
            string[] rightEquips = Global.Self.ItemManager.ForgeConfig.GetDataByIndex(Global.Self.LevelManager.CurrMapIndex + 1, 2).Split('|');
            string[] rightEquipIds = rightEquips[0].Split('/');
            for (int i = 7; i < 13; i++)
            {
                equipIds[i] = rightEquipIds[i - 7];
            }
            targetStarCount = int.Parse(rightEquips[1]);
            for (int i = 0; i < equipGrooves.Length; i++)
            {
                // No skill positions, as a drop without skills has: the piece may go back to the bag.
                Item_Equip equip = new Item_Equip(equipIds[i], new int[0], null, null);
                equipGrooves[i].SetNeedEquip(i, equip);
            }
            // The target is built without skills. PutInEquip assigns its two skill levels just
            // before the forge animation starts.
            Item_Equip targetEquipObj = new Item_Equip(targetEquipId, null, null, null);
            targetEquip.SetContent(targetEquipObj);

            targetStarCountText.text = "" + targetStarCount;
        }

		internal void Out ()
        {
			// Only this panel and the package are hidden. The cards' active state is left as it
			// is.
			if (gameObject.activeInHierarchy) {
                gameObject.SetActive(false);
			}
			if (SceneLevel.self.package.gameObject.activeInHierarchy) {
				SceneLevel.self.package.gameObject.SetActive (false);
			}
		}

		public void OpenPackage ()
		{
			if (honorHutCards.gameObject.activeInHierarchy) {
				honorHutCards.gameObject.SetActive (false);
			}
			if (!SceneLevel.self.package.gameObject.activeInHierarchy) {
				SceneLevel.self.package.gameObject.SetActive (true);
				// The forge availability is recomputed only when the package is actually opened
				// from a hidden state.
				SceneLevel.self.package.RefreshCanForge ();
			}
		}

		public void BtnBackCli ()
        {
			// When the package view is showing, back returns to the cards. Only from the cards
			// view does it leave for the level panel.
			if (!honorHutCards.gameObject.activeInHierarchy) {
             	honorHutCards.gameObject.SetActive(true);
				SceneLevel.self.package.gameObject.SetActive(false);
				RefreshCrystal ();
			} else {
               Out ();
				SceneLevel.self.panelLevel.In();
			}
			Core.SoundManager.Self.CloseWindow_BtnBack ();
		}
        /// <summary>
        /// 从一件装备中，退回所有的星星
        /// 逐次返还每一颗，播音效。
        /// </summary>
        /// <param name="equip">Equip.</param>
        IEnumerator GiveBackStars(Item_Equip equip)
        {
            // Each occupied star groove adds one star to Stars at its ColorQuality index, 0.3
            // seconds apart. With two stars, returning takes about 0.6 seconds.
            for (int i = 0; i < equip.StarGrooves.Length; i++)
            {
                if (equip.StarGrooves[i] != null)
                {
                    RemindFly.ShowNewRemind(RemindFly.RemindFlyType.Star, equip.StarGrooves[i].ColorQuality, "+1");
                    Global.Self.ItemManager.Stars[equip.StarGrooves[i].ColorQuality]++;
                    Core.SoundManager.Self.StarInlay_StarUpgrade_EquipUpgrade();
                    yield return new WaitForSeconds(0.3f);
                }
            }
            // The grooves are reset only after the loop, so the equipment still holds its stars
            // during the waits.
            equip.InitStarGrooves();
            StopCoroutine("GiveBackStars");
        }

		/// <summary>
		/// Whatever was already in the target groove is captured before the groove shows the new
		/// equipment, so it can still be sent back to the package below.
		/// </summary>
		internal void PutInEquip (Item_Equip equip)
        {
            Item_Equip recycleEquip = equip.targetForgeGroove.equipItem.CurrEquip;
			if (equip.HasStar) {	//包含了星星
                // Run by the scene, so leaving the hall does not stop the stars coming back.
                SceneLevel.self.StartCoroutine(GiveBackStars(equip));
            }
            
            equip.targetForgeGroove.equipItem.ContentChangeToNewEquip(equip);

			// IsLeftFull and IsRightFull read these per-slot flags, not the grooves' contents.
			Global.Self.LevelManager.CurrMap.EquipsInForge [equip.targetForgeGroove.index] = 1;
            int equipIndex = 0;
            // Matches by reference, so its own package entry is the one cleared.
            for (int i = 0, iMax = Global.Self.ItemManager.AllEquipsInPackage.Count; i < iMax; i++)
            {
                Item_Equip packageEquip = Global.Self.ItemManager.AllEquipsInPackage[i];
                if (packageEquip == equip)
                {
                    equipIndex = i;
                    break;
                }
            }

			//将装备从背包移除
			if (equip.indexInTable < SceneLevel.self.package.tableCount)
            {
                SceneLevel.self.package.equipBtns [equip.indexInTable].SetContent(null);
            }

			//如果该位置原本有装备，
			if (recycleEquip != null)
            {
				//将物品扔到背包中
				Global.Self.ItemManager.PutEquipInPackageAtFirstNullIndex(recycleEquip);
				Global.Self.ItemManager.AllEquipsInPackage [equipIndex] = null;
				SceneLevel.self.package.RefreshCanForge();
			} else {
				Global.Self.ItemManager.AllEquipsInPackage [equipIndex] = null;
			}
            SceneLevel.self.package.RefreshTextForForge();
            Global.Self.SavePlayerData();

            // Both groups are checked. If one placement leaves both full, both animations start.
            bool isLeftFull = IsLeftFull();
			bool isRightFull = IsRightFull ();
			if (isLeftFull)
            {
				// Stays false until the animation callback sets it back to true.
				canPutBackToPackage = false;
				//创造动画
				//初始化獠牙技能
                int[] level = new int[2];
                // The new skill levels come from the piece in groove 0. A skill it lacks stays at
                // level 0.
                if (equipGrooves[0].equipItem.CurrEquip.HasSkill(0))
                {
                    level[0] = equipGrooves[0].equipItem.CurrEquip.skillsInEquip [0].Level;
				}
                if (equipGrooves[0].equipItem.CurrEquip.HasSkill(1))
                {
                    level[1] = equipGrooves[0].equipItem.CurrEquip.skillsInEquip[1].Level;
                }
                //进阶
                for (int i = 0; i < level.Length; i++)
                {
                    if (level[i] <= 2)
                    {
                        int percent = int.Parse(Global.Self.ItemManager.SkillEvolution.GetDataByIndex(9, 4));
                        if (UnityEngine.Random.Range(0, 100) < percent)
                        {
                            level[i] += 1;
                        }
                    }
                    else if (level[i] == 3)
                    {
                        int percent = int.Parse(Global.Self.ItemManager.SkillEvolution.GetDataByIndex(9, 5));
                        if (UnityEngine.Random.Range(0, 100) < percent)
                        {
                            level[i] += 1;
                        }
                    }
                    else if (level[i] == 4)
                    {
                        int percent = int.Parse(Global.Self.ItemManager.SkillEvolution.GetDataByIndex(9, 6));
                        if (UnityEngine.Random.Range(0, 100) < percent)
                        {
                            level[i] += 1;
                        }
                    }
                }
                // The levels are set before the animation, so the piece that goes into the package
                // carries them.
                targetEquip.CurrEquip.SetSkills(new int[] { 0, 1 }, level);
                CreateForgeEquipAnimStart();
            } 
			if (isRightFull) {
				canPutBackToPackage = false;
				CreateForgeStarAnimStart ();
			}
            Core.SoundManager.Self.StarUnload_StarDowngrade();
        }

		private void CreateForgeEquipAnimStart ()
        {
            SceneLevel.self.package.Lock(true);
            float shakeCD = 1f;
            for (int i = 0; i < 7; i++)
            {
                // Scale is reset to one before growing to 1.1 over the same second the target
                // shakes. A repeat forge therefore starts from normal size.
                BTools.Scale(equipGrooves[i].equipItem.transform, Vector3.one);
                BTools.Scale(equipGrooves[i].equipItem.transform, new Vector3(1.1f, 1.1f, 1.1f), shakeCD);
            }

			// When the shake finishes, the chain continues in TargetEquipAnimStart.
			BTools.Shake (targetEquip.transform, 3, shakeCD, TargetEquipAnimStart);

            //放星星/装备进锅炉的音效
            Core.SoundManager.Self.GainItem_CraftedItem_GetAchievementStar();
        }

		private void TargetEquipAnimStart ()
        {
            CancelInvoke("TargetEquipAnimStart");
            // The effect player is reparented beside the target, since TargetStarAnimStart may
            // have moved it under the star.
            effectPlayer.transform.SetParent(targetEquip.transform.parent);
			effectPlayer.transform.localPosition = new Vector3(21.0f,14.0f,0.0f);
            effectPlayer.Play();

            // Grows the target to 1.5 over one second, then hands off to TargetEquipPutInPackage.
            BTools.Scale(targetEquip.transform, new Vector3(1.5f, 1.5f, 1.5f), 1, TargetEquipPutInPackage);
		}

		private void TargetEquipPutInPackage ()
        {
            for (int i = 0; i < 7; i++)
            {
                equipGrooves[i].equipItem.SetContent(null);
                BTools.Scale(equipGrooves[i].equipItem.transform, Vector3.one);
                // Clearing the flags empties the left group, so IsLeftFull reports false until all
                // seven slots are filled again.
                Global.Self.LevelManager.CurrMap.EquipsInForge[i] = 0;
            }
            BTools.Scale(targetEquip.transform, Vector3.one);
            
            // Puts the forged piece into the package and registers it with achievements before the
            // target is replaced on the next line.
            SceneLevel.self.package.PutEquipToFirstEmptyGroove(targetEquip.CurrEquip);
			Global.Self.AchievementManager.GainANewEquip (targetEquip.CurrEquip.Id);
			// A new target, so a second forge in this visit rolls its own piece, not the one just put in the bag.
			targetEquip.SetContent (new Item_Equip (targetEquipId, null, null, null));
			Global.Self.SavePlayerData ();
			SceneLevel.self.package.Lock(false);
			canPutBackToPackage = true;
            Core.SoundManager.Self.PutOnEquip_RefreshPackage();
        }

		private void CreateForgeStarAnimStart ()
        {
            SceneLevel.self.package.Lock(true);
            float shakeCD = 1f;
            for (int i = 7; i < 13; i++)
            {
                BTools.Scale (equipGrooves [i].equipItem.transform, Vector3.one);
                BTools.Scale(equipGrooves[i].equipItem.transform, new Vector3(1.1f, 1.1f, 1.1f), shakeCD);
            }
            // When the star shake finishes, the chain continues in TargetStarAnimStart. Unlike the
            // equipment forge, this path has no scale step.
            BTools.Shake (star, 3, shakeCD, TargetStarAnimStart);

            //放星星/装备进锅炉的音效
            Core.SoundManager.Self.GainItem_CraftedItem_GetAchievementStar();
        }

		private void TargetStarAnimStart ()
        {
            CancelInvoke("TargetEquipAnimStart");
            effectPlayer.transform.SetParent(star.transform.parent);
			effectPlayer.transform.localPosition = new Vector3(21.0f,14.0f,0.0f);
            effectPlayer.Play();
						
            // The reward is granted as soon as the effect starts playing.
            TargetStarFlyUp();
		}

		private void TargetStarFlyUp()
        {
            for (int i = 7; i < 13; i++)
            {
                equipGrooves[i].equipItem.SetContent(null);
                BTools.Scale(equipGrooves[i].equipItem.transform, Vector3.one);
                Global.Self.LevelManager.CurrMap.EquipsInForge[i] = 0;
            }
            // The right recipe's stars always go into Stars[0], the entry indexed by ColorQuality
            // 0 in GiveBackStars.
            Global.Self.ItemManager.Stars[0] += targetStarCount;
            RemindFly.ShowNewRemind(RemindFly.RemindFlyType.Star, 0, "+" + targetStarCount);
            Global.Self.SavePlayerData ();
            SceneLevel.self.package.Lock(false);
            canPutBackToPackage = true;
            Core.SoundManager.Self.StarInlay_StarUpgrade_EquipUpgrade();
        }

		private bool IsLeftFull ()
        {
			// Returns true only when none of flags 0–6 is zero.
			bool isFull = true;
            for (int i = 0; i < 7; i++)
            {
				if (Global.Self.LevelManager.CurrMap.EquipsInForge[i] == 0)
                {
                    isFull = false;
                }
            }
			return isFull;
        }

		private bool IsRightFull ()
        {
			// Returns true only when none of flags 7–12 is zero.
			bool isFull = true;
            for (int i = 7; i < 13; i++)
            {
				if (Global.Self.LevelManager.CurrMap.EquipsInForge[i] == 0)
                {
                    isFull = false;
                }
            }
			return isFull;
        }

		internal void RefreshBadgeCount ()
        {
			// Shows the badge count for the map selected by LevelManager.CurrMap.
			badgeCountText.text =  "" + Global.Self.LevelManager.CurrMap.Badges;
		}

		public void TargetEquipCli ()
        {
			// Opens the info dialog for the current target, which includes any skill levels
			// already rolled for it.
			Window window = PopupManager.Self.Popup (dialogEquipInfoPrefab, Vector3.zero, true, true);
			window.GetComponent<EquipInfo> ().SetContent (0, targetEquip.CurrEquip);
			Core.SoundManager.Self.WindowPushIn ();
			// Plays the push-out sound when the window starts to close, matching the push-in sound
			// played on opening.
			window.SetStartOutEvent (Core.SoundManager.Self.WindowPushOut);
        }
    }
}
