/*
 * Buff that only tags itself with Type.DoubleHurt; its count and cleanup come from Buff.
 */
namespace Core
{
	internal class Buff_DoubleHurt : Buff
	{
		internal Buff_DoubleHurt(BTool.EffectPlayer effect, int times)
			: base(effect, times)
		{
			type = Type.DoubleHurt;
		}
	}
}
