// The start: does the Unity player's part (loads the "Start" scene, runs frames) and reads the player's typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class GameHost
{
	/// Starts the game as the player would: a fresh engine, the scene builders, then the Android build's first scene,
	/// which finds the OBB and loads "Start".
	public static void Boot(string dataPath, bool developmentBuild = false)
	{
		End();
		Engine.PersistentDataPath = dataPath;
		Engine.DevelopmentBuild = developmentBuild;
		Directory.CreateDirectory(dataPath);
		Scenes.Register();
		Application.LoadLevel("DownloadAndroidObb");
		for (int frame = 0; frame < 300 && Application.loadedLevelName != "Start"; frame++) Engine.Frame();
	}

	/// Ends a run as Unity quits (every object destroyed: OnDisable, OnDestroy; PlayerPrefs saved), then resets the engine.
	public static void End()
	{
		foreach (GameObject old in Engine.Objects.Where(g => g != null && g.transform.parent == null).ToArray()) UnityEngine.Object.DestroyImmediate(old);
		PlayerPrefs.Save();
		Engine.Reset();
	}

	/// Runs one typed command; returns what it prints.
	public static string Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "tap":
				GameObject go = FindActive(arg);
				if (go == null) return "no active object " + arg;
				bool tapped = false;
				Touch(() => tapped = UICamera.Tap(go));
				return tapped ? "" : "cannot tap " + arg;
			case "drag":
				string[] two = arg.Split(' ');
				GameObject item = FindActive(two[0]), target = two.Length > 1 ? FindActive(two[1]) : null;
				if (item == null || target == null) return "no active object " + (item == null ? two[0] : arg.Substring(two[0].Length).Trim());
				bool dropped = false;
				Touch(() => dropped = UICamera.DragAndDrop(item, target));
				return dropped ? "" : "cannot drag " + two[0];
			case "rub":
				string[] rub = arg.Split(' ');
				GameObject skin = FindActive(rub[0]);
				if (skin == null || rub.Length < 2) return "no active object " + rub[0];
				UICamera.Notify(skin, "OnPress", true);
				for (int f = 0; f < float.Parse(rub[1], System.Globalization.CultureInfo.InvariantCulture) * 30; f++)
				{
					Input.SetMousePosition(new Vector3(f % 2 == 0 ? 100 : 140, 100, 0));
					Engine.Frame();
				}
				Touch(() => UICamera.Notify(skin, "OnPress", false));
				return "";
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, true, out key)) return "no key " + arg;
				Input.PressKey(key);
				Engine.RunFrames(2);
				return "";
			case "wait":
				Engine.RunSeconds(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
				return "";
			case "show":
				return Show();
			case "pause":
				Engine.SendToAll("OnApplicationPause", true);
				Engine.Frame();
				Engine.SendToAll("OnApplicationPause", false);
				Engine.Frame();
				return "";
			case "quit":
				Application.Quit();
				Engine.RunFrames(3);
				return "";
			default:
				return "commands: tap <object>, drag <object> <target>, rub <object> <seconds>, key <KeyCode>, wait <seconds>, show, pause, quit";
		}
	}

	/// A touch handled inside a frame, as UICamera handles it in its Update (what it destroys is gone at the frame's end),
	/// then the next frame, whose scripts see it.
	static void Touch(Action touch)
	{
		Engine.Frame(touch);
		Engine.Frame();
	}

	/// The active object of that name or path (a/b/c), the screen's first; "name#N" is the Nth (from 0) of them.
	public static GameObject FindActive(string nameOrPath)
	{
		int nth = 0, hash = nameOrPath.LastIndexOf('#');
		if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out nth)) nameOrPath = nameOrPath.Substring(0, hash);
		string name = nameOrPath.Split('/').Last();
		return Engine.Objects.Where(g => g != null && g.activeInHierarchy && g.name == name && Path(g).EndsWith(nameOrPath))
			.OrderBy(g => ScreenManager.Instance != null && ScreenManager.Instance.ActiveScreen != null && g.transform.IsChildOf(ScreenManager.Instance.ActiveScreen.transform) ? 0 : 1)
			.ThenBy(g => g.GetComponent<Collider>() != null && !g.GetComponent<Collider>().enabled ? 1 : 0)
			.Skip(nth).FirstOrDefault();
	}

	static string Path(GameObject g) { return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name; }

	/// The stand-in's renderer and speaker: the active screen, the music playing and the text of the visible labels.
	public static string Show()
	{
		var text = new StringBuilder();
		ScreenBase screen = ScreenManager.Instance != null ? ScreenManager.Instance.ActiveScreen : null;
		text.AppendLine("screen: " + (screen != null ? screen.GetType().Name : "none"));
		if (Player.Instance != null)
			text.AppendLine(string.Format("player: level {0}, xp {1:P0} of the level, gold {2}, gems {3}", Player.Instance.Level, Player.Instance._XPThisLevel, Player.Instance._Gold, Player.Instance._Gems));
		string music = SoundManager.Instance == null ? "" : string.Join(", ", SoundManager.Instance.GetComponentsInChildren<SoundChannel>(true)[0].GetComponentsInChildren<AudioSource>(true).Where(s => s.isPlaying).Select(s => s.clip.name));
		text.AppendLine("music: " + (music.Length > 0 ? music : "none"));
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (label.enabled && !string.IsNullOrEmpty(label.text) && label.GetComponentsInParent<UIRect>().All(r => !r.enabled || r.alpha > 0f))
				text.AppendLine("  " + Path(label.gameObject) + ": " + label.text.Replace("\n", " "));
		text.Append(Scenes.ShowMatch3Board());
		return text.ToString();
	}

	public static int Main(string[] args)
	{
		bool debug = args.Contains("--debug");
		int data = Array.IndexOf(args, "--data");
		Boot(data >= 0 ? args[data + 1] : System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "standin-game"), debug);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string output = Run(line);
			if (output.Length > 0) Console.Write(output.EndsWith("\n") ? output : output + "\n");
		}
		End();
		return 0;
	}
}
