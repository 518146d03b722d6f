// Stand-in for Unity's device and platform types (Unity 4.6): a fixed 1280x720 Android phone with nothing plugged in;
// Android Java calls are inert.
namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11 }
	public enum SystemLanguage { English = 10, Russian = 30 }

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
		/// <summary>
		/// This is a writable field fixed at 320, whereas Unity's Screen.dpi is read-only and
		/// reports the device's density.
		/// </summary>
		public static float dpi = 320f;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => "standin-device-0001";
		public static bool supportsAccelerometer => true;
	}

	public static class Profiler
	{
		public static uint usedHeapSize => (uint)System.Math.Min(uint.MaxValue, System.GC.GetTotalMemory(false));
	}

	public class AndroidJavaObject : System.IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
