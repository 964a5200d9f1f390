namespace Core
{
	/// <summary>
	/// An enemy mage.
	/// </summary>
	internal class Enemy_Mage : Enemy
	{
		internal Enemy_Mage(string path, RatioInfo ratioInfo) : base(path, ratioInfo, Profession.Mage)
		{
		}
	}
}
