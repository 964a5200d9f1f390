using UnityEngine;
using UnityEngine.UI;
using BTool;
using Core;

namespace UI
{
    /// <summary>
    /// The flying reminder of something gained ("+1" beside a star or a crystal): it rises from
    /// the middle of the screen, fades out and removes itself.
    /// </summary>
    internal class RemindFly : MonoBehaviour
    {
        internal enum RemindFlyType
        {
            Star, Crystal
        }

        /// <summary>
        /// The part that flies; the prefab's root carries its own canvas.
        /// </summary>
        public Transform body;
        public Image bg;
        public Image icon;
        public Text text;

        /// <summary>
        /// colorIndex is the star's colour quality (0 to 4) or the crystal's colour (1 to 4); a
        /// crystal shows the current map's icon on its colour.
        /// </summary>
        internal static void ShowNewRemind(RemindFlyType type, int colorIndex, string text)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/RemindFly"));
            go.GetComponent<RemindFly>().Show(type, colorIndex, text);
        }

        private void Show(RemindFlyType type, int colorIndex, string str)
        {
            if (type == RemindFlyType.Star)
            {
                bg.sprite = (Sprite)Resources.Load(UISpritePath.Star.colors[colorIndex], typeof(Sprite));
                icon.enabled = false;
            }
            else
            {
                bg.sprite = (Sprite)Resources.Load(UISpritePath.CrystalIcons[colorIndex], typeof(Sprite));
                icon.enabled = true;
                icon.sprite = (Sprite)Resources.Load(UISpritePath.MapIcons.icons[Global.Self.LevelManager.CurrMapIndex], typeof(Sprite));
            }
            text.text = str;

            BTools.Alpha(body, 0f, 1.2f, BTween.EaseType.ExpoEaseIn);
            BTools.Move(body, body.localPosition + new Vector3(0, 200, 0), 1.2f, false, BTween.EaseType.ExpoEaseOut, End);
        }

        private void End()
        {
            Destroy(gameObject);
        }
    }
}
