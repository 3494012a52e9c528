// Part of the stand-in for the Unity engine: MonoBehaviour, coroutines and what they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = this;
			c.root = routine;
			c.stack.Push(routine);
			Engine.routines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in Engine.routines)
				if (c.owner == this && c.root == routine) c.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Engine.time + time });
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal double waitUntil;
		internal bool done;

		internal bool Ready()
		{
			// Every yield, WaitForEndOfFrame and null included, resumes no sooner than the next
			// frame here; Unity resumes WaitForEndOfFrame at the end of the same frame.
			if (Engine.frame <= waitFrame) return false;
			if (wait is WaitForSeconds) return Engine.time + 1e-6 >= waitUntil;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			if (wait is WWW) return ((WWW)wait).isDone;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			return true;
		}

		internal void Step()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Engine.Report(e); done = true; return; }
				if (done) return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count > 0) continue;
					done = true;
					foreach (Coroutine c in Engine.routines.ToArray())
						if (c.wait == this && !c.done && c.Ready()) c.Step();
					return;
				}
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				wait = y;
				waitFrame = Engine.frame;
				if (y is WaitForSeconds) waitUntil = Engine.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public class AsyncOperation
	{
		internal bool done;
		public bool isDone { get { return done; } }
	}
}
