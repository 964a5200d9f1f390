/*
 * Shows the hero team's rage as three 100-point bars plus a flame color, and lights up to four
 * skill buttons at rage steps of 30. SceneWar feeds it through events: ChangeSkillIcon when the
 * current hero changes, RefreshRage when rage changes, SetWaitBtn when a skill is queued,
 * RotateBtnIconEnd after the skill fires, and LockAllBtn while a swap is pending. Rage is read
 * from SceneWar.self, so the battle scene's Awake must run first. lightBtnCount holds the last lit
 * count, so locks and waits can restore exactly those buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using Core;
using BTool;

namespace UI
{
    /// <summary>
    /// 技能按钮页
    /// </summary>
    internal class SkillBtns : BMonoBehaviour
    {
        /// <summary>
        /// 怒气条1
        /// </summary>
        public BSlider slider1;
        /// <summary>
        /// 怒气条2
        /// </summary>
        public BSlider slider2;
        /// <summary>
        /// 怒气条3
        /// </summary>
        public BSlider slider3;
        /// <summary>
        /// 按钮们
        /// </summary>
        public Btn[] btns;
        /// <summary>
        /// 火焰
        /// </summary>
        public Image fire;
        /// <summary>
        /// 满怒气时的音效
        /// </summary>
        public EffectPlayer effect;
        /// <summary>
        /// 按钮颜色 - 黄
        /// </summary>
        Color yellow = new Color(1, 0.88f, 0);
        /// <summary>
        /// 按钮颜色 - 橙
        /// </summary>
        Color orange = new Color(1, 0.47f, 0);
        /// <summary>
        /// 按钮颜色 - 红
        /// </summary>
        Color red = new Color(1, 0, 0);
        /// <summary>
        /// 灰色 - 技能按钮
        /// </summary>
        Color grayForSkillBg = new Color(0.55f, 0.55f, 0.55f);
        /// <summary>
        /// 灰色 - 怒气条
        /// </summary>
        Color graySliderBar = new Color(0.286f, 0.286f, 0.286f);
        /// <summary>
        /// 怒气回满后要点亮的按钮索引
        /// </summary>
        int lightBtnCount;
        /// <summary>
        /// 怒气回满后现在亮的按钮索引
        /// </summary>
        int currLightBtnCount = -1;
        /// <summary>
        /// 当前等待点击的技能按钮索引,没有时为-1
        /// </summary>
        internal int currWaitBtnIndex = -1;
        /// <summary>
        /// 主角
        /// </summary>
        Hero currHero;

        /// <summary>
        /// 得到按钮的对应颜色框 注:本地
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        Sprite GetColorBg(int index)
        {
            // Needs currHero to be set, which happens in ChangeSkillIcon; the sprite path comes
            // from that hero's skill at the given index.
            return (Resources.Load(currHero.GetSkill(index).GetBgSpritePath(true), typeof(Sprite)) as Sprite);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        void Awake()
        {
            // Caches each button's Image once, so icon swaps later do not need to look it up.
            for (int i = 0; i < btns.Length; i++)
            {
                btns[i].btnImage = btns[i].btn.GetComponent<Image>();
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        void Start()
        {
            // RefreshRage lights the buttons for the current rage; the bars and flame are then
            // reset to empty and black.
            RefreshRage(false);
            fire.color = Color.black;
            slider1.SetValue(0);
            slider2.SetValue(0);
            slider3.SetValue(0);
            // InitShadow runs after SetValue(0), so each bar's shadow starts from empty.
            slider1.InitShadow();
            slider2.InitShadow();
            slider3.InitShadow();
        }

        /// <summary>
        /// 图标旋转
        /// </summary>
        protected override void BUpdate()
        {
            base.BUpdate();
            #region 待x1旋转
            // Only the button waiting for its skill spins, at 100 degrees per second clockwise; -1
            // means none.
            if (currWaitBtnIndex >= 0)
            {
                btns[currWaitBtnIndex].bg.transform.Rotate(0, 0, -100 * Time.deltaTime);
            }
            #endregion
        }

        /// <summary>
        /// 更换为双当前英雄技能按钮图标
        /// </summary>
        /// <param name="hero"></param>
        internal void ChangeSkillIcon(Actor hero)
        {
            // Does nothing for a null hero or the same hero, so repeated events do not reload
            // sprites.
            if (hero != null && currHero != hero)
            {
                currHero = (Hero)hero;
                for (int i = 0; i < btns.Length; i++)
                {
                    #region 只有现怒气满足当前技能,更换spirte
                    // Button i needs 30*i rage; for example, rage 65 lights buttons 0, 1 and 2,
                    // and button 3 stays gray until rage reaches 90.
                    if (SceneWar.self.warManager.heroManager.rage >= 30 * i)
                    {
                        btns[i].bg.sprite = GetColorBg(i);
                    }
                    else
                    {
                        btns[i].bg.sprite = (Resources.Load(UISpritePath.SkillBgs_big.gray, typeof(Sprite))) as Sprite;
                    }
                    #endregion
                    #region 替换技能icon
                    // The icon changes on every button, lit or not.
                    btns[i].btnImage.sprite = (Sprite)Resources.Load(currHero.GetSkill(i).iconPath, typeof(Sprite));
                    #endregion
                }
            }
        }

        /// <summary>
        /// 刷新怒气条
        /// </summary>
        internal void RefreshRage(bool playSound)
        {
            float rage = SceneWar.self.warManager.heroManager.rage;
            // Each bar holds 100 rage; for example, rage 150 fills bar 1, sets bar 2 to 0.5 and
            // empties bar 3, with a yellow flame.
            if (rage <= 100)
            {
                // The flame turns to the next color only at the exact full value: yellow at 100,
                // orange at 200, red at 300.
                fire.color = rage == 100 ? yellow : Color.black;
                slider1.SetValue(rage / 100);
                slider2.SetValue(0);
                slider3.SetValue(0);
                // The shadow of the next bar up is reset whenever rage drops back into a lower
                // band.
                slider2.InitShadow();
            }
            else if (rage <= 200)
            {
                fire.color = rage == 200 ? orange : yellow;
                slider1.SetValue(1);
                rage -= 100;
                slider2.SetValue(rage / 100);
                slider3.SetValue(0);
                slider3.InitShadow();
            }
            else
            {
                fire.color = rage == 300 ? red : orange;
                slider1.SetValue(1);
                slider2.SetValue(1);
                rage -= 200;
                slider3.SetValue(rage / 100);
            }
            #region 显示对应怒气的技能按钮
            // Rage below 30 lights 1 button, below 60 lights 2, below 90 lights 3, and otherwise
            // all 4; buttons are redrawn only when this count changes.
            if (SceneWar.self.warManager.heroManager.rage < 30)
            {
                if (currLightBtnCount != 1)
                {
                    currLightBtnCount = 1;
                    RefreshBgs(currLightBtnCount);
                }
            }
            else if (SceneWar.self.warManager.heroManager.rage < 60)
            {
                if (currLightBtnCount != 2)
                {
                    currLightBtnCount = 2;
                    RefreshBgs(currLightBtnCount);
                }
            }
            else if (SceneWar.self.warManager.heroManager.rage < 90)
            {
                if (currLightBtnCount != 3)
                {
                    currLightBtnCount = 3;
                    RefreshBgs(currLightBtnCount);
                }
            }
            else
            {
                if (currLightBtnCount != 4)
                {
                    currLightBtnCount = 4;
                    RefreshBgs(currLightBtnCount);
                }
            }
            #endregion
            // The sound can play even when the lit count has not changed.
            if (playSound)
            {
                #region 播放满足后音效
                effect.Play();
                #endregion
            }
        }
        /// <summary>
        /// 刷新技能们的颜色
        /// </summary>
        /// <param name="lightBtnCount"></param>
        private void RefreshBgs(int lightBtnCount)
        {
            // Stores the count so LockAllBtn, SetWaitBtn and RotateBtnIconEnd can restore the same
            // buttons later.
            this.lightBtnCount = lightBtnCount;
            for (int i = 0; i < 4; i++)
            {
                // A count of 2 lights buttons 0 and 1.
                if (i <= lightBtnCount - 1)
                {
                    #region 怒气满足了这个技能，技能按钮点亮
                    // Lit buttons get the skill's colored background and accept clicks.
                    btns[i].bg.sprite = GetColorBg(i);
                    btns[i].bg.color = Color.white;
                    btns[i].btn.enabled = true;
                    #endregion
                }
                else
                {
                    #region 怒气不足，技能按钮切变灰
                    // Unlit buttons get the gray background and tint and are disabled.
                    btns[i].bg.sprite = (Resources.Load(UISpritePath.SkillBgs_big.gray, typeof(Sprite))) as Sprite;
                    btns[i].bg.color = grayForSkillBg;
                    btns[i].btn.enabled = false;
                    #endregion
                }
            }
        }
        /// <summary>
        /// 设置当前待温按钮
        /// </summary>
        /// <param name="index"></param>
        internal void SetWaitBtn(int index)
        {
            // This index drives the spin in BUpdate and tells RotateBtnIconEnd which button to
            // reset.
            currWaitBtnIndex = index;
            #region 锁换人按钮
            // The swap button stays locked until RotateBtnIconEnd restores it.
            SceneWar.self.btChangePos.enabled = false;
            SceneWar.self.btChangePos.GetComponent<Image>().color = grayForSkillBg;
            #endregion
            #region 浅色可点击按钮
            for (int i = 0; i < btns.Length; i++)
            {
                // Every button is disabled; lit buttons other than the chosen one are dimmed, and
                // the chosen one keeps its color.
                btns[i].btn.enabled = false;
                if (i != index && i <= lightBtnCount - 1)
                {
                    btns[i].bg.color = graySliderBar;
                }
            }
            #endregion
        }
        /// <summary>
        /// 锁/解锁所有技能
        /// </summary>
        internal void LockAllBtn(bool locked)
        {
            // Locking disables and dims every button; unlocking resets the tint to white and then
            // lets RefreshBgs decide which buttons are enabled.
            if (locked)
            {
                for (int i = 0; i < btns.Length; i++)
                {
                    btns[i].btn.enabled = false;
                    btns[i].bg.color = graySliderBar;
                }
            }
            else
            {
                for (int i = 0; i < btns.Length; i++)
                {
                    btns[i].bg.color = Color.white;
                }
                RefreshBgs(lightBtnCount);
            }
        }
        #region 技能按钮点击事件
        /// <summary>
        /// 旋转完成后解锁所有按钮等待换人
        /// </summary>
        internal void RotateBtnIconEnd()
        {
            // Reverses SetWaitBtn: the swap button is restored, then the buttons are redrawn for
            // the stored lit count.
            SceneWar.self.btChangePos.GetComponent<Image>().color = Color.white;
            SceneWar.self.btChangePos.enabled = true;
            for (int i = 0; i < btns.Length; i++)
            {
                btns[i].bg.color = Color.white;
            }
            RefreshBgs(lightBtnCount);
            // Needs currWaitBtnIndex to still hold the index set by SetWaitBtn; it is cleared to
            // -1 only at the end.
            btns[currWaitBtnIndex].bg.transform.localEulerAngles = Vector3.zero;
            #region 播点击技能图片变大消失
            // A copy of the background is made next to the original with the same transform, so
            // the copy can grow and fade while the real button stays in place.
            GameObject go = btns[currWaitBtnIndex].bg.gameObject;
            //克隆对象
            GameObject iconClone = (GameObject)Instantiate(go);
            iconClone.transform.SetParent(go.transform.parent);
            iconClone.transform.localPosition = go.transform.localPosition;
            iconClone.transform.localEulerAngles = go.transform.localEulerAngles;
            iconClone.transform.localScale = go.transform.localScale;
            //克隆对象播放变大并消失的动画
            BTools.Scale(iconClone.transform, new Vector3(2, 2, 2), 0.5f);
            BTools.Alpha(iconClone.transform, 0, 0.5f, () => AlphaEnd(iconClone));
            #endregion
            currWaitBtnIndex = -1;
        }
        private void AlphaEnd(GameObject clone)
        {
            // Each fade destroys its own clone, so a newer clone made before an older fade ends
            // plays to its end.
            if (clone != null)
            {
                Destroy(clone);
            }
        }
        #endregion
        #region 类
        /// <summary>
        /// 三元技能中的一个技能按钮
        /// </summary>
        [System.Serializable]
        public class Btn
        {
            /// <summary>
            /// 按钮背景框
            /// </summary>
            public Image bg;
            /// <summary>
            /// 按钮
            /// </summary>
            public Button btn;
            /// <summary>
            /// 按钮图片 注：子类
            /// </summary>
            internal Image btnImage;
        }
        #endregion
    }
}
