/*
 * Runs the equipment screen: hero info, the package grid, back and share buttons sliding in and
 * out, and popups for equip info, skill info and selling. Awake records the laid-out positions and
 * scales. In and Out later use these as tween targets and as the base for the offsets.
 * ChangeHeroPosTo rotates the three scene actors so the chosen hero stands in front, with the
 * package locked until OnMoveFinish. A one-shot OnMoveFinishEvent can replace the sound played
 * when the move ends. Popups open by snapping their scale to zero and growing it; a zero scale is
 * also how Blackboard2Cli tells that a popup is closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BTool;
using Core;

namespace UI
{
	public class PanelEquip : MonoBehaviour
	{
		public Text atkText;
		public Transform btnBack;
		public Transform btnShare;
		public Image blackboard;
		public Image blackboard2;
		public Package package;
		public HeroInfo heroInfo;
		public EquipInfo equipInfo;
		public SkillInfo skillInfo;
		public SellEquip sellEquip;

		/// <summary>
		/// Laid-out positions saved in Awake; In tweens back to them, and Out offsets from them.
		/// </summary>
		private Vector3 heroInfoPos;
		private Vector3 packagePos;
		private Vector3 btnBackPos;
		private Vector3 btnSharePos;

		/// <summary>
		/// Full sizes the popups grow to when shown.
		/// </summary>
		private Vector3 equipInfoScale;
		private Vector3 skillInfoScale;
		private Vector3 sellEquipScale;
		internal Hero currHero;
		//它所属的SceneMain中的actors的三个位置
		private Vector3[] herosPos = new Vector3[3];
		/// <summary>
		/// Called once at the end of the next hero move and then cleared; while it is set, it
		/// replaces the package refresh sound.
		/// </summary>
		internal OnMoveFinishDetegate OnMoveFinishEvent;

		internal delegate void OnMoveFinishDetegate ();

		/// <summary>
		/// Must run before Start calls Out, since Out builds on these saved positions.
		/// SceneMain.self.actors needs at least three entries.
		/// </summary>
		void Awake ()
		{
			heroInfoPos = heroInfo.transform.localPosition;
			packagePos = package.transform.localPosition;
			btnBackPos = btnBack.localPosition;
			btnSharePos = btnShare.localPosition;

			equipInfoScale = equipInfo.transform.localScale;
			skillInfoScale = skillInfo.transform.localScale;
			sellEquipScale = sellEquip.transform.localScale;
			blackboard.enabled = false;
			blackboard2.enabled = false;

			herosPos [0] = SceneMain.self.actors [0].transform.localPosition;
			herosPos [1] = SceneMain.self.actors [1].transform.localPosition;
			herosPos [2] = SceneMain.self.actors [2].transform.localPosition;
		}

		void Start ()
		{
			// Out also deactivates this object, so the panel stays hidden until In.
			transform.localPosition = Vector3.zero;
		
			//动画最开始在窗口之外
			Out ();
		}

		void Update ()
		{
			// Update does not run while the panel is inactive, so Escape acts only while the
			// screen is shown.
			if (Input.GetKeyUp (KeyCode.Escape)) {
				BtnBackCli ();
			}
		}

		/// <summary>
		/// 初始化，设置Package中的gameObject, 设置装备数值里的
		/// </summary>
		internal void Init ()
		{
			// Actors 0, 1 and 2 belong to warrior, assasin and priest. currHero becomes the
			// warrior only the first time; later calls keep the chosen hero.
			Global.Self.warrior.SetObject (SceneMain.self.actors [0].gameObject);
			Global.Self.assasin.SetObject (SceneMain.self.actors [1].gameObject);
			Global.Self.priest.SetObject (SceneMain.self.actors [2].gameObject);
			if (currHero == null) {
				currHero = Global.Self.warrior;
			}
			heroInfo.Refresh ();
			package.Init ();
		}

		/// <summary>
		/// 改变主界面中三个人物的位置
		/// </summary>
		/// <param name="showHero">Show hero.</param>
		internal void ChangeHeroPosTo (Hero showHero)
		{
			// A blackboard at zero alpha is enabled during the move, and the package is locked, so
			// clicks are blocked. Choosing the current hero finishes at once. Otherwise the chosen
			// hero goes to front position 0 and the others follow in warrior, assasin, priest
			// cyclic order; for example, choosing assasin gives assasin 0, priest 1, warrior 2.
			// All three moves take 0.5 s, and only the last one calls OnMoveFinish.
			if (!blackboard.gameObject.activeInHierarchy) {
				blackboard.gameObject.SetActive (true);
			}
			BTools.Alpha (blackboard.transform, 0f);
			blackboard.enabled = true;
			package.Lock (true);
			//当前人物位置不动
			if (currHero == showHero) {
				OnMoveFinish ();
			}
			//当前人物位置需要移动
			else {
				SceneMain.self.isActorMoving = true;

				//改变当前人物位置
				currHero = showHero;

				//移动人
				float moveTime = 0.5f;
				if (currHero == Global.Self.warrior) {
					BTools.Move (Global.Self.warrior.trans, herosPos [0], moveTime, false, BTween.EaseType.Linear);
					BTools.Move (Global.Self.assasin.trans, herosPos [1], moveTime, false, BTween.EaseType.Linear);
					BTools.Move (Global.Self.priest.trans, herosPos [2], moveTime, false, BTween.EaseType.Linear, OnMoveFinish);
				} else if (currHero == Global.Self.assasin) {
					BTools.Move (Global.Self.assasin.trans, herosPos [0], moveTime, false, BTween.EaseType.Linear);
					BTools.Move (Global.Self.priest.trans, herosPos [1], moveTime, false, BTween.EaseType.Linear);
					BTools.Move (Global.Self.warrior.trans, herosPos [2], moveTime, false, BTween.EaseType.Linear, OnMoveFinish);
				} else if (currHero == Global.Self.priest) {
					BTools.Move (Global.Self.priest.trans, herosPos [0], moveTime, false, BTween.EaseType.Linear);
					BTools.Move (Global.Self.warrior.trans, herosPos [1], moveTime, false, BTween.EaseType.Linear);
					BTools.Move (Global.Self.assasin.trans, herosPos [2], moveTime, false, BTween.EaseType.Linear, OnMoveFinish);
				}

				//放上行走
				Global.Self.warrior.anim.state.SetAnimation (0, Global.Self.warrior.actorConfig.walk, true);
				Global.Self.assasin.anim.state.SetAnimation (0, Global.Self.assasin.actorConfig.walk, true);
				Global.Self.priest.anim.state.SetAnimation (0, Global.Self.priest.actorConfig.walk, true);
			}
		}

		/// <summary>
		/// 角色切换完成
		/// </summary>
		private void OnMoveFinish ()
		{
			// Undoes what ChangeHeroPosTo set up: the hidden blackboard, walk animations, the
			// package lock and the actor-moving flag.
			heroInfo.Refresh ();

			blackboard.enabled = false;

			//放上idle
			Global.Self.warrior.anim.state.SetAnimation (0, Global.Self.warrior.actorConfig.idle, true);
			Global.Self.assasin.anim.state.SetAnimation (0, Global.Self.assasin.actorConfig.idle, true);
			Global.Self.priest.anim.state.SetAnimation (0, Global.Self.priest.actorConfig.idle, true);

			// The package is unlocked, whether the heroes moved or not, but not while an equip
			// change is still in progress.
			if (!package.isChangeEquip) {
				package.Lock (false);
			}
			SceneMain.self.isActorMoving = false;
			//点装备穿上装备刷新包裹
			if (OnMoveFinishEvent!=null) {
				OnMoveFinishEvent ();
				OnMoveFinishEvent = null;
			}else{
				SoundManager.Self.PutOnEquip_RefreshPackage();
			}

			// During an equip change the package is neither re-sorted nor re-outlined here.
			if (!package.isChangeEquip) {
				package.RefreshForHero ();
			}
              
		}

		internal void In ()
		{
			// The actors and the gold icon are shown before the panel slides in. Each part tweens
			// from its Out offset back to its saved position over 0.4 s.
			heroInfo.Refresh ();
			RefreshAtkValue ();
			SceneMain.self.SetIconGoldVisible (true);
			SceneMain.self.SetActorsVisible (true);
			if (!gameObject.activeSelf) {
				gameObject.SetActive (true);
			}
			BTools.Move (heroInfo.transform, heroInfoPos, 0.4f, false, BTween.EaseType.BackEaseOut);
			BTools.Move (package.transform, packagePos, 0.4f, false, BTween.EaseType.BackEaseOut);
			BTools.Move (btnBack, btnBackPos, 0.4f, false, BTween.EaseType.BackEaseOut);
			BTools.Move (btnShare, btnSharePos, 0.4f, false, BTween.EaseType.BackEaseOut);

			SceneMain.self.icon_diamond_bg.SetActive (false);
			SoundManager.Self.WindowPushIn ();
		}

		internal void RefreshAtkValue ()
		{
			atkText.text = "" + Global.Self.FightingCapacityTotal ();
		}


		/// <summary>
		/// Hero info moves 400 up, and the package and the two buttons move 300 down; the panel is
		/// then deactivated. The popups snap to zero scale, which marks them closed for
		/// Blackboard2Cli.
		/// </summary>
		internal void Out ()
		{
			HideBlackboard ();

			heroInfo.transform.localPosition = heroInfoPos + new Vector3 (0, 400, 0);
			package.transform.localPosition = packagePos + new Vector3 (0, -300, 0);
			btnBack.localPosition = btnBackPos + new Vector3 (0, -300, 0);
			btnShare.localPosition = btnSharePos + new Vector3 (0, -300, 0);
			gameObject.SetActive (false);

			BTools.Scale (equipInfo.transform, Vector3.zero);
			BTools.Scale (skillInfo.transform, Vector3.zero);
			BTools.Scale (sellEquip.transform, Vector3.zero);
		}

		public void BtnBackCli ()
		{
			Out ();
			// Returns to the main menu panel.
			SceneMain.self.panelMainMenu.In ();
			
			SoundManager.Self.CloseWindow_BtnBack ();
		}

		/// <summary>
		/// The popup first snaps to zero and then grows, so opening it again replays the pop. The
		/// blackboard fades to 0.7 alpha over 0.2 s. Skill info is collapsed only if it was
		/// showing.
		/// </summary>
		internal void ShowEquipInfo (int index, Item_Equip equip)
		{
			equipInfo.SetContent (index, equip);
			if (!blackboard.gameObject.activeSelf) {
				blackboard.gameObject.SetActive (true);
			}
			blackboard.enabled = true;
			BTools.Alpha (blackboard.transform, 0.7f, 0.2f);
            		
			if (!equipInfo.gameObject.activeSelf) {
				equipInfo.gameObject.SetActive (true);
			}
			BTools.Scale (equipInfo.transform, Vector3.zero);
			BTools.Scale (equipInfo.transform, equipInfoScale, 0.2f, BTween.EaseType.BackEaseOut);

			if (skillInfo.transform.localScale != Vector3.zero) {
				BTools.Scale (skillInfo.transform, Vector3.zero);
			}
			SoundManager.Self.WindowPushIn ();
		}

		public void BlackboardCli ()
		{
			// The blackboard is hidden only after the shrink finishes.
			BTools.Scale (equipInfo.transform, Vector3.zero, 0.2f, BTween.EaseType.BackEaseIn, HideBlackboard);
		}

		internal void HideBlackboard ()
		{
			BTools.Alpha (blackboard.transform, 0f);
			blackboard.enabled = false;
		}

		/// <summary>
		/// Uses blackboard2 and leaves equipInfo as it is.
		/// </summary>
		internal void ShowSkillInfo (Skill skill)
		{
			skillInfo.SetContent (skill);
			if (!blackboard2.gameObject.activeSelf) {
				blackboard2.gameObject.SetActive (true);
			}
			blackboard2.enabled = true;
			BTools.Alpha (blackboard2.transform, 0.7f, 0.2f);

			if (!skillInfo.gameObject.activeSelf) {
				skillInfo.gameObject.SetActive (true);
			}
			BTools.Scale (skillInfo.transform, Vector3.zero);
			BTools.Scale (skillInfo.transform, skillInfoScale, 0.2f, BTween.EaseType.BackEaseOut);

			SoundManager.Self.WindowPushIn ();
		}

		/// <summary>
		/// 显示出售装备窗口
		/// </summary>
		/// <param name="index">Index.赋值给btnSell的参数</param>
		/// <param name="equips">装备队列.赋值给btnSell的参数</param>
		internal Hashtable ShowSellEquipDialog (int index, List<Item_Equip> equips)
		{
			// Key 0 of the table holds the gold total as int and key 1 the returned stars per
			// colour quality as int[]; the casts throw if either type differs.
			Hashtable hashTable = Global.Self.ItemManager.GetSellEquipCost (equips);
			int allCost = (int)hashTable [0];
			int[] returnedStars = (int[])hashTable [1];
			// Index and equips are passed on to the sell dialog together with the computed totals.
			sellEquip.SetContent (index, equips, allCost, returnedStars);
			if (!blackboard2.gameObject.activeSelf) {
				blackboard2.gameObject.SetActive (true);
			}
			blackboard2.enabled = true;
			BTools.Alpha (blackboard2.transform, 0.7f, 0.2f);

			if (!sellEquip.gameObject.activeSelf) {
				sellEquip.gameObject.SetActive (true);
			}
			BTools.Scale (sellEquip.transform, Vector3.zero);
			BTools.Scale (sellEquip.transform, sellEquipScale, 0.2f, BTween.EaseType.BackEaseOut);

			SoundManager.Self.WindowPushIn ();

			// The cost table from ItemManager is returned unchanged to the caller.
			return hashTable;
		}

		/// <summary>
		/// The sell dialog takes priority; skill info closes only when the sell dialog is already
		/// collapsed. With both at zero scale, the click does nothing.
		/// </summary>
		public void Blackboard2Cli ()
		{
			//如果正在显示出售装备窗口 先关闭出售装备窗口
			if (sellEquip.transform.localScale != Vector3.zero) {
				BTools.Scale (sellEquip.transform, Vector3.zero, 0.2f, BTween.EaseType.BackEaseIn, HideBlackboard2);
			} else if (skillInfo.transform.localScale != Vector3.zero) {
				BTools.Scale (skillInfo.transform, Vector3.zero, 0.2f, BTween.EaseType.BackEaseIn, HideBlackboard2);
			}
		}

		internal void HideBlackboard2 ()
		{
			BTools.Alpha (blackboard2.transform, 0f);
			blackboard2.enabled = false;
		}
	}
}
