/*
 * Shows a crystal entry: loads the icon sprite from the given resource path and writes the count
 * as text; bg is not changed.
 */
using UnityEngine;
using Core;
namespace UI
{
    public class CrystalItemText : MonoBehaviour
    {
        public UnityEngine.UI.Image bg;
        public UnityEngine.UI.Image icon;
        public UnityEngine.UI.Text text;

        internal void SetContent(string iconPath, int count)
        {
            icon.sprite = (Sprite)Resources.Load(iconPath, typeof(Sprite));
            text.text = string.Empty + count;
        }
    }
}
