// Stand-in for the Unity engine (UnityEngine): Input and KeyCode, keys pressed by the host.
namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		/// <summary>True during the frame after UnityHost.PressKey(key).</summary>
		public static bool GetKeyDown(KeyCode key) { return UnityHost._keys.Contains(key); }
	}
}
