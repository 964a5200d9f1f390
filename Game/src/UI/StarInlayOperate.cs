/*
 * Drives the star inlay panel for the equipment open in panelStarInlay. Refresh redraws the groove
 * icons, two stat lines, the remove and add button states, the equipment card and the skill
 * buttons. BtnReduceCli returns the last filled groove to the star inventory, and BtnAddCli spends
 * one star of the selected colour into the first empty groove. Each then refreshes the panel,
 * rebuilds the equipment package, animates the changed colour's count and saves. All state is read
 * through SceneMain.self and Global.Self.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class StarInlayOperate : MonoBehaviour
    {
        public StarIcons atarIcons;

        public Text textTop;
        public Text textBottom;

        public EquipItem equipItem;

        public Image iconTop;
        public Image iconBottom;

        public Button btnL;
        public Button btnR;

        public BtnSkill[] btnSkills;

        internal void Refresh()
        {
            atarIcons.SetContent(SceneMain.self.panelStarInlay.currEquip);

            // Weapons show attack and crit, and clothing shows HP and defence. Any other type
            // leaves the icons and texts as they were.
            if (SceneMain.self.panelStarInlay.currEquip.type == Core.Item_Equip.Type.Weapon)
            {
                iconTop.sprite = (Sprite)Resources.Load(UISpritePath.EquipPropertiesIcons.atk, typeof(Sprite));
                iconBottom.sprite = (Sprite)Resources.Load(UISpritePath.EquipPropertiesIcons.crit, typeof(Sprite));

                Core.Item_Equip equip = SceneMain.self.panelStarInlay.currEquip;

                // Shows the base value, then the star bonus in green. With AtkOriginal 50 and Atk
                // 65, this reads 50 followed by a green +15.
                textTop.text = equip.AtkOriginal + "<color=#00ff00>+" + (equip.Atk - equip.AtkOriginal) + "</color>";
                // Only the original crit value is shown, with no bonus part.
                textBottom.text = equip.CritOriginal + " %";
            }
            else if (SceneMain.self.panelStarInlay.currEquip.type == Core.Item_Equip.Type.Cloth)
            {
                iconTop.sprite = (Sprite)Resources.Load(UISpritePath.EquipPropertiesIcons.hp, typeof(Sprite));
                iconBottom.sprite = (Sprite)Resources.Load(UISpritePath.EquipPropertiesIcons.def, typeof(Sprite));

                Core.Item_Equip equip = SceneMain.self.panelStarInlay.currEquip;

                textTop.text = equip.HPOriginal + "<color=#00ff00>+" + (equip.HP - equip.HPOriginal) + "</color>";
                textBottom.text = equip.DefOriginal + " %";
            }

            // Remove is dimmed when no groove is filled, and add is dimmed when every groove is
            // filled.
            if(SceneMain.self.panelStarInlay.StarIsEmpty())
                SetBtnEnable(btnL,false);
            else
                SetBtnEnable(btnL, true);

            if (SceneMain.self.panelStarInlay.StarIsFull())
                SetBtnEnable(btnR, false);
            else
                SetBtnEnable(btnR, true);

            equipItem.SetContent(SceneMain.self.panelStarInlay.currEquip);

            // The loop bound is the equipment's skill slot count, so btnSkills needs at least that
            // many entries. Slots without a skill hide their button.
            for(int i=0; i < SceneMain.self.panelStarInlay.currEquip.skillsInEquip.Length; ++i)
            {
                if (SceneMain.self.panelStarInlay.currEquip.HasSkill(i))
                {
                    if (!btnSkills[i].gameObject.activeSelf)
                        btnSkills[i].gameObject.SetActive(true);

                    btnSkills[i].SetContent(SceneMain.self.panelStarInlay.currEquip.skillsInEquip[i]);
                }
                else
                {
                    if (btnSkills[i].gameObject.activeSelf)
                        btnSkills[i].gameObject.SetActive(false);
                }
            }
        }

        public void BtnReduceCli()
        {
            int lastColorQuality = 0;

            // Both loops scan every groove and keep the last non-null one. For example, grooves
            // [q2, q0, empty] give index 1 and quality 0, so Stars[0] gains one.
            for(int i = 0; i < SceneMain.self.panelStarInlay.currEquip.StarGrooves.Length; ++i)
            {
                if (SceneMain.self.panelStarInlay.currEquip.StarGrooves[i] != null)
                {
                    lastColorQuality = SceneMain.self.panelStarInlay.currEquip.StarGrooves[i].ColorQuality;
                }
            }

            if (!SceneMain.self.panelStarInlay.StarIsEmpty())
            {
                int lastStarIndex = 0;

                for (int i = 0; i < SceneMain.self.panelStarInlay.currEquip.StarGrooves.Length; ++i)
                {
                    if (SceneMain.self.panelStarInlay.currEquip.StarGrooves[i] != null)
                    {
                        lastStarIndex = i;
                    }
                }

                SceneMain.self.panelStarInlay.currEquip.StarGrooves[lastStarIndex] = null;

                // The star goes back to inventory before the refreshes, so they show the new
                // count.
                Core.Global.Self.ItemManager.Stars[lastColorQuality] += 1;

                SceneMain.self.panelStarInlay.RefreshInlayOperate();

                SceneMain.self.panelEquip.package.Init();

                // Animates the count of the colour just returned.
                SceneMain.self.panelStarInlay.starListItem_inlays[lastColorQuality].StartAnimAndRefresh();

                Core.Global.Self.SavePlayerData();

                Core.SoundManager.Self.StarUnload_StarDowngrade();
            }
        }

        public void BtnAddCli()
        {
            if (!SceneMain.self.panelStarInlay.StarIsFull())
            {
                int selectedColorQuality = 0;

                // The selected colour is the first list item with its tick visible. If none is
                // ticked, it stays 0.
                for(int i=0; i < SceneMain.self.panelStarInlay.starListItem_inlays.Length; ++i)
                {
                    if(SceneMain.self.panelStarInlay.starListItem_inlays[i].gou.enabled)
                    {
                        selectedColorQuality = i;
                        break;
                    }
                }

                if (Core.Global.Self.ItemManager.Stars[selectedColorQuality] > 0)
                {
                    Core.Global.Self.ItemManager.Stars[selectedColorQuality] -= 1;

                    int emptyIndex = 0;

                    // The new star goes into the first null groove; emptyIndex starts at 0.
                    for (int i = 0; i < SceneMain.self.panelStarInlay.currEquip.StarGrooves.Length; ++i)
                    {
                        if (SceneMain.self.panelStarInlay.currEquip.StarGrooves[i] == null)
                        {
                            emptyIndex = i;
                            break;
                        }
                    }

                    SceneMain.self.panelStarInlay.currEquip.StarGrooves[emptyIndex] = new Core.Item_Star(selectedColorQuality);

                    SceneMain.self.panelStarInlay.RefreshInlayOperate();

                    SceneMain.self.panelEquip.package.Init();

                    SceneMain.self.panelStarInlay.starListItem_inlays[selectedColorQuality].StartAnimAndRefresh();

                    Core.Global.Self.SavePlayerData();

                    // Once this colour's stock runs out, the panel chooses another selection.
                    if (Core.Global.Self.ItemManager.Stars[selectedColorQuality] <= 0)
                    {
                        SceneMain.self.panelStarInlay.SelectTheBest();
                    }

                    Core.SoundManager.Self.StarInlay_StarUpgrade_EquipUpgrade();
                }
            }
        }

        internal void SetBtnEnable(Button btn,bool isEnable)
        {
            // Disabling the Button component stops clicks; the alpha change only shows the state.
            btn.enabled = isEnable;

            if (isEnable)
            {
                BTool.BTools.Alpha(btn.transform, 1f);
            }
            else
            {
                BTool.BTools.Alpha(btn.transform, 0.3f);
            }
        }
    }
}
