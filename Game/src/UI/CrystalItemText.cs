using UnityEngine;
using Core;
namespace UI
{
    /// <summary>
    /// Shows a crystal icon and count; bg is not set here.
    /// </summary>
    public class CrystalItemText : MonoBehaviour
    {
        public UnityEngine.UI.Image bg;
        public UnityEngine.UI.Image icon;
        public UnityEngine.UI.Text text;

        internal void SetContent(string iconSprite, int count)
        {
            icon.sprite = (Sprite)Resources.Load(iconSprite, typeof(Sprite));
            text.text = string.Empty + count;
        }
    }
}
