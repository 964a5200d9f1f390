/*
 * Fills the hero detail panel from panelEquip.currHero: weapon and cloth slots, four stat texts,
 * four hero skill buttons, star icons, and up to two equipment skills for each of the two items.
 * Refresh must be called again after the hero or its gear changes, because nothing here updates on
 * its own. The click handlers read the same hero to open skill info, move to the next hero, or
 * leave for the star inlay panel with one of the two items.
 */
using UnityEngine;
using Core;
using UnityEngine.UI;
using BTool;
namespace UI
{
	public class HeroInfo : MonoBehaviour {

        public PanelEquip panelEquip;
        public EquipItem equipItem1;
		public EquipItem equipItem2;
		public Text text1;
		public Text text2;
		public Text text3;
		public Text text4;
        public BtnSkill btnSkill1;
        public BtnSkill btnSkill2;
        public BtnSkill btnSkill3;
        public BtnSkill btnSkill4;

        public StarIcons starIcon1;
        public StarIcons starIcon2;

        //for starLuckyPackage
        public BtnSkill skillTop1;
        public BtnSkill skillTop2;
        public BtnSkill skillBottom1;
        public BtnSkill skillBottom2;


		internal void Refresh()
		{
			// SetContent can take null, but the lines below read Atk, Crit, HP and Def straight
			// from both items, so the hero must have a weapon and a cloth equipped.
			equipItem1.SetContent(panelEquip.currHero.currWeapon);
			equipItem2.SetContent(panelEquip.currHero.currCloth); 
			// Prepending string.Empty turns the number into text; Crit 12 is shown as "12%".
			text1.text = string.Empty + panelEquip.currHero.currWeapon.Atk;
			text2.text = string.Empty + panelEquip.currHero.currWeapon.Crit + "%";
			text3.text = string.Empty + panelEquip.currHero.currCloth.HP;
			text4.text = string.Empty + panelEquip.currHero.currCloth.Def + "%";
            // GetSkill is asked for the indices 0 to 3 in turn, one for each skill button.
            btnSkill1.SetContent(panelEquip.currHero.GetSkill(0));
            btnSkill2.SetContent(panelEquip.currHero.GetSkill(1));
            btnSkill3.SetContent(panelEquip.currHero.GetSkill(2));
            btnSkill4.SetContent(panelEquip.currHero.GetSkill(3));

            starIcon1.SetContent(panelEquip.currHero.currWeapon );
            starIcon2.SetContent(panelEquip.currHero.currCloth );

            // Each equipment skill button is shown only when HasSkill confirms that index, so the
            // SkillTop and SkillBottom handlers, which index skillsInEquip directly, can only be
            // clicked for skills that exist.
            if (panelEquip.currHero.currWeapon.HasSkill(0))
            {
                skillTop1.gameObject.SetActive(true);
                skillTop1.SetContent(panelEquip.currHero.currWeapon.skillsInEquip[0]);
            }
            else 
            {
                skillTop1.gameObject.SetActive(false);
            }
            if (panelEquip.currHero.currWeapon.HasSkill(1))
            {
                skillTop2.gameObject.SetActive(true);
                skillTop2.SetContent(panelEquip.currHero.currWeapon.skillsInEquip[1]);
            }
            else
            {
                skillTop2.gameObject.SetActive(false);
            }
            if (panelEquip.currHero.currCloth.HasSkill(0))
            {
                skillBottom1.gameObject.SetActive(true);
                skillBottom1.SetContent(panelEquip.currHero.currCloth.skillsInEquip[0]);
            }
            else
            {
                skillBottom1.gameObject.SetActive(false);
            }
            if (panelEquip.currHero.currCloth.HasSkill(1))
            {
                skillBottom2.gameObject.SetActive(true);
                skillBottom2.SetContent(panelEquip.currHero.currCloth.skillsInEquip[1]);
            }
            else
            {
                skillBottom2.gameObject.SetActive(false);
            }
            
            // The attack value is refreshed through SceneMain.self, not through the panelEquip
            // field, so this needs SceneMain.self to be set.
            SceneMain.self.panelEquip.RefreshAtkValue();
		}
        public void BtnChangeCli()
        {
            Hero otherHero = null;

            // The heroes cycle warrior, then assasin, then priest, then back to warrior; a current
            // hero that matches none of them leaves otherHero null.
            if (SceneMain.self.panelEquip.currHero == Global.Self.warrior) 
            {
                otherHero = Global.Self.assasin;
            }
            else if (SceneMain.self.panelEquip.currHero == Global.Self.assasin)
            {
                otherHero = Global.Self.priest;
            }
            else if (SceneMain.self.panelEquip.currHero == Global.Self.priest)
            {
                otherHero = Global.Self.warrior;
            }
           
            // Only a request to panelEquip; any refresh of this panel after the change happens
            // there.
            panelEquip.ChangeHeroPosTo(otherHero);
            SoundManager.Self.OpenWindow_BtnNormal();
        }

        public void Skill1Cli()
        {
            panelEquip.ShowSkillInfo(panelEquip.currHero.GetSkill(0));
        }
        public void Skill2Cli()
        {
            panelEquip.ShowSkillInfo(panelEquip.currHero.GetSkill(1));
        }
        public void Skill3Cli()
        {
            panelEquip.ShowSkillInfo(panelEquip.currHero.GetSkill(2));
        }
        public void Skill4Cli()
        {
            panelEquip.ShowSkillInfo(panelEquip.currHero.GetSkill(3));
        }

        public void SkillTop1Cli()
        {
            // Reached only while Refresh keeps skillTop1 active, which it does only when the
            // weapon has skill 0.
            panelEquip.ShowSkillInfo(panelEquip.currHero.currWeapon.skillsInEquip[0]);
        }
        public void SkillTop2Cli()
        {
            panelEquip.ShowSkillInfo(panelEquip.currHero.currWeapon.skillsInEquip[1]);
        }
        public void SkillBottom1Cli()
        {
            panelEquip.ShowSkillInfo(panelEquip.currHero.currCloth.skillsInEquip[0]);
        }
        public void SkillBottom2Cli()
        {
            panelEquip.ShowSkillInfo(panelEquip.currHero.currCloth.skillsInEquip[1]);
        }

        public void Btn1Cli() 
        {

            // The equip panel is closed before the star inlay panel opens with the current weapon;
            // Btn2Cli does the same with the cloth.
            SceneMain.self.panelEquip.Out();
            SceneMain.self.panelStarInlay.In(panelEquip.currHero.currWeapon);
        }
        public void Btn2Cli() 
        {
            SceneMain.self.panelEquip.Out();
            SceneMain.self.panelStarInlay.In(panelEquip.currHero.currCloth);
        }




		
	}
}
