namespace Core
{
	/// <summary>
	/// An enemy monster.
	/// </summary>
	internal class Enemy_Monster : Enemy
	{
		internal Enemy_Monster(string path, RatioInfo ratioInfo) : base(path, ratioInfo, Profession.Monster)
		{
		}
	}
}
