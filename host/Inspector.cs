// What the Unity editor's Inspector would have set on the scenes' objects: every serialized object reference
// that the scene builders leave empty gets a blank placeholder (missing art is a blank placeholder).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

static partial class Inspector
{
	static readonly Assembly game = typeof(ScreenManager).Assembly;
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	static readonly HashSet<Object> placeholders = new HashSet<Object>();

	/// Fills the empty references of the game's components under root; placeholders of game types are filled in turn.
	public static void Fill(GameObject root, bool asPrefabs = false, int depth = 0)
	{
		foreach (var c in root.GetComponentsInChildren<MonoBehaviour>(true))
			if (c.GetType().Assembly == game) FillComponent(c, root, asPrefabs, depth);
	}

	static void FillComponent(MonoBehaviour c, GameObject root, bool asPrefabs, int depth)
	{
		for (var t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
			foreach (var f in t.GetFields(Fields))
			{
				if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
				if (!typeof(Object).IsAssignableFrom(f.FieldType) || (Object)f.GetValue(c) != null) continue;
				if (skip.Contains(t.Name + "." + f.Name)) continue;
				string key = c.GetType().Name + "." + f.Name;
				if (!parts.ContainsKey(key) && !beside.ContainsKey(key) && !pooled.ContainsKey(key)) key = t.Name + "." + f.Name;
				var o = Placeholder(f.FieldType, f.Name, key, c.transform, root, asPrefabs, depth);
				if (o != null) f.SetValue(c, o);
			}
	}

	/// References the code looks for as null (it makes its own when there is none), and runtime state (the active screen).
	static readonly HashSet<string> skip = new HashSet<string> { "ScreenBase.fadeIn", "ScreenBase.fadeOut", "GameItemDragDrop.mAnimationController", "ScreenManager._ActiveScreen",
		// a mini-game's parts reach its UI/game at run time (set when spawned), never through the prefab
		"BaseCharacterGame.UI", "BaseCharacterGame.UIScript", "CharacterGame_GetFit.UIControl", "CharacterGame_FrogBalloon.UIControl", "CharacterGame_Musicbox.UIControl",
		"GetFitButton.fitUI", "FrogBonusBalloon.UIController", "AngryTouchButton.controller", "ScratchableDefault.ui", "ScratchableBonus.ui", "NoteBehaviour.game",
		"MagicMirrorGame.miniGameScreen", "CharacterGameUI_MusicBox.game" };

	static Object Placeholder(Type type, string name, string key, Transform parent, GameObject root, bool asPrefabs, int depth)
	{
		if (type == typeof(GameObject) || type == typeof(Transform) || typeof(Component).IsAssignableFrom(type))
		{
			if (type.IsAbstract || IsSingleton(type)) return null;
			if (type.Assembly == game && type != typeof(Transform))
				foreach (var existing in root.GetComponentsInChildren(type, true))
					if (!placeholders.Contains(existing)) return existing;
			if (depth > 3) return null;
			bool prefab = asPrefabs || name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
			GameObject go = prefab ? Engine.CreatePrefab(name) : new GameObject(name);
			if (!prefab) go.transform.parent = parent;
			Object made = type == typeof(GameObject) ? go : type == typeof(Transform) ? (Object)go.transform : go.AddComponent(type);
			placeholders.Add(made);
			Type[] more;
			if ((type == typeof(GameObject) ? parts : beside).TryGetValue(key, out more))
				foreach (var m in more) if (go.GetComponent(m) == null) placeholders.Add(go.AddComponent(m));
			if (made is SimplePool pool && pooled.TryGetValue(key, out more))
			{
				pool.original = Engine.CreatePrefab("original");
				foreach (var m in more) pool.original.AddComponent(m);
				Fill(pool.original, true, depth + 1);
			}
			Fill(go, asPrefabs, depth + 1);
			return made;
		}
		if (type.IsAbstract) return null;
		Object blank;
		try { blank = (Object)Activator.CreateInstance(type, true); }
		catch (Exception) { blank = (Object)FormatterServices.GetUninitializedObject(type); }
		blank.name = name;
		return blank;
	}

	static bool IsSingleton(Type t)
	{
		for (; t != null; t = t.BaseType)
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Singleton<>) || t.GetGenericTypeDefinition() == typeof(AutoCreateSingleton<>))) return true;
		return false;
	}
}
