// Stand-in for the Unity engine (UnityEngine): Application, AsyncOperation, Screen, SystemLanguage and RuntimePlatform.
using System;

namespace UnityEngine
{
	public enum SystemLanguage { English = 10, Japanese = 22, Korean = 23 }

	public enum RuntimePlatform { Android = 11 }

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static string version { get; set; } = "1.0.0";
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>From LANG: ko* Korean, ja* Japanese, else English.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("ko") ? SystemLanguage.Korean : lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
			}
		}

		/// <summary>The scene switches at the end of the frame; then the operation is done.</summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation operation = new AsyncOperation();
			UnityHost.LoadSceneAtEndOfFrame(name, operation);
			return operation;
		}

		public static void Quit() { PlayerPrefs.Save(); UnityHost.quit = true; }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
