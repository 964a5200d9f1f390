/*
 * Sets up a plain attack for battle: the actor's attack animation and attack timing, a shoot and a
 * hit effect, and one skill type 1 worth 100.
 */
namespace Core
{
	internal class Attack_Cisha : Skill
	{
		internal Attack_Cisha()
			: base(string.Empty)
		{
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			this.isAtk = true;
			animName = actor.actorConfig.attack;
			shootEffPrefPath = Effect_Table.Chuanci;
			hitEffPrefPath = Effect_Table.Shouji;
			shootEffPosAdd = new UnityEngine.Vector3(0,  -0.35f , 0);
			if (actor.isHero)
			{
				// Non-heroes keep the default shoot angle of 0.
				shootEffAngle = 180f;
			}

			readyDelay = actor.atkReadyDelay;
			shootDelay = actor.atkShootDelay;
			skillTypes = new SkillType[]
			{
				new SkillType(1, 100)
			};
		}
	}
}
