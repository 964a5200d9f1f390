using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BTool.ButtonEvent
{
	/// <summary>
	/// The press and release of a button, put on it by BTools.SetButtonEvent/SetButtonParamEvent.
	/// It takes the engine's pointer handler calls; the engine stand-in has no event system, so
	/// whatever stands for the pointer (the host or a test) calls OnPointerDown and OnPointerUp.
	/// </summary>
	internal class ButtonListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		internal Action<bool, object> handler;
		internal object param;

		public void OnPointerDown(PointerEventData eventData)
		{
			handler(true, param);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			handler(false, param);
		}
	}
}
