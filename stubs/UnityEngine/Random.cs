// Stand-in for the Unity engine (UnityEngine): Random, drawing from the host's seeded UnityHost.random.
namespace UnityEngine
{
    public static class Random
    {
        // Max exclusive, as Unity's int overload.
        public static int Range(int min, int max) { return UnityHost.random.Next(min, max); }
        public static float Range(float min, float max) { return min + (max - min) * (float)UnityHost.random.NextDouble(); }
        public static float value { get { return (float)UnityHost.random.NextDouble(); } }
    }
}
