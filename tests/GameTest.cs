using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's own scene anew, with HOME in a scratch folder, and plays it by
// the example's typed commands. Screen points: see the screen print (origin top left).
public abstract class GameTest {
	protected const string ContinueButton = "click 512 384";
	protected const string SelectLevelButton = "click 512 444";
	protected const string PauseButton = "click 980 724";
	/// <summary>
	/// Same point as ContinueButton; the name says which screen it is meant for.
	/// </summary>
	protected const string CenterButton = "click 512 384";
	protected const string LeftButton = "click 412 384";
	protected const string RightButton = "click 612 384";
	protected const string CornerButton = "click 44 724";

	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own folder.
	/// </summary>
	protected readonly string Home = Directory.CreateTempSubdirectory("uncopy").FullName;

	protected string Profile {
		get { return Path.Combine(Home, ".uncopy_game_profile.conf"); }
	}

	protected string Start(string profile = null) {
		Environment.SetEnvironmentVariable("HOME", Home);
		File.Delete(Profile);
		if (profile != null) {
			File.WriteAllText(Profile, profile);
		}
		// The levels are static and outlive a test, so progress is zeroed before the scene loads.
		foreach (Level level in LevelStorage.Levels) {
			level.Progress = 0;
		}
		Scene.Load();
		return Run("show");
	}

	protected static string Run(params string[] commands) {
		string screen = null;
		foreach (string command in commands) {
			screen = Program.Run(command);
		}
		return screen;
	}

	// What the profile holds for the level with this index.
	protected static string Hash(int level) {
		// Lowercase hex, 32 characters, of the MD5 of the phrase followed by the index.
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("Dis is da leval numba " + level))).ToLowerInvariant();
	}

	protected static string WinFirstLevel() {
		return Run("drag 387 322 512 322", "wait 4");
	}

	protected static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}
}
