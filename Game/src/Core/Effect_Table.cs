namespace Core
{
	/// <summary>
	/// Prefab paths for combat effects, loaded relative to a Resources folder.
	/// </summary>
	internal class Effect_Table
	{
		internal static string Effeck1 = "Effects/Xuli";
		internal static string Effeck2 = "Effects/Daoguang";
		internal static string Effeck3 = "Effects/Chuanci";
		internal static string Effeck4 = "Effects/Chongzhuang";
		internal static string Effeck5 = "Effects/Feibiao";
		internal static string Effeck6 = "Effects/Shouji";
		internal static string Effeck7 = "Effects/Leidian";
		internal static string Effeck8 = "Effects/Fangdun";
		internal static string Effeck9 = "Effects/Zhiliao";
		internal static string Effeck10 = "Effects/Leiyun";
		internal static string Effeck11 = "Effects/Guwu";
		internal static string Effeck12 = "Effects/Xuanyun";
		internal static string Effeck13 = "Effects/ShouBaoji";
		internal static string Effeck14 = "Effects/DaChuanci";
		internal static string Effeck15 = "Effects/Kaidun";
		internal static string Effeck16 = "Effects/Rexue";
		internal static string Effeck17 = "Effects/Huoqiu";
		internal static string Effeck18 = "Effects/HuoqiuHit";
		internal static string Effeck19 = "Effects/Shandian";
		internal static string Effeck20 = "Effects/ShouZhangji";
	}
}
