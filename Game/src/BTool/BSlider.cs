using System;
using UnityEngine;

namespace BTool
{
	/// <summary>
	/// A bar showing a value from 0 to 1 by the x scale of its bar, with a shadow bar that trails
	/// down behind a falling value (the part just lost) until InitShadow puts it on the value.
	/// </summary>
	public class BSlider : MonoBehaviour
	{
		public Transform bar;
		public Transform shadow;

		/// <summary>
		/// How fast the shadow trails down, in values per second.
		/// </summary>
		private const float ShadowSpeed = 0.5f;

		private float value;
		private float shadowValue;

		internal void SetValue(float value)
		{
			this.value = value;
			shadowValue = Math.Max(shadowValue, value);
			Show();
		}

		internal void InitShadow()
		{
			shadowValue = value;
			Show();
		}

		private void Update()
		{
			if (shadowValue > value)
			{
				shadowValue = Math.Max(value, shadowValue - ShadowSpeed * Time.deltaTime);
				Show();
			}
		}

		private void Show()
		{
			bar.localScale = new Vector3(value, bar.localScale.y, bar.localScale.z);
			shadow.localScale = new Vector3(shadowValue, shadow.localScale.y, shadow.localScale.z);
		}
	}
}
