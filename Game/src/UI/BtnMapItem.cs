/*
 * Sets up one map-selection button's images and label from a map index and an open or locked
 * state. SetContent loads sprites from Resources by that index. An open map gets its logo, a star
 * icon and the sum of star counts over that map's levels, read from the global level manager. A
 * locked map is greyed out with a lock icon and shows the NeedRMBIndex value for the index if one
 * exists; otherwise the extra parts are hidden. IsOpen reports the state from the last SetContent
 * call.
 */
using UnityEngine;
using UnityEngine.UI;
using Core;

namespace UI
{
    class BtnMapItem : MonoBehaviour
    {
        public Image iamge;
        public Image bg;
        public Image logoIcon;
        public Image lockIcon;
        public Image starIcon;
        public Text text;
        internal Transform trans;
        bool isOpen;

        internal bool IsOpen
        {
            get { return isOpen; }
        }

        void Awake()
        {
            trans = transform;
        }

        /// <summary>
        /// The index is used both in the sprite path arrays and in the level manager's Maps and
        /// NeedRMBIndex, so it must be valid in the sprite arrays.
        /// </summary>
        internal void SetContent(int index, bool isOpen)
        {
            iamge.sprite = Resources.Load(UISpritePath.MapIcons.bgIcons[index], typeof(Sprite)) as Sprite;

            this.isOpen = isOpen;
            if (isOpen)
            {
                iamge.color = Color.white;
                logoIcon.enabled = true;
                logoIcon.sprite = Resources.Load(UISpritePath.MapIcons.icons[index], typeof(Sprite)) as Sprite;

                lockIcon.enabled = false;
                starIcon.transform.localPosition = new Vector3(-40, starIcon.transform.localPosition.y, starIcon.transform.localPosition.z);
                starIcon.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                starIcon.enabled = true;
                starIcon.sprite = Resources.Load(UISpritePath.Star.colors[0], typeof(Sprite)) as Sprite;

                bg.enabled = true;
                bg.color = Color.black;

                text.enabled = true;
                text.transform.localScale = Vector3.one;

                int totalStar = 0;
                // An index with no map in Maps skips the loop, so the label shows 0 stars.
                if (index < Global.Self.LevelManager.Maps.Length)
                {
                    Map map = Global.Self.LevelManager.Maps[index];
                    for (int i = 0; i < map.Levels.Count; i++)
                    {
                        // Example: levels with 3, 2 and 0 stars give totalStar 5, shown as "5/27".
                        totalStar += map.Levels[i].StarCount;
                    }
                }
                text.text = string.Empty + totalStar + "/" + 27;
            }
            else
            {
                iamge.color = new Color(0.2f, 0.2f, 0.2f);
                logoIcon.enabled = false;

                lockIcon.enabled = true;
                // An index with an entry here keeps its background and label, which show the
                // entry's value next to the RMB sprite.
                if (Global.Self.LevelManager.NeedRMBIndex.ContainsKey(index))
                {
                    bg.color = new Color(0.60784316f, 0.3529412f, 0.19607843f);
                    starIcon.sprite = Resources.Load(UISpritePath.RMB, typeof(Sprite)) as Sprite;
                    starIcon.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    starIcon.transform.localPosition = new Vector3(-23, starIcon.transform.localPosition.y, starIcon.transform.localPosition.z);
                    text.text = string.Empty + Global.Self.LevelManager.NeedRMBIndex[index];
                    text.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                }
                else
                {
                    // With no entry, only the darkened image and the lock icon stay visible.
                    bg.enabled = false;
                    starIcon.enabled = false;
                    text.enabled = false;
                }
            }
        }
    }
}
