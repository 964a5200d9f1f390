// A plain stand-in for the engine's Object (UnityEngine 4.x API): not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine owns. A destroyed object compares equal to null and is false as a bool,
	/// as in the engine.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		private string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (ReferenceEquals(other, null) || !ReferenceEquals(o, null))
				return this == o;
			return false;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		/// <summary>Clones a GameObject (with components and children) or a component's GameObject; see Cloner.</summary>
		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original);
		}

		/// <summary>
		/// Destroys a GameObject (with its children) or removes a component. Inside a frame it happens at the end
		/// of that frame, as in the engine; called outside a frame (from a test or the host) it happens at once.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null))
				return;
			World.Destroy(obj);
		}

		/// <summary>Keeps the object's root through Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component)
				go = ((Component)target).gameObject;
			if (!ReferenceEquals(go, null))
				go.transform.root.gameObject.dontDestroyOnLoad = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	/// <summary>An asset read from a text file under Resources.</summary>
	public class TextAsset : Object
	{
		internal string content;

		public string text
		{
			get { return content; }
		}
	}
}
