// The engine stand-in's own host API and world (not part of the engine's API): runs the frame loop of the plain
// stand-in engine in this folder, which is not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>
	/// Drives the stand-in engine: frames, focus messages, input and a reset for tests. An exception thrown by a
	/// script ends the frame and reaches the caller (the engine would log it and go on).
	/// </summary>
	public static class EngineHost
	{
		/// <summary>True once Application.Quit has run: RunFrame and RunFrames do nothing more.</summary>
		public static bool HasQuit { get; internal set; }

		/// <summary>The folder Resources.Load reads; default &lt;AppContext.BaseDirectory&gt;/Resources.</summary>
		public static string ResourcesPath { get; set; } = DefaultResourcesPath;

		/// <summary>Whether Debug.Log and Debug.LogError write to the console (default true; Reset leaves it).</summary>
		public static bool LogToConsole { get; set; } = true;

		internal static string DefaultResourcesPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		/// <summary>
		/// A new world: every object is destroyed (OnDestroy is sent to the scripts that had Awake; an exception
		/// there is logged), coroutines and invokes dropped, time, input, level and quit cleared, the prefab cache
		/// emptied, and the settings (Application, Screen, ResourcesPath, Random's seed) back to their defaults.
		/// </summary>
		public static void Reset()
		{
			GameObject[] all = World.objects.ToArray();
			World.objects.Clear();
			World.coroutines.Clear();
			World.invokes.Clear();
			World.pendingDestroy.Clear();
			World.pendingLevel = null;
			World.inFrame = false;
			foreach (GameObject go in all)
			{
				try
				{
					World.DestroyNow(go);
				}
				catch (Exception e)
				{
					Debug.LogError(e);
				}
			}
			World.objects.Clear();
			World.coroutines.Clear();
			World.invokes.Clear();
			World.pendingDestroy.Clear();
			World.now = 0;
			Time.deltaTime = 0;
			Time.frameCount = 0;
			Input.Clear();
			Application.ResetSettings();
			Screen.width = Screen.DefaultWidth;
			Screen.height = Screen.DefaultHeight;
			Random.seed = Environment.TickCount;
			ResourcesPath = DefaultResourcesPath;
			Resources.ClearCache();
			Triggers.Clear();
			HasQuit = false;
		}

		/// <summary>
		/// One frame: Time.deltaTime, time and frameCount move on; Start runs on the scripts that have not had it,
		/// then Update on active and enabled scripts (objects made during the frame begin next frame); then the due
		/// Invokes, then the coroutines; at the end the destroys and a level load asked for during the frame.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			if (HasQuit)
				return;
			World.Frame(deltaTime);
		}

		public static void RunFrames(int count, float deltaTime)
		{
			for (int i = 0; i < count && !HasQuit; i++)
				World.Frame(deltaTime);
		}

		/// <summary>Sends OnApplicationFocus(focus) to every script on an active object.</summary>
		public static void SendApplicationFocus(bool focus)
		{
			foreach (GameObject go in World.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
						Messages.Send(c, "OnApplicationFocus", focus);
				}
			}
		}

		/// <summary>The key is down in the next frame and up in the frame after it.</summary>
		public static void PressKey(KeyCode key)
		{
			Input.held.Add(key);
			Input.pressOnce.Add(key);
		}

		/// <summary>Holds (or releases) the key from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				Input.held.Add(key);
			else
				Input.held.Remove(key);
		}

		/// <summary>The left mouse button's state and the pointer position from the next frame on.</summary>
		public static void SetMouse(bool down, Vector3 position)
		{
			Input.mouseDown = down;
			Input.mousePosition = position;
		}

		/// <summary>The touches seen from the next frame on (until set again).</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input.touches = touches;
		}
	}

	/// <summary>The stand-in's scene: objects, coroutines, invokes and the frame loop.</summary>
	internal static class World
	{
		internal sealed class PendingInvoke
		{
			internal MonoBehaviour owner;
			internal string methodName;
			internal double due;
		}

		/// <summary>Allowance when comparing times, so 0.1 * 3 seconds of frames count as 0.3.</summary>
		private const double Epsilon = 1e-5;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static string pendingLevel;
		internal static double now;
		internal static bool inFrame;

		internal static void Frame(float deltaTime)
		{
			inFrame = true;
			try
			{
				Time.deltaTime = deltaTime;
				now += deltaTime;
				Time.frameCount++;
				List<Behaviour> behaviours = new List<Behaviour>();
				foreach (GameObject go in objects.ToArray())
				{
					foreach (Component c in go.components)
					{
						if (c is Behaviour)
							behaviours.Add((Behaviour)c);
					}
				}
				foreach (Behaviour b in behaviours)
				{
					MonoBehaviour mb = b as MonoBehaviour;
					if (mb != null && mb.awoken && !mb.started && !mb.destroyed && mb.isActiveAndEnabled)
					{
						mb.started = true;
						object result;
						if (Messages.Send(mb, "Start", null, out result) && result is System.Collections.IEnumerator)
							mb.StartCoroutine((System.Collections.IEnumerator)result);
					}
				}
				foreach (Behaviour b in behaviours)
				{
					MonoBehaviour mb = b as MonoBehaviour;
					if (!b.destroyed && b.isActiveAndEnabled && (mb == null || mb.started))
						Messages.Send(b, "Update", null);
				}
				Triggers.Step();
				foreach (PendingInvoke inv in invokes.ToArray())
				{
					if (inv.due > now + Epsilon || !invokes.Remove(inv) || inv.owner.destroyed)
						continue;
					Messages.Call(inv.owner, inv.methodName, null);
				}
				foreach (Coroutine c in coroutines.ToArray())
				{
					if (c.finished)
						continue;
					if (c.owner.destroyed)
					{
						c.finished = true;
						continue;
					}
					if ((c.startFrame == Time.frameCount && !c.endOfFrame) || c.resumeAt > now + Epsilon || (c.waitFor != null && !c.waitFor.finished))
						continue;
					c.Step();
				}
				coroutines.RemoveAll(c => c.finished);
				EndFrame();
			}
			finally
			{
				inFrame = false;
				Input.EndFrame();
			}
		}

		private static void EndFrame()
		{
			while (pendingDestroy.Count > 0 || pendingLevel != null)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list)
					DestroyNow(o);
				if (pendingLevel != null)
				{
					string level = pendingLevel;
					pendingLevel = null;
					LoadLevelNow(level);
				}
			}
		}

		internal static void Awake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken)
				return;
			mb.awoken = true;
			Messages.Send(mb, "Awake", null);
		}

		/// <summary>Awake on the components of an object and its children that are active and have not had it.</summary>
		internal static void AwakeTree(GameObject go)
		{
			if (go.isTemplate || go.destroyed || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				Awake(c);
			foreach (Transform child in go.transform.children.ToArray())
				AwakeTree(child.go);
		}

		internal static void StopInactiveCoroutines()
		{
			foreach (Coroutine c in coroutines)
			{
				if (!c.owner.go.activeInHierarchy)
					c.finished = true;
			}
		}

		internal static void Destroy(Object o)
		{
			if (inFrame)
				pendingDestroy.Add(o);
			else
				DestroyNow(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				if (go.dying)
					return;
				Transform parent = go.transform.parentTrans;
				DestroyTree(go);
				if (!ReferenceEquals(parent, null))
					parent.children.Remove(go.transform);
				go.transform.parentTrans = null;
			}
			else if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (o is Component)
			{
				Component c = (Component)o;
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
					Messages.Send(c, "OnDestroy", null);
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else
			{
				o.destroyed = true;
			}
		}

		/// <summary>OnDestroy (for scripts that had Awake) runs while the objects still stand; then they are marked.</summary>
		private static void DestroyTree(GameObject go)
		{
			go.dying = true;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
					Messages.Send(c, "OnDestroy", null);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (!child.go.dying)
					DestroyTree(child.go);
			}
			foreach (Component c in go.components)
				c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		internal static void LoadLevel(string name)
		{
			if (inFrame)
				pendingLevel = name;
			else
				LoadLevelNow(name);
		}

		/// <summary>Destroys the scene's root objects (except DontDestroyOnLoad ones); no scene is loaded.</summary>
		private static void LoadLevelNow(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && ReferenceEquals(go.transform.parentTrans, null) && !go.dontDestroyOnLoad)
					DestroyNow(go);
			}
			Application.loadedLevelName = name;
		}
	}

	/// <summary>Finds and calls script methods by name (private and base-class ones too), as the engine sends messages.</summary>
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The most derived method of that name taking no or one parameter.</summary>
		internal static MethodInfo Find(Type type, string name)
		{
			MethodInfo found;
			if (cache.TryGetValue((type, name), out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			cache[(type, name)] = found;
			return found;
		}

		internal static bool Send(Component target, string name, object arg)
		{
			object result;
			return Send(target, name, arg, out result);
		}

		/// <summary>Calls the method if the target has it; a one-parameter method gets arg.</summary>
		internal static bool Send(Component target, string name, object arg, out object result)
		{
			result = null;
			MethodInfo m = Find(target.GetType(), name);
			if (m == null)
				return false;
			try
			{
				result = m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		/// <summary>Calls a method that must exist (Invoke, StartCoroutine by name); logs an error when it does not.</summary>
		internal static object Call(Component target, string name, object arg)
		{
			object result;
			if (!Send(target, name, arg, out result))
				Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " couldn't be called.");
			return result;
		}
	}
}
