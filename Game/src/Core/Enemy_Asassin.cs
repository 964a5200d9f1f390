namespace Core
{
	/// <summary>
	/// An enemy asassin.
	/// </summary>
	internal class Enemy_Asassin : Enemy
	{
		internal Enemy_Asassin(string path, RatioInfo ratioInfo) : base(path, ratioInfo, Profession.Asassin)
		{
		}
	}
}
