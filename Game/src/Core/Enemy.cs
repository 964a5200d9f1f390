using UnityEngine;

namespace Core
{
	/// <summary>
	/// An enemy of a level's group. Its HP is the map's hp base times its hpRatio, its skill comes
	/// from its RatioInfo, and its death counts the kill and drops its loot.
	/// </summary>
	internal class Enemy : Actor
	{
		/// <summary>
		/// One row of the monster table (LevelManager.GetRatioInfo).
		/// </summary>
		internal class RatioInfo
		{
			internal int colorQuality;
			internal float atkRatio;
			internal float hpRatio;
			internal int skillLevel;
			internal string skillId;
			internal float scale;
			internal int dropGoldCount;
			internal int dropItem1Type;
			internal int dropItem1Color;
			internal int dropItem1Percent;
			internal int dropItem2Type;
			internal int dropItem2Color;
			internal int dropItem2Percent;
		}

		/// <summary>
		/// The tint of an enemy by its colour quality.
		/// </summary>
		internal static Color[] colors = new Color[]
		{
			Color.white,
			new Color(0.5f, 1f, 0.5f),
			new Color(0.5f, 0.7f, 1f),
			new Color(0.8f, 0.5f, 1f),
			new Color(1f, 0.6f, 0.2f)
		};

		/// <summary>
		/// Rage an enemy gains each turn; at RageMAX it casts its skill instead of the basic attack.
		/// </summary>
		private const int rageAddPerTurn = 25;
		private const int rageMax = 100;

		internal RatioInfo ratioInfo;

		private float hp;
		private float hpMax;
		private float hpExtra;
		private int rage;
		private bool hasDie;
		private Buff currGainHPExtraBuff;

		/// <summary>
		/// The skill of its row, or the map's base skill when the row names none.
		/// </summary>
		private Skill skill;

		protected Enemy(string path, RatioInfo ratioInfo, Profession profession) : base(path, profession)
		{
			isHero = false;
			this.ratioInfo = ratioInfo;
			Map.BaseInfo baseInfo = Global.Self.LevelManager.CurrMap.CurrBaseInfo;
			hpMax = baseInfo.hpBase * ratioInfo.hpRatio;
			hp = hpMax;
			if (string.IsNullOrEmpty(ratioInfo.skillId))
			{
				skill = Skill.GetSkillById(baseInfo.skillBaseId);
				if (skill != null)
				{
					skill.SetLevel(baseInfo.skillBaseLevel);
				}
			}
			else
			{
				skill = Skill.GetSkillById(ratioInfo.skillId);
				if (skill != null)
				{
					skill.SetLevel(ratioInfo.skillLevel);
				}
			}
		}

		#region 属性
		internal override float HP
		{
			get { return hp; }
			set { hp = value; }
		}

		internal override float HPMAX
		{
			get { return hpMax; }
		}

		internal override float HPExtra
		{
			get { return hpExtra; }
			set { hpExtra = value; }
		}

		internal override int Rage
		{
			get { return rage; }
			set { rage = value; }
		}

		internal override int RageMAX
		{
			get { return rageMax; }
		}

		internal override bool HasDie
		{
			get { return hasDie; }
			set { hasDie = value; }
		}

		internal override Buff CurrGainHPExtraBuff
		{
			get { return currGainHPExtraBuff; }
			set { currGainHPExtraBuff = value; }
		}
		#endregion

		/// <summary>
		/// Scaled by its row and tinted by its colour quality. Fighters' art faces the heroes' way,
		/// so they are mirrored; monsters' art faces the heroes already.
		/// </summary>
		protected override void SetLook()
		{
			actorConfig.scale *= ratioInfo.scale;
			actorConfig.color = colors[ratioInfo.colorQuality];
			Vector3 scale = Vector3.one * actorConfig.scale;
			if (profession != Profession.Monster)
			{
				scale.x = -scale.x;
			}
			trans.localScale = scale;
			anim.skeleton.R = actorConfig.color.r;
			anim.skeleton.G = actorConfig.color.g;
			anim.skeleton.B = actorConfig.color.b;
		}

		/// <summary>
		/// Each turn adds rage; a full bar casts the skill and empties it.
		/// </summary>
		protected override Skill ChooseSkill()
		{
			Skill chosen = base.ChooseSkill();
			Rage += rageAddPerTurn;
			if (Rage >= RageMAX && skill != null)
			{
				Rage = 0;
				chosen = skill;
			}
			else if (Rage > RageMAX)
			{
				Rage = RageMAX;
			}
			warManager.RefreshBigStateEnemySliderEvent(this, true);
			return chosen;
		}

		/// <summary>
		/// Closes up behind the enemy before it in the line, after delay seconds (ActorStateDie_Enemy
		/// calls it for the ones behind the new front enemy). The dead and a next group not yet on
		/// the battle ground stay where they are.
		/// </summary>
		internal void SettingPos(float delay)
		{
			if (HasDie || !go || !go.activeInHierarchy)
			{
				return;
			}
			actorConfig.StartCoroutine(SettingPosDelay(delay));
		}

		private System.Collections.IEnumerator SettingPosDelay(float delay)
		{
			yield return new WaitForSeconds(delay);
			int index = warManager.enemyManager.actors.IndexOf(this);
			if (index > 0)
			{
				Actor previous = warManager.enemyManager.actors[index - 1];
				((ActorStateSettingPos)settingPos).SetTargetPosX(previous.trans.localPosition.x + previous.BodySize.x * 0.5f + BodySize.x * 1.2f);
				currState.SettingPosMsg();
			}
		}

		/// <summary>
		/// Leaves the line, counts the kill and drops the loot.
		/// </summary>
		protected override void Die()
		{
			base.Die();
			warManager.enemyManager.ListRemoveActor(this);
			Global.Self.LevelManager.CurrMap.CurrLevel.killMonsterCount++;
			Global.Self.AchievementManager.KillANewMonster(this);
			if (warManager.RefreshBigStateEnemyGroupEvent != null)
			{
				warManager.RefreshBigStateEnemyGroupEvent();
			}
			Drop();
		}

		/// <summary>
		/// Gold by its row's count times the map's gold base; each of its two items by its percent.
		/// An item type 1 to 6 is that equipment, 7 a badge, 8 a crystal, each of the item's colour.
		/// </summary>
		private void Drop()
		{
			Vector3 pos = trans.position + new Vector3(0, BodySize.y * 0.5f, 0);
			int golds = (int)(ratioInfo.dropGoldCount * Global.Self.LevelManager.CurrMap.CurrBaseInfo.goldDropBase);
			if (golds > 0)
			{
				warManager.GainGolds(pos, golds);
			}
			if (Random.Range(0, 100) < ratioInfo.dropItem1Percent)
			{
				DropItem(pos, ratioInfo.dropItem1Type, ratioInfo.dropItem1Color);
			}
			if (Random.Range(0, 100) < ratioInfo.dropItem2Percent)
			{
				DropItem(pos, ratioInfo.dropItem2Type, ratioInfo.dropItem2Color);
			}
		}

		private void DropItem(Vector3 pos, int type, int color)
		{
			if (type == 8)
			{
				warManager.GainACrystal(pos, color);
			}
			else if (type == 7)
			{
				warManager.GainABadge(pos);
			}
			else
			{
				warManager.GainAEquip(pos, type, color);
			}
		}
	}
}
