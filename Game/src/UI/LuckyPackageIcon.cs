/*
 * Shows a badge with the number of unseen equipment items in the package. The badge hides at zero,
 * sizes its font to the number of digits, and can pop to double size before shrinking back.
 */
using UnityEngine;
using Core;

namespace UI
{
    public class LuckyPackageIcon : MonoBehaviour
    {
        public UnityEngine.UI.Text text;

        Vector3 defaultScale;
        void Awake()
        {
            // The parent's scale is stored once, so each pop starts from the resting size and
            // repeated pops never build on each other.
            defaultScale = text.transform.parent.localScale;
        }
        internal void Refresh(bool bigAnim)
        {
            int newEquipCount = 0;

            int equipCount = Global.Self.ItemManager.AllEquipsInPackage.Count; int i = 0;
            for (i = 0; i < equipCount; i++)
            {
                // Empty package slots are skipped; only non-null items that have not been seen are
                // counted.
                if (Global.Self.ItemManager.AllEquipsInPackage[i] != null)
                {
                    if (!Global.Self.ItemManager.AllEquipsInPackage[i].hadSeen)
                    {
                        newEquipCount++;
                    }
                }
            }

            if (newEquipCount == 0)
            {
                text.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                text.transform.parent.gameObject.SetActive(true);
                text.text = string.Empty + newEquipCount;
                // The font shrinks as digits grow: 7 gets 50, 12 gets 40, and 150 gets 30.
                if (text.text.Length <= 1)
                {
                    text.fontSize = 50;
                }
                else if (text.text.Length == 2)
                {
                    text.fontSize = 40;
                }
                else
                {
                    text.fontSize = 30;
                }
                if (bigAnim)
                {
                    // The pop grows to twice the stored scale over 0.1, and BigEnd then scales
                    // back down to defaultScale.
                    BTool.BTools.Scale(text.transform.parent, defaultScale * 2, 0.1F, BigEnd);
                }
            }
        }

        void BigEnd()
        {
            BTool.BTools.Scale(text.transform.parent, defaultScale, 0.1F, BigEnd);
        }

        public void SelfCli() 
        {
            SceneMain.self.panelStarLucky.Out();
            SceneMain.self.panelEquip.In();

        }


    }
}
