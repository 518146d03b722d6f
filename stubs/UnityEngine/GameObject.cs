// Stand-in for UnityEngine.GameObject (Unity 4.6): components, activation, tag/layer, messages, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		readonly Transform tr;
		internal bool self = true, live, keep;
		/// <summary>
		/// Any string can be stored as the tag here, while Unity reports an error when a tag that
		/// the project does not define is assigned.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int can be stored as the layer here, while Unity reports an error for a layer
		/// outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object", true) { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true) { foreach (var t in components) AddComponent(t); }
		internal GameObject(string name, bool live)
		{
			base.name = name;
			tr = new Transform();
			Attach(tr);
			this.live = live;
			if (live) Engine.Register(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (tr.par == null || tr.par.gameObject.activeInHierarchy); } }
		internal bool Running { get { return live && !destroyed && activeInHierarchy; } }
		public void SetActive(bool value) { if (self == value) return; self = value; Engine.RefreshTree(this); }
		/// <summary>
		/// This is plain string equality, so an undefined tag just gives false here, while Unity
		/// also logs an error saying the tag is not defined.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (live && c is MonoBehaviour mb) Engine.behaviours.Add(mb);
		}
		internal void ParentChanged()
		{
			bool shouldLive = tr.par == null ? live : tr.par.gameObject.live;
			if (shouldLive != live) SetLive(shouldLive);
			Engine.RefreshTree(this);
		}
		void SetLive(bool v)
		{
			live = v;
			if (v) Engine.Register(this); else Engine.objects.Remove(this);
			foreach (var c in components)
				if (c is MonoBehaviour mb) { if (v) Engine.behaviours.Add(mb); else { Engine.behaviours.Remove(mb); mb.running = false; } }
			foreach (var ch in tr.children) ch.gameObject.SetLive(v);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: '" + type + "' cannot be added to '" + name + "'");
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			FillDefaults(c, 0);
			Attach(c);
			if (c is MonoBehaviour mb) mb.Refresh();
			return c;
		}

		public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { return Cast<T>(Collect(typeof(T), 0, true, false)); }
		public T GetComponentInChildren<T>() { var l = Collect(typeof(T), 1, false, true); return l.Count > 0 ? (T)(object)l[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(Collect(typeof(T), 1, includeInactive, false)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect(type, 1, includeInactive, false).ToArray(); }
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return Cast<T>(Collect(typeof(T), -1, includeInactive, false)); }

		static T[] Cast<T>(List<Component> l) { var a = new T[l.Count]; for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i]; return a; }
		// dir 0: this object, 1: this and descendants (depth first), -1: this and ancestors.
		List<Component> Collect(Type type, int dir, bool includeInactive, bool first)
		{
			var found = new List<Component>();
			Walk(this, type, dir, includeInactive, first, found);
			return found;
		}
		static void Walk(GameObject g, Type type, int dir, bool inactive, bool first, List<Component> found)
		{
			if (inactive || dir == 0 || g.activeInHierarchy)
				foreach (var c in g.components) if (type.IsInstanceOfType(c)) { found.Add(c); if (first) return; }
			if (dir > 0) foreach (var ch in g.tr.children.ToArray()) { Walk(ch.gameObject, type, dir, inactive, first, found); if (first && found.Count > 0) return; }
			if (dir < 0 && g.tr.par != null) Walk(g.tr.par.gameObject, type, dir, inactive, first, found);
		}

		public void SendMessage(string methodName) { Message(methodName, false, null, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string methodName, object value) { Message(methodName, true, value, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Message(methodName, true, value, options, 0); }
		public void SendMessage(string methodName, SendMessageOptions options) { Message(methodName, false, null, options, 0); }
		public void BroadcastMessage(string methodName) { Message(methodName, false, null, SendMessageOptions.RequireReceiver, 1); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Message(methodName, false, null, options, 1); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { Message(methodName, false, null, options, -1); }

		void Message(string name, bool hasArg, object arg, SendMessageOptions options, int dir)
		{
			if (!Running) return;
			bool got = false;
			var targets = new List<GameObject>();
			if (dir > 0) Tree(this, targets); else for (var t = tr; t != null; t = dir < 0 ? t.par : null) targets.Add(t.gameObject);
			foreach (var g in targets)
			{
				if (!g.Running) continue;
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && Engine.Call(mb, name, hasArg, arg)) got = true;
			}
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		internal static void Tree(GameObject g, List<GameObject> list) { list.Add(g); foreach (var c in g.tr.children) Tree(c.gameObject, list); }

		public static GameObject Find(string name)
		{
			var parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			foreach (var g in Engine.objects.ToArray())
			{
				if (!g.activeInHierarchy || g.destroyed || g.name != parts[parts.Length - 1]) continue;
				var t = g.tr;
				int i = parts.Length - 2;
				for (; i >= 0; i--) { t = t.par; if (t == null || t.name != parts[i]) break; }
				if (i < 0 && (!name.StartsWith("/") || t.par == null)) return g;
			}
			return null;
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Light light { get { return GetComponent<Light>(); } }
	}
}
