/*
 * Apply copies environment settings into Application, WWW, tk2dSystem and Random, and installs
 * Scenes.Build as the scene builder. Each setting falls back to a default when its variable is
 * unset or empty, and the folder defaults are found under RepoRoot.
 */
using System;
using System.IO;
using UnityEngine;

// The host's settings, read from the environment: where the game keeps its data, the streaming assets,
// the servers' root, the tk2d platform and the random seed.
public static class Settings {
	public static string RepoRoot {
		get {
			// Climbs the parent folders from the app's base directory, then from the working
			// directory, and stops at the first one that holds example/Example.csproj.
			foreach (string start in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() }) {
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent) {
					if (File.Exists(Path.Combine(d.FullName, "example", "Example.csproj")))
						return d.FullName;
				}
			}
			return Directory.GetCurrentDirectory();
		}
	}

	public static void Apply() {
		string root = RepoRoot;
		Application.persistentDataPath = Path.GetFullPath(Env("GAME_DATA", "data"));
		// The folder is created here, before anything writes into it.
		Directory.CreateDirectory(Application.persistentDataPath);
		Application.streamingAssetsPath = "file://" + Path.GetFullPath(Env("GAME_STREAMING", Path.Combine(root, "example", "StreamingAssets")));
		WWW.ServerRoot = Path.GetFullPath(Env("GAME_SERVER", Path.Combine(root, "stubs", "server")));
		tk2dSystem.CurrentPlatform = Env("GAME_PLATFORM", "1x");
		string seed = Environment.GetEnvironmentVariable("GAME_SEED");
		if (!string.IsNullOrEmpty(seed))
			UnityEngine.Random.seed = int.Parse(seed);
		Application.SceneBuilder = Scenes.Build;
	}

	static string Env(string name, string fallback) {
		string v = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(v) ? fallback : v;
	}
}
