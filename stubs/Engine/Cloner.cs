// Object.Instantiate of the plain stand-in engine (not the real engine): copies objects, components and children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Copies a GameObject with its components and children. Script fields are copied shallowly by reflection
	/// (private and base-class ones too; events and delegates are not, as the engine does not serialise them);
	/// a reference to an object or component inside the copied hierarchy points to its copy, arrays, lists and
	/// [Serializable] holders (the script's own classes) are new ones. The copy is in the scene, named
	/// "&lt;name&gt;(Clone)", and its active components get Awake.
	/// </summary>
	internal static class Cloner
	{
		private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (ReferenceEquals(source, null) && original is Component)
				source = ((Component)original).gameObject;
			if (ReferenceEquals(source, null))
				return (Object)memberwiseClone.Invoke(original, null);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			}
			World.AwakeTree(root);
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.active = source.activeSelf;
			map[source] = copy;
			Transform t = copy.transform;
			map[source.transform] = t;
			t.localPosition = source.transform.localPosition;
			t.localScale = source.transform.localScale;
			t.localEulerAngles = source.transform.localEulerAngles;
			if (!ReferenceEquals(parent, null))
			{
				t.parentTrans = parent;
				parent.children.Add(t);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.go = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.go, t, map);
			return copy;
		}

		/// <summary>Every field from the component's own class down to Behaviour (the engine's bookkeeping is not copied).</summary>
		private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
		{
			for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
			{
				if (type == typeof(MonoBehaviour))
					continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					f.SetValue(copy, Remap(f.GetValue(source), map));
				}
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null))
				return map.TryGetValue(o, out mapped) ? mapped : o;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
				{
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && value.GetType().Assembly != typeof(object).Assembly)
			{
				object holder = memberwiseClone.Invoke(value, null);
				foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(holder, Remap(f.GetValue(value), map));
				return holder;
			}
			return value;
		}
	}
}
