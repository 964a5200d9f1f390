namespace Core
{
	/// <summary>
	/// The warrior hero.
	/// </summary>
	internal class Hero_Warrior : Hero
	{
		internal Hero_Warrior(string prefabPath) : base(prefabPath, Profession.Warrior)
		{
		}
	}
}
