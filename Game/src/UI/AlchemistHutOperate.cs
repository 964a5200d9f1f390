/*
 * Drives the alchemist hut's upgrade panel, which shows an equipment piece at the bottom and the
 * piece it upgrades to at the top. It costs one crystal of the next colour on the current map.
 * Start records the panel's rest position and scale and parks it off-screen. ShowEquipInfo slides
 * it in, or hides it for items that cannot upgrade. BtnUpCli spends a crystal, swaps the item in
 * the package view and in ItemManager's list, and calls ShowEquipInfo again with the result.
 * originalEquip, targetEquip and needCrystalColor link the two calls.
 */
using FolderFactory;
using UnityEngine;
using UnityEngine.UI;
using BTool;
using Core;

namespace UI
{
    public class AlchemistHutOperate : MonoBehaviour
    {
        public GameObject TopBoard;
        public GameObject UpTextBg;
        public GameObject BtnDefaultUp;
        public Image btn_up;
        public Sprite[] btn_up_sprites;

        public EquipItem equipItemTop;
        public StarIcons starIconsTop;
        public Image textIcon1Top;
        public Image textIcon2Top;
        public Text text1Top;
        public Text text2Top;
        public GameObject[] btnSkillsTop;

        public EquipItem equipItemBottom;
        public StarIcons starIconsBottom;
        public Image textIcon1Bottom;
        public Image textIcon2Bottom;
        public Text text1Bottom;
        public Text text2Bottom;
        public BtnSkill[] btnSkillsBottom;


        public Image crystalBg;
        public Image crystalIcon;

        /// <summary>
        /// Index into CurrMap.Crystals and UISpritePath.CrystalIcons, set by ShowEquipInfo as the
        /// shown item's ColorQuality + 1.
        /// </summary>
        int needCrystalColor = 0;

        Item_Equip originalEquip = null;
        Item_Equip targetEquip = null;

        Vector3 defaultScale;
        Vector3 defaultPos;

        void Start()
        {
            defaultScale = transform.localScale;
            defaultPos = transform.localPosition;

            Out();
        }

