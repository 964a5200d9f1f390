/*
 * Skill set up like Skill_Zhiliao with the same effects, offset and scale, plus a type 3 entry
 * with 0 ahead of the type 5 entry that carries the level value.
 */
namespace Core
{
	internal class Skill_Qunliao : Skill
	{
		internal Skill_Qunliao(string skillID)
			: base(skillID)
		{
			iconPath = UISpritePath.SkillIcons.zhiliao;
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			animName = actor.actorConfig.skill;
			animDelay = 0.5f;
			changeTurnDelay = 2f;
			readyEffPrefPath = Effect_Table.Xuli;
			hitEffPrefPath = Effect_Table.Zhiliao;
			shootEffPosAdd = new UnityEngine.Vector3(0f, 0.5f, 0f);
			shootEffScale = new UnityEngine.Vector3(3f, 3f, 3f);
			skillTypes = new SkillType[]
			{
				new SkillType(3, 0),
				new SkillType(5, skillValue[level - 1])
			};
		}
	}
}
