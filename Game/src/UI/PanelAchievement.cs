/*
 * Hosts the two achievement tabs and the five-slot arrays that the tabs' RefreshData fill. In
 * stores a back callback, reloads both tabs' art for the current map, opens the equipment tab and
 * slides the board in. GainStars pays the reward of whichever tab is active, advances that row's
 * layer, refreshes and saves. The back button, or Escape while the panel is active, hides the
 * panel and calls the stored callback once.
 */
using UnityEngine;
using UnityEngine.UI;
namespace UI
{
    public class PanelAchievement : MonoBehaviour
    {
        public EquipsAchievement equipsAchievement;                                // 节点
        public MonstersAchievement monstersAchievement;
        /// <summary>
        /// Placed at y 640 by Out and tweened to y 0 over 0.4 s by In.
        /// </summary>
        public Transform baord;                                                    // 面板节点

        // 返回时的动作委托
        internal delegate void BackDetegate();
        /// <summary>
        /// Cleared after it runs, so a later back press does not call it again.
        /// </summary>
        internal BackDetegate BackEvent;

        // 星星件图标
        public Image[] starIcons = new Image[5];
        // 星星件文本
        public Text[] starTexts = new Text[5];
        // 完成按钮结构
        public Image[] btnIcons = new Image[5];
        // 标签按钮结构
        public Button[] btnTabs = new Button[2];
        // 按钮是否开启
        internal bool[] btnsIsOpen = new bool[5];

        // 初始化
        private void Start()
        {
            transform.localPosition = Vector3.zero;
            // Out deactivates the GameObject, so Update, and the Escape check with it, runs only
            // while the panel is open.
            Out();
        }

        // update
        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                BtnBackCli();
            }
        }

        // 成就界面淡入
        internal void In(BackDetegate BackEvent)
        {
            this.BackEvent = BackEvent;

            gameObject.SetActive(true);
            // Both tabs' art is reloaded on every open because it depends on the current map; only
            // the equipment tab's data is refreshed here, through its In.
            equipsAchievement.RefreshEquipIcons();
            monstersAchievement.RefreshEnemys();
            equipsAchievement.In();
            monstersAchievement.Out();
            BTool.BTools.Move(baord, new Vector3(baord.localPosition.x, 0, baord.localPosition.z), 0.4f, false, BTool.BTween.EaseType.BackEaseOut);
            Core.SoundManager.Self.WindowPushIn();
        }

        // 成就界面淡出
        internal void Out()
        {
            baord.localPosition = new Vector3(baord.localPosition.x, 640f, baord.localPosition.z);
            gameObject.SetActive(false);
        }

        // 0按钮点击事件
        public void Btn0Cli()
        {
            GainStars(0);
        }

        // 1按钮点击事件
        public void Btn1Cli()
        {
            GainStars(1);
        }

        // 2按钮点击事件
        public void Btn2Cli()
        {
            GainStars(2);
        }

        // 3按钮点击事件
        public void Btn3Cli()
        {
            GainStars(3);
        }

        // 4按钮点击事件
        public void Btn4Cli()
        {
            GainStars(4);
        }

        // 领取星灵
        private void GainStars(int row)
        {
            if (!btnsIsOpen[row])
            {
                Core.SoundManager.Self.Err();
                return;
            }
            // The active tab picks which achievement pays out. For example, starColor 2 and
            // starCount 5 add 5 to Stars[2]. The CurrLayer increment makes RefreshData read the
            // next layer's target and reward.
            if (equipsAchievement.gameObject.activeInHierarchy)
            {
                Core.Global.Self.ItemManager.Stars[equipsAchievement.sameColors[row].starColor] += equipsAchievement.sameColors[row].starCount;
                RemindFly.ShowNewRemind(RemindFly.RemindFlyType.Star, equipsAchievement.sameColors[row].starColor, string.Empty+ equipsAchievement.sameColors[row].starCount);
                Core.Global.Self.LevelManager.CurrMap.equipAchievement.CurrLayer[row]++;
                equipsAchievement.RefreshData();
            }
            else
            {
                Core.Global.Self.ItemManager.Stars[monstersAchievement.sameColors[row].starColor] += monstersAchievement.sameColors[row].starCount;
                RemindFly.ShowNewRemind(RemindFly.RemindFlyType.Star, monstersAchievement.sameColors[row].starColor,string.Empty+ monstersAchievement.sameColors[row].starCount);
                Core.Global.Self.LevelManager.CurrMap.monsterAchievement.CurrLayer[row]++;
                monstersAchievement.RefreshData();
            }
            // Saved after the layer increment so the claim and the new layer are stored together.
            Core.Global.Self.SavePlayerData();
            Core.SoundManager.Self.StarInlay_StarUpgrade_EquipUpgrade();
        }

        // 装备成就点击事件
        public void BtnEquipCli()
        {           
            equipsAchievement.In();
            monstersAchievement.Out();
            Core.SoundManager.Self.OpenWindow_BtnNormal();
        }

        // 怪物成就点击事件
        public void BtnMonsterCli()
        {
            equipsAchievement.Out();
            monstersAchievement.In();
            Core.SoundManager.Self.OpenWindow_BtnNormal();
        }

        // 返回按钮点击事件
        public void BtnBackCli()
        {
            // The panel is hidden before the callback runs, and then the callback is cleared.
            Out();
            if (BackEvent != null)
            {
                BackEvent();
                BackEvent = null;
            }
            Core.SoundManager.Self.CloseWindow_BtnBack();
        }
    }
}
