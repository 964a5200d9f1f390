/*
 * Sets up an attack whose shoot effect sits 0.6 to the actor's side and is rotated differently per
 * side, with a hit effect and one skill type 1 worth 100.
 */
namespace Core
{
	internal class Attack_Shunpi : Skill
	{
		internal Attack_Shunpi()
			: base(string.Empty)
		{
		}

		internal override void InitForWar(Actor actor)
		{
			base.InitForWar(actor);
			this.isAtk = true;
			this.animName = actor.actorConfig.attack;
			shootEffPrefPath = Effect_Table.Daoguang;
			hitEffPrefPath = Effect_Table.Shouji;
			shootEffPosAdd = new UnityEngine.Vector3(actor.isHero ? 0.6f : -0.6f, 0f, 0f);
			shootEffAngle = actor.isHero ? -170f : -70f;
			readyDelay = actor.atkReadyDelay;
			shootDelay = actor.atkShootDelay;
			skillTypes = new SkillType[]
			{
				new SkillType(1, 100)
			};
		}
	}
}
