// The stand-in engine's driving surface: what the Unity player does (frame loop, scene loading, time, messages), for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances game time by exactly this much, times timeScale, unlike Unity,
		/// whose frame delta follows the real frame duration; the stored targetFrameRate never
		/// changes it here.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		public static bool DevelopmentBuild;
		public static bool QuitRequested;
		/// <summary>
		/// Each new process gets a different folder under the temp directory, whereas Unity's
		/// persistentDataPath stays the same across launches.
		/// </summary>
		public static string PersistentDataPath = DefaultDataPath();
		public static event Action<string, string> Logged;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<GameObject> pending = new List<GameObject>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		internal static int hold, frame, targetFrameRate = -1;
		internal static double time, unscaledTime, fixedTime, levelTime;
		internal static float timeScale = 1f, fixedDelta = 0.02f;
		internal static bool inFrame, inFixed, inEndOfFrame, quitPending, quitCancelled, loadingLevel;
		internal static string levelName = "", pendingLevel;
		internal static int levelIndex;
		static AsyncOperation pendingOp;

		internal class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; }

		static string DefaultDataPath() { return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "standin-player-" + System.Diagnostics.Process.GetCurrentProcess().Id); }

		// ---- the host's surface ----
		public static void RegisterScene(string name, Action builder) { if (!scenes.ContainsKey(name)) sceneOrder.Add(name); scenes[name] = builder; }
		public static void RegisterResource(string path, Object obj) { resources[path] = obj; }
		public static GameObject CreatePrefab(string name) { return new GameObject(name, false); }
		public static IList<GameObject> Objects { get { return objects.AsReadOnly(); } }
		public static void SendToAll(string message, object arg = null)
		{
			foreach (var b in behaviours.ToArray()) if (!b.destroyed && b.go.Running) Call(b, message, arg != null, arg);
		}
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }

		/// One frame; input (the player's touch) runs in it after the scripts' Update, as UICamera's Update handles touches.
		public static void Frame(Action input = null)
		{
			// Once a quit has gone through, Frame does nothing at all, so the game just stops
			// advancing instead of the player closing as in Unity.
			if (QuitRequested) return;
			inFrame = true;
			frame++;
			try
			{
				foreach (var b in behaviours.ToArray())
					if (b.running && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
				inFixed = true;
				// Catch-up is bounded only by the 1000-step cap, whereas Unity limits it with
				// Time.maximumDeltaTime.
				for (int i = 0; i < 1000 && fixedTime + fixedDelta <= time + 1e-6; i++) { fixedTime += fixedDelta; Phase("FixedUpdate"); }
				inFixed = false;
				Phase("Update");
				if (input != null) input();
				RunCoroutines(false);
				RunInvokes();
				Phase("LateUpdate");
				inEndOfFrame = true;
				RunCoroutines(true);
				inEndOfFrame = false;
				RunDestroys();
				Input.EndFrame();
				// A load requested during a frame, async or not, finishes here in one go at the
				// frame's end; Unity's LoadLevelAsync spreads loading over frames, while here
				// progress only jumps from 0 to 1.
				if (pendingLevel != null) DoLoad();
				if (quitPending) DoQuit();
				// Writes PlayerPrefs every frame, whereas Unity writes them only on an explicit
				// Save or when the application quits.
				PlayerPrefs.Save();
			}
			finally { inFrame = inFixed = inEndOfFrame = false; }
			time += FrameTime * timeScale;
			unscaledTime += FrameTime;
		}

		public static void Reset()
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pending.Clear(); destroys.Clear();
			scenes.Clear(); sceneOrder.Clear(); resources.Clear();
			hold = frame = levelIndex = 0; targetFrameRate = -1;
			time = unscaledTime = fixedTime = levelTime = 0;
			timeScale = 1f; fixedDelta = 0.02f;
			inFrame = inFixed = inEndOfFrame = quitPending = quitCancelled = loadingLevel = QuitRequested = false;
			levelName = ""; pendingLevel = null; pendingOp = null;
			PlayerPrefs.ClearCache();
			WWW.ClearCache();
		}

		internal static void Write(string kind, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(kind == "Log" ? text : kind + ": " + text);
			if (Logged != null) Logged(kind, text);
		}

		// ---- objects and lifecycle ----
		internal static void Register(GameObject g) { objects.Add(g); if (hold > 0) pending.Add(g); }
		internal static void RefreshTree(GameObject g)
		{
			if (hold > 0) { pending.Add(g); return; }
			var tree = new List<GameObject>();
			GameObject.Tree(g, tree);
			foreach (var x in tree) foreach (var c in x.components.ToArray()) if (c is MonoBehaviour mb) mb.Refresh();
		}
		internal static void Release()
		{
			if (--hold > 0) return;
			var seen = new HashSet<GameObject>();
			var order = new List<GameObject>();
			foreach (var g in pending.ToArray()) { var t = new List<GameObject>(); GameObject.Tree(g, t); foreach (var x in t) if (seen.Add(x)) order.Add(x); }
			pending.Clear();
			foreach (var x in order) foreach (var c in x.components.ToArray()) if (c is MonoBehaviour mb) mb.Refresh();
		}

		internal static void ScheduleDestroy(Object o, float t) { destroys.Add(new KeyValuePair<Object, double>(o, time + Math.Max(0f, t))); }
		static void RunDestroys()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				var due = destroys.FindAll(d => d.Value <= time + 1e-5);
				if (due.Count == 0) return;
				destroys.RemoveAll(d => d.Value <= time + 1e-5);
				foreach (var d in due) DestroyNow(d.Key);
			}
		}
		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			if (o is GameObject g)
			{
				var tree = new List<GameObject>();
				GameObject.Tree(g, tree);
				foreach (var x in tree)
					foreach (var c in x.components.ToArray()) Disable(c);
				foreach (var x in tree)
				{
					foreach (var c in x.components.ToArray()) Kill(c);
					x.destroyed = true;
					objects.Remove(x);
				}
				var p = g.transform.par;
				if (p != null) { p.children.Remove(g.transform); g.transform.par = null; }
			}
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (o is Component c)
			{
				Disable(c);
				Kill(c);
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void Disable(Component c) { if (c is MonoBehaviour mb && mb.running) { mb.running = false; Call(mb, "OnDisable"); } }
		static void Kill(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.awoken) Call(mb, "OnDestroy");
				mb.StopAllCoroutines();
				invokes.RemoveAll(i => i.owner == mb);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		// ---- messages: found by name up the class chain, public or private, zero or one argument ----
		internal static MethodInfo[] Methods(Type type, string name)
		{
			if (!methodCache.TryGetValue(type, out var byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			if (byName.TryGetValue(name, out var found)) return found;
			found = new MethodInfo[0];
			for (var t = type; t != null && !Object.EngineBase(t); t = t.BaseType)
			{
				var list = new List<MethodInfo>();
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			return byName[name] = found;
		}
		internal static MethodInfo Pick(MethodInfo[] ms, bool hasArg, object arg)
		{
			MethodInfo none = null, one = null;
			foreach (var m in ms)
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) none = none ?? m;
				else if (!hasArg || (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = one ?? m;
			}
			return hasArg ? one ?? none : none;
		}
		internal static object[] Args(MethodInfo m, bool hasArg, object arg)
		{
			var ps = m.GetParameters();
			if (ps.Length == 0) return null;
			var t = ps[0].ParameterType;
			return new[] { hasArg ? arg : t.IsValueType ? Activator.CreateInstance(t) : null };
		}
		internal static bool Call(MonoBehaviour b, string name, bool hasArg = false, object arg = null)
		{
			var ms = Methods(b.GetType(), name);
			if (ms.Length == 0) return false;
			var m = Pick(ms, hasArg, arg);
			if (m == null) return false;
			try
			{
				var r = m.Invoke(b, Args(m, hasArg, arg));
				if (r is IEnumerator e && !b.destroyed && b.go.Running) b.Begin(e, null);
			}
			catch (TargetInvocationException x) { Debug.LogException(x.InnerException ?? x); }
			catch (ArgumentException x) { Debug.LogException(x); }
			return true;
		}
		static void Phase(string name)
		{
			foreach (var b in behaviours.ToArray())
				if (b.running && b.started && !b.destroyed) Call(b, name);
		}

		// ---- coroutines and Invoke ----
		internal static void Step(Coroutine co)
		{
			if (co.done) return;
			bool more;
			object cur = null;
			try { more = co.routine.MoveNext(); if (more) cur = co.routine.Current; }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (co.done) return;
			if (!more) { Finish(co); return; }
			co.kind = Coroutine.NextFrame; co.readyFrame = frame + 1; co.resumeAt = 0; co.waitOn = null;
			if (cur is WaitForSeconds w) co.resumeAt = time + w.seconds;
			else if (cur is WaitForEndOfFrame) { co.kind = Coroutine.EndOfFrame; if (inFrame && !inEndOfFrame) co.readyFrame = frame; }
			else if (cur is Coroutine c) Await(co, c);
			else if (cur is AsyncOperation || cur is CustomYieldInstruction) { co.kind = Coroutine.Wait; co.waitOn = cur; }
			else if (cur is IEnumerator e) Await(co, co.owner.Begin(e, null));
		}
		static void Await(Coroutine co, Coroutine c)
		{
			if (c == null || c.done) return;
			co.kind = Coroutine.Wait; co.waitOn = c; c.waiters.Add(co);
		}
		static void Finish(Coroutine co)
		{
			co.done = co.finished = true;
			Drop(co);
			foreach (var w in co.waiters) if (!w.done && w.waitOn == co) Step(w);
		}
		internal static void Stop(Coroutine co) { co.done = true; Drop(co); }
		static void Drop(Coroutine co) { coroutines.Remove(co); if (co.owner != null) co.owner.routines.Remove(co); }
		static bool Ready(Coroutine co)
		{
			if (frame < co.readyFrame) return false;
			if (co.kind != Coroutine.Wait) return time + 1e-5 >= co.resumeAt;
			try
			{
				if (co.waitOn is Coroutine c) return c.finished;
				if (co.waitOn is AsyncOperation a) return a.isDone;
				return !((CustomYieldInstruction)co.waitOn).keepWaiting;
			}
			catch (Exception e) { Debug.LogException(e); return true; }
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
				if (!co.done && (co.kind == Coroutine.EndOfFrame) == endOfFrame && Ready(co)) Step(co);
		}
		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (inv.due > time + 1e-5 || !invokes.Contains(inv)) continue;
				if (inv.rate >= 0f) inv.due += inv.rate; else invokes.Remove(inv);
				if (Object.Alive(inv.owner)) Call(inv.owner, inv.method); else invokes.Remove(inv);
			}
		}

		// ---- levels and quitting ----
		internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }
		internal static AsyncOperation RequestLoad(string name, bool async)
		{
			var op = async ? new AsyncOperation() : null;
			if (name == null || !scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				if (op != null) op.done = true;
				return op;
			}
			pendingLevel = name; pendingOp = op; loadingLevel = true;
			if (!inFrame && !async) DoLoad();
			return op;
		}
		static void DoLoad()
		{
			string name = pendingLevel;
			var op = pendingOp;
			pendingLevel = null; pendingOp = null;
			foreach (var g in objects.ToArray()) if (g.transform.par == null && !g.keep) DestroyNow(g);
			levelName = name; levelIndex = sceneOrder.IndexOf(name); levelTime = time;
			hold++;
			try { scenes[name](); }
			catch (Exception e) { Debug.LogException(e); }
			finally { Release(); }
			loadingLevel = pendingLevel != null;
			if (op != null) op.done = true;
			SendToAll("OnLevelWasLoaded", levelIndex);
		}
		internal static void RequestQuit() { quitPending = true; if (!inFrame) DoQuit(); }
		static void DoQuit()
		{
			quitPending = false; quitCancelled = false;
			SendToAll("OnApplicationQuit");
			if (quitCancelled) return;
			QuitRequested = true;
			PlayerPrefs.Save();
		}
	}
}
