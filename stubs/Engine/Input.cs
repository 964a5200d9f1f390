// A plain stand-in for the engine's Input (UnityEngine 4.x API): not the real engine. Its state is set through
// EngineHost (PressKey, SetKey, SetMouse, SetTouches); by default there is no input.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Values follow the engine's enum.</summary>
	public enum KeyCode
	{
		Escape = 27,
		Home = 278,
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Ended = 3,
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Down and Up are true only in the frame where the state changed.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> pressOnce = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
		internal static bool mouseDown;
		private static bool mouseDownLastFrame;
		internal static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyDown(KeyCode key)
		{
			return held.Contains(key) && !heldLastFrame.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !held.Contains(key) && heldLastFrame.Contains(key);
		}

		/// <summary>Only the left button (0) is ever down.</summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown && !mouseDownLastFrame;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !mouseDown && mouseDownLastFrame;
		}

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		/// <summary>After each frame: this frame's state becomes the last frame's; keys pressed once are let go.</summary>
		internal static void EndFrame()
		{
			heldLastFrame.Clear();
			heldLastFrame.UnionWith(held);
			held.ExceptWith(pressOnce);
			pressOnce.Clear();
			mouseDownLastFrame = mouseDown;
		}

		internal static void Clear()
		{
			held.Clear();
			pressOnce.Clear();
			heldLastFrame.Clear();
			mouseDown = false;
			mouseDownLastFrame = false;
			mousePosition = Vector3.zero;
			touches = new Touch[0];
		}
	}
}
