using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is global: no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Per test: a fresh PlayerPrefs file, an empty engine with a fixed seed, and the game's static
/// switches back to their defaults. The scenes are registered once.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string _prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

	static GameTest()
	{
		Scenes.Register();
	}

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", _prefsPath);
		UnityHost.Reset();
		UnityHost.Seed(0);
		UICommandDlg.invincibility = false;
		UICommandDlg.slayer = false;
		UICommandDlg.allStageOpen = false;
		UICommandDlg.allArtifactOpen = false;
		UnityAdsHelper.adsReady = true;
		GooglePlayGames.PlayGamesPlatform.signedIn = false;
	}

	/// <summary>
	/// The hero's saved data; the first use builds Main, which loads the tables and the save.
	/// </summary>
	protected static UserInfo.PlayerData Hero
	{
		get { return UserInfo.I.playerDataList.dic[Main.I.playerId]; }
	}

	/// <summary>
	/// The example's start (Title and its first frame), then the lobby.
	/// </summary>
	internal static void Lobby(bool signIn = false)
	{
		UnityHost.LoadScene("Title");
		UnityHost.Frame();
		Ok(signIn ? "click Title.OnGoogleLoginBtnClick" : "", "click Title.StartGame", "wait 1");
	}

	/// <summary>
	/// Runs typed commands; returns what they printed and what the frames logged.
	/// </summary>
	internal static string Do(params string[] lines)
	{
		TextWriter stdout = Console.Out, stderr = Console.Error;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Console.SetError(output);
		try
		{
			foreach(string line in lines)
				Program.Command(line);
		}
		finally
		{
			Console.SetOut(stdout);
			Console.SetError(stderr);
		}
		return output.ToString();
	}

	/// <summary>
	/// Commands that must run without a refusal or an exception.
	/// </summary>
	internal static void Ok(params string[] lines)
	{
		string output = Do(lines);
		Assert.DoesNotContain("error:", output);
		Assert.DoesNotContain("Exception", output);
	}

	/// <summary>
	/// A press the game's own button refuses.
	/// </summary>
	internal static void Refused(string line)
	{
		Assert.Contains("not interactable", Do(line));
	}

	public void Dispose()
	{
		UnityHost.Reset();
		File.Delete(_prefsPath);
	}
}
