/*
 * Skill aimed at a teammate: skill animation and delays, ready, shoot and hit effects with shoot
 * and hit placed on the ground, and one type 7 entry carrying the level value.
 */
namespace Core
{
	internal class Skill_Daoyan : Skill
	{
		internal Skill_Daoyan(string skillID)
			: base(skillID)
		{
			iconPath = UISpritePath.SkillIcons.daoyan;
			explainIndex = 9;
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			animName = actor.actorConfig.skill;
			animDelay = 0.5f;
			changeTurnDelay = 2f;
			readyEffPrefPath = Effect_Table.Xuli;
			shootEffPrefPath = Effect_Table.Guwu;
			hitEffPrefPath = Effect_Table.Rexue;
			hitEffScale = new UnityEngine.Vector3(2f, 2f, 2f);
			shootOnGround = true;
			hitOnGround = true;
			targetIsTeammate = true;
			skillTypes = new SkillType[]
			{
				new SkillType(7, skillValue[level - 1])
			};
		}
	}
}
