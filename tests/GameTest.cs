using System;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

// What the game's tests share: a fresh data folder and game state per test, the game's log, and small
// player helpers.
public abstract class GameTest : IDisposable {
	protected const string Streaming = "example/StreamingAssets", Server = "stubs/server/workbooks-server.example/cuadernos";
	protected readonly string data = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest() {
		Console.SetOut(log);
		Environment.SetEnvironmentVariable("GAME_DATA", data);
		Settings.Apply();
		GameState.Instance.ActiveUserID = 1;
		GameState.Instance.FailsOps = 0;
		GameState.Instance.Operations.Clear();
	}

	public virtual void Dispose() {
		Console.SetOut(console);
		Host.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA", null);
		SqliteConnection.ClearAllPools();
		Directory.Delete(data, true);
	}

	// Installs a workbook as the game does: its zip extracted into the data folder, its version recorded.
	protected void Install(string id, string folder) {
		Zipit.ExtractZipFile(Path.Combine(Settings.RepoRoot, folder, id + ".zip"), string.Empty, data + "/" + id);
		DBManager.updateWorkbookVersion(id, Utilities.getWorkBookVersion(Utilities.getWorkbokPlistPath(id)));
	}

	protected static void Open(string sheet) {
		GameState.Instance.CurrentWorkbookCode = sheet.Substring(0, 6);
		GameState.Instance.CurrentSheetCode = sheet;
	}

	protected static void Score(string sheet, int stars, int user = 1) {
		RecordScore rec = new RecordScore();
		rec.UserID = user;
		rec.Workbook = sheet.Substring(0, 6);
		rec.Sheet = sheet;
		rec.Stars = stars;
		DBManager.SaveRecordScore(rec);
	}

	// One touch through the points (x, y pairs).
	protected static void Stroke(params float[] xy) {
		for (int i = 0; i < xy.Length; i += 2) {
			Input.SetTouch(new Vector2(xy[i], xy[i + 1]), i == 0 ? TouchPhase.Began : TouchPhase.Moved);
			Host.Frame();
		}
		Input.SetTouch(new Vector2(xy[xy.Length - 2], xy[xy.Length - 1]), TouchPhase.Ended);
		Host.Frame();
	}

	protected static T[] All<T>() where T : Component {
		return Host.SceneObjects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).Where(c => c != null).ToArray();
	}

	protected static string Text(string name) {
		return Player.Find(name).GetComponent<tk2dTextMesh>().text;
	}
}