        /// <summary>
        /// Hides the panel for a null item, an item whose Suit differs from the current map's, or
        /// quality 4. Otherwise it fills the bottom half from the item and the top half from
        /// ItemManager.GetAUpgradeEquip's result.
        /// </summary>
        internal void ShowEquipInfo(Item_Equip equip)
        {
            originalEquip = equip;


            if (equip == null || equip.Suit != Global.Self.LevelManager.CurrMap.Suit || equip.ColorQuality == 4)
            {
                Out();
                return;
            }


            // Out parks the panel at x = 1000, so x above 100 means it is off-screen and needs the
            // pop-in; an already visible panel just refreshes.
            if (transform.localPosition.x > 100)
                In();


            equipItemBottom.SetContent(equip);
            starIconsBottom.SetContent(equip);

            // Weapons show attack and crit, cloth shows HP and defence; for any other type the two
            // labels and icons keep their previous content.
            if (equip.type == Item_Equip.Type.Weapon)
            {
                textIcon1Bottom.sprite = (Sprite)Resources.Load(UISpritePath.EquipPropertiesIcons.atk, typeof(Sprite));
                textIcon2Bottom.sprite = (Sprite)Resources.Load(UISpritePath.EquipPropertiesIcons.crit, typeof(Sprite));
                text1Bottom.text = "" + equip.Atk;
                text2Bottom.text = equip.Crit + "%";
            }
            else if (equip.type == Item_Equip.Type.Cloth)
            {
                textIcon1Bottom.sprite = (Sprite)Resources.Load(UISpritePath.EquipPropertiesIcons.hp, typeof(Sprite));
                textIcon2Bottom.sprite = (Sprite)Resources.Load(UISpritePath.EquipPropertiesIcons.def, typeof(Sprite));
                text1Bottom.text = "" + equip.HP;
                text2Bottom.text = equip.Def + "%";
            }

            // Every bottom skill button is hidden first, then index i is shown only if
            // equip.HasSkill(i), so buttons from a previously shown item do not linger.
            for (int i = 0; i < btnSkillsBottom.Length; i++)
            {
                if (btnSkillsBottom[i].gameObject.activeSelf)
                    btnSkillsBottom[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < btnSkillsBottom.Length; i++)
            {
                if (equip.HasSkill(i))
                {
                    if (!btnSkillsBottom[i].gameObject.activeSelf)
                        btnSkillsBottom[i].gameObject.SetActive(true);

                    btnSkillsBottom[i].SetContent(equip.skillsInEquip[i]);
                }
            }

            // For example quality 2 needs colour 3, so the cost check reads CurrMap.Crystals[3]
            // and the crystal background uses CrystalIcons[3].
            needCrystalColor = equip.ColorQuality + 1;


            // Quality 4 has returned early, so this branch is reached only by a quality above 4.
            if (needCrystalColor > 4)
            {
                if (TopBoard.activeSelf)
                    TopBoard.SetActive(false);

                if (UpTextBg.activeSelf)
                    UpTextBg.SetActive(false);

            }
            else
            {
                if (!TopBoard.activeSelf)
                    TopBoard.SetActive(true);

                if (!UpTextBg.activeSelf)
                    UpTextBg.SetActive(true);

                crystalBg.sprite = (Sprite)Resources.Load(UISpritePath.CrystalIcons[needCrystalColor], typeof(Sprite));
                crystalIcon.sprite = (Sprite)Resources.Load(UISpritePath.MapIcons.icons[Global.Self.LevelManager.CurrMapIndex], typeof(Sprite));

                // With zero crystals of that colour the button takes btn_up_sprites[1], otherwise
                // [0]; the click handler repeats the same zero check.
                if (Global.Self.LevelManager.CurrMap.Crystals[needCrystalColor] == 0)
                {
                    btn_up.sprite = btn_up_sprites[1];
                }
                else
                {
                    btn_up.sprite = btn_up_sprites[0];
                }
            }

            targetEquip = ItemManager.GetAUpgradeEquip(equip);

            equipItemTop.SetContent(targetEquip);
            starIconsTop.SetContent(targetEquip);

            if (targetEquip.type == Item_Equip.Type.Weapon)
            {
                textIcon1Top.sprite = (Sprite)Resources.Load(UISpritePath.EquipPropertiesIcons.atk, typeof(Sprite));
                textIcon2Top.sprite = (Sprite)Resources.Load(UISpritePath.EquipPropertiesIcons.crit, typeof(Sprite));
                text1Top.text = "" + targetEquip.Atk;
                text2Top.text = targetEquip.Crit + "%";
            }
            else if (targetEquip.type == Item_Equip.Type.Cloth)
            {
                textIcon1Top.sprite = (Sprite)Resources.Load(UISpritePath.EquipPropertiesIcons.hp, typeof(Sprite));
                textIcon2Top.sprite = (Sprite)Resources.Load(UISpritePath.EquipPropertiesIcons.def, typeof(Sprite));
                text1Top.text = "" + targetEquip.HP;
                text2Top.text = targetEquip.Def + "%";
            }


            // Every top button is activated, then 0 and 1 are hidden and re-shown only if listed
            // in CanUseSkillsIndex; entries from index 2 up stay active whatever the list holds.
            for (int i = 0; i < btnSkillsTop.Length; i++)
            {
                if (!btnSkillsTop[i].gameObject.activeSelf)
                    btnSkillsTop[i].gameObject.SetActive(true);
            }

            btnSkillsTop[0].SetActive(false);
            btnSkillsTop[1].SetActive(false);

            if (targetEquip.CanUseSkillsIndex != null)
            {
                for (int i = 0; i < targetEquip.CanUseSkillsIndex.Length; i++)
                {
                    btnSkillsTop[targetEquip.CanUseSkillsIndex[i]].SetActive(true);
                }
            }
        }

        /// <summary>
        /// Restores the saved position with z reset to 0, flattens the scale's y to 0 and tweens
        /// back to the saved scale over 0.2 seconds, so the panel grows vertically into view.
        /// </summary>
        void In()
        {
            BtnDefaultUp.SetActive(false);
            transform.localPosition = new Vector3(defaultPos.x, defaultPos.y);
            BTools.Scale(transform, new Vector3(defaultScale.x, 0, defaultScale.z));
            BTools.Scale(transform, defaultScale, 0.2f, BTween.EaseType.BackEaseOut);
            SoundManager.Self.WindowPushIn();
        }

        /// <summary>
        /// Shows BtnDefaultUp in the panel's place and moves the panel to x = 1000, the value
        /// ShowEquipInfo's x &gt; 100 check detects.
        /// </summary>
        internal void Out()
        {
            
            BtnDefaultUp.SetActive(true);
            transform.localPosition = new Vector3(1000, defaultPos.y);
        }

        /// <summary>
        /// With no crystal of the needed colour, the panel only shakes the item and charges
        /// nothing. Otherwise it spends one crystal and swaps original for target in the package
        /// view and ItemManager's list. ShowEquipInfo must come after these steps because it
        /// overwrites originalEquip, targetEquip and needCrystalColor with the next step's values.
        /// </summary>
        public void BtnUpCli()
        {
            if (Global.Self.LevelManager.CurrMap.Crystals[needCrystalColor] == 0)
            {
                SceneLevel.self.panelAlchemistHut.ShakeItem();
                return;
            }
            Global.Self.LevelManager.CurrMap.Crystals[needCrystalColor]--;

            SceneLevel.self.panelAlchemistHut.RefreshCrystal();
            SceneLevel.self.package.GetItem(originalEquip).ContentChangeToNewEquip(targetEquip);

            // Replaces only the first entry equal to originalEquip and stops; if none matches, the
            // list is left unchanged.
            for (int i = 0, n = Global.Self.ItemManager.AllEquipsInPackage.Count; i < n; i++)
            {
                Item_Equip equip = Global.Self.ItemManager.AllEquipsInPackage[i];
                if (equip == originalEquip)
                {
                    Global.Self.ItemManager.AllEquipsInPackage[i] = targetEquip;
                    break;
                }
            }

            Global.Self.AchievementManager.GainANewEquip(targetEquip.Id);
            // Showing the upgraded item lets the player chain upgrades; it hides the panel once
            // the result can no longer upgrade.
            ShowEquipInfo(targetEquip);
            Global.Self.SavePlayerData();

            SoundManager.Self.StarInlay_StarUpgrade_EquipUpgrade();
        }
    }
}
