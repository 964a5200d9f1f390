/*
 * Holds the resource paths of the effect prefabs that skills copy into their ready, shoot and hit
 * effect fields.
 */
namespace Core
{
	/// <summary>
	/// The fields are static but not readonly: assigning one changes the path that every later
	/// InitForWar copies, for all skills that use it.
	/// </summary>
	internal class Effect_Table
	{
		internal static string Xuli = "Effects/Xuli";
		internal static string Daoguang = "Effects/Daoguang";
		internal static string Chuanci = "Effects/Chuanci";
		internal static string Chongzhuang = "Effects/Chongzhuang";
		internal static string Feibiao = "Effects/Feibiao";
		/// <summary>
		/// Hit effect shared by several attacks and skills.
		/// </summary>
		internal static string Shouji = "Effects/Shouji";
		internal static string Leidian = "Effects/Leidian";
		internal static string Fangdun = "Effects/Fangdun";
		internal static string Zhiliao = "Effects/Zhiliao";
		internal static string Leiyun = "Effects/Leiyun";
		internal static string Guwu = "Effects/Guwu";
		internal static string Xuanyun = "Effects/Xuanyun";
		internal static string ShouBaoji = "Effects/ShouBaoji";
		internal static string DaChuanci = "Effects/DaChuanci";
		internal static string Kaidun = "Effects/Kaidun";
		internal static string Rexue = "Effects/Rexue";
		internal static string Huoqiu = "Effects/Huoqiu";
		internal static string HuoqiuHit = "Effects/HuoqiuHit";
		internal static string Shandian = "Effects/Shandian";
		internal static string ShouZhangji = "Effects/ShouZhangji";
	}
}
