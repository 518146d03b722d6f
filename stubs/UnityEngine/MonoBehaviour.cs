// Stand-in for UnityEngine.Behaviour / MonoBehaviour (Unity 4.6): enabled, Invoke*, coroutines, lifecycle messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { if (isEnabled == value) return; isEnabled = value; if (this is MonoBehaviour mb) mb.Refresh(); } }
		internal void SetEnabledQuiet(bool v) { isEnabled = v; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, running;
		internal List<Coroutine> routines = new List<Coroutine>();

		public static void print(object message) { Debug.Log(message); }

		// Brings Awake/OnEnable/OnDisable in line with enabled and activeInHierarchy (as Unity does on any change).
		internal void Refresh()
		{
			if (destroyed || go == null || !go.live) return;
			if (Engine.hold > 0) { Engine.pending.Add(go); return; }
			bool act = go.activeInHierarchy;
			if (act && !awoken)
			{
				awoken = true;
				Engine.Call(this, "Awake");
				if (destroyed || go.destroyed) return;
				act = go.activeInHierarchy;
			}
			if (!act) StopAllCoroutines();
			bool run = act && enabled && awoken;
			if (run == running) return;
			running = run;
			Engine.Call(this, run ? "OnEnable" : "OnDisable");
		}

		public void Invoke(string methodName, float time) { Schedule(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Schedule(methodName, time, repeatRate); }
		void Schedule(string methodName, float time, float rate)
		{
			if (Engine.Methods(GetType(), methodName).Length == 0) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.time + Math.Max(0f, time), rate = rate });
		}
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }
		Coroutine StartCoroutine(string methodName, object value, bool hasArg)
		{
			MethodInfo m = Engine.Pick(Engine.Methods(GetType(), methodName), hasArg, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator e;
			try { e = (IEnumerator)m.Invoke(this, Engine.Args(m, hasArg, value)); }
			catch (TargetInvocationException x) { Debug.LogException(x.InnerException); return null; }
			return Begin(e, methodName);
		}
		internal Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (go == null || !go.Running)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine, method = methodName };
			routines.Add(co);
			Engine.coroutines.Add(co);
			Engine.Step(co);
			return co;
		}
		public void StopCoroutine(string methodName) { foreach (var c in routines.ToArray()) if (c.method == methodName) Engine.Stop(c); }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in routines.ToArray()) if (c.routine == routine) Engine.Stop(c); }
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) Engine.Stop(routine); }
		public void StopAllCoroutines() { foreach (var c in routines.ToArray()) Engine.Stop(c); }
	}
}
