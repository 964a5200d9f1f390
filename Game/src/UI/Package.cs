/*
 * Shows the bag's equips as a paged grid of 80 slots and routes slot clicks to whichever equip,
 * alchemist or honor-hut panel is present and active. Awake builds the slots once and subscribes
 * each one to a shared selection event. Init, RefreshCanUpgrade and RefreshCanForge each refill
 * the slots, either from Global.Self.ItemManager.AllEquipsInPackage or from a filtered subset of
 * it. The state field decides what the two action buttons show and what a slot click or button
 * press does. Lock lets another panel block slot clicks, for example while heroes are moving.
 */
using UnityEngine;
using UnityEngine.UI;
using Core;
using System.Collections;
using System.Collections.Generic;
using BTool;
using System;

namespace UI
{
	public class Package : MonoBehaviour
	{
		public PanelEquip panelEquip;
		public AlchemistHutOperate alchemistHutOperate;
		public PanelHonorHut panelHonorHut;
		public Transform[] points;
		public BScroll bScroll;
		public Text text;
		public GameObject equipItemPrafab;
		/// <summary>
		/// Slot i has itemIndex i, and that index comes back as the click parameter; after Init,
		/// slot i shows bag entry i.
		/// </summary>
		internal EquipItem[] equipBtns;
		/// <summary>
		/// Set only through Lock; while true, BtnEquipItemCli ignores every slot press and release.
		/// </summary>
		private bool itemsHasLock;
		/// <summary>
		/// PanelEquip reads this flag: while it is true, finishing a hero move neither unlocks nor
		/// refreshes this package.
		/// </summary>
		internal bool isChangeEquip;
		internal State state; //包裹界面当前的设置状态
		/// <summary>
		/// Rebuilt from the ticked slots on every sell request and handed to the sell dialog.
		/// </summary>
		private List<Item_Equip> equipsToSell;

		/// <summary>
		/// Exactly two entries are expected, since btnsIcon is sized 2 and Awake fills one icon per
		/// button.
		/// </summary>
		public GameObject[] btns = new GameObject[2];
		private Image[] btnsIcon = new Image[2];
		/// <summary>
		/// Number of slots built, and the capacity shown after the slash in the count text.
		/// </summary>
		internal readonly int tableCount = 80;

		internal enum State
		{
			AllPrice, //根据一键按钮排序
			MultiSell, //出售多个装备
			Upgrade, //升级装备
			Forge //锻造装备
		}

		//声明事件
		private event SelectEquipDetegate SelectEquipEvent;
		//声明代理
		private delegate void SelectEquipDetegate(EquipItem beSelectPackEquip);

		void OnDestroy ()
		{
			for (int i = 0; i < equipBtns.Length; i++) {
				Destroy (equipBtns [i].gameObject);
				equipBtns [i] = null;
			}
			equipBtns = null;
			SelectEquipEvent = null;
		}

		/// <summary>
		/// Each slot is added to SelectEquipEvent, so one raise reaches all 80 slots and every slot
		/// can react to the selection. Each button is also bound to BtnEquipItemCli with its own
		/// index as the boxed parameter. The slots must exist before bScroll.SetPos can lay them
		/// out. Only the scene named "Main" starts in AllPrice here.
		/// </summary>
		void Awake ()
		{
			for (int i = 0; i < btns.Length; i++) {
				btnsIcon [i] = btns [i].transform.FindChild ("icon").GetComponent<Image> ();
			}

			equipBtns = new EquipItem[tableCount];
			Transform[] trans = new Transform[tableCount];
			for (int i = 0; i < tableCount; i++) {
				GameObject go = (GameObject)Instantiate (equipItemPrafab);
				go.name += ("_" + i);
				equipBtns [i] = go.GetComponent<EquipItem> ();
				trans [i] = go.transform;
				equipBtns [i].itemIndex = i;
				SelectEquipEvent += equipBtns [i].SelectEquipEvent;
				BTools.SetButtonParamEvent (equipBtns [i].transform, BtnEquipItemCli, i);
			}
			bScroll.SetPos (trans, new Vector3 (4.5f, 4.5f, 4.5f));

			for (int i = 0; i < btns.Length; i++) {
				btns [i].SetActive (true);
			}

			bScroll.OnPageChangeEvent = OnChangePage;

			if (Application.loadedLevelName.Equals ("Main")) {
				ChangeState (State.AllPrice);
			}
		}

