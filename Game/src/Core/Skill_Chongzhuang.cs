/*
 * Skill that plays a ready effect, a shoot effect scaled 2 and mirrored on x for heroes, and a 3x
 * hit effect; it uses the actor's skill animation but attack delays, and applies types 1 and 10
 * with the same level value.
 */
namespace Core
{
	internal class Skill_Chongzhuang : Skill
	{
		internal Skill_Chongzhuang(string skillID)
			: base(skillID)
		{
			iconPath = UISpritePath.SkillIcons.chongzhuang;
			explainIndex = 2;
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			animName = actor.actorConfig.skill;
			readyEffPrefPath = Effect_Table.Xuli;
			shootEffPrefPath = Effect_Table.Chongzhuang;
			hitEffPrefPath = Effect_Table.Shouji;
			readyDelay = actor.atkReadyDelay;
			shootDelay = actor.atkShootDelay;
			shootEffScale = actor.isHero ? new UnityEngine.Vector3(-2f, 2f, 2f) : new UnityEngine.Vector3(2f, 2f, 2f);
			hitEffScale = new UnityEngine.Vector3(3f, 3f, 3f);
			skillTypes = new SkillType[]
			{
				new SkillType(1, skillValue[level - 1]),
				new SkillType(10, skillValue[level - 1])
			};
		}
	}
}
