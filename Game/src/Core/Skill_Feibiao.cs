/*
 * Skill with no ready effect and animDelay 0: it plays a shoot effect offset 0.5 to the side and
 * 0.3 down, mirrored on x for non-heroes, sets hitByTrigger, and applies types 1 and 3 with the
 * same level value.
 */
namespace Core
{
	internal class Skill_Feibiao : Skill
	{
		internal Skill_Feibiao(string skillID)
			: base(skillID)
		{
			iconPath = UISpritePath.SkillIcons.feibiao;
			explainIndex = 4;
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			animName = actor.actorConfig.skill;
			animDelay = 0f;
			changeTurnDelay = 2f;
			shootEffPrefPath = Effect_Table.Feibiao;
			hitEffPrefPath = Effect_Table.Shouji;
			hitByTrigger = true;
			shootEffAngle = 180;
			if (actor.isHero)
			{
				shootEffPosAdd = new UnityEngine.Vector3(0.5f, -0.3f, 0);
				shootEffScale = new UnityEngine.Vector3(1f, 1f, 1f);
			}
			else
			{
				shootEffPosAdd = new UnityEngine.Vector3(-0.5f, -0.3f, 0);
				shootEffScale = new UnityEngine.Vector3(-1f, 1f, 1f);
			}
			hitEffScale = new UnityEngine.Vector3(1.5f, 1.5f, 1.5f);
			skillTypes = new SkillType[]
			{
				new SkillType(1, skillValue[level - 1]),
				new SkillType(3, skillValue[level - 1])
			};
		}
	}
}
