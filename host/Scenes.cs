// The scenes the game loads by name, built as the Unity editor's scene files would hold them: the game's components
// with the serialized fields its code needs; every other reference is a blank placeholder (see Inspector).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Start", Start);
		Engine.RegisterScene("GameModules", GameModules);
		Engine.RegisterScene("Backgrounds", Backgrounds);
		Engine.RegisterScene("Shrek", () => CharacterScene<Shrek>("Shrek"));
		Engine.RegisterScene("Donkey", () => CharacterScene<Donkey>("Donkey"));
		Engine.RegisterScene("Puss", () => CharacterScene<Puss>("Puss"));
		Engine.RegisterScene("UnloadScene", () => { });
	}

	/// A GameObject holding the given components, under parent (or a scene root).
	public static GameObject Make(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	/// A prefab (outside the scene) holding the given components.
	public static GameObject Prefab(string name, params Type[] components)
	{
		var go = Engine.CreatePrefab(name);
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	static readonly Type[] screenTypes =
	{
		typeof(LoadingScreen), typeof(CharacterScreen), typeof(CharacterMiniGameScreen), typeof(ResultScreen), typeof(MiniGameScreen),
		typeof(StoreScreen), typeof(DailyRewardScreen), typeof(BookScreen), typeof(LevelUpScreen), typeof(SettingsScreen),
		typeof(CustomizationScreen), typeof(DebugScreen), typeof(Match3Screen), typeof(LevelMapScreen), typeof(CoverScreen), typeof(DailyPrizeScreen)
	};

	/// "Start": the UI Root with the ScreenManager and its screens, the atlas manager and the loading screen.
	static void Start()
	{
		GameObject root = Make("UI Root", null, typeof(UIRoot), typeof(UIPanel));
		var camera = Make("Camera", root.transform, typeof(Camera), typeof(UICamera)).GetComponent<Camera>();
		camera.orthographic = true; camera.orthographicSize = 1; camera.nearClipPlane = -10; camera.farClipPlane = 10;
		Object.DontDestroyOnLoad(root);

		var manager = Make("ScreenManager", root.transform, typeof(UIWidget), typeof(ScreenManager)).GetComponent<ScreenManager>();
		for (int i = 0; i < screenTypes.Length; i++)
			manager.screenPrefabs[i] = ScreenPrefab(screenTypes[i], (ScreenType)i);
		Inspector.Fill(manager.gameObject, true);

		Make("AtlasManager", null, typeof(AtlasManager));
	}

	static GameObject ScreenPrefab(Type type, ScreenType slot)
	{
		GameObject prefab = Prefab(type.Name, typeof(UIWidget), type);
		var screen = (ScreenBase)prefab.GetComponent(type);
		screen._ScreenType = slot;
		if (screen is LoadingScreen loading)
		{
			Make("PreLoadTextures", prefab.transform, typeof(PreLoadTextures)).GetComponent<PreLoadTextures>().textures.Add(new Texture2D(2, 2) { name = "Splash" });
			loading.preLoadFonts = Make("preLoadFonts", prefab.transform);
			loading.preLoadFonts.SetActive(false);
		}
		Inspector.Fill(prefab);
		return prefab;
	}

	/// "GameModules": the game's managers, kept for the whole run.
	static void GameModules()
	{
		var module = Make("GameModule", null, typeof(GameModule)).GetComponent<GameModule>();
		Object.DontDestroyOnLoad(module.gameObject);
		Inspector.Fill(module.gameObject);
	}

	/// "Backgrounds": the swamp environment around the character.
	static void Backgrounds()
	{
		Make("Shrek_BG", null, typeof(DontDestroyOnLoad));
	}

	/// A character scene: the character with its event handler and animator at the character node.
	static void CharacterScene<T>(string name) where T : Character
	{
		GameObject node = Make("CharacterNode", null);
		GameObject character = Make(name, node.transform, typeof(Animator), typeof(T), typeof(ModelEventHandler));
		character.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = name };
		Inspector.Fill(node);
	}
}
