// A plain stand-in for the engine's MonoBehaviour, coroutines and Invoke (UnityEngine 4.x API): not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A script. The frame loop (EngineHost) sends it Awake, Start, Update and OnDestroy by reflection (private
	/// methods too), moves its coroutines on and runs its Invokes.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		/// <summary>Runs the coroutine up to its first yield at once; the frame loop moves it on from there.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			World.coroutines.Add(c);
			c.Step();
			return c;
		}

		/// <summary>
		/// Stops this script's coroutines whose iterator method has that name (however they were started; the engine
		/// itself stops only those started by name).
		/// </summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in World.coroutines)
			{
				if (c.owner == this && c.methodName == methodName)
					c.finished = true;
			}
		}

		/// <summary>Calls the method of that name after the delay, from the frame loop.</summary>
		public void Invoke(string methodName, float time)
		{
			World.invokes.Add(new World.PendingInvoke { owner = this, methodName = methodName, due = World.now + time });
		}

		public void CancelInvoke(string methodName)
		{
			World.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
		}

	}

	public class YieldInstruction
	{
	}

	/// <summary>Yielded from a coroutine: resume once this many seconds of Time.time have passed.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>Yielded from a coroutine: resume at the end of this frame (at the next frame's end when yielded outside one).</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested). Yielding null waits for the
	/// next frame, a WaitForSeconds for its time, a Coroutine for its end.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool finished;
		internal int startFrame;
		internal double resumeAt;
		internal Coroutine waitFor;
		internal bool endOfFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
			startFrame = Time.frameCount;
			// The compiler names an iterator "<Method>d__N".
			string typeName = routine.GetType().Name;
			int end = typeName.IndexOf('>');
			methodName = typeName.StartsWith("<") && end > 0 ? typeName.Substring(1, end - 1) : typeName;
		}

		internal void Step()
		{
			waitFor = null;
			endOfFrame = false;
			while (!finished)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					if (stack.Count == 0)
						finished = true;
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					stack.Push((IEnumerator)current);
					continue;
				}
				endOfFrame = current is WaitForEndOfFrame;
				if (current is WaitForSeconds)
					resumeAt = World.now + ((WaitForSeconds)current).seconds;
				else if (current is Coroutine)
				{
					if (((Coroutine)current).finished)
						continue;
					waitFor = (Coroutine)current;
				}
				return;
			}
		}
	}
}
