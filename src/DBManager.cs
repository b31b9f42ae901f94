/*
 * Each public call opens its own connection to game.db, creates any missing tables, runs one
 * parameterized statement and closes the connection, so no connection or transaction outlives a
 * call. Execute gives the affected-row count, Scalar one value as a long, and Rows maps each row
 * through a reader callback. User-scoped queries read GameState.Instance.ActiveUserID, and the
 * first such read makes GameState call back into ReadActiveUserBD.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

/// <summary>
/// The game's database, a SQLite file in persistent storage: users, the active user, purchased
/// workbooks and their versions, downloaded packs, unlocked prizes and sheet scores.
/// </summary>
public static class DBManager {

	/// <summary>
	/// This runs on every Open, and IF NOT EXISTS makes the repeats do nothing. Scores is keyed on
	/// (UserID, SheetID) only, so each user has one row per sheet whatever its WorkbookID, and
	/// SaveRecordScore's upsert relies on that key.
	/// </summary>
	private const string Tables =
		"CREATE TABLE IF NOT EXISTS Users (UserID INTEGER PRIMARY KEY, Name TEXT, Age INTEGER, Lefthanded INTEGER, " +
		"Body TEXT, Face TEXT, Hair TEXT, Clothes TEXT, Item1 TEXT, Item2 TEXT, Item3 TEXT);" +
		"CREATE TABLE IF NOT EXISTS ActiveUser (Id INTEGER PRIMARY KEY, UserID INTEGER);" +
		"CREATE TABLE IF NOT EXISTS PurchasedWorkbooks (WorkbookID TEXT PRIMARY KEY);" +
		"CREATE TABLE IF NOT EXISTS WorkbookVersions (WorkbookID TEXT PRIMARY KEY, Version INTEGER);" +
		"CREATE TABLE IF NOT EXISTS DownloadedPacks (PackID TEXT PRIMARY KEY);" +
		"CREATE TABLE IF NOT EXISTS Prizes (UserID INTEGER, WorkbookID TEXT, Name TEXT, Type INTEGER, PRIMARY KEY (UserID, WorkbookID, Name, Type));" +
		"CREATE TABLE IF NOT EXISTS Scores (UserID INTEGER, WorkbookID TEXT, SheetID TEXT, Stars INTEGER, PRIMARY KEY (UserID, SheetID));";

	// Prize folders inside a workbook, by prize type.
	private static readonly string[] PrizeFolders = { "Perfil", "Stickers", "Fondos" };

	private static SqliteConnection Open() {
		SqliteConnection con = new SqliteConnection("Data Source=" + Path.Combine(Application.persistentDataPath, "game.db"));
		con.Open();
		// Because the schema is ensured before every statement, any public call works on a new,
		// empty file.
		Command(con, Tables).ExecuteNonQuery();
		return con;
	}

	// Values become $p0, $p1... in the SQL.
	private static SqliteCommand Command(SqliteConnection con, string sql, params object[] values) {
		SqliteCommand cmd = con.CreateCommand();
		cmd.CommandText = sql;
		for (int i = 0; i < values.Length; i++) {
			// A null value is bound as DBNull.Value, which stores SQL NULL.
			cmd.Parameters.AddWithValue("$p" + i, values[i] ?? DBNull.Value);
		}
		return cmd;
	}

	private static int Execute(string sql, params object[] values) {
		using (SqliteConnection con = Open()) {
			return Command(con, sql, values).ExecuteNonQuery();
		}
	}

	private static long Scalar(string sql, params object[] values) {
		using (SqliteConnection con = Open()) {
			object r = Command(con, sql, values).ExecuteScalar();
			// SQLite integers come back as long. No row, or a NULL such as SUM over no rows, gives
			// 0.
			return r == null || r is DBNull ? 0 : (long)r;
		}
	}

	/// <summary>
	/// The reader is drained completely before the connection is disposed, and read is called once
	/// per row with the reader positioned on that row.
	/// </summary>
	private static List<T> Rows<T>(Func<SqliteDataReader, T> read, string sql, params object[] values) {
		List<T> list = new List<T>();
		using (SqliteConnection con = Open())
		using (SqliteDataReader r = Command(con, sql, values).ExecuteReader()) {
			while (r.Read()) {
				list.Add(read(r));
			}
		}
		return list;
	}

	#region Users
	/// <summary>
	/// An empty slot gives a UserInfo with UserID 0.
	/// </summary>
	public static UserInfo ReadUserInfo(int userID) {
		// SELECT * is read by column index, so these indexes must follow the column order of the
		// Users table.
		List<UserInfo> users = Rows(r => {
			UserInfo user = new UserInfo();
			user.UserID = r.GetInt32(0);
			user.Name = Text(r, 1);
			user.Age = r.GetInt32(2);
			user.Lefthanded = r.GetInt32(3) != 0;
			user.AvatarBody = Text(r, 4);
			user.AvatarFace = Text(r, 5);
			user.AvatarHair = Text(r, 6);
			user.AvatarClothes = Text(r, 7);
			user.AvatarItem1 = Text(r, 8);
			user.AvatarItem2 = Text(r, 9);
			user.AvatarItem3 = Text(r, 10);
			return user;
		}, "SELECT * FROM Users WHERE UserID = $p0", userID);
		return users.Count > 0 ? users[0] : new UserInfo();
	}

	private static string Text(SqliteDataReader r, int i) {
		return r.IsDBNull(i) ? null : r.GetString(i);
	}

	public static void SaveUserInfo(UserInfo user) {
		// INSERT OR REPLACE on UserID overwrites the whole row. Values bind by position, so their
		// order must match the table's columns. Lefthanded is stored as 1 or 0.
		Execute("INSERT OR REPLACE INTO Users VALUES ($p0, $p1, $p2, $p3, $p4, $p5, $p6, $p7, $p8, $p9, $p10)",
			user.UserID, user.Name, user.Age, user.Lefthanded ? 1 : 0, user.AvatarBody, user.AvatarFace,
			user.AvatarHair, user.AvatarClothes, user.AvatarItem1, user.AvatarItem2, user.AvatarItem3);
	}

	/// <summary>
	/// Saves GameState's active user as the one to start with next time.
	/// </summary>
	public static bool SaveActiveUserBD() {
		// The single row with Id 1 holds the active user. An insert and a replace each report one
		// changed row, so a save that succeeds returns true.
		return Execute("INSERT OR REPLACE INTO ActiveUser VALUES (1, $p0)", GameState.Instance.ActiveUserID) == 1;
	}

	/// <summary>
	/// 0 when no user was saved as active.
	/// </summary>
	public static int ReadActiveUserBD() {
		// Scalar's 0 for a missing row is the value GameState treats as no saved user.
		return (int)Scalar("SELECT UserID FROM ActiveUser WHERE Id = 1");
	}
	#endregion

	#region Workbooks and packs
	public static void SavePurchasedWorkBook(string workbookId) {
		// OR IGNORE makes saving the same workbook twice a no-op.
		Execute("INSERT OR IGNORE INTO PurchasedWorkbooks VALUES ($p0)", workbookId);
	}

	/// <summary>
	/// The purchased workbooks that are installed (their plist is in persistent storage).
	/// </summary>
	public static List<Workbook> getPurchasedWorkBooks() {
		List<Workbook> list = new List<Workbook>();
		// ORDER BY rowid keeps the purchase order. Ids whose plist file is absent are skipped here
		// but stay in the table.
		foreach (string id in Rows(r => r.GetString(0), "SELECT WorkbookID FROM PurchasedWorkbooks ORDER BY rowid")) {
			if (File.Exists(Utilities.getWorkbokPlistPath(id))) {
				list.Add(new Workbook(id));
			}
		}
		return list;
	}

	public static void updateWorkbookVersion(string workbookId, int version) {
		// A newer or older version simply replaces the stored one.
		Execute("INSERT OR REPLACE INTO WorkbookVersions VALUES ($p0, $p1)", workbookId, version);
	}

	public static List<WorkbookVersion> getInstalledWorkbookVersions() {
		return Rows(r => {
			WorkbookVersion v = new WorkbookVersion();
			v.Identifier = r.GetString(0);
			v.Version = r.GetInt32(1);
			return v;
		}, "SELECT WorkbookID, Version FROM WorkbookVersions");
	}

	/// <summary>
	/// A pack with no product identifier (a single workbook update) is not recorded.
	/// </summary>
	public static void SaveDownloadedPack(string packId) {
		if (packId == null) {
			return;
		}
		Execute("INSERT OR IGNORE INTO DownloadedPacks VALUES ($p0)", packId);
	}

	public static bool isDownloadedPack(string packId) {
		// COUNT(*) always yields one row, so a pack that was never saved gives 0 and false.
		return Scalar("SELECT COUNT(*) FROM DownloadedPacks WHERE PackID = $p0", packId) > 0;
	}
	#endregion

	#region Prizes
	public static void SavePrizeCurrentUser(Prize prize) {
		// The primary key spans all four columns, so saving the same prize twice for a user is
		// ignored. The type is stored as its enum number.
		Execute("INSERT OR IGNORE INTO Prizes VALUES ($p0, $p1, $p2, $p3)",
			GameState.Instance.ActiveUserID, prize.WorkbookID, prize.Name, (int)prize.PrizeElementType);
	}

	public static bool isUnlockedPrizeForCurrentUser(Prize prize) {
		return Scalar("SELECT COUNT(*) FROM Prizes WHERE UserID = $p0 AND WorkbookID = $p1 AND Name = $p2 AND Type = $p3",
			GameState.Instance.ActiveUserID, prize.WorkbookID, prize.Name, (int)prize.PrizeElementType) > 0;
	}

	/// <summary>
	/// The active user's prizes of a type. Path is the full image relative to persistent storage,
	/// e.g. "/C00001/Perfil/C00001/pe_pelo_02.png".
	/// </summary>
	public static List<Prize> UnlockedPrizesForCurrentUser(int type) {
		return Rows(r => {
			Prize prize = new Prize();
			prize.WorkbookID = r.GetString(0);
			prize.Name = r.GetString(1);
			prize.PrizeElementType = (tPrizeElementType)type;
			prize.Unlocked = true;
			// type indexes PrizeFolders, so it must lie from 0 to 2. For example, workbook C00001,
			// type 1 and name s.png give /C00001/Stickers/C00001/s.png.
			prize.Path = "/" + prize.WorkbookID + "/" + PrizeFolders[type] + "/" + prize.WorkbookID + "/" + prize.Name;
			return prize;
		}, "SELECT WorkbookID, Name FROM Prizes WHERE UserID = $p0 AND Type = $p1 ORDER BY rowid", GameState.Instance.ActiveUserID, type);
	}
	#endregion

	#region Scores
	/// <summary>
	/// Keeps the best stars the user got on the sheet.
	/// </summary>
	public static bool SaveRecordScore(RecordScore rec) {
		// On a second save for the same user and sheet only the higher Stars is kept: 2 and then 3
		// stores 3, and a later 1 still leaves 3. The update counts as one change even when Stars
		// does not move, so the result is true in both cases.
		return Execute("INSERT INTO Scores VALUES ($p0, $p1, $p2, $p3) ON CONFLICT (UserID, SheetID) DO UPDATE SET Stars = MAX(Stars, excluded.Stars)",
			rec.UserID, rec.Workbook, rec.Sheet, rec.Stars) == 1;
	}

	public static int ScoreForSheet(string sheetId) {
		// A sheet that was never scored gives 0, the same as a stored score of 0.
		return (int)Scalar("SELECT Stars FROM Scores WHERE UserID = $p0 AND SheetID = $p1", GameState.Instance.ActiveUserID, sheetId);
	}

	public static int CalculateStarsWorkbook(string workbookId) {
		// Sums the active user's stars over every sheet of the workbook. With no rows, SUM is NULL
		// and Scalar turns that into 0.
		return (int)Scalar("SELECT SUM(Stars) FROM Scores WHERE UserID = $p0 AND WorkbookID = $p1", GameState.Instance.ActiveUserID, workbookId);
	}

	public static int CalculateStars() {
		// This is the same sum over all workbooks.
		return (int)Scalar("SELECT SUM(Stars) FROM Scores WHERE UserID = $p0", GameState.Instance.ActiveUserID);
	}
	#endregion
}
