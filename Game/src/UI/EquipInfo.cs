/*
 * Fills a comparison view for one package equip. The lower panel shows the package piece. When
 * heroHead is assigned, the upper panel shows the piece of the same kind worn by the hero of its
 * profession. WriteContent fills either panel with sprites, stat text and skill slots. The button
 * handlers sell the equip, inlay stars, or put it on; putting it on chains Bt3Cli, OnMoveFinish
 * and a delayed swap method that saves the result.
 */
using UnityEngine;
using UnityEngine.UI;
using Core;
using System;

namespace UI
{
    public class EquipInfo : MonoBehaviour
    {
        public Image heroHead;

        // info 1 包裹中的装备 被 方装备覆盖
        [Serializable]
        public class Info
        {
            public EquipItem equipItem;
            public StarIcons staricons;
            public Image   textIcon1;
            public Image textIcon2;
            public Text text1;
            public Text text2;
            /// <summary>
            /// Two skill slots by default. WriteContent pairs slot i with equip skill i and checks
            /// each slot for null, so unassigned slots are skipped.
            /// </summary>
            public BtnSkill[] skills = new BtnSkill[2];
        }
        public Info infoTop;
        public Info infoBottom;
        private Core.Item_Equip currEquip;
        private Core.Item_Equip originalEquip;
        /// <summary>
        /// Package slot index of the equip shown below. Bt1Cli, Bt3Cli and the swap methods use it
        /// to address the package item and ItemManager.AllEquipsInPackage.
        /// </summary>
        private int currEquipIndexInPackage;

        /// <summary>
        /// Set by Bt3Cli and OnMoveFinish and read after the delay: newBodyEquip goes onto the
        /// hero, and newPackageEquip, the hero's previous gear, goes into the vacated package slot.
        /// </summary>
        private Item_Equip newBodyEquip;
        private Item_Equip newPackageEquip;

        /// <summary>
        /// Line coefficients for placing textIcon2 from the length of the stat string, one pair per
        /// panel; WriteContent evaluates them as k * length + b.
        /// </summary>
        private BTool.BMath.KB kbTop = BTool.BMath.GetKB(2f, 213f, 10f, 799f);
        private BTool.BMath.KB kbBottom = BTool.BMath.GetKB(2f, 224f, 10f, 634f);

        internal void SetContent(int index, Core.Item_Equip equip)
        {
            if (equip == null)
                return;

            currEquipIndexInPackage = index;
            currEquip = equip;

            WriteContent(ref infoBottom, equip, false);

            // 查找 同位装备
            if (heroHead)
            {
                // The top panel is only filled when heroHead is assigned. The portrait is picked
                // by profession, and a profession outside these three keeps the previous sprite.
                if (equip.profession == Actor.Profession.Warrior)
                    heroHead.sprite = Resources.Load(UISpritePath.herosHeads[0], typeof(Sprite)) as Sprite;
                else if (equip.profession == Actor.Profession.Asassin)
                    heroHead.sprite = Resources.Load(UISpritePath.herosHeads[1], typeof(Sprite)) as Sprite;
                else if (equip.profession == Actor.Profession.Priest)
                    heroHead.sprite = Resources.Load(UISpritePath.herosHeads[2], typeof(Sprite)) as Sprite;

                // The worn gear of the same kind is read from the hero of the equip's profession;
                // any profession other than Warrior or Asassin falls to the priest.
                if (equip.type == Item_Equip.Type.Weapon)
                {
                    if (equip.profession == Actor.Profession.Warrior)
                        originalEquip = Global.Self.warrior.currWeapon;
                    else if (equip.profession == Actor.Profession.Asassin)
                        originalEquip = Global.Self.assasin.currWeapon;
                    else
                        originalEquip = Global.Self.priest.currWeapon;
                }
                else
                {
                    if (equip.profession == Actor.Profession.Warrior)
                        originalEquip = Global.Self.warrior.currCloth;
                    else if (equip.profession == Actor.Profession.Asassin)
                        originalEquip = Global.Self.assasin.currCloth;
                    else
                        originalEquip = Global.Self.priest.currCloth;
                }

                WriteContent(ref infoTop, originalEquip, true);
            }
        }

