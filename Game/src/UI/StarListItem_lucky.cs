/*
 * Displays a star count in a lucky list row; only the text is updated.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class StarListItem_lucky : MonoBehaviour
    {
        public Image star;
        public Text text;
        
        internal void SetContent(int count)
        {
            text.text = "" + count;
        }
    }
}