		/// <summary>
		/// Bag entries past index 79 get no slot, and slots past the list's end are cleared with
		/// null. The count comes from ItemManager rather than the list length, because the list can
		/// hold null holes (see PutEquipToFirstEmptyGroove).
		/// </summary>
		internal void Init ()
		{
			int packageEquipCount = Global.Self.ItemManager.AllEquipsInPackage.Count;
			for (int i = 0; i < tableCount; i++) {
				if (i < packageEquipCount) {
					equipBtns [i].SetContent (Global.Self.ItemManager.AllEquipsInPackage [i]);
				} else {
					equipBtns [i].SetContent (null);
				}
				equipBtns [i].outline2.enabled = false;
			}
			RefreshCountText (Global.Self.ItemManager.GetAllEquipCountInPackage ());
		}

		/// <summary>
		/// The refusal checks the list length, not the number of real equips, so a list made only
		/// of null holes still enters MultiSell. Upgrade and Forge only store the state; they
		/// change no icons and no ticks.
		/// </summary>
		internal void ChangeState (State state)
		{
			//包裹装备数量为0，则不切换状态
			if (state == State.MultiSell && Global.Self.ItemManager.AllEquipsInPackage.Count == 0) {
				return;
			}
			this.state = state;

			if (state == State.AllPrice) {
				btnsIcon [0].sprite = Resources.Load ("UI/2104", typeof(Sprite)) as Sprite;
				btnsIcon [0].SetNativeSize ();
				btnsIcon [1].sprite = Resources.Load ("UI/2103", typeof(Sprite)) as Sprite;
				btnsIcon [1].SetNativeSize ();
				btnsIcon [1].transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);

				for (int i = 0; i < tableCount; i++) {
					equipBtns [i].gou.enabled = false;
				}
			} else if (state == State.MultiSell) {
				btnsIcon [0].sprite = Resources.Load ("UI/2005", typeof(Sprite)) as Sprite;
				btnsIcon [0].SetNativeSize ();
				btnsIcon [1].sprite = Resources.Load ("UI/2010", typeof(Sprite)) as Sprite;
				btnsIcon [1].SetNativeSize ();
				btnsIcon [1].transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
				// Only filled slots get the tick icon and start unselected; empty slots keep
				// whatever tick state they had.
				for (int i = 0; i < tableCount; i++) {
					if (equipBtns [i].CurrEquip != null) {
						equipBtns [i].gou.enabled = true;
						equipBtns [i].gou.sprite = Resources.Load ("UI/3428", typeof(Sprite)) as Sprite;
						equipBtns [i].Select (false);
					}
				}
			}
		}

		/// <summary>
		/// For example, 82 gives "82/80" in red, and 80 gives "80/80" in the normal brown.
		/// </summary>
		internal void RefreshCountText (int count)
		{
			text.text = count + "/" + tableCount;

			if (count > tableCount) {
				text.color = new Color (1, 0, 0);
			} else {
				text.color = new Color (0.76f, 0.55f, 0.44f);
			}
		}

		/// <summary>
		/// In MultiSell this button cancels back to AllPrice. In Upgrade and Forge it sorts the bag
		/// and then rebuilds the filtered view, which is read from the sorted list, so the filtered
		/// slots follow price order.
		/// </summary>
		public void BtnSortOutCli ()
		{
			if (state == State.AllPrice) {
				Global.Self.ItemManager.SortOutAllEquipsInPackageByPrice ();
				Init ();
				if (alchemistHutOperate && alchemistHutOperate.gameObject.activeInHierarchy) {
					RefreshCanUpgrade ();
				}
				if (panelHonorHut && panelHonorHut.gameObject.activeInHierarchy) {
					RefreshCanForge ();
				}
				HideAllOutLine ();
			} else if (state == State.MultiSell) {
				ChangeState (State.AllPrice);
			} else if (state == State.Upgrade) {
				Global.Self.ItemManager.SortOutAllEquipsInPackageByPrice ();
				RefreshCanUpgrade ();
			} else if (state == State.Forge) {
				Global.Self.ItemManager.SortOutAllEquipsInPackageByPrice ();
				RefreshCanForge ();
			}

			SoundManager.Self.CloseWindow_BtnBack ();
		}

