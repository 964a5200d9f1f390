/*
 * Skill using the skill animation with attack delays; the shoot effect sits 0.6 to the actor's
 * side at 3x scale, angled -170 for heroes and -70 otherwise, and the entries are type 1 fixed at
 * 50 and type 4 with the level value.
 */
namespace Core
{
	internal class Skill_Shunpi : Skill
	{
		internal Skill_Shunpi(string skillID)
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
				new SkillType(4, skillValue[level - 1])
			};
		}
	}
}
