namespace Core
{
	/// <summary>
	/// Base for effects that sit on a fighter for a set number of turns; subclasses pick the Type
	/// and may place their effect in RefreshPos.
	/// </summary>
	internal class Buff
	{
		internal enum Type
		{
			DoubleHurt,
			GainHPExtra
		}

		internal Type type;
		protected BTool.EffectPlayer effectPlayer;
		/// <summary>
		/// Remaining turns; the constructor overwrites the -1 default.
		/// </summary>
		internal float times = -1f;

		internal Buff(BTool.EffectPlayer effectPlayer, int times)
		{
			this.effectPlayer = effectPlayer;
			this.times = times;
		}

		internal virtual void Finish()
		{
			// Pushed below zero so a finished buff never reads as still having turns left.
			times = -5f;
			// The effect player may be missing or destroyed, so Unity's null check guards Stop.
			if (effectPlayer)
			{
				effectPlayer.Stop();
			}
		}

		/// <summary>
		/// No-op by default; only buffs whose effect follows the fighter override it.
		/// </summary>
		internal virtual void RefreshPos(Actor actor)
		{
		}
	}
}
