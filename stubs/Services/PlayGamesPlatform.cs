// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): sign-in, achievements and leaderboard recorded and printed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		// An interactive sign-in that was not signed out: a later silent one succeeds. Kept for the process; a test may reset it.
		public static bool signedIn = false;
		public static bool DebugLogEnabled = false;

		private static PlayGamesPlatform _instance = null;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (_instance == null)
					_instance = new PlayGamesPlatform();
				return _instance;
			}
		}

		// "ReportProgress <id> <progress>", "ReportScore <score> <board>"
		public List<string> reported = new List<string>();
		// "Achievements", "Leaderboard <id>"
		public List<string> opened = new List<string>();

		private PlayGamesLocalUser _localUser;

		public PlayGamesPlatform()
		{
			_localUser = new PlayGamesLocalUser(this);
		}

		public static void InitializeInstance(PlayGamesClientConfiguration config_)
		{
			// The configuration is ignored here; the real platform keeps it for later sign-in.
			_instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return _localUser; }
		}

		public void Authenticate(Action<bool> callback_, bool silent_)
		{
			// An interactive sign-in always succeeds here, with no UI, and a silent one only after
			// it; the real platform can fail either.
			bool success = silent_ == false || signedIn;
			signedIn = success;
			_localUser.authenticated = success;
			Console.WriteLine("[PlayGames] " + (silent_ ? "silent " : "") + "sign-in " + (success ? "succeeded" : "failed"));
			if (callback_ != null)
				callback_(success);
		}

		public void SignOut()
		{
			signedIn = false;
			_localUser.authenticated = false;
			Console.WriteLine("[PlayGames] signed out");
		}

		public void ReportProgress(string id_, double progress_, Action<bool> callback_)
		{
			Record("ReportProgress " + id_ + " " + progress_);
			// Reports succeed here even when signed out, unlike the real platform.
			if (callback_ != null)
				callback_(true);
		}

		public void ReportScore(long score_, string board_, Action<bool> callback_)
		{
			Record("ReportScore " + score_ + " " + board_);
			if (callback_ != null)
				callback_(true);
		}

		public void ShowAchievementsUI()
		{
			Open("Achievements");
		}

		public void ShowLeaderboardUI()
		{
			Open("Leaderboard");
		}

		public void ShowLeaderboardUI(string board_)
		{
			Open("Leaderboard " + board_);
		}

		private void Record(string line_)
		{
			reported.Add(line_);
			Console.WriteLine("[PlayGames] " + line_);
		}

		private void Open(string view_)
		{
			opened.Add(view_);
			Console.WriteLine("[PlayGames] " + view_ + " view opened");
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		private PlayGamesPlatform _platform;

		public PlayGamesLocalUser(PlayGamesPlatform platform_)
		{
			_platform = platform_;
		}

		public bool authenticated { get; internal set; }

		public void Authenticate(Action<bool> callback_)
		{
			_platform.Authenticate(callback_, false);
		}
	}
}
