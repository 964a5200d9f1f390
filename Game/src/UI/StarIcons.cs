/*
 * Fills a row of star images from an equipment's grooves. Filled grooves show their star sprite,
 * empty grooves the empty sprite, and images beyond the groove count are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using Core;

namespace UI
{
    public class StarIcons : MonoBehaviour
    {
        public Image[] stars = new Image[5];

        internal void SetContent(Item_Equip equip)
        {
            // A null equip leaves every image unchanged.
            if (equip != null)
            {
                for(int i = 0; i < stars.Length;++i)
                {
                    // With 3 grooves and 5 images, images 0–2 are shown and images 3 and 4 are
                    // hidden.
                    if(i < equip.StarGrooves.Length)
                    {
                        stars[i].enabled = true;

                        if (equip.StarGrooves[i] != null)
                        {
                            stars[i].sprite = (Sprite)Resources.Load(equip.StarGrooves[i].SpritePath,typeof(Sprite));
                        }
                        else
                        {
                            stars[i].sprite = (Sprite)Resources.Load(UISpritePath.Star.empty, typeof(Sprite));
                        }
                    }
                    else
                    {
                        stars[i].enabled = false;
                    }
                }
            }
        }
    }
}
