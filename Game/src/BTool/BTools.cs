using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BTool.ButtonEvent;
using FolderFactory;
using UnityEngine;
using UnityEngine.UI;

namespace BTool
{
	/// <summary>
	/// The toolkit's calls: tweens of a transform (also as extension methods), the screen's edges,
	/// scene loading, the capture, the button hooks and the pointer drag.
	/// Tweens run on a hidden runner object ("BTools") by Time.deltaTime; with no time the value is
	/// set at once and the EndHandler called straight away. A new tween of the same kind (scale,
	/// alpha, move, shake) on the same transform replaces the running one, whose EndHandler is then
	/// not called.
	/// </summary>
	internal static class BTools
	{
		/// <summary>
		/// ScreenSides maps the screen to world units as an orthographic camera of this half-height,
		/// centred at the origin, sees it: top 5, bottom -5, right 5 * Screen.width / Screen.height.
		/// </summary>
		private const float CameraHalfHeight = 5f;
		private const float FadeTime = 0.3f;

		private static Runner self;

		/// <summary>
		/// The runner that moves the tweens on and follows the pointer. It outlives scene loads (a
		/// fade goes on into the new scene) and is made again after its object was destroyed.
		/// </summary>
		internal static Runner Self
		{
			get
			{
				if (!self)
				{
					GameObject go = Folder.Get("BTools");
					UnityEngine.Object.DontDestroyOnLoad(go);
					self = go.AddComponent<Runner>();
				}
				return self;
			}
		}

		/// <summary>
		/// The screen's edges in world units: [0].x left, [1].y top, [2].x right, [3].y bottom.
		/// </summary>
		internal static Vector3[] ScreenSides
		{
			get
			{
				float halfW = CameraHalfHeight * Screen.width / Screen.height;
				return new Vector3[]
				{
					new Vector3(-halfW, 0f, 0f),
					new Vector3(0f, CameraHalfHeight, 0f),
					new Vector3(halfW, 0f, 0f),
					new Vector3(0f, -CameraHalfHeight, 0f)
				};
			}
		}

		internal static bool NetWorkIsNormal
		{
			get { return Application.internetReachability != NetworkReachability.NotReachable; }
		}

		/// <summary>
		/// The device settings a fight needs: the screen stays on.
		/// </summary>
		internal static void ApplicationSetup()
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}

		/// <summary>
		/// Loads the scene; with fadeIn the new scene comes out of black (a black overlay faded out,
		/// then removed).
		/// </summary>
		internal static void FadeLoadLevel(string scene, bool fadeIn)
		{
			Application.LoadLevel(scene);
			if (fadeIn)
			{
				GameObject black = new GameObject("Fade");
				UnityEngine.Object.DontDestroyOnLoad(black);
				black.AddComponent<Image>().color = Color.black;
				Alpha(black.transform, 0f, FadeTime, () => UnityEngine.Object.Destroy(black));
			}
		}

		/// <summary>
		/// Captures the screen once the frame is drawn, writes it as a JPG to path and hands it to
		/// callback as a sprite.
		/// </summary>
		internal static void ScreenShot(string path, Action<Sprite> callback)
		{
			Self.StartCoroutine(Capture(path, callback));
		}

