/*
 * Skill that uses the attack animation with a short animDelay of 0.1, a ground shoot effect raised
 * 0.5 at 1.5 scale and a hit effect; entries are type 1 fixed at 50 and type 5 with the level
 * value.
 */
namespace Core
{
	internal class Skill_Zhangji : Skill
	{
		internal Skill_Zhangji(string skillID)
			: base(skillID)
		{
			iconPath = UISpritePath.SkillIcons.zhangji;
			explainIndex = 8;
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			animName = actor.actorConfig.attack;
			animDelay = 0.1f;
			changeTurnDelay = 2f;
			shootEffPrefPath = Effect_Table.Zhiliao;
			hitEffPrefPath = Effect_Table.ShouZhangji;
			shootOnGround = true;
			shootEffPosAdd = new UnityEngine.Vector3(0f, 0.5f, 0f);
			shootEffScale = new UnityEngine.Vector3(1.5f, 1.5f, 1.5f);
			skillTypes = new SkillType[]
			{
				new SkillType(1, 50f),
				new SkillType(5, skillValue[level - 1])
			};
		}
	}
}
