/*
 * Runs the end-of-battle result panel, which lists the items won in pages of eight, slides in,
 * shows a win or lose title, then counts gold, badges and stars up in turn. Start puts everything
 * in its hidden state and deactivates the panel, so it must have run before In. In builds the item
 * grid and fades hideTrans for one second before BoardIn slides the panel down. The title's
 * callback sets the static stage to 1, Update steps the matching TextScaleAnim, and each counter
 * advances the stage when it finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using BTool;
using Core;

namespace UI
{
    public class PanelGameOver : MonoBehaviour
    {
        public Image titleWin;
        public Image titleLost;

        public Image badgeIcon;

        public Text textGold;
        public Text textBadge;
        public Text textStar;

        public Text textPage;
        public BScroll bScroll;

        public GameObject equipPrefab;
        public GameObject crystalPrefab;


        /// <summary>
        /// Faded out by In over one second, then deactivated in BoardIn.
        /// </summary>
        public Transform[] hideTrans;

        private bool isWin;

        private TextScaleAnim goldTextAnim;
        private TextScaleAnim badgeTextAnim;
        private TextScaleAnim starTextAnim;

        void Start()
        {
            // Starts at local y 600; BoardIn slides it to 0.
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, 600, 0);

            // The win title starts three times larger and transparent so TitleIn can scale it down
            // to full size while it fades in.
            BTool.BTools.Scale(titleWin.transform, new Vector3(3, 3, 3));
            BTool.BTools.Alpha(titleWin.transform, 0);
            titleWin.enabled = false;

            // The lose title starts at y 380 and bounces to 267 in TitleIn.
            titleLost.transform.localPosition = new Vector3(0, 380);
            titleLost.enabled = false;


            textGold.text = "+ 0";
            textBadge.text = "+ 0";
            textStar.text = "+ 0";

            textGold.color = Color.white;
            textBadge.color = Color.white;
            textStar.color = Color.white;

            goldTextAnim = new TextScaleAnim(textGold, TextType.Gold);
            badgeTextAnim = new TextScaleAnim(textBadge, TextType.Badge);
            starTextAnim = new TextScaleAnim(textStar, TextType.Star);

            badgeIcon.sprite = Resources.Load(UISpritePath.MapIcons.badgeIcons[Global.Self.LevelManager.CurrMapIndex], typeof(Sprite)) as Sprite;



            gameObject.SetActive(false);

            // Stage 0 keeps every counter idle until the title finishes.
            currTextScaleAnim = 0;
        }

        /// <summary>
        /// Rounds the item count up to whole pages of eight, with at least one page: 0 or 8 items
        /// give 1 page, 9 or 16 give 2, and 17 give 3. Every slot on every page gets an entry, and
        /// slots past the last item get an empty equip entry.
        /// </summary>
        void SetItems()
        {
            int yu = SceneWar.self.warManager.CurrWarGain.items.Count % 8;
            if (SceneWar.self.warManager.CurrWarGain.items.Count <= 8)
            {
                pageCount = 1;
            }
            else
            {
                if (yu == 0)
                {
                    pageCount = SceneWar.self.warManager.CurrWarGain.items.Count / 8;
                }
                else
                {
                    pageCount = (SceneWar.self.warManager.CurrWarGain.items.Count / 8) + 1;
                }
            }

            int count = pageCount * 8;

            Transform[] itemsBig = new Transform[count];

            for (int i = 0; i < count; i++)
            {
                GameObject greatItem = null;
                if (i < SceneWar.self.warManager.CurrWarGain.items.Count)
                {
                    Item item = SceneWar.self.warManager.CurrWarGain.items[i];
                    // The exact type comparison picks the equip or crystal prefab, and each
                    // instance name gets its slot index as a suffix.
                    if (item.GetType() == typeof(Item_Equip))
                    {
                        greatItem = GameObject.Instantiate(equipPrefab) as GameObject;
                        greatItem.name = greatItem.name + "_" + i;
                        greatItem.transform.SetParent(bScroll.transform);
                        EquipItem greatEquipItem = greatItem.GetComponent<EquipItem>();
                        greatEquipItem.SetContent((Item_Equip)item);
                        greatEquipItem.newPoint.enabled = false;

                    }
                    else if (item.GetType() == typeof(Item_Crystal))
                    {
                        greatItem = GameObject.Instantiate(crystalPrefab) as GameObject;
                        greatItem.name = greatItem.name + "_" + i;
                        greatItem.transform.SetParent(bScroll.transform);
                        CrystalItem greatCrystalItem = greatItem.GetComponent<CrystalItem>();
                        greatCrystalItem.SetContent((Item_Crystal)item);
                    }
                }
                else
                {
                    //空白
                    greatItem = GameObject.Instantiate(equipPrefab) as GameObject;
                    greatItem.name = greatItem.name + "_" + i;
                    greatItem.transform.SetParent(bScroll.transform);
                    EquipItem greatEquipItem = greatItem.GetComponent<EquipItem>();
                    greatEquipItem.SetContent(null);
                }

                itemsBig[i] = greatItem.transform;
            }

            bScroll.pageCount = pageCount;
            bScroll.SetPos(itemsBig, Vector3.one);

            // Called once with page 0 so the label reads 1/N before any scrolling.
            bScroll.OnPageChangeEvent = OnChangePage;
            OnChangePage(0);
        }

        /// <summary>
        /// Shows the label only when there is more than one page, counting from 1, so index 1 of 3
        /// pages reads 2/3.
        /// </summary>
        private void OnChangePage(int targetPageIndex)
        {
            if (pageCount <= 1)
            {
                textPage.enabled = false;
            }
            else
            {
                textPage.enabled = true;
                textPage.text = (targetPageIndex + 1) + "/" + pageCount;
            }
        }

        /// <summary>
        /// Each call builds the item grid again, then schedules BoardIn for when the one-second
        /// fade ends.
        /// </summary>
        internal void In(bool isWin)
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }

            this.isWin = isWin;

            SetItems();

            float timeDelay = 1;


            for (int i = 0; i < hideTrans.Length; i++)
            {
                BTool.BTools.Alpha(hideTrans[i], 0, timeDelay);
            }

            Invoke("BoardIn", timeDelay);
        }

        void BoardIn()
        {
            // Drops any other pending BoardIn call, so repeated In calls still produce one slide.
            CancelInvoke("BoardIn");

            //提前把3分之一的物体关了
            for (int i = 0; i < hideTrans.Length; i++)
            {
                hideTrans[i].gameObject.SetActive(false);
            }


            gameObject.SetActive(true);

            // BackEaseOut over 0.3 s; TitleIn follows when the slide ends.
            BTool.BTools.Move(this.transform, new Vector3(this.transform.localPosition.x, 0, 0), 0.3f, false, BTool.BTween.EaseType.BackEaseOut, TitleIn);
        }

        void TitleIn()
        {

            // Endless wins skip the title and go straight to the counters. The lose music starts
            // together with the one-second bounce, while the win music waits for TitleInEnd.
            if (isWin)
            {
                if (Global.Self.LevelManager.CurrMap.CurrLevel.type == Level.Type.Endless)
                {
                    TitleInEnd();
                }
                else
                {
                    titleWin.enabled = true;
                    BTool.BTools.Alpha(titleWin.transform, 1, 0.3f);
                    BTool.BTools.Scale(titleWin.transform, Vector3.one, 0.6f, BTool.BTween.EaseType.ExpoEaseIn, TitleInEnd);
                }
            }
            else
            {
                titleLost.enabled = true;
                BTool.BTools.Move(titleLost.transform, new Vector3(0, 267, 0), 1f, false, BTool.BTween.EaseType.BounceEaseOut, TitleInEnd);
                SoundManager.Self.PlayLoseMusic();

            }
        }

        private void TitleInEnd()
        {
            if (isWin)
            {
                SoundManager.Self.PlayWinMusic();
            }

            // Stage 1 runs the gold counter, stage 2 badges and stage 3 stars; from 4 up nothing
            // runs.
            currTextScaleAnim = 1;
        }

        /// <summary>
        /// Static, so it is shared by every panel and written from the nested TextScaleAnim; Start
        /// resets it to 0.
        /// </summary>
        private static int currTextScaleAnim;

        private int pageCount;

        private void Update()
        {
            if (currTextScaleAnim == 1)
            {
                goldTextAnim.Update();
            }
            else if (currTextScaleAnim == 2)
            {
                badgeTextAnim.Update();
            }
            else if (currTextScaleAnim == 3)
            {
                starTextAnim.Update();
            }
        }

        /// <summary>
        /// Resumes play before loading the Level scene through a fade.
        /// </summary>
        public void BtnConfirmCli()
        {
            SceneWar.self.warManager.GamePlay(true);
            BTool.BTools.FadeLoadLevel("Level", true);
            SoundManager.Self.SellAndGainGold_CloseResultWindow();
        }

        /// <summary>
        /// Counts one text label up to a war gain total, then spawns a growing, fading copy of it.
        /// </summary>
        private class TextScaleAnim
        {
            private Text text;

            private int currValue;
            private int valueAdd;

            private TextType textType;

            public TextScaleAnim(Text text, TextType textType)
            {
                this.text = text;
                this.textType = textType;

                // -1 marks the step as not yet computed; it is fixed on the first update that sees
                // a positive target.
                valueAdd = -1;

            }

            public void Update()
            {
                // Runs only every third frame, so a counter needing 20 steps takes about 60
                // frames.
                if (Time.frameCount % 3 == 0)
                {
                    int targetValue = 0;
                    if (textType == TextType.Gold)
                    {
                        targetValue = Core.WarManager.self.CurrWarGain.golds;
                    }
                    else
                    {
                        if (textType == TextType.Badge)
                        {
                            targetValue = Core.WarManager.self.CurrWarGain.badges;
                        }
                        else
                        {
                            if (textType == TextType.Star)
                            {
                                // Gold and badges are read through WarManager.self, stars through
                                // SceneWar's war manager.
                                targetValue = SceneWar.self.warManager.CurrWarGain.star;
                            }
                        }
                    }


                    if (targetValue > 0)
                    {
                        if (valueAdd == -1)
                        {
                            // The step is a twentieth of the target by integer division, at least
                            // 1. A target of 45 gives step 2 and reaches 45 on the 23rd step,
                            // clamping 46 down. A target of 7 gives step 1 and takes 7 steps.
                            valueAdd = targetValue / 20;
                            if (valueAdd == 0)
                            {
                                valueAdd = 1;
                            }
                        }


                        if (currValue < targetValue)
                        {
                            currValue += valueAdd;
                            if (currValue > targetValue)
                            {
                                currValue = targetValue;
                            }

                            if (text)
                            {
                                text.text = "+ " + currValue;
                                // Turns green while counting; a label whose target is 0 keeps its
                                // white "+ 0".
                                text.color = new Color(0, 1, 0);
                            }

                        }
                        else
                        {

                            //放个文字放大+淡出的动画
                            newTextGo = GameObject.Instantiate(text.gameObject) as GameObject;
                            newTextGo.transform.SetParent(text.transform.parent);
                            newTextGo.transform.localPosition = text.transform.localPosition;
                            newTextGo.transform.localScale = text.transform.localScale;

                            // The copy grows to three times the label's scale while fading over
                            // 0.7 s, then ScaleEnd destroys it; the label itself stays.
                            BTool.BTools.Scale(newTextGo.transform, text.transform.localScale * 3, 0.7f);
                            BTool.BTools.Alpha(newTextGo.transform, 0, 0.7f, ScaleEnd);

                            currTextScaleAnim++;
                        }


                    }
                    else
                    {
                        // A zero or negative total moves straight to the next stage.
                        currTextScaleAnim++;
                    }
                }
            }
            /// <summary>
            /// Holds the latest copy so ScaleEnd can destroy it.
            /// </summary>
            GameObject newTextGo;
            void ScaleEnd()
            {
                if (newTextGo)
                {
                    Destroy(newTextGo);
                }
            }
        }

        enum TextType
        {
            Gold,
            Badge,
            Star
        }
    }
}
