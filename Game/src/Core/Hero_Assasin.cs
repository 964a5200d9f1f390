namespace Core
{
	/// <summary>
	/// The assasin hero.
	/// </summary>
	internal class Hero_Assasin : Hero
	{
		internal Hero_Assasin(string prefabPath) : base(prefabPath, Profession.Asassin)
		{
		}
	}
}
