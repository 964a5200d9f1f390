// A plain stand-in for the engine's 2D physics, not the real one: only trigger contacts between box colliders,
// which is all the scripts use (OnTriggerEnter2D).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Once a frame, after Update: a trigger collider that starts to overlap another collider (boxes at their
	/// objects' world positions, size and offset scaled by the objects' scale, rotation ignored) sends
	/// OnTriggerEnter2D to the scripts of both objects.
	/// </summary>
	internal static class Triggers
	{
		private static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		internal static void Step()
		{
			List<BoxCollider2D> boxes = new List<BoxCollider2D>();
			foreach (GameObject go in World.objects)
			{
				foreach (Component c in go.components)
				{
					BoxCollider2D box = c as BoxCollider2D;
					if (box != null && !box.destroyed && box.isActiveAndEnabled)
						boxes.Add(box);
				}
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider2D a = boxes[i], b = boxes[j];
					if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || !Overlap(a, b))
						continue;
					now.Add((a, b));
					if (!contacts.Contains((a, b)))
					{
						Enter(a, b);
						Enter(b, a);
					}
				}
			}
			contacts.Clear();
			contacts.UnionWith(now);
		}

		internal static void Clear()
		{
			contacts.Clear();
		}

		private static void Enter(Collider2D self, Collider2D other)
		{
			foreach (Component c in self.gameObject.components.ToArray())
			{
				if (c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled)
					Messages.Send(c, "OnTriggerEnter2D", other);
			}
		}

		private static bool Overlap(BoxCollider2D a, BoxCollider2D b)
		{
			Vector3 sa = a.transform.lossyScale, sb = b.transform.lossyScale;
			Vector3 ca = a.transform.position + Vector3.Scale(sa, a.offset), cb = b.transform.position + Vector3.Scale(sb, b.offset);
			return Mathf.Abs(ca.x - cb.x) * 2 < Mathf.Abs(a.size.x * sa.x) + Mathf.Abs(b.size.x * sb.x)
				&& Mathf.Abs(ca.y - cb.y) * 2 < Mathf.Abs(a.size.y * sa.y) + Mathf.Abs(b.size.y * sb.y);
		}
	}
}
