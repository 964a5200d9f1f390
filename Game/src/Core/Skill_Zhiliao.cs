/*
 * Skill with ready and hit effects, a shoot offset of 0.5 up at 3x scale, animDelay 0.5 and
 * changeTurnDelay 2; one type 5 entry carries the level value.
 */
namespace Core
{
	internal class Skill_Zhiliao : Skill
	{
		internal Skill_Zhiliao(string skillID)
			: base(skillID)
		{
			iconPath = UISpritePath.SkillIcons.zhiliao;
			explainIndex = 10;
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
				new SkillType(5, skillValue[level - 1])
			};
		}
	}
}
