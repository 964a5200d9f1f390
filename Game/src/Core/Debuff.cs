/*
 * Base for debuffs held on an actor: a Type tag, a count in times, and an optional effect player
 * that Finish stops when one is present.
 */
namespace Core
{
	internal class Debuff
	{
		internal enum Type
		{
			Stun
		}

		internal Type type;
		protected BTool.EffectPlayer effectPlayer;
		internal float times = -1f;

		internal Debuff(BTool.EffectPlayer effectPlayer, int times)
		{
			this.effectPlayer = effectPlayer;
			this.times = times;
		}

		internal virtual void Finish()
		{
			if (effectPlayer)
			{
				effectPlayer.Stop();
			}
		}

		internal virtual void RefreshPos(Actor actor)
		{
		}
	}
}
