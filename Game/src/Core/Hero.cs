using UnityEngine;

namespace Core
{
	/// <summary>
	/// One of the three heroes. In a fight the team shares one pool of HP, shield and rage, held by
	/// HeroManager; the hero's attack comes from its weapon and its four skills from its weapon's and
	/// cloth's skill slots.
	/// </summary>
	internal class Hero : Actor
	{
		/// <summary>
		/// The rage that skill button i needs and spends (SkillBtns lights button i from 30 * i).
		/// </summary>
		private const int rageCostPerSkillIndex = 30;

		/// <summary>
		/// The skills of the four skill buttons, by the skills' SkillPosIndex.
		/// </summary>
		private Skill[] skills = new Skill[4];

		/// <summary>
		/// The weapon and cloth that skills were taken from. The equipment screen (EquipInfo) wears a
		/// new piece by setting currWeapon or currCloth, so GetSkill takes the skills again then.
		/// </summary>
		private Item_Equip skillsWeapon, skillsCloth;

		protected Hero(string prefabPath, Profession profession) : base(prefabPath, profession)
		{
			isHero = true;
		}

		#region 属性 (the team's pool)
		internal override float HP
		{
			get { return WarManager.self.heroManager.hp; }
			set { WarManager.self.heroManager.hp = value; }
		}

		internal override float HPMAX
		{
			get { return WarManager.self.heroManager.hpMax; }
		}

		internal override float HPExtra
		{
			get { return WarManager.self.heroManager.hpExtra; }
			set { WarManager.self.heroManager.hpExtra = value; }
		}

		internal override int Rage
		{
			get { return WarManager.self.heroManager.rage; }
			set { WarManager.self.heroManager.rage = value; }
		}

		internal override int RageMAX
		{
			get { return WarManager.self.heroManager.rageMax; }
		}

		internal override bool HasDie
		{
			get { return WarManager.self.heroManager.hasDie; }
			set { WarManager.self.heroManager.hasDie = value; }
		}

		internal override Buff CurrGainHPExtraBuff
		{
			get { return WarManager.self.heroManager.currGainHPExtraBuff; }
			set { WarManager.self.heroManager.currGainHPExtraBuff = value; }
		}
		#endregion

		/// <summary>
		/// A copy for one fight: the same equipment and skills, no figure yet, no buffs.
		/// </summary>
		internal Hero Clone()
		{
			Hero hero = (Hero)MemberwiseClone();
			hero.go = null;
			hero.trans = null;
			hero.anim = null;
			hero.actorConfig = null;
			hero.currState = null;
			hero.currSkill = null;
			hero.buffs = new System.Collections.Generic.List<Buff>();
			hero.debuffs = new System.Collections.Generic.List<Debuff>();
			return hero;
		}

		internal Skill GetSkill(int index)
		{
			if (skillsWeapon != currWeapon || skillsCloth != currCloth)
			{
				SetEquipsAndSkills(currWeapon, currCloth);
			}
			return skills[index];
		}

		/// <summary>
		/// Wears the equipment. Skill i is the one in a weapon or cloth slot whose SkillPosIndex is
		/// i; a skill no slot holds is the profession's at level 1.
		/// </summary>
		internal void SetEquipsAndSkills(Item_Equip weapon, Item_Equip cloth)
		{
			currWeapon = skillsWeapon = weapon;
			currCloth = skillsCloth = cloth;
			for (int i = 0; i < skills.Length; i++)
			{
				skills[i] = null;
			}
			Item_Equip[] equips = new Item_Equip[] { weapon, cloth };
			for (int e = 0; e < equips.Length; e++)
			{
				for (int j = 0; j < equips[e].skillsInEquip.Length; j++)
				{
					if (equips[e].HasSkill(j))
					{
						skills[equips[e].skillsInEquip[j].SkillPosIndex] = equips[e].skillsInEquip[j];
					}
				}
			}
			for (int i = 0; i < skills.Length; i++)
			{
				if (skills[i] == null)
				{
					skills[i] = Skill.GetSkillById(string.Empty + (int)profession + i);
				}
			}
		}

		/// <summary>
		/// The hero's figure on the main screen.
		/// </summary>
		internal void SetObject(GameObject go)
		{
			this.go = go;
			trans = go.transform;
			anim = go.GetComponent<SkeletonAnimation>();
			actorConfig = go.GetComponent<ActorConfig>();
		}

		#region 技能按钮
		internal override void Skill1()
		{
			UseSkill(0);
		}

		internal override void Skill2()
		{
			UseSkill(1);
		}

		internal override void Skill3()
		{
			UseSkill(2);
		}

		internal override void Skill4()
		{
			UseSkill(3);
		}

		/// <summary>
		/// The hero's turn with skill index: spends its rage and casts it; without the rage (drained
		/// since the button was pressed) the turn is a basic attack. A stun holds both.
		/// </summary>
		private void UseSkill(int index)
		{
			int cost = rageCostPerSkillIndex * index;
			if (IsStun())
			{
				return;
			}
			if (Rage < cost)
			{
				SkillAtt(0);
				return;
			}
			Rage -= cost;
			warManager.RefreshHeroRageEvent(false);
			Attack(GetSkill(index), 0);
		}
		#endregion

		/// <summary>
		/// The cloth's defence takes its percent off every hit but the hero's own.
		/// </summary>
		internal override void BeHurt(float hurt, HurtType hurtType)
		{
			if (hurtType != HurtType.HurtSelf)
			{
				hurt *= 1 - currCloth.Def * 0.01f;
			}
			base.BeHurt(hurt, hurtType);
		}

		/// <summary>
		/// The team's pool is empty: every hero dies and the fight is lost.
		/// </summary>
		protected override void Die()
		{
			HasDie = true;
			for (int i = 0; i < warManager.heroManager.actors.Count; i++)
			{
				warManager.heroManager.actors[i].currState.DieMsg();
			}
			warManager.GameOver(false, 2f);
		}
	}
}
