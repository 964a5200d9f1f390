using UnityEngine;
using UnityEngine.UI;
using BTool;

namespace UI
{
    /// <summary>
    /// The floating damage or heal number of the fight. SceneWar pools these: one is free while
    /// it rests at outPosY, where it goes when its rise ends.
    /// </summary>
    internal class DropBlood : MonoBehaviour
    {
        /// <summary>
        /// Local height of a resting number, far below the screen.
        /// </summary>
        internal static float outPosY = -10000f;

        internal Transform trans;
        public Text text;

        private Color defaultColor;

        void Awake()
        {
            trans = transform;
            defaultColor = text.color;
            Rest();
        }

        /// <summary>
        /// Shows the number in the prefab's own colour.
        /// </summary>
        internal void SetText(string str, Vector3 pos)
        {
            SetText(str, pos, defaultColor);
        }

        /// <summary>
        /// The number appears at pos (world), rises and fades out over 0.8 seconds, then rests.
        /// </summary>
        internal void SetText(string str, Vector3 pos, Color color)
        {
            text.text = str;
            text.color = color;
            trans.position = pos;
            BTools.Alpha(trans, 0f, 0.8f, BTween.EaseType.ExpoEaseIn);
            BTools.Move(trans, pos + new Vector3(0, 0.6f, 0), 0.8f, true, BTween.EaseType.ExpoEaseOut, Rest);
        }

        private void Rest()
        {
            trans.localPosition = new Vector3(trans.localPosition.x, outPosY, trans.localPosition.z);
        }
    }
}
