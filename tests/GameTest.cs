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

	public void Dispose()
	{
		UnityHost.Reset();
		File.Delete(_prefsPath);
	}
}
