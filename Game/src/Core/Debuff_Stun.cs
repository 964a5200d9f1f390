/*
 * Debuff that only tags itself with Type.Stun; the rest comes from Debuff.
 */
namespace Core
{
	internal class Debuff_Stun : Debuff
	{
		internal Debuff_Stun(BTool.EffectPlayer effect, int times)
			: base(effect, times)
		{
			type = Type.Stun;
		}
	}
}
