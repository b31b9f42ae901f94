/*
 * Checks DBManager against the per-test database: user slots, best scores and star totals,
 * unlocked prizes, purchased workbooks and downloaded packs. Each test writes through DBManager's
 * save methods and reads back through its queries. It relies on GameTest's fresh data folder and
 * active user 1, so nothing is carried from one test to the next.
 */
using System.IO;
using Microsoft.Data.Sqlite;
using Xunit;

public class DBManagerTests : GameTest {
	[Fact]
	public void EmptySlotHasUserIdZeroAndSavedUserReadsBack() {
		// A slot never saved still reads back as a UserInfo, with UserID 0 marking it as empty.
		Assert.Equal(0, DBManager.ReadUserInfo(3).UserID);

		UserInfo user = new UserInfo();
		user.UserID = 3;
		user.Name = "Ana";
		user.Age = 7;
		user.AvatarBody = "/Perfil/pe_cuerpo_blanco.png";
		// An empty string must come back empty, while a field never set, such as AvatarItem1,
		// reads back null.
		user.AvatarHair = string.Empty;
		DBManager.SaveUserInfo(user);

		UserInfo read = DBManager.ReadUserInfo(3);
		Assert.Equal(3, read.UserID);
		Assert.Equal("Ana", read.Name);
		Assert.Equal(7, read.Age);
		Assert.Equal("/Perfil/pe_cuerpo_blanco.png", read.AvatarBody);
		Assert.Equal(string.Empty, read.AvatarHair);
		Assert.Null(read.AvatarItem1);
	}

	[Fact]
	public void BestScoreIsKeptAndStarsAddUpPerWorkbookAndUser() {
		// The same sheet is saved twice and only the better score counts.
		Score("C00001001", 3);
		Score("C00001001", 1);
		Score("C00001002", 2);
		Score("C00002001", 1);
		Score("C00001003", 3, 2);

		// C00001001 keeps its best, 3, over the later 1.
		Assert.Equal(3, DBManager.ScoreForSheet("C00001001"));
		// Scores are per user: C00001003 was saved for user 2, so active user 1 reads 0.
		Assert.Equal(0, DBManager.ScoreForSheet("C00001003"));
		// C00001 for user 1 is 3 + 2 = 5. The total over all workbooks adds C00002001's 1, giving
		// 6.
		Assert.Equal(5, DBManager.CalculateStarsWorkbook("C00001"));
		Assert.Equal(6, DBManager.CalculateStars());
		GameState.Instance.ActiveUserID = 2;
		// User 2 has only C00001003, so the total is 3.
		Assert.Equal(3, DBManager.CalculateStars());
	}

	[Fact]
	public void UnlockedPrizesReadBackWithFullImagePathForTheirUserAndType() {
		Prize hair = new Prize();
		hair.WorkbookID = "C00001";
		hair.Name = "pe_pelo_02.png";
		hair.PrizeElementType = tPrizeElementType.kPremioParamatrosUsuario;
		Prize sky = new Prize();
		sky.WorkbookID = "C00001";
		sky.Name = "cielo.png";
		sky.PrizeElementType = tPrizeElementType.kPremioBackground;
		// Not unlocked before saving, so the check reads the saved prize rows and not a default.
		Assert.False(DBManager.isUnlockedPrizeForCurrentUser(hair));

		DBManager.SavePrizeCurrentUser(hair);
		DBManager.SavePrizeCurrentUser(sky);

		Assert.True(DBManager.isUnlockedPrizeForCurrentUser(hair));
		// The argument picks the prize type: 0 gives the user-part prize, 2 the background. Each
		// path joins the workbook, a folder per type (Perfil or Fondos), the workbook again and
		// the name.
		Prize read = Assert.Single(DBManager.UnlockedPrizesForCurrentUser(0));
		Assert.Equal("/C00001/Perfil/C00001/pe_pelo_02.png", read.Path);
		Assert.Equal("pe_pelo_02.png", read.Name);
		Assert.Equal("/C00001/Fondos/C00001/cielo.png", Assert.Single(DBManager.UnlockedPrizesForCurrentUser(2)).Path);
		GameState.Instance.ActiveUserID = 2;
		// Prizes belong to the user who unlocked them.
		Assert.Empty(DBManager.UnlockedPrizesForCurrentUser(0));
	}

	[Fact]
	public void PurchasedWorkbooksAreListedOnlyWhenInstalled() {
		Directory.CreateDirectory(Path.Combine(data, "C00001"));
		// A minimal plist is enough: a Spanish title, a Nivel that maps to WorkbookArea.LENGUA,
		// and an empty prize list.
		File.WriteAllText(Path.Combine(data, "C00001", "C00001.plist"),
			"<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict>" +
			"<key>Titulo</key><dict><key>ES</key><string>Letras</string></dict>" +
			"<key>Nivel</key><string>LENGUA</string><key>Premios</key><array/></dict></plist>");
		DBManager.SavePurchasedWorkBook("C00001");
		DBManager.SavePurchasedWorkBook("C00002");

		// C00002 is recorded as purchased but has no folder, so it is left out of the list.
		Workbook wb = Assert.Single(DBManager.getPurchasedWorkBooks());
		Assert.Equal("C00001", wb.WorkbokId);
		Assert.Equal(WorkbookArea.LENGUA, wb.Type);
	}

	[Fact]
	public void DownloadedPackIsRememberedButANullIdIsNotSaved() {
		DBManager.SaveDownloadedPack("pack_lengua_1");
		DBManager.SaveDownloadedPack(null);

		Assert.True(DBManager.isDownloadedPack("pack_lengua_1"));
		Assert.False(DBManager.isDownloadedPack("pack_mates_1"));
		// Counting the rows directly shows that the null id added no row, not only that a lookup
		// misses it.
		using (SqliteConnection con = new SqliteConnection("Data Source=" + Path.Combine(data, "game.db"))) {
			con.Open();
			SqliteCommand cmd = con.CreateCommand();
			cmd.CommandText = "SELECT COUNT(*) FROM DownloadedPacks";
			Assert.Equal(1L, (long)cmd.ExecuteScalar());
		}
	}
}
