/*
 * Skill aimed at a teammate with a ready effect and a 1.5-scale shoot effect but no hit effect;
 * one type 6 entry carries the level value.
 */
namespace Core
{
	internal class Skill_Hudun : Skill
	{
		internal Skill_Hudun(string skillID)
			: base(skillID)
		{
			iconPath = UISpritePath.SkillIcons.hudun;
			explainIndex = 1;
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			animName = actor.actorConfig.skill;
			animDelay = 0.5f;
			changeTurnDelay = 2f;
			readyEffPrefPath = Effect_Table.Xuli;
			shootEffPrefPath = Effect_Table.Fangdun;
			targetIsTeammate = true;
			shootEffScale = new UnityEngine.Vector3(1.5f, 1.5f, 1.5f);
			skillTypes = new SkillType[]
			{
				new SkillType(6, skillValue[level - 1])
			};
		}
	}
}
