// The example host: plays the Unity player's part (scenes, prefabs, input, frames) on the engine stand-in.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Program
{
	/// <summary>
	/// Registers the scene builders, loads Title and advances one frame before the first command is
	/// read.
	/// </summary>
	public static int Main(string[] args)
	{
		Scenes.Register();
		UnityHost.LoadScene("Title");
		UnityHost.Frame();

		// With a file argument, commands come from that file and each one is echoed after "> " so
		// the output reads as a transcript; otherwise they come from standard input.
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		// The loop ends when UnityHost.quit is set, when input runs out, or when Command returns
		// false on "quit"; Main returns 0 in every case.
		while(!UnityHost.quit && (line = input.ReadLine()) != null)
		{
			if(args.Length > 0)
				Console.WriteLine("> " + line);
			if(!Command(line))
				break;
		}
		return 0;
	}

	/// <summary>
	/// Runs one typed command; false on quit.
	/// </summary>
	public static bool Command(string line)
	{
		// Splits at the first space only: "type Name hello world" gives the command "type" and the
		// rest "Name hello world".
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		try
		{
			switch(words[0])
			{
				case "": return true;
				case "quit": return false;
				// Seconds parse in the invariant culture, so "0.5" is read the same in every
				// locale.
				case "wait": UnityHost.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); return true;
				case "key": UnityHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); UnityHost.Frame(); return true;
				case "screen": Console.Write(Screen()); return true;
				case "click": Click(rest); UnityHost.Frame(); return true;
				case "ads": UnityAdsHelper.adsReady = rest == "on"; return true;
				case "toggle":
				{
					string[] a = rest.Split(' ');
					Toggle toggle = Find(a[0]).GetComponent<Toggle>();
					if(!toggle.interactable)
						throw new Exception(a[0] + " is not interactable");
					toggle.isOn = a[1] == "on";
					UnityHost.Frame();
					return true;
				}
				case "type":
				{
					string[] a = rest.Split(' ', 2);
					Find(a[0]).GetComponent<InputField>().text = a.Length > 1 ? a[1] : string.Empty;
					UnityHost.Frame();
					return true;
				}
			}
			Console.WriteLine("unknown command: " + words[0]);
		}
		catch(Exception e)
		{
			// Failures are printed and the session goes on; methods run through reflection throw
			// TargetInvocationException, so the inner exception's message is shown instead.
			Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
		return true;
	}

	/// <summary>
	/// The scene name and every active text, one a line.
	/// </summary>
	public static string Screen()
	{
		string s = "scene: " + Application.loadedLevelName + "\n";
		foreach(GameObject go in UnityHost.AllObjects())
		{
			// Inactive objects are skipped; a Text must also be enabled, while a TextMesh is
			// listed whenever it has text.
			if(!go.activeInHierarchy)
				continue;
			Text text = go.GetComponent<Text>();
			if(text != null && text.enabled && !string.IsNullOrEmpty(text.text))
				s += go.name + ": " + text.text.Replace("\n", " | ") + "\n";
			TextMesh mesh = go.GetComponent<TextMesh>();
			if(mesh != null && !string.IsNullOrEmpty(mesh.text))
				s += go.name + ": " + mesh.text.Replace("\n", " | ") + "\n";
		}
		return s;
	}

	/// <summary>
	/// An active object by name; "a/b" names b under a; "name#2" is the third of that name.
	/// </summary>
	public static GameObject Find(string name)
	{
		int skip = 0;
		int hash = name.LastIndexOf('#');
		// For example, "OK#2" gives skip 2 and the name "OK". Because hash must be above 0, a
		// leading '#' stays part of the name; a non-numeric suffix throws.
		if(hash > 0)
		{
			skip = int.Parse(name.Substring(hash + 1));
			name = name.Substring(0, hash);
		}
		string[] path = name.Split('/');
		foreach(GameObject go in UnityHost.AllObjects())
		{
			if(!go.activeInHierarchy || go.name != path[path.Length - 1])
				continue;
			Transform t = go.transform;
			int i = path.Length - 2;
			// Walks up the parents while they match the path from its end, so "Panel/OK" matches
			// an OK whose parent is Panel, whatever lies above; i < 0 means every segment matched.
			for(; i >= 0 && t.parent != null && t.parent.name == path[i]; i--)
				t = t.parent;
			// skip counts down only on full matches, so skip 2 returns the third match.
			if(i < 0 && skip-- == 0)
				return go;
		}
		throw new Exception("no active object " + name);
	}

	/// <summary>
	/// OBJECT.METHOD [ARG]: what a wired button or pointer event calls.
	/// </summary>
	static void Click(string rest)
	{
		string[] a = rest.Split(' ', 2);
		// The last dot splits the object path from the member: "Shop.OnBuyBtnClick 3" finds Shop
		// and calls OnBuyBtnClick with "3"; with no dot, Substring throws.
		int dot = a[0].LastIndexOf('.');
		GameObject go = Find(a[0].Substring(0, dot));
		string method = a[0].Substring(dot + 1);
		Selectable selectable = go.GetComponent<Selectable>();
		if(selectable != null && (!selectable.interactable || !selectable.enabled))
			throw new Exception(go.name + " is not interactable");
		foreach(Component c in go.GetComponents<Component>())
		{
			// A button the scene wired itself: OBJECT.onClick.
			if(c.GetType().GetField(method)?.GetValue(c) is UnityEngine.Events.UnityEvent wired)
			{
				wired.Invoke();
				return;
			}
			// Takes a one-parameter method when an argument was given and a parameterless one
			// otherwise, or a method whose single parameter is PointerEventData, with or without
			// an argument.
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (a.Length > 1 ? 1 : 0)
					|| x.Name == method && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(PointerEventData));
			if(m == null)
				continue;
			// The button the code gates for OnXxxBtnClick (its field xxxButton) is what is pressed.
			if(method.StartsWith("On") && method.EndsWith("BtnClick"))
			{
				// OnBuyBtnClick has 13 characters, so Substring(2, 3) is "Buy" and the public
				// field looked up is buyButton.
				string field = method.Substring(2, method.Length - 10);
				if(c.GetType().GetField(char.ToLower(field[0]) + field.Substring(1) + "Button")?.GetValue(c) is Button button
					&& (!button.interactable || !button.gameObject.activeInHierarchy))
					throw new Exception(button.name + " is not interactable");
			}
			object[] args = new object[m.GetParameters().Length];
			if(args.Length == 1)
			{
				Type type = m.GetParameters()[0].ParameterType;
				// PointerEventData is built with no event system; enums parse by member name;
				// other types convert in the invariant culture.
				args[0] = type == typeof(PointerEventData) ? new PointerEventData(null)
					: type.IsEnum ? Enum.Parse(type, a[1])
					: Convert.ChangeType(a[1], type, System.Globalization.CultureInfo.InvariantCulture);
			}
			m.Invoke(c, args);
			return;
		}
		throw new Exception("no method " + method + " on " + go.name);
	}
}