		/// <summary>
		/// Acts only on release. The selection broadcast is skipped in MultiSell, so outlines do
		/// not change while equips are being ticked. The alchemist panel receives the slot's equip
		/// even when it is null. The first click on an unseen equip saves player data right away.
		/// In the honor hut, only equips that RefreshCanForge linked to a groove are put in.
		/// </summary>
		private void BtnEquipItemCli (bool isDown, object beSelectEquipIndex)
		{
			//为了防止点击穿透 显示玻璃时不允许点击ui
			if (itemsHasLock) {
				return;
			}

			if (!isDown) {
				EquipItem beSelectPackEquip = equipBtns [(int)beSelectEquipIndex];
				//动态设置描边
				if (SelectEquipEvent != null && state != State.MultiSell) {
					SelectEquipEvent (beSelectPackEquip);
				}
				//锻造所界面 单独设置
				if (alchemistHutOperate && alchemistHutOperate.gameObject.activeInHierarchy) {
					alchemistHutOperate.ShowEquipInfo (beSelectPackEquip.CurrEquip);
				}
				//如果该格子有装备才向下执行
				if (beSelectPackEquip.CurrEquip != null) {
					//如果该格子对应的装备还是new装备，则去除new标志并保存
					if (!beSelectPackEquip.CurrEquip.hadSeen) {
						beSelectPackEquip.CurrEquip.hadSeen = true;
						beSelectPackEquip.RefreshNewPoint ();
						Global.Self.SavePlayerData ();
					}

					if (panelEquip) {
						//主界面只显示装备信息
						if (state == State.AllPrice) {
							panelEquip.ShowEquipInfo ((int)beSelectEquipIndex, beSelectPackEquip.CurrEquip);
						} else if (state == State.MultiSell) {
							beSelectPackEquip.Select (!beSelectPackEquip.beSelect);
							SoundManager.Self.OpenWindow_BtnNormal ();
						}
					}

					if (panelHonorHut && panelHonorHut.gameObject.activeInHierarchy && beSelectPackEquip.CurrEquip.targetForgeGroove) {
						panelHonorHut.PutInEquip (beSelectPackEquip.CurrEquip);
					}
				}
			}
		}

		//隐藏所有outline
		internal void HideAllOutLine ()
		{
			// Slots without an assigned outline are skipped.
			for (int i = 0; i < tableCount; i++) {
				if (equipBtns [i].outline && equipBtns [i].outline.enabled) {
					equipBtns [i].outline.enabled = false;
				}
			}
		}

		/// <summary>
		/// The dot at targetPageIndex grows to full size over 0.2 s, and every other dot shrinks to
		/// half; dot i stands for page i.
		/// </summary>
		private void OnChangePage (int targetPageIndex)
		{
			for (int i = 0; i < points.Length; i++) {
				if (i == targetPageIndex) {
					BTools.Scale (points [i], new Vector3 (1f, 1f, 1f), 0.2f);
				} else {
					BTools.Scale (points [i], new Vector3 (0.5f, 0.5f, 0.5f), 0.2f);
				}
			}
		}

		/// <summary>
		/// Two presses: the first enters MultiSell, the second offers to sell the ticked equips. If
		/// ChangeState refuses because the bag is empty, the state stays AllPrice.
		/// </summary>
		public void BtnPackageNextPageCli ()
		{
			if (state == State.AllPrice) {
				ChangeState (State.MultiSell);
			} else if (state == State.MultiSell) {
				SellAllSelectEquipDialog ();
			}
			SoundManager.Self.OpenWindow_BtnNormal ();
		}

		private void SellAllSelectEquipDialog ()
		{
			// Nothing opens when no filled slot is ticked. The dialog is reached through
			// SceneMain.self.panelEquip, not the panelEquip field.
			equipsToSell = new List<Core.Item_Equip> ();

			for (int i = 0; i < tableCount; i++) {
				if (equipBtns [i].CurrEquip != null && equipBtns [i].beSelect) {
					equipsToSell.Add (equipBtns [i].CurrEquip);
				}
			}

			if (equipsToSell.Count > 0) {
				SceneMain.self.panelEquip.ShowSellEquipDialog (0, equipsToSell);
			}
		}

