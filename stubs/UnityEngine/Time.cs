// Stand-in for the Unity engine (UnityEngine): Time, from the host's frames.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The frame's seconds; the fixed step inside FixedUpdate.</summary>
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}
}
