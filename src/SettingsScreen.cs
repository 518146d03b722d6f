/*
 * Declares a settings screen that adds nothing of its own to ScreenBase.
 */
using UnityEngine;

public class SettingsScreen : ScreenBase
{
	
}
