/*
 * Runs the battle screen: it checks that the game was started from the Main scene, then builds the
 * WarManager with hero and enemy managers and wires its events to the hero and enemy bars, the
 * skill page, damage text, item flights and game over. Start sets where dropped items fly, then
 * starts the fight and the music. Each frame it drives the WarManager and spins the swap icon
 * while a swap is queued. Skill and swap clicks do not act at once: they store an action in
 * HeroTurnToToDoEvent, and the WarManager runs it once the hero is ready. Damage numbers come from
 * three pools that grow only when every pooled item is in use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BTool;
using UnityEngine.UI;
using Core;

namespace UI
{
    /// <summary>
    /// 战斗场景界面逻辑
    /// </summary>
    internal class SceneWar : BMonoBehaviour
    {
        /// <summary>
        /// 战场
        /// </summary>
        public Transform battleGround;
        /// <summary>
        /// 换位置按钮
        /// </summary>
        public Button btChangePos;
        /// <summary>
        /// 人对血条
        /// </summary>
        public BigState_Hero bigStateHero;
        /// <summary>
        /// 怪对血条
        /// </summary>
        public BigState_Enemy bigStateEnemy;
        /// <summary>
        /// 怪头像血条
        /// </summary>
        public EnemyStateHead enemyStateHead;
        /// <summary>
        /// 技能按钮页
        /// </summary>
        public SkillBtns skillBtns;
        /// <summary>
        /// 游戏结束界面
        /// </summary>
        public PanelGameOver panelGameOver;
        /// <summary>
        /// 暂停界面prefab
        /// </summary>
        public GameObject panelPausePrefab;

        /// <summary>
        /// 自身实例
        /// </summary>
        internal static SceneWar self;
        /// <summary>
        /// 战斗场景的管理器
        /// </summary>
        internal WarManager warManager;
        /// <summary>
        /// 换位置按钮的图标,点击后转一圈返回原处
        /// </summary>
        private Transform btChangePosIcon;
        /// <summary>
        /// 是否是赢得了游戏
        /// </summary>
        private bool isWin;

        #region 伤害数字可重用池
        /// <summary>
        /// 池里存放可重用的飘血文件,用重用取代Destroy是为了优化游戏性能
        /// </summary>
        internal List<DropBlood> normalDropBloodsReusePool = new List<DropBlood>();
        /// <summary>
        /// 同上
        /// </summary>
        internal List<DropBlood> critDropBloodsReusePool = new List<DropBlood>();
        /// <summary>
        /// 同上
        /// </summary>
        internal List<DropBlood> medicalDropBloodsReusePool = new List<DropBlood>();
        #endregion
        #region 方法
        /// <summary>
        /// 销毁
        /// </summary>
        private void OnDestroy()
        {
            // Teardown clears the static flying-item state and the static self, and disposes the
            // WarManager, so a later battle scene starts from fresh state.
            DropItemFly.Destroy();
            self = null;
            // warManager is null when Awake returned early to reload Main, so it is checked before
            // Destroy.
            if (warManager != null)
            {
                warManager.Destroy();
                warManager = null;
            }
            normalDropBloodsReusePool.Clear();
            normalDropBloodsReusePool = null;
            critDropBloodsReusePool.Clear();
            critDropBloodsReusePool = null;
            medicalDropBloodsReusePool.Clear();
            medicalDropBloodsReusePool = null;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Awake()
        {
            #region 如果跳过了开始界面
            // Entering this scene without the global setup having run sends the player back to
            // Main; the early return leaves warManager and self unset.
            if (!Global.Self.hasInit)
            {
                Application.LoadLevel("Main");
                return;
            }
            #endregion
            // Runs the shared application setup before anything else in the scene uses it.
            BTools.ApplicationSetup();//持久化设定
            // The static instance is set here because SkillBtns reads SceneWar.self.warManager,
            // including from its own Start.
            self = this;//自身实例
            #region 初始化ui的变量
            btChangePosIcon = btChangePos.transform.FindChild("icon");
            #endregion
            #region 初始化战斗管理器
            // The managers are created in Awake so that every UI event below can be attached
            // before Start calls StartWar.
            warManager = WarManager.Create(battleGround);
            //创建英雄管理器类
            warManager.heroManager = HeroManager.Create();
            //创建敌人管理器类
            warManager.enemyManager = EnemyManager.Create();
            #endregion
            #region 指定刷新英雄大队对的事件
            // Each following assignment replaces, rather than adds to, the WarManager's handler,
            // so each event has exactly one UI receiver.
            warManager.RefreshBigStateHeroSliderEvent = bigStateHero.RefreshSlider;
            #endregion
            #region 指定刷新技能页主角切换的事件
            warManager.ChangeCurrHeroEvent = skillBtns.ChangeSkillIcon;
            #endregion
            #region 指定刷新怪物大队对的事件
            warManager.RefreshBigStateEnemySliderEvent = bigStateEnemy.RefreshSlider;
            #endregion
            #region 指定怪物切换的事件
            warManager.ChangeCurrEnemyEvent = enemyStateHead.ChangeCurrEnemyHead;
            #endregion
            #region 指定刷新怪物大队组
            warManager.RefreshBigStateEnemyGroupEvent = bigStateEnemy.RefreshBigStateEnemyGroup;
            #endregion
            #region 技能表
            warManager.RefreshHeroRageEvent = skillBtns.RefreshRage;
            #endregion
            #region 漂字事件
            warManager.DropTextEvent = DropTextEvent;
            #endregion
            #region 物品
            // Clears any gold-update handler left on the global item manager, so nothing keeps
            // reacting to gold changes during the battle.
            Global.Self.ItemManager.OnHaveGoldUpdate = null;
            //物品飞行事件
            warManager.OnWarGainEventForUIFly = OnWarGainFly;
            #endregion
            #region 游戏结束
            warManager.GameOverEvent = OnGameOver;
            #endregion
            #region 创建一个地图
            // Creates the map prefab for the current map index; the next line reads Scenery.self,
            // so the map must exist before the battle ground is reparented.
            Instantiate(Resources.Load(SceneryManager.prefabPaths[Global.Self.LevelManager.CurrMapIndex]));
            // The battle ground rides on the scenery's moveCtrlObj, which holds the front hero in place.
            battleGround.SetParent(Scenery.self.moveCtrlObj);
            #endregion
        }

        /// <summary>
        /// 初始化战斗
        /// </summary>
        private void Start()
        {
            #region 指定物品飞行的目标位置
            // Fly-to targets are the icons on the hero bar; they are set before StartWar because
            // OnWarGainFly reads them when loot is spawned.
            warManager.goldFlyToPoint = bigStateHero.goldIcon.transform;
            warManager.badgeFlyToPoint = bigStateHero.bedgeIcon.transform;
            warManager.itemFlyToPoint = bigStateHero.itemIcon.transform;
            #endregion
            #region 指定飞行的物品在地面上的落点
            // Gives the flying-item system its parent transform and the local Y of the floor where
            // dropped items land.
            DropItemFly.Init(ItemFlyParent.self.transform, ItemFlyParent.self.floorY.localPosition.y);
            #endregion
            //开始战斗
            warManager.StartWar();
            //播放战斗音乐
            SoundManager.Self.PlayWarMusic();
        }

        /// <summary>
        /// 每帧运行一次
        /// </summary>
        protected override void BUpdate()
        {
            // The base update runs first, then the war logic, then the input check.
            base.BUpdate();
            // warManager stays null when Awake returned early for the Main reload.
            if (warManager != null)
            {
                // All battle logic moves forward only through this per-frame call.
                warManager.Update();
            }
            #region 如果等待换人,那么换位置按钮图标持续旋转
            // isWaitingForChangePos is set by BtnChangeCli and cleared by
            // StopBtChangePosIconRotate.
            if (warManager != null && warManager.isWaitingForChangePos)
            {
                // Spins the icon clockwise at 100 degrees per second, so a full turn takes 3.6
                // seconds; StopBtChangePosIconRotate resets it to zero.
                btChangePosIcon.Rotate(0, 0, -100 * Time.deltaTime);
            }
            #endregion
            #region 安卓设备back键按下时,暂停游戏
            // Escape is the Android back key, and it opens the same pause window as the pause
            // button.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                BtnPauseCli();
            }
            #endregion
        }
        /// <summary>
        /// 回关卡界面
        /// </summary>
        internal void BackToLevelScreen()
        {
            // Fades out and loads the Level scene.
            BTools.FadeLoadLevel("Level", true);
        }
        #endregion

        #region 事件
        /// <summary>
        /// 技能按钮1点击事件
        /// </summary>
        public void BtnSkill1Cli()
        {
            // Nothing is queued when there is no current hero.
            if (warManager.CurrHero != null)
            {
                // Plain assignment replaces any action already queued, so only the last click is
                // acted on.
                warManager.HeroTurnToToDoEvent = warManager.CurrHero.Skill1;//指定待机完成转做的事,为指定对应编号的技能
                // RotateBtnIconEnd is added after the skill so it runs once the skill has fired,
                // and it reads the index that SetWaitBtn stores next.
                warManager.HeroTurnToToDoEvent += skillBtns.RotateBtnIconEnd;//做完后图标旋转完成
                // SetWaitBtn must run before the queued event fires, because RotateBtnIconEnd
                // indexes btns by currWaitBtnIndex.
                skillBtns.SetWaitBtn(0);
            }
        }
        /// <summary>
        /// 技能按钮2点击事件
        /// </summary>
        public void BtnSkill2Cli()
        {
            if (warManager.CurrHero != null)
            {
                warManager.HeroTurnToToDoEvent = warManager.CurrHero.Skill2;//指定待机完成转做的事,为指定对应编号的技能
                warManager.HeroTurnToToDoEvent += skillBtns.RotateBtnIconEnd;//做完后图标旋转完成
                skillBtns.SetWaitBtn(1);
            }
        }
        /// <summary>
        /// 技能按钮3点击事件
        /// </summary>
        public void BtnSkill3Cli()
        {
            if (warManager.CurrHero != null)
            {
                warManager.HeroTurnToToDoEvent = warManager.CurrHero.Skill3;//指定待机完成转做的事,为指定对应编号的技能
                warManager.HeroTurnToToDoEvent += skillBtns.RotateBtnIconEnd;//做完后图标旋转完成
                skillBtns.SetWaitBtn(2);
            }
        }
        /// <summary>
        /// 技能按钮4点击事件
        /// </summary>
        public void BtnSkill4Cli()
        {
            if (warManager.CurrHero != null)
            {
                warManager.HeroTurnToToDoEvent = warManager.CurrHero.Skill4;//指定待机完成转做的事,为指定对应编号的技能
                warManager.HeroTurnToToDoEvent += skillBtns.RotateBtnIconEnd;//做完后图标旋转完成
                skillBtns.SetWaitBtn(3);
            }
        }
        /// <summary>
        /// 换位置按钮点击事件
        /// </summary>
        public void BtnChangeCli()
        {
            // A walking hero can swap at once, but only if no hero is escaping; in any other state
            // the swap is queued until the hero is ready.
            if (warManager.CurrHero != null)
            {
                if (warManager.CurrHero.currState.type == ActorState.Type.Walk)
                {
                    //有人正在逃跑,移动时不能换位置
                    bool noHeroEscaping = true;
                    // Checks every hero, so a single escaping hero blocks the swap.
                    for (int i = 0; i < warManager.heroManager.actors.Count; i++)
                    {
                        if (warManager.heroManager.actors[i].currState.type == ActorState.Type.Escape)
                        {
                            noHeroEscaping = false;
                        }
                    }
                    if (noHeroEscaping)
                    {
                        ChangePos();
                    }
                }
                else
                {
                    // Queues the swap, starts the icon spin through the waiting flag, and locks
                    // the skill buttons, so no skill can replace the swap while it waits.
                    warManager.HeroTurnToToDoEvent = ChangePos;//指定待机完成转做的事,为交换位置
                    warManager.isWaitingForChangePos = true;
                    skillBtns.LockAllBtn(true);
                    // Added after ChangePos, so the button and skills are restored only after the
                    // swap has run.
                    warManager.HeroTurnToToDoEvent += StopBtChangePosIconRotate;//做完后图标停止旋转
                    // The slightly enlarged button scale shows that a swap is pending, and
                    // disabling it blocks further clicks; both are undone in
                    // StopBtChangePosIconRotate.
                    btChangePos.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
                    btChangePos.enabled = false;
                }
            }
        }
        /// <summary>
        /// 暂停
        /// </summary>
        public void BtnPauseCli()
        {
            //弹出暂停菜单
            Window window = PopupManager.Self.Popup(panelPausePrefab, Vector3.zero);
            #region 设定退出的方式
            // The pause dialog is set up and pauses the game right after the popup is created.
            DialogPause pause = window.GetComponent<DialogPause>();
            pause.Init();//设定对应的音乐开启
            pause.GamePause();
            #endregion
            #region 音效
            SoundManager.Self.WindowPushIn();
            // The push-out sound is registered on the window so it plays when the window starts to
            // close.
            window.SetStartOutEvent(SoundManager.Self.WindowPushOut);
            #endregion
        }
        #region 换位置
        /// <summary>
        /// 停止换位图标旋转
        /// </summary>
        private void StopBtChangePosIconRotate()
        {
            // Reverses every change BtnChangeCli made when it queued a swap; unlocking calls
            // RefreshBgs, so only buttons the current rage allows are enabled again.
            skillBtns.LockAllBtn(false);
            warManager.isWaitingForChangePos = false;
            btChangePosIcon.localEulerAngles = Vector3.zero;
            btChangePos.transform.localScale = Vector3.one;
            btChangePos.enabled = true;
        }
        /// <summary>
        /// 换人
        /// </summary>
        private void ChangePos()
        {
            // The hero manager carries out the actual swap.
            warManager.heroManager.ChangePos();
        }
        #endregion
        #region 漂字事件
        /// <summary>
        /// 漂字事件
        /// </summary>
        /// <param name="delay">漂字的延时</param>
        /// <param name="hurtType">伤害类型</param>
        /// <param name="hp">伤害值,如果为负数表示治疗</param>
        /// <param name="pos">位置</param>
        private void DropTextEvent(float delay, Actor.HurtType hurtType, int hp, Vector3 pos)
        {
            // Each damage number runs in its own coroutine, so several delays can overlap.
            StartCoroutine(DropTextEventDelay(delay, hurtType, hp, pos));
        }
        /// <summary>
        /// 延时显示
        /// </summary>
        /// <param name="delay"></param>
        /// <param name="hurtType"></param>
        /// <param name="hp"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        private IEnumerator DropTextEventDelay(float delay, Actor.HurtType hurtType, int hp, Vector3 pos)
        {
            // The number appears only after the given delay.
            yield return new WaitForSeconds(delay);
            DropBlood dropBlood = null;
            #region 设定事件
            // Self-damage uses the normal pool, crit uses the crit pool, and healing uses the heal
            // pool.
            if (hurtType == Actor.HurtType.Normal || hurtType == Actor.HurtType.HurtSelf)
            {
                dropBlood = GetNormalDropBlood();
            }
            else if (hurtType == Actor.HurtType.Crit)
            {
                dropBlood = GetCritDropBlood();
            }
            else if (hurtType == Actor.HurtType.Medical)
            {
                dropBlood = GetMedicalDropBlood();
            }
            #endregion
            // Moves the text left by 0.08 per character so longer numbers stay near the point; for
            // example, 250 has 3 characters, so x drops by 0.24, and a minus sign counts as a
            // character.
            pos.x -= hp.ToString().Length * 0.08f;
            //播放飘血
            #region 播放飘血
            if (hurtType == Actor.HurtType.Medical)
            {
                // Heals get a plus sign; self-damage also gets a plus sign but is drawn in red;
                // every other case shows the bare number.
                dropBlood.SetText("+" + hp, pos);
            }
            else if (hurtType == Actor.HurtType.HurtSelf)
            {
                dropBlood.SetText("+" + hp, pos, Color.red);
            }
            else
            {
                dropBlood.SetText(string.Empty + hp, pos);
            }
            #endregion
            //释放协程
            StopCoroutine("StartCoroutine");
        }
        /// <summary>
        /// 获取普通伤害飘血
        /// </summary>
        /// <returns></returns>
        private DropBlood GetNormalDropBlood()
        {
            // An entry is free when its local Y equals DropBlood.outPosY, the position it rests at
            // while idle; the first free entry is returned.
            int count = normalDropBloodsReusePool.Count;
            for (int i = 0; i < count; i++)
            {
                DropBlood dropBlood = normalDropBloodsReusePool[i];
                if (dropBlood.trans.localPosition.y == DropBlood.outPosY)
                {
                    return dropBlood;
                }
            }
            // When every pooled entry is in use, a new instance is made and added, so the pool
            // grows to the largest number shown at once and never shrinks.
            DropBlood db = ((GameObject)Instantiate(Resources.Load("Prefabs/dropBlood"))).GetComponent<DropBlood>();
            normalDropBloodsReusePool.Add(db);
            return db;
        }
        /// <summary>
        /// 获取暴击伤害飘血
        /// </summary>
        /// <returns></returns>
        private DropBlood GetCritDropBlood()
        {
            // Same reuse rule as the normal pool, using the crit prefab.
            int count = critDropBloodsReusePool.Count;
            for (int i = 0; i < count; i++)
            {
                DropBlood dropBlood = critDropBloodsReusePool[i];
                if (dropBlood.trans.localPosition.y == DropBlood.outPosY)
                {
                    return dropBlood;
                }
            }
            DropBlood db = ((GameObject)Instantiate(Resources.Load("Prefabs/dropCritBlood"))).GetComponent<DropBlood>();
            critDropBloodsReusePool.Add(db);
            return db;
        }
        /// <summary>
        /// 获取治疗飘血
        /// </summary>
        /// <returns></returns>
        private DropBlood GetMedicalDropBlood()
        {
            // Same reuse rule as the normal pool, using the heal prefab.
            int count = medicalDropBloodsReusePool.Count;
            for (int i = 0; i < count; i++)
            {
                DropBlood dropBlood = medicalDropBloodsReusePool[i];
                if (dropBlood.trans.localPosition.y == DropBlood.outPosY)
                {
                    return dropBlood;
                }
            }
            DropBlood db = ((GameObject)Instantiate(Resources.Load("Prefabs/dropAddBlood"))).GetComponent<DropBlood>();
            medicalDropBloodsReusePool.Add(db);
            return db;
        }
        #endregion
        #region 物品事件
        /// <summary>
        /// 战斗胜利后掉落物品面板逐个飘向指定位置
        /// </summary>
        /// <param name="startPos"></param>
        /// <param name="type">物品类型(金币9/锻造石8/徽章7/...)</param>
        /// <param name="goldCount">个数</param>
        /// <param name="color">品质颜色</param>
        /// <param name="item">物品</param>
        private void OnWarGainFly(Vector3 startPos, int type, int goldCount, int color, Item item)
        {
            // Type 9 is gold, 8 is forge stone, 7 is a badge, and 1 to 6 are equipment; any other
            // type spawns nothing.
            switch (type)
            {
                case 9://金币
                    // Gold spawns one flying coin per unit, so a count of 5 sends five coins to
                    // the gold icon.
                    for (int i = 0; i < goldCount; i++)
                    {
                        DropItemFly.CreateAItem("Prefabs/DropGoldFly", startPos, warManager.goldFlyToPoint.position);
                    }
                    break;
                case 8://锻造石
                    GameObject dropCrystalFly = DropItemFly.CreateAItem("Prefabs/DropCrystalFly", startPos, warManager.itemFlyToPoint.position);
                    CrystalItem crystalItem = dropCrystalFly.GetComponent<CrystalItem>();
                    // The item is cast to the crystal item type to fill the flying icon's content.
                    crystalItem.SetContent((Item_Crystal)item);
                    break;
                case 7://徽章
                    DropItemFly.CreateAItem("Prefabs/DropBadgeFly", startPos, warManager.badgeFlyToPoint.position);
                    break;
                default://装备
                    // Equipment types 1 to 6 fly to the item icon and show the equipment's
                    // content.
                    if (type >= 1 && type <= 6)
                    {
                        GameObject dropEquipFly = DropItemFly.CreateAItem("Prefabs/DropEquipFly", startPos, warManager.itemFlyToPoint.position);
                        EquipItem equipItem = dropEquipFly.GetComponent<EquipItem>();
                        equipItem.SetContent((Item_Equip)item);
                    }
                    break;
            }
        }
        #endregion
        #region 游戏结束事件
        /// <summary>
        /// 游戏结束
        /// </summary>
        private void OnGameOver(bool isWin, float uiChangeDelay)
        {
            // The result is stored in a field because the delayed call takes no arguments.
            this.isWin = isWin;
            // The delay gives the death animations time to play before the UI changes.
            Invoke("OnGameOverDelay", uiChangeDelay);
        }
        /// <summary>
        /// 游戏结束,主角和敌人死亡动作播放完毕,ui跳转
        /// </summary>
        private void OnGameOverDelay()
        {
            // Cancels every other pending call of this method, so the game-over panel is shown at
            // most once per batch of calls.
            CancelInvoke("OnGameOverDelay");
            panelGameOver.In(isWin);
        }
        #endregion
        #endregion
    }
}
