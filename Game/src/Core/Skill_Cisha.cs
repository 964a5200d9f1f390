/*
 * Skill using the actor's skill animation and skill delays with ready, shoot and hit effects; the
 * shoot effect is scaled 2.5 and mirrored on x for heroes. It applies type 1 with the level value
 * and type 8 with a fixed 20, and sets changeTurnDelay to 2.
 */
namespace Core
{
	internal class Skill_Cisha : Skill
	{
		internal Skill_Cisha(string skillID)
			: base(skillID)
		{
			iconPath = UISpritePath.SkillIcons.cisha;
			explainIndex = 6;
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			animName = actor.actorConfig.skill;
			animDelay = 0.5f;
			changeTurnDelay = 2f;
			readyEffPrefPath = Effect_Table.Xuli;
			shootEffPrefPath = Effect_Table.Chuanci;
			hitEffPrefPath = Effect_Table.Shouji;
			shootEffPosAdd = new UnityEngine.Vector3(0,  -0.35f , 0);
			if (actor.isHero)
			{
				shootEffScale = new UnityEngine.Vector3(-2.5f, 2.5f, 2.5f);
			}
			else
			{
				shootEffScale = new UnityEngine.Vector3(2.5f, 2.5f, 2.5f);
			}
			hitEffScale = new UnityEngine.Vector3(3f, 3f, 3f);
			skillTypes = new SkillType[]
			{
				new SkillType(1, skillValue[level - 1]),
				new SkillType(8, 20)
			};
		}
	}
}
