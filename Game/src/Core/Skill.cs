/*
 * Holds one skill's battle settings: timing, animation name, ready, shoot and hit effect prefabs
 * with offsets, scales and angles, and the list of skill types with values. The constructor loads
 * per-level values from the skill config when given an ID, and GetSkillById picks the subclass for
 * an ID. InitForWar binds the skill to its actor; subclasses override it to fill the effect fields
 * and build skillTypes from skillValue[level - 1], so SetLevel must run before InitForWar for the
 * level to take effect.
 */
namespace Core
{
	internal class Skill
	{
		/// <summary>
		/// Pairs a type code with a value; subclasses list one or more of these in skillTypes.
		/// </summary>
		internal class SkillType
		{
			internal int type;
			internal float value;

			internal SkillType(int type, float value)
			{
				this.type = type;
				this.value = value;
			}
		}

		internal string animName = string.Empty;
		internal float readyDelay = 0.5f;
		internal float shootDelay = 0.6f;
		internal float changeTurnDelay = 1f;
		internal float animDelay;
		internal bool isAtk;
		internal string iconPath = string.Empty;
		internal int explainIndex;
		internal string readyEffPrefPath = string.Empty;
		internal UnityEngine.Vector3 readyEffPosAdd = UnityEngine.Vector3.zero;
		internal UnityEngine.Vector3 readyEffScale = UnityEngine.Vector3.one;
		internal float readyEffAngle;
		internal string shootEffPrefPath = string.Empty;
		internal UnityEngine.Vector3 shootEffPosAdd = UnityEngine.Vector3.zero;
		internal UnityEngine.Vector3 shootEffScale = UnityEngine.Vector3.one;
		internal float shootEffAngle;
		internal bool readyOnGround;
		internal bool shootOnGround;
		internal string hitEffPrefPath = string.Empty;
		internal UnityEngine.Vector3 hitEffPosAdd = UnityEngine.Vector3.zero;
		internal UnityEngine.Vector3 hitEffScale = UnityEngine.Vector3.one;
		internal float hitEffAngle;
		internal bool hitOnGround;
		internal bool hitByTrigger;
		internal bool targetIsTeammate;
		private int skillPosIndex;
		internal SkillType[] skillTypes;
		internal Actor actor;
		internal Actor target;
		protected int level = 1;
		protected float[] skillValue = new float[5];

		internal string skillID = string.Empty;

		/// <summary>
		/// An empty ID skips both steps, leaving skillPosIndex at 0 and skillValue as five zeros;
		/// the Attack_ classes pass string.Empty and get exactly this.
		/// </summary>
		internal Skill(string skillID)
		{
			this.skillID = skillID;
			if (!string.IsNullOrEmpty(skillID))
			{
				// Takes the second character, so ID "21" gives 1; a non-digit there makes
				// int.Parse throw.
				skillPosIndex = int.Parse(skillID.Substring(1, 1));
			}
			if (!string.IsNullOrEmpty(skillID))
			{
				// Field 3 of the config row is a '|'-separated list indexed by level - 1, e.g.
				// "10|20|30" becomes [10, 20, 30].
				skillValue = ChangeStrArrToFloArr(Global.Self.ItemManager.SkillConfig.GetDataByID(skillID, 3).Split(new char[] { '|' }));
			}
		}

		public int SkillPosIndex
		{
			get
			{
				return skillPosIndex;
			}
		}

		internal int Level
		{
			get
			{
				if (level < 1)
				{
					level = 1;
				}
				return level;
			}
		}

		internal string GetBgSpritePath(bool isBig)
		{
			// Reads the field directly, so level 1 picks colors[0].
			return (isBig ? UISpritePath.SkillBgs_big.colors[level - 1] : UISpritePath.SkillBgs_small.colors[level - 1]);
		}

		internal float[] SkillValue
		{
			get
			{
				return skillValue;
			}
		}

		internal virtual void InitForWar(Actor actor)
		{
			this.actor = actor;
			// Skill delays are set first; several subclasses overwrite them with the actor's
			// attack delays.
			readyDelay = actor.skillReadyDelay;
			shootDelay = actor.skillShootDelay;
		}

		internal void SetLevel(int level)
		{
			if (level < 1)
			{
				level = 1;
			}
			this.level = level;
		}

		internal virtual void Update()
		{
		}

		private float[] ChangeStrArrToFloArr(string[] strArr)
		{
			float[] values = new float[strArr.Length];
			for (var i = 0; i < values.Length; i++)
			{
				// InvariantCulture keeps '.' as the decimal separator on any device locale; an
				// empty config string splits into one empty entry, which float.Parse rejects.
				values[i] = float.Parse(strArr[i], System.Globalization.CultureInfo.InvariantCulture);
			}
			return values;
		}

		internal static Skill GetSkillById(string skillId)
		{
			Skill skill = null;
			switch (skillId)
			{
				case "10":
					skill = new Skill_Shunpi(skillId);
					break;
				case "11":
					skill = new Skill_Hudun(skillId);
					break;
				case "12":
					skill = new Skill_Chongzhuang(skillId);
					break;
				case "13":
					skill = new Skill_Zhansha(skillId);
					break;
				case "20":
					skill = new Skill_Feibiao(skillId);
					break;
				case "21":
					skill = new Skill_Zaoji(skillId);
					break;
				case "22":
					skill = new Skill_Cisha(skillId);
					break;
				case "23":
					skill = new Skill_Tigu(skillId);
					break;
				case "30":
					skill = new Skill_Zhangji(skillId);
					break;
				case "31":
					skill = new Skill_Daoyan(skillId);
					break;
				case "32":
					skill = new Skill_Zhiliao(skillId);
					break;
				case "33":
					skill = new Skill_Leiyun(skillId);
					break;
				case "40":
					skill = new Skill_Jiannu(skillId);
					break;
				case "41":
					skill = new Skill_Qunliao(skillId);
					break;
			}
			// Any ID not listed returns null.
			return skill;
		}
	}
}
