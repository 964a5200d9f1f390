namespace Core
{
	/// <summary>
	/// The priest hero.
	/// </summary>
	internal class Hero_Priest : Hero
	{
		internal Hero_Priest(string prefabPath) : base(prefabPath, Profession.Priest)
		{
		}
	}
}
