/*
 * Enumerates three target colours: blue, green and red.
 */
namespace TextFxDemoScripts{
	public enum TARGET_COLOUR {
		BLUE,
		GREEN,
		RED
	}
}
