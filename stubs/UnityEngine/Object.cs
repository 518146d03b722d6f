// Stand-in for UnityEngine.Object (Unity 4.6): identity, name, destroyed-equals-null, Destroy/Instantiate/Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return id; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { var o = other as Object; return (other == null || (object)o != null) && this == o; }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }
		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator ==(Object x, Object y) { bool ax = Alive(x), ay = Alive(y); return ax && ay ? ReferenceEquals(x, y) : ax == ay; }
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return Alive(exists); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target is Component c ? c.gameObject : null);
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, default(Vector3), default(Quaternion)); }

		public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy || go.destroyed) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			// As in Unity, the array's element type is the requested type, so `as T[]` works.
			var result = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			found.CopyTo(result);
			return result;
		}

		// Instantiate: clones a GameObject hierarchy the way Unity's serializer does (the code instantiates only GameObjects and components).
		static Object Clone(Object original, bool? place, Vector3 pos, Quaternion rot)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only GameObjects and components can be cloned here: any other Object, such as a
			// Material or a Texture2D, fails this cast with an InvalidCastException, whereas
			// Unity's Instantiate copies any Object.
			var srcGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(RefEq.Instance);
			var pairs = new List<Component>();
			Engine.hold++;
			GameObject root;
			try
			{
				root = MakeTree(srcGo, null, map, pairs);
				root.name = srcGo.name + "(Clone)";
				root.transform.position = place.HasValue ? pos : srcGo.transform.position;
				root.transform.rotation = place.HasValue ? rot : srcGo.transform.rotation;
				foreach (var c in pairs) CopyFields(c, map[c], map);
			}
			finally { Engine.Release(); }
			return (Object)map[original];
		}

		static GameObject MakeTree(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> pairs)
		{
			var d = new GameObject(s.name, true);
			d.tag = s.tag; d.layer = s.layer; d.self = s.self;
			map[s] = d; map[s.transform] = d.transform;
			d.transform.CopyLocal(s.transform);
			if (parent != null) { d.transform.par = parent; parent.children.Add(d.transform); }
			foreach (var c in s.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)n).SetEnabledQuiet(b.enabled);
				map[c] = n; pairs.Add(c);
				d.Attach(n);
			}
			foreach (var ch in s.transform.children.ToArray()) MakeTree(ch.gameObject, d.transform, map, pairs);
			return d;
		}

		static readonly Assembly engineAsm = typeof(Object).Assembly;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static bool EngineBase(Type t) { return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object); }

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (var t = src.GetType(); t != null && !EngineBase(t) && t != typeof(ValueType); t = t.BaseType)
			{
				bool full = t.Assembly == engineAsm;
				foreach (var f in t.GetFields(Fields))
					if (full ? !f.IsLiteral && !f.IsNotSerialized : Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), full, map));
			}
		}

		// What Unity's serializer keeps: public or [SerializeField] fields of serializable types, not static/readonly/[NonSerialized].
		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && !HasAttr(f, "SerializeField")) return false;
			return SerializableType(f.FieldType, 0);
		}
		internal static bool HasAttr(MemberInfo m, string name)
		{
			foreach (var a in m.GetCustomAttributes(true)) { var n = a.GetType().Name; if (n == name || n == name + "Attribute") return true; }
			return false;
		}
		internal static bool SerializableType(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer || depth > 1) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), depth + 1);
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0], depth + 1);
			if (t.Assembly == engineAsm) return true;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return t.IsSerializable;
		}

		internal static object CopyValue(object v, bool full, Dictionary<object, object> map)
		{
			if (v == null) return null;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Delegate del) return full ? Rebind(del, map) : v;
			if (t.IsValueType && t.Assembly == engineAsm) return v;
			if (!t.IsValueType && map.TryGetValue(v, out var done)) return done;
			if (v is Array a)
			{
				if (a.Rank != 1) return a.Clone();
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), full, map), i);
				return na;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || full && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
			{
				var n = Activator.CreateInstance(t);
				map[v] = n;
				if (n is IList nl) foreach (var e in (IList)v) nl.Add(CopyValue(e, full, map));
				else { var nd = (IDictionary)n; foreach (DictionaryEntry e in (IDictionary)v) nd[CopyValue(e.Key, full, map)] = CopyValue(e.Value, full, map); }
				return n;
			}
			if (t.Assembly == engineAsm ? v is YieldInstruction || v is IEnumerator || t.Name.Contains("<") : !t.IsValueType && (full || !t.IsSerializable)) return v;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return v;
			object copy = t.IsValueType ? v : New(t);
			if (copy == null) return v;
			if (!t.IsValueType) map[v] = copy;
			CopyFields(v, copy, map);
			return copy;
		}

		static Delegate Rebind(Delegate d, Dictionary<object, object> map)
		{
			Delegate result = null;
			foreach (var part in d.GetInvocationList())
			{
				var nd = part;
				if (part.Target is Object o && map.TryGetValue(o, out var nt)) nd = Delegate.CreateDelegate(part.GetType(), nt, part.Method);
				result = Delegate.Combine(result, nd);
			}
			return result;
		}

		internal static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (Exception)
			{
				try { var o = FormatterServices.GetUninitializedObject(t); if (o is Object u) { u.id = ++nextId; u.name = ""; } return o; }
				catch (Exception) { return null; }
			}
		}

		// What a new component's serialized fields hold in Unity: "" strings, empty arrays/lists, new [Serializable] objects.
		internal static void FillDefaults(object obj, int depth)
		{
			for (var t = obj.GetType(); t != null && !EngineBase(t) && t != typeof(ValueType); t = t.BaseType)
			{
				if (t.Assembly == engineAsm) continue;
				foreach (var f in t.GetFields(Fields))
				{
					if (!Serialized(f)) continue;
					var ft = f.FieldType;
					object v = f.GetValue(obj);
					if (ft.IsValueType)
					{
						if (depth < 6 && !ft.IsPrimitive && !ft.IsEnum && ft.Assembly != engineAsm) { FillDefaults(v, depth + 1); f.SetValue(obj, v); }
						continue;
					}
					if (v != null || typeof(Object).IsAssignableFrom(ft)) continue;
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType || ft.Assembly == engineAsm) v = New(ft);
					else if (depth < 6) { v = New(ft); if (v != null) FillDefaults(v, depth + 1); }
					if (v != null) f.SetValue(obj, v);
				}
			}
		}

		sealed class RefEq : IEqualityComparer<object>
		{
			internal static readonly RefEq Instance = new RefEq();
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}
	}
}
