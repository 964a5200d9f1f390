/*
 * Sets up an attack that plays a ready effect 0.6 to one side of the actor (+x for heroes, -x
 * otherwise) and a ground hit effect at 1.5 scale, using the actor's attack animation and timing
 * and one skill type 1 worth 100.
 */
namespace Core
{
	internal class Attack_Shandian : Skill
	{
		internal Attack_Shandian()
			: base(string.Empty)
		{
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			this.isAtk = true;
			animName = actor.actorConfig.attack;
			readyEffPrefPath = Effect_Table.Shandian;
			hitEffPrefPath = Effect_Table.Leidian;

			if (actor.isHero)
			{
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