		//装备全装备
		public void BtnUpAllCli ()
		{
			// Places are spaced 0.2 s apart.
			StartCoroutine (UpAllCli (0.2f));
		}

		/// <summary>
		/// For each empty groove, the first bag equip linked to that groove is put in, followed by
		/// a wait; at most one equip is placed per groove. Example: 3 grooves, of which 2 are empty
		/// and have a linked equip, gives 2 placements and 0.4 s of waiting. The bag length is read
		/// once at the start, and the links come from RefreshCanForge.
		/// </summary>
		private IEnumerator UpAllCli (float interval)
		{
			int allEquipCount = Global.Self.ItemManager.AllEquipsInPackage.Count;
			int grooveCount = panelHonorHut.equipGrooves.Length;
			for (int j = 0; j < grooveCount; j++) {
				EquipGroove equipGroove = panelHonorHut.equipGrooves [j];
				if (equipGroove.equipItem.CurrEquip == null) {
					for (int i = 0; i < allEquipCount; i++) {
						Item_Equip equip = Global.Self.ItemManager.AllEquipsInPackage [i];
						if (equip != null && equip.targetForgeGroove == equipGroove) {
							panelHonorHut.PutInEquip (equip);
							yield return new WaitForSeconds (interval);
							break;
						}
					}
				}
			}
			StopCoroutine ("UpAllCli");
		}

		//获取装备格子项
		internal EquipItem GetItem (int index)
		{
			// Index must lie within 0–79, or the array access throws.
			return equipBtns [index];
		}

		//获取装备格子项
		internal EquipItem GetItem (Item_Equip equipInIt)
		{
			// Matches by reference; passing null returns the first empty slot.
			for (int i = 0; i < tableCount; i++) {
				EquipItem item = equipBtns [i];
				if (item.CurrEquip == equipInIt) {
					return item;
				}
			}

			return null;
		}

		/// <summary>
		/// 将装备放入可用的格子中
		/// </summary>
		/// <returns>返回数组中最先可以用的格子</returns>
		internal EquipItem PutEquipToFirstEmptyGroove (Item_Equip equip)
		{
			// Reusing the first null hole keeps bag index and slot index aligned. Appending is
			// used only when there is no hole.
			for (int i = 0; i < Global.Self.ItemManager.AllEquipsInPackage.Count; i++) {
				if (Global.Self.ItemManager.AllEquipsInPackage [i] == null) {
					Global.Self.ItemManager.AllEquipsInPackage [i] = equip;
					// A bag entry past the 80 slots is kept, with no slot to show it.
					if (i >= tableCount) {
						return null;
					}
					equipBtns [i].ContentChangeToNewEquip (equip);
					return equipBtns [i];
				}
			}

			Global.Self.ItemManager.AllEquipsInPackage.Add (equip);
			// Example: a full list of 80 with no holes becomes 81 after the append, so the equip
			// is stored but no slot is returned.
			if (Global.Self.ItemManager.AllEquipsInPackage.Count > tableCount) {
				return null;
			}
			equipBtns [Global.Self.ItemManager.AllEquipsInPackage.Count - 1].ContentChangeToNewEquip (equip);
			return equipBtns [Global.Self.ItemManager.AllEquipsInPackage.Count - 1];
		}

		/// <summary>
		/// Hides the first button. Keeps only non-null equips whose Suit equals the current map's
		/// Suit and whose ColorQuality is below 4. The matches are packed from slot 0, so slot
		/// index no longer equals bag index, and the count text shows the number of matches.
		/// </summary>
		internal void RefreshCanUpgrade ()
		{
			btns [0].SetActive (false);
			List<Item_Equip> targetEquips = new List<Item_Equip> ();
			int packageEquipCount = Global.Self.ItemManager.AllEquipsInPackage.Count;
			for (int i = packageEquipCount, j = 0; j < i; j++) {
				Item_Equip packageEquip = Global.Self.ItemManager.AllEquipsInPackage [j];
				if (packageEquip != null) {
					//只添加符合条件的装备
					bool canUp = packageEquip.Suit == Global.Self.LevelManager.CurrMap.Suit
					             && packageEquip.ColorQuality < 4;
					if (canUp) {
						targetEquips.Add (packageEquip);
					}
				}
			}

			int count = targetEquips.Count;
			for (int i = 0; i < tableCount; i++) {
				if (i < count) {
					equipBtns [i].SetContent (targetEquips [i]);	
				} else {
					equipBtns [i].SetContent (null);
				}
			}

			RefreshCountText (count);
		}

