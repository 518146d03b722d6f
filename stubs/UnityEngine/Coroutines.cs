// Stand-in for Unity's coroutine handles and yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal const int NextFrame = 0, EndOfFrame = 1, Wait = 2;
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done, finished;
		internal int kind, readyFrame;
		internal double resumeAt;
		internal object waitOn;
		internal List<Coroutine> waiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
	}

	// Unity 5.3's shape; the stand-in WWW derives from it so a coroutine waits while keepWaiting is true.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
}
