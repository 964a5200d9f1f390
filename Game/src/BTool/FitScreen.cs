using UnityEngine;

namespace BTool
{
	/// <summary>
	/// Places its object at a point given as a share of the screen's size from its centre (0.5 is
	/// the right or top edge), in the world units of BTools.ScreenSides.
	/// </summary>
	internal class FitScreen : MonoBehaviour
	{
		public float customPositionX;
		public float customPositionY;

		private void Awake()
		{
			Refresh();
		}

		internal void Refresh()
		{
			Vector3[] sides = BTools.ScreenSides;
			Vector3 pos = transform.position;
			pos.x = (sides[2].x - sides[0].x) * customPositionX;
			pos.y = (sides[1].y - sides[3].y) * customPositionY;
			transform.position = pos;
		}
	}
}
