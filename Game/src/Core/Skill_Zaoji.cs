/*
 * Skill with ready and shoot effects, the shoot scaled 2 and mirrored on x for heroes, and a 1x
 * hit effect raised 0.5; one type 9 entry carries the level value, with animDelay 0.5 and
 * changeTurnDelay 2.
 */
namespace Core
{
	internal class Skill_Zaoji : Skill
	{
		internal Skill_Zaoji(string skillID)
			: base(skillID)
		{
			iconPath = UISpritePath.SkillIcons.zaoji;
			explainIndex = 5;
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			animName = actor.actorConfig.skill;
			animDelay = 0.5f;
			changeTurnDelay = 2f;
			readyEffPrefPath = Effect_Table.Xuli;
			shootEffPrefPath = Effect_Table.Chuanci;
			hitEffPrefPath = Effect_Table.Xuanyun;
			shootEffScale = actor.isHero ? new UnityEngine.Vector3(-2f, 2f, 2f) : new UnityEngine.Vector3(2f, 2f, 2f);
			hitEffPosAdd = new UnityEngine.Vector3(0f, 0.5f, 0f);
			hitEffScale = new UnityEngine.Vector3(1f, 1f, 1f);
			skillTypes = new SkillType[]
			{
				new SkillType(9, skillValue[level - 1])
			};
		}
	}
}
