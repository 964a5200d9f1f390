/*
 * One forge row for a star colour. SetContent stores the colour and count, the left button
 * decomposes and the right button forges through ItemManager. A success refreshes the whole list
 * and saves; a failure shakes the row and plays an error sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Core;
using BTool;

namespace UI
{
    public class StarListItem_forge : MonoBehaviour
    {
        public Image star;

        public Text text;

        public GameObject btnL;
        public GameObject btnR;

        internal int colorQuality;

        internal int count;

        internal void SetContent(int colorQuality, int count)
        {
            this.colorQuality = colorQuality;
            // StarList.Refresh reads count to decide row visibility.
            this.count = count;

            text.text = "" + count;
        }

        public void BtnLCli()
        {
            // StarDecomp reports success; on failure nothing is saved.
            if (Global.Self.ItemManager.StarDecomp(colorQuality))
            {
                SceneMain.self.panelMainMenu.starList.Refresh();
                Global.Self.SavePlayerData();
                SoundManager.Self.StarUnload_StarDowngrade();
            }
            else
            {
                BTools.Shake(transform, 8f, 0.3f);
                SoundManager.Self.Err();
            }
        }

        public void BtRCli()
        {
            // Forging mirrors the decompose path: refresh the list, save, then play the upgrade
            // sound.
            if (Global.Self.ItemManager.StarForge(colorQuality))
            {
                SceneMain.self.panelMainMenu.starList.Refresh();
                Global.Self.SavePlayerData();
                SoundManager.Self.StarInlay_StarUpgrade_EquipUpgrade();
            }
            else
            {
                BTools.Shake(transform, 8f, 0.3f);
                SoundManager.Self.Err();
            }
        }
    }
}
