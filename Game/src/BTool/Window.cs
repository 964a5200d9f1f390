using System;
using UnityEngine;

namespace BTool
{
	/// <summary>
	/// A popup window: Out tells the callback set by SetStartOutEvent, shrinks the window away and
	/// then removes it.
	/// </summary>
	internal class Window : MonoBehaviour
	{
		private const float OutTime = 0.2f;

		private Action startOutEvent;

		/// <summary>
		/// Out has begun: the window is on its way to removal.
		/// </summary>
		internal bool isOut;

		internal void SetStartOutEvent(Action callback)
		{
			startOutEvent = callback;
		}

		internal void Out()
		{
			isOut = true;
			if (startOutEvent != null)
			{
				startOutEvent();
			}
			BTools.Scale(transform, Vector3.zero, OutTime, BTween.EaseType.BackEaseIn, () => Destroy(gameObject));
		}
	}
}
