/*
 * Sets up an attack that plays a ready effect beside the actor and a hit effect at 1.5 scale on
 * the ground, using the actor's attack animation and timing and one skill type 1 worth 100.
 */
namespace Core
{
	internal class Attack_Huoqiu : Skill
	{
		internal Attack_Huoqiu()
			: base(string.Empty)
		{
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			this.isAtk = true;
			animName = actor.actorConfig.attack;
			readyEffPrefPath = Effect_Table.Huoqiu;
			hitEffPrefPath = Effect_Table.HuoqiuHit;

			if (actor.isHero)
			{
				// Hero and non-hero offsets are mirror images on x.
				readyEffPosAdd = new UnityEngine.Vector3(0.6f, 0, 0);
			}
			else
			{
				readyEffPosAdd = new UnityEngine.Vector3(-0.6f, 0, 0);
			}

			readyDelay = actor.atkReadyDelay;
			shootDelay = actor.atkShootDelay;
			hitEffScale = new UnityEngine.Vector3(1.5f, 1.5f, 1.5f);
			hitOnGround = true;
			skillTypes = new SkillType[]
			{
				new SkillType(1, 100)
			};
		}
	}
}
