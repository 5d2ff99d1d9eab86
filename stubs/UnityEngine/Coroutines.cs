// Stand-in for the engine's coroutines and yield instructions (WaitForSeconds, AsyncOperation, WWW, nested IEnumerators, Coroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Waited on as a nested IEnumerator: polled each frame until keepWaiting is false.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	/// <summary>A scene load in progress (see Application.LoadLevelAsync).</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		internal void Complete()
		{
			progress = 1f;
			isDone = true;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal double waitUntil;
		internal bool done;
	}

	/// <summary>Runs every coroutine; the first step runs inside StartCoroutine, the rest after Update.</summary>
	internal static class CoroutineRunner
	{
		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static void Clear() { running.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (Object.IsNull(owner) || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner == null ? "null" : owner.name) + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			c.stack.Push(routine);
			running.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done && c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.done) return;
				if (!moved)
				{
					c.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.wait = y;
				c.waitFrame = Time.frameCount;
				if (y is WaitForSeconds w)
					c.waitUntil = Time.timeAsDouble + w.seconds;
				return;
			}
			if (!c.done) Finish(c);
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			running.Remove(c);
		}

		/// <summary>Moves on every coroutine whose wait is over: one frame for null, the time for WaitForSeconds, the load for AsyncOperation.</summary>
		internal static void Run()
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done || Time.frameCount <= c.waitFrame) continue;
				if (c.wait is WaitForSeconds ? Time.timeAsDouble >= c.waitUntil - 1e-6 : !(c.wait is AsyncOperation op) || op.isDone)
					Advance(c);
			}
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.owner == (object)owner && match(c))
					Finish(c);
		}
		internal static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }
	}
}
