/*
 * One selectable star colour in the inlay panel. It shows the owned count and passes taps to
 * panelStarInlay. After stars change, it plays a grow-and-shrink pulse on its count and refreshes
 * the panel items when the pulse ends.
 */
using UnityEngine;
using UnityEngine.UI;
using BTool;

namespace UI
{
    public class StarListItem_inlay : MonoBehaviour
    {
        public Transform btnGou;
        public Image star;
        public Text text;
        public Image gou;

        int colorQuality;

        int starCount;

        Vector3 scaleText;

        bool canAnimStart = true;

        private void Awake()
        {
            // The tick stays hidden until the panel selects this colour.
            gou.enabled = false;
        }

        internal void SetContent(int colorQuality, int haveStarCount)
        {
            this.colorQuality = colorQuality;
            this.starCount = haveStarCount;
            star.sprite = (Sprite)Resources.Load(UISpritePath.Star.colors[colorQuality], typeof(Sprite));
            text.text = "" + haveStarCount;
            // Text is green when any stars are owned and white at zero.
            text.color = haveStarCount > 0 ? new Color(0, 1, 0) : Color.white;
        }

        internal void SetSelect(bool selected)
        {
            gou.enabled = selected;
        }

        public void BtnGouCli()
        {
            SceneMain.self.panelStarInlay.SelectItem(colorQuality);
        }

        internal void StartAnimAndRefresh()
        {
            // The guard ignores requests during a pulse, so scaleText is never captured while
            // enlarged and the text cannot drift larger.
            if (canAnimStart)
            {
                canAnimStart = false;

                scaleText = text.transform.localScale;

                // Doubles the text in 0.1 s. BigEnd then shrinks it back, and SmallEnd re-arms the
                // pulse and refreshes the items.
                BTools.Scale(text.transform, scaleText * 2f, 0.1f, BigEnd);
            }
        }

        void BigEnd()
        {
            BTools.Scale(text.transform, scaleText, 0.1f, SmallEnd);

            // If the selected colour has run out, another colour is selected.
            if (Core.Global.Self.ItemManager.Stars[SceneMain.self.panelStarInlay.currSelectColorQuality] <= 0)
            {
                SceneMain.self.panelStarInlay.SelectTheBest();
            }
        }

        void SmallEnd()
        {
            canAnimStart = true;

            SceneMain.self.panelStarInlay.RefreshItems();
        }
    }
}
