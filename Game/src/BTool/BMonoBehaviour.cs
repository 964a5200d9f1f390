using UnityEngine;

namespace BTool
{
	/// <summary>
	/// Base of the scripts that stop while the fight is paused: Update calls BUpdate only while
	/// canUpdate is true (WarManager.GamePlay sets it).
	/// </summary>
	public class BMonoBehaviour : MonoBehaviour
	{
		internal static bool canUpdate = true;

		private void Update()
		{
			if (canUpdate)
			{
				BUpdate();
			}
		}

		/// <summary>
		/// The frame update of a subclass, skipped while canUpdate is false.
		/// </summary>
		protected virtual void BUpdate()
		{
		}
	}
}
