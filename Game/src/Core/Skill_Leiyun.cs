/*
 * Skill with a ready effect, a shoot effect 2 up and 2 to the side (+x for heroes, -x otherwise)
 * and a 2.5-scale ground hit effect; it applies type 1 with the level value and type 3 with 0.
 */
namespace Core
{
	internal class Skill_Leiyun : Skill
	{
		internal Skill_Leiyun(string skillID)
			: base(skillID)
		{
			iconPath = UISpritePath.SkillIcons.leiyun;
			explainIndex = 11;
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			animName = actor.actorConfig.skill;
			animDelay = 0.5f;
			changeTurnDelay = 2f;
			readyEffPrefPath = Effect_Table.Xuli;
			shootEffPrefPath = Effect_Table.Leiyun;
			hitEffPrefPath = Effect_Table.Leidian;
			hitEffScale = new UnityEngine.Vector3(2.5f, 2.5f, 2.5f);
			if (actor.isHero)
			{
				shootEffPosAdd = new UnityEngine.Vector3(2f, 2f, 0f);
			}
			else
			{
				shootEffPosAdd = new UnityEngine.Vector3(-2f, 2f, 0f);
			}
			hitOnGround = true;
			skillTypes = new SkillType[]
			{
				new SkillType(1, skillValue[level - 1]),
				new SkillType(3, 0)
			};
		}
	}
}