        private void WriteContent(ref Info info, Item_Equip equip, bool isTop)
        {
            info.equipItem.SetContent(equip);

            info.staricons.SetContent(equip);

            // txtStr keeps only the digits of the base value and the bonus, without the plus sign
            // and color tags, so its length follows the digits shown in text1. For example,
            // AtkOriginal 100 and Atk 120 give "10020", length 5.
            string txtStr = string.Empty;
            if (equip.type == Item_Equip.Type.Weapon)
            {
                info.textIcon1.sprite = Resources.Load(UISpritePath.EquipPropertiesIcons.atk, typeof(Sprite)) as Sprite;
                info.textIcon2.sprite = Resources.Load(UISpritePath.EquipPropertiesIcons.crit, typeof(Sprite)) as Sprite;
                txtStr = string.Format("{0}{1}", equip.AtkOriginal, equip.Atk - equip.AtkOriginal);
                info.text1.text = string.Format("{0}<color=#00ff00>+{1}</color>", equip.AtkOriginal, (equip.Atk - equip.AtkOriginal));
                info.text2.text = equip.Crit + "%";
            }
            else if (equip.type == Item_Equip.Type.Cloth)
            {
                info.textIcon1.sprite = Resources.Load(UISpritePath.EquipPropertiesIcons.hp, typeof(Sprite)) as Sprite;
                info.textIcon2.sprite = Resources.Load(UISpritePath.EquipPropertiesIcons.def, typeof(Sprite)) as Sprite;
                txtStr = string.Format("{0}{1}", equip.HPOriginal, equip.HP - equip.HPOriginal);
                info.text1.text = string.Format("{0}<color=#00ff00>+{1}</color>", equip.HPOriginal, (equip.HP - equip.HPOriginal));
                info.text2.text = equip.Def + "%";
            }

            // 图标定位
            if (isTop)
            {
                // With txtStr "10020" the icon moves to x = 5k + b. If the type is neither weapon
                // nor cloth, txtStr stays empty and the icon goes to x = b, while sprites and
                // texts keep their earlier content.
                float icon2PosX = kbTop.k * txtStr.Length + kbTop.b;
                info.textIcon2.transform.localPosition = new Vector3(icon2PosX, info.textIcon2.transform.localPosition.y, info.textIcon2.transform.localPosition.z);
            }
            else
            {
                float icon2PosX = kbBottom.k * txtStr.Length + kbBottom.b;
                info.textIcon2.transform.localPosition = new Vector3(icon2PosX, info.textIcon2.transform.localPosition.y, info.textIcon2.transform.localPosition.z);
            }

            // 技能
            if (info.skills != null)
            {
                // All slots are hidden first, so skills left over from a previously shown equip do
                // not stay visible.
                for (int i = 0; i < info.skills.Length; i++)
                {
                    if (info.skills[i])
                        info.skills[i].gameObject.SetActive(false);
                }

                for (int i = 0; i < info.skills.Length; i++)
                {
                    // Slot i only shows when the equip reports skill i and the slot is assigned.
                    if (equip.HasSkill(i))
                    {
                        if (info.skills[i])
                        {
                            info.skills[i].gameObject.SetActive(true);
                            info.skills[i].SetContent(equip.skillsInEquip[i]);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// These skill buttons open details of the package equip's first or second skill; the Top
        /// variants below do the same for the worn gear.
        /// </summary>
        public void Skill1Cli()
        {
            SceneMain.self.panelEquip.ShowSkillInfo(currEquip.skillsInEquip[0]);
        }

        public void Skill2Cli()
        {
            SceneMain.self.panelEquip.ShowSkillInfo(currEquip.skillsInEquip[1]);
        }

        #region 左边穿戴的装备技能图标 点击事件
        public void Skill1CliForTop()
        {
            SceneMain.self.panelEquip.ShowSkillInfo(originalEquip.skillsInEquip[0]);
        }

        public void Skill2CliForTop()
        {
            SceneMain.self.panelEquip.ShowSkillInfo(originalEquip.skillsInEquip[1]);
        }
        #endregion

        public void Bt1Cli()
        {
            SceneMain.self.panelEquip.ShowSellEquipDialog(currEquipIndexInPackage, new System.Collections.Generic.List<Item_Equip>() { currEquip });
        }

        public void Bt2Cli()
        {
            SceneMain.self.panelEquip.Out();
            SceneMain.self.panelStarInlay.In(currEquip);
        }

        /// <summary>
        /// Starts the swap. The package is flagged and locked, the hero of the item's profession is
        /// moved into place, this panel shrinks to zero scale and the package slot is emptied. The
        /// rest runs in OnMoveFinish.
        /// </summary>
        public void Bt3Cli()
        {
            SceneMain.self.panelEquip.package.isChangeEquip = true;
            SceneMain.self.panelEquip.package.Lock(true);
            // The equip is read back from the package slot, not taken from currEquip.
            newBodyEquip = SceneMain.self.panelEquip.package.GetItem(currEquipIndexInPackage).CurrEquip;
            SceneMain.self.panelEquip.OnMoveFinishEvent = OnMoveFinish;
            if (newBodyEquip.profession == Actor.Profession.Warrior)
                SceneMain.self.panelEquip.ChangeHeroPosTo(Global.Self.warrior);
            else if (newBodyEquip.profession == Actor.Profession.Asassin)
                SceneMain.self.panelEquip.ChangeHeroPosTo(Global.Self.assasin);
            else if (newBodyEquip.profession == Actor.Profession.Priest)
                SceneMain.self.panelEquip.ChangeHeroPosTo(Global.Self.priest);
            BTool.BTools.Scale(transform, Vector3.zero);
            SceneMain.self.panelEquip.HideBlackboard();

            SceneMain.self.panelEquip.package.GetItem(currEquipIndexInPackage).SetContent(null);
            SoundManager.Self.OpenWindow_BtnNormal();
        }

        private void OnMoveFinish()
        {
            // 穿上装备
            if (currEquip.type == Item_Equip.Type.Weapon)
            {
                // The hero's current weapon is kept as the piece that will enter the package, and
                // its slot is cleared. The swap runs 0.3 seconds later; Invoke finds
                // StartChangeWeapon by name, so renaming that method breaks the call without any
                // build error.
                newPackageEquip = SceneMain.self.panelEquip.heroInfo.equipItem1.CurrEquip;
                SceneMain.self.panelEquip.heroInfo.equipItem1.SetContent(null);
                Invoke("StartChangeWeapon", 0.3f);
            }
            else if (currEquip.type == Core.Item_Equip.Type.Cloth)
            {
                newPackageEquip = SceneMain.self.panelEquip.heroInfo.equipItem2.CurrEquip;
                SceneMain.self.panelEquip.heroInfo.equipItem2.SetContent(null);
                Invoke("StartChangeCloth", 0.3f);
            }
        }

        private void StartChangeWeapon()
        {
            // Completes the swap in order: hero field, hero slot, package slot view, stored
            // package array, refreshed stats, then a save, so the saved data holds both sides of
            // the exchange.
            SceneMain.self.panelEquip.currHero.currWeapon = newBodyEquip;
            SceneMain.self.panelEquip.heroInfo.equipItem1.ContentChangeToNewEquip(newBodyEquip);
            SceneMain.self.panelEquip.package.GetItem(currEquipIndexInPackage).ContentChangeToNewEquip(newPackageEquip);
            Global.Self.ItemManager.AllEquipsInPackage[currEquipIndexInPackage] = newPackageEquip;
            SceneMain.self.panelEquip.heroInfo.Refresh();
            Global.Self.SavePlayerData();

            SoundManager.Self.PutOnEquip_RefreshPackage();
        }

        private void StartChangeCloth()
        {
            SceneMain.self.panelEquip.currHero.currCloth = newBodyEquip;
            SceneMain.self.panelEquip.heroInfo.equipItem2.ContentChangeToNewEquip(newBodyEquip);
            SceneMain.self.panelEquip.package.GetItem(currEquipIndexInPackage).ContentChangeToNewEquip(newPackageEquip);
            Global.Self.ItemManager.AllEquipsInPackage[currEquipIndexInPackage] = newPackageEquip;
            SceneMain.self.panelEquip.heroInfo.Refresh();
            Global.Self.SavePlayerData();

            SoundManager.Self.PutOnEquip_RefreshPackage();
        }
    }
}