		/// <summary>
		/// Shows the first button. It first clears every link so that none from an earlier run
		/// survives, then links each equip to every groove whose NeedEquip has the same Id. An
		/// equip matching two grooves is listed once per match and keeps the later groove as its
		/// link. The matches fill the slots from 0.
		/// </summary>
		internal void RefreshCanForge ()
		{
			btns [0].SetActive (true);

			int packageEquipCount = Global.Self.ItemManager.AllEquipsInPackage.Count;
			for (int i = 0; i < packageEquipCount; i++) {
				Item_Equip packageEquip = Global.Self.ItemManager.AllEquipsInPackage [i];
				if (packageEquip != null) {
					packageEquip.targetForgeGroove = null;
				}
			}

			List<Item_Equip> targetEquips = new List<Item_Equip> ();
			int grooveCount = SceneLevel.self.panelHonorHut.equipGrooves.Length;
			for (int i = 0; i < packageEquipCount; i++) {
				Item_Equip packageEquip = Global.Self.ItemManager.AllEquipsInPackage [i];
				if (packageEquip != null) {
					for (int j = 0; j < grooveCount; j++) {
						EquipGroove grooveEquip = SceneLevel.self.panelHonorHut.equipGrooves [j];
						if (packageEquip.Id.Equals (grooveEquip.NeedEquip.Id)) {
							targetEquips.Add (packageEquip);
							packageEquip.targetForgeGroove = grooveEquip;
						}
					}
				}
			}

			int count = targetEquips.Count;
			for (int i = 0; i < tableCount; i++) {
				if (i < count) {
					equipBtns [i].SetContent (targetEquips [i]);	
				} else {
					equipBtns [i].SetContent (null);
				}
			}

			RefreshCountText (count);
		}

		/// <summary>
		/// Gives the same count as RefreshCanForge but leaves the slots and the groove links
		/// untouched.
		/// </summary>
		internal void RefreshTextForForge ()
		{
			int packageEquipCount = Global.Self.ItemManager.AllEquipsInPackage.Count;
			int count = 0;
			int grooveCount = SceneLevel.self.panelHonorHut.equipGrooves.Length;
			for (int i = 0; i < packageEquipCount; i++) {
				Item_Equip packageEquip = Global.Self.ItemManager.AllEquipsInPackage [i];
				if (packageEquip != null) {
					for (int j = 0; j < grooveCount; j++) {
						EquipGroove grooveEquip = SceneLevel.self.panelHonorHut.equipGrooves [j];
						if (packageEquip.Id.Equals (grooveEquip.NeedEquip.Id)) {
							count++;
						}
					}
				}
			}

			RefreshCountText (count);
		}

		internal void Lock (bool locked)
		{
			itemsHasLock = locked;
		}

		/// <summary>
		/// Sorts the bag by the current hero's profession and reloads the slots, which also clears
		/// outline2. Then outline2 is switched on for each filled slot whose profession matches the
		/// hero's.
		/// </summary>
		internal void RefreshForHero ()
		{
			Global.Self.ItemManager.SortOutAllEquipsInPackageByProfession (SceneMain.self.panelEquip.currHero.profession);
			Init ();
			HideAllOutLine ();

			for (int i = 0; i < tableCount; i++) {
				if (equipBtns [i].profession == SceneMain.self.panelEquip.currHero.profession) {
					if (equipBtns [i].CurrEquip != null) {
						equipBtns [i].outline2.enabled = true;
					} else {
						equipBtns [i].outline2.enabled = false;
					}
				} else {
					equipBtns [i].outline2.enabled = false;
				}
			}
		}
	}
}
