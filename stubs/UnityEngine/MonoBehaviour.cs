// Stand-in for Unity's UnityEngine (MonoBehaviour, coroutines, yield instructions): plain behaviour for the game's callers, nothing drawn.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledSent;

		public MonoBehaviour() { }

		internal override void AfterClone()
		{
			awoken = started = enabledSent = false;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return Engine.StartCoroutine(this, methodName, false, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return Engine.StartCoroutine(this, methodName, true, value);
		}

		// Unity 4: stops only the coroutines of this behaviour that were started by this name.
		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, methodName);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this, null);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }

		internal AsyncOperation(bool done)
		{
			isDone = done;
			progress = done ? 1f : 0f;
		}
	}

	internal enum WaitKind { NextFrame, Seconds, EndOfFrame, Www, Routine, Async }

	// A running coroutine: a stack of iterators (nested IEnumerators) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal WaitKind kind;
		internal int waitFrame;
		internal double until;
		internal object waitOn;
		internal List<Coroutine> waiters;

		internal Coroutine() { }
	}
}
