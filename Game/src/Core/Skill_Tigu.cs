/*
 * Skill that plays a ready effect raised 0.25 and scaled 2, mirrored on x for heroes, then a 2x
 * hit effect, with no shoot effect set; one type 2 entry carries the level value.
 */
namespace Core
{
	internal class Skill_Tigu : Skill
	{
		internal Skill_Tigu(string skillID)
			: base(skillID)
		{
			iconPath = UISpritePath.SkillIcons.tigu;
			explainIndex = 7;
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			animName = actor.actorConfig.skill;
			animDelay = 0.5f;
			changeTurnDelay = 2f;
			readyEffPrefPath = Effect_Table.DaChuanci;
			hitEffPrefPath = Effect_Table.Shouji;
			readyEffPosAdd = new UnityEngine.Vector3(0f, 0.25f, 0f);
			if (actor.isHero)
			{
				readyEffScale = new UnityEngine.Vector3(-2f, 2f, 2f);
			}
			else
			{
				readyEffScale = new UnityEngine.Vector3(2f, 2f, 2f);
			}
			hitEffScale = new UnityEngine.Vector3(2f, 2f, 2f);
			skillTypes = new SkillType[]
			{
				new SkillType(2, skillValue[level - 1])
			};
		}
	}
}
