using UnityEngine;

/// <summary>
/// Texture and atlas quality. Auto picks HD on large screens and SD on the rest.
/// </summary>
public class AppQualitySettings
{
	public enum Quality
	{
		HD,
		SD,
		Auto,
	}

	public static int MinHDScreenSize = 1280;

	public static Quality Auto
	{
		get { return Mathf.Max(Screen.width, Screen.height) >= MinHDScreenSize ? Quality.HD : Quality.SD; }
	}
}
