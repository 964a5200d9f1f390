namespace Core
{
	/// <summary>
	/// An enemy priest.
	/// </summary>
	internal class Enemy_Priest : Enemy
	{
		internal Enemy_Priest(string path, RatioInfo ratioInfo) : base(path, ratioInfo, Profession.Priest)
		{
		}
	}
}
