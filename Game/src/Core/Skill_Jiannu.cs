/*
 * Skill set up like Skill_Shunpi with the same effects, offsets, angles, scales and attack delays;
 * type 1 stays fixed at 50, but the level value goes to type 11 instead of type 4.
 */
namespace Core
{
	internal class Skill_Jiannu : Skill
	{
		internal Skill_Jiannu(string skillID)
			: base(skillID)
		{
			iconPath = UISpritePath.SkillIcons.shunpi;
			explainIndex = 0;
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			animName = actor.actorConfig.skill;
			shootEffPrefPath = Effect_Table.Daoguang;
			hitEffPrefPath = Effect_Table.Shouji;
			readyDelay = actor.atkReadyDelay;
			shootDelay = actor.atkShootDelay;
			shootEffPosAdd = new UnityEngine.Vector3(actor.isHero ? 0.6f : -0.6f, 0f, 0f);
			shootEffAngle = actor.isHero ? -170f : -70f;
			shootEffScale = new UnityEngine.Vector3(3f, 3f, 3f);
			hitEffScale = new UnityEngine.Vector3(3f, 3f, 3f);
			skillTypes = new SkillType[]
			{
				new SkillType(1, 50),
				new SkillType(11, skillValue[level - 1])
			};
		}
	}
}
