namespace BTool
{
	internal static class BMath
	{
		/// <summary>
		/// The line y = k * x + b.
		/// </summary>
		internal struct KB
		{
			internal float k;
			internal float b;
		}

		/// <summary>
		/// The line through (x1, y1) and (x2, y2).
		/// </summary>
		internal static KB GetKB(float x1, float y1, float x2, float y2)
		{
			KB kb;
			kb.k = (y2 - y1) / (x2 - x1);
			kb.b = y1 - kb.k * x1;
			return kb;
		}
	}
}
