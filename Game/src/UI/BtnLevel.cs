/*
 * Shows one level-select button in an open or locked state for four level kinds: war, two houses
 * and endless. SetLevelIndex and SetType store the button's index and kind; SetContent stores open
 * state and stars, then toggles child images by kind. Awake caches the outline Image from this
 * object, so SetContent must run after Awake. It also reads the type set earlier, so SetType comes
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using Core;
using BTool;

namespace UI
{
    class BtnLevel : MonoBehaviour
    {
        [SerializeField]
        public SkeletonAnimation actor;
        Image outLine;
        [SerializeField]
        public Image bg;
        [SerializeField]
        public Image starBg;
        [SerializeField]
        public Image star1;
        [SerializeField]
        public Image star2;
        [SerializeField]
        public Image star3;
        [SerializeField]
        public Text text;
        [SerializeField]
        public Image Lock;
        [SerializeField]
        public Image House1;
        [SerializeField]
        public Image House2;
        [SerializeField]
        public Image Head;
        [SerializeField]
        public Image nextMapIcon;
        /// <summary>
        /// Index 0 is the earned-star sprite and index 1 the unearned one, as SetContent picks
        /// them.
        /// </summary>
        [SerializeField]
        public Sprite[] starSprites = new Sprite[2];

        LevelType type = LevelType.War;
        /// <summary>
        /// Writes the same field as SetType; both must be called before SetContent to take effect.
        /// </summary>
        internal LevelType Type { get { return type; } set { type = value; } }

        bool isOpen = false;
        internal bool IsOpen { get { return isOpen; } }

        int index = 0;
        internal int Index { get { return index; } }

        int starCount = 0;
        internal int StarCount { get { return starCount; } }

        /// <summary>
        /// The numeric values are set explicitly; SetContent only compares by name.
        /// </summary>
        internal enum LevelType
        {
            War = 0,
            House1 = 1,
            House2 = 2,
            Endless = 3,
        }

        void Awake()
        {
            outLine = GetComponent<Image>();
        }

        internal void SetLevelIndex(int index)
        {
            this.index = index;
        }

        internal void SetType(LevelType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Stores isOpen and starCount for the read-only properties, then styles the button. Open
        /// buttons get a white background, black icons and no outline. Locked ones get a black
        /// background, icons greyed with tempColor and the outline on. The kind then chooses which
        /// of actor, star bar, lock, house, head and score text are visible.
        /// </summary>
        internal void SetContent(bool isOpen, SkeletonAnimation skeletonAnimation, Color color, int starCount)
        {
            this.isOpen = isOpen;
            this.starCount = starCount;
            Color tempColor = new Color(0.3f, 0.3f, 0.3f);

            if (isOpen)
            {
                outLine.enabled = false;


                // A star counts as earned when starCount reaches its position; for example
                // starCount 2 fills star1 and star2 and leaves star3 empty.
                star1.sprite = starCount >= 1 ? starSprites[0] : starSprites[1];
                star2.sprite = starCount >= 2 ? starSprites[0] : starSprites[1];
                star3.sprite = starCount >= 3 ? starSprites[0] : starSprites[1];

                bg.color = Color.white;
                Lock.color = Color.black;
                House1.color = Color.black;
                House2.color = Color.black;
                Head.color = Color.black;

                if (type == LevelType.War)
                {
                    actor.transform.parent.gameObject.SetActive(true);

                    // A null skeletonAnimation leaves the actor's previous skeleton and tint in
                    // place while still showing it.
                    if (skeletonAnimation != null)
                    {
                        actor.skeletonDataAsset = skeletonAnimation.skeletonDataAsset;
                        actor.Reset();

                        // Only the RGB channels of the given colour are copied to the skeleton;
                        // its alpha is left as is.
                        actor.skeleton.R = color.r;
                        actor.skeleton.G = color.g;
                        actor.skeleton.B = color.b;
                    }

                    starBg.gameObject.SetActive(true);
                    Lock.gameObject.SetActive(false);
                    House1.gameObject.SetActive(false);
                    House2.gameObject.SetActive(false);
                    Head.gameObject.SetActive(false);
                    text.gameObject.SetActive(false);
                }
                else if (type == LevelType.House1)
                {
                    actor.transform.parent.gameObject.SetActive(false);

                    starBg.gameObject.SetActive(false);
                    Lock.gameObject.SetActive(false);
                    House1.gameObject.SetActive(true);
                    House2.gameObject.SetActive(false);
                    Head.gameObject.SetActive(false);
                    text.gameObject.SetActive(false);
                }
                else if (type == LevelType.House2)
                {
                    actor.transform.parent.gameObject.SetActive(false);

                    starBg.gameObject.SetActive(false);
                    Lock.gameObject.SetActive(false);
                    House1.gameObject.SetActive(false);
                    House2.gameObject.SetActive(true);
                    Head.gameObject.SetActive(false);
                    text.gameObject.SetActive(false);
                }
                else if (type == LevelType.Endless)
                {
                    actor.transform.parent.gameObject.SetActive(false);

                    starBg.gameObject.SetActive(true);
                    Lock.gameObject.SetActive(false);
                    House1.gameObject.SetActive(false);
                    House2.gameObject.SetActive(false);
                    Head.gameObject.SetActive(true);
                    text.gameObject.SetActive(true);
                    // Endless levels show the current map's EndlessLevelScore in the text field
                    // instead of stars.
                    text.text = "" + Global.Self.LevelManager.CurrMap.EndlessLevelScore;
                }

                if (nextMapIcon)
                {
                    // The next-map hint only appears on locked buttons, so opening a level hides
                    // it.
                    nextMapIcon.transform.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                outLine.enabled = true;

                starBg.gameObject.SetActive(false);

                bg.color = Color.black;
                Lock.color = tempColor;
                House1.color = tempColor;
                House2.color = tempColor;
                Head.color = tempColor;
                text.gameObject.SetActive(false);
                if (type == LevelType.War)
                {
                    actor.transform.parent.gameObject.SetActive(false);
                    Lock.gameObject.SetActive(true);
                    House1.gameObject.SetActive(false);
                    House2.gameObject.SetActive(false);
                    Head.gameObject.SetActive(false);
                }
                else if (type == LevelType.House1)
                {
                    actor.transform.parent.gameObject.SetActive(false);
                    Lock.gameObject.SetActive(false);
                    House1.gameObject.SetActive(true);
                    House2.gameObject.SetActive(false);
                    Head.gameObject.SetActive(false);
                }
                else if (type == LevelType.House2)
                {
                    actor.transform.parent.gameObject.SetActive(false);
                    Lock.gameObject.SetActive(false);
                    House1.gameObject.SetActive(false);
                    House2.gameObject.SetActive(true);
                    Head.gameObject.SetActive(false);
                }
                else if (type == LevelType.Endless)
                {
                    actor.transform.parent.gameObject.SetActive(false);
                    Lock.gameObject.SetActive(false);
                    House1.gameObject.SetActive(false);
                    House2.gameObject.SetActive(false);
                    Head.gameObject.SetActive(true);
                }

                if (nextMapIcon)
                {
                    // From map index 11 up no next-map hint is shown, and none when the current
                    // map is in NeedRMBIndex.
                    if (Global.Self.LevelManager.CurrMapIndex >= 11)
                    {
                        nextMapIcon.transform.parent.gameObject.SetActive(false);
                    }
                    else if(!Global.Self.LevelManager.NeedRMBIndex.ContainsKey(Global.Self.LevelManager.CurrMapIndex))
                    {
                        nextMapIcon.transform.parent.gameObject.SetActive(true);

                        // The hint shows the following map, skipping one entry in NeedRMBIndex;
                        // for example from map 3 with 4 listed it shows map 5. Only a single
                        // listed map is skipped.
                        int nextMapIndex = Global.Self.LevelManager.CurrMapIndex + 1;
                        if (Global.Self.LevelManager.NeedRMBIndex.ContainsKey(nextMapIndex))
                        {
                            nextMapIndex++;
                        }
                        nextMapIcon.sprite = (Sprite)Resources.Load(UISpritePath.MapIcons.icons[nextMapIndex], typeof(Sprite));
                    }
                    else
                    {
                        nextMapIcon.transform.parent.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
