// Stand-in for the Unity engine (UnityEngine): Resources and TextAsset (files beside the program, prefabs from the host).
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		/// <summary>Resources/&lt;path&gt;.xml or .txt beside the program as a TextAsset, else the prefab the host registered, else null.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			foreach (string extension in new[] { ".xml", ".txt" })
			{
				if (File.Exists(file + extension))
					return new TextAsset(File.ReadAllText(file + extension)) { name = Path.GetFileName(path) };
			}
			GameObject prefab;
			return UnityHost._prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}
	}
}
