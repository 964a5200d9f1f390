/*
 * Skill with ready, shoot and 3x hit effects; the shoot effect is angled -170 for both sides and
 * mirrored on x only for non-heroes, and one type 1 entry carries the level value.
 */
namespace Core
{
	internal class Skill_Zhansha : Skill
	{
		internal Skill_Zhansha(string skillID)
			: base(skillID)
		{
			iconPath = UISpritePath.SkillIcons.zhansha;
			explainIndex = 3;
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			animName = actor.actorConfig.skill;
			animDelay = 0.5f;
			changeTurnDelay = 2f;
			readyEffPrefPath = Effect_Table.Xuli;
			shootEffPrefPath = Effect_Table.Daoguang;
			hitEffPrefPath = Effect_Table.Shouji;
			shootEffAngle = -170f;
			shootEffScale = actor.isHero ? new UnityEngine.Vector3(3f, 3f, 3f) : new UnityEngine.Vector3(-3f, 3f, 3f);
			hitEffScale = new UnityEngine.Vector3(3f, 3f, 3f);
			skillTypes = new SkillType[]
			{
				new SkillType(1, skillValue[level - 1])
			};
		}
	}
}
