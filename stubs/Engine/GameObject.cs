// A plain stand-in for the engine's GameObject (UnityEngine 4.x API): not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An object of the scene: a name, a Transform, components and an active flag. A template (a loaded prefab)
	/// is not in the scene: no message reaches it and Find does not see it.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isTemplate;
		internal bool dontDestroyOnLoad;
		internal bool dying;
		internal bool active = true;
		private Transform trans;

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool template)
		{
			this.name = name;
			isTemplate = template;
			trans = new Transform();
			trans.go = this;
			components.Add(trans);
			if (!template)
				World.objects.Add(this);
		}

		public Transform transform
		{
			get { return trans; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (ReferenceEquals(trans.parentTrans, null) || trans.parentTrans.go.activeInHierarchy); }
		}

		/// <summary>
		/// Activating runs Awake on the components that have not had it; deactivating stops the coroutines of the
		/// objects that go inactive, as the engine does.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool wasActive = activeInHierarchy;
			active = value;
			if (wasActive && !activeInHierarchy)
				World.StopInactiveCoroutines();
			else if (!wasActive && activeInHierarchy)
				World.AwakeTree(this);
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
			{
				T t = c as T;
				if (t != null)
					return t;
			}
			return null;
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		/// <summary>Depth first, this object first; only active objects, as in the engine.</summary>
		public T GetComponentInChildren<T>() where T : class
		{
			if (!activeInHierarchy)
				return null;
			T t = GetComponent<T>();
			if (t != null)
				return t;
			foreach (Transform child in trans.children)
			{
				t = child.go.GetComponentInChildren<T>();
				if (t != null)
					return t;
			}
			return null;
		}

		/// <summary>Depth first, this object first; inactive objects only with includeInactive.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		private void CollectInChildren<T>(List<T> found, bool includeInactive) where T : class
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
			{
				T t = c as T;
				if (t != null)
					found.Add(t);
			}
			foreach (Transform child in trans.children)
				child.go.CollectInChildren(found, includeInactive);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds the component (and those its [RequireComponent] names); runs Awake if the object is active.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (!isTemplate && activeInHierarchy)
				World.Awake(c);
			return c;
		}

		/// <summary>Calls the method of that name on every script of this object (active objects only).</summary>
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && Messages.Send(c, methodName, value))
					received = true;
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Finds an active scene object by name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in World.objects)
			{
				if (!go.destroyed && go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}
	}
}
