// A plain stand-in for the engine's Component and Behaviour (UnityEngine 4.x API): not the real engine.
using System;

namespace UnityEngine
{
	/// <summary>A part of a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		/// <summary>The 4.x shortcut to the object's Collider2D.</summary>
		public Collider2D collider2D
		{
			get { return go.GetComponent<Collider2D>(); }
		}

		public T GetComponent<T>() where T : class
		{
			return go.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return go.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}
	}

	/// <summary>A component that can be switched on and off.</summary>
	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && go.activeInHierarchy; }
		}
	}
}