		private static IEnumerator Capture(string path, Action<Sprite> callback)
		{
			yield return new WaitForEndOfFrame();
			Rect rect = new Rect(0, 0, Screen.width, Screen.height);
			Texture2D texture = new Texture2D(Screen.width, Screen.height);
			texture.ReadPixels(rect, 0, 0);
			texture.Apply();
			File.WriteAllBytes(path, texture.EncodeToJPG());
			callback(Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f)));
		}

		/// <summary>
		/// Pressing and releasing the button on trans calls handler with isDown true, then false.
		/// </summary>
		internal static void SetButtonEvent(Transform trans, Action<bool> handler)
		{
			SetButtonParamEvent(trans, (isDown, param) => handler(isDown), null);
		}

		/// <summary>
		/// Pressing and releasing the button on trans calls handler with isDown true, then false, and
		/// param; a second call on the same button replaces the handler.
		/// </summary>
		internal static void SetButtonParamEvent(Transform trans, Action<bool, object> handler, object param)
		{
			ButtonListener listener = trans.GetComponent<ButtonListener>();
			if (!listener)
			{
				listener = trans.gameObject.AddComponent<ButtonListener>();
			}
			listener.handler = handler;
			listener.param = param;
		}

		internal static void Scale(this Transform trans, Vector3 scale, float time = 0f, BTween.EaseType ease = BTween.EaseType.Linear, BTween.EndHandler end = null)
		{
			Vector3 from = trans.localScale;
			Run(trans, BTween.Kind.Scale, time, ease, end, e => trans.localScale = from + (scale - from) * e);
		}

		internal static void Scale(this Transform trans, Vector3 scale, float time, BTween.EndHandler end)
		{
			Scale(trans, scale, time, BTween.EaseType.Linear, end);
		}

		/// <summary>
		/// Fades the colours of every Image, Text and SpriteRenderer on trans and its children, each
		/// from its own alpha.
		/// </summary>
		internal static void Alpha(this Transform trans, float alpha, float time = 0f, BTween.EaseType ease = BTween.EaseType.Linear, BTween.EndHandler end = null)
		{
			Graphic[] graphics = trans.GetComponentsInChildren<Graphic>(true);
			SpriteRenderer[] renderers = trans.GetComponentsInChildren<SpriteRenderer>(true);
			float[] fromGraphics = new float[graphics.Length];
			float[] fromRenderers = new float[renderers.Length];
			for (int i = 0; i < graphics.Length; i++)
			{
				fromGraphics[i] = graphics[i].color.a;
			}
			for (int i = 0; i < renderers.Length; i++)
			{
				fromRenderers[i] = renderers[i].color.a;
			}
			Run(trans, BTween.Kind.Alpha, time, ease, end, e =>
			{
				for (int i = 0; i < graphics.Length; i++)
				{
					Color color = graphics[i].color;
					color.a = fromGraphics[i] + (alpha - fromGraphics[i]) * e;
					graphics[i].color = color;
				}
				for (int i = 0; i < renderers.Length; i++)
				{
					Color color = renderers[i].color;
					color.a = fromRenderers[i] + (alpha - fromRenderers[i]) * e;
					renderers[i].color = color;
				}
			});
		}

		internal static void Alpha(this Transform trans, float alpha, float time, BTween.EndHandler end)
		{
			Alpha(trans, alpha, time, BTween.EaseType.Linear, end);
		}

		/// <summary>
		/// Moves trans to pos: its world position when isWorld, else its local position.
		/// </summary>
		internal static void Move(this Transform trans, Vector3 pos, float time, bool isWorld = false, BTween.EaseType ease = BTween.EaseType.Linear, BTween.EndHandler end = null)
		{
			Vector3 from = isWorld ? trans.position : trans.localPosition;
			Run(trans, BTween.Kind.Move, time, ease, end, e =>
			{
				Vector3 p = from + (pos - from) * e;
				if (isWorld)
				{
					trans.position = p;
				}
				else
				{
					trans.localPosition = p;
				}
			});
		}

		internal static void Move(this Transform trans, Vector3 pos, float time, bool isWorld, BTween.EndHandler end)
		{
			Move(trans, pos, time, isWorld, BTween.EaseType.Linear, end);
		}

		/// <summary>
		/// Shakes trans about its local position by up to strength, dying away over time, and puts it
		/// back at the end.
		/// </summary>
		internal static void Shake(this Transform trans, float strength, float time, BTween.EndHandler end = null)
		{
			// A shake still running puts the transform back first, so shakes in a row never drift.
			Self.Settle(trans, BTween.Kind.Shake);
			Vector3 origin = trans.localPosition;
			Run(trans, BTween.Kind.Shake, time, BTween.EaseType.Linear, end, e =>
			{
				float range = strength * (1f - e);
				trans.localPosition = origin + new Vector3(UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range), 0f);
			});
		}

		private static void Run(Transform trans, BTween.Kind kind, float time, BTween.EaseType ease, BTween.EndHandler end, Action<float> apply)
		{
			Self.Remove(trans, kind);
			if (time > 0f)
			{
				Self.Add(new BTween(trans, kind, time, ease, end, apply));
				return;
			}
			apply(1f);
			if (end != null)
			{
				end();
			}
		}

		/// <summary>
		/// The hidden object that moves the tweens on each frame and follows the pointer.
		/// </summary>
		internal sealed class Runner : MonoBehaviour
		{
			private readonly List<BTween> tweens = new List<BTween>();
			private int pointerFrame;
			private Vector3 lastPointer;
			private Vector3 pointer;

			private void Awake()
			{
				pointerFrame = Time.frameCount;
				lastPointer = pointer = Input.mousePosition;
			}

			private void Update()
			{
				FollowPointer();
				foreach (BTween tween in tweens.ToArray())
				{
					// Skips a tween that an end handler earlier in this frame replaced.
					if (!tweens.Contains(tween))
					{
						continue;
					}
					if (!tween.target)
					{
						tweens.Remove(tween);
					}
					else if (tween.Step(Time.deltaTime))
					{
						tweens.Remove(tween);
						if (tween.end != null)
						{
							tween.end();
						}
					}
				}
			}

			internal void Add(BTween tween)
			{
				tweens.Add(tween);
			}

			internal void Remove(Transform target, BTween.Kind kind)
			{
				tweens.RemoveAll(t => t.target == target && t.kind == kind);
			}

			/// <summary>
			/// Ends the running tween of that kind on target at its end value, without its EndHandler.
			/// </summary>
			internal void Settle(Transform target, BTween.Kind kind)
			{
				foreach (BTween tween in tweens.FindAll(t => t.target == target && t.kind == kind))
				{
					tweens.Remove(tween);
					tween.Step(float.MaxValue);
				}
			}

			/// <summary>
			/// The pointer's movement since the last frame: the first touch's, else the mouse's.
			/// </summary>
			internal Vector3 GetDragDelta()
			{
				if (Input.touchCount > 0)
				{
					return Input.GetTouch(0).deltaPosition;
				}
				FollowPointer();
				return pointer - lastPointer;
			}

			/// <summary>
			/// Keeps the mouse position of this frame and the last, whichever of Update and
			/// GetDragDelta runs first in a frame.
			/// </summary>
			private void FollowPointer()
			{
				if (pointerFrame != Time.frameCount)
				{
					pointerFrame = Time.frameCount;
					lastPointer = pointer;
					pointer = Input.mousePosition;
				}
			}
		}
	}
}
