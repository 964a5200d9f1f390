namespace Core
{
	/// <summary>
	/// An enemy warrior.
	/// </summary>
	internal class Enemy_Warrior : Enemy
	{
		internal Enemy_Warrior(string path, RatioInfo ratioInfo) : base(path, ratioInfo, Profession.Warrior)
		{
		}
	}
}
