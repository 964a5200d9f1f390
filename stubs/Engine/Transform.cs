// A plain stand-in for the engine's Transform (UnityEngine 4.x API): not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Place, scale and angles of an object in its parent's space. World positions go through the parent chain's
	/// scale and translation; rotation is kept as angles and only turns Translate's direction.
	/// </summary>
	public class Transform : Component
	{
		internal Transform parentTrans;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return parentTrans; }
			set { SetParent(value); }
		}

		internal Transform root
		{
			get { return ReferenceEquals(parentTrans, null) ? this : parentTrans.root; }
		}

		public void SetAsFirstSibling()
		{
			if (ReferenceEquals(parentTrans, null))
				return;
			parentTrans.children.Remove(this);
			parentTrans.children.Insert(0, this);
		}

		/// <summary>The scale from local to world space (the chain's scales multiplied).</summary>
		internal Vector3 lossyScale
		{
			get { return ReferenceEquals(parentTrans, null) ? localScale : Vector3.Scale(parentTrans.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return ReferenceEquals(parentTrans, null) ? localPosition : parentTrans.position + Vector3.Scale(parentTrans.lossyScale, localPosition); }
			set
			{
				if (ReferenceEquals(parentTrans, null))
					localPosition = value;
				else
					localPosition = Divide(value - parentTrans.position, parentTrans.lossyScale);
			}
		}

		/// <summary>The world position and scale are kept, as in the engine.</summary>
		public void SetParent(Transform newParent)
		{
			Vector3 worldPos = position;
			Vector3 worldScale = lossyScale;
			bool wasActive = go.activeInHierarchy;
			if (!ReferenceEquals(parentTrans, null))
				parentTrans.children.Remove(this);
			parentTrans = newParent;
			if (!ReferenceEquals(newParent, null))
				newParent.children.Add(this);
			position = worldPos;
			localScale = ReferenceEquals(newParent, null) ? worldScale : Divide(worldScale, newParent.lossyScale);
			if (wasActive && !go.activeInHierarchy)
				World.StopInactiveCoroutines();
			else if (!wasActive && go.activeInHierarchy)
				World.AwakeTree(go);
		}

		/// <summary>A direct child by name, or a path "A/B" of children.</summary>
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in t.children)
				{
					if (child.go.name == part)
					{
						found = child;
						break;
					}
				}
				if (found == null)
					return null;
				t = found;
			}
			return t;
		}

		/// <summary>Moves along the object's own axes (its angles and its parents' turn the direction; scale does not).</summary>
		public void Translate(Vector3 translation)
		{
			for (Transform t = this; !ReferenceEquals(t, null); t = t.parentTrans)
				translation = Turn(translation, t.localEulerAngles);
			position += translation;
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localEulerAngles = new Vector3((localEulerAngles.x + xAngle) % 360f, (localEulerAngles.y + yAngle) % 360f, (localEulerAngles.z + zAngle) % 360f);
		}

		private static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		/// <summary>Turns a vector by Euler angles in the engine's order (z, then x, then y).</summary>
		private static Vector3 Turn(Vector3 v, Vector3 euler)
		{
			double z = euler.z * Math.PI / 180, x = euler.x * Math.PI / 180, y = euler.y * Math.PI / 180;
			double vx = v.x * Math.Cos(z) - v.y * Math.Sin(z), vy = v.x * Math.Sin(z) + v.y * Math.Cos(z), vz = v.z;
			double wy = vy * Math.Cos(x) - vz * Math.Sin(x), wz = vy * Math.Sin(x) + vz * Math.Cos(x);
			return new Vector3((float)(vx * Math.Cos(y) + wz * Math.Sin(y)), (float)wy, (float)(-vx * Math.Sin(y) + wz * Math.Cos(y)));
		}
	}
}
