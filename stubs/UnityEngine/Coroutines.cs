// Stand-in for the engine's coroutines and yield instructions (WaitForSeconds, WaitForEndOfFrame, AsyncOperation, WWW, nested IEnumerators, Coroutine).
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
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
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
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal double waitUntil;
		internal bool done;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
	}

	internal enum CoroutinePhase { Update, EndOfFrame }

	/// <summary>Runs every coroutine; the first step runs inside StartCoroutine, the rest in the frame phases.</summary>
	internal static class CoroutineRunner
	{
		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static void Clear() { running.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (Object.IsNull(owner) || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner == null ? "null" : owner.name) + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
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
					Finish(c, false);
					return;
				}
				if (c.done) return;
				if (!moved)
				{
					c.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is Coroutine other)
				{
					if (other.done) continue;
					other.waiters.Add(c);
				}
				else if (y is IEnumerator nested)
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
			if (!c.done) Finish(c, true);
		}

		static void Finish(Coroutine c, bool wakeWaiters)
		{
			c.done = true;
			running.Remove(c);
			if (!wakeWaiters) return;
			foreach (Coroutine w in c.waiters.ToArray())
				if (!w.done && w.wait == c)
					Advance(w);
			c.waiters.Clear();
		}

		internal static void RunPhase(CoroutinePhase phase)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done) continue;
				if (Ready(c, phase))
					Advance(c);
			}
		}

		static bool Ready(Coroutine c, CoroutinePhase phase)
		{
			object w = c.wait;
			if (phase == CoroutinePhase.EndOfFrame) return w is WaitForEndOfFrame;
			if (w is WaitForEndOfFrame || w is Coroutine) return false;
			if (Time.frameCount <= c.waitFrame) return false;
			if (w is WaitForSeconds) return Time.timeAsDouble >= c.waitUntil - 1e-6;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.owner == (object)owner && match(c))
				{
					c.done = true;
					running.Remove(c);
				}
		}
		internal static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }
	}
}
