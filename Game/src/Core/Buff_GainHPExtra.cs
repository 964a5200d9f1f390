/*
 * Buff tagged GainHPExtra that keeps its effect above the actor.
 */
namespace Core
{
	internal class Buff_GainHPExtra : Buff
	{
		internal Buff_GainHPExtra(BTool.EffectPlayer effectPlayer, int times)
			: base(effectPlayer, times)
		{
			type = Type.GainHPExtra;
		}

		internal override void RefreshPos(Actor actor)
		{
			base.RefreshPos(actor);
			// E.g. BodySize.y of 2 puts the effect 3 units above the actor's local position.
			effectPlayer.trans.localPosition = actor.trans.localPosition + new UnityEngine.Vector3(0f, actor.BodySize.y * 1.5f, 0f);
		}
	}
}
