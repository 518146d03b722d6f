// The character scene's parts as the character prefab and the swamp scene hold them: body-part colliders whose NGUI event
// triggers call the ModelEventHandler, the 3D camera, the SwampEventHandler's scenery colliders, the weather effects, the lights.
using UnityEngine;

public static partial class Scenes
{
	// Collider (named Collision_<part>_<character>) and the handler methods its event trigger calls on press, release, click.
	static readonly string[][] bodyParts =
	{
		new[] { "head", null, null, "OnClickHead" }, new[] { "mouth", null, null, "OnClickMouth" },
		new[] { "leftEar", null, null, "OnClickLeftEar" }, new[] { "rightEar", null, null, "OnClickRightEar" },
		new[] { "upperTorso", "OnPressUpperTorso", "OnReleaseUpperTorso", "OnClickUpperTorso" },
		new[] { "lowerTorso", "OnPressLowerTorso", "OnReleaseLowerTorso", "OnClickLowerTorso" },
		new[] { "leftShoulder", null, null, "OnClickLeftShoulder" }, new[] { "rightShoulder", null, null, "OnClickRightShoulder" },
		new[] { "leftHand", null, null, "OnClickLeftHand" }, new[] { "rightHand", null, null, "OnClickRightHand" },
		new[] { "leftKnee", null, null, "OnClickLeftKnee" }, new[] { "rightKnee", null, null, "OnClickRightKnee" },
		new[] { "leftFoot", null, null, "OnClickLeftFoot" }, new[] { "rightFoot", null, null, "OnClickRightFoot" },
	};

	/// The character's colliders and audio, the 3D camera, the scenery the player taps, the weather effects.
	static void CharacterParts(GameObject character, string name)
	{
		var handler = character.GetComponent<ModelEventHandler>();
		foreach (var part in bodyParts)
			Touchable("Collision_" + part[0] + "_" + name, character.transform, handler, part[1], part[2], part[3]);
		if (name == "Puss") Touchable("Collision_sword_Puss", character.transform, handler, null, null, "TapPussSword");
		handler._WakeUpVO = new[] { new AudioClip { name = "WakeUpVO" } };
		if (character.GetComponent<Donkey>() != null) character.GetComponent<Donkey>().maxAnger = 3; // his three stick reactions

		GameObject camera = Make("Main Camera", null, typeof(Camera));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 1f, -10f);

		var swamp = Child<SwampEventHandler>("Swamp", null);
		foreach (var tap in new[] { "Sign", "ForegroundRock", "BackgroundRock", "Door" })
			Touchable(tap, swamp.transform, swamp, null, null, "Tap" + tap);

		var weather = Child<WeatherController>("Weather", null);
		weather.GodRay = Make("GodRay", weather.transform);
		weather.SnowEffect = Effect("SnowEffect", weather.transform);
		weather.RainEffect = Effect("RainEffect", weather.transform);
		weather.WindEffect = Effect("WindEffect", weather.transform);
		weather.FrostEffect = Effect("FrostEffect", weather.transform);
	}

	static void Touchable(string name, Transform parent, MonoBehaviour target, string press, string release, string click)
	{
		var trigger = Child<UIEventTrigger>(name, parent, typeof(BoxCollider));
		if (press != null) trigger.onPress.Add(new EventDelegate(target, press));
		if (release != null) trigger.onRelease.Add(new EventDelegate(target, release));
		trigger.onClick.Add(new EventDelegate(target, click));
	}

	static GameObject Effect(string name, Transform parent)
	{
		GameObject effect = Make(name, parent);
		Child<ParticleSystem>("Particles", effect.transform).playOnAwake = false;
		return effect;
	}

	/// The background's light: full daylight, and the dim blue night the sleeping character lies in.
	static void DayAndNight(LightController lights)
	{
		lights.dayLightProp = new LightController.LightProperties { col = Color.white, intensity = 1f, ambient = new Color(0.5f, 0.5f, 0.5f, 1f) };
		lights.nightLightProp = new LightController.LightProperties { col = new Color(0.3f, 0.3f, 0.6f, 1f), intensity = 0.2f, ambient = new Color(0.05f, 0.05f, 0.15f, 1f) };
	}
}
